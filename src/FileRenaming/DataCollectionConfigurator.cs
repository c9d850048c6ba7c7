/*
 * Lets the user pick the first and second date source from every value of
 * Configuration.DataCollectionModes. The two picks are handed back to the options dialog's OK
 * handler through two properties.
 */
using System;
using System.Windows.Forms;

namespace FileRenaming
{
	/// <summary>
	/// Panel for the date sources of the rename and stamp jobs: the first is used when it gives a
	/// date, the second when the picture has no original date.
	/// </summary>
	public class DataCollectionConfigurator : BaseConfigurator
	{
		#region Controls
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxFirst;
		private System.Windows.Forms.ComboBox comboBoxSecond;
		#endregion

		#region Constructors
		public DataCollectionConfigurator()
		{
			InitializeComponent();
		}

		public DataCollectionConfigurator(Configuration.DataCollectionModes a_FirstDataCollectionMode,
		                                  Configuration.DataCollectionModes a_SecondDataCollectionMode)
		{
			InitializeComponent();
			m_szName = "Date Source";
			// Enum.GetValues orders the values by their numeric value, so both lists show the same
			// order.
			Array modes = Enum.GetValues(typeof(Configuration.DataCollectionModes));
			foreach (object mode in modes)
			{
				comboBoxFirst.Items.Add(mode);
				comboBoxSecond.Items.Add(mode);
			}
			// Selecting by the boxed enum value finds the matching item through Equals; a value
			// that is not in the list leaves nothing selected.
			comboBoxFirst.SelectedItem = a_FirstDataCollectionMode;
			comboBoxSecond.SelectedItem = a_SecondDataCollectionMode;
		}
		#endregion

		#region Public Properties
		public Configuration.DataCollectionModes FirstDataCollectionMode
		{
			get
			{
				// The drop-down list style keeps any pick one of the added values, so this cast
				// fails only when nothing is selected.
				return (Configuration.DataCollectionModes)comboBoxFirst.SelectedItem;
			}
		}

		public Configuration.DataCollectionModes SecondDataCollectionMode
		{
			get
			{
				return (Configuration.DataCollectionModes)comboBoxSecond.SelectedItem;
			}
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxFirst = new System.Windows.Forms.ComboBox();
			this.comboBoxSecond = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "First date source";
			// 
			// comboBoxFirst
			// 
			this.comboBoxFirst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFirst.Location = new System.Drawing.Point(176, 16);
			this.comboBoxFirst.Name = "comboBoxFirst";
			this.comboBoxFirst.Size = new System.Drawing.Size(200, 21);
			this.comboBoxFirst.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Second date source";
			// 
			// comboBoxSecond
			// 
			this.comboBoxSecond.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSecond.Location = new System.Drawing.Point(176, 48);
			this.comboBoxSecond.Name = "comboBoxSecond";
			this.comboBoxSecond.Size = new System.Drawing.Size(200, 21);
			this.comboBoxSecond.TabIndex = 3;
			// 
			// DataCollectionConfigurator
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBoxFirst);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboBoxSecond);
			this.Name = "DataCollectionConfigurator";
			this.Size = new System.Drawing.Size(392, 88);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
