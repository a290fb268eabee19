/*
 * Draws a caption-style button as a white cross or a horizontal bar centered in its bounds, and
 * reports a click to its parent. A press inside marks it as cursor.DownControl. A release inside
 * while it is still marked sends Parent.Command with the button's ID and command 0, then clears
 * the mark. Hover and press are shown as a dotted rounded outline, and both repaint the whole
 * window.
 */
using System;
using System.Drawing;
using System.Linq;

namespace ValdaLin.Control
{
    public class UBSysButton : UBControl
    {
        /// <summary>
        /// Values start at 1, so a buttonType left at its default of 0 matches no case in _Render
        /// and draws no glyph.
        /// </summary>
        public enum UBSysButtonType
        {
            Close = 1,
            Minimize = 2,
        }

        public UBSysButton()
        {
        }
        public UBSysButton.UBSysButtonType buttonType
        {
            get;
            set;
        }
        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            SolidBrush r1_brush1 = new SolidBrush(Color.FromArgb(255, 255, 255));
            Pen r1_pen1 = new Pen(Color.FromArgb(200, 200, 200));
            Pen r1_pen2 = new Pen(Color.FromArgb(255, 255, 255), 2f);

            // Center of the button in drawing coordinates; the glyphs extend 5 or 6 pixels on
            // either side of it.
            float x = left + this.m_bounds.X + this.m_bounds.Width / 2;
            float y = top + this.m_bounds.Y + this.m_bounds.Height / 2;

            switch (this.buttonType)
            {
                case UBSysButton.UBSysButtonType.Close:
                    g.DrawLine(r1_pen2, x - 5, y - 5, x + 5, y + 5);
                    g.DrawLine(r1_pen2, x + 5, y - 5, x - 5, y + 5);
                    break;
                case UBSysButton.UBSysButtonType.Minimize:
                    g.DrawLine(r1_pen2, x - 6, y, x + 6, y);
                    break;
            }
            // The pressed outline (alpha 120) takes priority over the hover outline (alpha 100);
            // both are inset 4 pixels with 1.5-pixel corners.
            if (cursor.DownControl == this)
            {
                Pen pen = new Pen(Color.FromArgb(120, 255, 255, 255));
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                RectangleF r = m_bounds;
                r.Offset(left, top);
                r.Inflate(-4, -4);
                System.Drawing.Drawing2D.GraphicsPath path = UBControl.GetRoundRect(r, 1.5f);
                g.DrawPath(pen, path);
                pen.Dispose();
                path.Dispose();
            }
            else if (cursor.OverControl == this)
            {
                Pen pen = new Pen(Color.FromArgb(100, 255, 255, 255));
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                RectangleF r = m_bounds;
                r.Offset(left, top);
                r.Inflate(-4, -4);
                System.Drawing.Drawing2D.GraphicsPath path = UBControl.GetRoundRect(r, 1.5f);
                g.DrawPath(pen, path);
                pen.Dispose();
                path.Dispose();
            }

            r1_pen1.Dispose();
            r1_pen2.Dispose();

            r1_brush1.Dispose();
        }
        protected override bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            if (this.m_bVisible && m_bEnable && this.Contains(px, py))
            {
                cursor.DownControl = this;
                cursor.Wnd.Refresh();
                return true;
            }
            return false;
        }
        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            if (this.m_bVisible && m_bEnable && this.Contains(px, py))
            {
                // The command fires only when the release is inside and the press began on this
                // button, so moving off before release sends nothing.
                if (cursor.DownControl == this)
                {
                    if (Parent != null)
                    {
                        Parent.Command(this.ID, 0, cursor);
                    }
                    cursor.DownControl = null;
                    return true;
                }
            }
            return false;
        }
        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            if (this.m_bVisible && m_bEnable && this.Contains(px, py))
            {
                // Every move inside the bounds repaints the window through cursor.Wnd.Refresh.
                cursor.OverControl = this;
                cursor.Wnd.Refresh();
                return true;
            }
            return false;
        }
    }
}
