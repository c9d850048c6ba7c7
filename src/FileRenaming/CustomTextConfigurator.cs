/*
 * Holds the custom text, font and colour edited on the CustomText tab of the options dialog, and
 * hands them back through three properties that the dialog reads when OK is pressed. The font and
 * colour live in fields rather than in controls. Each picker button opens the standard dialog
 * seeded with the current value, keeps the choice only on OK, and then refreshes the sample label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FileRenaming
{
	/// <summary>
	/// Panel for the custom text stamped by Add Custom Text into Images, and for the font and
	/// colour of all stamped text.
	/// </summary>
	public class CustomTextConfigurator : BaseConfigurator
	{
		#region Private Members
		private Font m_FontOption;
		private Color m_FontColor;
		#endregion

		#region Controls
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxCustomText;
		private System.Windows.Forms.Button buttonFont;
		private System.Windows.Forms.Button buttonColor;
		private System.Windows.Forms.Label labelSample;
		#endregion

		#region Constructors
		public CustomTextConfigurator()
		{
			InitializeComponent();
		}

		public CustomTextConfigurator(string a_szCustomText, Font a_FontOption, Color a_FontColor)
		{
			InitializeComponent();
			// This tab title is the one the main window's prompt for missing text points the user
			// to.
			m_szName = "CustomText";
			textBoxCustomText.Text = a_szCustomText;
			m_FontOption = a_FontOption;
			m_FontColor = a_FontColor;
			// Shows the starting font and colour at once; without this call the sample label stays
			// blank until a button is used.
			UpdateSample();
		}
		#endregion

		#region Public Properties
		public string CustomText
		{
			get
			{
				// Read live from the text box, so the value is whatever is typed when OK is
				// pressed.
				return textBoxCustomText.Text;
			}
		}

		public Font FontOption
		{
			get
			{
				return m_FontOption;
			}
		}

		public Color FontColor
		{
			get
			{
				return m_FontColor;
			}
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxCustomText = new System.Windows.Forms.TextBox();
			this.buttonFont = new System.Windows.Forms.Button();
			this.buttonColor = new System.Windows.Forms.Button();
			this.labelSample = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(288, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Text added by Add Custom Text into Images";
			// 
			// textBoxCustomText
			// 
			this.textBoxCustomText.Location = new System.Drawing.Point(8, 32);
			this.textBoxCustomText.Name = "textBoxCustomText";
			this.textBoxCustomText.Size = new System.Drawing.Size(392, 20);
			this.textBoxCustomText.TabIndex = 1;
			// 
			// buttonFont
			// 
			this.buttonFont.Location = new System.Drawing.Point(8, 64);
			this.buttonFont.Name = "buttonFont";
			this.buttonFont.Size = new System.Drawing.Size(88, 24);
			this.buttonFont.TabIndex = 2;
			this.buttonFont.Text = "Font...";
			this.buttonFont.Click += new System.EventHandler(this.buttonFont_Click);
			// 
			// buttonColor
			// 
			this.buttonColor.Location = new System.Drawing.Point(104, 64);
			this.buttonColor.Name = "buttonColor";
			this.buttonColor.Size = new System.Drawing.Size(88, 24);
			this.buttonColor.TabIndex = 3;
			this.buttonColor.Text = "Colour...";
			this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// labelSample
			// 
			this.labelSample.Location = new System.Drawing.Point(8, 96);
			this.labelSample.Name = "labelSample";
			this.labelSample.Size = new System.Drawing.Size(392, 48);
			this.labelSample.TabIndex = 4;
			// 
			// CustomTextConfigurator
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxCustomText);
			this.Controls.Add(this.buttonFont);
			this.Controls.Add(this.buttonColor);
			this.Controls.Add(this.labelSample);
			this.Name = "CustomTextConfigurator";
			this.Size = new System.Drawing.Size(408, 152);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The sample shows the font's name and size in the chosen font and colour.
		/// </summary>
		private void UpdateSample()
		{
			labelSample.Font = m_FontOption;
			labelSample.ForeColor = m_FontColor;
			// For a 12-point Arial font the sample reads "Arial 12".
			labelSample.Text = m_FontOption.Name + " " + m_FontOption.Size;
		}

		private void buttonFont_Click(object sender, System.EventArgs e)
		{
			using (FontDialog dialog = new FontDialog())
			{
				dialog.Font = m_FontOption;
				// Cancel leaves both the font and the sample unchanged.
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					m_FontOption = dialog.Font;
					UpdateSample();
				}
			}
		}

		private void buttonColor_Click(object sender, System.EventArgs e)
		{
			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = m_FontColor;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					m_FontColor = dialog.Color;
					UpdateSample();
				}
			}
		}
		#endregion
	}
}
