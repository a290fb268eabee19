/*
 * Displays a banner slideshow for the model's banner list: Open binds the model and loads the
 * list, and Create adds previous/next arrow buttons whose ids (10, 20) Command maps back to banner
 * navigation before asking the main form to refresh. Painting is split in three: _Render draws the
 * white rounded frame, DrawBanner draws the scaled, centred bitmap clipped to that frame, and
 * RenderButton draws the arrows on top. While an animation timer runs, DrawBanner also draws the
 * previous bitmap sliding left.
 */
namespace ValdaLin.View
{
    using System;
    using System.Drawing;
    using System.Drawing.Text;
    using System.IO;
    using System.Windows.Forms;

    using ValdaLin.Control;

    public class UBVwBanner : UBControl
    {
        public UBVwBanner()
        {
            m_btnPrevImage.arrow = UBArrowButton.Arrow.Left;
            m_btnNextImage.arrow = UBArrowButton.Arrow.Right;
        }

        /// <summary>
        /// Set by Open; Create and RefreshLayout can run before that, so they check it for null,
        /// but the image-rectangle and image-state properties read it directly.
        /// </summary>
        public ExpressModel Model { get; set; }

        protected UBArrowButton m_btnPrevImage = new UBArrowButton();
        protected UBArrowButton m_btnNextImage = new UBArrowButton();

        public void NextImage() { if (this.Model != null) this.Model.Banner.GoNextBanner(); }
        public void PrevImage() { if (this.Model != null) this.Model.Banner.GoPrevBanner(); }

        /// <summary>
        /// Scales the current bitmap along its longer side to fill that side of the bounds.
        /// Example: bounds 300x100 and a 600x200 bitmap give fit 0.5 and height 100; a 200x400
        /// bitmap takes the else branch, giving fit 0.25 and width 50. Square bitmaps also fit by
        /// height.
        /// </summary>
        public RectangleF imageRect
        {
            get
            {
                RectangleF rc = m_bounds;
                if (this.Model.Banner.CurrentBitmap != null)
                {
                    float fit;
                    if (this.Model.Banner.CurrentBitmap.Width > this.Model.Banner.CurrentBitmap.Height)
                    {
                        fit = rc.Width / this.Model.Banner.CurrentBitmap.Width;
                        rc.Height = fit * this.Model.Banner.CurrentBitmap.Height;
                    }
                    else
                    {
                        fit = rc.Height / this.Model.Banner.CurrentBitmap.Height;
                        rc.Width = fit * this.Model.Banner.CurrentBitmap.Width;
                    }
                }
                return rc;
            }
        }
        public RectangleF prevImageRect
        {
            get
            {
                RectangleF rc = m_bounds;
                if (this.Model.Banner.PrevBitmap != null)
                {
                    float fit;
                    if (this.Model.Banner.PrevBitmap.Width > this.Model.Banner.PrevBitmap.Height)
                    {
                        fit = rc.Width / this.Model.Banner.PrevBitmap.Width;
                        rc.Height = fit * this.Model.Banner.PrevBitmap.Height;
                    }
                    else
                    {
                        fit = rc.Height / this.Model.Banner.PrevBitmap.Height;
                        rc.Width = fit * this.Model.Banner.PrevBitmap.Width;
                    }
                }
                return rc;
            }
        }
        public bool IsFirstImage { get { return this.Model.Banner.IsFirstImage; } }
        public bool IsLastImage { get { return this.Model.Banner.IsLastImage; } }
        public Bitmap currentBitmap
        {
            get
            {
                if (this.Model == null)
                    return null;
                return this.Model.Banner.CurrentBitmap;
            }
        }
        public Bitmap prevBitmap { get { return this.Model.Banner.PrevBitmap; } }

