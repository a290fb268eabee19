/*
 * Draws a small grey glyph centred in a button: an up, down, left or right chevron, or a plus.
 * RefreshLayout works out a square glyph box from the button bounds, and _Render builds an open
 * two-segment path inside it and strokes it with round caps. When the cursor reports the button as
 * pressed or hovered, wider translucent strokes are drawn under the glyph first. _Render reads
 * m_rcArrow as RefreshLayout last left it, so the layout must be computed before the button is
 * drawn.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ValdaLin.Control
{
    public class UBArrowButton : UBButton
    {
        public enum Arrow
        {
            Up, Down, Left, Right, Plus
        }

        /// <summary>
        /// Glyph square in the same coordinate space as m_bounds, before the render offset is
        /// added. RefreshLayout writes it and _Render reads it.
        /// </summary>
        protected RectangleF m_rcArrow;

        public Arrow arrow { get; set; }
        /// <summary>
        /// Stroke width of the glyph. The pressed and hover strokes are drawn 2 to 3 units wider so
        /// they show around it.
        /// </summary>
        public float PenWidth { get; set; }

        public UBArrowButton()
        {
            Border = false;
            PenWidth = 2;
            arrow = Arrow.Left;
        }

        /// <summary>
        /// The glyph box is a square 70% of the shorter side, centred in the bounds. For example,
        /// 40x20 bounds give a 14x14 box centred in the 40x20 area.
        /// </summary>
        protected override void RefreshLayout()
        {
            float center_x = m_bounds.X + m_bounds.Width / 2;
            float center_y = m_bounds.Y + m_bounds.Height / 2;

            float sz;
            if (this.width > this.height) sz = this.height * 0.7f;
            else sz = this.width * 0.7f;
            m_rcArrow.X = center_x - sz / 2;
            m_rcArrow.Y = center_y - sz / 2;
            m_rcArrow.Width = sz;
            m_rcArrow.Height = sz;
        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Pen pen = new Pen(Color.FromArgb(120, 120, 120), PenWidth);
            pen.SetLineCap(LineCap.Round, LineCap.Round, DashCap.Round);

            // RectangleF is a struct, so this copy can be offset and shrunk without changing the
            // stored layout.
            RectangleF rcArrow = m_rcArrow;
            rcArrow.X += left;
            rcArrow.Y += top;

            float p1x = 0, p1y = 0, p2x = 0, p2y = 0, p3x = 0, p3y = 0;

            GraphicsPath path = new GraphicsPath();
            switch (arrow)
            {
                case Arrow.Up:
                    // A negative Inflate shrinks both opposite sides. Taking 20% off the top and
                    // the bottom leaves a chevron 60% as tall as it is wide. A 14-unit box becomes
                    // 8.4 tall.
                    rcArrow.Inflate(0, -rcArrow.Height * 0.2f);
                    p1x = rcArrow.X;
                    p1y = rcArrow.Bottom;
                    p2x = rcArrow.X + rcArrow.Width / 2;
                    p2y = rcArrow.Y;
                    p3x = rcArrow.Right;
                    p3y = rcArrow.Bottom;
                    break;
                case Arrow.Down:
                    rcArrow.Inflate(0, -rcArrow.Height * 0.2f);
                    p1x = rcArrow.X;
                    p1y = rcArrow.Y;
                    p2x = rcArrow.X + rcArrow.Width / 2;
                    p2y = rcArrow.Bottom;
                    p3x = rcArrow.Right;
                    p3y = rcArrow.Y;
                    break;
                case Arrow.Left:
                    // Horizontal chevrons shrink the width instead, giving a glyph 60% as wide as
                    // it is tall.
                    rcArrow.Inflate(-rcArrow.Width * 0.2f, 0);
                    p1x = rcArrow.Right;
                    p1y = rcArrow.Y;
                    p2x = rcArrow.X;
                    p2y = rcArrow.Y + rcArrow.Height / 2;
                    p3x = rcArrow.Right;
                    p3y = rcArrow.Bottom;
                    break;
                case Arrow.Right:
                    rcArrow.Inflate(-rcArrow.Width * 0.2f, 0);
                    p1x = rcArrow.X;
                    p1y = rcArrow.Y;
                    p2x = rcArrow.Right;
                    p2y = rcArrow.Y + rcArrow.Height / 2;
                    p3x = rcArrow.X;
                    p3y = rcArrow.Bottom;
                    break;
                case Arrow.Plus:
                    // The plus shrinks on both axes and adds its vertical bar as a separate
                    // figure. StartFigure keeps that bar from being joined to the horizontal
                    // segments added below. The shared p1-p2-p3 code then draws the horizontal bar
                    // as two collinear halves meeting at the centre.
                    rcArrow.Inflate(-rcArrow.Width * 0.2f, -rcArrow.Height * 0.2f);
                    path.AddLine(rcArrow.X + rcArrow.Width / 2, rcArrow.Y,
                        rcArrow.X + rcArrow.Width / 2, rcArrow.Bottom);
                    path.StartFigure();
                    p1x = rcArrow.X;
                    p1y = rcArrow.Y + rcArrow.Height / 2;
                    p2x = rcArrow.X + rcArrow.Width / 2;
                    p2y = rcArrow.Y + rcArrow.Height / 2;
                    p3x = rcArrow.Right;
                    p3y = rcArrow.Y + rcArrow.Height / 2;
                    break;
            }
            // p2 is the vertex of the chevron, or the centre point of the plus.
            path.AddLine(p1x, p1y, p2x, p2y);
            path.AddLine(p2x, p2y, p3x, p3y);

            // Pressed takes precedence over hovered. A dark stroke 3 wider is drawn, then a faint
            // white stroke 2 wider on top of it, and finally the normal stroke over both.
            if (cursor.DownControl == this)
            {
                Pen penShadow = new Pen(Color.FromArgb(80, 0, 0, 0), 
                    PenWidth + 3);
                Pen penShadowLeft = new Pen(Color.FromArgb(40, 255, 255, 255), 
                    PenWidth + 2);
                penShadow.SetLineCap(LineCap.Round, LineCap.Round, DashCap.Round);
                penShadowLeft.SetLineCap(LineCap.Round, LineCap.Round, DashCap.Round);
                g.DrawPath(penShadow, path);
                g.DrawPath(penShadowLeft, path);
                penShadow.Dispose();
                penShadowLeft.Dispose();
            }
            else if (cursor.OverControl == this)
            {
                Pen penShadow = new Pen(Color.FromArgb(40, 0, 0, 0), PenWidth + 3);
                penShadow.SetLineCap(LineCap.Round, LineCap.Round, DashCap.Round);
                g.DrawPath(penShadow, path);
                penShadow.Dispose();
            }

            // The main stroke is drawn last so it sits above any shadow stroke.
            g.DrawPath(pen, path);
            pen.Dispose();
            path.Dispose();
        }
    }
}
