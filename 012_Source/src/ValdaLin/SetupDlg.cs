/*
 * Modal settings window. Its UBVwSetup view fills the client area, with a close button drawn over
 * the top-right corner. Show hands Main and Model to the dialog's cursor, opens the view with it,
 * converts the owner-relative point to screen coordinates and runs ShowDialog. Releases go to the
 * close button first and then to the view. The wheel goes to the current wheel target or, if there
 * is none, to the main one.
 */
using System.Drawing;
using System.Windows.Forms;
using ValdaLin.Control;

namespace ValdaLin
{
    /// <summary>
    /// 설정: UBVwSetup (바로가기 설정, 화면크기 설정) 과 닫기 단추를 담는 창. 저장하면 DialogResult.OK
    /// </summary>
    public class SetupDlg : UBDialog
    {
        public Main Main { get; set; }
        public ExpressModel Model { get; set; }

        protected UBSysButton m_btnClose = new UBSysButton();
        protected UBVwSetup m_setup = new UBVwSetup();

        public SetupDlg()
        {
            this.Text = "설정";
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(929, 620);
            this.m_btnClose.buttonType = UBSysButton.UBSysButtonType.Close;
            this.m_btnClose.Create((int)DialogResult.Cancel, this.ClientSize.Width - 28, 0f, 28f, 28f);
            this.AddControl(this.m_btnClose);
            this.AddControl(this.m_setup);
            // Added after the close button and sized to the whole 929x620 client area, so it also
            // covers the button's 28x28 corner at x 901.
            this.m_setup.Create(10, 0f, 0f, 929f, 620f);
        }

        /// <summary>
        /// owner 의 클라이언트 좌표 (x, y) 에 띄운다
        /// </summary>
        public DialogResult Show(int x, int y, IWin32Window owner)
        {
            this.m_cursor.mainForm = this.Main;
            this.m_cursor.Model = this.Model;
            // Main and Model must be on the cursor before Open receives it.
            this.m_setup.Open(this.m_cursor);
            Win32.POINT pt = new Win32.POINT(x, y);
            Win32.ClientToScreen(owner.Handle, ref pt);
            // For example, with the owner's client origin at screen (300, 200), Show(10, 40,
            // owner) places the dialog at (310, 240).
            this.Location = new Point(pt.X, pt.Y);
            return this.ShowDialog(owner);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.Cursor = Cursors.Default; // 끌던 모듈 아이콘 커서를 되돌린다
            if (e.Button == MouseButtons.Left)
            {
                // A hit on the close button ends the dialog at once, skipping the view's release
                // and the repaint.
                if (this.m_btnClose.LButtonUp(e.X, e.Y, this.m_cursor))
                {
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
                this.m_setup.LButtonUp(e.X, e.Y, this.m_cursor);
            }
            this.m_cursor.DownControl = null;
            this.Refresh();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                this.m_setup.LButtonDblClk(e.X, e.Y, this.m_cursor);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            UBControl wheel = this.m_cursor.MouseWheelControl ?? this.m_cursor.MouseMainWheelControl;
            if (wheel != null)
            {
                wheel.MouseWheel(e.Delta / 2, this.m_cursor);
                this.Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            this.m_setup.Render(g, 0f, 0f, this.m_cursor);
            // The button's rectangle is filled after the view is rendered, so the view's pixels
            // there are covered before the button is drawn.
            SolidBrush brush = new SolidBrush(Color.FromArgb(39, 45, 82));
            g.FillRectangle(brush, this.m_btnClose.Bounds);
            brush.Dispose();
            this.m_btnClose.Render(g, 0f, 0f, this.m_cursor);

            Pen pen = new Pen(UBControl.windowBorderColor);
            g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            pen.Dispose();
        }
    }
}
