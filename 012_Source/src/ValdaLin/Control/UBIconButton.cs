/*
 * Draws a bitmap stretched to the button's bounds, with no border by default. When pressed or
 * hovered it adds a thin elliptical outline inset one pixel, darker while pressed. Nothing is
 * drawn without an Icon.
 */
using System.Drawing;

namespace ValdaLin.Control
{
    public class UBIconButton : UBButton
    {
        public Bitmap Icon { get; set; }

        public UBIconButton()
        {
            Border = false;
        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            if (Icon == null) return;

            RectangleF rcBounds = m_bounds;
            rcBounds.X += left;
            rcBounds.Y += top;

            g.DrawImage(Icon, (int)rcBounds.X, (int)rcBounds.Y, (int)rcBounds.Width, (int)rcBounds.Height);

            // Pressed is checked first, so it wins over hover.
            if (cursor.DownControl == this)
            {
                Pen p = new Pen(Color.FromArgb(120, 0, 0, 0));
                rcBounds.Inflate(-1, -1);
                g.DrawEllipse(p, rcBounds);
                p.Dispose();
            }
            else if (cursor.OverControl == this)
            {
                Pen p = new Pen(Color.FromArgb(100, 0, 0, 0));
                rcBounds.Inflate(-1, -1);
                g.DrawEllipse(p, rcBounds);
                p.Dispose();
            }
        }

    }
}
