/*
 * Draws a horizontal strip of tabs laid out left to right from LeftOffset, each as wide as its
 * stored width plus the New bitmap when its mark is set, and tracks which one is selected. A press
 * selects the tab under the cursor. A release on the already selected tab sends Parent.Command
 * with command 0, so pressing and releasing on the same tab reports it. An optional refresh button
 * child with ID 10 sits in the bottom-right corner, and its command is passed to the parent as
 * command 1. Rendering and both hit tests compute tab widths the same way, so they must change
 * together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ValdaLin.Control
{
    public class UBTabs : UBControl
    {
        /// <summary>
        /// Created with ID 10 in Create; Command relies on that ID to recognize this button.
        /// </summary>
        protected UBPlusButton m_btnRefresh = new UBPlusButton();
        /// <summary>
        /// A struct, so entries read from m_tabs are copies; changing one means writing the copy
        /// back, as SetNewMark does.
        /// </summary>
        protected struct TabInfo
        {
            public string title;
            public float width;
            public bool newMark;
        }
        protected System.Collections.Generic.List<TabInfo> m_tabs = new System.Collections.Generic.List<TabInfo>();
        protected System.Drawing.Bitmap m_newBitmap = ValdaLin.Properties.Resources.New;

        public UBTabs()
        {
            TabHeight = 30;
            TabWidth = 100;
            LeftOffset = 0;
            TabGap = 0;
            SelectedIndex = -1;
            HasRefreshButton = true;

            m_btnRefresh.Icon = ValdaLin.Properties.Resources.ViewList;
        }
        /// <summary>
        /// Appends on the right; the first tab added while SelectedIndex is -1 becomes selected.
        /// </summary>
        public void AddTab(string title, float width = 80)
        {
            TabInfo ti = new TabInfo();
            ti.title = title;
            ti.width = width;
            m_tabs.Add(ti);
            if (SelectedIndex == -1)
                SelectedIndex = 0;
        }
        public void Clear()
        {
            // SelectedIndex is left unchanged when all tabs are removed.
            m_tabs.Clear();
        }
        /// <summary>
        /// Removes only the first tab whose title matches exactly; SelectedIndex is not adjusted,
        /// so the selection can move to the following tab.
        /// </summary>
        public void RemoveTab(string title)
        {
            for (int i = 0; i < m_tabs.Count; i++)
            {
                if (m_tabs[i].title == title)
                {
                    m_tabs.RemoveAt(i);
                    return;
                }
            }
        }
        public bool HasRefreshButton
        {
            get;
            set;
        }
        /// <summary>
        /// HasRefreshButton must be set before this call; the button is placed 26 by 26 at the
        /// bottom-right corner of the bounds and added as a child.
        /// </summary>
        public override void Create(int id, float px, float py, float pwidth, float pheight)
        {
            base.Create(id, px, py, pwidth, pheight);
            if (HasRefreshButton)
            {
                m_btnRefresh.Create(10, m_bounds.Width - 26, m_bounds.Height - 26, 26, 26);
                AddControl(m_btnRefresh);
            }
        }
        protected override void RefreshLayout()
        {
            // Repositions the button on each layout refresh, even when HasRefreshButton was false
            // and the button was never added.
            m_btnRefresh.SetBounds(m_bounds.Width - 26, m_bounds.Height - 26, 26, 26);
        }
        public void SetNewMark(int index, bool v)
        {
            // An index outside m_tabs throws ArgumentOutOfRangeException from the list indexer; a
            // marked tab grows by the bitmap width in both rendering and hit tests.
            TabInfo ti = this.m_tabs[index];
            ti.newMark = v;
            this.m_tabs[index] = ti;
        }
        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {

            RectangleF rc = this.m_bounds;
            rc.X += left;
            rc.Y += top;
            Font f1 = new Font("맑은 고딕", 9, FontStyle.Bold);
            Font f2 = new Font("맑은 고딕", 9);
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;

            SolidBrush br_text = new SolidBrush(Color.FromArgb(68, 74, 80));
            SolidBrush br_text_sel = new SolidBrush(Color.FromArgb(255, 255, 255));

            SolidBrush br_fill_sel = new SolidBrush(Color.FromArgb(21, 126, 251));
            Pen pen_fill_sel = new Pen(Color.FromArgb(21, 92, 187));

            SolidBrush br_fill = new SolidBrush(Color.FromArgb(255, 255, 255));
            Pen pen_fill = new Pen(Color.FromArgb(204, 209, 217));

            // rcTab starts at the strip's top-left plus LeftOffset, its width is replaced for each
            // tab, and X advances by that width with no gap. Example: widths 80 and 80 with the
            // second marked and, say, a 16-pixel bitmap give tabs at offset 0 (80 wide) and 80 (96
            // wide).
            RectangleF rcTab = rc;
            rcTab.Height = this.TabHeight;
            rcTab.Width = this.TabWidth;
            rcTab.X += this.LeftOffset;

            for (int i = 0; i < m_tabs.Count; i++)
            {
                if (m_tabs[i].newMark)
                {
                    rcTab.Width = m_tabs[i].width + m_newBitmap.Width;
                }
                else
                {
                    rcTab.Width = m_tabs[i].width;
                }
                System.Drawing.Drawing2D.GraphicsPath path;
                // The first and last tabs get rounded corners through GetRoundRect with opposite
                // corner flags, and a single tab takes the first-tab shape; middle tabs are plain
                // rectangles one pixel shorter.
                if (i == 0)
                {
                    path = UBControl.GetRoundRect(rcTab, 3, true, false, true, false);
                }
                else if (i == m_tabs.Count - 1)
                {
                    path = UBControl.GetRoundRect(rcTab, 3, false, true, false, true);
                }
                else
                {
                    RectangleF aaa = rcTab;
                    aaa.Height--;
                    path = new System.Drawing.Drawing2D.GraphicsPath();
                    path.AddRectangle(aaa);
                }

                // Text is inset 4 pixels on each side and, for a marked tab, narrowed by the
                // bitmap width so the bitmap can sit just to its right.
                RectangleF rcText = rcTab;
                rcText.Inflate(-4, 0);
                if (m_tabs[i].newMark)
                {
                    rcText.Width -= m_newBitmap.Width;
                }
                if (i == SelectedIndex)
                {
                    g.FillPath(br_fill_sel, path);
                    g.DrawPath(pen_fill_sel, path);
                    g.DrawString(m_tabs[i].title, f1, br_text_sel, rcText, sf);
                }
                else
                {
                    g.FillPath(br_fill, path);
                    g.DrawPath(pen_fill, path);
                    g.DrawString(m_tabs[i].title, f2, br_text, rcText, sf);
                }
                if (m_tabs[i].newMark)
                {
                    RectangleF rciii = rcText;

                    rciii.X = rcText.Right;
                    // Centers the bitmap vertically in the text rectangle; DrawImage receives the
                    // coordinates truncated to int.
                    rciii.Y = rcText.Y + rcText.Height / 2 - m_newBitmap.Height / 2f;
                    rciii.Width = m_newBitmap.Width;
                    rciii.Height = m_newBitmap.Height;

                    g.DrawImage(m_newBitmap, (int)rciii.X, (int)rciii.Y, (int)rciii.Width, (int)rciii.Height);

                }

                path.Dispose();

                rcTab.X += rcTab.Width;
            }

            // Children such as the refresh button are drawn after the tabs, offset by this
            // control's origin because their bounds are relative to it.
            for (int i = 0; i < Childs.Count; i++)
            {
                Childs[i].Render(g, left + m_bounds.X, top + m_bounds.Y, cursor);
            }
            f2.Dispose();
            f1.Dispose();
            sf.Dispose();
            br_text.Dispose();
            br_text_sel.Dispose();
            br_fill.Dispose();
            pen_fill.Dispose();
            br_fill_sel.Dispose();
            pen_fill_sel.Dispose();
        }
        public float TabHeight
        {
            get;
            set;
        }
        public float TabWidth
        {
            get;
            set;
        }
        public float LeftOffset
        {
            get;
            set;
        }
        public float TabGap
        {
            get;
            set;
        }
        public int SelectedIndex
        {
            get;
            set;
        }
        protected override bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            if (this.m_bVisible && m_bEnable && Contains(px, py))
            {
                cursor.DownControl = this;

                // Hit rectangles start at m_bounds plus LeftOffset and use the same widths as
                // _Render; a press inside the strip but on no tab keeps the current selection yet
                // still counts as handled.
                RectangleF rcTab = new RectangleF(m_bounds.X + this.LeftOffset, m_bounds.Y, 0, this.TabHeight);
                for (int i = 0; i < m_tabs.Count; i++)
                {
                    if (m_tabs[i].newMark)
                        rcTab.Width = m_tabs[i].width + m_newBitmap.Width;
                    else
                        rcTab.Width = m_tabs[i].width;
                    if (rcTab.Contains(px, py))
                    {
                        this.SelectedIndex = i;
                        break;
                    }

                    rcTab.X += rcTab.Width;
                }
                cursor.Wnd.Refresh();
                return true;
            }
            return false;
        }
        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            if (this.m_bVisible && m_bEnable && Contains(px, py))
            {
                RectangleF rcTab = new RectangleF(m_bounds.X + this.LeftOffset, m_bounds.Y, 0, this.TabHeight);
                for (int i = 0; i < m_tabs.Count; i++)
                {
                    if (m_tabs[i].newMark)
                        rcTab.Width = m_tabs[i].width + m_newBitmap.Width;
                    else
                        rcTab.Width = m_tabs[i].width;
                    if (rcTab.Contains(px, py))
                    {
                        // Because the press already selected its tab, this holds when press and
                        // release land on the same tab; a release on a different tab sends
                        // nothing.
                        if (this.SelectedIndex == i)
                        {
                            if (this.Parent != null)
                                this.Parent.Command(this.ID, 0, cursor);
                        }
                        break;
                    }
                    rcTab.X += rcTab.Width;
                }
                cursor.DownControl = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the refresh button's ID 10 is handled, passed up as command 1 under this control's
        /// ID; commands from other children are ignored.
        /// </summary>
        public override void Command(int id, int cmd, UBCursor cursor)
        {
            if (id == 10)
            {
                if (Parent != null)
                {
                    Parent.Command(this.ID, 1, cursor);
                }
            }
        }
    }
}
