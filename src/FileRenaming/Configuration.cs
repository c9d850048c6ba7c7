/*
 * Holds the renaming and text-stamp settings as public fields and properties, written to and read
 * from XML under the root element "Configuration". When XmlSerializer reads it, the parameterless
 * constructor runs first, so any element missing from the file keeps its default. The font is
 * stored as a name and a size, and FontOption rebuilds a Font from them. The color is skipped by
 * XmlIgnore and carried by FontColorArgb instead. FileNameDateTimeFormat chooses between a fixed
 * pattern and the user's pattern.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;

namespace FileRenaming
{
	/// <summary>
	/// Configuration option class
	/// </summary>
	[XmlRootAttribute( "Configuration", IsNullable=false )]
	public class Configuration
	{ 
		public enum Position
		{
			TopLeft,      
			TopCenter,    
			TopRight,     
			ButtomLeft,   
			ButtomCenter, 
			ButtomRight,  
			CenterLeft,   
			Center,       
			CenterRight    
		}

		public enum DateFormat
		{
			Long,
			Compact,
			Short,
			Custom
		}

		public enum DataCollectionModes
		{
			DTPictureTaken,
			DTFileCreationTime,
			DTFileLastAccessTime,
			DTFileLastWriteTime
		}

		public enum FilePrefixMode
		{
			IR,
			Img,
			None,
			Custom
		}

		#region Public Members
		public DataCollectionModes m_FirstDataCollectionMode;
		public DataCollectionModes m_SecondDataCollectionMode;
		public string m_szCustomText;
		public DateFormat m_DateFormat;
		public string m_szCustomFormat;

		public Position m_TextPosition;
		public FilePrefixMode m_FilePrefixMode;
		public string m_szFilePrefix;

		public string m_szFileNameDateTimeFormat;

		public bool m_bDefaultFileNameFormat;
		#endregion Public Members

		public static string DefaultFileNameFormat
		{
			get
			{
				return "yyyy-MM-dd-HH-mm-ss";
			}
		}

		/// <summary>
		/// While m_bDefaultFileNameFormat is true, m_szFileNameDateTimeFormat is ignored, so the
		/// empty string the constructor gives it is only returned once the flag is turned off.
		/// </summary>
		public string FileNameDateTimeFormat
		{
			get
			{
				if (m_bDefaultFileNameFormat == true)
				{
					return DefaultFileNameFormat;
				}
				else
				{
					return m_szFileNameDateTimeFormat;
				}
			}
		}

		/// <summary>
		/// Builds a new Font on every call from the two stored fields, so each caller gets its own
		/// object to dispose.
		/// </summary>
		public Font FontOption()
		{
			return new Font(m_szFontName, m_fFontSize);
		}

		/// <summary>
		/// Keeps only the name and size, so a style such as bold is lost when FontOption rebuilds
		/// the font.
		/// </summary>
		public void SetFont(Font value) 
		{
			m_szFontName = value.Name;
			m_fFontSize = value.Size;
		}
		[XmlIgnore]
		public Color m_FontColor;
		public string m_szFontName;
		public float m_fFontSize;

		/// <summary>
		/// m_FontColor in the XML file, as its ARGB value, since a Color has no XML form.
		/// </summary>
		public int FontColorArgb
		{
			get
			{
				return m_FontColor.ToArgb();
			}
			set
			{
				m_FontColor = Color.FromArgb(value);
			}
		}
		
		/// <summary>
		/// Defaults for a fresh configuration, and the base that deserialization overwrites element
		/// by element.
		/// </summary>
		public Configuration()
		{
			m_FirstDataCollectionMode = DataCollectionModes.DTPictureTaken;
			m_SecondDataCollectionMode = DataCollectionModes.DTFileCreationTime;
			m_szCustomText = "";
			m_DateFormat = DateFormat.Compact;
			m_szCustomFormat = "";
			m_TextPosition = Position.ButtomRight;
			m_FilePrefixMode = FilePrefixMode.Img;
			m_szFilePrefix = "IR_";
			m_szFontName = "Arial";
			m_fFontSize = 16;
			m_FontColor = Color.Gray;
			m_bDefaultFileNameFormat = true;
			m_szFileNameDateTimeFormat = "";
		}
	}
}
