/*
 * Draws a rounded push button and turns a press-and-release inside it into a command sent to its
 * parent. Mouse handlers record the button on the shared UBCursor as DownControl or OverControl
 * and refresh the window, and _Render reads those fields to draw a pressed or hover ring. A
 * command fires only when the release lands on the same button that took the press.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ValdaLin.Control
{
    public class UBButton : UBControl
    {
        /// <summary>
        /// The defaults are a 9-point caption, a visible border, a white fill, and the shared
        /// control text and border colours.
        /// </summary>
        public UBButton()
        {
            FontSize = 9;
            Border = true;
            BackColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            TextColor = UBControl.controlTextColor;
            BorderColor = UBControl.borderColor;
        }

        public bool Border { get; set; }
        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
        public String Caption { get; set; }
        public float FontSize { get; set; }

        protected override void _Render(System.Drawing.Graphics g, float left, float top, UBCursor cursor)
        {
            SolidBrush back = new SolidBrush(BackColor);
            Pen pen = new Pen(BorderColor);
            RectangleF rc = m_bounds;
            // m_bounds is offset by the left and top values passed in, to place the button on the
            // drawing surface.
            rc.X += left;
            rc.Y += top;

            GraphicsPath gp = GetRoundRect(rc, 3);
            g.FillPath(back, gp);
            RenderCaption(g, left, top, cursor);

            // The pressed state wins over hover. Either state draws a translucent ring 1 pixel
            // inside the edge, slightly darker when pressed (alpha 120 versus 100).
            if (cursor.DownControl == this)
            {
                Pen pen2 = new Pen(Color.FromArgb(120, 0, 0, 0));
                rc.Inflate(-1, -1);

                GraphicsPath gp2 = GetRoundRect(rc, 3);
                g.DrawPath(pen2, gp2);
                pen2.Dispose();
                gp2.Dispose();
            }
            else if (cursor.OverControl == this)
            {
                Pen pen2 = new Pen(Color.FromArgb(100, 0, 0, 0));
                rc.Inflate(-1, -1);

                GraphicsPath gp2 = GetRoundRect(rc, 3);
                g.DrawPath(pen2, gp2);
                pen2.Dispose();
                gp2.Dispose();
            }

            // The border is stroked last so it lies over the fill and the ring.
            if (Border)
            {
                g.DrawPath(pen, gp);
            }
            gp.Dispose();
            back.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Draws Caption centred both ways in the offset bounds; subclasses can override this to
        /// draw something else in its place.
        /// </summary>
        protected virtual void RenderCaption(Graphics g, float left, float top, UBCursor cursor)
        {
            RectangleF rc = m_bounds;
            rc.X += left;
            rc.Y += top;

            Font font = new Font("맑은 고딕", FontSize);
            SolidBrush fontColor = new SolidBrush(TextColor);
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;
            g.DrawString(Caption, font, fontColor, rc, sf);
            sf.Dispose();
            fontColor.Dispose();
            font.Dispose();
        }

        protected override bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            // A hidden or disabled button, or a point outside it, leaves the cursor untouched and
            // returns false.
            if (m_bVisible == true && m_bEnable == true && Contains(px, py) == true)
            {
                cursor.DownControl = this;
                if (cursor.Wnd != null)
                {
                    cursor.Wnd.Refresh();
                }
                return true;
            }
            return false;
        }

        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            // Sends Parent.Command with the button's ID and code 0, then clears DownControl. A
            // release outside the button, or after a press elsewhere, returns false and leaves
            // DownControl as it is.
            if (m_bVisible == true && m_bEnable == true && Contains(px, py) == true && cursor.DownControl == this)
            {
                if (Parent != null)
                {
                    Parent.Command(ID, 0, cursor);
                }
                cursor.DownControl = null;
                return true;
            }
            return false;
        }

        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            // Each move inside the button sets OverControl and repaints the window.
            if (m_bVisible == true && m_bEnable == true && Contains(px, py) == true)
            {
                cursor.OverControl = this;
                if (cursor.Wnd != null)
                {
                    cursor.Wnd.Refresh();
                }
                return true;
            }
            return false;
        }

    }
}
