/*
 * Edits the program's settings in a tabbed dialog and stores them as XML. The constructor copies
 * the caller's Configuration into five configurator panels, each on its own tab, and
 * LoadConfiguration reads the saved file back, falling back to defaults. On OK every panel is
 * validated first. Only when none throws is a fresh Configuration built from the panels, written
 * to disk and exposed through the Configuration property before the dialog closes. Cancel closes
 * the dialog through its DialogResult and leaves the stored settings alone.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace FileRenaming
{
	/// <summary>
	/// Options dialog: one tab per configurator. OK validates every tab, then builds, saves and
	/// hands back a new configuration; Cancel leaves the caller's configuration as it was.
	/// </summary>
	public class Option : System.Windows.Forms.Form
	{
		private Configuration m_Configuration;
		private DateTimeFormatConfigurator m_DateTimeFormatConfigurator;
		private FilePrefixConfigurator m_FilePrefixConfigurator;
		private TextPosotionConfigurator m_TextPosotionConfigurator;
		private CustomTextConfigurator m_CustomTextConfigurator;
		private DataCollectionConfigurator m_DataCollectionConfigurator;

		private System.Windows.Forms.TabControl tabControlOptions;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// The settings file in the user's application-data folder.
		/// </summary>
		public static string ConfigurationFileName
		{
			get
			{
				// Resolved per user, as ImageRenaming\Configuration.xml under the application-data
				// folder.
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ImageRenaming", "Configuration.xml");
			}
		}

		public Option(Configuration a_Configuration)
		{
			InitializeComponent();
			m_Configuration = a_Configuration;

			m_DateTimeFormatConfigurator = new DateTimeFormatConfigurator(a_Configuration.m_DateFormat, a_Configuration.m_szCustomFormat);
			m_FilePrefixConfigurator = new FilePrefixConfigurator(a_Configuration.m_FilePrefixMode, a_Configuration.m_szFilePrefix, a_Configuration.m_bDefaultFileNameFormat, a_Configuration.m_szFileNameDateTimeFormat);
			m_TextPosotionConfigurator = new TextPosotionConfigurator(a_Configuration.m_TextPosition);
			m_CustomTextConfigurator = new CustomTextConfigurator(a_Configuration.m_szCustomText, a_Configuration.FontOption(), a_Configuration.m_FontColor);
			m_DataCollectionConfigurator = new DataCollectionConfigurator(a_Configuration.m_FirstDataCollectionMode, a_Configuration.m_SecondDataCollectionMode);

			// Tabs follow the order of the Configurators array and take their titles from each
			// panel's ConfiguratorName; Dock fill makes each panel fill its page.
			foreach (BaseConfigurator configurator in Configurators)
			{
				TabPage page = new TabPage(configurator.ConfiguratorName);
				configurator.Dock = DockStyle.Fill;
				page.Controls.Add(configurator);
				tabControlOptions.TabPages.Add(page);
			}
		}

		/// <summary>
		/// Returns the caller's object until OK succeeds, and the newly built one after that.
		/// </summary>
		public Configuration Configuration
		{
			get
			{
				return m_Configuration;
			}
		}

		private BaseConfigurator[] Configurators
		{
			get
			{
				// A new array is built on each read; its order sets both the tab order and the
				// validation order.
				return new BaseConfigurator[] { m_DateTimeFormatConfigurator, m_FilePrefixConfigurator, m_TextPosotionConfigurator, m_CustomTextConfigurator, m_DataCollectionConfigurator };
			}
		}

		/// <summary>
		/// A missing or unreadable settings file gives the defaults.
		/// </summary>
		public static Configuration LoadConfiguration()
		{
			// Any failure, whether a missing file, a locked file or XML that does not fit
			// Configuration, gives a default Configuration instead of an error.
			try
			{
				using (FileStream stream = File.OpenRead(ConfigurationFileName))
				{
					return (Configuration)Serializer().Deserialize(stream);
				}
			}
			catch
			{
				return new Configuration();
			}
		}

		private static void SaveConfiguration(Configuration a_Configuration)
		{
			// File.Create needs the folder to exist, so it is created first; CreateDirectory does
			// nothing when the folder already exists.
			Directory.CreateDirectory(Path.GetDirectoryName(ConfigurationFileName));
			// File.Create truncates an existing file, so each save replaces the whole settings
			// file.
			using (FileStream stream = File.Create(ConfigurationFileName))
			{
				Serializer().Serialize(stream, a_Configuration);
			}
		}

		private static XmlSerializer Serializer()
		{
			return new XmlSerializer(typeof(Configuration));
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tabControlOptions = new System.Windows.Forms.TabControl();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlOptions
			// 
			this.tabControlOptions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlOptions.Name = "tabControlOptions";
			this.tabControlOptions.TabIndex = 0;
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonOK);
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(592, 40);
			this.panelButtons.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(416, 8);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(504, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			// 
			// Option
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(592, 440);
			this.Controls.Add(this.tabControlOptions);
			this.Controls.Add(this.panelButtons);
			this.Name = "Option";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				foreach (BaseConfigurator configurator in Configurators)
				{
					// The first panel that throws stops the loop. Its message is shown and the
					// dialog stays open, because DialogResult is not set.
					configurator.ValidateContent();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Error");
				return;
			}

			// A fresh object is built rather than m_Configuration being edited, so the caller's
			// settings stay untouched until everything is copied and saved.
			Configuration configuration = new Configuration();
			configuration.m_DateFormat = m_DateTimeFormatConfigurator.DateFormatValue;
			configuration.m_szCustomFormat = m_DateTimeFormatConfigurator.CustomFormat;
			configuration.m_FilePrefixMode = m_FilePrefixConfigurator.FilePrefix;
			configuration.m_szFilePrefix = m_FilePrefixConfigurator.CustomPrefix;
			configuration.m_bDefaultFileNameFormat = m_FilePrefixConfigurator.DefaultFileNameFormat;
			configuration.m_szFileNameDateTimeFormat = m_FilePrefixConfigurator.FileNameDateTimeFormat;
			configuration.m_TextPosition = m_TextPosotionConfigurator.Position;
			configuration.m_szCustomText = m_CustomTextConfigurator.CustomText;
			configuration.SetFont(m_CustomTextConfigurator.FontOption);
			configuration.m_FontColor = m_CustomTextConfigurator.FontColor;
			configuration.m_FirstDataCollectionMode = m_DataCollectionConfigurator.FirstDataCollectionMode;
			configuration.m_SecondDataCollectionMode = m_DataCollectionConfigurator.SecondDataCollectionMode;
			// Saving happens before the swap, so an exception while writing leaves Configuration
			// returning the caller's object.
			SaveConfiguration(configuration);
			m_Configuration = configuration;
			// Setting DialogResult closes the modal dialog and returns OK to the caller of
			// ShowDialog.
			DialogResult = DialogResult.OK;
		}
	}
}
