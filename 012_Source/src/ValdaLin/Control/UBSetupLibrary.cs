/*
 * Draws a scrollable two-column grid of module cards and turns mouse input into hover, selection,
 * drag and delete actions on it. m_modules is the shared list: _Render, the mouse handlers and
 * RefreshLayout all map index i to column i % 2 and row i / 2, with 60-pixel rows shifted by the
 * scroll offset m_top. A press records m_downIndex, pressedIndex and m_bDownDelete, and the
 * matching release reads them, so a delete or a toggle-off needs both events on the same card.
 * Subclasses fill the list in Open and supply deleting, adding and drop handling through the
 * virtual hooks.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

using ValdaLin.Properties;
using ValdaLin.Data;

namespace ValdaLin.Control
{
    public class UBSetupLibrary : UBControl
    {
        /// <summary>
        /// Vertical scroll offset added to every row's Y; kept at zero or below, as the negative of
        /// m_scrollbar.Pos.
        /// </summary>
        protected float m_top;
        protected IntPtr m_hFont;
        protected bool m_bDownDelete = false;

        protected UBScrollBar m_scrollbar = new UBScrollBar();
        /// <summary>
        /// Indexes into m_modules for the hovered and pressed cards; -1 means none.
        /// </summary>
        protected int m_overIndex = -1;
        protected int m_downIndex = -1;
        protected int m_dragIndex = -1;
        /// <summary>
        /// Whether the pressed module was already selected before the press; _LButtonUp uses it to
        /// deselect that module on release.
        /// </summary>
        private bool pressedIndex;
        /// <summary>
        /// Modules shown in the grid, in display order; index i sits in column i % 2 and row i / 2.
        /// </summary>
        protected List<ModuleInfo> m_modules = new List<ModuleInfo>();

        //////////////////////////////////////////////////////////////////////////
        public UBSetupLibrary()
        {
        }
        public ExpressModel Model { get; set; }

        //////////////////////////////////////////////////////////////////////////
        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Pen borderPen = new Pen(Color.FromArgb(204, 209, 217));
            Pen linePen = new Pen(Color.FromArgb(224, 227, 232), 1.5f);
            SolidBrush bgBrush = new SolidBrush(Color.FromArgb(255, 255, 255));

            // The item loop clips to the control rectangle; the old clip is put back afterwards so
            // the outer border is drawn without that clip.
            Region oldRegion = g.Clip;

            RectangleF rt = m_bounds;
            rt.X += left;
            rt.Y += top;

            GraphicsPath path = GetRoundRect(rt, 6, false, true, true, true);
            g.FillPath(bgBrush, path);

            g.SetClip(rt);

            Font font = new Font("맑은 고딕", 12.0f, FontStyle.Bold);
            SolidBrush brush = new SolidBrush(Color.FromArgb(34, 34, 34));
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.FormatFlags = StringFormatFlags.NoWrap;

            // Column width is the control width minus 16, halved. For a width of 416, WIDTH is
            // 200, so module 3 (column 1, row 1) starts at rt.X + 212 and rt.Y + 67 + m_top, and
            // is 184 wide and 46 high.
            float WIDTH = (m_bounds.Width-16) / 2;
            for( int i=0; i<m_modules.Count; i++ )
            {
                ModuleInfo module = m_modules[i];
                // A module without a bitmap is not drawn but still takes its grid slot, because
                // the position comes from i.
                if (module.GetBitmap() == null) { continue; }
                
                RectangleF rtItem = rt;
                rtItem.X += 12 + (i % 2) * WIDTH;
                rtItem.Y += 7 + (i / 2) * 60 + m_top;
                rtItem.Width = WIDTH - 16;
                rtItem.Height = 46;

                RectangleF rtBitmap = rtItem;
                rtBitmap.X += 10;
                rtBitmap.Y += 7;
                rtBitmap.Width = 32;
                rtBitmap.Height = 32;

                // Skips cards whose icon lies wholly outside the visible area after scrolling.
                if (RectangleF.Intersect(rtBitmap, rt).IsEmpty)
                    continue;

                // One separator per row, drawn at the row's bottom edge when the left-column item
                // is visited.
                if( (i%2)==0 )
                {
                    float y = rt.Y + (i / 2 + 1) * 60 + m_top;
                    g.DrawLine(linePen, m_bounds.X, y, m_bounds.Right, y);    
                }

                RectangleF rtTextArea = rtBitmap;
                rtTextArea.Width += WIDTH - rtBitmap.Width;

                GraphicsPath pathItem = GetRoundRect( rtItem, 4 );
                RectangleF rtBorder = rtItem;
                rtBorder.Inflate(-1, -1);
                GraphicsPath pathBorder = GetRoundRect( rtBorder, 4 );

                // The pressed state wins over hover; a selected module gets the same fill, so the
                // selection stays visible without hover.
                if (cursor.DownControl == this && i == m_downIndex)
                {
                    SolidBrush bg = new SolidBrush(Color.FromArgb(239, 242, 248));
                    g.FillPath(bg, pathItem);
                    bg.Dispose();
                }
                else if (cursor.OverControl == this && i == m_overIndex)
                {
                    SolidBrush bg = new SolidBrush(Color.FromArgb(239, 242, 248));
                    g.FillPath(bg, pathItem);
                    bg.Dispose();
                }

                if (module.IsSelected())
                {
                    SolidBrush bg = new SolidBrush(Color.FromArgb(239, 242, 248));
                    g.FillPath(bg, pathItem);
                    bg.Dispose();
                }

                g.DrawImage( module.GetBitmap(), (int)rtBitmap.X, (int)rtBitmap.Y, (int)rtBitmap.Width, (int)rtBitmap.Height );

                // The name area starts 10 pixels right of the 32-pixel icon; on a 184-wide card it
                // is 184 - 32 - 36 = 116 wide, which leaves room for a delete icon.
                RectangleF rtName = rtItem;
                rtName.X = rtBitmap.Right + 10;
                rtName.Y = rtBitmap.Y + 4;
                rtName.Width = rtItem.Width - rtBitmap.Width - 36;
                rtName.Height = 28;

                // Custom modules show a delete icon 31 pixels in from the card's right edge,
                // centred vertically. _LButtonDown and _LButtonUp rebuild this same rectangle for
                // their hit tests, so a change here must be made there too.
                if (module.IsCustom())
                {
                    rtBitmap.X = rtItem.X + rtItem.Width - 31;
                    rtBitmap.Y = rtItem.Y + rtItem.Height / 2 - Resources.Delete.Height / 2f;
                    rtBitmap.Width = Resources.Delete.Width;
                    rtBitmap.Height = Resources.Delete.Height;

                    g.DrawImage(Resources.Delete, (int)rtBitmap.X, (int)rtBitmap.Y, (int)rtBitmap.Width, (int)rtBitmap.Height);
                }

                g.DrawString(module.Name, font, brush, rtName, format);

                // Dotted outline one pixel inside the card, a little darker (alpha 120) for the
                // pressed card than for the hovered one (alpha 100).
                if (cursor.DownControl == this && i == m_downIndex)
                {
                    Pen pen = new Pen(Color.FromArgb(120, 0, 0, 0));
                    pen.DashStyle = DashStyle.Dot;
                    g.DrawPath(pen, pathBorder);
                    pen.Dispose();
                }
                else if (cursor.OverControl == this && i == m_overIndex)
                {
                    Pen pen = new Pen(Color.FromArgb(100, 0, 0, 0));
                    pen.DashStyle = DashStyle.Dot;
                    g.DrawPath(pen, pathBorder);
                    pen.Dispose();
                }

                pathItem.Dispose();
                pathBorder.Dispose();
            }

            g.Clip = oldRegion;
            g.DrawPath(borderPen, path);

            // The scrollbar is drawn last, over the cards and the border.
            m_scrollbar.Render(g, left + x, top + y, cursor);

            font.Dispose();
            path.Dispose();
            borderPen.Dispose();
            linePen.Dispose();
            bgBrush.Dispose();
            brush.Dispose();
            format.Dispose();
        }
        /// <summary>
        /// Puts a 12-pixel scrollbar on the right edge, inset 10 pixels top and bottom, and sets
        /// its range to the total row height. The row count is Count / 2 + Count % 2, so 5 modules
        /// give 3 rows and a range of 180.
        /// </summary>
        protected override void RefreshLayout()
        {
            m_scrollbar.SetBounds(m_bounds.Width - 12, 10, 12, m_bounds.Height - 20);
            m_scrollbar.SetRange(0, ((m_modules.Count / 2) + (m_modules.Count % 2)) * 60);

            // m_top comes from the scrollbar position and is clamped to zero or below. Writing it
            // back and reading Pos again leaves m_top equal to whatever position the scrollbar
            // keeps.
            m_top = -m_scrollbar.Pos;

            if (m_top > 0)
            {
                m_top = 0;
            }

            m_scrollbar.Pos = -m_top;
            m_top = -m_scrollbar.Pos;
        }       

        /// <summary>
        /// Adds each ModuleLib entry whose id is not already in Model.Modules; the entries are
        /// appended to the current list.
        /// </summary>
        public override void Open(UBCursor cursor)
        {
            for (int i = 0; i < cursor.Model.ModuleLib.Count; i++)
            {
                if (cursor.Model.Modules.FirstOrDefault(x => x.id == cursor.Model.ModuleLib[i].id) == null)
                {
                    m_modules.Add(cursor.Model.ModuleLib[i]);
                }
            }

            RefreshLayout();
        }
        protected override bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            if (m_bVisible == false) return false;

            // The scrollbar gets the press first, in coordinates relative to the control's x and
            // y.
            if (m_scrollbar.LButtonDown(px - x, py - y, cursor))
            {
                return true;
            }

            if (Contains(px, py))
            {
                cursor.DragClear();

                m_downIndex = -1;
                RectangleF rt = m_bounds;
                if (rt.Contains(px, py))
                {
                    cursor.DownControl = this;

                    // Hit test in the same space as m_bounds: column = (px - X) / WIDTH, row = (py
                    // - m_top - Y) / 60, index = column + row * 2. With WIDTH 200, an offset of
                    // (250, 130) and m_top 0, this gives column 1, row 2, index 5.
                    float WIDTH = (m_bounds.Width - 16) / 2;
                    int posX = (int)((px - rt.X) / WIDTH);
                    int posY = (int)((py - m_top - rt.Y) / 60);
                

                    int i = posX + posY * 2;
                    if( i >= 0 && i < m_modules.Count )
                    {
                        m_downIndex = i;

                        // A press on a custom module's delete icon only sets m_bDownDelete and
                        // returns before any selection or dragging; the delete itself happens in
                        // _LButtonUp.
                        if (m_modules[m_downIndex].IsCustom())
                        {
                            RectangleF rtItem = rt;
                            rtItem.X += 12 + (posX % 2) * WIDTH;
                            rtItem.Y += 7 + (posY) * 60 + m_top;
                            rtItem.Width = WIDTH - 16;
                            rtItem.Height = 46;

                            RectangleF del = rtItem;
                            del.X = rtItem.X + rtItem.Width - 31;
                            del.Y = rtItem.Y + rtItem.Height / 2 - Resources.Delete.Height / 2f;
                            del.Width = Resources.Delete.Width;
                            del.Height = Resources.Delete.Height;

                            if (del.Contains(px, py))
                            {
                                m_bDownDelete = true;
                                cursor.Wnd.Refresh();

                                return false;
                            }
                        }

                        pressedIndex = m_modules[m_downIndex].IsSelected();

                        cursor.OpenDrag(this);

                        // The high bit of GetAsyncKeyState is set while Ctrl is held. Without
                        // Ctrl, every module is deselected and the drag list is cleared, so the
                        // pressed module becomes the only selection; with Ctrl, it joins the
                        // current selection.
                        if( ( Win32.GetAsyncKeyState( Keys.ControlKey ) & 0x8000 ) == 0 )
                        {
                            for (int j = 0; j < m_modules.Count; j++)
                            {
                                m_modules[j].SetSelected(false);
                            }

                            cursor.DragClear();
                        }
                        
                        // The pressed module is selected and put in the drag list here; if it was
                        // selected before the press, the release later deselects it through
                        // pressedIndex.
                        m_modules[m_downIndex].SetSelected(true);

                        cursor.AddDragModule(m_modules[m_downIndex]);
                        
                        UBScreenCursor.CreateCustomScreenCursor(m_modules[i], cursor);
                    }
                    cursor.Wnd.Refresh();
                }
            }

            return false;
        }

        /// <summary>
        /// A double-click selects the module under the pointer, adds it to the cursor's drag list
        /// after DragClear, and sends command 1 with this control's ID to Parent when there is one.
        /// </summary>
        protected override bool _LButtonDblClk(float px, float py, UBCursor cursor)
        {
            if (m_bVisible == false) return false;

            if (Contains(px, py))
            {
                cursor.DragClear();

                m_downIndex = -1;
                RectangleF rt = m_bounds;
                if (rt.Contains(px, py))
                {
                    float WIDTH = (m_bounds.Width - 16) / 2;
                    int posX = (int)((px - rt.X) / WIDTH);
                    int posY = (int)((py - m_top - rt.Y) / 60);


                    int i = posX + posY * 2;
                    if (i >= 0 && i < m_modules.Count)
                    {
                        m_modules[i].SetSelected(true);

                        cursor.AddDragModule(m_modules[i]);

                        if (Parent != null)
                        {
                            Parent.Command(ID, 1, cursor);
                        }
                    }
                }
            }

            return false;
        }

        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            // While the scrollbar is being dragged, m_top follows its position and the control
            // repaints.
            if (m_scrollbar.MouseMove(px - x, py - y, cursor))
            {
                m_top = -((float)m_scrollbar.Pos);

                cursor.Wnd.Refresh();
                return true;
            }

            if (Contains(px, py))
            {
                m_overIndex = -1;
                m_dragIndex = -1;
                RectangleF rt = m_bounds;

                // Any move inside the control makes it the wheel target and resets the hover
                // index.
                cursor.MouseWheelControl = this;
                if (rt.Contains(px, py))
                {
                    cursor.OverControl = this;

                    float WIDTH = (m_bounds.Width - 16) / 2;
                    int posX = (int)((px - rt.X) / WIDTH);
                    int posY = (int)((py - m_top - rt.Y) / 60);

                    RectangleF rtItem = rt;
                    rtItem.X += 12 + (posX % 2) * WIDTH;
                    rtItem.Y += 7 + (posY) * 60 + m_top;
                    rtItem.Width = WIDTH - 16;
                    rtItem.Height = 46;

                    // Unlike a click, hover also needs the pointer inside the card itself, so the
                    // gaps between cards and the left margin show no hover.
                    if (rtItem.Contains(px, py) == true)
                    {
                        int i = posX + posY * 2;
                        if (i >= 0 && i < m_modules.Count)
                        {
                            m_overIndex = i;
                        }
                    }
                }

                cursor.Wnd.Refresh();
            }

            return false;
        }

        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            // Releasing the scrollbar syncs m_top to its final position.
            if (m_scrollbar.LButtonUp(px - x, py - y, cursor))
            {
                m_top = -((float)m_scrollbar.Pos);

                cursor.Wnd.Refresh();
                return true;
            }

            if (Contains(px, py))
            {
                RectangleF rt = m_bounds;
                if (rt.Contains(px, py))
                {
                    float WIDTH = (m_bounds.Width - 16) / 2;
                    int posX = (int)((px - rt.X) / WIDTH);
                    int posY = (int)((py - m_top - rt.Y) / 60);


                    int i = posX + posY * 2;
                    if (i >= 0 && i < m_modules.Count )
                    {
                        // Only a release on the same module that was pressed counts.
                        if (i == m_downIndex)
                        {
                            if (m_modules[m_downIndex].IsCustom())
                            {
                                RectangleF rtItem = rt;
                                rtItem.X += 12 + (posX % 2) * WIDTH;
                                rtItem.Y += 7 + (posY) * 60 + m_top;
                                rtItem.Width = WIDTH - 16;
                                rtItem.Height = 46;

                                RectangleF del = rtItem;
                                del.X = rtItem.X + rtItem.Width - 31;
                                del.Y = rtItem.Y + rtItem.Height / 2 - Resources.Delete.Height / 2f;
                                del.Width = Resources.Delete.Width;
                                del.Height = Resources.Delete.Height;

                                // OnDeleteItem runs only when the press also began on the delete
                                // icon; a release on the icon after a press elsewhere on the card
                                // just clears the press state.
                                if (del.Contains(px, py))
                                {
                                    if (m_bDownDelete)
                                    {
                                        OnDeleteItem();
                                    }

                                    m_bDownDelete = false;
                                    cursor.DownControl = null;
                                    cursor.Wnd.Refresh();

                                    return false;
                                }
                            }

                            // Releasing on a module that was selected before the press deselects
                            // it and takes it out of the drag list, so clicking a selected module
                            // toggles it off.
                            if (pressedIndex)
                            {
                                m_modules[m_downIndex].SetSelected(false);
                                cursor.RemoveDragModule(m_modules[m_downIndex]);
                            }
                        }
                    }

                    cursor.Wnd.Refresh();
                }

                // The press state is reset on every release inside the control.
                m_bDownDelete = false;
                cursor.DownControl = null;
            }

            return false;
        }

        /// <summary>
        /// Hook for a subclass to remove the module at m_downIndex after a press and release on its
        /// delete icon.
        /// </summary>
        protected virtual void OnDeleteItem()
        {
        }

        /// <summary>
        /// Hook for a subclass to let the user add an entry.
        /// </summary>
        public virtual void OpenAddDialog(UBCursor cursor)
        {
        }

        /// <summary>
        /// Hook for a subclass to accept modules dragged from another control; it returns how many
        /// it took.
        /// </summary>
        public virtual int DragDrop(UBCursor cursor)
        {
            return 0;
        }

        /// <summary>
        /// Sorts by Name with null or empty names first, then by string.CompareTo, which uses the
        /// current culture. For example, "", "Beta", "Alpha" becomes "", "Alpha", "Beta".
        /// </summary>
        public void SortModule()
        {
            m_modules.Sort((a, b) =>
            {
                if (string.IsNullOrEmpty(a.Name) && string.IsNullOrEmpty(b.Name)) return 0;
                if (string.IsNullOrEmpty(a.Name) && !string.IsNullOrEmpty(b.Name)) return -1;
                if (!string.IsNullOrEmpty(a.Name) && string.IsNullOrEmpty(b.Name)) return 1;

                return a.Name.CompareTo(b.Name);
            });
        }

        /// <summary>
        /// Rebuilds cursor.DragModules from the currently selected modules, in list order.
        /// </summary>
        public void GetSelectedList(UBCursor cursor)
        {
            cursor.DragModules.Clear();

            for (int i = 0; i < m_modules.Count; i++)
            {
                if (m_modules[i].IsSelected())
                {
                    cursor.DragModules.Add(m_modules[i]);
                }
            }
        }
        /// <summary>
        /// After modules were dragged away from this control, keeps only those not in
        /// cursor.DragModules, matched by reference. It then refills m_modules in place, so the
        /// same list instance stays shared with callers.
        /// </summary>
        public override void PostDrag(UBCursor cursor)
        {
            List<ModuleInfo> modules = new List<ModuleInfo>();

            foreach (ModuleInfo module in m_modules)
            {
                if (cursor.DragModules.FirstOrDefault(x => x == module) == null)
                {
                    modules.Add(module);
                }
            }

            m_modules.Clear();
            for (int i = 0; i < modules.Count; i++)
            {
                m_modules.Add(modules[i]);
            }

            RefreshLayout();
        }

        /// <summary>
        /// A positive delta raises m_top, which scrolls toward the top. The scrollbar then decides
        /// the kept position, and m_top is read back from it; no repaint happens here.
        /// </summary>
        public override void MouseWheel(int delta, UBCursor cursor)
        {
            m_top += delta;

            m_scrollbar.Pos = -m_top;

            m_top = -m_scrollbar.Pos;
        }
    }
}
