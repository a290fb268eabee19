/*
 * The constructor builds the edit controls, but OnShown fills them, so Model, CommonData and Data
 * must be set before the dialog is shown. OnShown loads the target list with index-aligned group
 * ids, copies the notice into the form when editing, and places Save (ID 6) and, only when
 * editing, Delete (ID 7). ButtonClick routes those IDs to Save and Delete, which validate, call
 * Model and close the dialog with OK. OnPaint draws the field labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ValdaLin.Control;
using ValdaLin.Data;

namespace ValdaLin
{
    /// <summary>
    /// 병원 공지 쓰기 (Data 가 null) / 고치기·지우기 (쓸 때 넣은 비밀번호가 있으면 그것을 넣어야 한다)
    /// </summary>
    public class BoardDlg : UBDialog
    {
        /// <summary>
        /// Receives the insert, update and delete calls, so it must be set before Save or Delete
        /// runs.
        /// </summary>
        public AlromexNoticeModel Model { get; set; }
        /// <summary>
        /// Supplies the group list, the current group and user, and the user id stamped on saved
        /// notices.
        /// </summary>
        public ExpressData CommonData { get; set; }
        /// <summary>
        /// Its id is what update and delete target, and its password is what CheckPassword compares
        /// against.
        /// </summary>
        public AlromexNoticeData Data { get; set; }

        protected UBSysButton m_btnClose = new UBSysButton();
        protected UBButton m_btnSave = new UBButton();
        protected UBButton m_btnDelete = new UBButton();
        /// <summary>
        /// Kept parallel to cmbTarget's items: index i holds the group id of item i, with 0 for the
        /// first "all" entry.
        /// </summary>
        protected List<int> m_groupIds = new List<int>();
        private UBComboBox cmbTarget = new UBComboBox();
        private UBBorderTextBox txtTitle = new UBBorderTextBox();
        private UBColorChooser optColor = new UBColorChooser();
        private UBBorderTextBox txtContent = new UBBorderTextBox();
        private UBBorderTextBox txtPassword = new UBBorderTextBox();

        public BoardDlg()
        {
            this.Text = "병원공지";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(434, 540);

            this.cmbTarget.DrawMode = DrawMode.OwnerDrawVariable;
            this.cmbTarget.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbTarget.ItemHeight = 24;
            this.cmbTarget.SetBounds(20, 74, 111, 30);
            this.txtTitle.EmptyString = "제목을 입력하세요";
            this.txtTitle.MaxLength = 200;
            this.txtTitle.SetBounds(20, 142, 394, 30);
            this.optColor.SetBounds(20, 210, 394, 46);
            this.txtContent.EmptyString = "내용을 입력하세요";
            this.txtContent.MaxLength = 4000;
            this.txtContent.Multiline = true;
            this.txtContent.SetBounds(20, 294, 394, 110);
            // When creating, this sets the notice password; when editing, it must match the stored
            // one.
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.MaxLength = 100;
            this.txtPassword.SetBounds(20, 442, 180, 30);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.cmbTarget, this.txtTitle, this.optColor, this.txtContent, this.txtPassword });

            this.m_btnClose.buttonType = UBSysButton.UBSysButtonType.Close;
            // The Close button's ID is the Cancel result value, which ButtonClick passes to the
            // base dialog; it is a 28-pixel square in the top-right corner.
            this.m_btnClose.Create((int)DialogResult.Cancel, this.ClientSize.Width - 28, 0f, 28f, 28f);
            this.m_btnSave.Caption = "저장";
            this.m_btnSave.BackColor = UBControl.controlActiveBackColor;
            this.m_btnSave.TextColor = Color.FromArgb(255, 255, 255);
            this.m_btnSave.BorderColor = UBControl.controlActiveBorderColor;
            this.m_btnDelete.Caption = "삭제";
            this.AddControl(this.m_btnClose);
            // Save is added now but positioned in OnShown, once it is known whether Data is set;
            // Delete is added only when editing.
            this.AddControl(this.m_btnSave);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Item 0 is "all" with group id 0; both lists must always be appended together so they
            // stay aligned.
            this.cmbTarget.Items.Add("전체");
            this.m_groupIds.Add(0);
            foreach (GroupInfoData group in CommonData.GroupInfoes)
            {
                // Only the user's own group is offered unless pinfoadmin is "1", in which case
                // every group is listed.
                if (CommonData.GroupID == group.groupID || CommonData.User.pinfoadmin == "1")
                {
                    this.cmbTarget.Items.Add(group.groupName);
                    this.m_groupIds.Add(group.groupID);
                }
            }
            this.cmbTarget.SelectedIndex = 0;

            if (this.Data != null)
            {
                // A stored group id not in the list gives IndexOf -1, which falls back to item 0.
                this.cmbTarget.SelectedIndex = Math.Max(0, this.m_groupIds.IndexOf(this.Data.groupid));
                this.txtTitle.Text = this.Data.title;
                // Forces the alpha to opaque: e.g. a stored 0x00FF0000 becomes 0xFFFF0000 (solid
                // red), and the int cast keeps the low 32 bits as the ARGB value.
                this.optColor.SelectedColor = Color.FromArgb((int)(this.Data.disColor | 0xFF000000L));
                this.txtContent.Text = this.Data.contents;
                // Save (143–213) and Delete (221–291) are centered as a pair about x=217, half of
                // the 434-wide client area.
                this.m_btnSave.Create(6, 143f, 490f, 70f, 30f);
                this.m_btnDelete.Create(7, 221f, 490f, 70f, 30f);
                this.AddControl(this.m_btnDelete);
            }
            else
            {
                // Alone, Save at x=182 with width 70 is also centered on x=217.
                this.m_btnSave.Create(6, 182f, 490f, 70f, 30f);
            }
            this.Refresh();
        }

        /// <summary>
        /// Always returns false so it can serve as the failing result of a check; focus moves to
        /// the given control once Show returns.
        /// </summary>
        protected bool Warn(string text, System.Windows.Forms.Control focus)
        {
            UBMsgBox msg = new UBMsgBox();
            msg.MsgIcon = Properties.Resources.MsgWarning;
            msg.Show(text, "확인", MessageBoxButtons.OK);
            if (focus != null)
                focus.Focus();
            return false;
        }

        // 고치거나 지울 때: 쓸 때 넣은 비밀번호
        protected bool CheckPassword()
        {
            // Passes when creating, when no password was stored, or on an exact, case-sensitive
            // match.
            if (this.Data == null || string.IsNullOrEmpty(this.Data.password) || this.Data.password == this.txtPassword.Text)
                return true;
            return this.Warn("비밀번호가 맞지 않습니다.", this.txtPassword);
        }

        protected void Save()
        {
            // Checks run in the order title, content, password; the first failure warns and leaves
            // the dialog open.
            if (String.IsNullOrEmpty(this.txtTitle.Text))
            {
                this.Warn("제목을 입력하세요", this.txtTitle);
                return;
            }
            if (String.IsNullOrEmpty(this.txtContent.Text))
            {
                this.Warn("내용을 입력하세요", this.txtContent);
                return;
            }
            if (!this.CheckPassword())
                return;

            // ToArgb includes the alpha, so an opaque color is stored as a negative int, e.g. red
            // as -65536.
            int color = this.optColor.SelectedColor.ToArgb();
            // Maps the selected item back to its group id through the aligned list.
            int groupId = this.m_groupIds[this.cmbTarget.SelectedIndex];
            if (this.Data != null)
            {
                // Updates do not pass the password text; only an insert sends it.
                Model.UpdateData(this.Data.id, this.txtTitle.Text, this.txtContent.Text, color, CommonData.UserID, groupId);
            }
            else
            {
                Model.InsertNewData(this.txtTitle.Text, this.txtContent.Text, color, CommonData.UserID, groupId, this.txtPassword.Text);
            }
            // Setting DialogResult closes a modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        protected void Delete()
        {
            // Data is non-null here because the Delete button exists only when editing; the
            // confirmation box appears only after the password check passes.
            if (this.CheckPassword() && new UBMsgBox { MsgIcon = Properties.Resources.MsgWarning }.Show("삭제하시겠습니까?", "확인", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Model.DeleteData(this.Data.id);
                DialogResult = DialogResult.OK;
            }
        }

        protected override void ButtonClick(UBControl ctrl)
        {
            // IDs 6 and 7 are the ones given to Save and Delete in OnShown; all other IDs,
            // including Close, go to the base dialog.
            switch (ctrl.ID)
            {
                case 6:
                    Save();
                    break;
                case 7:
                    Delete();
                    break;
                default:
                    base.ButtonClick(ctrl);
                    break;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            SolidBrush brush = new SolidBrush(UBControl.controlTextColor);
            Font font = new Font("맑은 고딕", 9.0f, FontStyle.Bold);
            // Each label sits 26 pixels above its control, e.g. the title label at y=116 over the
            // title box at 142, so moving a control means moving its label here too.
            e.Graphics.DrawString("공지대상", font, brush, new PointF(20f, 48f));
            e.Graphics.DrawString("제목", font, brush, new PointF(20f, 116f));
            e.Graphics.DrawString("색상", font, brush, new PointF(20f, 184f));
            e.Graphics.DrawString("내용", font, brush, new PointF(20f, 268f));
            e.Graphics.DrawString("비밀번호", font, brush, new PointF(20f, 416f));
            brush.Dispose();
            font.Dispose();
        }
    }
}