        public override void Create(int id, float px, float py, float pwidth, float pheight)
        {
            base.Create(id, px, py, pwidth, pheight);

            this.AddControl(m_btnPrevImage);
            this.AddControl(m_btnNextImage);

            // The ids given here are the ones Command switches on; the zero positions are replaced
            // by RefreshLayout.
            m_btnPrevImage.Create(10, 0, 0, 30, 30);
            m_btnNextImage.Create(20, 0, 0, 30, 30);
            RefreshLayout();
        }
        protected override void RefreshLayout()
        {
            float cy = m_bounds.Height / 2;
            // Button side defaults to 30 but shrinks when the banner is narrower than 70, e.g.
            // width 50 gives r = 20, so both buttons fit.
            float r = 30;

            if (m_bounds.Width < r * 2 + 10)
                r = m_bounds.Width / 2 - 5;

            // Buttons sit at the left and right edges, vertically centred on the banner.
            m_btnPrevImage.SetBounds(0, cy - r / 2, r, r);
            m_btnNextImage.SetBounds(m_bounds.Width - r, cy - r / 2, r, r);
            // With zero or one banner there is nothing to navigate, so both arrows are hidden.
            if (this.Model != null && this.Model.Banner.Count <= 1)
            {
                m_btnPrevImage.Visible = false;
                m_btnNextImage.Visible = false;
            }
        }
        protected override void _Render(System.Drawing.Graphics g, float left, float top, UBCursor cursor)
        {
            // Only the background frame is drawn here; the bitmap and buttons come from
            // DrawBanner.
            System.Drawing.Pen pen = new System.Drawing.Pen(Color.FromArgb(204, 209, 217));
            System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(Color.FromArgb(255, 255, 255));
            RectangleF bound = m_bounds;
            bound.X += left; bound.Y += top;
            System.Drawing.Drawing2D.GraphicsPath path = GetRoundRect(bound, 3);

            g.FillPath(br, path);
            g.DrawPath(pen, path);

            br.Dispose();
            pen.Dispose();
            path.Dispose();
        }
        public void RenderButton(System.Drawing.Graphics g, UBCursor cursor)
        {
            for (int i = 0; i < Childs.Count; i++)
                Childs[i].Render(g, m_bounds.X, m_bounds.Y, cursor);
        }
        public override void Command(int id, int cmd, UBCursor cursor)
        {
            switch (id)
            {
                // The cmd argument is ignored; only the button id selects the direction.
                case 10: PrevImage(); cursor.mainForm.Command(UBCmd.IDBannerRefresh); break;
                case 20: NextImage(); cursor.mainForm.Command(UBCmd.IDBannerRefresh); break;
            }
        }
        public override void Open(UBCursor cursor)
        {
            this.Model = cursor.Model;
            this.Model.Banner.LoadBannerList();
        }
        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            if (Contains(px, py))
            {
                this.Model.Banner.ClickBanner();
            }
            // Always reports the click as unhandled, even after it is passed to the banner model.
            return false;
        }
        public void DrawBanner(Graphics g, int animationCount, bool bTimerRunning, UBCursor cursor)
        {
            // This null check also guards the later property reads that use Model directly.
            if (currentBitmap == null)
                return;

            System.Drawing.Region oldregion = g.Clip;
            System.Drawing.RectangleF rc = this.Bounds;
            // Shrinking by one pixel keeps the image inside the frame's border line.
            rc.Inflate(-1, -1);
            System.Drawing.Drawing2D.GraphicsPath path = GetRoundRect(rc, 3);
            g.SetClip(path);

            {
                RectangleF rect = this.imageRect;
                // The scaled image is centred in the bounds; the clip trims any part that
                // overflows them.
                rect.X = Bounds.X + (Bounds.Width - rect.Width) / 2;
                rect.Y = Bounds.Y + (Bounds.Height - rect.Height) / 2;
                if (currentBitmap != null)
                    g.DrawImage(currentBitmap, (int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
            }

            if (bTimerRunning)
            {
                {
                    RectangleF rect = this.prevImageRect;
                    rect.X = Bounds.X + (Bounds.Width - rect.Width) / 2;
                    rect.Y = Bounds.Y + (Bounds.Height - rect.Height) / 2;
                    // The previous image slides left by a fifth of its width per animation step:
                    // with width 250, count 1 shifts it 50 and count 5 shifts it the full 250.
                    rect.X -= (animationCount * 5 * rect.Width / 25);
                    if (prevBitmap != null)
                        g.DrawImage(prevBitmap, (int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
                }
            }

            this.RenderButton(g, cursor);
            // The caller's clip is restored so later drawing is not confined to the banner.
            g.Clip = oldregion;
            path.Dispose();
        }
    }

}
