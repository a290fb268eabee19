/*
 * Implements a vertical or horizontal scroll bar whose thumb is sized and placed from the ratio of
 * track length to value range. SetRange computes that ratio into m_factor and sizes the thumb.
 * Assigning Pos, dragging in _MouseMove and paging in _LButtonUp each move m_rcThumb, clamp it
 * inside the track and then derive m_pos back from the clamped thumb offset. The bar hides itself
 * when the range is zero or when the whole range fits within the track. Dragging depends on
 * _LButtonDown first taking cursor capture and recording the screen cursor position.
 */
using System;
using System.Drawing;
using System.Linq;

namespace ValdaLin.Control
{
    public class UBScrollBar : UBControl
    {
        protected float m_min;
        protected float m_max;
        /// <summary>
        /// Pixels of track per unit of value, track length divided by (max - min); recomputed by
        /// Pos and RefreshLayout and used to turn thumb offsets back into m_pos.
        /// </summary>
        protected float m_factor;

        protected float m_size;
        /// <summary>
        /// Thumb rectangle relative to the control's bounds; _Render adds the bounds origin and the
        /// parent offset before drawing it.
        /// </summary>
        protected RectangleF m_rcThumb;
        protected float m_pos;
        /// <summary>
        /// Screen cursor position from the last press on the thumb or the last drag step;
        /// _MouseMove moves the thumb by the difference from it.
        /// </summary>
        protected Win32.POINT m_pt;

        public UBScrollBar()
        {
            // With min and max both still zero the range check inside Pos fails, so this only
            // stores 0 and leaves the thumb untouched.
            Pos = 0f;
            Horz = false;
            ThumbBorderColor = Color.FromArgb(181, 188, 200);
            ThumbBackColor = Color.FromArgb(181, 188, 200);
            ScrollBackColor = Color.FromArgb(5, 0, 0, 0);
            ScrollBorderColor = Color.FromArgb(20, 0, 0, 0);
            this.m_bVisible = false;
        }

