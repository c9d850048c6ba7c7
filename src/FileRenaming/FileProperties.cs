using System;

namespace FileRenaming
{
	/// <summary>
	/// One listed picture with the date collected for it. Sorting orders by that date, then by
	/// name, so index renaming follows the dates.
	/// </summary>
	public class FileProperties : IComparable<FileProperties>
	{
		public string m_sFileName;
		public DateTime m_dtCreationTime;
		public bool m_bDataCollected;

		public int CompareTo(FileProperties a_Other)
		{
			int nResult = m_dtCreationTime.CompareTo(a_Other.m_dtCreationTime);
			if (nResult == 0)
			{
				nResult = string.CompareOrdinal(m_sFileName, a_Other.m_sFileName);
			}
			return nResult;
		}
	}
}
