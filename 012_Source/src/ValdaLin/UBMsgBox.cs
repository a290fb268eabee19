using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ValdaLin.Control;

namespace ValdaLin
{
    /// <summary>
    /// 메시지 상자: Show(내용, 제목, 버튼)
    /// </summary>
    public class UBMsgBox : Form
    {
        protected List<UBControl> m_controls = new List<UBControl>();
        protected UBCursor m_cursor = new UBCursor();
        protected Label m_text = new Label();

        public UBMsgBox()
        {
            this.m_cursor.Wnd = this;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.BackColor = UBControl.windowBackColor;
            this.DoubleBuffered = true;
            this.Font = new Font("맑은 고딕", 9F);
            this.ClientSize = new Size(360, 170);
            this.m_text.SetBounds(72, 44, 268, 64);
            this.m_text.ForeColor = UBControl.textColor;
            this.m_text.TextAlign = ContentAlignment.MiddleLeft;
            this.m_text.UseMnemonic = false; // 주소의 & 를 그대로 보인다
            this.Controls.Add(this.m_text);
        }

        public Bitmap MsgIcon { get; set; }

        public DialogResult Show(string text, string button, MessageBoxButtons buttons)
        {
            this.Text = button;
            this.m_text.Text = text;
            if (buttons == MessageBoxButtons.YesNo)
            {
                this.AddButton((int)DialogResult.Yes, "예", 104, true);
                this.AddButton((int)DialogResult.No, "아니오", 186, false);
            }
            else
            {
                this.AddButton((int)DialogResult.OK, "확인", 145, true);
            }
            return this.ShowDialog();
        }

        protected void AddButton(int id, string caption, float x, bool active)
        {
            UBButton btn = new UBButton { Caption = caption };
            if (active)
            {
                btn.BackColor = UBControl.controlActiveBackColor;
                btn.TextColor = Color.FromArgb(255, 255, 255);
                btn.BorderColor = UBControl.controlActiveBorderColor;
            }
            btn.Create(id, x, 124f, 70f, 30f);
            btn.Cursor = this.m_cursor;
            this.m_controls.Add(btn);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Enter || keyData == Keys.Escape)
            {
                this.DialogResult = (DialogResult)this.m_controls[keyData == Keys.Enter ? 0 : this.m_controls.Count - 1].ID;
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
            StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center };
            g.FillRectangle(brush, 0, 0, this.Width, 28);
            g.DrawString(this.Text, this.Font, brush2, new RectangleF(10, 0, this.Width - 20, 28), format);
            if (this.MsgIcon != null)
                g.DrawImage(this.MsgIcon, 24, 60, 32, 32);
            for (int i = 0; i < this.m_controls.Count; i++)
                this.m_controls[i].Render(g, 0f, 0f, this.m_cursor);
            Pen pen = new Pen(UBControl.windowBorderColor);
            g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            pen.Dispose();
            brush.Dispose();
            brush2.Dispose();
            format.Dispose();
        }
    }
}
