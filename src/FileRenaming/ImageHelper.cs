/*
 * Stamps a text onto a copy of one image file. The constructor stores the source item, a list it
 * shares with the caller, and the text, prefix, font, color and position. AddTextToImage loads the
 * source and draws the text twice, first as a faint shadow and then more strongly. It saves the
 * result beside the source under the prefixed name, as JPEG at quality 100 when a JPEG encoder is
 * found. An existing file is never overwritten. Each failure is logged through UTL_Logger, and the
 * method returns false if any failure occurred.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace FileRenaming
{
	public class ImageHelper
	{
		public ImageHelper(FileProperties a_Item, List<FileProperties> a_TempFileNamesList, string a_szText, string a_szFilePrefix, Font a_FontOption, Color a_FontColor, Configuration.Position a_Position)
		{
			m_Item = a_Item;
			m_TempFileNamesList = a_TempFileNamesList;
			m_szText = a_szText;
			m_szFilePrefix = a_szFilePrefix;
			m_FontOption = a_FontOption;
			m_FontColor = a_FontColor;
			m_Position = a_Position;
		}

		public bool AddTextToImage()
		{
			string szErrorMessage = null;
			int nErrorCounter = 0;
			Image objImage = null;
			try
			{
				// The true argument applies the file's embedded color management. The file stays
				// open until objImage is disposed.
				objImage = Image.FromFile(m_Item.m_sFileName, true);
				// Finds the JPEG encoder by MIME type. If none exists, Jpg stays null and the
				// image is later saved in its default format under its original extension.
				ImageCodecInfo[] arrCodec = ImageCodecInfo.GetImageEncoders();
				ImageCodecInfo Jpg = null;
				foreach (ImageCodecInfo it in arrCodec)
				{
					if (it.MimeType == "image/jpeg")
					{
						Jpg = it;
						break;
					}
				}

				// GDI+ throws here for images with an indexed pixel format, and the outer catch
				// then logs the failure.
				Graphics objGraphics = Graphics.FromImage(objImage);

				objGraphics.CompositingQuality = CompositingQuality.HighQuality;
				objGraphics.SmoothingMode = SmoothingMode.HighQuality;
				objGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				objGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				objGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

				// Create a string format
				StringFormat format = new StringFormat();
				// Both helpers throw for a Position outside the nine values, and the outer catch
				// handles that.
				format.Alignment = ComputeHorizentalAlignement();
				format.LineAlignment = ComputeVerticalAlignement();

				// The shadow box is one pixel smaller than the text box in each direction. For an
				// 800x600 image the shadow box is 798x598 and the text box 799x599. With Far
				// alignment the shadow therefore sits one pixel up or left of the text, while with
				// Near alignment both start at 0,0 and overlap.
				RectangleF rect = ComputeRectangle(objImage.Width - 2, objImage.Height - 2);

				// Replaces the color's alpha with 64 of 255, about 25% opacity, for the shadow.
				// The text pass uses 130, about 51%.
				Color color = Color.FromArgb(64, m_FontColor);
				Brush objBrushShadow = new SolidBrush(color);

				objGraphics.DrawString(m_szText, m_FontOption, objBrushShadow, rect, format);

				rect = ComputeRectangle(objImage.Width - 1, objImage.Height - 1);

				color = Color.FromArgb(130, m_FontColor);
				Brush objBrushText = new SolidBrush(color);
				objGraphics.DrawString(m_szText, m_FontOption, objBrushText, rect, format);

				// Builds the output path. With prefix "IR_" and source "photo.png", it gives
				// "IR_photo.jpg" in the same folder when JPEG is available, and otherwise
				// "IR_photo.png".
				string TempFileName = System.IO.Path.GetDirectoryName(m_Item.m_sFileName);

				if (Jpg != null)
					TempFileName += System.IO.Path.DirectorySeparatorChar + m_szFilePrefix + System.IO.Path.GetFileNameWithoutExtension(m_Item.m_sFileName) + ".jpg";
				else
					TempFileName += System.IO.Path.DirectorySeparatorChar + m_szFilePrefix + System.IO.Path.GetFileName(m_Item.m_sFileName);


				// try to create the file if it does not exist
				try
				{
					// An existing target is refused and counted as an error. With an empty prefix
					// and a .jpg source, the target is the source itself, so it lands here.
					if (!System.IO.File.Exists(TempFileName))
					{
						if (Jpg != null)
						{
							EncoderParameters encoderParameters = new EncoderParameters();
							// A new EncoderParameters holds one slot. Quality takes a long value
							// from 0 to 100.
							encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 100L);
							objImage.Save(TempFileName, Jpg, encoderParameters);
						}
						else
							objImage.Save(TempFileName);


						// if it succeded
						FileProperties o = new FileProperties();
						// The path is added to the shared list only after the save returned
						// without throwing.
						o.m_sFileName = TempFileName;
						m_TempFileNamesList.Add(o);
					}
					else
					{
						szErrorMessage = "Error, can not save over a existing file " + TempFileName + System.Environment.NewLine;
						UTL_Logger.AddMessage(szErrorMessage);
						nErrorCounter++;
					}
				}
				catch
				{
					// the file could not be created
					szErrorMessage = "Error can not save to file " + TempFileName + System.Environment.NewLine;
					UTL_Logger.AddMessage(szErrorMessage);
					nErrorCounter++;
				}

				// cleanup
				objGraphics.Dispose();
				objBrushShadow.Dispose();
				objBrushText.Dispose();
				format = null;
				objBrushText = null;
				GC.Collect();
			}
			catch
			{
				// Catches anything thrown before or outside the save, such as a missing file or an
				// invalid position. The message carries no file name.
				szErrorMessage = "Error occured 1006" + System.Environment.NewLine;
				UTL_Logger.AddMessage(szErrorMessage);
				nErrorCounter++;
			}
			finally
			{
				// The source file stays locked until its image is disposed, on every path.
				if (objImage != null)
				{
					objImage.Dispose();
				}
			}
			// True only when nothing was logged during this call.
			if (nErrorCounter == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		#region Helper Methode
		/// <summary>
		/// The box always starts at the image origin, so alignment alone decides where in the image
		/// the text lands.
		/// </summary>
		private RectangleF ComputeRectangle(int a_Width, int a_Height)
		{
			RectangleF rect = new RectangleF(0, 0, a_Width, a_Height);
			return rect;
		}

		/// <summary>
		/// Top positions align to the top edge, Buttom positions to the bottom edge, and Center
		/// rows to the middle.
		/// </summary>
		private StringAlignment ComputeVerticalAlignement()
		{
			switch (m_Position)
			{
				case Configuration.Position.ButtomLeft: return StringAlignment.Far;
				case Configuration.Position.ButtomCenter: return StringAlignment.Far;
				case Configuration.Position.ButtomRight: return StringAlignment.Far;
				case Configuration.Position.TopLeft: return StringAlignment.Near;
				case Configuration.Position.TopCenter: return StringAlignment.Near;
				case Configuration.Position.TopRight: return StringAlignment.Near;
				case Configuration.Position.CenterLeft: return StringAlignment.Center;
				case Configuration.Position.Center: return StringAlignment.Center;
				case Configuration.Position.CenterRight: return StringAlignment.Center;
				default: throw new Exception("No Valid Position");
			}
		}

		/// <summary>
		/// Left positions align to the left edge, Right positions to the right edge, and Center
		/// columns to the middle.
		/// </summary>
		private StringAlignment ComputeHorizentalAlignement()
		{
			switch (m_Position)
			{
				case Configuration.Position.TopCenter: return StringAlignment.Center;
				case Configuration.Position.ButtomCenter: return StringAlignment.Center;
				case Configuration.Position.Center: return StringAlignment.Center;

				case Configuration.Position.TopLeft: return StringAlignment.Near;
				case Configuration.Position.ButtomLeft: return StringAlignment.Near;
				case Configuration.Position.CenterLeft: return StringAlignment.Near;

				case Configuration.Position.TopRight: return StringAlignment.Far;
				case Configuration.Position.ButtomRight: return StringAlignment.Far;
				case Configuration.Position.CenterRight: return StringAlignment.Far;
				default: throw new Exception("No Valid Position");
			}
		}
		#endregion Helper Methode

		#region Variables decalaration
		private FileProperties m_Item;
		/// <summary>
		/// The caller's own list, not a copy, so added entries are visible to the caller after each
		/// call.
		/// </summary>
		private List<FileProperties> m_TempFileNamesList;
		private string m_szText;
		private string m_szFilePrefix;
		private Font m_FontOption;
		private Color m_FontColor;
		private Configuration.Position m_Position;
		#endregion Variables decalaration
	}

}
