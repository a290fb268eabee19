/*
 * Shows a list of hospital notices with a pop-up preview. While the pointer is over an item whose
 * OverBounds is set, the shared tip window takes that item's data and appears near it. The tip is
 * hidden when the pointer leaves, OverBounds is false, or KeepTop is set. An empty list draws an
 * icon and message centred together.
 */
using System;
using System.Drawing;

namespace ValdaLin.Control
{
    public class UBBoardCtrlHospital : UBBoardCtrl
    {
        /// <summary>
        /// One tip window per board, reused for every row.
        /// </summary>
        protected UBTipHospitalNotice m_toolWnd = new UBTipHospitalNotice();

        public UBBoardCtrlHospital()
        {
            // ItemHeight drives the scroll range in RefreshLayout; DrawItemHeight offsets the tip
            // window downward in OnOver.
            ItemHeight = 50;
            DrawItemHeight = 42;
        }

        protected override void OnOver(float pWidth, float pHeight, UBCursor cursor)
        {
            if (KeepTop)
            {
                m_toolWnd.Hide();
                return;
            }

            // Every entry in m_list must be a hospital notice item and m_overIndex a valid index,
            // or the cast and lookup throw.
            if (((UBBoardCtrlItemHospitalNotice)m_list[m_overIndex]).OverBounds)
            {
                m_toolWnd.data = ((UBBoardCtrlItemHospitalNotice)m_list[m_overIndex]).data;
                // The tip is placed 50 pixels right of and DrawItemHeight below the point m_toolX,
                // m_toolY.
                m_toolWnd.Show(m_toolX + 50, (int)(m_toolY + this.DrawItemHeight), cursor.Wnd);
                m_toolWnd.Refresh();
            }
            else
            {
                m_toolWnd.Hide();
            }
        }

        protected override void OnLeave(UBCursor cursor)
        {
            m_toolWnd.Hide();
        }

        public void HideToolWnd()
        {
            m_toolWnd.Hide();
        }

        protected override void RefreshLayout()
        {
            // The scrollbar reaches 12 pixels past the board at top and bottom, and the range adds
            // 24 to the content height to match. For example, 10 items give a range of 0 to 524.
            m_scrollbar.SetBounds(m_bounds.Width - m_scollBarWidth, -12, m_scollBarWidth, m_bounds.Height + 24);
            m_scrollbar.SetRange(0, m_list.Count * ItemHeight + 24);

            // With KeepTop, the current m_top is kept instead of following the scrollbar.
            if (KeepTop == false)
            {
                m_top = -m_scrollbar.Pos;
            }

            // Clamping to 0 stops the content sliding below the top. Writing Pos and reading it
            // back keeps m_top equal to the value the scrollbar ends up holding.
            if (m_top > 0) m_top = 0;

            m_scrollbar.Pos = -m_top;
            m_top = -m_scrollbar.Pos;
        }

        protected override void RenderNoData(Graphics g, RectangleF rc)
        {
            if (String.IsNullOrEmpty(NoDataString)) return;

            Font fntNoData = new Font("맑은 고딕", 9);
            SolidBrush shbNoData = new SolidBrush(Color.FromArgb(126, 126, 126));
            StringFormat sfCenter = new StringFormat();

            SizeF sz = g.MeasureString(this.NoDataString, fntNoData);

            Bitmap bmpMark = ValdaLin.Properties.Resources.NoNotice;

            // The icon, its 4-pixel gap and the text are measured together so the pair can be
            // centred as one unit.
            float sxSum = sz.Width + bmpMark.Width + 4;

            RectangleF rcIcon = rc;
            rcIcon.X = rc.X + rc.Width / 2 - sxSum / 2;
            rcIcon.Y = rc.Y + rc.Height / 2 - 8;
            rcIcon.Width = rcIcon.Height = 16;
            g.DrawImage(bmpMark, (int)rcIcon.X, (int)rcIcon.Y, (int)rcIcon.Width, (int)rcIcon.Height);

            RectangleF rcNoData1 = rc;
            rcNoData1.X = rcIcon.Right + 4;
            rcNoData1.Y = rcIcon.Y;
            rcNoData1.Width = sz.Width + 20;
            rcNoData1.Height = 16;
            g.DrawString(this.NoDataString, fntNoData, shbNoData, rcNoData1, sfCenter);

            shbNoData.Dispose();
            fntNoData.Dispose();
            sfCenter.Dispose();
        }
    }
}