        public float Pos
        {
            get { return m_pos; }
            set
            {
                // Clamp to [min, max] first; the value may be lowered again below once the thumb
                // is kept inside the track.
                m_pos = value;
                if (m_pos < m_min)
                    m_pos = m_min;
                if (m_pos > m_max)
                    m_pos = m_max;
                float sss = m_max - m_min;
                if (sss > 0)
                {
                    if (Horz)
                    {
                        // A factor of 1 or more means the whole range fits in the track, so the
                        // bar hides and the position resets to 0.
                        m_factor = (float)m_bounds.Width / (m_max - m_min);
                        if (m_factor >= 1)
                        {
                            m_bVisible = false;
                            m_pos = 0;
                            return;
                        }

                        m_bVisible = true;

                        // Only the thumb offset is set here; its length comes from the last
                        // RefreshLayout, so SetRange must have run for the bound check to use the
                        // current thumb size.
                        m_rcThumb.X = (m_factor) * (m_pos);
                        if (m_rcThumb.X < 0)
                            m_rcThumb.X = 0;
                        if (m_rcThumb.X + m_rcThumb.Width > m_bounds.Width)
                            m_rcThumb.X = m_bounds.Width - m_rcThumb.Width;
                        // m_pos is recomputed from the clamped offset, so it can end up lower than
                        // the value assigned.
                        this.m_pos = m_rcThumb.X / m_factor;
                    }
                    else
                    {
                        m_factor = (float)m_bounds.Height / (m_max - m_min);
                        if (m_factor >= 1)
                        {
                            m_bVisible = false;
                            m_pos = 0;
                            return;
                        }

                        m_bVisible = true;

                        // Example: height 200 and range 0 to 1000 give factor 0.2 and a 40-pixel
                        // thumb; Pos = 900 puts the thumb at 180, the bound check pulls it back to
                        // 160, and m_pos becomes 800, so the largest reachable position is max
                        // minus the visible span.
                        m_rcThumb.Y = (m_factor) * (m_pos);
                        if (m_rcThumb.Y < 0)
                            m_rcThumb.Y = 0;
                        if (m_rcThumb.Y + m_rcThumb.Height > m_bounds.Height)
                            m_rcThumb.Y = m_bounds.Height - m_rcThumb.Height;
                        m_pos = m_rcThumb.Y / m_factor;
                    }
                }
            }
        }
        /// <summary>
        /// Stores the range and recomputes the factor and thumb size; m_pos is not clamped to the
        /// new range here, so assigning Pos afterwards is what applies the clamp.
        /// </summary>
        public void SetRange(float min, float max)
        {
            m_max = max;
            m_min = min;

            RefreshLayout();
        }
        public Color ThumbBorderColor
        {
            get;
            set;
        }
        public Color ThumbBackColor
        {
            get;
            set;
        }
        public Color ScrollBackColor
        {
            get;
            set;
        }
        public Color ScrollBorderColor
        {
            get;
            set;
        }
        /// <summary>
        /// Pos and RefreshLayout read this on every call, so it must be set before SetRange for the
        /// thumb to be sized along the right axis.
        /// </summary>
        public bool Horz
        {
            get;
            set;
        }
        /// <summary>
        /// Thumb length is the track length times m_factor, the visible fraction of the range; e.g.
        /// width 300 and range 600 give factor 0.5 and a 150-pixel thumb. The offset is placed from
        /// m_pos without clamping.
        /// </summary>
        protected override void RefreshLayout()
        {
            if ((m_max - m_min) == 0)
            {
                m_bVisible = false;
                return;
            }

            if (Horz)
            {
                m_factor = (float)m_bounds.Width / (m_max - m_min);
                if (m_factor >= 1)
                    m_bVisible = false;
                else
                    m_bVisible = true;
                m_rcThumb.X = (m_factor) * (m_pos);
                m_rcThumb.Width = m_bounds.Width * m_factor;
                m_rcThumb.Height = m_bounds.Height;
            }
            else
            {
                m_factor = (float)m_bounds.Height / (m_max - m_min);
                if (m_factor >= 1)
                    m_bVisible = false;
                else
                    m_bVisible = true;
                m_rcThumb.Y = (m_factor) * (m_pos);
                m_rcThumb.Height = m_bounds.Height * m_factor;
                m_rcThumb.Width = m_bounds.Width;
            }
        }
        /// <summary>
        /// The track background and border are drawn only while the cursor is over this bar; the
        /// thumb is drawn whenever the bar is visible.
        /// </summary>
        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            if (!this.m_bVisible)
                return;

            SolidBrush r1_brush1 = new SolidBrush(this.ThumbBackColor);
            Pen r1_pen1 = new Pen(this.ThumbBorderColor);

            Pen r2_pen1 = new Pen(this.ScrollBorderColor);
            SolidBrush r2_brush1 = new SolidBrush(this.ScrollBackColor);

            RectangleF rc = this.m_bounds;
            rc.X += left;
            rc.Y += top;

            if (cursor.OverControl == this)
            {
                g.FillRectangle(r2_brush1, rc.X, rc.Y, rc.Width, rc.Height);
                g.DrawRectangle(r2_pen1, rc.X, rc.Y, rc.Width, rc.Height);
            }

            RectangleF rcThumb = this.m_rcThumb;
            rcThumb.X += this.m_bounds.X + left;
            rcThumb.Y += this.m_bounds.Y + top;

            float r = 0;

