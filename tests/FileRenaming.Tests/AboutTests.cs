/*
 * Drives the About and update dialogs through the main window's menu. Check either serves one
 * given version string on a local HttpListener for a single request or serves nothing, and then
 * returns the update dialog's result label.
 */
using System.Net;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace FileRenaming.Tests
{
	/// <summary>
	/// The About box, and the update check against a version served on this machine at the
	/// test's UpdateUrl.
	/// </summary>
	public class AboutTests
	{
		[Fact]
		public void AboutShowsTitleAndVersion()
		{
			MainControl form = Ui.Open();
			string szTitle = null;
			Ui.Answer(dialog =>
			{
				szTitle = Ui.Find<Label>(dialog, "labelTitle").Text;
				Ui.Button(dialog, "OK").PerformClick();
			});
			Ui.Click(form, "About");
			// The About title and the main window's caption must agree.
			Assert.Equal(form.Text, szTitle);
			form.Close();
		}

		[Fact]
		public void CheckForUpdateComparesTheServedVersion()
		{
			MainControl form = Ui.Open();
			// The trailing newline checks that the served text is trimmed before it is parsed.
			Assert.StartsWith("A newer version 99.0.0.0 is out", Check(form, "99.0.0.0\n"));
			Assert.StartsWith("This version 1.0.0.0 is up to date", Check(form, "1.0.0.0"));
			Assert.StartsWith("The check for update failed", Check(form, null));
			form.Close();
		}

		private static string Check(MainControl a_Form, string a_szServed)
		{
			HttpListener listener = new HttpListener();
			// With null the listener is never started, so the download finds nothing listening and
			// the check has to report a failure.
			if (a_szServed != null)
			{
				listener.Prefixes.Add("http://127.0.0.1:48761/");
				listener.Start();
				// Only one request is answered, which is enough for one update check.
				listener.BeginGetContext(result =>
				{
					HttpListenerContext context = listener.EndGetContext(result);
					byte[] body = Encoding.ASCII.GetBytes(a_szServed);
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}, null);
			}
			string szResult = null;
			Ui.Answer(dialog => szResult = Ui.Find<Label>(dialog, "labelResult").Text);
			Ui.Click(a_Form, "Check for update");
			listener.Close();
			return szResult;
		}
	}
}
