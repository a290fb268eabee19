/*
 * Shows a rounded white panel holding a notice list and a plus button that opens a dialog for a
 * new notice. LoadData reloads the notice model and refills the list, filtered by GroupID, the
 * user's group and the admin flag. Open and ApplyFilter call LoadData. So do the edit and new
 * dialogs whenever they close with any result but Cancel. Mouse presses or moves inside the panel
 * make the list the mouse-wheel target.
 */
namespace ValdaLin.View
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using ValdaLin.Control;

    public class UBVwHospitalBoard : UBControl
    {
        protected UBPlusButton m_btnNew = new UBPlusButton();
        protected UBBoardCtrlHospital m_noticeBoard = new UBBoardCtrlHospital();

        public UBVwHospitalBoard()
        {
            // 0 selects the default filter used in LoadData.
            this.GroupID = 0;
            this.m_btnNew.Icon = global::ValdaLin.Properties.Resources.NewArticle;
            this.m_noticeBoard.NoDataString = "등록된 공지가 없습니다.";
        }

        /// <summary>
        /// Id 10 comes from the list and edits its selected item, and id 20 comes from the plus
        /// button and creates a new one. Both hide the list's tool window before showing a modal
        /// dialog, and dispose the dialog afterwards.
        /// </summary>
        public override void Command(int id, int cmd, UBCursor cursor)
        {
            switch (id)
            {
                case 10:
                {
                    this.m_noticeBoard.HideToolWnd();
                    BoardDlg dlg = new BoardDlg {
                        Model = cursor.Model.Notice,
                        CommonData = cursor.Model.Data,
                        Data = ((UBBoardCtrlItemHospitalNotice) this.m_noticeBoard.Selected).data
                    };
                    if (dlg.ShowDialog(cursor.Wnd) != DialogResult.Cancel)
                    {
                        this.LoadData(cursor);
                    }
                    dlg.Dispose();
                    return;
                }
                case 20:
                {
                    this.m_noticeBoard.HideToolWnd();
                    BoardDlg dlg2 = new BoardDlg {
                        Model = cursor.Model.Notice,
                        CommonData = cursor.Model.Data
                    };
                    if (dlg2.ShowDialog(cursor.Wnd) != DialogResult.Cancel)
                    {
                        this.LoadData(cursor);
                    }
                    dlg2.Dispose();
                    return;
                }
            }
        }

        public override void Create(int id, float px, float py, float pwidth, float pheight)
        {
            base.Create(id, px, py, pwidth, pheight);
            this.m_noticeBoard.ItemHeight = 54f;
            // These bounds are only initial; RefreshLayout at the end replaces them.
            this.m_noticeBoard.Create(10, 5f, 25f, base.width - 10f, base.height - 25f);
            this.m_btnNew.Create(20, 5f, 10f, 20f, 20f);
            base.AddControl(this.m_noticeBoard);
            base.AddControl(this.m_btnNew);
            this.RefreshLayout();
        }

        public void ApplyFilter(int pGroupID, UBCursor cursor)
        {
            this.GroupID = pGroupID;
            this.LoadData(cursor);
        }

        /// <summary>
        /// Clears the list without the flag DeleteAll takes, then adds only the notices that pass
        /// the filter, and refreshes once at the end.
        /// </summary>
        protected void LoadData(UBCursor cursor)
        {
            cursor.Model.Notice.Load();
            this.m_noticeBoard.DeleteAll(false);
            for (int i = 0; i < cursor.Model.Notice.List.Count; i++)
            {
                bool flag = false;
                // With GroupID 0, a notice is kept if its group is 0 or the user's own group, or
                // if the user's pinfoadmin is "1", which keeps every notice.
                if (this.GroupID == 0)
                {
                    if (this.GroupID == cursor.Model.Notice.List[i].groupid)
                    {
                        flag = true;
                    }
                    if (cursor.Model.Data.GroupID == cursor.Model.Notice.List[i].groupid)
                    {
                        flag = true;
                    }
                    if (cursor.Model.Data.User.pinfoadmin == "1")
                    {
                        flag = true;
                    }
                }
                else if (this.GroupID == cursor.Model.Notice.List[i].groupid)
                {
                    if (cursor.Model.Data.GroupID == cursor.Model.Notice.List[i].groupid)
                    {
                        flag = true;
                    }
                    if (cursor.Model.Data.User.pinfoadmin == "1")
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    UBBoardCtrlItemHospitalNotice item = new UBBoardCtrlItemHospitalNotice {
                        data = cursor.Model.Notice.List[i]
                    };
                    this.m_noticeBoard.AddData(item);
                }
            }
            this.m_noticeBoard.Refresh();
        }

        public override void Open(UBCursor cursor)
        {
            this.LoadData(cursor);
        }

        protected override void RefreshLayout()
        {
            // The plus button is 26 by 26 at the top right. The list starts 54 down with a
            // 16-pixel left margin. Its extended bounds start at 42 and reach 30 pixels lower at
            // the bottom.
            this.m_btnNew.SetBounds(base.m_bounds.Width - 26f, 5f, 26f, 26f);
            this.m_noticeBoard.SetBounds(16f, 54f, base.m_bounds.Width - 19f, base.m_bounds.Height - 70f);
            this.m_noticeBoard.ApplyExtBounds(true, new RectangleF(16f, 42f, base.m_bounds.Width - 19f, base.m_bounds.Height - 40f));
        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Pen pen = new Pen(Color.FromArgb(0xcc, 0xd1, 0xd9));
            SolidBrush brush = new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff));
            RectangleF rect = this.m_bounds;
            rect.X += left;
            rect.Y += top;
            // The white rounded body starts 38 pixels below the panel top, leaving a strip above
            // it unfilled.
            RectangleF tf2 = rect;
            tf2.Y += 38f;
            tf2.Height -= 38f;
            GraphicsPath path = UBControl.GetRoundRect(tf2, 6f);
            g.FillPath(brush, path);
            g.DrawPath(pen, path);
            Font font = new Font("맑은 고딕", 10f, FontStyle.Bold);
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            SolidBrush brush2 = new SolidBrush(Color.FromArgb(120, 120, 120));
            for (int i = 0; i < this.Childs.Count; i++)
            {
                // Children are offset by this panel's own position plus the parent offset.
                this.Childs[i].Render(g, this.x + left, this.y + top, cursor);
            }
            path.Dispose();
            brush2.Dispose();
            font.Dispose();
            format.Dispose();
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Hovering or clicking anywhere in the panel routes wheel scrolling to the list, then
        /// normal handling continues.
        /// </summary>
        protected override bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            if (this.Contains(px, py))
            {
                cursor.MouseWheelControl = this.m_noticeBoard;
            }
            return base._LButtonDown(px, py, cursor);
        }

        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            if (this.Contains(px, py))
            {
                cursor.MouseWheelControl = this.m_noticeBoard;
            }
            return base._MouseMove(px, py, cursor);
        }

        public int GroupID { get; set; }

        /// <summary>
        /// Write-only; the value is passed straight to the list.
        /// </summary>
        public bool KeepTop
        {
            set
            {
                this.m_noticeBoard.KeepTop = value;
            }
        }
    }
}
