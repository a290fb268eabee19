/*
 * Draws a segment button meant to sit beside its neighbours: only the two corners on the side
 * named by bias are rounded, so adjacent buttons join into one rounded strip. Selected switches
 * the fill to a dark slate and the caption to bold in SelectedFontColor. Pressing or hovering adds
 * a thin inner outline, darker when pressed. Each render runs fill, caption, feedback outline,
 * then the optional border, so each layer sits on top of the one before.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ValdaLin.Control
{
    public class UBBiasButton : UBButton
    {
        /// <summary>
        /// Names the side whose two corners are rounded; the opposite side stays square to butt
        /// against the next button.
        /// </summary>
        public enum Bias
        {
			left, top, right, bottom,
        }

        public Bias bias { get; set; }
        public bool Selected { get; set; }
        public Color SelectedFontColor { get; set; }

        /// <summary>
        /// Defaults give an unselected left-end segment in a 9-point font, with white text once
        /// selected.
        /// </summary>
        public UBBiasButton()
        {
            bias = Bias.left;
            Selected = false;
            SelectedFontColor = Color.FromArgb(255, 255, 255);
            FontSize = 9;
        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            SolidBrush shbBshOut = null;
            Pen penOut = new Pen(Color.FromArgb(204, 209, 217));

            // Each flag tells GetRoundRect whether to round that corner. Every case of the switch
            // sets all four, so these initial values only hold when bias is outside the named
            // values.
            bool top_left = true;
            bool top_right = true;
            bool bottom_left = true;
            bool bottom_right = true;

            switch (bias)
            {
                case Bias.left:
                    top_left = true;
                    top_right = false;
                    bottom_left = true;
                    bottom_right = false;
                    break;
                case Bias.top:
                    top_left = true;
                    top_right = true;
                    bottom_left = false;
                    bottom_right = false;
                    break;
                case Bias.right:
                    top_left = false;
                    top_right = true;
                    bottom_left = false;
                    bottom_right = true;
                    break;
                case Bias.bottom:
                    top_left = false;
                    top_right = false;
                    bottom_left = true;
                    bottom_right = true;
                    break;
            }

            // The fill must be dark when Selected because RenderCaption then draws in
            // SelectedFontColor, white by default.
            if (Selected)
            {
                shbBshOut = new SolidBrush(Color.FromArgb(117, 131, 154));
            }
            else
            {
                shbBshOut = new SolidBrush(Color.FromArgb(255, 255, 255));
            }

            RectangleF rcBounds = m_bounds;
            rcBounds.X += left;
            rcBounds.Y += top;
            GraphicsPath path = UBControl.GetRoundRect(rcBounds, 4, 
                    top_left, top_right, bottom_left, bottom_right);
            g.FillPath(shbBshOut, path);

            // Drawn after the fill so the text is not covered, and before the outlines so they
            // stay visible around it.
            RenderCaption(g, left, top, cursor);

            // Pressed is checked before hover. The inner path is inset one pixel with the same
            // corner flags so it follows the outer shape. Alpha 120 against 100 makes the pressed
            // outline darker.
            if (cursor.DownControl == this)
            {
                Pen p = new Pen(Color.FromArgb(120, 0, 0, 0));
                RectangleF rc = rcBounds; rc.Inflate(-1, -1);
                GraphicsPath pathIn = UBControl.GetRoundRect(rc, 4,
                    top_left, top_right, bottom_left, bottom_right);
                g.DrawPath(p, pathIn);
                p.Dispose();
                pathIn.Dispose();
            }
            else if (cursor.OverControl == this)
            {
                Pen p = new Pen(Color.FromArgb(100, 0, 0, 0));
                RectangleF rc = rcBounds; rc.Inflate(-1, -1);
                GraphicsPath pathIn = UBControl.GetRoundRect(rc, 4,
                    top_left, top_right, bottom_left, bottom_right);
                g.DrawPath(p, pathIn);
                p.Dispose();
                pathIn.Dispose();
            }

            // Border comes from the base class. The outer path is stroked last so it lies over the
            // edge of the fill.
            if (Border)
            {
                g.DrawPath(penOut, path);
            }

            shbBshOut.Dispose();
            penOut.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// Overridden so the caption reflects Selected: bold in SelectedFontColor when selected,
        /// regular black otherwise, centred both ways in the full bounds.
        /// </summary>
        protected override void RenderCaption(Graphics g, float left, float top, UBCursor cursor)
        {
            Font font;
            if (Selected)
            {
                font = new Font("맑은 고딕", FontSize, FontStyle.Bold);
            }
            else
            {
                font = new Font("맑은 고딕", FontSize);
            }

            SolidBrush fontBrush;
            if (Selected)
            {
                fontBrush = new SolidBrush(SelectedFontColor);
            }
            else
            {
                fontBrush = new SolidBrush(Color.FromArgb(0, 0, 0));
            }
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;

            RectangleF rcBounds = m_bounds;
            rcBounds.X += left;
            rcBounds.Y += top;
            g.DrawString(Caption, font, fontBrush, rcBounds, sf);

            sf.Dispose();
            fontBrush.Dispose();
            font.Dispose();
        }
    }
}
