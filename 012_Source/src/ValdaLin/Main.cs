/*
 * The borderless main window. It owns the ExpressModel, one UBCursor, and the UBExpressMainRender
 * that draws and hit-tests the content. Init must run before ViewMode, LoadData or painting, and
 * SetLocation needs the size that ViewMode sets. Left-button events go to the render, and an
 * unclaimed press in the 34-pixel caption drags the window. While ScreenLock is set, only the
 * caption takes input. A 30-second timer started by LoadData runs the health checks, and closing
 * stores the position.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ValdaLin.Control;

namespace ValdaLin
{
    /// <summary>
    /// Express 메인 창: UBExpressMainRender 를 그리고 마우스를 UBControl 로 넘긴다
    /// </summary>
    public class Main : Form
    {
        protected const int CaptionHeight = 34;

        protected ExpressModel m_model = new ExpressModel();
        /// <summary>
        /// Used by the render. The popup's own cursor copies mainForm and Model from it. It carries
        /// the hover, press and wheel targets between mouse events.
        /// </summary>
        protected UBCursor m_cursor = new UBCursor();
        protected UBExpressMainRender m_render;
        protected Timer m_healthTimer = new Timer();
        protected bool m_screenLock;
        /// <summary>
        /// Offset of the press inside the window while a caption drag is running; null otherwise.
        /// </summary>
        protected Point? m_dragPoint;

        public Main()
        {
            this.m_cursor.Wnd = this;
            this.m_cursor.mainForm = this;
            this.m_cursor.Model = this.m_model;
            this.m_healthTimer.Interval = 30000;
            this.m_healthTimer.Tick += (s, e) => this.CheckHealth();

            this.Text = "ValdaLin";
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.White;
            this.DoubleBuffered = true;
        }

        public ExpressModel Model
        {
            get { return m_model; }
        }

        public void Init()
        {
            this.m_model.Init();
            // Created after the constructor has set the cursor's Wnd, mainForm and Model, since
            // the popup copies mainForm and Model from it.
            this.m_cursor.Popup = new UBPopupCtrl(this.m_cursor);
            this.m_render = new UBExpressMainRender();
            this.m_render.Cursor = this.m_cursor;
            // Comes last, because the setter needs m_render and reads Config after m_model.Init.
            this.ViewMode = this.m_model.Config.viewMode;
        }

        public void LoadData()
        {
            this.m_render.LoadData();
            this.m_healthTimer.Start();
        }

        /// <summary>
        /// 지난번 위치 (Config x, y). 화면 밖이면 가운데.
        /// </summary>
        public void SetLocation()
        {
            Point pt = new Point(this.m_model.Config.x, this.m_model.Config.y);
            // Only the top-left corner is tested. For example, a saved (5000, 5000) with a
            // 1920x1040 primary working area at the origin and the 1100x700 view gives ((1920 -
            // 1100) / 2, (1040 - 700) / 2) = (410, 170).
            if (Screen.AllScreens.Any(s => s.WorkingArea.Contains(pt)))
            {
                this.Location = pt;
            }
            else
            {
                Rectangle rc = Screen.PrimaryScreen.WorkingArea;
                this.Location = new Point(rc.X + (rc.Width - this.Width) / 2, rc.Y + (rc.Height - this.Height) / 2);
            }
        }

        /// <summary>
        /// 0 = 기본화면 (1100x700), 1 = 최소화면 (715x591)
        /// </summary>
        public int ViewMode
        {
            get { return this.m_render.ViewMode; }
            set
            {
                // Any value other than 0 picks the smaller size, and the render receives the value
                // unchanged.
                this.ClientSize = value == 0 ? new Size(1100, 700) : new Size(715, 591);
                this.m_render.ViewMode = value;
                this.m_render.SetBounds(0, 0, this.ClientSize.Width, this.ClientSize.Height);
            }
        }

        public bool ScreenLock
        {
            get { return m_screenLock; }
            set
            {
                m_screenLock = value;
                if (value)
                {
                    // 잠긴 화면에 공지 툴팁이나 팝업이 남지 않게
                    foreach (Form f in this.OwnedForms)
                        f.Hide();
                }
                this.Refresh();
            }
        }

        public void ReloadBoard()
        {
            this.m_render.LoadData();
            this.Refresh();
        }

        /// <summary>
        /// 서버 상태 확인 (결과는 다음 화면 갱신에 보인다)
        /// </summary>
        public void CheckHealth()
        {
            this.Refresh();
            this.m_model.CheckHealth();
            this.m_model.CheckPgHealth();
        }

        /// <summary>
        /// Logout only locks the screen, and Login reloads the board; unlisted commands just
        /// repaint.
        /// </summary>
        public void Command(UBCmd cmd)
        {
            switch (cmd)
            {
                case UBCmd.IDClose:
                    this.Close();
                    break;
                case UBCmd.IDMinimize:
                    this.WindowState = FormWindowState.Minimized;
                    break;
                case UBCmd.IDLogout:
                    this.ScreenLock = true;
                    break;
                case UBCmd.IDLogin:
                    this.ReloadBoard();
                    break;
                case UBCmd.IDRefreshLayout:
                    this.m_render.SetBounds(0, 0, this.ClientSize.Width, this.ClientSize.Height);
                    break;
                default:
                    this.Refresh();
                    break;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            this.m_healthTimer.Stop();
            // A minimized or maximized window's position is not stored, so the next start uses the
            // last normal position.
            if (this.WindowState == FormWindowState.Normal)
            {
                this.m_model.Config.x = this.Left;
                this.m_model.Config.y = this.Top;
            }
            this.m_model.Close();
        }

        // 화면잠금 중에는 캡션바만 쓴다
        protected bool IsLocked(int y)
        {
            // For example, while locked, a click at y 20 still reaches the caption controls, and
            // one at y 34 or below is ignored.
            return this.m_screenLock && y >= CaptionHeight;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.m_cursor.DownControl = null;
            if (e.Button != MouseButtons.Left || this.IsLocked(e.Y))
                return;
            // A drag starts only when no control took the press and the press lies inside the
            // caption. Presses in the locked area, and other buttons, never start one.
            if (!this.m_render.LButtonDown(e.X, e.Y, this.m_cursor) && e.Y < CaptionHeight)
            {
                // 캡션바를 끌어 창을 옮긴다
                this.m_dragPoint = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.m_dragPoint.HasValue)
            {
                Point pt = MousePosition;
                // MousePosition is in screen coordinates, so subtracting the grab offset keeps the
                // grabbed point under the pointer. Grabbed at (200, 10) with the pointer at (700,
                // 300), the window moves to (500, 290).
                this.Location = new Point(pt.X - this.m_dragPoint.Value.X, pt.Y - this.m_dragPoint.Value.Y);
                return;
            }
            bool over = this.m_cursor.OverControl != null;
            // Cleared before dispatch so the render can set it again. If something was hovered and
            // nothing is now, a repaint removes the old highlight.
            this.m_cursor.OverControl = null;
            if (!this.IsLocked(e.Y))
                this.m_render.MouseMove(e.X, e.Y, this.m_cursor);
            if (over && this.m_cursor.OverControl == null)
                this.Refresh();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.m_dragPoint = null;
            // Taken before LButtonUp runs, so any release after a press that landed on a control
            // clears it and repaints, even in the locked area.
            bool down = this.m_cursor.DownControl != null;
            if (e.Button == MouseButtons.Left && !this.IsLocked(e.Y))
                this.m_render.LButtonUp(e.X, e.Y, this.m_cursor);
            if (down)
            {
                this.m_cursor.DownControl = null;
                this.Refresh();
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !this.IsLocked(e.Y))
                this.m_render.LButtonDblClk(e.X, e.Y, this.m_cursor);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Wheel input is blocked whenever the screen is locked, not only below the caption.
            // The delta is halved, so one notch of 120 scrolls by 60.
            if (this.m_cursor.MouseWheelControl != null && !this.m_screenLock)
            {
                this.m_cursor.MouseWheelControl.MouseWheel(e.Delta / 2, this.m_cursor);
                this.Refresh();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.m_render.MouseLeave(this.m_cursor);
            this.m_cursor.OverControl = null;
            this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            this.m_render.Render(g, 0, 0, this.m_cursor);
            // The cover is painted after the content, hiding all of it below the caption.
            if (this.m_screenLock)
            {
                SolidBrush brush = new SolidBrush(UBControl.windowBackColor);
                g.FillRectangle(brush, 0, CaptionHeight, this.Width, this.Height - CaptionHeight);
                brush.Dispose();
            }

            Pen pen = new Pen(UBControl.windowBorderColor);
            g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            pen.Dispose();
        }
    }
}
