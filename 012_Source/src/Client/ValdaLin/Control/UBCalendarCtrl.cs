/*
 * Shows one month as a seven-column grid under a row of weekday headers and lets the user pick a
 * day with the mouse. Setting date recomputes the month's length, its first weekday column and its
 * week count, loading holidays when the year changes, and RefreshLayout then sizes the cells to
 * fill the bounds. Mouse handlers turn a point into a zero-based day index with the same
 * arithmetic, keep the pressed or hovered day in m_selectIndex and the committed day in
 * m_currentIndex, and notify the parent with code 0 for a click and 1 for a double click.
 * Subclasses draw per-day content through RenderDay.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;

namespace ValdaLin.Control
{
    public class UBCalendarCtrl : UBControl
    {
        protected DateTime m_calendarDate = new DateTime();
        protected DateTime m_date;
        protected int m_days;
        protected int m_startColumn;
        protected int m_weekCount;
        /// <summary>
        /// Zero-based day index under the press or pointer, or -1 when there is none.
        /// m_currentIndex is the day last confirmed by a release on the same cell.
        /// </summary>
        protected int m_selectIndex = 0;
        protected int m_currentIndex = 0;
        /// <summary>
        /// Year whose holidays are loaded. It starts at 0, which no DateTime year equals, so the
        /// first refresh loads holidays.
        /// </summary>
        protected int m_year = 0;
        /// <summary>
        /// A point 5 pixels inside the left edge and at the bottom of the outlined cell, updated
        /// while rendering.
        /// </summary>
        protected int m_toolX;
        protected int m_toolY;
        /// <summary>
        /// True while the pointer is over the top 14-pixel strip of a day cell, where the day
        /// number is drawn.
        /// </summary>
        protected bool m_bOverDay = false;

        protected float m_cellWidth = 30;
        protected float m_cellHeight = 30;
        protected float m_headerHeight = 30;
        /// <summary>
        /// One character per column, column 0 first. Column 0 is drawn in the Sunday colour,
        /// matching DayOfWeek.Sunday being 0.
        /// </summary>
        protected string m_weekName = "일월화수목금토";
        protected UBHoliday m_holiday = new UBHoliday();
        protected UBToolWnd m_toolWnd = new UBToolWnd();

        public DateTime date
        {
            get
            {
                return m_date;
            }
            set
            {
                m_date = value;
                RefreshCalendar();
            }
        }

        /// <summary>
        /// Day of month for m_selectIndex, so it is 0 when nothing is selected.
        /// </summary>
        public int SelectDay
        {
            get
            {
                return m_selectIndex + 1;
            }
        }

        /// <summary>
        /// Rebuilds the month metrics from m_date. For example, March 2024 starts on a Friday
        /// (column 5) and has 31 days, so 5 + 31 = 36 cells need 5 full weeks plus one partial
        /// week, giving 6 rows. Any exception is written to the trace and swallowed, which can
        /// leave the fields partly updated.
        /// </summary>
        protected void RefreshCalendar()
        {
            try
            {
                if (m_year != m_date.Year)
                {
                    m_holiday.LoadHoliday(m_date.Year);
                    m_year = m_date.Year;
                }

                m_calendarDate = new DateTime(m_date.Year, m_date.Month, 1);
                // Subtracting the first of the month from the first of the next month gives the
                // day count, leap years included.
                TimeSpan days = m_calendarDate.AddMonths(1) - m_calendarDate;
                m_days = days.Days;
                DayOfWeek startDayOfWeek = m_calendarDate.DayOfWeek;

                int weekDays = (int)startDayOfWeek + m_days;
                m_weekCount = weekDays / 7;
                if (weekDays % 7 > 0)
                {
                    m_weekCount++;
                }
                m_startColumn = (int)startDayOfWeek;
                RefreshLayout();
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}{2}{3}", DateTime.Now, e.Message, Environment.NewLine, e.StackTrace));
            }
        }

        /// <summary>
        /// Cells split the width by seven and the height under the header by the week count; for
        /// example, 210 × 210 bounds with a 30-pixel header and 6 weeks give 30 × 30 cells.
        /// </summary>
        protected override void RefreshLayout()
        {
            m_cellWidth = m_bounds.Width / 7;
            m_cellHeight = (m_bounds.Height - m_headerHeight) / m_weekCount;
        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Font fontWeek = new Font("맑은 고딕", 9, System.Drawing.FontStyle.Bold);
            Font fontDay = new Font("맑은 고딕", 9);
            SolidBrush fontColor = new SolidBrush(UBControl.textColor);
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;

            StringFormat sf2 = new StringFormat();
            sf2.Alignment = StringAlignment.Center;
            sf2.LineAlignment = StringAlignment.Far;

            RectangleF rcCalendar = m_bounds;
            rcCalendar.X += left;
            rcCalendar.Y += top;

            RectangleF rcWeek = rcCalendar;
            rcWeek.Width = m_cellWidth;
            rcWeek.Height = m_headerHeight;
            // Header row: one cell per weekday, with the Sunday and Saturday columns in their own
            // colours.
            for (int i = 0; i < 7; i++)
            {
                if (i == 0)
                {
                    fontColor.Color = UBControl.dayColorSunday;
                }
                else if (i == 6)
                {
                    fontColor.Color = UBControl.dayColorSaturday;
                }
                else
                {
                    fontColor.Color = UBControl.dayColorNormal;
                }
                g.DrawString(m_weekName.Substring(i, 1), fontDay, fontColor, rcWeek, sf);
                rcWeek.X += m_cellWidth;
            }

            RectangleF r = rcCalendar;
            // Each day cell is drawn 2 pixels smaller than the grid step, leaving a gap between
            // neighbours.
            r.Width = m_cellWidth - 2;
            r.Height = m_cellHeight - 2;
            int column = m_startColumn;

            SolidBrush brushSunday = new SolidBrush(UBControl.dayColorSunday);
            SolidBrush brushSaturday = new SolidBrush(UBControl.dayColorSaturday);
            SolidBrush brushNormal = new SolidBrush(UBControl.dayColorNormal);
            SolidBrush brushToday = new SolidBrush(UBControl.dayColorToday);
            SolidBrush brushBackToday = new SolidBrush(UBControl.dayBackColorToday);
            StringFormat sfDay = new StringFormat();
            sfDay.Alignment = StringAlignment.Center;
            DateTime today = DateTime.Today;
            DateTime calendar = m_date;

            for (int i = 0; i < m_days; i++)
            {
                // Index i sits at grid position column + i. With column 5, the third day (i = 2)
                // gives 7, which is column 0 of the second row.
                r.X = rcCalendar.X + ((column + i) % 7) * m_cellWidth;
                r.Y = rcCalendar.Y + ((column + i) / 7) * m_cellHeight + m_headerHeight;

                int iItemCount = 0;
                // At most one outline is drawn per cell, in this order of precedence: the pressed
                // selection, the hovered selection, then the committed day. Each case also records
                // m_toolX and m_toolY for that cell.
                if (cursor.DownControl == this && i == m_selectIndex)
                {
                    m_toolX = (int)r.X + 5;
                    m_toolY = (int)r.Bottom;
                    Pen pen = new Pen(UBControl.daySelectBorder);
                    GraphicsPath path = GetRoundRect(r, 2);
                    g.DrawPath(pen, path);
                    path.Dispose();
                    pen.Dispose();
                }
                else if (cursor.OverControl == this && i == m_selectIndex)
                {
                    m_toolX = (int)r.X + 5;
                    m_toolY = (int)r.Bottom;
                    Pen pen = new Pen(Color.FromArgb(161, 176, 241));
                    GraphicsPath path = GetRoundRect(r, 2);
                    g.DrawPath(pen, path);
                    path.Dispose();
                    pen.Dispose();
                }
                else if (i == m_currentIndex)
                {
                    m_toolX = (int)r.X + 5;
                    m_toolY = (int)r.Bottom;
                    Pen pen = new Pen(UBControl.daySelectBorder);
                    GraphicsPath path = GetRoundRect(r, 2);
                    g.DrawPath(pen, path);
                    path.Dispose();
                    pen.Dispose();
                }

                // Today is marked by a filled 20-pixel circle behind its number, shown only when
                // m_date's year and month match today's.
                if (today.Year == calendar.Year && today.Month == calendar.Month && today.Day == i + 1)
                {
                    RectangleF rcDay = r;
                    rcDay.X = r.X + r.Width / 2 - 10;
                    rcDay.Y = r.Y - 2;
                    rcDay.Width = 20;
                    rcDay.Height = 20;
                    g.FillEllipse(brushBackToday, rcDay);
                    g.DrawString(string.Format("{0}", i + 1), fontDay, brushToday, r, sfDay);
                }
                else
                {
                    SolidBrush br;
                    // The Sunday column, or a holiday on any other day, uses the Sunday brush; a
                    // non-holiday Saturday gets its own colour. Holidays are looked up by month
                    // and day within the loaded year.
                    if ((column + i) % 7 == 0)
                    {
                        br = brushSunday;
                    }
                    else if ((column + i) % 7 == 6)
                    {
                        if (m_holiday.IsHoliday(calendar.Month, i + 1))
                        {
                            br = brushSunday;
                        }
                        else
                        {
                            br = brushSaturday;
                        }
                    }
                    else if (m_holiday.IsHoliday(calendar.Month, i + 1))
                    {
                        br = brushSunday;
                    }
                    else
                    {
                        br = brushNormal;
                    }

                    g.DrawString(string.Format("{0}", i + 1), fontDay, br, r, sfDay);
                }

                if (iItemCount == 0)
                {
                    // RenderDay receives the cell area below the 19-pixel strip used by the day
                    // number.
                    RectangleF rcDay = r;
                    rcDay.Y += 19;
                    rcDay.Height -= 19;
                    RenderDay(g, i + 1, rcDay);
                }
            }

            brushSunday.Dispose();
            brushSaturday.Dispose();
            brushNormal.Dispose();
            brushToday.Dispose();
            brushBackToday.Dispose();
            fontDay.Dispose();
            fontWeek.Dispose();
            fontColor.Dispose();
            sf.Dispose();
            sf2.Dispose();
        }

        /// <summary>
        /// Hook for subclasses; the base class draws nothing per day.
        /// </summary>
        protected virtual void RenderDay(Graphics g, int day, System.Drawing.RectangleF rcDay)
        {

        }

        protected override bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            if (m_bVisible == true && m_bEnable == true && Contains(px, py) == true)
            {
                // Pressing clears the committed day until a release confirms one.
                m_currentIndex = (-1);
                cursor.DownControl = this;
                // Hit test shared by all mouse handlers: offsets from the grid origin, truncated
                // cell coordinates, then x + 7y − m_startColumn. With 30-pixel cells and
                // m_startColumn 5, a point at left 15, top 40 lands in x 0, y 1, giving index 2,
                // the 3rd. A point in the header selects -1.
                float top = py - m_headerHeight - m_bounds.Y;
                float left = px - m_bounds.X;
                if (top < 0)
                {
                    m_selectIndex = -1;
                    cursor.Wnd.Refresh();
                    return true;
                }

                int x = (int)(left / m_cellWidth);
                int y = (int)(top / m_cellHeight);
                int index = x + y * 7 - m_startColumn;

                // Cells before the 1st or after the last day map outside 0..m_days−1 and select
                // nothing.
                if (index >= 0 && index < m_days)
                {
                    m_selectIndex = index;
                }
                else
                {
                    m_selectIndex = (-1);
                }
                cursor.Wnd.Refresh();
                return true;
            }
            return false;
        }

        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            if (m_bVisible == true && m_bEnable == true && Contains(px, py) == true && cursor.DownControl == this)
            {
                float top = py - m_headerHeight - m_bounds.Y;
                float left = px - m_bounds.X;
                // Releasing over the header ends the press without committing.
                if (top < 0)
                {
                    cursor.DownControl = null;
                    return true;
                }
                int x = (int)(left / m_cellWidth);
                int y = (int)(top / m_cellHeight);
                int index = x + y * 7 - m_startColumn;

                // The click commits only if the release lands on the day held in m_selectIndex,
                // which the press and later moves keep current. Code 0 tells the parent.
                if (index >= 0 && index < m_days && m_selectIndex == index && m_selectIndex != -1)
                {
                    m_currentIndex = m_selectIndex;
                    if (Parent != null)
                    {
                        Parent.Command(ID, 0, cursor);
                    }
                }
                cursor.DownControl = null;
                return true;
            }
            return false;
        }

        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            // Reset on every move so it reflects only the latest pointer position.
            m_bOverDay = false;
            if (m_bVisible == true && m_bEnable == true && Contains(px, py) == true)
            {
                cursor.OverControl = this;

                float top = py - m_headerHeight - m_bounds.Y;
                float left = px - m_bounds.X;
                if (top < 0)
                {
                    m_selectIndex = -1;
                    cursor.Wnd.Refresh();
                    return true;
                }
                int x = (int)(left / m_cellWidth);
                int y = (int)(top / m_cellHeight);
                int index = x + y * 7 - m_startColumn;

                if (index >= 0 && index < m_days)
                {
                    m_selectIndex = index;
                }
                else
                {
                    m_selectIndex = -1;
                }


                // Builds the top 14-pixel strip of the hovered cell to tell whether the pointer is
                // over the day number.
                if (m_selectIndex == index && m_selectIndex != -1)
                {
                    RectangleF rc = new RectangleF(m_bounds.X+x*m_cellWidth, m_bounds.Y + y * m_cellHeight + m_headerHeight,
                        m_cellWidth, 14);
                    if(rc.Contains(px,py) == true )
                    {
                        m_bOverDay = true;
                    }
                }
                cursor.Wnd.Refresh();
                return true;
            }
            // Leaving the control hides the tool window and returns false.
            m_toolWnd.Hide();
            return false;
        }

        protected override bool _LButtonDblClk(float px, float py, UBCursor cursor)
        {
            if (m_bVisible == true && m_bEnable == true && Contains(px, py) == true)
            {
                float top = py - m_headerHeight - m_bounds.Y;
                float left = px - m_bounds.X;
                if (top < 0)
                {
                    return true;
                }
                int x = (int)(left / m_cellWidth);
                int y = (int)(top / m_cellHeight);
                int index = x + y * 7 - m_startColumn;

                // A double click on the selected day sends code 1, distinct from the single-click
                // code 0.
                if (index >= 0 && index < m_days && m_selectIndex == index && m_selectIndex != -1)
                {
                    if (Parent != null)
                    {
                        Parent.Command(ID, 1, cursor);
                    }
                }
                return true;
            }
            return false;
        }
    }
}
