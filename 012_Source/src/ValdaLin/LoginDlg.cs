using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ValdaLin.Control;

namespace ValdaLin
{
    /// <summary>
    /// 로그인: ExpressData.Login 으로 확인하고, 마지막 사용자ID 를 기억한다
    /// </summary>
    public class LoginDlg : Form
    {
        public ExpressModel Model { get; set; }
        protected List<UBControl> m_controls = new List<UBControl>();
        protected UBCursor m_cursor = new UBCursor();
        protected UBSysButton m_btnClose = new UBSysButton();
        protected UBButton m_btnLogin = new UBButton();
        protected UBBorderTextBox txtID = new UBBorderTextBox();
        protected UBBorderTextBox txtPassword = new UBBorderTextBox();

        public LoginDlg()
        {
            this.m_cursor.Wnd = this;
            this.Text = "로그인";
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = UBControl.windowBackColor;
            this.DoubleBuffered = true;
            this.Font = new Font("맑은 고딕", 9F);
            this.ClientSize = new Size(320, 250);

            this.txtID.EmptyString = "사용자ID";
            this.txtID.SetBounds(30, 100, 260, 30);
            this.txtPassword.EmptyString = "비밀번호";
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.SetBounds(30, 140, 260, 30);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.txtPassword);

            this.m_btnClose.buttonType = UBSysButton.UBSysButtonType.Close;
            this.m_btnClose.Create((int)DialogResult.Cancel, this.ClientSize.Width - 28, 0f, 28f, 28f);
            this.m_btnLogin.Caption = "로그인";
            this.m_btnLogin.BackColor = UBControl.controlActiveBackColor;
            this.m_btnLogin.TextColor = Color.FromArgb(255, 255, 255);
            this.m_btnLogin.BorderColor = UBControl.controlActiveBorderColor;
            this.m_btnLogin.Create((int)DialogResult.OK, 30f, 190f, 260f, 34f);
            this.m_controls.Add(this.m_btnClose);
            this.m_controls.Add(this.m_btnLogin);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.txtID.Text = this.Model.LastLoginUser;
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
            this.txtPassword.Text = "";
            this.txtPassword.Focus();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Enter:
                    this.Login();
                    return true;
                case Keys.Escape:
                    this.DialogResult = DialogResult.Cancel;
                    return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.m_cursor.DownControl = null;
            for (int i = 0; i < this.m_controls.Count; i++)
                this.m_controls[i].LButtonDown(e.X, e.Y, this.m_cursor);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            bool over = this.m_cursor.OverControl != null;
            this.m_cursor.OverControl = null;
            for (int i = 0; i < this.m_controls.Count; i++)
                this.m_controls[i].MouseMove(e.X, e.Y, this.m_cursor);
            if (over && this.m_cursor.OverControl == null)
                this.Refresh();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            for (int i = 0; i < this.m_controls.Count; i++)
            {
                if (this.m_controls[i].LButtonUp(e.X, e.Y, this.m_cursor))
                {
                    if (this.m_controls[i] == this.m_btnLogin)
                        this.Login();
                    else
                        this.DialogResult = (DialogResult)this.m_controls[i].ID;
                    return;
                }
            }
            this.m_cursor.DownControl = null;
            this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            SolidBrush brush = new SolidBrush(Color.FromArgb(39, 45, 82));
            SolidBrush brush2 = new SolidBrush(Color.FromArgb(255, 255, 255));
            SolidBrush brush3 = new SolidBrush(UBControl.textColor);
            Font font = new Font("맑은 고딕", 12f, FontStyle.Bold);
            StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };

            g.FillRectangle(brush, 0, 0, this.Width, 28);
            g.DrawImage(Properties.Resources.ysrlogin, 30, 40, 16, 16);
            g.DrawString(this.Model.Data.Hospital, font, brush3, new RectangleF(0, 40, this.Width, 50), format);
            format.Alignment = StringAlignment.Near;
            g.DrawString(this.Text, this.Font, brush2, new RectangleF(10, 0, this.Width - 40, 28), format);
            for (int i = 0; i < this.m_controls.Count; i++)
                this.m_controls[i].Render(g, 0f, 0f, this.m_cursor);

            Pen pen = new Pen(UBControl.windowBorderColor);
            g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            pen.Dispose();
            brush.Dispose();
            brush2.Dispose();
            brush3.Dispose();
            font.Dispose();
            format.Dispose();
        }
    }
}
