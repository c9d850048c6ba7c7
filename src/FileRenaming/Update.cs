/*
 * Checks for a newer release when the dialog loads. It downloads a plain-text version number from
 * the URL in the UpdateUrl app setting, trims it, parses it as a Version and compares it with the
 * executing assembly's version. The verdict is written into the label.
 */
using System;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

namespace FileRenaming
{
	/// <summary>
	/// When shown, reads the newest version number from the UpdateUrl setting of the program's
	/// App.config and compares it with the running version.
	/// </summary>
	public class Update : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelResult;
		private System.Windows.Forms.Button buttonOK;

		public Update()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelResult = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelResult
			// 
			this.labelResult.Location = new System.Drawing.Point(16, 16);
			this.labelResult.Name = "labelResult";
			this.labelResult.Size = new System.Drawing.Size(344, 64);
			this.labelResult.TabIndex = 0;
			this.labelResult.Text = "Checking for update...";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(150, 88);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			// 
			// Update
			// 
			this.AcceptButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(376, 128);
			this.Controls.Add(this.labelResult);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Update";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Check for update";
			this.Load += new System.EventHandler(this.Update_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void Update_Load(object sender, System.EventArgs e)
		{
			Version current = Assembly.GetExecutingAssembly().GetName().Version;
			try
			{
				string szUrl = System.Configuration.ConfigurationManager.AppSettings["UpdateUrl"];
				Version newest;
				using (WebClient client = new WebClient())
				{
					newest = new Version(client.DownloadString(szUrl).Trim());
				}
				if (newest > current)
				{
					labelResult.Text = "A newer version " + newest + " is out, see " + FormAboutBox.WebPage;
				}
				else
				{
					labelResult.Text = "This version " + current + " is up to date.";
				}
			}
			catch (Exception ex)
			{
				// A missing setting, a failed download or text that is no version all end here,
				// and the exception's message is shown.
				labelResult.Text = "The check for update failed: " + ex.Message;
			}
		}
	}
}
