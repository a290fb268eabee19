/*
 * Builds a two-tab setup panel. The first tab pairs a list of chosen programs with three
 * switchable source libraries (program, web site, file) and add/remove buttons; the second shows a
 * screen-size view. Create builds and registers the children, RefreshLayout then sets their real
 * positions, and Open hands the cursor's model to the libraries and screen before opening each
 * child. Children report back through Command using their creation ids. Moves call the source's
 * GetSelectedList with the shared cursor, then the target's PutSelectedList or DragDrop, then the
 * source's PostDrag.
 */
using System;
using System.Drawing;
using ValdaLin.Control;

namespace ValdaLin
{
    public class UBVwSetup : UBControl
    {
        protected UBTabs		m_setupTab		= new UBTabs();
        protected UBVwSetupProgramList m_programList = new UBVwSetupProgramList();
        protected UBButton		m_btnAdd		= new UBButton();
        protected UBButton		m_btnDelete		= new UBButton();
        /// <summary>
        /// SelectedIndex 0, 1 and 2 select m_library, m_webLibrary and m_fileLibrary respectively
        /// in ConstructLibrary.
        /// </summary>
        protected UBVwSetupProgramLibraryTab m_programTab = new UBVwSetupProgramLibraryTab();
        protected UBVwSetupProgramLibrary m_library = new UBVwSetupProgramLibrary();
        protected UBVwSetupWebLibrary m_webLibrary = new UBVwSetupWebLibrary();
        protected UBVwSetupFileLibrary m_fileLibrary = new UBVwSetupFileLibrary();
        protected UBVwSetupScreen m_screen = new UBVwSetupScreen();
        protected UBButton		m_btnSave		= new UBButton();
        /// <summary>
        /// The site and file registration buttons are shown only while the web or file library tab
        /// is selected.
        /// </summary>
        protected UBButton m_btnAddSite = new UBButton();
        protected UBButton m_btnAddFile = new UBButton();

        public UBVwSetup()
        {
            m_setupTab.AddTab("바로가기 설정", 93);
            m_setupTab.AddTab("화면크기 설정", 93);

            m_programTab.AddTab("의사랑", 90);
            m_programTab.AddTab("웹사이트", 90);
            m_programTab.AddTab("파일", 90);

            m_btnAdd.Caption = "◀ 추가";
            m_btnDelete.Caption = "제외 ▶";
            m_btnSave.BackColor = UBControl.controlActiveBackColor;
            m_btnSave.TextColor = Color.FromArgb(255, 255, 255);
            m_btnSave.BorderColor = UBControl.controlActiveBorderColor;
            m_btnSave.Caption = "저장";
            m_btnAddSite.Caption = "사이트 등록";
            m_btnAddFile.Caption = "파일 등록";
        }

