using System;
using System.Drawing.Imaging;

namespace gma.Drawing.ImageInfo
{
	#region enums
	/// <summary>
	/// Specifies the picture's rotation. 
	/// </summary>
	public enum Orientation : ushort
	{
		/// <summary>Horizontal (normal)</summary>
		TopLeft = 1,
		/// <summary>Mirrored horizontal</summary>
		TopRight = 2,
		/// <summary>Rotated 180</summary>
		BottomLeft = 3,
		/// <summary>Mirrored vertical</summary>
		BottomRight = 4,
		/// <summary>Mirrored horizontal Rotated 90 CW</summary>
		LeftTop = 5,
		/// <summary>Rotated 90 CW</summary>
		RightTop = 6,
		/// <summary>Mirrored horizontal Rotated 90 CCW</summary>
		RightBottom = 7,
		/// <summary>Rotated 90 CCW</summary>
		LeftBottom = 8
	}

		/// <summary>
		/// Specifies the class of the program used for exposure. 
		/// </summary>
		public enum ExposureProg : ushort
		{
			/// <summary>Not defined</summary>
			Undefined = 0,
			/// <summary>Manual</summary>
			Manual = 1,
			/// <summary>Normal program</summary>
			Normal = 2,
			/// <summary>Aperture priority</summary>
			Aperture = 3,
			/// <summary>Shutter priority</summary>
			Shutter = 4,
			/// <summary>Creative program (biased toward depth of field)</summary>
			Creative = 5,
			/// <summary>Action program (biased toward fast shutter speed)</summary>
			Action = 6,
			/// <summary>Portrait mode (for closeup photos with the background out of focus</summary>
			Portrait = 7,
			/// <summary>Landscape mode (for landscape photos with the background in focus)</summary>
			Landscape = 8,
			/// <summary>Reserved</summary>
			Reserved = 9
		}
		/// <summary>
		/// Specifies the metering mode.
		/// </summary>
		public enum MeteringMode : ushort
		{
			/// <summary>Unknown</summary>
			Unknown = 0,
			/// <summary>Average</summary>
			Average = 1,
			/// <summary>CenterWeightedAverage</summary>
			CenterWeightedAverage = 2,
			/// <summary>Spot</summary>
			Spot = 3,
			/// <summary>MultiSpot</summary>
			MultiSpot = 4,
			/// <summary>Pattern</summary>
			Pattern = 5,
			/// <summary>Partial</summary>
			Partial = 6, 
			/// <summary>Other</summary>
			Other = 255
		}

	#endregion //enums


}
