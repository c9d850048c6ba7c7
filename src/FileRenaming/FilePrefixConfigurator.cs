/*
 * Lets the user choose a file name prefix (IR_, Img_, none or custom text) and a date-time format
 * for file names, and checks both. The constructor loads saved settings into the controls.
 * Checking each radio button fires its CheckedChanged handler, which copies the choice into the
 * private fields that the public properties return. A prefix or format passes only if it yields
 * letters, digits, '_' and '-' and nothing else. ValidateContent throws a user-facing message when
 * either check fails, and the Validate button runs the same checks and shows a preview.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FileRenaming
{
	public class FilePrefixConfigurator : BaseConfigurator
	{
        #region Private Members		
        /// <summary>
        /// Prefix placed before file names; the handlers set it to "IR_", "Img_" or empty for the
        /// fixed modes.
        /// </summary>
        private string m_szCustomPrefix = "";
        /// <summary>
        /// True when Configuration.DefaultFileNameFormat is used instead of the text in
        /// textBoxCustom.
        /// </summary>
        private bool m_bDefaultFileNameFormat = true;
        /// <summary>
        /// Last custom format read from textBoxCustom; refreshed whenever FileNameDateTimeFormat,
        /// or FileNameFormat in custom mode, is read.
        /// </summary>
        private string m_szFileNameDateTimeFormat = "";
        #endregion

        #region Controls
        private Configuration.FilePrefixMode m_FilePrefixMode;
        private System.Windows.Forms.TextBox textBoxFilePrefix;
        private System.Windows.Forms.RadioButton radioButtonCustom;
        private System.Windows.Forms.RadioButton radioButtonNone;
        private System.Windows.Forms.RadioButton radioButtonImg;
        private System.Windows.Forms.RadioButton radioButtonIR;
        private System.Windows.Forms.GroupBox groupBoxFilePrefix;
        private System.Windows.Forms.GroupBox groupBoxFileNameFormat;
        private System.Windows.Forms.Panel panelFill;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxResult;
        private System.Windows.Forms.TextBox textBoxCustom;
        private System.Windows.Forms.Button buttonValidate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButtonDefault;
        private System.Windows.Forms.RadioButton radioButtonCustomFileName;
        private System.ComponentModel.IContainer components;
		#endregion

        #region Constructors
        public FilePrefixConfigurator()
        {
            InitializeComponent();
        }

        public FilePrefixConfigurator(Configuration.FilePrefixMode a_FilePrefixMode,
			                          string a_szCustomPrefix,
			                          bool a_bDefaultFileNameFormat,
			                          string a_szFileNameDateTimeFormat)
        {
            InitializeComponent();

            m_szName = "File Name";

			m_szCustomPrefix = a_szCustomPrefix;
			// The text box is filled before the switch below, so that in Custom mode
			// radioButtonCustom_CheckedChanged reads this prefix back into m_szCustomPrefix.
			textBoxFilePrefix.Text = m_szCustomPrefix;
			m_FilePrefixMode = a_FilePrefixMode;

			m_bDefaultFileNameFormat = a_bDefaultFileNameFormat;
			m_szFileNameDateTimeFormat = a_szFileNameDateTimeFormat;

			// An empty saved format falls back to the default so the custom box never starts
			// blank.
			if(m_szFileNameDateTimeFormat.Length == 0)
			{
				this.textBoxCustom.Text = Configuration.DefaultFileNameFormat;
			}
			else
			{
				this.textBoxCustom.Text =  m_szFileNameDateTimeFormat;
			}			
			
			// Checking radioButtonDefault unchecks radioButtonCustomFileName in the same group
			// box, and its handler then disables textBoxCustom; when false, the designer's checked
			// custom option stays on.
			this.radioButtonDefault.Checked = m_bDefaultFileNameFormat;			
			// Checking a button fires its handler, which resets the mode and prefix; for IR the
			// prefix becomes "IR_" whatever a_szCustomPrefix held. A mode outside these four cases
			// checks no button.
			switch(m_FilePrefixMode)
			{
				case Configuration.FilePrefixMode.IR:
					radioButtonIR.Checked = true;
					break;
				case Configuration.FilePrefixMode.Img:
					radioButtonImg.Checked = true;
					break;
				case Configuration.FilePrefixMode.None:
					radioButtonNone.Checked = true;
					break;
				case Configuration.FilePrefixMode.Custom:
					radioButtonCustom.Checked = true;
					break;
			}
        }
        #endregion

        #region Public Methods
        public override void ValidateContent()
        {
            // The prefix is reread here because the handler captured the text box only when the
            // button was clicked, not any later edits.
            if(m_FilePrefixMode == Configuration.FilePrefixMode.Custom)
            {
                m_szCustomPrefix = this.textBoxFilePrefix.Text;
			}

			// An empty prefix passes, since ValidateFileName accepts zero characters.
			if(ValidateFileName(m_szCustomPrefix) == false)
            {
				throw new Exception("Invalid file name prefix\nOnly letter, digit and '_-' character are allowed");
			}

			try
			{
				// The current time is formatted only to see whether it throws; the result is
				// discarded.
				DateFormatResult(DateTime.Now,FileNameFormat);
			}
			catch(Exception ex)
			{
				throw ex;
			}
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
                    components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			textBoxFilePrefix = new System.Windows.Forms.TextBox();
			radioButtonCustom = new System.Windows.Forms.RadioButton();
			radioButtonNone = new System.Windows.Forms.RadioButton();
			radioButtonImg = new System.Windows.Forms.RadioButton();
			radioButtonIR = new System.Windows.Forms.RadioButton();
			groupBoxFilePrefix = new System.Windows.Forms.GroupBox();
			groupBoxFileNameFormat = new System.Windows.Forms.GroupBox();
			textBoxResult = new System.Windows.Forms.TextBox();
			textBoxCustom = new System.Windows.Forms.TextBox();
			radioButtonCustomFileName = new System.Windows.Forms.RadioButton();
			buttonValidate = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			radioButtonDefault = new System.Windows.Forms.RadioButton();
			panelFill = new System.Windows.Forms.Panel();
			textBox1 = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			groupBoxFilePrefix.SuspendLayout();
			groupBoxFileNameFormat.SuspendLayout();
			panelFill.SuspendLayout();
			SuspendLayout();
			// 
			// textBoxFilePrefix
			// 
			textBoxFilePrefix.Enabled = false;
			textBoxFilePrefix.Location = new System.Drawing.Point(272, 16);
			textBoxFilePrefix.Name = "textBoxFilePrefix";
			textBoxFilePrefix.Size = new System.Drawing.Size(136, 20);
			textBoxFilePrefix.TabIndex = 9;
			textBoxFilePrefix.Text = "";
			// 
			// radioButtonCustom
			// 
			radioButtonCustom.Location = new System.Drawing.Point(208, 16);
			radioButtonCustom.Name = "radioButtonCustom";
			radioButtonCustom.Size = new System.Drawing.Size(64, 24);
			radioButtonCustom.TabIndex = 8;
			radioButtonCustom.Text = "Custom";
			radioButtonCustom.CheckedChanged += new System.EventHandler(radioButtonCustom_CheckedChanged);
			// 
			// radioButtonNone
			// 
			radioButtonNone.Location = new System.Drawing.Point(128, 16);
			radioButtonNone.Name = "radioButtonNone";
			radioButtonNone.Size = new System.Drawing.Size(64, 24);
			radioButtonNone.TabIndex = 7;
			radioButtonNone.Text = "None";
			radioButtonNone.CheckedChanged += new System.EventHandler(radioButtonNone_CheckedChanged);
			// 
			// radioButtonImg
			// 
			radioButtonImg.Location = new System.Drawing.Point(64, 16);
			radioButtonImg.Name = "radioButtonImg";
			radioButtonImg.Size = new System.Drawing.Size(48, 24);
			radioButtonImg.TabIndex = 6;
			radioButtonImg.Text = "Img";
			radioButtonImg.CheckedChanged += new System.EventHandler(radioButtonImg_CheckedChanged);
			// 
			// radioButtonIR
			// 
			radioButtonIR.Location = new System.Drawing.Point(8, 16);
			radioButtonIR.Name = "radioButtonIR";
			radioButtonIR.Size = new System.Drawing.Size(40, 24);
			radioButtonIR.TabIndex = 5;
			radioButtonIR.Text = "IR";
			radioButtonIR.CheckedChanged += new System.EventHandler(radioButtonIR_CheckedChanged);
			// 
			// groupBoxFilePrefix
			// 
			groupBoxFilePrefix.Controls.Add(radioButtonCustom);
			groupBoxFilePrefix.Controls.Add(radioButtonNone);
			groupBoxFilePrefix.Controls.Add(radioButtonImg);
			groupBoxFilePrefix.Controls.Add(radioButtonIR);
			groupBoxFilePrefix.Controls.Add(textBoxFilePrefix);
			groupBoxFilePrefix.Dock = System.Windows.Forms.DockStyle.Top;
			groupBoxFilePrefix.Location = new System.Drawing.Point(0, 0);
			groupBoxFilePrefix.Name = "groupBoxFilePrefix";
			groupBoxFilePrefix.Size = new System.Drawing.Size(536, 48);
			groupBoxFilePrefix.TabIndex = 10;
			groupBoxFilePrefix.TabStop = false;
			groupBoxFilePrefix.Text = "File Prefix";
			// 
			// groupBoxFileNameFormat
			// 
			groupBoxFileNameFormat.Controls.Add(textBoxResult);
			groupBoxFileNameFormat.Controls.Add(textBoxCustom);
			groupBoxFileNameFormat.Controls.Add(radioButtonCustomFileName);
			groupBoxFileNameFormat.Controls.Add(buttonValidate);
			groupBoxFileNameFormat.Controls.Add(label1);
			groupBoxFileNameFormat.Controls.Add(radioButtonDefault);
			groupBoxFileNameFormat.Dock = System.Windows.Forms.DockStyle.Top;
			groupBoxFileNameFormat.Location = new System.Drawing.Point(0, 48);
			groupBoxFileNameFormat.Name = "groupBoxFileNameFormat";
			groupBoxFileNameFormat.Size = new System.Drawing.Size(536, 80);
			groupBoxFileNameFormat.TabIndex = 11;
			groupBoxFileNameFormat.TabStop = false;
			groupBoxFileNameFormat.Text = "File Name DateTime Format";
			// 
			// textBoxResult
			// 
			textBoxResult.Enabled = false;
			textBoxResult.Location = new System.Drawing.Point(112, 48);
			textBoxResult.Name = "textBoxResult";
			textBoxResult.Size = new System.Drawing.Size(168, 20);
			textBoxResult.TabIndex = 19;
			textBoxResult.Text = "";
			// 
			// textBoxCustom
			// 
			textBoxCustom.Location = new System.Drawing.Point(352, 16);
			textBoxCustom.Name = "textBoxCustom";
			textBoxCustom.Size = new System.Drawing.Size(168, 20);
			textBoxCustom.TabIndex = 18;
			textBoxCustom.Text = "dddd, MMMM-dd-yyyy HH:mm:ss";
			// 
			// radioButtonCustomFileName
			// 
			radioButtonCustomFileName.Checked = true;
			radioButtonCustomFileName.Location = new System.Drawing.Point(216, 16);
			radioButtonCustomFileName.Name = "radioButtonCustomFileName";
			radioButtonCustomFileName.Size = new System.Drawing.Size(128, 23);
			radioButtonCustomFileName.TabIndex = 17;
			radioButtonCustomFileName.TabStop = true;
			radioButtonCustomFileName.Text = "Custom (advanced)";
			radioButtonCustomFileName.CheckedChanged += new System.EventHandler(this.radioButtonCustomFileName_CheckedChanged);
			// 
			// buttonValidate
			// 
			buttonValidate.Location = new System.Drawing.Point(288, 48);
			buttonValidate.Name = "buttonValidate";
			buttonValidate.Size = new System.Drawing.Size(56, 24);
			buttonValidate.TabIndex = 20;
			buttonValidate.Text = "Validate";
			buttonValidate.Click += new System.EventHandler(this.buttonValidate_Click);
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(8, 48);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(88, 23);
			label1.TabIndex = 21;
			label1.Text = "Result preview :";
			// 
			// radioButtonDefault
			// 
			radioButtonDefault.Location = new System.Drawing.Point(8, 16);
			radioButtonDefault.Name = "radioButtonDefault";
			radioButtonDefault.Size = new System.Drawing.Size(192, 23);
			radioButtonDefault.TabIndex = 16;
			radioButtonDefault.Text = "Default (yyyy-MM-dd-HH-mm-ss)";
			radioButtonDefault.CheckedChanged += new System.EventHandler(this.radioButtonDefault_CheckedChanged);
			// 
			// panelFill
			// 
			panelFill.Controls.Add(textBox1);
			panelFill.Controls.Add(label2);
			panelFill.Dock = System.Windows.Forms.DockStyle.Fill;
			panelFill.Location = new System.Drawing.Point(0, 128);
			panelFill.Name = "panelFill";
			panelFill.Size = new System.Drawing.Size(536, 304);
			panelFill.TabIndex = 12;
			// 
			// textBox1
			// 
			textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			textBox1.Location = new System.Drawing.Point(0, 16);
			textBox1.Multiline = true;
			textBox1.Name = "textBox1";
			textBox1.ReadOnly = true;
			textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			textBox1.Size = new System.Drawing.Size(536, 288);
			textBox1.TabIndex = 18;
			textBox1.Text = "Format Pattern Description \r\n\r\nd The day of the month. Single-digit days will not have a leading zero. \r\ndd The day of the month. Single-digit days will have a leading zero. \r\nddd The abbreviated name of the day of the week, as defined in AbbreviatedDayNames. \r\ndddd The full name of the day of the week, as defined in DayNames. \r\nM The numeric month. Single-digit months will not have a leading zero. \r\nMM The numeric month. Single-digit months will have a leading zero. \r\nMMM The abbreviated name of the month, as defined in AbbreviatedMonthNames. \r\nMMMM The full name of the month, as defined in MonthNames. \r\ny The year without the century. If the year without the century is less than 10, the year is displayed with no leading zero. \r\nyy The year without the century. If the year without the century is less than 10, the year is displayed with a leading zero. \r\nyyyy The year in four digits, including the century. \r\ngg The period or era. This pattern is ignored if the date to be formatted does not have an associated period or era string. \r\nh The hour in a 12-hour clock. Single-digit hours will not have a leading zero. \r\nhh The hour in a 12-hour clock. Single-digit hours will have a leading zero. \r\nH The hour in a 24-hour clock. Single-digit hours will not have a leading zero. \r\nHH The hour in a 24-hour clock. Single-digit hours will have a leading zero. \r\nm The minute. Single-digit minutes will not have a leading zero. \r\nmm The minute. Single-digit minutes will have a leading zero. \r\ns The second. Single-digit seconds will not have a leading zero. \r\nss The second. Single-digit seconds will have a leading zero. \r\nf The fraction of a second in single-digit precision. The remaining digits are truncated. \r\nff The fraction of a second in double-digit precision. The remaining digits are truncated. \r\nfff The fraction of a second in three-digit precision. The remaining digits are truncated. \r\nffff The fraction of a second in four-digit precision. The remaining digits are truncated. \r\nfffff The fraction of a second in five-digit precision. The remaining digits are truncated. \r\nffffff The fraction of a second in six-digit precision. The remaining digits are truncated. \r\nfffffff The fraction of a second in seven-digit precision. The remaining digits are truncated. \r\nt The first character in the AM/PM designator defined in AMDesignator or PMDesignator. \r\ntt The AM/PM designator defined in AMDesignator or PMDesignator. \r\nz The time zone offset (\"+\" or \"-\" followed by the hour only). Single-digit hours will not have a leading zero. For example, Pacific Standard Time is \"-8\". \r\nzz The time zone offset (\"+\" or \"-\" followed by the hour only). Single-digit hours will have a leading zero. For example, Pacific Standard Time is \"-08\". \r\nzzz The full time zone offset (\"+\" or \"-\" followed by the hour and minutes). Single-digit hours and minutes will have leading zeros. For example, Pacific Standard Time is \"-08:00\". \r\n: The default time separator defined in TimeSeparator. \r\n/ The default date separator defined in DateSeparator. \r\n% c  Where c is a format pattern if used alone. The \"%\" character can be omitted if the format pattern is combined with literal characters or other format patterns. \r\n\\ c  Where c is any character. Displays the character literally. To display  ";
			// 
			// label2
			// 
			label2.Dock = System.Windows.Forms.DockStyle.Top;
			label2.Location = new System.Drawing.Point(0, 0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(536, 16);
			label2.TabIndex = 19;
			label2.Text = "Quick help and indication for the custom format if you feel like a geek";
			// 
			// FilePrefixConfigurator
			// 
			this.Controls.Add(panelFill);
			this.Controls.Add(groupBoxFileNameFormat);
			this.Controls.Add(groupBoxFilePrefix);
			this.Name = "FilePrefixConfigurator";
			this.Size = new System.Drawing.Size(536, 432);
			groupBoxFilePrefix.ResumeLayout(false);
			groupBoxFileNameFormat.ResumeLayout(false);
			panelFill.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
        #region Private Methods

		private void radioButtonIR_CheckedChanged(object sender, System.EventArgs e)
		{
			m_FilePrefixMode = Configuration.FilePrefixMode.IR;
			m_szCustomPrefix = "IR_";
		}

		private void radioButtonImg_CheckedChanged(object sender, System.EventArgs e)
		{
			m_FilePrefixMode = Configuration.FilePrefixMode.Img;
			m_szCustomPrefix = "Img_";
		}

		private void radioButtonNone_CheckedChanged(object sender, System.EventArgs e)
		{
			m_FilePrefixMode = Configuration.FilePrefixMode.None;
			m_szCustomPrefix = "";
		}

		private void radioButtonCustom_CheckedChanged(object sender, System.EventArgs e)
		{
			m_FilePrefixMode = Configuration.FilePrefixMode.Custom;
			// Following Checked, rather than setting true, also disables the box when another
			// prefix is chosen.
			textBoxFilePrefix.Enabled = this.radioButtonCustom.Checked;
			m_szCustomPrefix = this.textBoxFilePrefix.Text;
		}
        #endregion

		#region Public Methods
		public string FileNameFormat
		{
			get
			{
				// In default mode the custom box is ignored; otherwise its current text is stored
				// and returned.
				if(m_bDefaultFileNameFormat)
				{
					return Configuration.DefaultFileNameFormat;
				}
				else
				{
					m_szFileNameDateTimeFormat = this.textBoxCustom.Text;
					return m_szFileNameDateTimeFormat;
				}
			}
		}

		public bool DefaultFileNameFormat
		{
			get
			{
				return m_bDefaultFileNameFormat;
			}
		}

		private void buttonValidate_Click(object sender, System.EventArgs e)
		{
			try
			{
				ValidateContent();
				textBoxResult.Text = DateFormatResult(DateTime.Now,FileNameFormat);
			}
			catch(Exception ex)
			{
				// On any failure the message is shown and the preview keeps its previous text.
				MessageBox.Show(this,ex.Message,"Error");
				return;
			}
		}

		public string DateFormatResult(DateTime a_DateTime,string a_szCustomFormat)
		{
			string szDateTime = "";
			try
			{
				// DateTime.ToString throws FormatException for a bad pattern; it is replaced by a
				// message for the user.
				szDateTime = a_DateTime.ToString(a_szCustomFormat);
			}
			catch
			{
				throw new Exception("Invalide file name date time format");
			}

			// The output is checked, not the pattern: the designer's starting pattern "dddd,
			// MMMM-dd-yyyy HH:mm:ss" fails because its output has a comma and spaces, while
			// "HH-mm" at 09:05 gives "09-05" and passes.
			if(ValidateFileName(szDateTime) == false)
            {
				throw new Exception("Invalid file datetime format.\nOnly letter, digit and '_-' character are allowed");
			}

			return szDateTime;
		}

		private bool ValidateFileName(string a_szFileName)
        {
			// char.IsLetter and char.IsDigit accept any Unicode letter or decimal digit, not only
			// ASCII.
			for(int i=0; i<a_szFileName.Length; ++i)
			{
				if(char.IsLetter(a_szFileName[i]) == false &&
                   char.IsDigit(a_szFileName[i]) == false &&
                   a_szFileName[i] != '_' &&
                   a_szFileName[i] != '-'
                  )
				{
					return false;
				}
			}
			return true;
		}
        #endregion Public Methods

        #region Public Properties
		public string FileNameDateTimeFormat
		{
			get
			{
				// Unlike FileNameFormat, this returns the custom box text even when the default
				// format is selected.
				m_szFileNameDateTimeFormat = this.textBoxCustom.Text;
				return m_szFileNameDateTimeFormat;
			}
		}

		public Configuration.FilePrefixMode FilePrefix
		{
			get
			{
				return m_FilePrefixMode;
			}
		}

		public string CustomPrefix
		{
			get
			{
				return m_szCustomPrefix;	
			}		
		}
		#endregion Public Properties

		private void radioButtonDefault_CheckedChanged(object sender, System.EventArgs e)
		{
			// Fires on both check and uncheck, so the flag follows the button.
			m_bDefaultFileNameFormat = radioButtonDefault.Checked;
		}

		private void radioButtonCustomFileName_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioButtonCustomFileName.Checked)
			{
				textBoxCustom.Enabled = true;
			}
			else
			{
				textBoxCustom.Enabled = false;
			}
		}	
	}
}
