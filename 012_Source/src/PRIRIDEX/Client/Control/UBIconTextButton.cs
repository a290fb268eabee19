/*
 * Draws a borderless button with a white caption and an optional icon shown at its natural size.
 * When the button is pressed or hovered, a dotted rounded outline is drawn inside it, stronger
 * when pressed.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ValdaLin.Control
{
	public class UBIconTextButton : UBButton
	{
		public UBIconTextButton()
		{
			Border = false;
		}

		public Bitmap icon { get; set; }
		
		protected override void _Render( Graphics g, float left, float top, UBCursor cursor )
		{
			RectangleF rc = m_bounds;
			rc.X += left;
			rc.Y += top;

			// The caption is drawn first so the outline lies on top of it.
			RenderCaption( g, left, top, cursor );
			// The pressed state is checked first, so it wins when the control is both pressed and
			// hovered.
			if ( cursor.DownControl == this )
			{
				Pen borderPen = new Pen( Color.FromArgb( 120, 255, 255, 255 ) );
				borderPen.DashStyle = DashStyle.Dot;
				rc.Inflate( -1, -1 );
				// After the 1-pixel inset, the outline is also cut 5 pixels shorter at the bottom.
				rc.Height -= 5.0f;
				GraphicsPath path = UBControl.GetRoundRect( rc, 1.5f );
				g.DrawPath( borderPen, path );

				path.Dispose();
				borderPen.Dispose();
			}
			else if ( cursor.OverControl == this )
			{
				Pen borderPen = new Pen( Color.FromArgb( 100, 255, 255, 255 ) );
				borderPen.DashStyle = DashStyle.Dot;
				rc.Inflate( -1, -1 );
				rc.Height -= 5.0f;
				GraphicsPath path = UBControl.GetRoundRect( rc, 1.5f );
				g.DrawPath( borderPen, path );

				path.Dispose();
				borderPen.Dispose();
			}
		}

		protected override void RenderCaption( Graphics g, float left, float top, UBCursor cursor )
		{
			Font font = new Font( "맑은 고딕", FontSize );
			SolidBrush textBrush = new SolidBrush( Color.FromArgb( 255, 255, 255 ) );
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;

			RectangleF rc = m_bounds;
			rc.X += left;
			rc.Y += top;

			// The icon sits 8 pixels in and is centred vertically. The caption then moves 24
			// pixels right and is left-aligned, so a 16-pixel icon ends exactly where the text
			// starts.
			if ( icon != null )
			{
				RectangleF rectIcon = rc;
				rectIcon.Width = icon.Width;
				rectIcon.Height = icon.Height;
				rectIcon.X += 8.0f;
				rectIcon.Y = rc.Y + rc.Height/2.0f - icon.Height/2.0f;
				g.DrawImage( icon, (int)rectIcon.X, (int)rectIcon.Y, (int)rectIcon.Width, (int)rectIcon.Height );

				rc.X += 24.0f;
				rc.Width -= 24.0f;
				format.Alignment = StringAlignment.Near;
			}
			g.DrawString( Caption, font, textBrush, rc, format );

			format.Dispose();
			font.Dispose();
			textBrush.Dispose();
		}
	};
}