        public override void Create(int id, float px, float py, float pwidth, float pheight)
        {
            base.Create(id, px, py, pwidth, pheight);

            m_setupTab.HasRefreshButton = false;
            // Each creation id is also a command id in Command. Ids 10 to 15 are the tabs, the
            // program list and the libraries, 30 and 40 are add and remove, 100 is save, and 110
            // and 120 open the add dialogs. The positions given here are provisional, because
            // RefreshLayout overrides them at the end of Create.
            m_setupTab.Create(10, 20, 10, (m_bounds.Width - 30), m_setupTab.TabHeight);
            m_programList.Create(11, 5, 10, m_bounds.Width / 2 - 30, 100);
            m_programTab.Create(12, 504, 10, 100, 100);
            m_library.Create(13, 35 + m_bounds.Width / 2 + 30, 10, 100, 100);
            m_webLibrary.Create(14, 35 + m_bounds.Width / 2 + 30, 10, 100, 100);
            // Of the three libraries, only m_library starts visible; ConstructLibrary changes this
            // later.
            m_webLibrary.Visible = false;

            m_fileLibrary.Create(15, 35 + m_bounds.Width / 2 + 30, 10, 100, 100);
            m_fileLibrary.Visible = false;
            m_screen.Create(20, 35, 10, 100, 100);
            m_screen.Visible = false;
            m_btnAdd.Create(30, 35, 10, 40, 40);
            m_btnDelete.Create(40, 35, 10, 40, 40);

            m_btnSave.Create(100, (m_bounds.Width / 2) - 50, m_bounds.Height - 30, 100, 25);

            // Created with zero size; RefreshLayout gives these buttons their real bounds.
            m_btnAddSite.Create(110, 0, 0, 0, 0);
            m_btnAddSite.Visible = false;
            m_btnAddFile.Create(120, 0, 0, 0, 0);
            m_btnAddFile.Visible = false;

            // _Render and Open walk Childs in index order.
            this.AddControl(m_setupTab);
            this.AddControl(m_programList);
            this.AddControl(m_library);
            this.AddControl(m_webLibrary);
            this.AddControl(m_fileLibrary);
            this.AddControl(m_screen);
            this.AddControl(m_btnAdd);
            this.AddControl(m_btnDelete);
            this.AddControl(m_programTab);
            this.AddControl(m_btnSave);
            this.AddControl(m_btnAddSite);
            this.AddControl(m_btnAddFile);

            RefreshLayout();
        }

        protected override void RefreshLayout()
        {
            // Most bounds are fixed pixels. Only the save and registration buttons follow
            // m_bounds, anchored to the bottom-right. With a width of 928 and a height of 600,
            // save sits at x 838 and y 550. The site button sits at x 741 and the file button at x
            // 753, and both end at x 830, leaving an 8-pixel gap before save.
            m_setupTab.SetBounds(20, 20, 200, m_setupTab.TabHeight);
            m_programList.SetBounds(20, 70, 404, 480);
            m_programTab.SetBounds(504, 41, 300, m_programTab.TabHeight);
            m_library.SetBounds(504, 70, 405, 480);
            m_webLibrary.SetBounds(504, 70, 405, 480);
            m_fileLibrary.SetBounds(504, 70, 405, 480);
            m_btnAdd.SetBounds(432, 272, 64, 30);
            m_btnDelete.SetBounds(432, 318, 64, 30);
            // m_screen covers the same area as the list and the libraries, so ConstructSetup shows
            // one side or the other, never both.
            m_screen.SetBounds(20, 70, 888, 480);
            m_btnSave.SetBounds(m_bounds.Width - 70 - 20, m_bounds.Height - 20 - 30, 70, 30);
            m_btnAddSite.SetBounds(m_bounds.Width - 90 - 89 - 8, m_bounds.Height - 20 - 30, 89, 30);
            m_btnAddFile.SetBounds(m_bounds.Width - 90 - 77 - 8, m_bounds.Height - 20 - 30, 77, 30);
        }

        protected override void _Render(System.Drawing.Graphics g, float left, float top, UBCursor cursor)
        {
            for (int i = 0; i < this.Childs.Count; i++)
            {
                // Each child is drawn at this control's x and y plus the origin passed in.
                Childs[i].Render(g, (x + left), (y + top), cursor);
            }
        }

        public override void Open(UBCursor cursor)
        {
            // Models and the wheel target are assigned before the loop, so every child already has
            // them when its own Open runs.
            m_library.Model = cursor.Model;
            m_webLibrary.Model = cursor.Model;
            m_fileLibrary.Model = cursor.Model;
            m_screen.Cursor = cursor;
            cursor.MouseMainWheelControl = m_programList;
            cursor.MouseWheelControl = m_programList;

            for (int i = 0; i < this.Childs.Count; i++)
            {
                Childs[i].Open(cursor);
            }
        }

