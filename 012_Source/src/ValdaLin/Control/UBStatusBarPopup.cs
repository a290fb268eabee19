/*
 * Status bar controls: a clickable icon-and-text button and an update indicator. The button draws
 * its icon, or InactiveIcon when Active is false, followed by its caption. While pressed or
 * hovered it adds a dotted rounded outline, and a release over itself after a press reports its ID
 * to Parent.Command. The update indicator draws nothing and only claims hover over a fixed area
 * while the model reports a new update.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ValdaLin.Control
{
    public class UBStatusBarButton : UBIconTextButton
    {
        /// <summary>
        /// Buttons start active, with a 3-unit gap between icon and caption.
        /// </summary>
        public UBStatusBarButton()
        {
            FontSize = 9.0f;
            Active = true;
            IconCap = 3;
        }

        public bool Active { get; set; }
        public float IconCap { get; set; }
        public Bitmap InactiveIcon { get; set; }

        protected override void _Render(Graphics g, float left, float top, ValdaLin.Control.UBCursor cursor)
        {
            RectangleF rc = m_bounds;
            rc.X += left;
            rc.Y += top;

            RenderCaption(g, left, top, cursor);

            if (Active)
            {
                // The outline is widened by 4 and then inset by 1 on every side, so a 60-wide
                // button gets a 62-wide outline starting 1 in.
                rc.Width += 4;

                // Pressed takes precedence over hovered and draws a slightly darker dotted
                // outline.
                if (cursor.DownControl == this)
                {
                    Pen bound = new Pen(Color.FromArgb(120, 0, 0, 0));
                    bound.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    rc.Inflate(-1, -1);
                    System.Drawing.Drawing2D.GraphicsPath r = UBControl.GetRoundRect(rc, 1.5f);
                    g.DrawPath(bound, r);
                    bound.Dispose();
                    r.Dispose();
                }
                else if (cursor.OverControl == this)
                {
                    Pen bound = new Pen(Color.FromArgb(100, 0, 0, 0));
                    bound.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    rc.Inflate(-1, -1);
                    System.Drawing.Drawing2D.GraphicsPath r = UBControl.GetRoundRect(rc, 1.5f);
                    g.DrawPath(bound, r);
                    bound.Dispose();
                    r.Dispose();
                }
            }
        }


        protected override void RenderCaption(Graphics g, float left, float top, ValdaLin.Control.UBCursor cursor)
        {
            Font font = new System.Drawing.Font("맑은 고딕", this.FontSize);
            SolidBrush fontColor = new SolidBrush(Color.FromArgb(68, 74, 80));
            StringFormat sf = new StringFormat();
            sf.LineAlignment = System.Drawing.StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;

            RectangleF rc = m_bounds;
            rc.X += left;
            rc.Y += top;

            Bitmap ic = this.icon;
            // When the button is inactive, InactiveIcon must be set, because its size is read
            // below.
            if (!Active)
            {
                ic = InactiveIcon;
            }

            RectangleF rcc = rc;
            rcc.Width = ic.Width;
            rcc.Height = ic.Height;
            // Centers the icon vertically: a 46-high button with a 16-high icon places it 15 below
            // the top.
            rcc.Y = rc.Y + rc.Height / 2 - ic.Height / 2f;
            g.DrawImage(ic, (int)rcc.X, (int)rcc.Y, (int)rcc.Width, (int)rcc.Height);

            // Text starts after the icon plus IconCap and is left-aligned, replacing the centered
            // alignment set above.
            rc.X += ic.Width + this.IconCap;

            sf.Alignment = StringAlignment.Near;
            g.DrawString(this.Caption, font, fontColor, rc, sf);

            sf.Dispose();
            font.Dispose();
            fontColor.Dispose();
        }

        /// <summary>
        /// Completes a click only when the release lands inside this button and DownControl is
        /// still this button, so pressing elsewhere and releasing here does nothing. It then calls
        /// Parent.Command with command 0 and clears DownControl.
        /// </summary>
        protected override bool _LButtonUp(float px, float py, ValdaLin.Control.UBCursor cursor)
        {
            if (m_bVisible && m_bEnable && Contains(px, py) && cursor.DownControl == this && Active)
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
    }

    public class UBUpdateStatus : UBControl
    {
        protected RectangleF m_rcBtn;

        public UBUpdateStatus()
        {

        }

        public ExpressModel Model { get; set; }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
        }

        protected override void RefreshLayout()
        {
            // The button area spans 194 to 258 across in local coordinates and takes the full
            // height.
            m_rcBtn = new RectangleF(194, 0, 64, this.m_bounds.Height);
        }

        protected override bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            return false;
        }

        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            return false;
        }

        /// <summary>
        /// Converts the point to local coordinates by subtracting x and y before testing m_rcBtn.
        /// Model must be set, and the method reacts only while Model.HasNewUpdate is true, marking
        /// itself hovered and repainting the window.
        /// </summary>
        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            if (m_bVisible && m_bEnable && (this.Model.HasNewUpdate && this.m_rcBtn.Contains(px - this.x, py - this.y)))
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
