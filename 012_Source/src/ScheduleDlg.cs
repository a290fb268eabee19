/*
 * A modal WinForms dialog for creating, editing or deleting one schedule entry, with its own
 * caption bar, border and painted buttons. Before showing it, the caller sets Date, Model,
 * CommonData and, to edit, Data; the Shown handler reads them to fill the group list and the
 * fields. The Save and Delete buttons are UBControl objects, not child windows, so the form's
 * mouse handlers, the non-client hit test and Paint all walk m_controls and share m_cursor. Save
 * checks the fields and turns them into yyyyMMdd dates and HHmmss time strings before calling
 * Model, and setting DialogResult closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using ValdaLin.Control;
using ValdaLin.Data;

namespace ValdaLin
{
    public class ScheduleDlg : Form
    {
        /// <summary>
        /// In new-entry mode, sets the dates and the default start hour. Its hour plus one gives
        /// the default end hour.
        /// </summary>
        public DateTime Date { get; set; }
        public AlromexScheduleModel Model { get; set; }
        /// <summary>
        /// The entry being edited. When it is null the dialog creates a new entry: Shown adds no
        /// Delete button and Save calls InsertNewData instead of UpdateData.
        /// </summary>
        public ScheduleData Data { get; set; }
        public ExpressData CommonData { get; set; }
        private IContainer components;
        /// <summary>
        /// Painted buttons, in add order. That order is the order for rendering, hit testing and
        /// click dispatch.
        /// </summary>
        protected List<UBControl> m_controls = new List<UBControl>();
        /// <summary>
        /// Shared hover and pressed state. AddControl gives every control this same object, so one
        /// control's press or hover is seen by all.
        /// </summary>
        protected UBCursor m_cursor = new UBCursor();
        protected UBSysButton m_btnClose = new UBSysButton();
        protected UBButton m_btnSave = new UBButton();
        protected UBButton m_btnDelete = new UBButton();
        private UBBorderTextBox txtTitle;
        private DateTimePicker dtStartDate;
        private DateTimePicker dtEndDate;
        private CheckBox chkAllDay;
        private UBComboBox cmbTarget;
        private UBBorderTextBox txtContent;
        private UBColorChooser optColor;
        private ComboBox dtStartTime;
        private ComboBox dtEndTime;

        /// <summary>
        /// The button IDs come later, in Shown through Create: 6 for Save, 7 for Delete, 2 for
        /// Close. ScheduleDlg_MouseUp dispatches on these IDs.
        /// </summary>
        public ScheduleDlg()
        {
            this.m_btnClose.buttonType = UBSysButton.UBSysButtonType.Close;
            this.m_cursor.Wnd = this;
            this.m_btnSave.Caption = "저장";
            this.m_btnDelete.Caption = "삭제";
            this.m_btnSave.BackColor = UBControl.controlActiveBackColor;
            this.m_btnSave.TextColor = Color.FromArgb(255, 255, 255);
            this.m_btnSave.BorderColor = UBControl.controlActiveBorderColor;

            // Runs before the size lines below, so Width 434 and Height 559 (518 + 41) replace the
            // designer's ClientSize of 434 by 566. With no border, Width is the client width.
            this.InitializeComponent();
            this.txtTitle.EmptyString = "제목을 입력하세요";
            this.txtContent.EmptyString = "내용을 입력하세요";
            this.Width = 434;
            this.Height = 518 + 41;
            this.Data = null;
        }

        /// <summary>
        /// Builds a DateTime from a yyyyMMdd date and an HHmm... time string. A bad time falls back
        /// to 00:00 and out-of-range parts are clamped: "2561" gives 23:59. A bad date is not
        /// caught and throws.
        /// </summary>
        protected DateTime GetDateTimeFromString(string date, string time)
        {
            int y = Convert.ToInt32(date.Substring(0, 4));
            int m = Convert.ToInt32(date.Substring(4, 2));
            int d = Convert.ToInt32(date.Substring(6, 2));

            int hh, mm;
            try
            {
                hh = Convert.ToInt32(time.Substring(0, 2));
                mm = Convert.ToInt32(time.Substring(2, 2));
            }
            catch
            {
                hh = 0;
                mm = 0;
            }

            if (hh > 23) hh = 23;
            if (mm > 59) mm = 59;

            return new DateTime(y, m, d, hh, mm, 0);
        }

        /// <summary>
        /// Runs once when the dialog first appears, so all properties must be set before
        /// ShowDialog.
        /// </summary>
        private void ScheduleDlg_Shown(object sender, EventArgs e)
        {
            // Item 0 is the shared-to-all target with group ID 0. Further groups are added only
            // for the user's own group, or for every group when pinfoadmin is "1".
            this.cmbTarget.Items.Add(new groupObject("전체", 0));
            for (int i = 0; i < CommonData.GroupInfoes.Count; ++i)
            {
                if (CommonData.GroupID == CommonData.GroupInfoes[i].groupID || CommonData.User.pinfoadmin == "1")
                {
                    this.cmbTarget.Items.Add(new groupObject(CommonData.GroupInfoes[i].groupName, CommonData.GroupInfoes[i].groupID));
                }
            }
            this.cmbTarget.SelectedIndex = 0;

            if (this.Data != null)
            {
                this.txtTitle.Text = this.Data.title;
                bool haveStartMms = false;
                // Characters 2 and 3 of the stored time are the minutes. A time with nonzero
                // minutes, for example "0930", shows as "9:30", and a whole hour shows as "9", the
                // same form as the hour items in the list.
                if (this.Data.startTime.Substring(2, 2) != "00") haveStartMms = true;
                var startTime = GetDateTimeFromString(this.Data.startDate, this.Data.startTime);
                this.dtStartDate.Value = startTime;
                if (haveStartMms)
                {
                    this.dtStartTime.SelectedText = string.Format("{0}:{1:00}", startTime.Hour, startTime.Minute);
                }
                else
                {
                    this.dtStartTime.SelectedText = string.Format("{0}", startTime.Hour);
                }

                bool haveEndMms = false;
                if (this.Data.endTime.Substring(2, 2) != "00") haveEndMms = true;
                var endTime = GetDateTimeFromString(this.Data.endDate, this.Data.endTime);
                this.dtEndDate.Value = endTime;
                if (haveEndMms)
                {
                    this.dtEndTime.SelectedText = string.Format("{0}:{1:00}", endTime.Hour, endTime.Minute);
                }
                else
                {
                    this.dtEndTime.SelectedText = string.Format("{0}", endTime.Hour);
                }

                // Save writes "000000" for both times of an all-day entry, so an end time of 00:00
                // is read back as all-day and the time boxes are locked.
                if (endTime.Hour == 0 && endTime.Minute == 0)
                {
                    this.chkAllDay.Checked = true;
                    this.dtEndTime.Enabled = false;
                    this.dtStartTime.Enabled = false;
                }

                // Selects the item whose groupID matches the entry. If none matches, the selection
                // stays on item 0.
                for (int i = 0; i < this.cmbTarget.Items.Count; ++i)
                {
                    if (((groupObject)this.cmbTarget.Items[i]).groupID == this.Data.groupId)
                    {
                        this.cmbTarget.SelectedIndex = i;
                        break;
                    }
                }

                // ORing in 0xFF000000 forces the alpha byte to opaque before the cast to int, so a
                // stored value without alpha still gives a visible color.
                this.optColor.SelectedColor = Color.FromArgb((int)(this.Data.disColor | 0xFF000000L));
                this.txtContent.Text = this.Data.content;
                // Edit mode places Save at x 143 and Delete at x 221. New mode below places Save
                // alone at x 182.
                this.m_btnSave.Create(6, 143.0f, 509f, 70f, 30f);
                this.m_btnDelete.Create(7, 221.0f, 509f, 70f, 30f);
                this.AddControl(this.m_btnSave);
                this.AddControl(this.m_btnDelete);
            }
            else
            {
                this.optColor.SelectedColor = Color.FromArgb(126, 126, 126);
                this.dtStartDate.Value = Date;
                this.dtEndDate.Value = Date;
                this.dtStartTime.SelectedText = string.Format("{0}", Date.Hour);
                // The end hour is one past the start. At 23 it stays 23, because the hour list
                // stops at 23, so start and end are equal.
                if (Date.Hour == 23)
                {
                    this.dtEndTime.SelectedText = string.Format("{0}", Date.Hour);
                }
                else
                {
                    this.dtEndTime.SelectedText = string.Format("{0}", Date.Hour + 1);
                }
                this.m_btnSave.Create(6, 182.0f, 509f, 70f, 30f);
                this.AddControl(this.m_btnSave);
            }

            // The close button fills the top-right 28×28 square of the 28-pixel caption that
            // DrawCaption paints.
            this.m_btnClose.Create(2, this.Width - 28, .0f, 28f, 28f);
            this.AddControl(this.m_btnClose);
        }

        private void chkAllDay_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkAllDay.Checked)
            {
                this.dtEndTime.Enabled = false;
                this.dtStartTime.Enabled = false;
            }
            else
            {
                this.dtEndTime.Enabled = true;
                this.dtStartTime.Enabled = true;
            }
        }

        /// <summary>
        /// Turns "H:mm..." or "HH:mm..." text into six digits, HHmmss. Input from Save arrives
        /// already padded with "0000": "9:30" becomes "9:300000", the colon at index 1 adds a
        /// leading "0" to give "09:300000", removing the colon gives "09300000", and cutting to 6
        /// gives "093000". Text with no colon, such as "090000", is returned unchanged.
        /// </summary>
        protected string ParseTime(string v)
        {
            int i = v.IndexOf(":");
            if (i == -1) return v;
            switch (i)
            {
                case (0):
                    v = "00" + v;
                    break;
                case (1):
                    v = "0" + v;
                    break;
            }
            v = v.Replace(":", "");
            // A result shorter than six characters is padded with zeros before the cut. For
            // example "1:5" gives "015" and then "015000".
            if (v.Length < 6)
            {
                v = v + "000000";
            }
            v = v.Substring(0, 6);
            return v;
        }

        /// <summary>
        /// Accepts only an all-digit string whose first two digits are an hour of 0 to 23 and next
        /// two are minutes of 0 to 59. Strings shorter than 4 fail through the caught Substring
        /// exception. "250000" fails on the hour.
        /// </summary>
        protected bool CheckValidateTime(string v)
        {
            for (int i = 0; i < v.Length; ++i)
            {
                if (!Char.IsDigit(v[i])) return false;
            }
            int hour, min;
            try
            {
                hour = Convert.ToInt32(v.Substring(0, 2));
                min = Convert.ToInt32(v.Substring(2, 2));
            }
            catch
            {
                return false;
            }

            if (hour > 23) return false;
            if (min > 59) return false;

            return true;
        }

        /// <summary>
        /// Checks run in this order, and each failure shows a warning, focuses the field and
        /// returns: title, content, start date after end date, then, unless all-day, time order and
        /// each time's validity. Success writes through Model and sets DialogResult OK, which
        /// closes the dialog.
        /// </summary>
        protected void Save()
        {
            if (String.IsNullOrEmpty(this.txtTitle.Text))
            {
                UBMsgBox msg = new UBMsgBox();
                msg.MsgIcon = Properties.Resources.MsgWarning;
                msg.Show("제목을 입력하세요", "확인", MessageBoxButtons.OK);
                txtTitle.Focus();
                return;
            }
            if (String.IsNullOrEmpty(this.txtContent.Text))
            {
                UBMsgBox msg = new UBMsgBox();
                msg.MsgIcon = Properties.Resources.MsgWarning;
                msg.Show("내용을 입력하세요", "확인", MessageBoxButtons.OK);
                txtContent.Focus();
                return;
            }
            string startTime = "000000";
            string endTime = "000000";
            string startDate = this.dtStartDate.Value.ToString("yyyyMMdd");
            string endDate = this.dtEndDate.Value.ToString("yyyyMMdd");
            int color = this.optColor.SelectedColor.ToArgb();
            int groupId = ((groupObject)(this.cmbTarget.Items[this.cmbTarget.SelectedIndex])).groupID;

            // Fixed-width yyyyMMdd strings sort the same as the dates, so a string compare is
            // enough.
            if (startDate.CompareTo(endDate) > 0)
            {
                UBMsgBox msg = new UBMsgBox();
                msg.MsgIcon = Properties.Resources.MsgWarning;
                msg.Show("시작일자가 종료일자보다 크게 설정되었습니다.", "확인", MessageBoxButtons.OK);
                dtStartDate.Focus();
                return;
            }

            if (!chkAllDay.Checked)
            {
                // PadLeft turns a one-digit hour such as "9" into "09", and the appended "0000"
                // gives "090000" when there are no minutes.
                startTime = this.dtStartTime.Text.PadLeft(2, '0') + "0000";
                startTime = ParseTime(startTime);
                endTime = this.dtEndTime.Text.PadLeft(2, '0') + "0000";
                endTime = ParseTime(endTime);
                // Both strings are six digits here, so comparing the strings compares the times.
                // The order is only checked when both fall on the same date.
                if (startDate == endDate && startTime.CompareTo(endTime) > 0)
                {
                    UBMsgBox msg = new UBMsgBox();
                    msg.MsgIcon = Properties.Resources.MsgWarning;
                    msg.Show("시작시간이 종료시간보다 크게 설정되었습니다.", "확인", MessageBoxButtons.OK);
                    this.dtStartTime.Focus();
                    return;
                }
                if (!CheckValidateTime(startTime))
                {
                    UBMsgBox msg = new UBMsgBox();
                    msg.MsgIcon = Properties.Resources.MsgWarning;
                    msg.Show("시작시간이 잘못입력되었습니다.", "확인", MessageBoxButtons.OK);
                    this.dtStartTime.Focus();
                    return;
                }
                if (!CheckValidateTime(endTime))
                {
                    UBMsgBox msg = new UBMsgBox();
                    msg.MsgIcon = Properties.Resources.MsgWarning;
                    msg.Show("종료시간이 잘못입력되었습니다.", "확인", MessageBoxButtons.OK);
                    this.dtEndTime.Focus();
                    return;
                }
            }

            if (this.Data != null)
            {
                Model.UpdateData(this.Data.sid, this.txtTitle.Text, startDate, startTime, endDate, endTime, groupId, color, this.txtContent.Text, CommonData.UserID);
            }
            else
            {
                Model.InsertNewData(this.txtTitle.Text, startDate, startTime, endDate, endTime, groupId, color, this.txtContent.Text, CommonData.UserID);
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Asks for Yes/No confirmation. Only the edit mode, where Data is set, does anything, and
        /// only edit mode creates the Delete button.
        /// </summary>
        protected void Delete()
        {
            if (this.Data != null)
            {
                UBMsgBox msg = new UBMsgBox();
                msg.MsgIcon = Properties.Resources.MsgWarning;
                if (msg.Show("삭제하시겠습니까?", "확인", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Model.DeleteData(this.Data.sid);
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Escape closes the dialog as Cancel. The form has no cancel button for the framework to
        /// use.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Clears the pressed control first, so only a control that claims the press in LButtonDown
        /// becomes DownControl.
        /// </summary>
        private void ScheduleDlg_MouseDown(object sender, MouseEventArgs e)
        {
            this.m_cursor.DownControl = null;
            if (e.Button == MouseButtons.Left)
            {
                for (int i = 0; i < this.m_controls.Count; i++)
                {
                    this.m_controls[i].LButtonDown(e.X, e.Y, this.m_cursor);
                }
            }
        }

        private void ScheduleDlg_MouseMove(object sender, MouseEventArgs e)
        {
            // Records whether some control was hovered before this move. If the pointer has now
            // left every control, a repaint clears the hover look.
            bool flag = this.m_cursor.OverControl != null;
            this.m_cursor.OverControl = null;
            for (int i = 0; i < this.m_controls.Count; i++)
            {
                this.m_controls[i].MouseMove(e.X, e.Y, this.m_cursor);
            }
            if (flag && (this.m_cursor.OverControl == null))
            {
                this.Refresh();
            }
        }

        private void ScheduleDlg_MouseUp(object sender, MouseEventArgs e)
        {
            bool flag = this.m_cursor.DownControl != null;
            if (e.Button == MouseButtons.Left)
            {
                for (int i = 0; i < this.m_controls.Count; i++)
                {
                    // The first control that reports a click ends the handler. IDs other than 6
                    // and 7 are cast to DialogResult: Close, with ID 2, gives DialogResult.Cancel,
                    // which closes the dialog.
                    if (this.m_controls[i].LButtonUp(e.X, e.Y, this.m_cursor))
                    {
                        switch (this.m_controls[i].ID)
                        {
                            case 6:
                                Save();
                                return;
                            case 7:
                                Delete();
                                return;
                            default:
                                this.DialogResult = (DialogResult)m_controls[i].ID;
                                return;
                        }
                    }
                }
            }
            // The press was released outside any control, so the pressed state is dropped and
            // repainted.
            if (flag && (this.m_cursor.DownControl != null))
            {
                this.m_cursor.DownControl = null;
                this.Refresh();
            }
        }

        /// <summary>
        /// Paints the caption, then the field labels, then the painted buttons over them, and last
        /// a 1-pixel border, because the form has no system frame.
        /// </summary>
        private void ScheduleDlg_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(Color.FromArgb(34, 34, 34));

            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            this.DrawCaption(e.Graphics);
            this.DrawStatic(e.Graphics);

            for (int i = 0; i < this.m_controls.Count; i++)
            {
                this.m_controls[i].Render(e.Graphics, 0f, 0f, this.m_cursor);
            }

            e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
        }

        /// <summary>
        /// Fills a 28-pixel strip as the title bar and draws the form's Text inside it, vertically
        /// centered. OnNcHitTest treats the same 28 pixels as the caption.
        /// </summary>
        private void DrawCaption(Graphics g)
        {
            SolidBrush brush = new SolidBrush(Color.FromArgb(39, 45, 82));
            Pen pen = new Pen(Color.FromArgb(34, 34, 34));
            Rectangle rect = new Rectangle(0, 0, this.Width, 28);
            g.FillRectangle(brush, rect);

            Font font = new Font("맑은 고딕", 9f);
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            SolidBrush brush2 = new SolidBrush(Color.FromArgb(255, 255, 255));

            rect.Inflate(-10, -6);
            g.DrawString(this.Text, font, brush2, rect, format);
            brush.Dispose();
            pen.Dispose();
            font.Dispose();
            brush2.Dispose();
        }

        /// <summary>
        /// The field labels are drawn, not Label controls. Their coordinates sit just above the
        /// matching inputs set in InitializeComponent.
        /// </summary>
        private void DrawStatic(Graphics g)
        {
            Font font = new Font("맑은 고딕", 9.0f, FontStyle.Bold);
            StringFormat format = new StringFormat();
            SolidBrush brush = new SolidBrush(UBControl.controlTextColor);
            g.DrawString("제목", font, brush, new PointF(20f, 116f));
            g.DrawString("일정공유", font, brush, new PointF(20f, 48f));
            g.DrawString("시작시간", font, brush, new PointF(20f, 184f));
            g.DrawString("종료시간", font, brush, new PointF(225f, 184f));
            g.DrawString("색상", font, brush, new PointF(20f, 269f));
            g.DrawString("내용", font, brush, new PointF(20f, 353f));

            font.Dispose();
            format.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Shares m_cursor with the control and appends it, so it takes part in painting and mouse
        /// handling from the next event on.
        /// </summary>
        protected void AddControl(UBControl ctrl)
        {
            ctrl.Cursor = this.m_cursor;
            this.m_controls.Add(ctrl);
        }

        /// <summary>
        /// In Win32, 163 is WM_NCLBUTTONDBLCLK, and dropping it keeps a double-click on the caption
        /// from maximizing. After the base handler runs, WM_ERASEBKGND (20) is answered with 0 and
        /// WM_NCHITTEST (132) is replaced by OnNcHitTest.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 163) return;
            else base.WndProc(ref m);
            Win32.POINT pt;
            switch (m.Msg)
            {
                case 20:
                    m.Result = (IntPtr)0;
                    break;
                case 132:
                    Win32.GetCursorPos(out pt);
                    m.Result = OnNcHitTest(m.HWnd, pt.X, pt.Y);
                    break;
            }
        }

        /// <summary>
        /// Takes screen coordinates. Points outside the window return -1 (HTERROR). Points over a
        /// painted button return HTCLIENT, so the form's mouse events fire. Anywhere else, hover
        /// and press state are cleared, with a repaint if either was set, and the top 28 pixels
        /// report HTCAPTION so the borderless window can be dragged.
        /// </summary>
        protected IntPtr OnNcHitTest(IntPtr hWnd, int x, int y)
        {
            int gapX = x;
            int gapY = y;

            if (gapX < this.Left || gapX > this.Left + this.Width || gapY < this.Top || gapY > this.Top + this.Height) return (IntPtr)(-1);

            Win32.POINT point = new Win32.POINT(x, y);
            int result = (int)Win32.HitTest.HTCLIENT;

            bool needUpdate = (m_cursor.OverControl != null || m_cursor.DownControl != null);

            Win32.ScreenToClient(hWnd, ref point);
            for (int i = 0; i < m_controls.Count; i++)
            {
                if (m_controls[i].HitTestClient(point.X, point.Y))
                {
                    return (IntPtr)Win32.HitTest.HTCLIENT;
                }
            }
            m_cursor.OverControl = null;
            m_cursor.DownControl = null;
            if (needUpdate) Refresh();

            if (point.Y < 28)
            {
                result = (int)Win32.HitTest.HTCAPTION;
            }
            return (IntPtr)result;
        }

        /// <summary>
        /// Lets only backspace (8), ':' and digits reach the hour box, which leaves input in the
        /// "H" or "H:mm" form that ParseTime expects.
        /// </summary>
        private void dtStartTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
            if (e.KeyChar == ':')
            {
                e.Handled = false;
                return;
            }
            e.Handled = !Char.IsDigit(e.KeyChar);
        }

        /// <summary>
        /// Same filter as for the start hour box.
        /// </summary>
        private void dtEndTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
            if (e.KeyChar == ':')
            {
                e.Handled = false;
                return;
            }
            e.Handled = !Char.IsDigit(e.KeyChar);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the input controls and sets their tab order. Both hour boxes get the items "0"
        /// to "23" and stay editable, so minutes can be typed. Mouse, paint and Shown handlers are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtTitle = new ValdaLin.Control.UBBorderTextBox();
            this.dtStartDate = new System.Windows.Forms.DateTimePicker();
            this.dtEndDate = new System.Windows.Forms.DateTimePicker();
            this.chkAllDay = new System.Windows.Forms.CheckBox();
            this.cmbTarget = new ValdaLin.Control.UBComboBox();
            this.txtContent = new ValdaLin.Control.UBBorderTextBox();
            this.optColor = new ValdaLin.Control.UBColorChooser();
            this.dtStartTime = new System.Windows.Forms.ComboBox();
            this.dtEndTime = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // txtTitle
            // 
            this.txtTitle.EmptyString = null;
            this.txtTitle.Font = new System.Drawing.Font("맑은 고딕", 9F);
            this.txtTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this.txtTitle.Location = new System.Drawing.Point(20, 142);
            this.txtTitle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtTitle.MaxLength = 100;
            this.txtTitle.Multiline = false;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(394, 30);
            this.txtTitle.TabIndex = 1;
            this.txtTitle.UseSystemPasswordChar = false;
            // 
            // dtStartDate
            // 
            this.dtStartDate.CalendarForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(74)))), ((int)(((byte)(80)))));
            this.dtStartDate.CustomFormat = "";
            this.dtStartDate.Font = new System.Drawing.Font("맑은 고딕", 9F);
            this.dtStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtStartDate.Location = new System.Drawing.Point(20, 210);
            this.dtStartDate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Size = new System.Drawing.Size(111, 23);
            this.dtStartDate.TabIndex = 3;
            // 
            // dtEndDate
            // 
            this.dtEndDate.CalendarForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(74)))), ((int)(((byte)(80)))));
            this.dtEndDate.CustomFormat = "";
            this.dtEndDate.Font = new System.Drawing.Font("맑은 고딕", 9F);
            this.dtEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtEndDate.Location = new System.Drawing.Point(225, 210);
            this.dtEndDate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dtEndDate.Name = "dtEndDate";
            this.dtEndDate.Size = new System.Drawing.Size(111, 23);
            this.dtEndDate.TabIndex = 6;
            // 
            // chkAllDay
            // 
            this.chkAllDay.AutoSize = true;
            this.chkAllDay.Font = new System.Drawing.Font("맑은 고딕", 9F, System.Drawing.FontStyle.Bold);
            this.chkAllDay.Location = new System.Drawing.Point(20, 242);
            this.chkAllDay.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkAllDay.Name = "chkAllDay";
            this.chkAllDay.Size = new System.Drawing.Size(74, 19);
            this.chkAllDay.TabIndex = 8;
            this.chkAllDay.Text = "하루종일";
            this.chkAllDay.UseVisualStyleBackColor = true;
            this.chkAllDay.CheckedChanged += new System.EventHandler(this.chkAllDay_CheckedChanged);
            // 
            // cmbTarget
            // 
            this.cmbTarget.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTarget.Font = new System.Drawing.Font("맑은 고딕", 9F);
            this.cmbTarget.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this.cmbTarget.FormattingEnabled = true;
            this.cmbTarget.ItemHeight = 24;
            this.cmbTarget.Location = new System.Drawing.Point(20, 74);
            this.cmbTarget.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbTarget.Name = "cmbTarget";
            this.cmbTarget.Size = new System.Drawing.Size(111, 30);
            this.cmbTarget.TabIndex = 10;
            // 
            // txtContent
            // 
            this.txtContent.EmptyString = null;
            this.txtContent.Font = new System.Drawing.Font("맑은 고딕", 9F);
            this.txtContent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this.txtContent.Location = new System.Drawing.Point(20, 379);
            this.txtContent.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtContent.MaxLength = 1000;
            this.txtContent.Multiline = true;
            this.txtContent.Name = "txtContent";
            this.txtContent.Size = new System.Drawing.Size(394, 110);
            this.txtContent.TabIndex = 19;
            this.txtContent.UseSystemPasswordChar = false;
            // 
            // optColor
            // 
            this.optColor.Location = new System.Drawing.Point(20, 295);
            this.optColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.optColor.Name = "optColor";
            this.optColor.SelectedColor = System.Drawing.Color.Empty;
            this.optColor.Size = new System.Drawing.Size(394, 46);
            this.optColor.TabIndex = 20;
            // 
            // dtStartTime
            // 
            this.dtStartTime.FormattingEnabled = true;
            this.dtStartTime.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20",
            "21",
            "22",
            "23"});
            this.dtStartTime.Location = new System.Drawing.Point(137, 210);
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.Size = new System.Drawing.Size(74, 23);
            this.dtStartTime.TabIndex = 21;
            this.dtStartTime.KeyPress += new KeyPressEventHandler(dtStartTime_KeyPress);
            // 
            // dtEndTime
            // 
            this.dtEndTime.FormattingEnabled = true;
            this.dtEndTime.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20",
            "21",
            "22",
            "23"});
            this.dtEndTime.Location = new System.Drawing.Point(340, 210);
            this.dtEndTime.Name = "dtEndTime";
            this.dtEndTime.Size = new System.Drawing.Size(74, 23);
            this.dtEndTime.TabIndex = 22;
            this.dtEndTime.KeyPress += new KeyPressEventHandler(dtEndTime_KeyPress);
            // 
            // ScheduleDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(251)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(434, 566);
            this.Controls.Add(this.dtEndTime);
            this.Controls.Add(this.dtStartTime);
            this.Controls.Add(this.optColor);
            this.Controls.Add(this.txtContent);
            this.Controls.Add(this.cmbTarget);
            this.Controls.Add(this.chkAllDay);
            this.Controls.Add(this.dtEndDate);
            this.Controls.Add(this.dtStartDate);
            this.Controls.Add(this.txtTitle);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("맑은 고딕", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScheduleDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "일정관리";
            this.Shown += new System.EventHandler(this.ScheduleDlg_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ScheduleDlg_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScheduleDlg_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ScheduleDlg_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ScheduleDlg_MouseUp);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// A combo box item that pairs a group's caption with its ID. ToString returns the caption,
        /// so that text is what the combo box shows.
        /// </summary>
        private class groupObject
        {
            public string caption;
            public int groupID;
            public groupObject(string pCaption, int pGroupID)
            {
                this.caption = pCaption;
                this.groupID = pGroupID;
            }
            public override string ToString()
            {
                return this.caption;
            }
        }
    }
}
