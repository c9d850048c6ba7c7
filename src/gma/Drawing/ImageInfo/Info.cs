using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace gma.Drawing.ImageInfo
{
	/// <summary>
	/// Opens a picture and reads its EXIF data. The caller owns Image and disposes it.
	/// </summary>
	public class Info
	{
		private const int PropertyTagExifDTOrig = 0x9003;
		private Image image;

		public Info(string fileName)
		{
			image = Image.FromFile(fileName);
		}

		public Image Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
			}
		}

		/// <summary>
		/// The original capture date, stored as "yyyy:MM:dd HH:mm:ss". A picture without it, or
		/// with a value that is no date, throws ArgumentNullException. The tag is looked up in
		/// PropertyIdList because libgdiplus throws a plain Exception for a missing one.
		/// </summary>
		public DateTime DTOrig
		{
			get
			{
				if (Array.IndexOf(image.PropertyIdList, PropertyTagExifDTOrig) < 0)
				{
					throw new ArgumentNullException("DTOrig", "The picture has no original date");
				}
				string text = Encoding.ASCII.GetString(image.GetPropertyItem(PropertyTagExifDTOrig).Value).TrimEnd('\0', ' ');
				DateTime result;
				if (!DateTime.TryParseExact(text, "yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
				{
					throw new ArgumentNullException("DTOrig", "The picture's original date is not valid: " + text);
				}
				return result;
			}
		}
	}
}
