/*
 * A scrollable grid of shortcut icons below a title, inside a rounded panel, with one cell per
 * entry of the model's Modules in three columns of 96-pixel rows. m_top holds the vertical scroll
 * offset and is kept equal to the negated scroll bar Pos after every change. A press on a cell
 * stores its index and claims DownControl. A release on the same cell while this control still
 * holds the press runs the module. Hovering a cell sets m_overIndex for a highlight and makes this
 * control the wheel target.
 */
namespace ValdaLin.View
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using ValdaLin.Control;
    using ValdaLin.Data;

    /// <summary>
    /// 바로가기 (Model.Modules): 아이콘을 누르면 프로그램·파일을 실행하거나 사이트를 연다
    /// </summary>
    public class UBVwProgramLauncher : UBControl
    {
        protected const int Columns = 3;
        protected const float RowHeight = 96f;
        /// <summary>
        /// Scroll offset in pixels: 0 at the top, negative as content moves up. It is added to
        /// every cell's y.
        /// </summary>
        protected float m_top;
        /// <summary>
        /// Hovered module index, or -1. It is used only for drawing.
        /// </summary>
        protected int m_overIndex = -1;
        /// <summary>
        /// Module index under the last press, or -1.
        /// </summary>
        protected int m_downIndex = -1;
        protected ExpressModel m_model;
        protected UBScrollBar m_scrollbar = new UBScrollBar();

        public override void Open(UBCursor cursor)
        {
            this.m_model = cursor.Model;
            this.RefreshLayout();
        }

        protected override void RefreshLayout()
        {
            int count = this.m_model == null ? 0 : this.m_model.Modules.Count;
            this.m_scrollbar.SetBounds(this.m_bounds.Width - 12f, 48f, 12f, this.m_bounds.Height - 58f);
            // Content height is whole rows times 96 plus 20. For example, 7 modules give (7+2)/3 =
            // 3 rows and 3*96+20 = 308.
            this.m_scrollbar.SetRange(0, ((count + Columns - 1) / Columns) * RowHeight + 20f);
            // m_top is read back after Pos is set, so the value the bar keeps for the new range
            // becomes the offset.
            this.m_scrollbar.Pos = -this.m_top;
            this.m_top = -this.m_scrollbar.Pos;
        }

        // 화면 좌표 (px, py) 의 모듈 번호 (없으면 -1)
        protected int HitTest(float px, float py)
        {
            // The hit area is the panel interior, 48 below the top and ending 10 above the bottom,
            // the same band the scroll bar uses.
            RectangleF rc = this.m_bounds;
            rc.Y += 48f;
            rc.Height -= 58f;
            if (this.m_model == null || !rc.Contains(px, py))
                return -1;
            // Columns start 10 pixels in, with the width less 32 split three ways. For example,
            // width 332 gives columns 100 wide, so a point 150 pixels past the margin is column 1.
            int col = (int)((px - rc.X - 10f) / ((rc.Width - 32f) / Columns));
            // Rows count from the visible top minus the offset. With m_top = -96, a point 20
            // pixels down gives (20+96)/96 = row 1.
            int row = (int)((py - rc.Y - this.m_top) / RowHeight);
            int i = row * Columns + col;
            // A column past the third, or a slot beyond the last module in a partial last row,
            // gives -1.
            return (col >= 0 && col < Columns && i < this.m_model.Modules.Count) ? i : -1;
        }

        protected void Run(ModuleInfo module)
        {
            // A url wins over a file, and a module with neither does nothing. A file runs with its
            // own folder as the working directory.
            if (!string.IsNullOrEmpty(module.url))
                UBProcess.Open(module.url);
            else if (!string.IsNullOrEmpty(module.file))
                UBProcess.Run(module.file, module.GetParamter(), Path.GetDirectoryName(module.file));
        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Pen pen = new Pen(Color.FromArgb(0xcc, 0xd1, 0xd9));
            SolidBrush brush = new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff));
            SolidBrush overBrush = new SolidBrush(Color.FromArgb(239, 242, 248));
            SolidBrush textBrush = new SolidBrush(UBControl.textColor);
            Font titleFont = new Font("맑은 고딕", 10f, FontStyle.Bold);
            Font font = new Font("맑은 고딕", 9f);
            StringFormat format = new StringFormat { Alignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };
            RectangleF rect = this.m_bounds;
            rect.X += left;
            rect.Y += top;
            // The title sits above the panel, and the panel starts 38 pixels lower.
            g.DrawString("바로가기", titleFont, textBrush, rect.X, rect.Y + 10f);
            rect.Y += 38f;
            rect.Height -= 38f;
            GraphicsPath path = UBControl.GetRoundRect(rect, 6f);
            g.FillPath(brush, path);
            g.DrawPath(pen, path);

            Region oldClip = g.Clip;
            // Clipping keeps scrolled cells 10 pixels inside the panel's top and bottom edges.
            g.SetClip(new RectangleF(rect.X, rect.Y + 10f, rect.Width, rect.Height - 20f));
            float cellWidth = (rect.Width - 32f) / Columns;
            for (int i = 0; this.m_model != null && i < this.m_model.Modules.Count; i++)
            {
                ModuleInfo module = this.m_model.Modules[i];
                // Module i sits in column i % 3 and row i / 3, shifted by m_top. For example,
                // module 4 is column 1, row 1.
                RectangleF cell = new RectangleF(rect.X + 10f + (i % Columns) * cellWidth, rect.Y + 10f + (i / Columns) * RowHeight + this.m_top, cellWidth, RowHeight);
                // The highlight needs this control to hold hover or press, so a leftover
                // m_overIndex after the mouse leaves draws nothing.
                if (i == this.m_overIndex && (cursor.OverControl == this || cursor.DownControl == this))
                {
                    GraphicsPath cellPath = UBControl.GetRoundRect(cell, 4f);
                    g.FillPath(overBrush, cellPath);
                    cellPath.Dispose();
                }
                // The icon keeps its own size, centred horizontally and 8 pixels below the cell
                // top. The name goes 4 pixels under it in a 34-pixel box that ends in an ellipsis.
                RectangleF icon = module.Bounds();
                icon.X = cell.X + (cell.Width - icon.Width) / 2f;
                icon.Y = cell.Y + 8f;
                if (module.GetBitmap() != null)
                    g.DrawImage(module.GetBitmap(), (int)icon.X, (int)icon.Y, (int)icon.Width, (int)icon.Height);
                g.DrawString(module.Name, font, textBrush, new RectangleF(cell.X + 2f, icon.Bottom + 4f, cell.Width - 4f, 34f), format);
            }
            g.Clip = oldClip;
            // The scroll bar is drawn unclipped and offset by this control's position, since its
            // bounds are relative to it.
            this.m_scrollbar.Render(g, left + this.x, top + this.y, cursor);

            // The Graphics.Clip getter returned a copy, so the saved region is disposed after it
            // is set back.
            oldClip.Dispose();
            path.Dispose();
            format.Dispose();
            font.Dispose();
            titleFont.Dispose();
            textBrush.Dispose();
            overBrush.Dispose();
            brush.Dispose();
            pen.Dispose();
        }

        protected override bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            // The scroll bar gets the first claim, in coordinates relative to this control.
            if (this.m_scrollbar.LButtonDown(px - this.x, py - this.y, cursor))
                return true;
            this.m_downIndex = this.HitTest(px, py);
            if (this.m_downIndex == -1)
                return false;
            // Claiming the press is what lets the release below run a module.
            cursor.DownControl = this;
            cursor.Wnd.Refresh();
            return true;
        }

        protected override bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            if (this.m_scrollbar.LButtonUp(px - this.x, py - this.y, cursor))
            {
                // After a drag on the bar ends, the offset follows the bar.
                this.m_top = -this.m_scrollbar.Pos;
                cursor.Wnd.Refresh();
                return true;
            }
            int i = this.HitTest(px, py);
            // A module runs only if the press started here, the release is on a cell, and it is
            // the same cell. The press index resets in every case.
            bool run = cursor.DownControl == this && i != -1 && i == this.m_downIndex;
            this.m_downIndex = -1;
            if (run)
            {
                // The press is released here because UBDialog's OnMouseUp returns without clearing
                // it after a click.
                cursor.DownControl = null;
                this.Run(this.m_model.Modules[i]);
            }
            return run;
        }

        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            if (this.m_scrollbar.MouseMove(px - this.x, py - this.y, cursor))
            {
                this.m_top = -this.m_scrollbar.Pos;
                cursor.Wnd.Refresh();
                return true;
            }
            if (!this.Contains(px, py))
                return false;
            // Any point inside the control, whether on a cell or not, makes this the wheel target.
            cursor.MouseWheelControl = this;
            this.m_overIndex = this.HitTest(px, py);
            // Between cells, hover is not claimed, so a UBDialog host repaints and the highlight
            // disappears.
            if (this.m_overIndex == -1)
                return false;
            cursor.OverControl = this;
            cursor.Wnd.Refresh();
            return true;
        }

        public override void MouseWheel(int delta, UBCursor cursor)
        {
            // Wheel delta is added as pixels and read back through the scroll bar, as in
            // RefreshLayout. No repaint is requested here.
            this.m_top += delta;
            this.m_scrollbar.Pos = -this.m_top;
            this.m_top = -this.m_scrollbar.Pos;
        }
    }
}
