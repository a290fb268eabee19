/*
 * Shows a vertically scrolling list of UBBoardCtrlItem rows, with a scrollbar strip at the right
 * edge and press and hover highlights. m_top is the scroll offset, which is zero or negative. It
 * is kept in step with the scrollbar's Pos by writing Pos and then reading it back. Rows are
 * placed ItemHeight apart starting at m_top, and each is drawn DrawItemHeight tall. Mouse handlers
 * offer each event to the scrollbar first, then turn the y coordinate into a row index. A press
 * and a release on the same row set Selected and send Command to Parent. Adding or removing items
 * does not recompute the scrollbar range; that happens only in RefreshLayout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ValdaLin.Control
{
    public class UBBoardCtrl : UBControl
    {
        /// <summary>
        /// Scroll offset in pixels added to every row's y position. RefreshLayout clamps it to zero
        /// or below.
        /// </summary>
        protected float        m_top        = 0;
        /// <summary>
        /// Position of the last highlighted row, recorded during rendering. _MouseMove calls OnOver
        /// only when both values are nonzero.
        /// </summary>
        protected int          m_toolX      = 0;
        protected int          m_toolY      = 0;
        protected List<UBBoardCtrlItem> m_list = new List<UBBoardCtrlItem>();
        protected UBScrollBar  m_scrollbar  = new UBScrollBar();
        protected float        m_scollBarWidth = 12;
        /// <summary>
        /// Row indexes under the press and under the hover. A value of -1 means no row.
        /// </summary>
        protected int          m_downIndex  = -1;
        protected int          m_overIndex  = -1;

		public UBBoardCtrl()
        {
            ItemHeight = 16;
            DrawItemHeight = 16;
            KeepTop = false;
        }

        public ExpressModel data { get; set; }
        public string NoDataString { get; set; }
        public float ItemHeight    { get; set; }
        public float DrawItemHeight { get; set; }
        public UBBoardCtrlItem Selected   { get; set; }

        /// <summary>
        /// The clip is widened by 2 on each side so the highlight, which is also inflated by 2, is
        /// not cut off at the edges.
        /// </summary>
        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            RectangleF rcBounds = m_bounds;
            rcBounds.X += left;
            rcBounds.Y += top;

            Region oldClip = g.Clip;
            RectangleF rcClip = rcBounds;
            rcClip.Inflate(2, 0);
            g.SetClip(rcClip);

            if (m_list.Count == 0)
            {
                RenderNoData(g, rcBounds);
            }
            else
            {
                for (int i = 0; i < m_list.Count; i++)
                {
                    RectangleF rcItem = m_list[i].Bounds;
                    rcItem.X = rcBounds.X;
                    // Row i sits at the top plus m_top plus ItemHeight times i. For example, with
                    // ItemHeight 16 and m_top -40, row 3 starts 8 pixels below the top.
                    rcItem.Y = rcBounds.Y + m_top + ItemHeight * i;
                    rcItem.Width = rcBounds.Width - 4;
                    rcItem.Height = DrawItemHeight;
                    if (m_scrollbar.Visible) rcItem.Width -= m_scollBarWidth;

                    // Rows that are wholly scrolled out of view are skipped entirely, so they are
                    // neither drawn nor given new bounds.
                    RectangleF rcInter = RectangleF.Intersect(rcItem, rcBounds);
                    if (rcInter.IsEmpty == false)
                    {
                        // The press highlight takes priority. The hover highlight is drawn only
                        // when this row is not the pressed row.
                        if (cursor.DownControl == this && i == m_downIndex)
                        {
                            SolidBrush shbItemBack = new SolidBrush(Color.FromArgb(239, 242, 248));
                            RectangleF rc = rcItem;
                            rc.Inflate(2, 0);
                            GraphicsPath path = GetRoundRect(rc, 3);
                            g.FillPath(shbItemBack, path);

                            m_toolX = (int)rcItem.X;
                            m_toolY = (int)rcItem.Y;

                            shbItemBack.Dispose();
                            path.Dispose();

                        }
                        else if (cursor.OverControl == this && i == m_overIndex)
                        {
                            SolidBrush shbItemBack = new SolidBrush(Color.FromArgb(239, 242, 248));
                            RectangleF rc = rcItem;
                            rc.Inflate(2, 0);
                            GraphicsPath path = GetRoundRect(rc, 3);
                            g.FillPath(shbItemBack, path);

                            m_toolX = (int)rcItem.X;
                            m_toolY = (int)rcItem.Y;

                            shbItemBack.Dispose();
                            path.Dispose();
                        }

                        // Each visible row gets its absolute drawing rectangle, then renders with
                        // an offset that includes the scroll position and its row position.
                        m_list[i].SetBounds(rcItem.X, rcItem.Y, rcItem.Width, rcItem.Height);
                        m_list[i].Render(g, left, top + m_top + i * ItemHeight, cursor);
                    }
                }
            }

            // The original clip is restored before the scrollbar is drawn, so the scrollbar is not
            // limited by the content clip. Its bounds are relative to the control, which is why x
            // and y are added.
            g.Clip = oldClip;

            m_scrollbar.Render(g, left + x, top + y, cursor);

            oldClip.Dispose();
        }

        /// <summary>
        /// Does nothing when NoDataString is null or empty. Otherwise it draws the text in a
        /// 20-pixel band starting 20 pixels below the top, centred vertically and left-aligned.
        /// </summary>
        protected virtual void RenderNoData(Graphics g, RectangleF rc)
        {
            if (String.IsNullOrEmpty(NoDataString)) return;

            Font fntNoData = new Font("맑은 고딕", 9);
            SolidBrush shbNoData = new SolidBrush(Color.FromArgb(200, 200, 200));
            StringFormat sfCenter = new StringFormat();
            sfCenter.LineAlignment = StringAlignment.Center;
            rc.Y += 20;
            rc.Height -= 20;
            RectangleF rcNoData1 = rc;
            rcNoData1.Height = 20;
            g.DrawString(NoDataString, fntNoData, shbNoData, rcNoData1, sfCenter);

            fntNoData.Dispose();
            shbNoData.Dispose();
            sfCenter.Dispose();
        }

        public bool KeepTop { get; set; }

        /// <summary>
        /// Puts the scrollbar at the right edge and sets its range to the full content height,
        /// which is the item count times ItemHeight. When KeepTop is true, the current m_top is
        /// kept; otherwise it is taken from the scrollbar. m_top is then capped at zero, pushed
        /// into the scrollbar and read back, so both end up holding the same position.
        /// </summary>
        protected override void RefreshLayout()
        {
            m_scrollbar.SetBounds(m_bounds.Width - m_scollBarWidth, 0, m_scollBarWidth, m_bounds.Height);
            m_scrollbar.SetRange(0, m_list.Count * ItemHeight);

            if (KeepTop == false)
            {
                m_top = -m_scrollbar.Pos;
            }

            if (m_top > 0) m_top = 0;

            m_scrollbar.Pos = -m_top;
            m_top = -m_scrollbar.Pos;
        }

        /// <summary>
        /// The scrollbar gets the event first, in control-relative coordinates. A press anywhere
        /// inside the control clears Selected, even a press on the scrollbar strip, which returns
        /// without recording a row.
        /// </summary>
        protected override bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            if (m_scrollbar.LButtonDown(px - x, py - y, cursor)) return true;

            if (Contains(px, py))
            {
                this.Selected = null;

                if (m_scrollbar.Visible && px > m_bounds.X + m_bounds.Width - m_scollBarWidth) return false;

                cursor.DownControl = this;
                // Converts y to a row index. For example, 50 pixels below the top with m_top at
                // -16 and ItemHeight 16 gives (50 + 16) / 16, which is row 4.
                int i = (int)((py - m_top - m_bounds.Y) / ItemHeight);
                if (i >= 0 && i < m_list.Count)
                {
                    m_downIndex = i;
                }
                else
                {
                    m_downIndex = -1;
                }
            }

            return false;
        }
        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            // While the scrollbar is being dragged, the list follows its position and any hover
            // state is dropped through OnLeave.
            if (m_scrollbar.MouseMove(px - x, py - y, cursor))
            {
                m_top = -m_scrollbar.Pos;
                OnLeave(cursor);
                cursor.Wnd.Refresh();
                return true;
            }

            // The hover index is cleared on every move and set again only when the pointer is over
            // an actual row.
            m_overIndex = -1;

            if (Contains(px, py))
            {
                if (m_scrollbar.Visible && px > m_bounds.X + m_bounds.Width - m_scollBarWidth) return false;

                cursor.OverControl = this;
                int i = (int)((py - m_top - m_bounds.Y) / ItemHeight);
                if (i >= 0 && i < m_list.Count)
                {
                    m_overIndex = i;
                    Refresh();
                    cursor.Wnd.Refresh();

                    if (m_toolX != 0 && m_toolY != 0)
                    {
                        // Passes the row width, minus the scrollbar when it is visible, and
                        // ItemHeight to the subclass hook.
                        OnOver(m_bounds.Width - (m_scrollbar.Visible ? m_scollBarWidth : 0), ItemHeight, cursor);
                    }
                }
                else
                {
                    OnLeave(cursor);
                }
            }
            else
            {
                OnLeave(cursor);
            }

            return false;
        }

        /// <summary>
        /// Hooks for subclasses, called when the pointer is over a row and when it leaves. Both are
        /// empty here.
        /// </summary>
        protected virtual void OnOver(float pWidth, float pHeight, UBCursor cursor) { }
        protected virtual void OnLeave(UBCursor cursor) { }
        
        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            if (m_scrollbar.LButtonUp(px - x, py - y, cursor))
            {
                m_top = -m_scrollbar.Pos;
                cursor.Wnd.Refresh();
                return true;
            }

            if (Contains(px, py))
            {
                if (m_scrollbar.Visible && px > m_bounds.X + m_bounds.Width - m_scollBarWidth) return false;

                int index = (int)((py - m_top - m_bounds.Y) / ItemHeight);
                // A click counts only when it is released on the same row it was pressed on. It
                // then sets Selected and notifies Parent with this control's ID.
                if (index == m_downIndex && m_downIndex != -1)
                {
                    this.Selected = m_list[m_downIndex];
                    if (Parent != null)
                    {
                        this.Parent.Command(this.ID, 0, cursor);
                    }
                }

                cursor.Wnd.Refresh();
            }

            return false;
        }

		/// <summary>
		/// Links the item back to this board. The scrollbar range is not updated until
		/// RefreshLayout runs.
		/// </summary>
		public void AddData(UBBoardCtrlItem pItem)
        {
            pItem.ParentBoard = this;
            m_list.Add(pItem);
		}

        public void DeleteData(UBBoardCtrlItem pItem)
        {
            m_list.Remove(pItem);
        }

        /// <summary>
        /// Empties the list. The layout and scrollbar are recomputed only when bRefresh is true.
        /// </summary>
        public void DeleteAll(bool bRefresh)
        {
            m_list.Clear();
            if (bRefresh)
            {
                this.RefreshLayout();
            }
        }

        public void Refresh()
        {
            this.RefreshLayout();
        }

        /// <summary>
        /// Acts only when the cursor names this control as the wheel target. The delta is added
        /// straight to m_top and then passed through the scrollbar, which has the final say on the
        /// position.
        /// </summary>
        public override void MouseWheel(int delta, UBCursor cursor)
        {
            if (cursor.MouseWheelControl == this)
            {
                this.m_top += delta;
                m_scrollbar.Pos = -m_top;
                m_top = -m_scrollbar.Pos; 
            }
        }
    }
}
