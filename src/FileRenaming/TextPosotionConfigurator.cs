/*
 * Lets the user pick where text is placed from nine radio buttons laid out as a 3x3 grid in one
 * group box, and keeps the choice in m_Position. The Position setter stores a value and then
 * checks the matching button. Checking it fires that button's handler, which writes the same value
 * again. When the user clicks a button, its CheckedChanged handler writes that button's position
 * into m_Position, and the Position getter returns the field.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FileRenaming
{
	public class TextPosotionConfigurator : BaseConfigurator
	{
        #region Private Members
        /// <summary>
        /// Selected text position, written both by the Position setter and by the radio button
        /// handlers.
        /// </summary>
        private Configuration.Position m_Position;
        #endregion

		#region Controls
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButtonCenterRight;
		private System.Windows.Forms.RadioButton radioButtonCenter;
		private System.Windows.Forms.RadioButton radioButtonBottomRight;
		private System.Windows.Forms.RadioButton radioButtonBottomCenter;
        private System.Windows.Forms.RadioButton radioButtonBottomLeft;
		private System.Windows.Forms.RadioButton radioButtonCenterLeft;
		private System.Windows.Forms.RadioButton radioButtonTopRight;
		private System.Windows.Forms.RadioButton radioButtonTopCenter;
		private System.Windows.Forms.RadioButton radioButtonTopLeft;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;
		#endregion



        #region Constructors
		/// <summary>
		/// Without settings, m_Position keeps the enum's zero value and no button starts checked.
		/// </summary>
		public TextPosotionConfigurator()
		{
			InitializeComponent();
		}

		public TextPosotionConfigurator(Configuration.Position a_Position)
		{
            InitializeComponent();
            // Must follow InitializeComponent because the setter checks radio buttons created
            // there.
            Position = a_Position;
            m_szName = "Text Position";
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Any position is acceptable here, so this method has nothing to check and never throws.
        /// </summary>
        public override void ValidateContent()
        {
        }
        #endregion

        #region Public Properties
		public Configuration.Position Position
		{
			get
			{
				return m_Position;
			}
			set
			{
				m_Position = value;
				// A value with no case below is still stored, but it leaves every button as it
				// was.
				switch(m_Position)
				{
					case Configuration.Position.TopLeft:
						radioButtonTopLeft.Checked = true;
						break;
					case Configuration.Position.CenterRight:
						radioButtonCenterRight.Checked = true;
						break;
					case Configuration.Position.Center:
						radioButtonCenter.Checked = true;
						break;
					case Configuration.Position.ButtomCenter:	
						radioButtonBottomCenter.Checked = true;
						break;
					case Configuration.Position.ButtomLeft:
						radioButtonBottomLeft.Checked = true;
						break;
					case Configuration.Position.CenterLeft:
						radioButtonCenterLeft.Checked = true;
						break;
					case Configuration.Position.TopRight:
						radioButtonTopRight.Checked = true;
						break;
					case Configuration.Position.TopCenter:
						radioButtonTopCenter.Checked = true;
						break;
					case Configuration.Position.ButtomRight:
						radioButtonBottomRight.Checked = true;
						break;
				}
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Each handler writes its own button's position; CheckedChanged fires both when the button
		/// is checked and when it is unchecked.
		/// </summary>
		private void radioButtonTopLeft_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Position = Configuration.Position.TopLeft;
		}

		private void radioButtonTopCenter_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Position = Configuration.Position.TopCenter;
		}

		private void radioButtonTopRight_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Position = Configuration.Position.TopRight;
		}

		private void radioButtonCenterLeft_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Position = Configuration.Position.CenterLeft;
		}

		private void radioButtonCenter_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Position = Configuration.Position.Center;
		}

		private void radioButtonCenterRight_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Position = Configuration.Position.CenterRight;
		}

		private void radioButtonBottomLeft_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Position = Configuration.Position.ButtomLeft;
		}

		private void radioButtonBottomCenter_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Position = Configuration.Position.ButtomCenter;
		}

		private void radioButtonBottomRight_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Position = Configuration.Position.ButtomRight;
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not on finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButtonCenterRight = new System.Windows.Forms.RadioButton();
			this.radioButtonCenter = new System.Windows.Forms.RadioButton();
			this.radioButtonBottomRight = new System.Windows.Forms.RadioButton();
			this.radioButtonBottomCenter = new System.Windows.Forms.RadioButton();
			this.radioButtonBottomLeft = new System.Windows.Forms.RadioButton();
			this.radioButtonCenterLeft = new System.Windows.Forms.RadioButton();
			this.radioButtonTopRight = new System.Windows.Forms.RadioButton();
			this.radioButtonTopCenter = new System.Windows.Forms.RadioButton();
			this.radioButtonTopLeft = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButtonCenterRight);
			this.groupBox1.Controls.Add(this.radioButtonCenter);
			this.groupBox1.Controls.Add(this.radioButtonBottomRight);
			this.groupBox1.Controls.Add(this.radioButtonBottomCenter);
			this.groupBox1.Controls.Add(this.radioButtonBottomLeft);
			this.groupBox1.Controls.Add(this.radioButtonCenterLeft);
			this.groupBox1.Controls.Add(this.radioButtonTopRight);
			this.groupBox1.Controls.Add(this.radioButtonTopCenter);
			this.groupBox1.Controls.Add(this.radioButtonTopLeft);
			this.groupBox1.Location = new System.Drawing.Point(56, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(200, 152);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// radioButtonCenterRight
			// 
			this.radioButtonCenterRight.Location = new System.Drawing.Point(176, 72);
			this.radioButtonCenterRight.Name = "radioButtonCenterRight";
			this.radioButtonCenterRight.Size = new System.Drawing.Size(16, 24);
			this.radioButtonCenterRight.TabIndex = 5;
			this.radioButtonCenterRight.CheckedChanged += new System.EventHandler(this.radioButtonCenterRight_CheckedChanged);
			// 
			// radioButtonCenter
			// 
			this.radioButtonCenter.Location = new System.Drawing.Point(92, 72);
			this.radioButtonCenter.Name = "radioButtonCenter";
			this.radioButtonCenter.Size = new System.Drawing.Size(16, 24);
			this.radioButtonCenter.TabIndex = 4;
			this.radioButtonCenter.CheckedChanged += new System.EventHandler(this.radioButtonCenter_CheckedChanged);
			// 
			// radioButtonBottomRight
			// 
			this.radioButtonBottomRight.Location = new System.Drawing.Point(176, 120);
			this.radioButtonBottomRight.Name = "radioButtonBottomRight";
			this.radioButtonBottomRight.Size = new System.Drawing.Size(16, 24);
			this.radioButtonBottomRight.TabIndex = 8;
			this.radioButtonBottomRight.CheckedChanged += new System.EventHandler(this.radioButtonBottomRight_CheckedChanged);
			// 
			// radioButtonBottomCenter
			// 
			this.radioButtonBottomCenter.Location = new System.Drawing.Point(92, 120);
			this.radioButtonBottomCenter.Name = "radioButtonBottomCenter";
			this.radioButtonBottomCenter.Size = new System.Drawing.Size(16, 24);
			this.radioButtonBottomCenter.TabIndex = 7;
			this.radioButtonBottomCenter.CheckedChanged += new System.EventHandler(this.radioButtonBottomCenter_CheckedChanged);
			// 
			// radioButtonBottomLeft
			// 
			this.radioButtonBottomLeft.Location = new System.Drawing.Point(8, 120);
			this.radioButtonBottomLeft.Name = "radioButtonBottomLeft";
			this.radioButtonBottomLeft.Size = new System.Drawing.Size(16, 24);
			this.radioButtonBottomLeft.TabIndex = 6;
			this.radioButtonBottomLeft.CheckedChanged += new System.EventHandler(this.radioButtonBottomLeft_CheckedChanged);
			// 
			// radioButtonCenterLeft
			// 
			this.radioButtonCenterLeft.Location = new System.Drawing.Point(8, 72);
			this.radioButtonCenterLeft.Name = "radioButtonCenterLeft";
			this.radioButtonCenterLeft.Size = new System.Drawing.Size(16, 24);
			this.radioButtonCenterLeft.TabIndex = 3;
			this.radioButtonCenterLeft.CheckedChanged += new System.EventHandler(this.radioButtonCenterLeft_CheckedChanged);
			// 
			// radioButtonTopRight
			// 
			this.radioButtonTopRight.Location = new System.Drawing.Point(176, 16);
			this.radioButtonTopRight.Name = "radioButtonTopRight";
			this.radioButtonTopRight.Size = new System.Drawing.Size(16, 24);
			this.radioButtonTopRight.TabIndex = 2;
			this.radioButtonTopRight.CheckedChanged += new System.EventHandler(this.radioButtonTopRight_CheckedChanged);
			// 
			// radioButtonTopCenter
			// 
			this.radioButtonTopCenter.Location = new System.Drawing.Point(92, 16);
			this.radioButtonTopCenter.Name = "radioButtonTopCenter";
			this.radioButtonTopCenter.Size = new System.Drawing.Size(16, 24);
			this.radioButtonTopCenter.TabIndex = 1;
			this.radioButtonTopCenter.CheckedChanged += new System.EventHandler(this.radioButtonTopCenter_CheckedChanged);
			// 
			// radioButtonTopLeft
			// 
			this.radioButtonTopLeft.Location = new System.Drawing.Point(8, 16);
			this.radioButtonTopLeft.Name = "radioButtonTopLeft";
			this.radioButtonTopLeft.Size = new System.Drawing.Size(16, 24);
			this.radioButtonTopLeft.TabIndex = 0;
			this.radioButtonTopLeft.CheckedChanged += new System.EventHandler(this.radioButtonTopLeft_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(312, 256);
			this.panel1.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(288, 23);
			this.label1.TabIndex = 2;
			this.label1.Text = "The position apply to the date-time and the custom text";
			// 
			// TextPosotionConfigurator
			// 
			this.Controls.Add(this.panel1);
			this.Name = "TextPosotionConfigurator";
			this.Size = new System.Drawing.Size(312, 256);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
