/*
 * Draws one schedule row for a given Day: a coloured dot, a bold time label and the title. The
 * label depends on how the schedule's start and end dates and times relate to Day, with dates
 * compared as yyyyMMdd strings.
 */
using System;
using System.Drawing;
using ValdaLin.Data;

namespace ValdaLin.Control
{
    public class UBBoardCtrlItemSchedule : UBBoardCtrlItem
    {
        public ScheduleData data
        {
            get; set;
        }

        /// <summary>
        /// Formats an hhmm string as hh:mm, padding a two-character hour with 00, so "09" becomes
        /// "09:00" and "1430" becomes "14:30". Input must reach four characters after that padding,
        /// or Substring throws.
        /// </summary>
        protected string GetScheduleTime(string tm)
        {
            if (tm.Length == 2)
            {
                tm = tm + "00";
            }

            return tm.Substring(0, 2) + ":" + tm.Substring(2, 2);
        }

        /// <summary>
        /// Day this row is drawn for; a multi-day schedule picks its label by comparing its dates
        /// with it.
        /// </summary>
        public DateTime Day { get; set; }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Font fontData = new Font("맑은 고딕", 9);
            Font fontTitle = new Font("맑은 고딕", 9, FontStyle.Bold);
            SolidBrush c = new SolidBrush(Color.FromArgb((int)(data.disColor | 0xFF000000)));
            SolidBrush fontColor = new SolidBrush(Color.FromArgb(0, 0, 0));

            RectangleF rc = m_bounds;
            SolidBrush mark = new SolidBrush(Color.FromArgb((int)(data.disColor | 0xFF000000)));
            RectangleF rcMark = rc;

            // Centres the 8-pixel dot vertically: half the row height minus half the dot.
            rcMark.Y = rc.Y + m_bounds.Height / 2 - 4;
            rcMark.Width = rcMark.Height = 8;
            g.FillEllipse(mark, rcMark.X, rcMark.Y, rcMark.Width, rcMark.Height);

            string strTime = "";
            // Appending 0000 guarantees at least four characters for the checks and Substring
            // calls below, and makes an empty time read as 0000.
            string strStartTime = data.startTime + "0000";
            string strEndTime = data.endTime + "0000";

            // When both times are 0000, no time was given, so the fixed all-day label is shown.
            if (strStartTime.Substring(0, 4) == "0000" && strEndTime.Substring(0, 4) == "0000")
            {
                strTime = "종일";
            }
            else
            {
                if (data.startDate == data.endDate)
                {
                    strTime = GetScheduleTime(strStartTime);
                }
                else
                {
                    // Dates in yyyyMMdd form compare as strings in calendar order. A day strictly
                    // inside a multi-day range gets the all-day label. The first day shows the
                    // start time followed by ▶, the last day shows ◀ followed by the end time, and
                    // any other case leaves the label empty.
                    if (data.startDate.CompareTo(Day.ToString("yyyyMMdd")) < 0 &&
                        data.endDate.CompareTo(Day.ToString("yyyyMMdd")) > 0)
                    {
                        strTime = "종일";
                    }
                    else
                    {
                        if (data.startDate.CompareTo(Day.ToString("yyyyMMdd")) == 0)
                        {
                            strTime = GetScheduleTime(strStartTime) + "▶";
                        }
                        else if (data.endDate.CompareTo(Day.ToString("yyyyMMdd")) == 0)
                        {
                            strTime = "◀" + GetScheduleTime(strEndTime);
                        }
                    }
                }
            }

            RectangleF rcTime = rc;
            rcTime.X += rcMark.Width + 6;
            rcTime.Width = 40;

            // The time column is at least 40 pixels wide and grows to fit a longer label. The
            // title takes the width left after the dot, the time column and 28 pixels of gaps; for
            // example, 200 − 8 − 40 − 28 = 124.
            SizeF sz = g.MeasureString(strTime, fontTitle);
            if (sz.Width < 40) rcTime.Width = 40;
            else rcTime.Width = sz.Width;

            RectangleF rcTitle = rc;
            rcTitle.X += rcTime.Width + 12;
            rcTitle.Width = m_bounds.Width - rcMark.Width - rcTime.Width - 28;

            System.Drawing.StringFormat sf = new StringFormat();
            sf.Trimming = StringTrimming.Character;
            sf.LineAlignment = StringAlignment.Center;
            g.DrawString(strTime, fontTitle, fontColor, rcTime, sf);
            g.DrawString(data.title, fontData, fontColor, rcTitle, sf);

            sf.Dispose();
            fontData.Dispose();
            fontTitle.Dispose();
            c.Dispose();
            fontColor.Dispose();
            mark.Dispose();
        }
    }
}
