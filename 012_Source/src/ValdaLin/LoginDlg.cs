/*
 * Login dialog with ID and password boxes and two drawn buttons. When shown, it fills the ID from
 * Model.LastLoginUser and, if an ID is there, focuses the password. Enter or the login button runs
 * Login. Login asks Model.Data.Login; on success it stores the ID and sets DialogResult.OK, and
 * otherwise it clears the password for another try. Paint adds an icon and the hospital name above
 * the fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ValdaLin.Control;

namespace ValdaLin
{
    /// <summary>
    /// 로그인: ExpressData.Login 으로 확인하고, 마지막 사용자ID 를 기억한다
    /// </summary>
    public class LoginDlg : UBDialog
    {
        public ExpressModel Model { get; set; }
        protected UBSysButton m_btnClose = new UBSysButton();
        protected UBButton m_btnLogin = new UBButton();
        protected UBBorderTextBox txtID = new UBBorderTextBox();
        protected UBBorderTextBox txtPassword = new UBBorderTextBox();

        public LoginDlg()
        {
            this.Text = "로그인";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(320, 250);

            this.txtID.EmptyString = "사용자ID";
            this.txtID.SetBounds(30, 100, 260, 30);
            this.txtPassword.EmptyString = "비밀번호";
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.SetBounds(30, 140, 260, 30);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.txtPassword);

            this.m_btnClose.buttonType = UBSysButton.UBSysButtonType.Close;
            // Its id is DialogResult.Cancel, and it sits in the 28x28 top-right corner at x = 320
            // - 28 = 292.
            this.m_btnClose.Create((int)DialogResult.Cancel, this.ClientSize.Width - 28, 0f, 28f, 28f);
            this.m_btnLogin.Caption = "로그인";
            this.m_btnLogin.BackColor = UBControl.controlActiveBackColor;
            this.m_btnLogin.TextColor = Color.FromArgb(255, 255, 255);
            this.m_btnLogin.BorderColor = UBControl.controlActiveBorderColor;
            // Clicks on this button reach Login through ButtonClick, not through the base handler.
            this.m_btnLogin.Create((int)DialogResult.OK, 30f, 190f, 260f, 34f);
            this.AddControl(this.m_btnClose);
            this.AddControl(this.m_btnLogin);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.txtID.Text = this.Model.LastLoginUser;
            // With a saved ID such as "admin", focus goes straight to the password; with none, it
            // starts in the ID box.
            if (string.IsNullOrEmpty(this.txtID.Text))
                this.txtID.Focus();
            else
                this.txtPassword.Focus();
        }

        protected void Login()
        {
            if (this.Model.Data.Login(this.txtID.Text, this.txtPassword.Text))
            {
                this.Model.LastLoginUser = this.txtID.Text;
                this.DialogResult = DialogResult.OK;
                return;
            }
            // A failed attempt keeps the ID and clears only the password.
            this.txtPassword.Text = "";
            this.txtPassword.Focus();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter is handled at dialog level and reported as processed, so Enter in either box
            // submits. Keys with modifiers fall through to the base.
            if (keyData == Keys.Enter)
            {
                this.Login();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void ButtonClick(UBControl ctrl)
        {
            if (ctrl == this.m_btnLogin)
                this.Login();
            else
                base.ButtonClick(ctrl);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            SolidBrush brush = new SolidBrush(UBControl.textColor);
            Font font = new Font("맑은 고딕", 12f, FontStyle.Bold);
            StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
            e.Graphics.DrawImage(Properties.Resources.ysrlogin, 30, 40, 16, 16);
            // The hospital name is centred over the full width in a 50-pixel band starting at y
            // 40.
            e.Graphics.DrawString(this.Model.Data.Hospital, font, brush, new RectangleF(0, 40, this.Width, 50), format);
            brush.Dispose();
            font.Dispose();
            format.Dispose();
        }
    }
}
