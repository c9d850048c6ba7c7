using System;
using System.Windows.Forms;

namespace FileRenaming
{
	/// <summary>
	/// Modal dialog shown while a worker thread runs; the main window closes it when the job ends
	/// and shows it again for the next job.
	/// </summary>
	public class WaitDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelWait;

		public WaitDialog()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelWait = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelWait
			// 
			this.labelWait.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelWait.Name = "labelWait";
			this.labelWait.TabIndex = 0;
			this.labelWait.Text = "Please wait, the job is running...";
			this.labelWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// WaitDialog
			// 
			this.ClientSize = new System.Drawing.Size(280, 72);
			this.ControlBox = false;
			this.Controls.Add(this.labelWait);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "WaitDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Working";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
