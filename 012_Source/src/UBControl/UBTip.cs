/*
 * Two pop-up tip windows, built on UBToolWnd, draw one record each: a notice or a schedule entry.
 * Each has a fixed width and clips itself to a rounded-rectangle window region. CalcSize measures
 * the wrapped body text to set the height and rebuilds the region to match. Render fills the
 * background, draws the header text and the body, then outlines the rounded border. Both methods
 * read the data property directly, so data must be assigned before either runs.
 */
using System;
using System.Drawing;

namespace ValdaLin.Control
{
    /// <summary>
    /// Tip for a notice record: a width of 349, a coloured bold header line and a wrapped remark
    /// body below it.
    /// </summary>
    public class UBTipHospitalNotice : UBToolWnd
    {
        public UBTipHospitalNotice()
        {
            this.Width = 349;

            // The region is built one pixel wider and taller than the window because a GDI
            // rounded-rect region leaves out its right and bottom edges. The GDI handle is
            // released once the managed Region has been made from it.
            IntPtr rgn = Win32.CreateRoundRectRgn(0, 0, this.Width + 1, this.Height + 1, 2, 2);
            this.Region = System.Drawing.Region.FromHrgn(rgn);

            Win32.DeleteObject(rgn);
        }
        /// <summary>
        /// Releases the Region set up by the constructor or by CalcSize before the base window is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Region.Dispose();
            }
            base.Dispose(disposing);
        }
        public Data.AlromexNoticeData data
        {
            get;
            set;
        }
        protected override void Render(Graphics g)
        {
            Font f1 = new Font("맑은 고딕", 9f);
            Font f2 = new Font("맑은 고딕", 9f, FontStyle.Bold);
            // OR-ing in 0xff000000 forces the alpha byte to 255, so a stored RGB value such as
            // 0x00FF0000 becomes the opaque 0xFFFF0000. The result is cast to a signed int, which
            // is the form FromArgb takes.
            Color col = Color.FromArgb((int)(data.disColor | 0xff000000));
            Pen pen1 = new Pen(UBControl.windowBorderColor);
            SolidBrush brush1 = new SolidBrush(UBControl.windowBackColor);
            SolidBrush brush2 = new SolidBrush(col);
            SolidBrush brush22 = new SolidBrush(UBControl.textColor);
            SolidBrush brush3 = new SolidBrush(UBControl.textColor);
            RectangleF rc = new RectangleF(0, 0, this.Width, this.Height);

            System.Drawing.Drawing2D.GraphicsPath path = UBControl.GetRoundRect(rc, 2);
            g.FillPath(brush1, path);

            // Header line: inset 24 px on the left and right, 16 px from the top, one 16 px line
            // high.
            RectangleF rcuser = rc;
            rcuser.X += 24;
            rcuser.Y += 16;
            rcuser.Width -= 48;
            rcuser.Height = 16;

            RectangleF rcworker = rc;
            rcworker.X += 24;
            rcworker.Y += 40;
            rcworker.Width = 53;
            rcworker.Height = 16;

            // The remark box starts at y 40. Its height is the window height minus 56, which
            // leaves 40 px above and 16 px below. This matches the 56 that CalcSize adds to the
            // measured text height.
            RectangleF rcRemark = rc;
            rcRemark.X += 24;
            rcRemark.Y += 40;
            rcRemark.Width -= 48;
            rcRemark.Height -= 56;

            StringFormat sf1 = new StringFormat();
            sf1.Trimming = StringTrimming.Character;
            // The header reads "regDate / target / user". It is drawn bold in the record's own
            // colour, and Character trimming cuts off any overflow.
            string s = string.Format("{0} / {1} / {2}", data.regDate, data.target, data.user);
            g.DrawString(s, f2, brush2, rcuser, sf1);
            StringFormat sf2 = new StringFormat();
            // CRLF is turned into LF here and in CalcSize, so the drawn text wraps the same way as
            // the text that was measured.
            string sRemark = data.contents.Replace("\r\n", "\n");
            g.DrawString(sRemark, f1, brush3, rcRemark, sf2);

            // The border is drawn last so it sits on top of the filled background.
            g.DrawPath(pen1, path);
            sf2.Dispose();
            path.Dispose();
            f1.Dispose();
            f2.Dispose();
            pen1.Dispose();
            brush1.Dispose();
            brush2.Dispose();
            brush22.Dispose();
            brush3.Dispose();
            sf1.Dispose();
            path.Dispose();
        }
        /// <summary>
        /// Measures the remark with a screen Graphics, wrapping at the width minus the 48 px of
        /// side margins, and sets the height to 56 plus the measured height. For example, a
        /// measured height of 45.6 gives 56 + 45 = 101.
        /// </summary>
        protected override void CalcSize()
        {
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            Font f = new Font("맑은 고딕", 9f);
            string sRemark = data.contents.Replace("\r\n", "\n");
            SizeF sz = g.MeasureString(sRemark, f, Width - 48);

            this.Height = 56 + (int)sz.Height;

            // The previous region is disposed before it is replaced, because the window is resized
            // after construction.
            if (this.Region != null)
                this.Region.Dispose();

            IntPtr rgn = Win32.CreateRoundRectRgn(0, 0, this.Width + 1, this.Height + 1, 2, 2);
            this.Region = System.Drawing.Region.FromHrgn(rgn);
            Win32.DeleteObject(rgn);
            f.Dispose();
            g.Dispose();
        }
    }
    /// <summary>
    /// Tip for a schedule entry: a width of 311, five label/value rows and a wrapped content block.
    /// </summary>
    public class UBTipSchedule : UBToolWnd
    {
        public UBTipSchedule()
        {
            this.Width = 311;

            IntPtr rgn = Win32.CreateRoundRectRgn(0, 0, this.Width + 1, this.Height + 1, 2, 2);
            this.Region = System.Drawing.Region.FromHrgn(rgn);

            Win32.DeleteObject(rgn);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Region.Dispose();
            }
            base.Dispose(disposing);
        }
        public Data.ScheduleData data
        {
            get;
            set;
        }
        /// <summary>
        /// Formats a "yyyyMMdd" date with an "HHmm" time. A two-character time is padded with "00",
        /// so "09" gives 09:00. A time that cannot be parsed falls back to 00:00. Hours are clamped
        /// to 23 and minutes to 59, so "2570" gives 23:59. Only the exact time "000000" produces a
        /// date without a time. The date substrings are not inside the try, so a malformed date
        /// throws.
        /// </summary>
        protected string GetDateTimeFromStr(string date, string time)
        {
            if (time.Length == 2)
                time += "00";
            int year = Convert.ToInt32(date.Substring(0, 4));
            int month = Convert.ToInt32(date.Substring(4, 2));
            int day = Convert.ToInt32(date.Substring(6, 2));

            int hour, min;
            try
            {
                hour = Convert.ToInt32(time.Substring(0, 2));
                min = Convert.ToInt32(time.Substring(2, 2));
            }
            catch
            {
                hour = 0;
                min = 0;
            }
            if (hour > 23)
                hour = 23;
            if (min > 59)
                min = 59;
            DateTime dt = new DateTime(year, month, day, hour, min, 0);
            if (time == "000000")
                return dt.ToString("yyyy-MM-dd");
            return dt.ToString("yyyy-MM-dd HH:mm");

        }
        /// <summary>
        /// Returns only "HH:mm", used for the end time of an entry that starts and ends on the same
        /// day. Here hours above 23 become 0 instead of 23, and the time "000000" gives an empty
        /// string.
        /// </summary>
        protected string GetTimeFromStr(string date, string time)
        {
            int year = Convert.ToInt32(date.Substring(0, 4));
            int month = Convert.ToInt32(date.Substring(4, 2));
            int day = Convert.ToInt32(date.Substring(6, 2));

            int hour = 0, min = 0;
            try
            {
                hour = Convert.ToInt32(time.Substring(0, 2));
                min = Convert.ToInt32(time.Substring(2, 2));
            }
            catch
            {
                hour = 0;
                min = 0;
            }
            if (hour > 23)
                hour = 0;
            if (min > 59)
                min = 59;
            DateTime dt = new DateTime(year, month, day, hour, min, 0);
            if (time == "000000")
                return "";
            return dt.ToString("HH:mm");
        }

        protected override void Render(Graphics g)
        {
            Font f1 = new Font("맑은 고딕", 9f);
            Font f2 = new Font("맑은 고딕", 9f, FontStyle.Bold);
            SolidBrush brush1 = new SolidBrush(UBControl.windowBackColor);
            Pen pen1 = new Pen(UBControl.windowBorderColor);
            RectangleF rc = new RectangleF(0, 0, this.Width, this.Height);
            SolidBrush brush3 = new SolidBrush(UBControl.textColor);


            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            StringFormat sf2 = new StringFormat();

            g.FillRectangle(brush1, rc.X, rc.Y, rc.Width, rc.Height);
            // The label column is 46 px wide at x 24. The value column starts 8 px to its right,
            // at x 78, and is 311 - 70 - 28 = 213 px wide. Rows are 24 px high and 32 px apart.
            RectangleF r1 = rc;
            r1.X += 24;
            r1.Y += 16;
            r1.Width = 46;
            r1.Height = 24;

            RectangleF r2 = r1;

            r2.X = r1.Right + 8;
            r2.Width = rc.Width - r1.Right - 28;

            g.DrawString("제목", f2, brush3, r1, sf);
            g.DrawString(data.title, f1, brush3, r2, sf);
            r1.Y += 32;
            r2.Y += 32;

            g.DrawString("작성자", f2, brush3, r1, sf);
            g.DrawString(data.user + "(" + data.userID + ")", f1, brush3, r2, sf);
            r1.Y += 32;
            r2.Y += 32;

            g.DrawString("일시", f2, brush3, r1, sf);
            string sDateTime;
            // If start and end match exactly, one timestamp is shown. On the same day the range is
            // the full start followed by the end time only. Otherwise both ends are shown in full.
            if ((data.startDate == data.endDate) && (data.startTime == data.endTime))
            {
                sDateTime = GetDateTimeFromStr(data.startDate, data.startTime);
            }
            else
            {
                if (data.startDate == data.endDate)
                {
                    sDateTime = string.Format("{0} ~ {1}", GetDateTimeFromStr(data.startDate, data.startTime), GetTimeFromStr(data.endDate, data.endTime));
                }
                else
                {
                    sDateTime = string.Format("{0} ~ {1}", GetDateTimeFromStr(data.startDate, data.startTime), GetDateTimeFromStr(data.endDate, data.endTime));
                }
            }
            g.DrawString(sDateTime, f1, brush3, r2, sf);
            r1.Y += 32;
            r2.Y += 32;

            g.DrawString("공유", f2, brush3, r1, sf);
            g.DrawString(data.target, f1, brush3, r2, sf);
            r1.Y += 32;
            r2.Y += 32;

            // After five 32 px steps the content row starts at y 176. Its height reaches to 16 px
            // above the bottom of the window.
            r2.Height = this.Height - r2.Y - 16;
            // The label uses a default, top-aligned format so that it lines up with the first line
            // of the multi-line content.
            g.DrawString("내용", f2, brush3, r1, sf2);
            string sContent = data.content.Replace("\r\n", "\n");
            StringFormat sf1 = new StringFormat();
            g.DrawString(sContent, f1, brush3, r2, sf1);


            System.Drawing.Drawing2D.GraphicsPath path = UBControl.GetRoundRect(rc, 2);
            g.DrawPath(pen1, path);

            sf2.Dispose();
            f1.Dispose();
            f2.Dispose();
            brush1.Dispose();
            pen1.Dispose();
            brush3.Dispose();
            sf.Dispose();
            sf1.Dispose();
            path.Dispose();
        }
        /// <summary>
        /// Wraps at the width minus 50 px, then adds a fixed 168 px for the rows above the content.
        /// </summary>
        protected override void CalcSize()
        {
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            Font f = new Font("맑은 고딕", 9f);
            string sContent = data.content.Replace("\r\n", "\n");
            SizeF sz = g.MeasureString(sContent, f, Width - 50);

            this.Height = 168 + (int)sz.Height;

            IntPtr rgn = Win32.CreateRoundRectRgn(0, 0, this.Width + 1, this.Height + 1, 2, 2);
            this.Region = System.Drawing.Region.FromHrgn(rgn);
            Win32.DeleteObject(rgn);

            f.Dispose();
            g.Dispose();
        }
    }
}