        public override void Command(int id, int cmd, UBCursor cursor)
        {
            switch (id)
            {
                case 10:
                    ConstructSetup(cursor);
                    cursor.Wnd.Refresh();
                    break;
                // A command from the program list reuses the remove path (40). A command from any
                // library (13 to 15) reuses the add path (30).
                case 11:
                    Command(40, 0, cursor);
                    break;
                case 13:
                case 14:
                case 15:
                    Command(30, 0, cursor);
                    break;
                case 12:
                    ConstructLibrary(cursor);
                    cursor.Wnd.Refresh();
                    break;
                // Only the visible library acts as the source. If none is visible, nothing moves.
                case 30:
                    if (m_library.Visible)
                    {
                        m_library.GetSelectedList(cursor);
                        m_programList.PutSelectedList(cursor, true);
                        m_library.PostDrag(cursor);
                    }
                    else if (m_webLibrary.Visible)
                    {
                        m_webLibrary.GetSelectedList(cursor);
                        m_programList.PutSelectedList(cursor, true);
                        m_webLibrary.PostDrag(cursor);
                    }
                    else if (m_fileLibrary.Visible)
                    {
                        m_fileLibrary.GetSelectedList(cursor);
                        m_programList.PutSelectedList(cursor, true);
                        m_fileLibrary.PostDrag(cursor);
                    }
                    break;
                // The program list's selection is handed to this class's PutSelectedList, which
                // offers it to all three libraries and then switches to the library tab that took
                // the most.
                case 40:
                    m_programList.GetSelectedList(cursor);
                    PutSelectedList(cursor);
                    m_programList.PostDrag(cursor);
                    break;
                case 100:
                    SaveConfig(cursor);
                    // After saving, the window's DialogResult is set to OK.
                    cursor.Wnd.DialogResult = System.Windows.Forms.DialogResult.OK;
                   
                    break;
                case 110:
                    m_webLibrary.OpenAddDialog(cursor);
                    break;
                case 120:
                    m_fileLibrary.OpenAddDialog(cursor);
                    break;
            }
        }

        protected void SaveConfig(UBCursor cursor)
        {
            // Each model list is cleared and refilled in order, so the control contents replace
            // the stored ones rather than merge with them. m_library's contents are not copied
            // back.
            cursor.Model.Modules.Clear();
            for (int i = 0; i < m_programList.Modules.Count; i++) cursor.Model.Modules.Add(m_programList.Modules[i]);

            cursor.Model.CustomUrlLib.Clear();
            for (int i = 0; i < m_webLibrary.Modules.Count; i++) cursor.Model.CustomUrlLib.Add(m_webLibrary.Modules[i]);
            
            cursor.Model.CustomFileLib.Clear();
            for (int i = 0; i < m_fileLibrary.Modules.Count; i++) cursor.Model.CustomFileLib.Add(m_fileLibrary.Modules[i]);
            
            // The module libraries are saved first. Then the screen's view mode is written into
            // the config, and the config is saved.
            cursor.Model.SaveCustomModuleLibrary();

            cursor.Model.Config.viewMode = m_screen.ViewMode;
            cursor.Model.SaveConfig();
        }

        protected void ConstructSetup(UBCursor cursor)
        {
            // Indices other than 0 and 1 leave visibility untouched.
            switch (m_setupTab.SelectedIndex)
            {
                case 0:
                    m_programList.Visible = true;
                    m_programTab.Visible = true;
                    // All three libraries are made visible here. ConstructLibrary then hides two
                    // of them according to m_programTab and shows the matching registration
                    // button.
                    m_fileLibrary.Visible = true;
                    m_webLibrary.Visible = true;
                    m_library.Visible = true;
                    m_btnAdd.Visible = true;
                    m_btnDelete.Visible = true;
                    m_screen.Visible = false;
                    m_btnSave.Visible = true;
                    ConstructLibrary(cursor);
                    cursor.MouseWheelControl = null;
                    cursor.MouseMainWheelControl = m_programList;

                    break;
                case 1:
                    m_programList.Visible = false;
                    m_programTab.Visible = false;
                    m_fileLibrary.Visible = false;
                    m_webLibrary.Visible = false;
                    m_library.Visible = false;
                    m_btnAdd.Visible = false;
                    m_btnDelete.Visible = false;
                    m_btnSave.Visible = true;
                    m_btnAddFile.Visible = false;
                    m_btnAddSite.Visible = false;
                    m_screen.Visible = true;
                    // On the screen tab, no control receives wheel events.
                    cursor.MouseWheelControl = null;
                    cursor.MouseMainWheelControl = null;
                    break;
            }
        }

