using System;
using gma.Drawing.ImageInfo;
using Xunit;

namespace FileRenaming.Tests
{
	/// <summary>
	/// The original date that the rename and stamp jobs fall back from.
	/// </summary>
	public class InfoTests
	{
		[Fact]
		public void NoUsableOriginalDateThrowsArgumentNull()
		{
			string szFolder = Ui.NewFolder();
			foreach (string szPath in new[] { Ui.Picture(szFolder, "plain.jpg"), Ui.ExifPicture(szFolder, "zero.jpg", "0000:00:00 00:00:00") })
			{
				Info info = new Info(szPath);
				Assert.Throws<ArgumentNullException>(() => info.DTOrig);
				info.Image.Dispose();
			}
		}
	}
}
