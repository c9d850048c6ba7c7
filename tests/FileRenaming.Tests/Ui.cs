using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FileRenaming.Tests
{
	/// <summary>
	/// Drives the program's windows as a user does: menus, drops, and the modal windows that
	/// open on the way. Settings go to a fresh folder, so the user's own are never touched.
	/// </summary>
	static class Ui
	{
		static Ui()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", NewFolder());
		}

		public static string NewFolder()
		{
			string szPath = Path.Combine(Path.GetTempPath(), "FileRenamingTests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(szPath);
			return szPath;
		}

		public static MainControl Open()
		{
			MainControl form = new MainControl();
			form.Show();
			Application.DoEvents();
			return form;
		}

		public static void Drop(MainControl a_Form, params string[] a_Paths)
		{
			DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.FileDrop, a_Paths), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
			Invoke(a_Form, "MainControl_DragEnter", null, e);
			Assert.Equal(DragDropEffects.Link, e.Effect);
			Invoke(a_Form, "MainControl_DragDrop", null, e);
		}

		public static object Invoke(object a_Target, string a_Method, params object[] a_Args)
		{
			return a_Target.GetType().GetMethod(a_Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(a_Target, a_Args);
		}

		public static object Field(object a_Target, string a_Field)
		{
			return a_Target.GetType().GetField(a_Field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(a_Target);
		}

		/// <summary>
		/// Clicks the menu item with this text (without its '&amp;'), as a user picks it.
		/// </summary>
		public static void Click(Form a_Form, string a_Text)
		{
			MenuItem item = FindItem(a_Form.Menu.MenuItems, a_Text);
			Assert.NotNull(item);
			item.PerformClick();
			Application.DoEvents();
		}

		public static MenuItem FindItem(Menu.MenuItemCollection a_Items, string a_Text)
		{
			foreach (MenuItem item in a_Items)
			{
				if (item.MenuItems.Count == 0 && item.Text.Replace("&", "") == a_Text)
				{
					return item;
				}
				MenuItem found = FindItem(item.MenuItems, a_Text);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public static T Find<T>(Control a_Root, string a_Name) where T : Control
		{
			return (T)a_Root.Controls.Find(a_Name, true)[0];
		}

		public static Button Button(Control a_Root, string a_Text)
		{
			foreach (Control control in a_Root.Controls)
			{
				if (control is Button && control.Text == a_Text)
				{
					return (Button)control;
				}
			}
			return null;
		}

		public static List<string> Items(MainControl a_Form)
		{
			List<string> names = new List<string>();
			foreach (object item in Find<ListBox>(a_Form, "listBoxFileList").Items)
			{
				names.Add(Path.GetFileName(item.ToString()));
			}
			names.Sort(StringComparer.Ordinal);
			return names;
		}

		public static string Log(MainControl a_Form)
		{
			return Find<TextBox>(a_Form, "LogingChannel").Text;
		}

		/// <summary>
		/// The next modal window to open is handed to a_Answer; it is closed afterwards unless
		/// a_Answer closed it. Returns the window's text, or a message box's message.
		/// </summary>
		public static Func<string> Answer(Action<Form> a_Answer)
		{
			string szSeen = null;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				List<Form> newestFirst = new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms));
				newestFirst.Reverse();
				foreach (Form form in newestFirst)
				{
					if (form.Modal && form.Visible)
					{
						timer.Stop();
						FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						szSeen = message != null ? (string)message.GetValue(form) : form.Text;
						a_Answer(form);
						if (form.Visible)
						{
							form.Close();
						}
						return;
					}
				}
			};
			timer.Start();
			return delegate { return szSeen; };
		}

		/// <summary>
		/// A plain JPEG, with no EXIF date.
		/// </summary>
		public static string Picture(string a_Folder, string a_Name, int a_nWidth = 64)
		{
			string szPath = Path.Combine(a_Folder, a_Name);
			using (Bitmap bitmap = new Bitmap(a_nWidth, a_nWidth * 3 / 4))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(Color.White);
				}
				bitmap.Save(szPath, ImageFormat.Jpeg);
			}
			return szPath;
		}

		/// <summary>
		/// The kept JPEG whose EXIF DateTimeOriginal is "2020:05:06 07:08:09", with that date
		/// replaced by a_szDate (same layout).
		/// </summary>
		public static string ExifPicture(string a_Folder, string a_Name, string a_szDate = "2020:05:06 07:08:09")
		{
			byte[] bytes = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "exif.jpg"));
			string szText = Encoding.ASCII.GetString(bytes);
			Encoding.ASCII.GetBytes(a_szDate, 0, a_szDate.Length, bytes, szText.IndexOf("2020:05:06 07:08:09"));
			string szPath = Path.Combine(a_Folder, a_Name);
			File.WriteAllBytes(szPath, bytes);
			return szPath;
		}
	}
}
