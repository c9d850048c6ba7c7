using System.Windows.Forms;

namespace FileRenaming
{
	/// <summary>
	/// Base of the panels shown as tabs in the options dialog. Each sets m_szName to its tab title
	/// and throws from ValidateContent, with a message for the user, when its content is invalid.
	/// </summary>
	public class BaseConfigurator : UserControl
	{
		protected string m_szName = "";

		public string ConfiguratorName
		{
			get
			{
				return m_szName;
			}
		}

		public virtual void ValidateContent()
		{
		}
	}
}
