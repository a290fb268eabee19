/*
 * Draws a white rounded button with a grey border and its Icon centred at natural size. A darker
 * inner outline marks the pressed state and a faint one marks hover.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ValdaLin.Control
{
	public class UBPlusButton : UBButton
	{
		public UBPlusButton()
		{
		}

		public Bitmap Icon { get; set; }

		protected override void _Render( Graphics g, float left, float top, UBCursor cursor )
		{
			RectangleF rc = m_bounds;
			rc.X += left;
			rc.Y += top;

			GraphicsPath path = UBControl.GetRoundRect( rc, 3.0f );
			Pen borderPen = new Pen( Color.FromArgb( 204, 209, 217 ) );
			SolidBrush backgroundBrush = new SolidBrush( Color.FromArgb( 255, 255, 255 ) );
			g.FillPath( backgroundBrush, path );
			g.DrawPath( borderPen, path );

			Bitmap icon = Icon;
			if ( icon != null )
			{
				RectangleF rcIcon = rc;
				// Centring example: a 30-wide button with a 14-wide icon moves the icon 15-7=8
				// pixels in.
				rcIcon.X += rc.Width/2.0f - icon.Width/2.0f;
				rcIcon.Y += rc.Height/2.0f - icon.Height/2.0f;
				rcIcon.Width = icon.Width;
				rcIcon.Height = icon.Height;
				g.DrawImage( icon, (int)rcIcon.X, (int)rcIcon.Y, (int)rcIcon.Width, (int)rcIcon.Height );
			}

			// Pressed takes priority over hover, with alpha 80 against 20 for the inner outline.
			if ( cursor.DownControl == this )
			{
				Pen borderPen2 = new Pen( Color.FromArgb( 80, 0, 0, 0 ) );
				// The 1-pixel inset keeps the state outline inside the grey border.
				rc.Inflate( -1, -1 );
				GraphicsPath path2 = UBControl.GetRoundRect( rc, 3.0f );
				g.DrawPath( borderPen2, path2 );
				path2.Dispose();
			}
			else if ( cursor.OverControl == this )
			{
				Pen borderPen2 = new Pen( Color.FromArgb( 20, 0, 0, 0 ) );
				rc.Inflate( -1, -1 );
				GraphicsPath path2 = UBControl.GetRoundRect( rc, 3.0f );
				g.DrawPath( borderPen2, path2 );
				path2.Dispose();
			}

			borderPen.Dispose();
			backgroundBrush.Dispose();
			path.Dispose();
		}
	};
}
