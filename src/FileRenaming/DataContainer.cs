namespace FileRenaming
{
	/// <summary>
	/// One row of the info grid; the grid's column styles map Label and Value.
	/// </summary>
	public class DataContainer
	{
		private string m_szValue;
		private string m_szLabel;

		public DataContainer(string a_szValue, string a_szLabel)
		{
			m_szValue = a_szValue;
			m_szLabel = a_szLabel;
		}

		public string Label
		{
			get
			{
				return m_szLabel;
			}
		}

		public string Value
		{
			get
			{
				return m_szValue;
			}
		}
	}
}
