namespace ValdaLin.View
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using ValdaLin.Control;

    /// <summary>
    /// Two stacked board panels (news on top, products below) in view mode 0, or a single news
    /// panel with three tabs in view mode 1. Each panel pairs a tab strip with a list board, and
    /// the selected tab decides which board model the list shows.
    /// </summary>
    public class UBVwProductBoard : UBControl
    {
        /// <summary>
        /// 0 selects the two-panel layout and 1 the single-panel layout. Any other value leaves
        /// RefreshLayout with nothing to do and only the outlines drawn by _Render.
        /// </summary>
        protected int m_viewMode;
        /// <summary>
        /// Board model currently listed in m_newsBoard. It is chosen from cursor.Model by the news
        /// tab's selected index and read by Command for the board search type.
        /// </summary>
        protected AlromexBoardModel m_newsData;
        protected AlromexBoardModel m_productsData;
        /// <summary>
        /// Panel rectangles in this control's local coordinates. RefreshLayout computes them and
        /// _Render fills and outlines them; m_rcProducs is used only in view mode 0.
        /// </summary>
        protected RectangleF m_rcNews;
        protected RectangleF m_rcProducs;
        protected UBTabs m_newsTab = new UBTabs();
        protected UBTabs m_productsTab = new UBTabs();
        protected UBBoardCtrlNews m_newsBoard = new UBBoardCtrlNews();
        protected UBBoardCtrlNews m_productsBoard = new UBBoardCtrlNews();

        /// <summary>
        /// Starts with the same two news tabs that the ViewMode setter installs for mode 0, so a
        /// fresh instance matches mode 0 without calling the setter.
        /// </summary>
        public UBVwProductBoard()
        {
            this.m_newsTab.AddTab("공지사항", 68f);
            this.m_newsTab.AddTab("의료뉴스", 68f);
            this.m_productsTab.AddTab("제품소식", 68f);
            this.m_productsTab.AddTab("FAQ", 68f);
        }

        /// <summary>
        /// The id values match the ids given to the children in Create: 10 and 20 are the tab
        /// strips, and 30 and 40 are the boards. For a tab strip, cmd 0 rebuilds its board from the
        /// newly selected tab, and cmd 1 opens the board search page. That page is built from the
        /// current model's numeric type and the HosNumber of cursor.Model.Data.
        /// </summary>
        public override void Command(int id, int cmd, UBCursor cursor)
        {
            switch (id)
            {
                case 10:
                    switch (cmd)
                    {
                        case 0:
                            this.ReloadNewsBoard(cursor);
                            // Repaint the host window so the rebuilt list and the new marks appear
                            // at once.
                            cursor.Wnd.Refresh();
                            return;

                        case 1:
                            // The page uses whichever model the last load picked, so it follows
                            // the tab that is currently selected.
                            UBProcess.Open(string.Format("https://www.customer-portal.example/CustomerCenter/CCBoardSearch?idx={0}&yoyangNum={1}", (int) this.m_newsData.type, cursor.Model.Data.HosNumber));
                            return;
                    }
                    return;

                case 20:
                    switch (cmd)
                    {
                        case 0:
                            this.ReloadProductBoard(cursor);
                            cursor.Wnd.Refresh();
                            return;

                        case 1:
                            UBProcess.Open(string.Format("https://www.customer-portal.example/CustomerCenter/CCBoardSearch?idx={0}&yoyangNum={1}", (int) this.m_productsData.type, cursor.Model.Data.HosNumber));
                            return;
                    }
                    return;

                case 30:
                    // A board command opens the url of the selected list item. The cast expects
                    // every item in the board to be a UBBoardCtrlItemNews, which Open and the
                    // reload methods ensure by adding only that type.
                    UBProcess.Open(((UBBoardCtrlItemNews) this.m_newsBoard.Selected).data.url);
                    return;

                case 40:
                    UBProcess.Open(((UBBoardCtrlItemNews) this.m_productsBoard.Selected).data.url);
                    return;
            }
        }

        /// <summary>
        /// The child bounds given here are provisional. RefreshLayout at the end replaces them with
        /// the layout for the current view mode, for example moving the news tab from (5, 10) to
        /// (0, 0).
        /// </summary>
        public override void Create(int id, float px, float py, float pwidth, float pheight)
        {
            base.Create(id, px, py, pwidth, pheight);
            this.m_newsTab.Create(10, 5f, 10f, this.m_bounds.Width, this.m_newsTab.TabHeight);
            this.m_productsTab.Create(20, 5f, this.m_bounds.Height / 2f, this.m_bounds.Width, this.m_productsTab.TabHeight);
            this.m_newsBoard.Create(30, 5f, 10f, this.m_bounds.Width, 100f);
            this.m_productsBoard.Create(40, 5f, 10f, this.m_bounds.Width, 100f);
            base.AddControl(this.m_newsTab);
            base.AddControl(this.m_productsTab);
            base.AddControl(this.m_newsBoard);
            base.AddControl(this.m_productsBoard);
            this.RefreshLayout();
        }

        /// <summary>
        /// Loads and fills the news board first, then the product board. LoadNewsBoard clears both
        /// data fields before LoadProductBoard sets m_productsData again. Product data is loaded
        /// and filled even in view mode 1, where the product board is not a child.
        /// </summary>
        public override void Open(UBCursor cursor)
        {
            this.LoadNewsBoard(cursor);
            if (this.m_newsData != null)
            {
                // Clear the old items before refilling, so that reopening does not duplicate the
                // list.
                this.m_newsBoard.DeleteAll(false);
                for (int i = 0; i < this.m_newsData.Board.Count; i++)
                {
                    UBBoardCtrlItemNews item = new UBBoardCtrlItemNews {
                        data = this.m_newsData.Board[i]
                    };
                    this.m_newsBoard.AddData(item);
                }
                this.m_newsBoard.Refresh();
            }
            this.LoadProductBoard(cursor);
            if (this.m_productsData != null)
            {
                this.m_productsBoard.DeleteAll(false);
                for (int j = 0; j < this.m_productsData.Board.Count; j++)
                {
                    UBBoardCtrlItemNews news2 = new UBBoardCtrlItemNews {
                        data = this.m_productsData.Board[j]
                    };
                    this.m_productsBoard.AddData(news2);
                }
                this.m_productsBoard.Refresh();
            }
        }

        /// <summary>
        /// Does the same work as LoadNewsBoard followed by the fill in Open, but it passes true to
        /// each Load, where LoadNewsBoard passes false. It also rebuilds the list directly. The
        /// models loaded and the tab indexes match the current view mode: two tabs in mode 0 and
        /// three in mode 1.
        /// </summary>
        protected void ReloadNewsBoard(UBCursor cursor)
        {
            this.m_newsData = null;
            bool flag = false;
            switch (this.m_viewMode)
            {
                case 0:
                    flag |= cursor.Model.NoticeNews.Load(cursor.Model.Data, true);
                    flag |= cursor.Model.MedicalNews.Load(cursor.Model.Data, true);
                    switch (this.m_newsTab.SelectedIndex)
                    {
                        case 0:
                            this.m_newsData = cursor.Model.NoticeNews;
                            break;

                        case 1:
                            this.m_newsData = cursor.Model.MedicalNews;
                            break;
                    }
                    // The new marks are refreshed for every tab, not only the selected one,
                    // because all models were just loaded.
                    this.m_newsTab.SetNewMark(0, cursor.Model.NoticeNews.HasNew);
                    this.m_newsTab.SetNewMark(1, cursor.Model.MedicalNews.HasNew);
                    this.m_newsBoard.DeleteAll(false);
                    for (int i = 0; i < this.m_newsData.Board.Count; i++)
                    {
                        UBBoardCtrlItemNews item = new UBBoardCtrlItemNews {
                            data = this.m_newsData.Board[i]
                        };
                        this.m_newsBoard.AddData(item);
                    }
                    this.m_newsBoard.Refresh();
                    break;

                case 1:
                    flag |= cursor.Model.NoticeNews.Load(cursor.Model.Data, true);
                    flag |= cursor.Model.ProductNews.Load(cursor.Model.Data, true);
                    flag |= cursor.Model.FAQ.Load(cursor.Model.Data, true);
                    switch (this.m_newsTab.SelectedIndex)
                    {
                        case 0:
                            this.m_newsData = cursor.Model.NoticeNews;
                            break;

                        case 1:
                            this.m_newsData = cursor.Model.ProductNews;
                            break;

                        case 2:
                            this.m_newsData = cursor.Model.FAQ;
                            break;
                    }
                    this.m_newsTab.SetNewMark(0, cursor.Model.NoticeNews.HasNew);
                    this.m_newsTab.SetNewMark(1, cursor.Model.ProductNews.HasNew);
                    this.m_newsTab.SetNewMark(2, cursor.Model.FAQ.HasNew);
                    this.m_newsBoard.DeleteAll(false);
                    for (int j = 0; j < this.m_newsData.Board.Count; j++)
                    {
                        UBBoardCtrlItemNews news = new UBBoardCtrlItemNews {
                            data = this.m_newsData.Board[j]
                        };
                        this.m_newsBoard.AddData(news);
                    }
                    this.m_newsBoard.Refresh();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the product board after a tab change. Both product models are loaded with
        /// false, and their results are not combined or returned.
        /// </summary>
        protected void ReloadProductBoard(UBCursor cursor)
        {
            cursor.Model.ProductNews.Load(cursor.Model.Data, false);
            cursor.Model.FAQ.Load(cursor.Model.Data, false);
            switch (this.m_productsTab.SelectedIndex)
            {
                case 0:
                    this.m_productsData = cursor.Model.ProductNews;
                    break;

                case 1:
                    this.m_productsData = cursor.Model.FAQ;
                    break;
            }
            this.m_productsTab.SetNewMark(0, cursor.Model.ProductNews.HasNew);
            this.m_productsTab.SetNewMark(1, cursor.Model.FAQ.HasNew);
            this.m_productsBoard.DeleteAll(false);
            for (int i = 0; i < this.m_productsData.Board.Count; i++)
            {
                UBBoardCtrlItemNews item = new UBBoardCtrlItemNews {
                    data = this.m_productsData.Board[i]
                };
                this.m_productsBoard.AddData(item);
            }
            this.m_productsBoard.Refresh();
        }

        /// <summary>
        /// Worked example for mode 0 with TabHeight 30 and a height of 500. The news panel starts
        /// at y 38 and ends at 210. The products tab sits at y 230, and its panel starts at y 268
        /// with a height of 232. The product list starts 12 below that, at y 280, and is 220 high.
        /// </summary>
        protected override void RefreshLayout()
        {
            switch (this.m_viewMode)
            {
                case 0:
                {
                    this.m_newsTab.SetBounds(0f, 0f, this.m_bounds.Width, this.m_newsTab.TabHeight);
                    this.m_rcNews.X = 0f;
                    this.m_rcNews.Y = this.m_newsTab.Bounds.Bottom + 8f;
                    this.m_rcNews.Width = this.m_bounds.Width;
                    this.m_rcNews.Height = 172f;
                    // The list is inset 17 from the panel's left and top edges, and 143 leaves a
                    // 12-pixel margin inside the 172-high news panel.
                    this.m_newsBoard.SetBounds(17f, this.m_rcNews.Y + 17f, this.m_bounds.Width - 22f, 143f);
                    this.m_newsBoard.ApplyExtBounds(true, this.m_rcNews);
                    // The products tab sits 20 below the news panel; every position after it is
                    // derived from this one.
                    this.m_productsTab.SetBounds(0f, this.m_rcNews.Bottom + 20f, this.m_bounds.Width, this.m_productsTab.TabHeight);
                    this.m_rcProducs.X = 0f;
                    this.m_rcProducs.Y = this.m_productsTab.Bounds.Bottom + 8f;
                    this.m_rcProducs.Width = this.m_bounds.Width;
                    this.m_rcProducs.Height = this.m_bounds.Height - this.m_rcProducs.Y;
                    this.m_productsBoard.SetBounds(17f, this.m_rcProducs.Y + 12f, this.m_bounds.Width - 22f, (this.m_bounds.Height - this.m_rcProducs.Y) - 12f);
                    this.m_productsBoard.ApplyExtBounds(true, this.m_rcProducs);
                    break;
                }
                case 1:
                    // Mode 1 gives the single news panel everything below its tab, with a 12-pixel
                    // inset for the list on the left and top.
                    this.m_newsTab.SetBounds(0f, 0f, this.m_bounds.Width, this.m_newsTab.TabHeight);
                    this.m_rcNews.X = 0f;
                    this.m_rcNews.Y = this.m_newsTab.Bounds.Bottom + 8f;
                    this.m_rcNews.Width = this.m_bounds.Width;
                    this.m_rcNews.Height = this.m_bounds.Height - this.m_rcNews.Y;
                    this.m_newsBoard.SetBounds(12f, this.m_rcNews.Y + 12f, this.m_bounds.Width - 22f, (this.m_bounds.Height - this.m_rcNews.Y) - 12f);
                    this.m_newsBoard.ApplyExtBounds(true, this.m_rcNews);
                    break;
            }
        }

        /// <summary>
        /// Panel rectangles are local, so they are shifted by this control's bounds plus the parent
        /// offset before drawing. The panels are drawn first, and the children are rendered on top
        /// of them. Each pen, brush and path is disposed here.
        /// </summary>
        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Pen pen = new Pen(Color.FromArgb(0xcc, 0xd1, 0xd9));
            SolidBrush brush = new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff));
            RectangleF rect = this.m_rcNews;
            rect.X += this.m_bounds.X + left;
            rect.Y += this.m_bounds.Y + top;
            GraphicsPath path = UBControl.GetRoundRect(rect, 3f);
            g.FillPath(brush, path);
            g.DrawPath(pen, path);
            if (this.m_viewMode == 0)
            {
                // Dispose the first path before replacing it; the final Dispose at the end only
                // covers the second path.
                path.Dispose();
                rect = this.m_rcProducs;
                rect.X += this.m_bounds.X + left;
                rect.Y += this.m_bounds.Y + top;
                path = UBControl.GetRoundRect(rect, 3f);
                g.FillPath(brush, path);
                g.DrawPath(pen, path);
            }
            for (int i = 0; i < this.Childs.Count; i++)
            {
                this.Childs[i].Render(g, this.x + left, this.y + top, cursor);
            }
            brush.Dispose();
            pen.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// Clears both data fields, then loads the models for the current view mode and picks the
        /// one for the selected news tab. It returns true if any Load call returned true.
        /// </summary>
        protected bool LoadNewsBoard(UBCursor cursor)
        {
            this.m_newsData = null;
            this.m_productsData = null;
            bool flag = false;
            switch (this.m_viewMode)
            {
                case 0:
                    flag |= cursor.Model.NoticeNews.Load(cursor.Model.Data, false);
                    flag |= cursor.Model.MedicalNews.Load(cursor.Model.Data, false);
                    switch (this.m_newsTab.SelectedIndex)
                    {
                        case 0:
                        // Index 2 exists only in mode 1's three-tab strip. After a switch back to
                        // mode 0, a leftover selection of 2 is reset to the first tab.
                        case 2:
                            this.m_newsTab.SelectedIndex = 0;
                            this.m_newsData = cursor.Model.NoticeNews;
                            break;

                        case 1:
                            this.m_newsData = cursor.Model.MedicalNews;
                            break;
                    }
                    this.m_newsTab.SetNewMark(0, cursor.Model.NoticeNews.HasNew);
                    this.m_newsTab.SetNewMark(1, cursor.Model.MedicalNews.HasNew);
                    break;

                case 1:
                    flag |= cursor.Model.NoticeNews.Load(cursor.Model.Data, false);
                    flag |= cursor.Model.ProductNews.Load(cursor.Model.Data, false);
                    flag |= cursor.Model.FAQ.Load(cursor.Model.Data, false);
                    switch (this.m_newsTab.SelectedIndex)
                    {
                        case 0:
                            this.m_newsData = cursor.Model.NoticeNews;
                            break;

                        case 1:
                            this.m_newsData = cursor.Model.ProductNews;
                            break;

                        case 2:
                            this.m_newsData = cursor.Model.FAQ;
                            break;
                    }
                    this.m_newsTab.SetNewMark(0, cursor.Model.NoticeNews.HasNew);
                    this.m_newsTab.SetNewMark(1, cursor.Model.ProductNews.HasNew);
                    this.m_newsTab.SetNewMark(2, cursor.Model.FAQ.HasNew);
                    break;
            }
            return flag;
        }

        /// <summary>
        /// Loads both product models and returns true if either Load returned true. It picks the
        /// model for the selected products tab and updates both new marks.
        /// </summary>
        protected bool LoadProductBoard(UBCursor cursor)
        {
            bool flag = cursor.Model.ProductNews.Load(cursor.Model.Data, false);
            flag |= cursor.Model.FAQ.Load(cursor.Model.Data, false);
            switch (this.m_productsTab.SelectedIndex)
            {
                case 0:
                    this.m_productsData = cursor.Model.ProductNews;
                    break;

                case 1:
                    this.m_productsData = cursor.Model.FAQ;
                    break;
            }
            this.m_productsTab.SetNewMark(0, cursor.Model.ProductNews.HasNew);
            this.m_productsTab.SetNewMark(1, cursor.Model.FAQ.HasNew);
            return flag;
        }

        /// <summary>
        /// Setting the mode rebuilds the child list and the news tabs, then lays out again. Mode 0
        /// re-adds all four children; mode 1 adds only the news tab and the news board, so the
        /// product controls neither render nor take commands. Any other value keeps the existing
        /// children and tabs.
        /// </summary>
        public int ViewMode
        {
            get
            {
                return this.m_viewMode;
            }
            set
            {
                this.m_viewMode = value;
                switch (this.m_viewMode)
                {
                    case 0:
                        this.Childs.Clear();
                        this.AddControl(this.m_newsTab);
                        this.AddControl(this.m_productsTab);
                        this.AddControl(this.m_newsBoard);
                        this.AddControl(this.m_productsBoard);
                        // The tabs are rebuilt after Clear so their indexes line up with the
                        // SetNewMark indexes and the model choices in the load methods.
                        this.m_newsTab.Clear();
                        this.m_newsTab.TabWidth = 100f;
                        this.m_newsTab.AddTab("공지사항", 68f);
                        this.m_newsTab.AddTab("의료뉴스", 68f);
                        break;

                    case 1:
                        this.Childs.Clear();
                        this.AddControl(this.m_newsTab);
                        this.AddControl(this.m_newsBoard);
                        this.m_newsTab.Clear();
                        // A narrower tab width is used here because mode 1 puts three tabs in the
                        // strip instead of two.
                        this.m_newsTab.TabWidth = 90f;
                        this.m_newsTab.AddTab("공지사항", 68f);
                        this.m_newsTab.AddTab("제품소식", 68f);
                        this.m_newsTab.AddTab("FAQ", 68f);
                        break;
                }
                this.RefreshLayout();
            }
        }
    }
}
