/*
 * A schedule panel with a month title between previous and next arrows, a plus button for a new
 * entry, a month calendar, and below it the selected day's entries. Child controls report to
 * Command by ID: 10 previous, 20 next, 30 new, 40 calendar, 50 list. Each path either moves m_date
 * and reloads through LoadData, or opens ScheduleDlg. m_date decides both the month loaded and the
 * day listed. Open gives the calendar and list their model and cursor before the first LoadData.
 */
namespace ValdaLin.View
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using ValdaLin.Control;

    /// <summary>
    /// 진료 일정: 위에 월 이동과 "+" (새 일정), 달력 (하루 점 3개까지, 휴일), 아래에 고른 날의 일정 (툴팁)
    /// </summary>
    public class UBVwScheduleBoard : UBControl
    {
        /// <summary>
        /// The selected day: its year and month choose the month loaded, and its day chooses the
        /// list.
        /// </summary>
        protected DateTime m_date = DateTime.Today;
        protected UBArrowButton m_btnPrev = new UBArrowButton();
        protected UBArrowButton m_btnNext = new UBArrowButton();
        protected UBPlusButton m_btnNew = new UBPlusButton();
        protected UBCalendarCtrlSchedule m_calendar = new UBCalendarCtrlSchedule();
        protected UBBoardCtrlSchedule m_scheduleBoard = new UBBoardCtrlSchedule();

        public UBVwScheduleBoard()
        {
            this.m_btnPrev.arrow = UBArrowButton.Arrow.Left;
            this.m_btnNext.arrow = UBArrowButton.Arrow.Right;
            this.m_btnNew.Icon = global::ValdaLin.Properties.Resources.NewArticle;
            this.m_scheduleBoard.ItemHeight = 24f;
            this.m_scheduleBoard.DrawItemHeight = 24f;
            this.m_scheduleBoard.NoDataString = "등록된 일정이 없습니다.";
        }

        public override void Create(int id, float px, float py, float pwidth, float pheight)
        {
            base.Create(id, px, py, pwidth, pheight);
            // These IDs are what Command switches on. The sizes are placeholders until
            // RefreshLayout.
            this.m_btnPrev.Create(10, 0f, 5f, 26f, 26f);
            this.m_btnNext.Create(20, 0f, 5f, 26f, 26f);
            this.m_btnNew.Create(30, 0f, 5f, 26f, 26f);
            this.m_calendar.Create(40, 0f, 0f, 100f, 100f);
            this.m_scheduleBoard.Create(50, 0f, 0f, 100f, 100f);
            base.AddControl(this.m_btnPrev);
            base.AddControl(this.m_btnNext);
            base.AddControl(this.m_btnNew);
            base.AddControl(this.m_calendar);
            base.AddControl(this.m_scheduleBoard);
            this.RefreshLayout();
        }

        protected override void RefreshLayout()
        {
            this.m_btnPrev.SetBounds(0f, 5f, 26f, 26f);
            // Next at 130 leaves 104 pixels after the 26-wide previous button for the title that
            // _Render draws.
            this.m_btnNext.SetBounds(130f, 5f, 26f, 26f);
            this.m_btnNew.SetBounds(this.m_bounds.Width - 26f, 5f, 26f, 26f);
            // The calendar covers y 44–230, and the list starts at 240, below the divider at
            // 38+194 = 232, ending 10 above the bottom.
            this.m_calendar.SetBounds(10f, 44f, this.m_bounds.Width - 20f, 186f);
            this.m_scheduleBoard.SetBounds(16f, 240f, this.m_bounds.Width - 19f, this.m_bounds.Height - 250f);
        }

        public override void Open(UBCursor cursor)
        {
            this.m_scheduleBoard.Cursor = cursor; // 툴팁은 Cursor.Wnd 위에 뜬다
            this.m_calendar.Model = cursor.Model.Schedule;
            this.LoadData(cursor);
        }

        /// <summary>
        /// 그 달의 일정을 읽어 달력과 고른 날 (m_date) 의 목록을 채운다
        /// </summary>
        protected void LoadData(UBCursor cursor)
        {
            // The month must be set before Load reads it.
            cursor.Model.Schedule.SetDate(this.m_date.Year, this.m_date.Month);
            cursor.Model.Schedule.Load();
            this.m_calendar.date = this.m_date;
            // The tooltip is hidden and the list emptied so no entry from the previous selection
            // remains.
            this.m_scheduleBoard.HideToolWnd();
            this.m_scheduleBoard.DeleteAll(false);
            foreach (var data in cursor.Model.Schedule.GetScheduleFromDay(this.m_date.Day))
            {
                // Each item carries the selected date along with its data.
                this.m_scheduleBoard.AddData(new UBBoardCtrlItemSchedule { data = data, Day = this.m_date });
            }
            this.m_scheduleBoard.Refresh();
        }

        public override void Command(int id, int cmd, UBCursor cursor)
        {
            switch (id)
            {
                case 10:
                case 20:
                    // Starting from day 1 keeps AddMonths from clamping. From 31 January, previous
                    // gives 1 December and next gives 1 February.
                    DateTime month = new DateTime(this.m_date.Year, this.m_date.Month, 1).AddMonths(id == 10 ? -1 : 1);
                    // Arriving at the current month selects today; any other month selects its
                    // first day.
                    this.m_date = (month.Year == DateTime.Today.Year && month.Month == DateTime.Today.Month) ? DateTime.Today : month;
                    this.LoadData(cursor);
                    break;
                case 30:
                    this.OpenDialog(cursor, null);
                    break;
                case 40:
                    // The calendar's day is taken in m_date's month. cmd 1 opens a new entry for
                    // it, and other values only reload.
                    this.m_date = new DateTime(this.m_date.Year, this.m_date.Month, this.m_calendar.SelectDay);
                    if (cmd == 1)
                        this.OpenDialog(cursor, null);
                    else
                        this.LoadData(cursor);
                    break;
                case 50:
                    // Selected is cast to the item type that LoadData adds.
                    this.OpenDialog(cursor, ((UBBoardCtrlItemSchedule)this.m_scheduleBoard.Selected).data);
                    break;
            }
            // Every command ends with a repaint of the host window.
            cursor.Wnd.Refresh();
        }

        /// <summary>
        /// 일정 쓰기 (data 가 null 이면 고른 날의 새 일정)
        /// </summary>
        protected void OpenDialog(UBCursor cursor, ValdaLin.Data.ScheduleData data)
        {
            this.m_scheduleBoard.HideToolWnd();
            // The date keeps the chosen day at the clock's current hour. For example, the 15th
            // chosen at 14:37 gives the 15th at 14:00.
            ScheduleDlg dlg = new ScheduleDlg {
                Date = this.m_date.Date.AddHours(DateTime.Now.Hour),
                Model = cursor.Model.Schedule,
                Data = data,
                CommonData = cursor.Model.Data
            };
            // Any result other than Cancel reloads the month so saved changes show in the calendar
            // and list.
            if (dlg.ShowDialog(cursor.Wnd) != DialogResult.Cancel)
            {
                this.LoadData(cursor);
            }
            // A form shown with ShowDialog is not disposed on close, so it is disposed here.
            dlg.Dispose();
        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Pen pen = new Pen(Color.FromArgb(0xcc, 0xd1, 0xd9));
            SolidBrush brush = new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff));
            SolidBrush brush2 = new SolidBrush(UBControl.textColor);
            Font font = new Font("맑은 고딕", 10f, FontStyle.Bold);
            StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
            RectangleF rect = this.m_bounds;
            rect.X += left;
            rect.Y += top;
            // The title box from 26 to 130 fills the gap between the arrows.
            g.DrawString(this.m_date.ToString("yyyy년 M월"), font, brush2, new RectangleF(rect.X + 26f, rect.Y + 5f, 104f, 26f), format);
            rect.Y += 38f;
            rect.Height -= 38f;
            GraphicsPath path = UBControl.GetRoundRect(rect, 6f);
            g.FillPath(brush, path);
            g.DrawPath(pen, path);
            // The divider 194 pixels below the panel top separates the calendar from the list.
            g.DrawLine(pen, rect.X + 10f, rect.Y + 194f, rect.Right - 10f, rect.Y + 194f);
            for (int i = 0; i < this.Childs.Count; i++)
            {
                // Children get this control's position added to the parent's offset, so their
                // bounds are relative to this control.
                this.Childs[i].Render(g, this.x + left, this.y + top, cursor);
            }
            path.Dispose();
            font.Dispose();
            format.Dispose();
            brush2.Dispose();
            pen.Dispose();
            brush.Dispose();
        }

        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            if (this.Contains(px, py))
            {
                // Any move inside sends wheel input to the list.
                cursor.MouseWheelControl = this.m_scheduleBoard;
            }
            return base._MouseMove(px, py, cursor);
        }
    }
}
