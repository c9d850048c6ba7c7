/*
 * Tests the options window and the date and file-name format rules behind it. The tests open the
 * main form and arm Ui.Answer before clicking the menu item, because the options window opens
 * modally and only a timer-driven handler can reach it. That handler sets the controls on each tab
 * by name and clicks OK; the test then checks the form's configuration and what Option saved. The
 * formatting helpers are also checked directly, under invariant culture.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FileRenaming.Tests
{
	/// <summary>
	/// Options > Change Options, and the date and file-name rules under it.
	/// </summary>
	public class OptionTests : IDisposable
	{
		public void Dispose()
		{
			// xUnit builds a fresh instance for each test and disposes it afterwards, so a
			// configuration saved by one test never reaches the next;
			// InvalidInputIsRefusedWithItsMessage relies on no file existing.
			File.Delete(Option.ConfigurationFileName);
		}

		/// <summary>
		/// Each tab of the options window holds its configurator as its first control, and the
		/// first tab whose control is a T wins; with no such tab this returns null and the
		/// following Find fails.
		/// </summary>
		private static T Tab<T>(Form a_Option) where T : BaseConfigurator
		{
			foreach (TabPage page in Ui.Find<TabControl>(a_Option, "tabControlOptions").TabPages)
			{
				if (page.Controls[0] is T)
				{
					return (T)page.Controls[0];
				}
			}
			return null;
		}

		[Fact]
		public void OptionsAreTakenOnOkAndKeptForTheNextStart()
		{
			string szFolder = Ui.NewFolder();
			MainControl form = Ui.Open();
			// As if chosen in the font and colour dialogs of the CustomText tab.
			Font font = new Font(FontFamily.GenericSerif, 20);
			((Configuration)Ui.Field(form, "m_Configuration")).SetFont(font);
			((Configuration)Ui.Field(form, "m_Configuration")).m_FontColor = Color.Red;
			// Must be armed before the click at the Change Options line, because ShowDialog blocks
			// that click until this handler's OK closes the window.
			Ui.Answer(option =>
			{
				FilePrefixConfigurator prefix = Tab<FilePrefixConfigurator>(option);
				Ui.Find<RadioButton>(prefix, "radioButtonCustom").Checked = true;
				Ui.Find<TextBox>(prefix, "textBoxFilePrefix").Text = "Trip_";
				Ui.Find<RadioButton>(prefix, "radioButtonCustomFileName").Checked = true;
				Ui.Find<TextBox>(prefix, "textBoxCustom").Text = "yyyyMMdd";
				Ui.Find<RadioButton>(Tab<DateTimeFormatConfigurator>(option), "radioButtonShort").Checked = true;
				Ui.Find<RadioButton>(Tab<TextPosotionConfigurator>(option), "radioButtonTopLeft").Checked = true;
				Ui.Find<TextBox>(Tab<CustomTextConfigurator>(option), "textBoxCustomText").Text = "Holidays";
				// Because the picture made below carries no EXIF date, this choice makes the
				// rename take the file's last write time.
				Ui.Find<ComboBox>(Tab<DataCollectionConfigurator>(option), "comboBoxFirst").SelectedItem = Configuration.DataCollectionModes.DTFileLastWriteTime;
				Ui.Button(Ui.Find<Panel>(option, "panelButtons"), "OK").PerformClick();
			});
			Ui.Click(form, "Change Options");
			Configuration taken = (Configuration)Ui.Field(form, "m_Configuration");
			Assert.Equal("Trip_", taken.m_szFilePrefix);
			Assert.Equal("Holidays", taken.m_szCustomText);
			Assert.Equal(20, taken.FontOption().Size);
			Assert.Equal(Color.Red.ToArgb(), taken.m_FontColor.ToArgb());
			form.Close();

			// Reads back what OK saved, so every tab's value is checked after a round trip and not
			// only in memory.
			Configuration loaded = Option.LoadConfiguration();
			Assert.Equal(Configuration.FilePrefixMode.Custom, loaded.m_FilePrefixMode);
			Assert.Equal("Trip_", loaded.m_szFilePrefix);
			Assert.False(loaded.m_bDefaultFileNameFormat);
			Assert.Equal("yyyyMMdd", loaded.FileNameDateTimeFormat);
			Assert.Equal(Configuration.DateFormat.Short, loaded.m_DateFormat);
			Assert.Equal(Configuration.Position.TopLeft, loaded.m_TextPosition);
			Assert.Equal("Holidays", loaded.m_szCustomText);
			Assert.Equal(Configuration.DataCollectionModes.DTFileLastWriteTime, loaded.m_FirstDataCollectionMode);
			Assert.Equal(font.Name, loaded.FontOption().Name);
			Assert.Equal(20, loaded.FontOption().Size);
			Assert.Equal(Color.Red.ToArgb(), loaded.m_FontColor.ToArgb());

			// The next start renames with the saved prefix, pattern and date source.
			string a = Ui.Picture(szFolder, "a.jpg");
			File.SetLastWriteTime(a, new DateTime(2018, 3, 4));
			form = Ui.Open();
			Ui.Drop(form, a);
			Ui.Click(form, "Add Dates to File name (rename)");
			// Prefix "Trip_" plus 2018-03-04 formatted as yyyyMMdd gives "Trip_20180304", and the
			// ".jpg" extension is kept.
			Assert.Equal(new[] { "Trip_20180304.jpg" }, Ui.Items(form));
			form.Close();
		}

		[Fact]
		public void InvalidInputIsRefusedWithItsMessage()
		{
			MainControl form = Ui.Open();
			Configuration before = (Configuration)Ui.Field(form, "m_Configuration");
			Func<string> message = null;
			bool bStayedOpen = false;
			Ui.Answer(option =>
			{
				FilePrefixConfigurator prefix = Tab<FilePrefixConfigurator>(option);
				Ui.Find<RadioButton>(prefix, "radioButtonCustom").Checked = true;
				Ui.Find<TextBox>(prefix, "textBoxFilePrefix").Text = "a b";
				// Armed inside the first handler so it catches the message box that OK raises; the
				// empty handler lets Answer close the box and keep its message.
				message = Ui.Answer(box => { });
				Ui.Button(Ui.Find<Panel>(option, "panelButtons"), "OK").PerformClick();
				// Read once the message box has closed; true means OK refused the input instead of
				// closing the window.
				bStayedOpen = option.Visible;
			});
			Ui.Click(form, "Change Options");
			Assert.StartsWith("Invalid file name prefix", message());
			Assert.True(bStayedOpen);
			// Same object, so the refused input never replaced the form's configuration.
			Assert.Same(before, Ui.Field(form, "m_Configuration"));
			Assert.False(File.Exists(Option.ConfigurationFileName));
			form.Close();
		}

		[Fact]
		public void DateFormatResultGivesEachFormat()
		{
			// Fixes day and month names and separators so that the expected strings hold on any
			// machine.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			DateTime date = new DateTime(2020, 5, 6, 7, 8, 9);
			// 6 May 2020 is a Wednesday, so Long spells out both the day and the month.
			Assert.Equal("Wednesday, May-06-2020 07:08:09", DateTimeFormatConfigurator.DateFormatResult(date, Configuration.DateFormat.Long, ""));
			Assert.Equal("07:08 06-05-2020", DateTimeFormatConfigurator.DateFormatResult(date, Configuration.DateFormat.Compact, ""));
			Assert.Equal("06-05-2020", DateTimeFormatConfigurator.DateFormatResult(date, Configuration.DateFormat.Short, ""));
			Assert.Equal("2020 05", DateTimeFormatConfigurator.DateFormatResult(date, Configuration.DateFormat.Custom, "yyyy MM"));
			// A lone "%" is not a valid .NET date pattern, so validation fails with the message
			// below.
			DateTimeFormatConfigurator format = new DateTimeFormatConfigurator(Configuration.DateFormat.Custom, "%");
			Exception refused = Assert.ThrowsAny<Exception>(() => format.ValidateContent());
			Assert.Equal("Invalid DateTime Format", refused.Message);

			// The refused pattern does not keep another format from being chosen.
			Ui.Find<RadioButton>(format, "radioButtonShort").Checked = true;
			// The earlier refusal leaves the radio buttons working, so the chosen value still
			// changes.
			Assert.Equal(Configuration.DateFormat.Short, format.DateFormatValue);
		}

		[Fact]
		public void TextPositionMadeAsTheDesignerMakesItTakesAPosition()
		{
			// Built without a surrounding form; setting Position alone must check the matching
			// radio button.
			TextPosotionConfigurator position = new TextPosotionConfigurator();
			position.Position = Configuration.Position.Center;
			Assert.True(Ui.Find<RadioButton>(position, "radioButtonCenter").Checked);
		}

		[Fact]
		public void FileNamePatternsAllowOnlyLettersDigitsAndDashes()
		{
			FilePrefixConfigurator prefix = new FilePrefixConfigurator();
			DateTime date = new DateTime(2020, 5, 6, 7, 8, 9);
			// Dashes and underscores pass through unchanged, while a space or a colon in the
			// pattern is refused with a message.
			Assert.Equal("2020-05-06_07", prefix.DateFormatResult(date, "yyyy-MM-dd_HH"));
			Assert.StartsWith("Invalid file datetime format", Assert.ThrowsAny<Exception>(() => prefix.DateFormatResult(date, "yyyy MM")).Message);
			Assert.StartsWith("Invalid file datetime format", Assert.ThrowsAny<Exception>(() => prefix.DateFormatResult(date, "HH:mm")).Message);
		}
	}
}