        protected void ConstructLibrary(UBCursor cursor)
        {
            // An index outside 0 to 2 leaves every library and button as it was.
            switch (m_programTab.SelectedIndex)
            {
                case 0:
                    m_library.Visible = true;
                    m_webLibrary.Visible = false;
                    m_fileLibrary.Visible = false;
                    m_btnAddSite.Visible = false;
                    m_btnAddFile.Visible = false;
                    break;
                case 1:
                    m_library.Visible = false;
                    m_webLibrary.Visible = true;
                    m_fileLibrary.Visible = false;
                    m_btnAddSite.Visible = true;
                    m_btnAddFile.Visible = false;
                    break;
                case 2:
                    m_library.Visible = false;
                    m_webLibrary.Visible = false;
                    m_fileLibrary.Visible = true;
                    m_btnAddSite.Visible = false;
                    m_btnAddFile.Visible = true;
                    break;
            }
        }

        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
                // Drops are handled only on the shortcut tab, where some library is visible. The
                // test uses m_library's area, which RefreshLayout also gives to the web and file
                // libraries.
                if (m_library.Visible || m_webLibrary.Visible || m_fileLibrary.Visible)
                {
                    if (m_library.Contains(px, py))
                    {
                        // Only a non-empty drag that started in the program list is accepted.
                        if (cursor.DragModules.Count > 0 && ReferenceEquals(cursor.DragControl, m_programList))
                        {
                            // All three libraries are offered the drop, and the tab goes to the
                            // largest return value. Ties favour the program library, then the web
                            // library. For example, l=0, r=2 and f=0 give a max of 2, which
                            // selects tab 1.
                            int l = m_library.DragDrop(cursor);
                            int r = m_webLibrary.DragDrop(cursor);
                            int f = m_fileLibrary.DragDrop(cursor);
                            var max = Math.Max(f, Math.Max(l, r));
                            if (max == l)
                            {
                                m_programTab.SelectedIndex = 0;
                            }
                            else if(max == r)
                            {
                                m_programTab.SelectedIndex = 1;
                            }
                            else if (max == f)
                            {
                                m_programTab.SelectedIndex = 2;
                            }
                            this.ConstructLibrary(cursor);
                            // DragControl is the program list here. It is finished first, then the
                            // carried modules are cleared, then the list's PostDrag runs again
                            // with an empty drag set.
                            cursor.DragControl.PostDrag(cursor);
                            cursor.DragModules.Clear();
                            m_programList.PostDrag(cursor);
                        }
                    }
                }

            // The base handler runs for every release, whether or not a drop was handled.
            return base._LButtonUp(px, py, cursor);
        }

        /// <summary>
        /// Uses the same distribution and tab choice as the drop in _LButtonUp, but leaves clearing
        /// the drag and finishing the source to the caller.
        /// </summary>
        protected void PutSelectedList(UBCursor cursor)
        {
            int l = m_library.DragDrop(cursor);
            int r = m_webLibrary.DragDrop(cursor);
            int f = m_fileLibrary.DragDrop(cursor);
            var max = Math.Max(f, Math.Max(l, r));
            if (max == l)
            {
                m_programTab.SelectedIndex = 0;
            }
            else if (max == r)
            {
                m_programTab.SelectedIndex = 1;
            }
            else if (max == f)
            {
                m_programTab.SelectedIndex = 2;
            }
            this.ConstructLibrary(cursor);
        }
    }
}
