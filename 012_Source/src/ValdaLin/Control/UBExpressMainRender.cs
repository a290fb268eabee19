/*
 * Root view of the main screen: it owns seven board views and switches between two layouts.
 * ViewMode rebuilds the child list for the chosen layout and repositions the views through
 * RefreshLayout, which also runs whenever Bounds or SetBounds changes. LoadData opens every view
 * with this control's Cursor. _Render paints a white background, draws the current children at
 * their own bounds and, in mode 0 only, overlays the banner image and button.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ValdaLin.Control
{
    public class UBExpressMainRender : UBControl
    {
        /// <summary>
        /// 0 shows all seven views and 1 drops the schedule and banner; any other value leaves no
        /// children and no layout.
        /// </summary>
        protected int m_viewMode = 0;

        protected ValdaLin.View.UBVwCaptionBar m_vwCaptionBar = new ValdaLin.View.UBVwCaptionBar();

        protected ValdaLin.View.UBVwProgramLauncher m_vwProgramLauncher = new ValdaLin.View.UBVwProgramLauncher();

        protected ValdaLin.View.UBVwScheduleBoard m_vwSchedule = new ValdaLin.View.UBVwScheduleBoard();

        protected ValdaLin.View.UBVwHospitalBoard m_vwHospitalBoard = new ValdaLin.View.UBVwHospitalBoard();

        protected ValdaLin.View.UBVwProductBoard m_vwProductBoard = new ValdaLin.View.UBVwProductBoard();

        protected ValdaLin.View.UBVwBanner m_vwBanner = new ValdaLin.View.UBVwBanner();

        protected ValdaLin.View.UBVwStatusBar m_vwStatusBar = new ValdaLin.View.UBVwStatusBar();

        public UBExpressMainRender()
        {
            this.AddControl(this.m_vwCaptionBar);
            this.AddControl(this.m_vwProgramLauncher);
            this.AddControl(this.m_vwSchedule);
            this.AddControl(this.m_vwHospitalBoard);
            this.AddControl(this.m_vwProductBoard);
            this.AddControl(this.m_vwBanner);
            this.AddControl(this.m_vwStatusBar);
            
            // These sizes are provisional. RefreshLayout, called at the end of the constructor and
            // on every resize, overwrites every child's bounds in mode 0.
            this.m_vwCaptionBar.Create(10, 0, 0, this.Bounds.Width, 40);
            this.m_vwProgramLauncher.Create(20, 0, 45, 300, this.Bounds.Height - 80);
            this.m_vwSchedule.Create(30, 305, 45, 300, (this.Bounds.Height - 45) / 2 - 5);
            this.m_vwHospitalBoard.Create(40, 305, 45, 300, 100);
            this.m_vwProductBoard.Create(50, 610, 45, 300, 100);
            this.m_vwBanner.Create(60, 610, 45, 300, 100);
            this.m_vwStatusBar.Create(70, 0, this.Bounds.Height - 30, this.Bounds.Width, 30);

            this.RefreshLayout();
        }

        public int ViewMode
        {
            get
            {
                return m_viewMode;
            }
            set
            {
                // The product board gets the mode before the children are rebuilt. Re-adding the
                // children also copies this control's current Cursor into each one.
                m_viewMode = value;
                this.m_vwProductBoard.ViewMode = m_viewMode;

                this.Childs.Clear();

                // The order of AddControl calls sets mouse-dispatch order, because earlier
                // children get events first.
                switch(m_viewMode)
                {
                    case 0:
                        this.AddControl(this.m_vwCaptionBar);
                        this.AddControl(this.m_vwProgramLauncher);
                        this.AddControl(this.m_vwSchedule);
                        this.AddControl(this.m_vwHospitalBoard);
                        this.AddControl(this.m_vwProductBoard);
                        this.AddControl(this.m_vwBanner);
                        this.AddControl(this.m_vwStatusBar);
                        break;
                    case 1:
                        this.AddControl(this.m_vwCaptionBar);
                        this.AddControl(this.m_vwProgramLauncher);
                        this.AddControl(this.m_vwHospitalBoard);
                        this.AddControl(this.m_vwProductBoard);
                        this.AddControl(this.m_vwStatusBar);
                        break;
                }

                this.RefreshLayout();
            }
        }

        /// <summary>
        /// 초기 데이터 로딩 
        /// </summary>
        public void LoadData()
        {
            // Passes this control's Cursor to every view's Open, including the schedule and banner
            // that mode 1 does not show.
            this.m_vwCaptionBar.Open(Cursor);
            this.m_vwHospitalBoard.Open(Cursor);
            this.m_vwProductBoard.Open(Cursor);
            this.m_vwSchedule.Open(Cursor);
            this.m_vwProgramLauncher.Open(Cursor);
            this.m_vwBanner.Open(Cursor);
            this.m_vwStatusBar.Open(Cursor);
        }


        /// <summary>
        /// Positions are in this control's own space. For a height of 768 in mode 0, the launcher,
        /// hospital board and banner all end at 712, and the status bar covers 722 to 768.
        /// </summary>
        protected override void RefreshLayout()
        {
            switch(m_viewMode)
            {
                case 0:
                    this.m_vwCaptionBar.SetBounds(0, 0, this.Bounds.Width, 34);

                    this.m_vwProgramLauncher.SetBounds(20, 54, 348, this.Bounds.Height - 110);
                    this.m_vwSchedule.SetBounds(388, 54, 307, 344);
                    this.m_vwHospitalBoard.SetBounds(388, 414,
                        307, this.Bounds.Height - 470);
                    this.m_vwProductBoard.SetBounds(711, 54,
                        369, this.Bounds.Height - 100 - 146 - 16);
                    // The banner is placed 16 below the product board's bottom, so the product
                    // board must be laid out first.
                    this.m_vwBanner.SetBounds(711, this.m_vwProductBoard.Bounds.Bottom + 16, 369, 136);
                    this.m_vwStatusBar.SetBounds(0, this.Bounds.Height - 46, this.Bounds.Width, 46);
                    break;
                case 1:
                    this.m_vwCaptionBar.SetBounds(0, 0, this.Bounds.Width, 34);
                    this.m_vwProgramLauncher.SetBounds(20, 54, 348, this.Bounds.Height - 110);
                    // With a height of 768, the product board below this spans 314 to 712,
                    // matching mode 0's bottom edge.
                    this.m_vwHospitalBoard.SetBounds(388, 54, 307, 240);
                    this.m_vwProductBoard.SetBounds(388, 314,
                        307, this.Bounds.Height - 370);
                    this.m_vwStatusBar.SetBounds(0, this.Bounds.Height - 46, this.Bounds.Width, 46);
                    break;
            }
        }

        /// <summary>
        /// Clips to the banner bounds inset by one, centers imageRect in the banner, shrinks it by
        /// 5 on each side and draws it. A 369 by 136 banner with a 300 by 100 image gives a 290 by
        /// 90 picture starting 39.5 across and 23 down from the banner's corner.
        /// </summary>
        private void DrawBanner(Graphics g)
        {
            if (this.m_vwBanner.currentBitmap == null) 
                return;

            Region oldRegion = g.Clip;
            RectangleF clientRect = this.m_vwBanner.Bounds;
            clientRect.Inflate(-1, -1);
            g.SetClip(clientRect);

            RectangleF rc = this.m_vwBanner.imageRect;
            rc.X = m_vwBanner.Bounds.X + (m_vwBanner.Bounds.Width - rc.Width) / 2;
            rc.Y = m_vwBanner.Bounds.Y + (m_vwBanner.Bounds.Height - rc.Height) / 2;
            rc.Inflate(-5, -5);

            g.DrawImage(this.m_vwBanner.currentBitmap, (int)rc.X, (int)rc.Y,
                (int)rc.Width, (int)rc.Height);

            this.m_vwBanner.RenderButton(g, Cursor);

            // Restoring the saved clip keeps later drawing on this Graphics from being clipped to
            // the banner.
            g.Clip = oldRegion;
        }


        /// <summary>
        /// Children are drawn with zero offsets because their bounds are already in this control's
        /// space; left and top are not applied here.
        /// </summary>
        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            RectangleF rc = m_bounds;

            SolidBrush backColor = new SolidBrush(Color.FromArgb(255, 255, 255));
            g.FillRectangle(backColor, rc);

            
            for (int i = 0; i < this.Childs.Count; i++)
            {
                this.Childs[i].Render(g, 0, 0, cursor);
            }

            // The banner is drawn after the children so it sits on top of them; in mode 1 the
            // banner is not a child, so it is skipped.
            if (m_viewMode == 0)
            {
                // 배너
                this.DrawBanner(g);
            }

            backColor.Dispose();
        }
    }
}
