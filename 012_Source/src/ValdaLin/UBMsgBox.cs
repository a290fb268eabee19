/*
 * A message box on top of UBDialog. Show puts the text in a WinForms label and its second argument
 * in the caption, adds Yes/No or a single OK as UBButton controls, and blocks in ShowDialog until
 * a button, Enter or Esc sets the result.
 */
using System.Drawing;
using System.Windows.Forms;
using ValdaLin.Control;

namespace ValdaLin
{
    /// <summary>
    /// 메시지 상자: Show(내용, 제목, 버튼)
    /// </summary>
    public class UBMsgBox : UBDialog
    {
        protected Label m_text = new Label();

        public UBMsgBox()
        {
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(360, 170);
            this.m_text.SetBounds(72, 44, 268, 64);
            this.m_text.ForeColor = UBControl.textColor;
            this.m_text.TextAlign = ContentAlignment.MiddleLeft;
            this.m_text.UseMnemonic = false; // 주소의 & 를 그대로 보인다
            this.Controls.Add(this.m_text);
        }

        public Bitmap MsgIcon { get; set; }

        /// <summary>
        /// The parameter named button becomes the window caption. Buttons are appended to
        /// m_controls on every call.
        /// </summary>
        public DialogResult Show(string text, string button, MessageBoxButtons buttons)
        {
            this.Text = button;
            this.m_text.Text = text;
            if (buttons == MessageBoxButtons.YesNo)
            {
                // Yes spans 104–174 and No spans 186–256, so the pair is centred on 180 in the
                // 360-wide box. The first button gets the active colours.
                this.AddButton((int)DialogResult.Yes, "예", 104, true);
                this.AddButton((int)DialogResult.No, "아니오", 186, false);
            }
            else
            {
                // OK spans 145–215 and is centred on 180 as well.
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
            this.AddControl(btn);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Enter || keyData == Keys.Escape)
            {
                // Enter picks the first button and Esc the last: Yes (6) and No (7) for YesNo, and
                // OK for both with a single button. Show must add buttons before this runs, or the
                // index is out of range.
                this.DialogResult = (DialogResult)this.m_controls[keyData == Keys.Enter ? 0 : this.m_controls.Count - 1].ID;
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The 32-pixel icon sits left of the text, which starts at x 72.
            if (this.MsgIcon != null)
                e.Graphics.DrawImage(this.MsgIcon, 24, 60, 32, 32);
        }
    }
}
