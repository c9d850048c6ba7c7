/*
 * Runs the main window of a WinForms tool that gathers JPEG paths into a list, previews the
 * selected image with its details, and hands the list to a WorkerClass for renaming or image edits
 * on a background thread. Paths come in through the file dialog, a recursive folder scan or drag
 * and drop. Each adds FileProperties entries to m_FileNamesList, which UpdateListBox mirrors into
 * the list box. Selecting an entry drives UpdatePictureDisplay, which fills the info grid and
 * sizes the preview. Most handlers first try mMutex without waiting and do nothing if it is held.
 * Each batch job builds a worker, starts a thread and blocks on a modal wait dialog until the
 * worker's completion event closes it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using gma.Drawing.ImageInfo;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using System.Reflection;
using Microsoft.Win32;

namespace FileRenaming
{
	/// <summary>
	/// Summary description for MainControl.
	/// </summary>
	public class MainControl : System.Windows.Forms.Form
	{
        /// <summary>
        /// Holds the text of the latest error message before it is passed to the logger.
        /// </summary>
        string sMessage;
		/// <summary>
		/// Replaced at the end of the constructor by the saved configuration, and again whenever
		/// the options dialog returns OK.
		/// </summary>
		Configuration m_Configuration = new Configuration();

		/// <summary>
		/// Kept for the window's lifetime; its Tag holds the last chosen folder so the next browse
		/// starts there.
		/// </summary>
		FolderBrowserDialog m_FolderBrowser = new FolderBrowserDialog();
        OpenFileDialog m_OpenFileDialog = new OpenFileDialog();

        /// <summary>
        /// Non-blocking busy guard: callers use WaitOne(0) and skip their work when it is taken. A
        /// mutex is reentrant for its owning thread, so nested calls on the UI thread (clear_list
        /// into UpdatePictureDisplay) still get it.
        /// </summary>
        System.Threading.Mutex mMutex;

        /// <summary>
        /// Last started worker thread; aborted when the window closes.
        /// </summary>
        System.Threading.Thread mMyThread;
        
        /// <summary>
        /// Set by MouseDown and cleared by MouseUp; MouseMove only pans while it is true.
        /// </summary>
        bool m_MouseDown; 
        /// <summary>
        /// Press point in panel coordinates, that is the event point plus the picture box offset.
        /// </summary>
        Point m_MouseDownPosition = new Point();

		/// <summary>
		/// Master list of files; the list box is rebuilt from it and each worker receives it.
		/// </summary>
		List<FileProperties> m_FileNamesList;
		
		/// <summary>
		/// Keeps OpenDirectoryFunc from running again while its folder dialog is open. The
		/// reentrant mutex alone would let the same thread in again.
		/// </summary>
		bool m_bOpened;
		/// <summary>
		/// True for the Append menu actions and false for the rename ones; it is read only when
		/// CreateWorker builds the worker.
		/// </summary>
		bool m_bAppendMode;

		Option m_Option;

		/// <summary>
		/// One modal dialog reused by every batch job; worker_JobCompleted closes it, and that lets
		/// the matching ShowDialog call return.
		/// </summary>
		WaitDialog m_Dialog = new WaitDialog();

		private System.Windows.Forms.ContextMenu contextMenuPicture;
		private System.Windows.Forms.PictureBox pictureBoxPreview;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemAboutAbout;
		private System.Windows.Forms.MenuItem menuItemAction;
		private System.Windows.Forms.MenuItem menuItemRename;
		private System.Windows.Forms.MenuItem menuItemOpenFile;
		private System.Windows.Forms.MenuItem menuItemOpenDirectory;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.MenuItem menuItemAutoFit;
		private System.Windows.Forms.MenuItem menuItemKeepRatio;
		private System.Windows.Forms.MenuItem menuItemAutoFitClone;
		private System.Windows.Forms.MenuItem menuItemKeepRatioClone;
		private System.Windows.Forms.MainMenu mainMenuMain;
		private System.Windows.Forms.MenuItem menuItemActionAddDateToImages;
		private System.Windows.Forms.DataGrid dataGridImageInfo;
		private System.Windows.Forms.TextBox LogingChannel;
		private System.Windows.Forms.MenuItem menuItemCopyAll;
		private System.Windows.Forms.MenuItem menuItemClearAll;
		private System.Windows.Forms.MenuItem menuItemAppendDates;
		private System.Windows.Forms.MenuItem menuItemAppendIndex;
		private System.Windows.Forms.MenuItem menuItemAddCustomTextIntoImages;
		private System.Windows.Forms.MenuItem menuItemModifyImages;
		private System.Windows.Forms.MenuItem menuItemModifyFiles;
		private System.Windows.Forms.MenuItem menuItemAddIndexToFileName;
		private System.Windows.Forms.MenuItem menuItemOption;
		private System.Windows.Forms.MenuItem menuItemFileSplitter;
		private System.Windows.Forms.MenuItem menuItemEdit;
		private System.Windows.Forms.MenuItem menuItemEditSplitter;
		private System.Windows.Forms.MenuItem menuItemActionSplitter;
		private System.Windows.Forms.MenuItem menuItemAppendSplitter;
		private System.Windows.Forms.MenuItem menuItemOptionMenu;
		private System.Windows.Forms.MenuItem menuItemCheckForUpdate;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Splitter splitterBottom;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Splitter splitterVertical;
		private System.Windows.Forms.Panel panelPicture;
		private System.Windows.Forms.ListBox listBoxFileList;
		private System.Windows.Forms.MenuItem menuItemRandomSplitter;
		private System.Windows.Forms.MenuItem menuItemRenameRandom;
		private System.ComponentModel.IContainer components;

		#region Constructor / Destructore
		public MainControl()
		{
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Connects the shared logger to the bottom text box so AddMessage output appears
			// there.
			UTL_Logger l_Logger = UTL_Logger.Instance();
			l_Logger.SetLogingChannel(LogingChannel);

            // Created owned and released at once, so the guard starts free.
            mMutex = new System.Threading.Mutex(true);
            mMutex.ReleaseMutex();
			LogingChannel.ReadOnly = true;

			m_FileNamesList = new List<FileProperties>();

			DataGridTableStyle tableStyle = new DataGridTableStyle();
			DataGridTextBoxColumn LabelColumnStyle = new DataGridTextBoxColumn();
			DataGridTextBoxColumn ValueColumnStyle = new DataGridTextBoxColumn();
			// A DataGrid bound to an ArrayList uses the table style whose MappingName equals the
			// list's type name, so this must stay "ArrayList" for the columns below to apply.
			tableStyle.MappingName = "ArrayList";

			// Column mapping names are property names on the DataContainer rows built in
			// UpdatePictureDisplay.
			LabelColumnStyle.MappingName = "Label";
			LabelColumnStyle.HeaderText = "Label";
			LabelColumnStyle.Width = 120;
			tableStyle.GridColumnStyles.Add(LabelColumnStyle);

			ValueColumnStyle.MappingName = "Value";
			ValueColumnStyle.HeaderText = "Value";
			ValueColumnStyle.Width = 130;
			tableStyle.GridColumnStyles.Add(ValueColumnStyle);
			tableStyle.RowHeadersVisible = false;

			dataGridImageInfo.TableStyles.Clear();
			dataGridImageInfo.TableStyles.Add(tableStyle);

			// Clones carry the same Click handlers, so the picture's context menu and the View
			// menu run the same code. Those handlers toggle both copies to keep their check marks
			// in step.
			menuItemAutoFitClone = menuItemAutoFit.CloneMenu();
			menuItemKeepRatioClone = menuItemKeepRatio.CloneMenu();
			contextMenuPicture.MenuItems.Add(menuItemAutoFitClone);
			contextMenuPicture.MenuItems.Add(menuItemKeepRatioClone);

			this.Text += " - v" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            //Log num runs
            try
            {
                // Counts launches under the machine-wide registry hive and creates the key when it
                // is absent. Any failure is swallowed by the empty catch and the count is skipped,
                // such as having no write access to the hive or a stored value that is not an int.
                RegistryKey HKLM = Registry.LocalMachine;
                RegistryKey software = HKLM.OpenSubKey(@"Software\Renbeza\ImageRenaming\", true);
                if (software == null) software = HKLM.CreateSubKey(@"Software\Renbeza\ImageRenaming\");

                // A missing value starts the count at 1; otherwise the stored int is incremented.
                object count = software.GetValue("RunCounter");
                if (count == null)
                {
                    int runs = 1;
                    software.SetValue("RunCounter", runs);
                }
                else
                {
                    int runs = (int)count;
                    runs++;
                    software.SetValue("RunCounter", runs);
                }
                software.Close();
            
            }catch{ }

			// Allows picking several files at once; the first filter shows only .jpg and .jpeg
			// files.
			m_OpenFileDialog.Multiselect = true;
			m_OpenFileDialog.Filter = "JPEG files (*.jpg, *.jpeg)|*.jpg;*.jpeg|All files (*.*)|*.*";
			m_OpenFileDialog.FilterIndex = 1 ;
			m_OpenFileDialog.RestoreDirectory = true ;
			m_OpenFileDialog.ShowReadOnly = true;
			// Overwrites the instance created by the field initializer.
			m_Configuration = Option.LoadConfiguration();
		}
        #endregion
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // Releases the logger only on explicit disposal and only when the designer container
            // exists, then disposes the container's components.
            if (disposing)
            {
                if (components != null)
                {
                    UTL_Logger.Release();
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

			#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainControl));
			this.contextMenuPicture = new System.Windows.Forms.ContextMenu();
			this.menuItemAutoFit = new System.Windows.Forms.MenuItem();
			this.menuItemKeepRatio = new System.Windows.Forms.MenuItem();
			this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
			this.LogingChannel = new System.Windows.Forms.TextBox();
			this.dataGridImageInfo = new System.Windows.Forms.DataGrid();
			this.mainMenuMain = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemOpenFile = new System.Windows.Forms.MenuItem();
			this.menuItemOpenDirectory = new System.Windows.Forms.MenuItem();
			this.menuItemFileSplitter = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemCopyAll = new System.Windows.Forms.MenuItem();
			this.menuItemEditSplitter = new System.Windows.Forms.MenuItem();
			this.menuItemClearAll = new System.Windows.Forms.MenuItem();
			this.menuItemAction = new System.Windows.Forms.MenuItem();
			this.menuItemModifyImages = new System.Windows.Forms.MenuItem();
			this.menuItemActionAddDateToImages = new System.Windows.Forms.MenuItem();
			this.menuItemAddCustomTextIntoImages = new System.Windows.Forms.MenuItem();
			this.menuItemActionSplitter = new System.Windows.Forms.MenuItem();
			this.menuItemModifyFiles = new System.Windows.Forms.MenuItem();
			this.menuItemRename = new System.Windows.Forms.MenuItem();
			this.menuItemAddIndexToFileName = new System.Windows.Forms.MenuItem();
			this.menuItemAppendSplitter = new System.Windows.Forms.MenuItem();
			this.menuItemAppendDates = new System.Windows.Forms.MenuItem();
			this.menuItemAppendIndex = new System.Windows.Forms.MenuItem();
			this.menuItemRandomSplitter = new System.Windows.Forms.MenuItem();
			this.menuItemRenameRandom = new System.Windows.Forms.MenuItem();
			this.menuItemOptionMenu = new System.Windows.Forms.MenuItem();
			this.menuItemOption = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.menuItemCheckForUpdate = new System.Windows.Forms.MenuItem();
			this.menuItemAboutAbout = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.splitterBottom = new System.Windows.Forms.Splitter();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.listBoxFileList = new System.Windows.Forms.ListBox();
			this.splitterVertical = new System.Windows.Forms.Splitter();
			this.panelPicture = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridImageInfo)).BeginInit();
			this.panelBottom.SuspendLayout();
			this.panelLeft.SuspendLayout();
			this.panelPicture.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuItemAutoFit
			// 
			this.menuItemAutoFit.Checked = true;
			this.menuItemAutoFit.Index = 0;
			this.menuItemAutoFit.Text = "Image Auto Fit";
			this.menuItemAutoFit.Click += new System.EventHandler(this.menuItemAutoFit_Click);
			// 
			// menuItemKeepRatio
			// 
			this.menuItemKeepRatio.Checked = true;
			this.menuItemKeepRatio.Index = 1;
			this.menuItemKeepRatio.Text = "Image Keep Ratio";
			this.menuItemKeepRatio.Click += new System.EventHandler(this.menuItemKeepRatio_Click);
			// 
			// pictureBoxPreview
			// 
			this.pictureBoxPreview.ContextMenu = this.contextMenuPicture;
			this.pictureBoxPreview.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			this.pictureBoxPreview.Size = new System.Drawing.Size(328, 264);
			this.pictureBoxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxPreview.TabIndex = 0;
			this.pictureBoxPreview.TabStop = false;
			this.pictureBoxPreview.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPreview_MouseMove);
			this.pictureBoxPreview.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPreview_MouseDown);
			this.pictureBoxPreview.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPreview_MouseUp);
			// 
			// LogingChannel
			// 
			this.LogingChannel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LogingChannel.Location = new System.Drawing.Point(256, 0);
			this.LogingChannel.MaxLength = 132767;
			this.LogingChannel.Multiline = true;
			this.LogingChannel.Name = "LogingChannel";
			this.LogingChannel.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.LogingChannel.Size = new System.Drawing.Size(552, 136);
			this.LogingChannel.TabIndex = 4;
			// 
			// dataGridImageInfo
			// 
			this.dataGridImageInfo.AllowSorting = false;
			this.dataGridImageInfo.CaptionVisible = false;
			this.dataGridImageInfo.ColumnHeadersVisible = false;
			this.dataGridImageInfo.DataMember = "";
			this.dataGridImageInfo.Dock = System.Windows.Forms.DockStyle.Left;
			this.dataGridImageInfo.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridImageInfo.Location = new System.Drawing.Point(0, 0);
			this.dataGridImageInfo.Name = "dataGridImageInfo";
			this.dataGridImageInfo.ParentRowsVisible = false;
			this.dataGridImageInfo.ReadOnly = true;
			this.dataGridImageInfo.RowHeadersVisible = false;
			this.dataGridImageInfo.Size = new System.Drawing.Size(256, 136);
			this.dataGridImageInfo.TabIndex = 10;
			// 
			// mainMenuMain
			// 
			this.mainMenuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuItemAction,
            this.menuItemOptionMenu,
            this.menuItemView,
            this.menuItemAbout});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemOpenFile,
            this.menuItemOpenDirectory,
            this.menuItemFileSplitter,
            this.menuItemExit});
			this.menuItemFile.Text = "&File";
			// 
			// menuItemOpenFile
			// 
			this.menuItemOpenFile.Index = 0;
			this.menuItemOpenFile.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItemOpenFile.Text = "Add &File";
			this.menuItemOpenFile.Click += new System.EventHandler(this.menuItemOpenFile_Click);
			// 
			// menuItemOpenDirectory
			// 
			this.menuItemOpenDirectory.Index = 1;
			this.menuItemOpenDirectory.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
			this.menuItemOpenDirectory.Text = "Add &Directory";
			this.menuItemOpenDirectory.Click += new System.EventHandler(this.menuItemOpenDirectory_Click);
			// 
			// menuItemFileSplitter
			// 
			this.menuItemFileSplitter.Index = 2;
			this.menuItemFileSplitter.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 3;
			this.menuItemExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.menuItemExit.Text = "&Exit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Index = 1;
			this.menuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCopyAll,
            this.menuItemEditSplitter,
            this.menuItemClearAll});
			this.menuItemEdit.Text = "&Edit";
			// 
			// menuItemCopyAll
			// 
			this.menuItemCopyAll.Index = 0;
			this.menuItemCopyAll.Text = "&Copy All";
			this.menuItemCopyAll.Click += new System.EventHandler(this.menuItemCopyAll_Click);
			// 
			// menuItemEditSplitter
			// 
			this.menuItemEditSplitter.Index = 1;
			this.menuItemEditSplitter.Text = "-";
			// 
			// menuItemClearAll
			// 
			this.menuItemClearAll.Index = 2;
			this.menuItemClearAll.Text = "Clear All";
			this.menuItemClearAll.Click += new System.EventHandler(this.menuItemClearAll_Click);
			// 
			// menuItemAction
			// 
			this.menuItemAction.Index = 2;
			this.menuItemAction.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemModifyImages,
            this.menuItemActionSplitter,
            this.menuItemModifyFiles});
			this.menuItemAction.Text = "A&ction";
			// 
			// menuItemModifyImages
			// 
			this.menuItemModifyImages.Index = 0;
			this.menuItemModifyImages.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemActionAddDateToImages,
            this.menuItemAddCustomTextIntoImages});
			this.menuItemModifyImages.Text = "Modify &Images content";
			// 
			// menuItemActionAddDateToImages
			// 
			this.menuItemActionAddDateToImages.Index = 0;
			this.menuItemActionAddDateToImages.Shortcut = System.Windows.Forms.Shortcut.CtrlF5;
			this.menuItemActionAddDateToImages.Text = "Add Dates into &Images";
			this.menuItemActionAddDateToImages.Click += new System.EventHandler(this.menuItemActionAddDateToImages_Click);
			// 
			// menuItemAddCustomTextIntoImages
			// 
			this.menuItemAddCustomTextIntoImages.Index = 1;
			this.menuItemAddCustomTextIntoImages.Shortcut = System.Windows.Forms.Shortcut.CtrlF6;
			this.menuItemAddCustomTextIntoImages.Text = "Add Custom Text into Images";
			this.menuItemAddCustomTextIntoImages.Click += new System.EventHandler(this.menuItemAddCustomTextIntoImages_Click);
			// 
			// menuItemActionSplitter
			// 
			this.menuItemActionSplitter.Index = 1;
			this.menuItemActionSplitter.Text = "-";
			// 
			// menuItemModifyFiles
			// 
			this.menuItemModifyFiles.Index = 2;
			this.menuItemModifyFiles.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRename,
            this.menuItemAddIndexToFileName,
            this.menuItemAppendSplitter,
            this.menuItemAppendDates,
            this.menuItemAppendIndex,
            this.menuItemRandomSplitter,
            this.menuItemRenameRandom});
			this.menuItemModifyFiles.Text = "Modify &Files name";
			// 
			// menuItemRename
			// 
			this.menuItemRename.Index = 0;
			this.menuItemRename.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
			this.menuItemRename.Text = "Add Dates to &File name (rename)";
			this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
			// 
			// menuItemAddIndexToFileName
			// 
			this.menuItemAddIndexToFileName.Index = 1;
			this.menuItemAddIndexToFileName.Text = "Add Index to File name (rename)";
			this.menuItemAddIndexToFileName.Click += new System.EventHandler(this.menuItemAddIndexToFileName_Click);
			// 
			// menuItemAppendSplitter
			// 
			this.menuItemAppendSplitter.Index = 2;
			this.menuItemAppendSplitter.Text = "-";
			// 
			// menuItemAppendDates
			// 
			this.menuItemAppendDates.Index = 3;
			this.menuItemAppendDates.Shortcut = System.Windows.Forms.Shortcut.CtrlF2;
			this.menuItemAppendDates.Text = "Append Dates to File name";
			this.menuItemAppendDates.Click += new System.EventHandler(this.menuItemAppendDates_Click);
			// 
			// menuItemAppendIndex
			// 
			this.menuItemAppendIndex.Index = 4;
			this.menuItemAppendIndex.Text = "Append Index to File name";
			this.menuItemAppendIndex.Click += new System.EventHandler(this.menuItemAppendIndex_Click);
			// 
			// menuItemRandomSplitter
			// 
			this.menuItemRandomSplitter.Index = 5;
			this.menuItemRandomSplitter.Text = "-";
			// 
			// menuItemRenameRandom
			// 
			this.menuItemRenameRandom.Index = 6;
			this.menuItemRenameRandom.Text = "Rename Random";
			this.menuItemRenameRandom.Click += new System.EventHandler(this.menuItemRenameRandom_Click);
			// 
			// menuItemOptionMenu
			// 
			this.menuItemOptionMenu.Index = 3;
			this.menuItemOptionMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemOption});
			this.menuItemOptionMenu.Text = "&Options";
			// 
			// menuItemOption
			// 
			this.menuItemOption.Index = 0;
			this.menuItemOption.Text = "Change Options";
			this.menuItemOption.Click += new System.EventHandler(this.menuItemOption_Click);
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 4;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAutoFit,
            this.menuItemKeepRatio});
			this.menuItemView.Text = "&View";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 5;
			this.menuItemAbout.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCheckForUpdate,
            this.menuItemAboutAbout,
            this.menuItemHelp});
			this.menuItemAbout.Text = "&About";
			// 
			// menuItemCheckForUpdate
			// 
			this.menuItemCheckForUpdate.Index = 0;
			this.menuItemCheckForUpdate.Text = "Check for update";
			this.menuItemCheckForUpdate.Click += new System.EventHandler(this.menuItemCheckForUpdate_Click);
			// 
			// menuItemAboutAbout
			// 
			this.menuItemAboutAbout.Index = 1;
			this.menuItemAboutAbout.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuItemAboutAbout.Text = "&About";
			this.menuItemAboutAbout.Click += new System.EventHandler(this.menuItemAboutAbout_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 2;
			this.menuItemHelp.Text = "&Help";
			this.menuItemHelp.Click += new System.EventHandler(this.menuItemHelp_Click);
			// 
			// progressBar
			// 
			this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progressBar.Location = new System.Drawing.Point(0, 402);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(808, 23);
			this.progressBar.TabIndex = 13;
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.LogingChannel);
			this.panelBottom.Controls.Add(this.dataGridImageInfo);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 266);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(808, 136);
			this.panelBottom.TabIndex = 14;
			// 
			// splitterBottom
			// 
			this.splitterBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterBottom.Location = new System.Drawing.Point(0, 263);
			this.splitterBottom.Name = "splitterBottom";
			this.splitterBottom.Size = new System.Drawing.Size(808, 3);
			this.splitterBottom.TabIndex = 15;
			this.splitterBottom.TabStop = false;
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.listBoxFileList);
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLeft.Location = new System.Drawing.Point(0, 0);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(256, 263);
			this.panelLeft.TabIndex = 16;
			// 
			// listBoxFileList
			// 
			this.listBoxFileList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBoxFileList.HorizontalScrollbar = true;
			this.listBoxFileList.Location = new System.Drawing.Point(0, 0);
			this.listBoxFileList.Name = "listBoxFileList";
			this.listBoxFileList.Size = new System.Drawing.Size(256, 251);
			this.listBoxFileList.TabIndex = 8;
			this.listBoxFileList.SelectedIndexChanged += new System.EventHandler(this.listBoxFileList_SelectedIndexChanged);
			this.listBoxFileList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listBoxFileList_KeyPress);
			this.listBoxFileList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listBoxFileList_KeyUp);
			this.listBoxFileList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxFileList_KeyDown);
			// 
			// splitterVertical
			// 
			this.splitterVertical.Location = new System.Drawing.Point(256, 0);
			this.splitterVertical.Name = "splitterVertical";
			this.splitterVertical.Size = new System.Drawing.Size(3, 263);
			this.splitterVertical.TabIndex = 17;
			this.splitterVertical.TabStop = false;
			// 
			// panelPicture
			// 
			this.panelPicture.Controls.Add(this.pictureBoxPreview);
			this.panelPicture.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPicture.Location = new System.Drawing.Point(259, 0);
			this.panelPicture.Name = "panelPicture";
			this.panelPicture.Size = new System.Drawing.Size(549, 263);
			this.panelPicture.TabIndex = 18;
			this.panelPicture.Resize += new System.EventHandler(this.panelPicture_Resize);
			// 
			// MainControl
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(808, 425);
			this.Controls.Add(this.panelPicture);
			this.Controls.Add(this.splitterVertical);
			this.Controls.Add(this.panelLeft);
			this.Controls.Add(this.splitterBottom);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.progressBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenuMain;
			this.Name = "MainControl";
			this.Text = "Image Renaming";
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainControl_DragDrop);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainControl_Closing);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainControl_DragEnter);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridImageInfo)).EndInit();
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.panelLeft.ResumeLayout(false);
			this.panelPicture.ResumeLayout(false);
			this.panelPicture.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#region Main
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Any exception that escapes the message loop lands here; the app shows a message and
			// Main returns, which ends the process.
			try
			{
				Application.EnableVisualStyles();
				Application.Run(new MainControl());
			}catch{
				MessageBox.Show("Error Occured. The application will be shutdown");
			}
		}
		#endregion


		/// <summary>
		/// Empties the list, the list box and the preview, forcing garbage collections before and
		/// after. Does nothing if the guard cannot be taken at once.
		/// </summary>
		void clear_list()
		{
            if (mMutex.WaitOne(0, false))
            {
                System.GC.Collect();
                m_FileNamesList.Clear();
				UpdateListBox();
                UpdatePictureDisplay();
                System.GC.Collect();
			    mMutex.ReleaseMutex();
            }
		}
		#region DirSearch
		/// <summary>
		/// Recursively adds every file matching "*.jpg" under myPath, depth first, with no check
		/// for paths already in the list. On Windows a three-character extension pattern also
		/// matches longer extensions such as .jpeg.
		/// </summary>
		void DirSearch(string myPath)
		{
            try
            {
				string[] files = Directory.GetFiles(myPath, "*.jpg");
				foreach (string file in files)
				{
					FileProperties myFileProps = new FileProperties();
                    myFileProps.m_sFileName = file;
					m_FileNamesList.Add(myFileProps);
				}

                // Subfolders are scanned after the folder's own files. Each recursive call has its
                // own catch, so a failing subfolder does not stop its siblings.
                string[] dirs = Directory.GetDirectories(myPath);
                foreach (string dir in dirs)
                {
                    DirSearch(dir);
                }
			}
            catch 
            {
				// Any exception in this folder stops the rest of its scan, such as access being
				// denied. Files already added stay, and a code is logged.
				sMessage = "Error occured 10001" + Environment.NewLine;
				AddMessage(sMessage);
            }
		}
		#endregion

		/// <summary>
		/// Drops entries whose file no longer exists and later copies of the same path, then
		/// rebuilds the list box. Paths compare with string.CompareTo, which is case-sensitive, so
		/// paths that differ only in letter case both stay.
		/// </summary>
		void validate_list_integrity()
		{
			for (int i = 0; i < m_FileNamesList.Count; i++)
			{
				FileProperties F1 = m_FileNamesList[i];
				if (!File.Exists(F1.m_sFileName))
				{
					// Stepping i back after a removal keeps the next element from being skipped:
					// removing index 2 moves old index 3 to 2, which is examined next.
					m_FileNamesList.RemoveAt(i);
					i--;
					continue;
				}

				// Only entries after i are compared, so the first occurrence of a path is the one
				// kept.
				for (int j = i + 1; j < m_FileNamesList.Count; j++)
				{
					FileProperties F2 = m_FileNamesList[j];
					if (F2.m_sFileName.CompareTo(F1.m_sFileName) == 0 && j != i)
					{
						m_FileNamesList.RemoveAt(j);
						j--;
					}
				}
			}
			UpdateListBox();
		}

		/// <summary>
		/// Stops a running worker when the window closes; Abort on a thread that has already
		/// finished has no effect.
		/// </summary>
		private void MainControl_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (mMyThread != null)
			{
				mMyThread.Abort();
			}
		}

		/// <summary>
		/// Rebuilds the list box from m_FileNamesList and tries to keep the selection. It matches
		/// first by path, then by the old position if that is still in range, and otherwise leaves
		/// nothing selected. With entries A, B, C and B selected, if B disappears then position 1
		/// (now C) is selected. Setting the selection raises SelectedIndexChanged, which refreshes
		/// the preview.
		/// </summary>
		void UpdateListBox()
		{
			string SelectedItem = "";
			int SelectedItemIndex = -1;
			if (listBoxFileList.SelectedItem != null)
			{
				SelectedItem = listBoxFileList.SelectedItem.ToString();
				SelectedItemIndex = listBoxFileList.SelectedIndex;
			}

			listBoxFileList.Items.Clear();
			int index = -1;
			foreach (FileProperties F in m_FileNamesList)
			{
				int i = listBoxFileList.Items.Add(F.m_sFileName);
				// If a path appears more than once, the last match is the one reselected.
				if (SelectedItem.Length != 0 && F.m_sFileName == SelectedItem)
				{
					index = i;
				}
			}

			if (index != -1)
			{
				listBoxFileList.SetSelected(index, true);
				return;
			}

			if (SelectedItemIndex != -1 && SelectedItemIndex < listBoxFileList.Items.Count)
			{
				listBoxFileList.SetSelected(SelectedItemIndex, true);
				return;
			}
		}

		private void listBoxFileList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdatePictureDisplay();
		}

		/// <summary>
		/// Loads the selected file through Info, fills the info grid, sizes the preview for the
		/// current view mode and shows a copy of the image. Does nothing if the guard cannot be
		/// taken at once, and clears the preview when nothing is selected.
		/// </summary>
		void UpdatePictureDisplay()
		{
            if (mMutex.WaitOne(0, false))
            {
                System.Drawing.Image l_Img = null;
                if (listBoxFileList.SelectedItem != null)
                {
                    try
                    {
                        Info l_ImageInfo = new Info(listBoxFileList.SelectedItem.ToString());
                        l_Img = l_ImageInfo.Image;
                        if (l_Img != null)
                        {
                            ArrayList ImageArray = new ArrayList();

                            string sFileName = System.IO.Path.GetFileName(listBoxFileList.SelectedItem.ToString());

                            // Stays "NA" when reading the original capture time throws.
                            string sOrigDateTime = "NA";
                            try
                            {
                                DateTime dtOrig = l_ImageInfo.DTOrig;
                                // Fields are joined without zero padding as day/month/year
                                // hour:minute:second, so a time of 14:05:09 reads 14:5:9.
                                sOrigDateTime = dtOrig.Day + "/" + dtOrig.Month + "/" + dtOrig.Year + " " +
                                                dtOrig.Hour + ":" + dtOrig.Minute + ":" + dtOrig.Second;
                            }
                            catch {}
                            FileInfo l_FileInfo = new FileInfo(listBoxFileList.SelectedItem.ToString());
                            string sSize = l_FileInfo.Length.ToString();
                            string sLastModified = l_FileInfo.LastWriteTime.Day + "/" + l_FileInfo.LastWriteTime.Month + "/" + l_FileInfo.LastWriteTime.Year + " " +
                                                l_FileInfo.LastWriteTime.Hour + ":" + l_FileInfo.LastWriteTime.Minute + ":" + l_FileInfo.LastWriteTime.Second;
                            string sLastAccess = l_FileInfo.LastAccessTime.Day + "/" + l_FileInfo.LastAccessTime.Month + "/" + l_FileInfo.LastAccessTime.Year + " " +
                                                l_FileInfo.LastAccessTime.Hour + ":" + l_FileInfo.LastAccessTime.Minute + ":" + l_FileInfo.LastAccessTime.Second;
                            string sCreationTime = l_FileInfo.CreationTime.Day + "/" + l_FileInfo.CreationTime.Month + "/" + l_FileInfo.CreationTime.Year + " " +
                                                l_FileInfo.CreationTime.Hour + ":" + l_FileInfo.CreationTime.Minute + ":" + l_FileInfo.CreationTime.Second;

                            // Each DataContainer becomes one grid row, shown through the Label and
                            // Value columns set up in the constructor.
                            ImageArray.Add(new DataContainer(sFileName, "File Name"));
                            ImageArray.Add(new DataContainer(l_Img.Width + "x" + l_Img.Height, "Resolution"));
                            ImageArray.Add(new DataContainer(sOrigDateTime, "Original Picture Taken"));
                            ImageArray.Add(new DataContainer(sCreationTime, "File Created"));
                            ImageArray.Add(new DataContainer(sLastAccess, "File Last Accessed"));
                            ImageArray.Add(new DataContainer(sLastModified, "File Last Modified"));
                            ImageArray.Add(new DataContainer(sSize, "File Size"));

                            dataGridImageInfo.DataSource = ImageArray;

                            // There are three modes. With auto fit off, the image shows at natural
                            // size and the panel scrolls. With auto fit and keep ratio, the image
                            // stretches into a box that KeepRatio shrinks to the image's
                            // proportions. With auto fit alone, it stretches to fill the panel.
                            if (!menuItemAutoFit.Checked)
                            {
                                pictureBoxPreview.SizeMode = PictureBoxSizeMode.AutoSize;
                                panelPicture.AutoScroll = true;
                            }
                            else
                            {
                                if (menuItemKeepRatio.Checked)
                                {
                                    pictureBoxPreview.SizeMode = PictureBoxSizeMode.StretchImage;
                                    KeepRatio(l_Img.Width, l_Img.Height, panelPicture.Width, panelPicture.Height);
                                    panelPicture.AutoScroll = false;
                                }
                                else
                                {
                                    pictureBoxPreview.SizeMode = PictureBoxSizeMode.StretchImage;
                                    pictureBoxPreview.Width = panelPicture.Width;
                                    pictureBoxPreview.Height = panelPicture.Height;
                                    panelPicture.AutoScroll = false;
                                }
                            }
                            // The old preview image is disposed before it is replaced.
                            if (pictureBoxPreview.Image != null)
                            {
                                pictureBoxPreview.Image.Dispose();
                            }
                            // The preview gets its own clone, so the image from Info can be
                            // disposed at once. l_ImageInfo.Image is cleared first so the Info
                            // object no longer points at the disposed image.
                            pictureBoxPreview.Image = (System.Drawing.Image)l_Img.Clone();
                            l_ImageInfo.Image = null;
                            l_Img.Dispose();
                            System.GC.Collect();
                        }
                        else
                        {
                            if (pictureBoxPreview.Image != null) pictureBoxPreview.Image.Dispose();
                            pictureBoxPreview.Image = null;
                        }
                    }
                    catch 
                    {
				        // Any failure while loading or reading the file logs a code and empties
				        // the preview.
				        sMessage = "Error occured 10003" + Environment.NewLine;
				        AddMessage(sMessage);
                        if (pictureBoxPreview.Image != null) pictureBoxPreview.Image.Dispose();
                        pictureBoxPreview.Image = null;
                    }
                }
                else
                {
                    if (pictureBoxPreview.Image != null) pictureBoxPreview.Image.Dispose();
                    pictureBoxPreview.Image = null;
                }
                mMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Shrinks the preview box by one pixel per recursive call until its ratio is within 0.1 of
        /// the image's and it fits strictly inside the panel. While it is wider than the panel it
        /// trims width and derives height; otherwise it trims height and derives width. Example: a
        /// 4000x3000 image (ratio 1.333) in a 549x263 panel starts at 549x263 (ratio 2.087). Width
        /// is not over 549, so height drops to 262 and width becomes 349. Then 349/262 is 1.332 and
        /// both sides fit, so the box is set to 349x262.
        /// </summary>
        void KeepRatio(int ImageW, int ImageH, int PictureW, int PictureH)
        {
            try
            {
                float RatioImage = (float)ImageW / ImageH;
                float RatioPicture = (float)PictureW / PictureH;
                if (Math.Abs(RatioPicture - RatioImage) < 0.1 && PictureW < panelPicture.Width && PictureH < panelPicture.Height)
                {
                    pictureBoxPreview.Width = PictureW;
                    pictureBoxPreview.Height = PictureH;
                    return;
                }

                if (PictureW > panelPicture.Width)
                {
                    PictureW--;
                    PictureH = (int)(PictureW / RatioImage);
                    KeepRatio(ImageW, ImageH, PictureW, PictureH);
                }
                else
                {
                    PictureH--;
                    PictureW = (int)(PictureH * RatioImage);
                    KeepRatio(ImageW, ImageH, PictureW, PictureH);
                }
            }
            catch
            {
				// Any exception is logged here instead of reaching the selection or resize handler
				// that called this.
				sMessage = "Error occured while resizing image" + Environment.NewLine;
				AddMessage(sMessage);
			}
		}

		/// <summary>
		/// Pressing lowercase 'e' in the list removes the selected entry, as Delete does.
		/// </summary>
		private void listBoxFileList_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == 'e')
			{
				RemoveItem();
				e.Handled = true;
			}
		}

        /// <summary>
        /// Starts the worker's ModifyFiles on a new thread, then blocks in the modal wait dialog
        /// until worker_JobCompleted closes it, and finally rebuilds the list box. StartRename,
        /// StartAddIndexToFileName, StartAddCustomText and the random rename handler repeat this
        /// pattern with a different worker method.
        /// </summary>
        void StartModifyFiles()
        {
            WorkerClass myWorker = CreateWorker();

            mMyThread = new System.Threading.Thread(new System.Threading.ThreadStart(myWorker.ModifyFiles));
            mMyThread.Name = "Modify Files - Created at " + System.DateTime.Now.ToString();
            mMyThread.Start();
            m_Dialog.ShowDialog(this);
            UpdateListBox();
        }

        /// <summary>
        /// Builds a worker over the current configuration, append flag and file list, and wires its
        /// four events to this form. It also empties the preview and resets the progress bar. The
        /// list is passed by ref, so the worker's constructor can assign this form's field.
        /// </summary>
        WorkerClass CreateWorker()
        {
            WorkerClass myWorker = new WorkerClass(this, m_Configuration, m_bAppendMode, ref m_FileNamesList);
            myWorker.AddMessage += this.worker_AddMessage;
            myWorker.UpdateUI += this.worker_UpdateUI;
            myWorker.JobCompleted += this.worker_JobCompleted;
            myWorker.UpdateProgress += this.worker_UpdateProgress;
            // The preview image is detached and disposed before the job starts, so the preview
            // stays blank while files are being changed.
            if (pictureBoxPreview.Image != null)
            {
                Image myImg = pictureBoxPreview.Image;
                pictureBoxPreview.Image = null;
                myImg.Dispose();
                System.GC.Collect();
            }
            progressBar.Value = 0;
            return myWorker;
        }

        /// <summary>
        /// Maximum is set before Value, since a Value above the old Maximum would throw.
        /// </summary>
        private void worker_UpdateProgress(WorkerClass sender)
        {
            progressBar.Maximum = sender.MaxProgress;
            progressBar.Value = sender.Progress;
        }

        /// <summary>
        /// Closing the dialog ends the ShowDialog call in the method that launched this job.
        /// </summary>
        private void worker_JobCompleted(WorkerClass sender)
        {
            m_Dialog.Close();
            progressBar.Value = 0;
        }

        /// <summary>
        /// When the worker asks, prunes missing and duplicate entries and refreshes the list box.
        /// </summary>
        private void worker_UpdateUI()
        {
            validate_list_integrity();
        }

        private void worker_AddMessage(object sender, string a_Message)
        {
            UTL_Logger.AddMessage(a_Message);
        } 

        #region Events

		private void checkBoxAutoFit_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdatePictureDisplay();
		}

		private void MainControl_Resize(object sender, System.EventArgs e)
		{
			UpdatePictureDisplay();
		}

		/// <summary>
		/// Pans the scrolled preview by one pixel per move event, in the drag direction relative to
		/// the press point. It does so only while the button is down and auto fit is off.
		/// AutoScrollPosition reads back as negative offsets but is set with positive ones, hence
		/// the negations. With the pointer 30 px right of the press point, ptdiff.X divided by its
		/// absolute value is 1, so the horizontal offset grows by exactly 1 whatever the distance.
		/// </summary>
		private void pictureBoxPreview_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if (m_MouseDown && !menuItemAutoFit.Checked)
				{
					Point pt = new Point();
					Point ptdiff = new Point();
					System.Drawing.Point pLoc = pictureBoxPreview.Location;
					pt.X = e.X + pLoc.X;
					pt.Y = e.Y + pLoc.Y;

					ptdiff.X = pt.X - m_MouseDownPosition.X;
					ptdiff.Y = pt.Y - m_MouseDownPosition.Y;
					pt.X = 0 - panelPicture.AutoScrollPosition.X;
					pt.Y = 0 - panelPicture.AutoScrollPosition.Y;

					// The check avoids dividing by zero when the pointer has not moved on that
					// axis.
					if (System.Math.Abs(ptdiff.X) > 0)
					{
						pt.X = 0 - panelPicture.AutoScrollPosition.X + ptdiff.X / System.Math.Abs(ptdiff.X);
					}
					if (System.Math.Abs(ptdiff.Y) > 0)
					{
						pt.Y = 0 - panelPicture.AutoScrollPosition.Y + ptdiff.Y / System.Math.Abs(ptdiff.Y);
					}
					panelPicture.AutoScrollPosition = pt;
				}
			}
			catch
			{
				sMessage = "Error occured while handling mouse movement" + Environment.NewLine;
				AddMessage(sMessage);
			}
		}

		private void pictureBoxPreview_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				System.Drawing.Point pLoc = pictureBoxPreview.Location;
				// Stored in panel coordinates so MouseMove can compare against the same frame.
				m_MouseDownPosition.X = e.X + pLoc.X;
				m_MouseDownPosition.Y = e.Y + pLoc.Y;
				m_MouseDown = true;
			}
			catch
			{
				sMessage = "Error occured while handling mouse movement" + Environment.NewLine;
				AddMessage(sMessage);
			}
		}

		private void pictureBoxPreview_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_MouseDown = false;
		}

		private void menuItemOpenFile_Click(object sender, System.EventArgs e)
		{
			FileBrowserFunc();
		}

		/// <summary>
		/// Adds the files picked in the open dialog, without removing duplicates, and refreshes the
		/// list. Does nothing if the guard cannot be taken at once. The dialog starts in the folder
		/// of the first listed file.
		/// </summary>
		void FileBrowserFunc()
		{
            if (mMutex.WaitOne(0, false))
            {
				if (m_FileNamesList.Count > 0)
				{
					m_OpenFileDialog.InitialDirectory = Path.GetDirectoryName(this.m_FileNamesList[0].m_sFileName);
				}

				if (m_OpenFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					string [] FileNames = m_OpenFileDialog.FileNames;
					for(int i = 0; i < FileNames.Length; i++)
					{
						FileProperties myFileProps = new FileProperties();

						myFileProps.m_sFileName = FileNames[i];
						m_FileNamesList.Add(myFileProps);
					}
					UpdateListBox();
				}
                mMutex.ReleaseMutex();
            }
		}

		/// <summary>
		/// Lets the user pick a folder, remembers it in the dialog's Tag, and adds every matching
		/// file beneath it through DirSearch.
		/// </summary>
		void OpenDirectoryFunc()
		{
			if (!m_bOpened)
			{
				// Set before the dialog and cleared after it, so a second call while this one is
				// still inside the dialog returns at once.
				m_bOpened = true;
                if (mMutex.WaitOne(0, false))
                {
					if (m_FolderBrowser.Tag != null)
					{
						m_FolderBrowser.SelectedPath = (string)m_FolderBrowser.Tag;
					}
					DialogResult result = m_FolderBrowser.ShowDialog(this);
					if (result == DialogResult.OK)
					{
						m_FolderBrowser.Tag = m_FolderBrowser.SelectedPath;
						string myPath = m_FolderBrowser.SelectedPath;
						DirSearch(myPath);

						UpdateListBox();
					}
                    mMutex.ReleaseMutex();
                }
				m_bOpened = false;
			}
		}

        /// <summary>
        /// Same flow as StartModifyFiles, running the worker's RenameFiles; the caller must set
        /// m_bAppendMode first.
        /// </summary>
        void StartRename()
        {
            WorkerClass myWorker = CreateWorker();

            mMyThread = new System.Threading.Thread(new System.Threading.ThreadStart(myWorker.RenameFiles));
            mMyThread.Name = "Rename Files - Created at " + System.DateTime.Now.ToString();
            mMyThread.Start();
            m_Dialog.ShowDialog(this);
            UpdateListBox();
        }
        /// <summary>
        /// Same flow, running the worker's AddIndexToFileName; the caller sets the append flag.
        /// </summary>
        void StartAddIndexToFileName()
        {
            WorkerClass myWorker = CreateWorker();

            mMyThread = new System.Threading.Thread(new System.Threading.ThreadStart(myWorker.AddIndexToFileName));
            mMyThread.Name = "Add Index to File Name - Created at " + System.DateTime.Now.ToString();
            mMyThread.Start();
            m_Dialog.ShowDialog(this);
            UpdateListBox();
        }

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuItemOpenDirectory_Click(object sender, System.EventArgs e)
		{
			OpenDirectoryFunc();
		}

		private void menuItemRename_Click(object sender, System.EventArgs e)
		{
			// Rename mode: the append flag is cleared before the worker is built.
			m_bAppendMode = false;
			StartRename();
		}

		private void menuItemAutoFit_Click(object sender, System.EventArgs e)
		{
			// Both the View item and its context-menu clone are toggled here, whichever was
			// clicked, then the preview is redrawn in the new mode.
			menuItemAutoFitClone.Checked = !menuItemAutoFitClone.Checked;
			this.menuItemAutoFit.Checked = !this.menuItemAutoFit.Checked;
			UpdatePictureDisplay();
		}

		private void menuItemKeepRatio_Click(object sender, System.EventArgs e)
		{
			menuItemKeepRatioClone.Checked = !menuItemKeepRatioClone.Checked;
			this.menuItemKeepRatio.Checked = !this.menuItemKeepRatio.Checked;
			UpdatePictureDisplay();
		}

		private void menuItemAboutAbout_Click(object sender, System.EventArgs e)
		{
			FormAboutBox About = new FormAboutBox();
			About.ShowDialog(this);
			About.Dispose();
		} 

		void CheckForUpdate()
		{
			Update UpdateCheck = new Update();
			UpdateCheck.ShowDialog(this);
			UpdateCheck.Dispose();
		}

		void AddMessage(string a_Message)
		{
            UTL_Logger.AddMessage(a_Message);
		}
		private void menuItemCheckForUpdate_Click(object sender, System.EventArgs e)
		{
			CheckForUpdate();
		}

		/// <summary>
		/// Removes the selected path from the list box and the first matching entry from
		/// m_FileNamesList, then rebuilds the list and refreshes the preview. If a path was added
		/// twice, each call removes only one copy.
		/// </summary>
		void RemoveItem()
		{
            if (mMutex.WaitOne(0, false))
            {
				if (listBoxFileList.SelectedItem != null)
				{
					string SelectedItem = listBoxFileList.SelectedItem.ToString();
					listBoxFileList.Items.Remove(listBoxFileList.SelectedItem);

					for (int i = 0; i < m_FileNamesList.Count; i++)
					{
						FileProperties F = m_FileNamesList[i];
						if (F.m_sFileName == SelectedItem)
						{
							m_FileNamesList.Remove(F);
							UpdateListBox();
							UpdatePictureDisplay();
							i--;
							break;
						}
					}
				}
                mMutex.ReleaseMutex();
            }
		}

		/// <summary>
		/// Delete is swallowed on key down and acted on at key up, so holding the key removes one
		/// entry instead of one per auto-repeat.
		/// </summary>
		private void listBoxFileList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				e.Handled = true;
			}
		}

		private void listBoxFileList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				RemoveItem();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Copies every listed path to the clipboard. Each path is preceded by a line break, so the
		/// text starts with an empty line.
		/// </summary>
		private void menuItemCopyAll_Click(object sender, System.EventArgs e)
		{
            if (mMutex.WaitOne(0, false))
            {
				if (listBoxFileList.Items.Count > 0)
				{
					string Filenames = "";
					for(int i = 0; i < listBoxFileList.Items.Count; i++)
					{
						Filenames = Filenames + Environment.NewLine + listBoxFileList.Items[i].ToString();
					}
					Clipboard.SetDataObject(Filenames);
				}
                mMutex.ReleaseMutex();
            }
		}

		private void menuItemClearAll_Click(object sender, System.EventArgs e)
		{
			clear_list();
		}

		/// <summary>
		/// Opens the address held in FormAboutBox.WebPage with the system's default handler;
		/// failures are ignored.
		/// </summary>
		private void menuItemHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(FormAboutBox.WebPage);
			}catch{}
		}

		/// <summary>
		/// Offers a link effect only for file drops, and only when the guard can be taken at once.
		/// </summary>
		private void MainControl_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
            if (mMutex.WaitOne(0, false))
            {
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					e.Effect = DragDropEffects.Link;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
                mMutex.ReleaseMutex();
            }
		}

		/// <summary>
		/// Dropped folders are scanned recursively and dropped files are added whatever their
		/// extension; paths that are neither are skipped.
		/// </summary>
		private void MainControl_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			System.Array data = (System.Array)e.Data.GetData(DataFormats.FileDrop);
            if (data != null)
            {
                if (mMutex.WaitOne(0, false))
                {
					if (data != null)
					{
						for(int i = 0; i < data.Length; i++)
						{
							string filename = data.GetValue(i).ToString();
							if (Directory.Exists(filename))
							{
								DirSearch(filename);
							}
							else if (File.Exists(filename))
							{
								FileProperties myFileProps = new FileProperties();
								myFileProps.m_sFileName = filename;
								m_FileNamesList.Add(myFileProps);
							}
						}
					}
					UpdateListBox();
                    mMutex.ReleaseMutex();
                }
            }
		}

		private void menuItemAddIndexToFileName_Click(object sender, System.EventArgs e)
		{
			m_bAppendMode = false;
			StartAddIndexToFileName();
		}

        /// <summary>
        /// Same flow, running the worker's AddCustomText.
        /// </summary>
        void StartAddCustomText()
        {
            WorkerClass myWorker = CreateWorker();

            mMyThread = new System.Threading.Thread(new System.Threading.ThreadStart(myWorker.AddCustomText));
            mMyThread.Name = "Add Custom Text Modify Files - Created at " + System.DateTime.Now.ToString();
            mMyThread.Start();
            m_Dialog.ShowDialog(this);
            UpdateListBox();
        }

		private void menuItemAddCustomText_Click(object sender, System.EventArgs e)
		{
			// Refuses to start when no custom text is configured.
			if (m_Configuration.m_szCustomText.Length == 0)
			{
				MessageBox.Show("No Custom text defined\r\nGo under Option->Select Custom Text");
				return;
			}
			StartAddCustomText();
		}

		private void menuItemAppendDates_Click(object sender, System.EventArgs e)
		{
			// Append mode: the same rename job runs with the append flag set.
			m_bAppendMode = true;
			StartRename();
		}

		private void menuItemAppendIndex_Click(object sender, System.EventArgs e)
		{
			// Append mode: the same index job runs with the append flag set.
			m_bAppendMode = true;
			StartAddIndexToFileName();
		}

		private void menuItemAddCustomTextIntoImages_Click(object sender, System.EventArgs e)
		{
			// Shows a message and stops when the configured custom text is empty; otherwise starts
			// the custom text job.
			if (m_Configuration.m_szCustomText.Length == 0)
			{
				if (m_Configuration.m_szCustomText.Length == 0)
				{
					MessageBox.Show("No Custom text defined\r\nGo under Option and in the CustomText Tab");
					return;
				}
				StartAddCustomText();
				return;
			}
			StartAddCustomText();
		}

		private void menuItemActionAddDateToImages_Click(object sender, System.EventArgs e)
		{
			StartModifyFiles();
		}

		private void menuItemOption_Click(object sender, System.EventArgs e)
		{
			// A fresh options dialog gets the current configuration; only OK replaces it, and the
			// dialog is disposed either way.
			m_Option = new Option(m_Configuration);
			if (m_Option.ShowDialog(this) == DialogResult.OK)
			{
				m_Configuration = m_Option.Configuration;
			}
			m_Option.Dispose();
		}

		private void panelPicture_Resize(object sender, System.EventArgs e)
		{
			// Resizing the panel fits the preview again.
			UpdatePictureDisplay();
		}

		private void menuItemRenameRandom_Click(object sender, System.EventArgs e)
		{
			// Random rename runs inline with the same thread and wait-dialog flow as the Start
			// methods, with append mode cleared.
			m_bAppendMode = false;
            WorkerClass myWorker = CreateWorker();

            mMyThread = new System.Threading.Thread(new System.Threading.ThreadStart(myWorker.RenameRandom));
            mMyThread.Name = "Modify Files - Created at " + System.DateTime.Now.ToString();
            mMyThread.Start();
            m_Dialog.ShowDialog(this);
            UpdateListBox();
		}
		#endregion 
    }
}
