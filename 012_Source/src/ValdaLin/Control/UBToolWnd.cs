using System.Drawing;
using System.Windows.Forms;

namespace ValdaLin.Control
{
    /// <summary>
    /// 툴팁 창: 활성화하지 않고 owner 위에 뜨며, Render 로 그린다
    /// </summary>
    public class UBToolWnd : Form
    {
        public UBToolWnd()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = UBControl.windowBackColor;
            DoubleBuffered = true;
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// owner 의 클라이언트 좌표 (x, y) 에 띄운다
        /// </summary>
        public void Show(int x, int y, Form owner)
        {
            CalcSize();
            Location = owner.PointToScreen(new Point(x, y));
            if (!Visible)
            {
                Owner = owner;
                Show();
            }
        }

        protected virtual void Render(Graphics g)
        {
        }

        protected virtual void CalcSize()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Render(e.Graphics);
        }
    }
}
