/*
 * Runs each main-window job end to end on pictures written into a fresh folder for each test, then
 * checks the files on disk, the file list and the log. Window opens the main form and drops paths
 * onto it. OnDisk lists the folder's file names in ordinal order so they can be compared with
 * expected arrays. Dispose closes any form a test left open. Menu clicks, dialog answers, private
 * fields and handlers are reached through the Ui helper, so names such as m_FolderBrowser and
 * listBoxFileList must stay in step with the main window's code.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace FileRenaming.Tests
{
	/// <summary>
	/// The main window's jobs, each run from the window on real pictures.
	/// </summary>
	public class MainWindowTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own empty folder.
		/// </summary>
		private readonly string m_szFolder = Ui.NewFolder();
		private MainControl m_Form;

		public void Dispose()
		{
			// Only a form that is not yet disposed is closed, since a test such as
			// ExitClosesTheWindow disposes it itself.
			if (m_Form != null && !m_Form.IsDisposed)
			{
				m_Form.Close();
			}
		}

		private MainControl Window(params string[] a_Paths)
		{
			m_Form = Ui.Open();
			if (a_Paths.Length > 0)
			{
				Ui.Drop(m_Form, a_Paths);
			}
			return m_Form;
		}

		private string[] OnDisk()
		{
			string[] names = Directory.GetFiles(m_szFolder);
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = Path.GetFileName(names[i]);
			}
			// Ordinal order puts capitals first: IR_a.jpg sorts before a.jpg because 'I' is 73 and
			// 'a' is 97.
			Array.Sort(names, StringComparer.Ordinal);
			return names;
		}

		private static int RunCounter()
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Renbeza\ImageRenaming\");
			// A missing key counts as no runs; the value is cast to int, so it has to be stored as
			// a DWORD.
			return key == null ? 0 : (int)key.GetValue("RunCounter");
		}

		[Fact]
		public void StartShowsTheWindowAndCountsTheRun()
		{
			int nRuns = RunCounter();
			MainControl form = Window();
			Assert.Equal("Image Renaming - v" + typeof(MainControl).Assembly.GetName().Version, form.Text);
			Assert.NotNull(form.Icon);
			// Menu captions are compared with their & access-key markers removed, and in this
			// order.
			Assert.Equal(new[] { "File", "Edit", "Action", "Options", "View", "About" }, Array.ConvertAll(new ArrayList(form.Menu.MenuItems).ToArray(), o => ((MenuItem)o).Text.Replace("&", "")));
			// Opening the window once raises the stored run count by exactly one.
			Assert.Equal(nRuns + 1, RunCounter());
		}

		[Fact]
		public void AddFileTakesSeveralFiles()
		{
			string a = Ui.Picture(m_szFolder, "a.jpg");
			string b = Ui.Picture(m_szFolder, "b.jpg");
			MainControl form = Window();
			Ui.Answer(dialog =>
			{
				foreach (Control control in dialog.Controls)
				{
					if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
					{
						// Typing both paths, each quoted and separated by a space, into the
						// dialog's editable file-name box selects two files at once.
						control.Text = "\"" + a + "\" \"" + b + "\"";
					}
				}
				Ui.Button(dialog, "Open").PerformClick();
			});
			Ui.Click(form, "Add File");
			Assert.Equal(new[] { "a.jpg", "b.jpg" }, Ui.Items(form));
		}

		[Fact]
		public void AddDirectorySearchesSubfolders()
		{
			Ui.Picture(m_szFolder, "a.jpg");
			Ui.Picture(Directory.CreateDirectory(Path.Combine(m_szFolder, "sub")).FullName, "b.jpg");
			File.WriteAllText(Path.Combine(m_szFolder, "c.txt"), "");
			MainControl form = Window();
			((FolderBrowserDialog)Ui.Field(form, "m_FolderBrowser")).SelectedPath = m_szFolder;
			// The folder is preset through the private browser field, so the answer only confirms
			// it.
			Ui.Answer(dialog => Ui.Button(dialog, "OK").PerformClick());
			Ui.Click(form, "Add Directory");
			// The picture in the subfolder is found, and the text file is left out.
			Assert.Equal(new[] { "a.jpg", "b.jpg" }, Ui.Items(form));
		}

		[Fact]
		public void DropAddsFilesAndFolders()
		{
			string a = Ui.Picture(m_szFolder, "a.jpg");
			string sub = Directory.CreateDirectory(Path.Combine(m_szFolder, "sub")).FullName;
			Ui.Picture(sub, "b.jpg");
			MainControl form = Window(a, sub);
			// A dropped folder contributes the pictures inside it.
			Assert.Equal(new[] { "a.jpg", "b.jpg" }, Ui.Items(form));
		}

		[Fact]
		public void SelectShowsPreviewAndInfo()
		{
			string exif = Ui.ExifPicture(m_szFolder, "exif.jpg");
			string plain = Ui.Picture(m_szFolder, "plain.jpg");
			File.WriteAllText(Path.Combine(m_szFolder, "broken.jpg"), "no picture");
			MainControl form = Window(exif, plain, Path.Combine(m_szFolder, "broken.jpg"));
			ListBox list = Ui.Find<ListBox>(form, "listBoxFileList");
			DataGrid grid = Ui.Find<DataGrid>(form, "dataGridImageInfo");
			PictureBox preview = Ui.Find<PictureBox>(form, "pictureBoxPreview");

			list.SelectedIndex = 0;
			ArrayList rows = (ArrayList)grid.DataSource;
			// There are seven info rows; the first three hold the name, the size as width x
			// height, and the original date.
			Assert.Equal(7, rows.Count);
			Assert.Equal("exif.jpg", ((DataContainer)rows[0]).Value);
			Assert.Equal("8x8", ((DataContainer)rows[1]).Value);
			// The default EXIF date 2020-05-06 07:08:09 shows as day/month/year with unpadded
			// parts.
			Assert.Equal("6/5/2020 7:8:9", ((DataContainer)rows[2]).Value);
			Assert.Equal("Original Picture Taken", ((DataContainer)rows[2]).Label);
			Assert.NotNull(preview.Image);

			list.SelectedIndex = 1;
			rows = (ArrayList)grid.DataSource;
			Assert.Equal("64x48", ((DataContainer)rows[1]).Value);
			// A picture with no original date shows NA.
			Assert.Equal("NA", ((DataContainer)rows[2]).Value);

			list.SelectedIndex = 2;
			// A file that is no picture clears the preview and logs an error instead of throwing.
			Assert.Null(preview.Image);
			Assert.Contains("Error occured 10003", Ui.Log(form));
		}

		[Fact]
		public void ViewItemsStayInStep()
		{
			MainControl form = Window(Ui.Picture(m_szFolder, "a.jpg", 2000));
			Ui.Find<ListBox>(form, "listBoxFileList").SelectedIndex = 0;
			MenuItem autoFit = Ui.FindItem(form.Menu.MenuItems, "Image Auto Fit");
			ContextMenu context = Ui.Find<PictureBox>(form, "pictureBoxPreview").ContextMenu;
			PictureBox preview = Ui.Find<PictureBox>(form, "pictureBoxPreview");
			// Auto fit starts on, which stretches the picture to the box.
			Assert.Equal(PictureBoxSizeMode.StretchImage, preview.SizeMode);

			autoFit.PerformClick();
			Assert.False(autoFit.Checked);
			Assert.False(context.MenuItems[0].Checked);
			// The menu item and the first context-menu item toggle together; off means AutoSize at
			// the picture's full size.
			Assert.Equal(PictureBoxSizeMode.AutoSize, preview.SizeMode);

			// With auto fit off, a drag scrolls the picture one pixel per move.
			Ui.Invoke(form, "pictureBoxPreview_MouseDown", preview, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
			Ui.Invoke(form, "pictureBoxPreview_MouseMove", preview, new MouseEventArgs(MouseButtons.Left, 0, 30, 30, 0));
			Ui.Invoke(form, "pictureBoxPreview_MouseUp", preview, new MouseEventArgs(MouseButtons.Left, 1, 30, 30, 0));
			// AutoScrollPosition is negative when scrolled, so (-1, -1) means one pixel right and
			// one pixel down.
			Assert.Equal(new Point(-1, -1), Ui.Find<Panel>(form, "panelPicture").AutoScrollPosition);

			// Toggling from the context menu turns both items back on.
			context.MenuItems[0].PerformClick();
			Assert.True(autoFit.Checked);
			Assert.True(context.MenuItems[0].Checked);
			Assert.Equal(PictureBoxSizeMode.StretchImage, preview.SizeMode);
		}

		[Fact]
		public void RemoveTakesTheSelectedFileOut()
		{
			MainControl form = Window(Ui.Picture(m_szFolder, "a.jpg"), Ui.Picture(m_szFolder, "b.jpg"));
			ListBox list = Ui.Find<ListBox>(form, "listBoxFileList");
			list.SelectedIndex = 0;
			// Delete on key-up removes the selected file.
			Ui.Invoke(form, "listBoxFileList_KeyUp", list, new KeyEventArgs(Keys.Delete));
			Assert.Equal(new[] { "b.jpg" }, Ui.Items(form));
			list.SelectedIndex = 0;
			// A key press of 'e' also removes the selected file.
			Ui.Invoke(form, "listBoxFileList_KeyPress", list, new KeyPressEventArgs('e'));
			Assert.Empty(Ui.Items(form));
		}

		[Fact]
		public void CopyAllAndClearAll()
		{
			string a = Ui.Picture(m_szFolder, "a.jpg");
			MainControl form = Window(a);
			Ui.Click(form, "Copy All");
			// Each path is preceded by a newline, so a single file gives NewLine followed by its
			// path.
			Assert.Equal(Environment.NewLine + a, Clipboard.GetText());
			Ui.Click(form, "Clear All");
			Assert.Empty(Ui.Items(form));
		}
	
		[Fact]
		public void AddDatesIntoImagesMakesStampedCopies()
		{
			string a = Ui.ExifPicture(m_szFolder, "a.jpg");
			MainControl form = Window(a);
			Ui.Click(form, "Add Dates into Images");
			// The stamped copy gets the IR_ prefix beside the untouched original and also joins
			// the list.
			Assert.Equal(new[] { "IR_a.jpg", "a.jpg" }, OnDisk());
			Assert.Equal(new[] { "IR_a.jpg", "a.jpg" }, Ui.Items(form));
			Assert.Equal(2, Ui.Find<ProgressBar>(form, "progressBar").Maximum);
			// The log text, spelling included, must match character for character and appear
			// exactly once.
			Assert.Single(Regex.Matches(Ui.Log(form), "Completed modifing picture and adding date of creation with 0 erros"));
			// The wait dialog is hidden again once the job ends.
			Assert.False(((Form)Ui.Field(form, "m_Dialog")).Visible);
			using (Bitmap original = new Bitmap(a))
			using (Bitmap stamped = new Bitmap(Path.Combine(m_szFolder, "IR_a.jpg")))
			{
				// Stamping keeps the picture's size.
				Assert.Equal(original.Size, stamped.Size);
			}

			// A second run does not write over the copy it made.
			DateTime written = File.GetLastWriteTime(Path.Combine(m_szFolder, "IR_a.jpg"));
			Ui.Click(form, "Add Dates into Images");
			// The refusal is logged, and the unchanged write time shows the copy was not
			// rewritten.
			Assert.Contains("can not save over a existing file", Ui.Log(form));
			Assert.Equal(written, File.GetLastWriteTime(Path.Combine(m_szFolder, "IR_a.jpg")));
		}

		[Fact]
		public void AddCustomTextNeedsTheText()
		{
			MainControl form = Window(Ui.Picture(m_szFolder, "a.jpg"));
			// This answer does nothing; message() is read after the click to get the text that the
			// prompt showed.
			Func<string> message = Ui.Answer(dialog => { });
			Ui.Click(form, "Add Custom Text into Images");
			// With no custom text set, the job only prompts and writes no file.
			Assert.Contains("Go under Option and in the CustomText Tab", message());
			Assert.Equal(new[] { "a.jpg" }, OnDisk());

			((Configuration)Ui.Field(form, "m_Configuration")).m_szCustomText = "Holidays";
			// Setting the text directly in the window's configuration lets the same job write the
			// stamped copy.
			Ui.Click(form, "Add Custom Text into Images");
			Assert.Equal(new[] { "IR_a.jpg", "a.jpg" }, OnDisk());
		}

		[Fact]
		public void AddDatesToFileNameUsesTheExifDateElseTheFileDate()
		{
			string plain = Ui.Picture(m_szFolder, "plain.jpg");
			MainControl form = Window(Ui.ExifPicture(m_szFolder, "a.jpg"), plain);
			// The plain picture has no EXIF date, so its name uses the file's creation time in
			// yyyy-MM-dd-HH-mm-ss form.
			string fallback = "IR_" + File.GetCreationTime(plain).ToString("yyyy-MM-dd-HH-mm-ss") + ".jpg";
			Ui.Click(form, "Add Dates to File name (rename)");
			string[] expected = { "IR_2020-05-06-07-08-09.jpg", fallback };
			// Sorting the expected names ordinally matches OnDisk whichever way the creation time
			// falls.
			Array.Sort(expected, StringComparer.Ordinal);
			Assert.Equal(expected, OnDisk());
			Assert.Equal(expected, Ui.Items(form));
			Assert.Contains("Originale DateTime Not found", Ui.Log(form));
		}

		[Fact]
		public void AddDatesToFileNameGivesATakenNameAnIndex()
		{
			MainControl form = Window(Ui.ExifPicture(m_szFolder, "a.jpg"), Ui.ExifPicture(m_szFolder, "b.jpg"));
			Ui.Click(form, "Add Dates to File name (rename)");
			// Both pictures carry the same EXIF date, so the second name gets _001 to avoid the
			// clash.
			Assert.Equal(new[] { "IR_2020-05-06-07-08-09.jpg", "IR_2020-05-06-07-08-09_001.jpg" }, OnDisk());
		}

		[Fact]
		public void AddIndexFollowsTheDates()
		{
			MainControl form = Window(Ui.ExifPicture(m_szFolder, "a.jpg", "2021:01:01 00:00:00"), Ui.ExifPicture(m_szFolder, "b.jpg", "2019:01:01 00:00:00"));
			Ui.Click(form, "Add Index to File name (rename)");
			// Indexes follow the dates, not the names: b.jpg, dated 2019, becomes IR_10000001.jpg.
			Assert.Equal(new[] { "IR_10000001.jpg", "IR_10000002.jpg" }, OnDisk());
			gma.Drawing.ImageInfo.Info first = new gma.Drawing.ImageInfo.Info(Path.Combine(m_szFolder, "IR_10000001.jpg"));
			Assert.Equal(2019, first.DTOrig.Year);
			// Disposing the image releases the file that Info opened.
			first.Image.Dispose();
		}

		[Fact]
		public void AppendDatesKeepsTheOldName()
		{
			MainControl form = Window(Ui.ExifPicture(m_szFolder, "a.jpg"));
			Ui.Click(form, "Append Dates to File name");
			// The date goes between the IR_ prefix and the old name, joined by an underscore.
			Assert.Equal(new[] { "IR_2020-05-06-07-08-09_a.jpg" }, OnDisk());
		}

		[Fact]
		public void AppendIndexKeepsTheOldName()
		{
			// The second name, with the index in front, is too long for the file system.
			string szLong = new string('b', 245) + ".jpg";
			// The long name is 249 characters; with IR_10000002_ in front it would be 261. Both
			// pictures share a date, so the name order 'a' before 'b' gives a.jpg index 1.
			MainControl form = Window(Ui.ExifPicture(m_szFolder, "a.jpg"), Ui.ExifPicture(m_szFolder, szLong));
			Ui.Click(form, "Append Index to File name");
			// The failed rename leaves the long name on disk and in the list, and counts as one
			// error.
			Assert.Equal(new[] { "IR_10000001_a.jpg", szLong }, OnDisk());
			Assert.Equal(new[] { "IR_10000001_a.jpg", szLong }, Ui.Items(form));
			Assert.Contains("Renaming file based on index completed with 1 Error", Ui.Log(form));
		}

		[Fact]
		public void RenameRandomGivesNumberedNames()
		{
			MainControl form = Window(Ui.Picture(m_szFolder, "a.jpg"), Ui.Picture(m_szFolder, "b.jpg"), Ui.Picture(m_szFolder, "c.jpg"));
			Ui.Click(form, "Rename Random");
			string[] names = OnDisk();
			Assert.Equal(3, names.Length);
			foreach (string name in names)
			{
				// Only the prefix, a number and the extension are checked, since the numbers vary
				// between runs.
				Assert.Matches(@"^IR_\d+\.jpg$", name);
			}
			// The list shows the new names in the same order as OnDisk.
			Assert.Equal(names, Ui.Items(form));
		}

		[Fact]
		public void RenameRandomTwiceOnOnePicture()
		{
			// A lone picture can only get number 1, which its own name holds on the second run.
			MainControl form = Window(Ui.Picture(m_szFolder, "a.jpg"));
			Ui.Click(form, "Rename Random");
			Ui.Click(form, "Rename Random");
			// Two runs leave a single IR_1.jpg, with nothing duplicated on disk or in the list.
			Assert.Equal(new[] { "IR_1.jpg" }, OnDisk());
			Assert.Equal(new[] { "IR_1.jpg" }, Ui.Items(form));
		}

		[Fact]
		public void MissingFilesLeaveTheList()
		{
			string gone = Ui.Picture(m_szFolder, "gone.jpg");
			MainControl form = Window(Ui.ExifPicture(m_szFolder, "a.jpg"), gone);
			File.Delete(gone);
			Ui.Click(form, "Add Dates to File name (rename)");
			// A file deleted after it was listed is dropped from the list and logged, while the
			// other file is still renamed.
			Assert.Equal(new[] { "IR_2020-05-06-07-08-09.jpg" }, Ui.Items(form));
			Assert.Contains("File doesn't exist : " + gone, Ui.Log(form));
		}

		[Fact]
		public void ExitClosesTheWindow()
		{
			MainControl form = Window(Ui.ExifPicture(m_szFolder, "a.jpg"));
			Ui.Click(form, "Add Dates to File name (rename)");
			Ui.Click(form, "Exit");
			// Exit closes and disposes the window even after a job has run.
			Assert.True(form.IsDisposed);
		}
	}
}
