/*
 * Holds two simple data types. CImageInfo describes an image: a file name, an ImageFormat that
 * defaults to PNG, a rectangle that defaults to Empty, a JPEG quality, an optional cached Image
 * and a free Tag. CModelPoint pairs integer X and Y with an APICOLOR. Clone gives each copy its
 * own cached Image but shares every other reference field.
 */
using System;
using System.Drawing;

namespace GarteBex
{
	public class CImageInfo : ICloneable
	{
		public string FileName = null;

		public Image CacheImage = null;
		public Rectangle Rect = System.Drawing.Rectangle.Empty;
		public System.Drawing.Imaging.ImageFormat SnapshotFormat = System.Drawing.Imaging.ImageFormat.Png;

		public int JpegQuality = 80;
		public object Tag = null;

        public CImageInfo() {
        }

		public CImageInfo( string sFilename, System.Drawing.Imaging.ImageFormat oFormat )
		{
			FileName = sFilename;
			SnapshotFormat = oFormat;
		}

		public CImageInfo( string sFilename, System.Drawing.Imaging.ImageFormat oFormat, Rectangle oRect )
		{
			FileName = sFilename;
			SnapshotFormat = oFormat;
			Rect = oRect;
		}

		public object Clone()
		{
			// MemberwiseClone copies references, so Tag and SnapshotFormat stay shared with the
			// source.
			CImageInfo oRet = (CImageInfo)this.MemberwiseClone();

			if( null != CacheImage ) {
				// A separate Image copy means disposing one instance's cache leaves the other
				// instance's cache usable.
				oRet.CacheImage = (Image)CacheImage.Clone();
			}
			
			return( oRet );
		}
	}

	public class CModelPoint
	{
		public int	X;
		public int	Y;
		public APICOLOR	Color;

		public CModelPoint() {
			X = 0;
			Y = 0;
			Color = new APICOLOR();
		}

		public CModelPoint( int lX, int lY, UInt32  lColor ) {
			X = lX;
			Y = lY;
			Color = new APICOLOR(lColor);
		}

        public CModelPoint( int lX, int lY, APICOLOR  oColor ) {
			X = lX;
			Y = lY;
			Color = oColor;
		}
	}

}	// End of GarteBex
