/*
 * A user control for choosing one of three fixed date patterns or a custom .NET pattern, with a
 * preview of the current time in the chosen form. m_DateFormat follows whichever radio button was
 * checked last, because each button's CheckedChanged handler writes it. CustomFormat reads and
 * writes the custom text box directly. A bad custom pattern is handled in two ways:
 * ValidateContent throws, while the Validate button shows a message box. DateFormatResult is
 * static, so the same formatting can be done without the control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FileRenaming
{
	/// <summary>
	/// Configurator for the date and time format.
	/// </summary>
	public class DateTimeFormatConfigurator : BaseConfigurator
	{
		private Configuration.DateFormat m_DateFormat;
		private System.Windows.Forms.TextBox textBoxResult;
		private System.Windows.Forms.TextBox textBoxCustom;
		private System.Windows.Forms.RadioButton radioButtonCustom;
		private System.Windows.Forms.Button buttonValidate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButtonCompact;
		private System.Windows.Forms.RadioButton radioButtonLongFormat;
		private System.Windows.Forms.RadioButton radioButtonShort;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Maps Long, Compact and Short to fixed patterns. Custom passes a_szCustomFormat straight
		/// to DateTime.ToString, which throws FormatException on a pattern it rejects. Any other
		/// enum value leaves the result as "".
		/// </summary>
		public static string DateFormatResult(DateTime a_DateTime, Configuration.DateFormat a_DateFormat, string a_szCustomFormat)
		{
			string szResult = "";
			if (a_DateFormat == Configuration.DateFormat.Long)
			{
				szResult = a_DateTime.ToString("dddd, MMMM-dd-yyyy HH:mm:ss");
			}
			else if (a_DateFormat == Configuration.DateFormat.Compact)
			{
				szResult = a_DateTime.ToString("HH:mm dd-MM-yyyy");
			}
			else if (a_DateFormat == Configuration.DateFormat.Short)
			{
				szResult = a_DateTime.ToString("dd-MM-yyyy");
			}
			else if (a_DateFormat == Configuration.DateFormat.Custom)
			{
				szResult = a_DateTime.ToString(a_szCustomFormat);
			}
			return szResult;
		}

		#region Access Methods
		/// <summary>
		/// Reflects the last radio button that was checked, not what the custom box holds.
		/// </summary>
		public Configuration.DateFormat DateFormatValue
		{
			get
			{
				return m_DateFormat;
			}
		}

		/// <summary>
		/// Returns the box text even when Custom is not the selected format.
		/// </summary>
		public string CustomFormat
		{
			get
			{
				return textBoxCustom.Text;
			}
			set
			{
				textBoxCustom.Text = value;
			}
		}
		#endregion Access Methods

		#region Constructor and Initialisation
		/// <summary>
		/// Creates the controls only, as the designer needs them.
		/// </summary>
		public DateTimeFormatConfigurator()
		{
			InitializeComponent();
		}

		/// <summary>
		/// An empty a_szText is replaced with the Long pattern, so the custom box never starts
		/// blank.
		/// </summary>
		public DateTimeFormatConfigurator( Configuration.DateFormat a_DateFormat, string a_szText  )
		{
			InitializeComponent();
			m_szName = "DateTime Format";
			if(a_szText.Length == 0)
				a_szText = "dddd, MMMM-dd-yyyy HH:mm:ss";

			m_DateFormat = a_DateFormat;
            textBoxCustom.Text = a_szText;

			// Setting Checked raises CheckedChanged. The designer leaves radioButtonCustom
			// checked, so choosing another button first unchecks it, and its handler only
			// disables the custom box. WinForms unchecks siblings before raising the event for
			// the newly checked button, so that button's handler writes last and m_DateFormat
			// ends equal to a_DateFormat.
			switch( m_DateFormat )
			{
				case Configuration.DateFormat.Long:
					radioButtonLongFormat.Checked = true;
					break;
				case Configuration.DateFormat.Short:
					radioButtonShort.Checked = true;
					break;
				case Configuration.DateFormat.Compact:
					radioButtonCompact.Checked = true;
					break;
				case Configuration.DateFormat.Custom:
					radioButtonCustom.Checked = true;
					break;
				// Any value outside the four formats stops construction here.
				default:
					throw new Exception("Invalid Date Format" );
			}
		}
		#endregion Constructor and Initialisation

		#region Overload methoded
		/// <summary>
		/// Turns any formatting error into a plain Exception with this message, so callers learn
		/// only that the pattern failed.
		/// </summary>
		public override void ValidateContent()
		{
			try
			{
				textBoxResult.Text = DateFormatResult(DateTime.Now, m_DateFormat, textBoxCustom.Text);
			}
			catch
			{
				throw new Exception("Invalid DateTime Format" );
			}
		}
		#endregion Overload methoded

		#region dispose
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
		#endregion dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer-maintained layout: the fixed-format buttons and Custom sit in panel1 at the
		/// top, and the read-only help text fills panel2 below.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateTimeFormatConfigurator));
			this.textBoxResult = new System.Windows.Forms.TextBox();
			this.textBoxCustom = new System.Windows.Forms.TextBox();
			this.radioButtonCustom = new System.Windows.Forms.RadioButton();
			this.buttonValidate = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.radioButtonCompact = new System.Windows.Forms.RadioButton();
			this.radioButtonLongFormat = new System.Windows.Forms.RadioButton();
			this.radioButtonShort = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxResult
			// 
			this.textBoxResult.Enabled = false;
			this.textBoxResult.Location = new System.Drawing.Point(128, 112);
			this.textBoxResult.Name = "textBoxResult";
			this.textBoxResult.Size = new System.Drawing.Size(168, 20);
			this.textBoxResult.TabIndex = 13;
			// 
			// textBoxCustom
			// 
			this.textBoxCustom.Location = new System.Drawing.Point(128, 86);
			this.textBoxCustom.Name = "textBoxCustom";
			this.textBoxCustom.Size = new System.Drawing.Size(168, 20);
			this.textBoxCustom.TabIndex = 12;
			this.textBoxCustom.Text = "dddd, MMMM-dd-yyyy HH:mm:ss";
			// 
			// radioButtonCustom
			// 
			this.radioButtonCustom.Checked = true;
			this.radioButtonCustom.Location = new System.Drawing.Point(8, 86);
			this.radioButtonCustom.Name = "radioButtonCustom";
			this.radioButtonCustom.Size = new System.Drawing.Size(128, 23);
			this.radioButtonCustom.TabIndex = 11;
			this.radioButtonCustom.TabStop = true;
			this.radioButtonCustom.Text = "Custom (advanced)";
			this.radioButtonCustom.CheckedChanged += new System.EventHandler(this.radioButtonCustom_CheckedChanged);
			// 
			// buttonValidate
			// 
			this.buttonValidate.Location = new System.Drawing.Point(296, 112);
			this.buttonValidate.Name = "buttonValidate";
			this.buttonValidate.Size = new System.Drawing.Size(56, 24);
			this.buttonValidate.TabIndex = 14;
			this.buttonValidate.Text = "Validate";
			this.buttonValidate.Click += new System.EventHandler(this.buttonValidate_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 112);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 23);
			this.label1.TabIndex = 15;
			this.label1.Text = "Result preview :";
			// 
			// radioButtonCompact
			// 
			this.radioButtonCompact.Location = new System.Drawing.Point(8, 34);
			this.radioButtonCompact.Name = "radioButtonCompact";
			this.radioButtonCompact.Size = new System.Drawing.Size(280, 23);
			this.radioButtonCompact.TabIndex = 9;
			this.radioButtonCompact.Text = "Compact (HH:mm dd-MM-yyyy)";
			this.radioButtonCompact.CheckedChanged += new System.EventHandler(this.radioButtonCompact_CheckedChanged);
			// 
			// radioButtonLongFormat
			// 
			this.radioButtonLongFormat.Location = new System.Drawing.Point(8, 8);
			this.radioButtonLongFormat.Name = "radioButtonLongFormat";
			this.radioButtonLongFormat.Size = new System.Drawing.Size(280, 23);
			this.radioButtonLongFormat.TabIndex = 8;
			this.radioButtonLongFormat.Text = "Long format (dddd, MMMM-dd-yyyy HH:mm:ss)";
			this.radioButtonLongFormat.CheckedChanged += new System.EventHandler(this.radioButtonLongFormat_CheckedChanged);
			// 
			// radioButtonShort
			// 
			this.radioButtonShort.Location = new System.Drawing.Point(8, 60);
			this.radioButtonShort.Name = "radioButtonShort";
			this.radioButtonShort.Size = new System.Drawing.Size(280, 23);
			this.radioButtonShort.TabIndex = 10;
			this.radioButtonShort.Text = "Short (dd-MM-yyyy)";
			this.radioButtonShort.CheckedChanged += new System.EventHandler(this.radioButtonShort_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(576, 16);
			this.label2.TabIndex = 17;
			this.label2.Text = "Quick help and indication for the custom format if you feel like a geek";
			// 
			// textBox1
			// 
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Location = new System.Drawing.Point(0, 16);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(576, 320);
			this.textBox1.TabIndex = 16;
			this.textBox1.Text = resources.GetString("textBox1.Text");
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.textBoxResult);
			this.panel1.Controls.Add(this.textBoxCustom);
			this.panel1.Controls.Add(this.radioButtonCustom);
			this.panel1.Controls.Add(this.buttonValidate);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.radioButtonCompact);
			this.panel1.Controls.Add(this.radioButtonLongFormat);
			this.panel1.Controls.Add(this.radioButtonShort);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(576, 144);
			this.panel1.TabIndex = 18;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.textBox1);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 144);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(576, 336);
			this.panel2.TabIndex = 19;
			// 
			// DateTimeFormatConfigurator
			// 
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "DateTimeFormatConfigurator";
			this.Size = new System.Drawing.Size(576, 480);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#region Event method
		/// <summary>
		/// Runs on both check and uncheck. Enabled follows Checked, so the custom box is editable
		/// only while Custom is selected. Only a check selects Custom and shows the preview, as
		/// Validate does, so a rejected pattern gives its message instead of throwing.
		/// </summary>
		private void radioButtonCustom_CheckedChanged(object sender, System.EventArgs e)
		{
			textBoxCustom.Enabled = radioButtonCustom.Checked;
			if (radioButtonCustom.Checked)
			{
				m_DateFormat = Configuration.DateFormat.Custom;
				buttonValidate_Click(sender, e);
			}
		}

		/// <summary>
		/// This handler also runs when Long is unchecked and then writes Long, but the newly
		/// checked button's handler runs afterwards and overwrites m_DateFormat.
		/// </summary>
		private void radioButtonLongFormat_CheckedChanged(object sender, System.EventArgs e)
		{
			m_DateFormat = Configuration.DateFormat.Long;
			textBoxResult.Text = DateFormatResult(DateTime.Now, m_DateFormat, textBoxCustom.Text);
		}

		private void radioButtonCompact_CheckedChanged(object sender, System.EventArgs e)
		{
			m_DateFormat = Configuration.DateFormat.Compact;
			textBoxResult.Text = DateFormatResult(DateTime.Now, m_DateFormat, textBoxCustom.Text);
		}

		private void radioButtonShort_CheckedChanged(object sender, System.EventArgs e)
		{
			m_DateFormat = Configuration.DateFormat.Short;
			textBoxResult.Text = DateFormatResult(DateTime.Now, m_DateFormat, textBoxCustom.Text);
		}

		/// <summary>
		/// The catch keeps a rejected pattern from escaping the event. textBoxResult then keeps its
		/// previous text.
		/// </summary>
		private void buttonValidate_Click(object sender, System.EventArgs e)
		{
			try
			{
				textBoxResult.Text = DateFormatResult(DateTime.Now, m_DateFormat, textBoxCustom.Text);
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(this,"Invalid DateTime Format", "Error");
			}
		}
		#endregion Event method
	}
}
