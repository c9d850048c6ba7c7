/*
 * Shows the program's title and version, both taken from the running assembly's version, and the
 * web page constant that the update check also quotes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace FileRenaming
{
	/// <summary>
	/// About box: the program's title, its running version and its web page.
	/// </summary>
	public class FormAboutBox : System.Windows.Forms.Form
	{
		/// <summary>
		/// The web page that About > Help opens.
		/// </summary>
		public const string WebPage = "http://www.bradario.example/software/";

		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelWebPage;
		private System.Windows.Forms.Button buttonOK;

		public FormAboutBox()
		{
			InitializeComponent();
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			labelTitle.Text = "Image Renaming - v" + version;
			labelVersion.Text = "Version " + version;
			labelWebPage.Text = WebPage;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelWebPage = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Location = new System.Drawing.Point(16, 16);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(280, 20);
			this.labelTitle.TabIndex = 0;
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(16, 40);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(280, 20);
			this.labelVersion.TabIndex = 1;
			// 
			// labelWebPage
			// 
			this.labelWebPage.Location = new System.Drawing.Point(16, 64);
			this.labelWebPage.Name = "labelWebPage";
			this.labelWebPage.Size = new System.Drawing.Size(280, 20);
			this.labelWebPage.TabIndex = 2;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(120, 96);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// FormAboutBox
			// 
			this.AcceptButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(312, 136);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelWebPage);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAboutBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