            if (Horz)
            {
                // Shrinks the thumb by 4 pixels on each long side and uses half its thickness as
                // the corner radius, giving fully rounded ends.
                rcThumb.Inflate(0, -4);
                r = rcThumb.Height / 2;
            }
            else
            {
                rcThumb.Inflate(-4, 0);
                r = rcThumb.Width / 2;
            }
            System.Drawing.Drawing2D.GraphicsPath path = UBControl.GetRoundRect(rcThumb, r);
            g.FillPath(r1_brush1, path);
            g.DrawPath(r1_pen1, path);
            path.Dispose();
            r1_brush1.Dispose();
            r1_pen1.Dispose();
            r2_pen1.Dispose();
            r2_brush1.Dispose();
        }
        protected override bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            if (!m_bVisible || !m_bEnable)
                return false;
            if (Contains(px, py))
            {
                // m_rcThumb holds offsets relative to the bounds; the point is reduced by x and y
                // before the test.
                if (m_rcThumb.Contains(px - x, py - y))
                {
                    // A press on the thumb takes capture and stores the screen cursor position so
                    // _MouseMove can drag by deltas.
                    cursor.Capture = this;
                    Win32.GetCursorPos(out m_pt);
                    cursor.DownControl = this;
                }
                else
                {
                    // A press on the track outside the thumb only marks this bar as pressed; the
                    // page step happens on release.
                    cursor.DownControl = this;
                }
                return true;
            }
            return false;
        }
        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            if (!this.m_bVisible || !m_bEnable)
                return false;

            // Dragging reads the screen cursor directly, so px and py are not used while captured.
            if (cursor.Capture == this)
            {
                Win32.POINT pt;
                Win32.GetCursorPos(out pt);
                if (Horz)
                {
                    // Subtracting (old - new) adds the cursor's travel; e.g. last Y 300 and
                    // current Y 310 move the thumb down 10 pixels, which at factor 0.2 raises
                    // m_pos by 50.
                    m_rcThumb.X -= m_pt.X - pt.X;
                    if (m_rcThumb.X < 0)
                        m_rcThumb.X = 0;
                    if (m_rcThumb.X + m_rcThumb.Width > m_bounds.Width)
                        m_rcThumb.X = m_bounds.Width - m_rcThumb.Width;

                    m_pos = m_rcThumb.X / m_factor;
                }
                else
                {
                    m_rcThumb.Y -= m_pt.Y - pt.Y;
                    if (m_rcThumb.Y < 0)
                        m_rcThumb.Y = 0;
                    if (m_rcThumb.Y + m_rcThumb.Height > m_bounds.Height)
                        m_rcThumb.Y = m_bounds.Height - m_rcThumb.Height;

                    m_pos = m_rcThumb.Y / m_factor;

                }
                // Storing the new point makes each move apply only the travel since the previous
                // one.
                m_pt = pt;
                return true;
            }
            return false;
        }
        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            if (!this.m_bVisible || !m_bEnable)
                return false;

            // Any exception raised in this block is swallowed, and handling falls through to the
            // capture release below.
            try
            {
                // The page step runs only when cursor.Wnd is null or Win32.GetCapture reports a
                // handle other than that window's.
                if ((cursor.Wnd == null) || (Win32.GetCapture() != cursor.Wnd.Handle))
                {
                    if (cursor.DownControl == this)
                    {
                        if (Horz)
                        {
                            // A release before the thumb moves it back, and one after it moves it
                            // forward, by a tenth of the range in pixels; range 1000 at factor 0.2
                            // gives 100 units, 20 pixels. A release on the thumb itself moves
                            // nothing but still re-clamps and recomputes m_pos.
                            if (px - x < m_rcThumb.X)
                            {
                                m_rcThumb.X -= ((m_max - m_min) / 10) * m_factor;
                            }
                            else if (px - x > m_rcThumb.Right)
                            {
                                m_rcThumb.X += ((m_max - m_min) / 10) * m_factor;
                            }
                            if (m_rcThumb.X < 0)
                                m_rcThumb.X = 0;
                            if (m_rcThumb.X + m_rcThumb.Width > m_bounds.Width)
                                m_rcThumb.X = m_bounds.Width - m_rcThumb.Width;
                            m_pos = m_rcThumb.X / m_factor;
                        }
                        else
                        {
                            if (py - y < m_rcThumb.Y)
                            {
                                m_rcThumb.Y -= ((m_max - m_min) / 10) * m_factor;
                            }
                            else if (py - y > m_rcThumb.Bottom)
                            {
                                m_rcThumb.Y += ((m_max - m_min) / 10) * m_factor;
                            }
                            if (m_rcThumb.Y < 0)
                                m_rcThumb.Y = 0;
                            if (m_rcThumb.Y + m_rcThumb.Height > m_bounds.Height)
                                m_rcThumb.Y = m_bounds.Height - m_rcThumb.Height;
                            m_pos = m_rcThumb.Y / m_factor;
                        }

                        cursor.Capture = null;
                        cursor.DownControl = null;
                        return true;
                    }
                }
            }
            catch
            {
            }
            // Releases capture still held by this bar, such as after a drag, before deferring to
            // the base handler.
            if (cursor.Capture == this)
                cursor.Capture = null;
            return base._LButtonUp(px, py, cursor);
        }
    }
}
