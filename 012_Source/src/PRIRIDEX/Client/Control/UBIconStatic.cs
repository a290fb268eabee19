/*
 * Draws a bold caption with an optional 16x16 icon at its left. A mouse move inside a visible,
 * enabled control reports the control's ID to its parent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ValdaLin.Control
{
	public class UBIconStatic : UBControl
	{
		public UBIconStatic()
		{
			FontSize = 9.0f;
			FontColor = Color.FromArgb( 68, 74, 80 );
		}

		public Bitmap icon { get; set; }
		public String Caption { get; set; }
		public float FontSize { get; set; }
		public Color FontColor { get; set; }

		protected override void _Render( Graphics g, float left, float top, UBCursor cursor )
		{
			Font font = new Font( "맑은 고딕", FontSize, FontStyle.Bold );
			SolidBrush textBrush = new SolidBrush( FontColor );
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Near;

			// m_bounds is relative, so the caller's left and top offsets are added to get drawing
			// coordinates.
			RectangleF rc = m_bounds;
			rc.X += left;
			rc.Y += top;

			if ( icon != null )
			{
				RectangleF rectIcon = rc;
				rectIcon.Width = 16.0f;
				rectIcon.Height = 16.0f;
				rectIcon.X += 8.0f;
				rectIcon.Y = rc.Y + rc.Height/2.0f - 8.0f;
				g.DrawImage( icon, (int)rectIcon.X, (int)rectIcon.Y, (int)rectIcon.Width, (int)rectIcon.Height );

				// The text moves past the 8-pixel margin, the 16-pixel icon and a 4-pixel gap.
				rc.X += 28.0f;
				rc.Width -= 28.0f;
			}
			g.DrawString( Caption, font, textBrush, rc, format );

			format.Dispose();
			font.Dispose();
			textBrush.Dispose();
		}

		protected override Boolean _MouseMove( float px, float py, UBCursor cursor )
		{
			// Command runs on every move inside the bounds, not only on entry. Returning true
			// marks the move as handled.
			if ( m_bVisible && m_bEnable && Contains( px, py ) )
			{
				if ( Parent != null )
				{
					Parent.Command( ID, 0, cursor );
				}
				return true;
			}
			return false;
		}
	};
}
