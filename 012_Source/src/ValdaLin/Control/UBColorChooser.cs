/*
 * A horizontal palette of 46-pixel rounded cells on a 58-pixel pitch: six fixed colours followed
 * by one custom slot. A click counts only when press and release land on the same cell. A fixed
 * cell selects its colour; the custom cell opens a colour dialog and stores the choice in that
 * slot. The mouse handlers only update the down, over and selected indices and repaint, and Paint
 * reads those indices to outline active cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ValdaLin.Control
{
    class UBColorChooser : UserControl
    {
        protected Color m_selectedColor;
        protected List<ColorInfo> m_colors = new List<ColorInfo>();
        /// <summary>
        /// -1 means no cell. Leaving the control resets down and over, while the selection
        /// persists.
        /// </summary>
        protected int m_downIndex = -1;
        protected int m_overIndex = -1;
        protected int m_selectIndex = -1;
        protected UBCursor m_cursor = new UBCursor();

        public UBColorChooser()
        {
            InitializeComponent();

            this.AddColor(Color.FromArgb(126, 126, 126));
            this.AddColor(Color.FromArgb(255, 0, 0));
            this.AddColor(Color.FromArgb(249, 118, 17));
            this.AddColor(Color.FromArgb(26, 130, 0));
            this.AddColor(Color.FromArgb(30, 74, 228));
            this.AddColor(Color.FromArgb(104, 34, 190));
            // The custom slot must come last, because SelectedColor writes unmatched colours into
            // the final entry.
            this.AddPickColor();

            m_selectedColor = m_colors[0].Color;
            m_selectIndex = 0;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UBColorChooser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "UBColorChooser";
            this.Size = new System.Drawing.Size(239, 56);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UBColorChooser_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UBColorChooser_MouseDown);
            this.MouseLeave += new System.EventHandler(this.UBColorChooser_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UBColorChooser_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UBColorChooser_MouseUp);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// A colour equal to a cell's colour selects that cell. Any other colour is written into
        /// the last entry, the custom slot, which is then selected. Color equality also compares
        /// names, so Color.Red does not match the FromArgb(255, 0, 0) cell and goes to the custom
        /// slot.
        /// </summary>
        public Color SelectedColor
        {
            get { return m_selectedColor; }
            set
            {
                m_selectedColor = value;

                for (int i = 0; i < m_colors.Count; i++)
                {
                    if (m_colors[i].Color == value)
                    {
                        m_selectIndex = i;
                        return;
                    }
                }

                // ColorInfo is a struct, so the element is copied out, changed and written back;
                // changing only the copy would leave the list untouched.
                ColorInfo info = m_colors[m_colors.Count - 1];
                info.Color = value;
                m_colors[m_colors.Count - 1] = info;
                m_selectIndex = m_colors.Count - 1;
            }
        }
        /// <summary>
        /// index must be within the current cells. The selection does not change and nothing is
        /// repainted.
        /// </summary>
        public void SetColor(int index, Color color)
        {
            ColorInfo info = m_colors[index];
            info.Color = color;
            m_colors[index] = info;
        }

        private void UBColorChooser_MouseDown(object sender, MouseEventArgs e)
        {
            m_downIndex = -1;

            // Integer division maps X to a cell. X 70 gives cell 1, whose box spans 58 to 104. X
            // 110 also gives cell 1 but falls in the 12-pixel gap, so no cell is hit.
            int i = e.X / 58;

            RectangleF rc = new RectangleF(i * 58, 0, 46, 46);
            // The index check rejects points past the last cell.
            if (rc.Contains(e.X, e.Y) && i >= 0 && i < m_colors.Count)
            {
                m_downIndex = i;
            }

            Refresh();
        }

        private void UBColorChooser_MouseMove(object sender, MouseEventArgs e)
        {
            m_overIndex = -1;

            int i = e.X / 58;

            RectangleF rc = new RectangleF(i * 58, 0, 46, 46);
            if (rc.Contains(e.X, e.Y) && i >= 0 && i < m_colors.Count)
            {
                m_overIndex = i;
            }

            Refresh();
        }

        private void UBColorChooser_MouseLeave(object sender, EventArgs e)
        {
            m_overIndex = -1;
            m_downIndex = -1;
            Refresh();
        }

        private void UBColorChooser_MouseUp(object sender, MouseEventArgs e)
        {
            int i = e.X / 58;

            RectangleF rc = new RectangleF(i * 58, 0, 46, 46);
            if (rc.Contains(e.X, e.Y) && i >= 0 && i < m_colors.Count)
            {
                // Release must be on the pressed cell, so dragging off a cell cancels the click.
                if (m_downIndex == i)
                {
                    // The selected index moves even if the dialog is then cancelled;
                    // m_selectedColor then keeps its old value.
                    m_selectIndex = i;

                    if (m_colors[i].custom)
                    {
                        ColorDialog dlg = new ColorDialog();

                        ColorInfo info = m_colors[i];
                        // Alpha 0 marks a custom slot never filled, and the dialog then opens with
                        // its own default colour.
                        if (info.Color.A != 0)
                        {
                            dlg.Color = m_colors[i].Color;
                        }
                        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            info = m_colors[i];
                            info.Color = dlg.Color;
                            m_colors[i] = info;
                            m_selectedColor = dlg.Color;
                        }
                    }
                    else
                    {
                        m_selectedColor = m_colors[i].Color;
                    }
                }
            }

            // Cleared whatever the outcome, so a later release without a fresh press selects
            // nothing.
            m_downIndex = -1;

            Refresh();
        }

        private void UBColorChooser_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;            

            SolidBrush bshBg = new SolidBrush(Color.FromArgb(255, 255, 255));
            Pen penBorder = new Pen(UBControl.borderColor);
            Pen penActive = new Pen(UBControl.controlActiveBackColor, 2);

            for (int i = 0; i < m_colors.Count; i++)
            {
                RectangleF rcItem = new RectangleF(i * 58, 0, 46, 46);
                GraphicsPath pathRound = UBControl.GetRoundRect(rcItem, 4);
                e.Graphics.FillPath(bshBg, pathRound);
                // Selected, pressed and hovered cells share the active outline. It is inset one
                // pixel so the 2-pixel pen stays inside the cell.
                if (m_selectIndex == i || m_downIndex == i || m_overIndex == i)
                {
                    rcItem.Inflate(-1, -1);
                    GraphicsPath pathRoundActive = UBControl.GetRoundRect(rcItem, 4);
                    e.Graphics.DrawPath(penActive, pathRoundActive);
                    pathRoundActive.Dispose();
                }
                else
                {
                    e.Graphics.DrawPath(penBorder, pathRound);
                }


                // Centres the 32-pixel swatch, giving X + 7 either way: an active cell is inset to
                // 44 wide (1 + 22 - 16), any other is 46 wide (0 + 23 - 16).
                RectangleF rcColor = rcItem;
                rcColor.X += rcColor.Width / 2 - 16;
                rcColor.Y += rcColor.Height / 2 - 16;
                rcColor.Width = 32;
                rcColor.Height = 32;

                // An unfilled custom slot shows the pick icon instead of a transparent fill.
                if (m_colors[i].custom && m_colors[i].Color.A == 0)
                {
                    e.Graphics.DrawImage(ValdaLin.Properties.Resources.PickColor, (int)rcColor.X, (int)rcColor.Y, (int)rcColor.Width, (int)rcColor.Height);
                }
                else
                {
                    SolidBrush shbColor = new SolidBrush(m_colors[i].Color);
                    e.Graphics.FillRectangle(shbColor, rcColor);

                    shbColor.Dispose();
                }

                pathRound.Dispose();
            }

            bshBg.Dispose();
            penBorder.Dispose();
            penActive.Dispose();
        }

        public void AddColor(Color color)
        {
            ColorInfo info = new ColorInfo();
            info.Color = color;
            info.custom = false;
            m_colors.Add(info);
        }

        protected void AddPickColor()
        {
            ColorInfo info = new ColorInfo();
            info.Color = Color.Transparent;
            info.custom = true;
            m_colors.Add(info);
        }

        /// <summary>
        /// custom marks the slot that opens the colour dialog and receives unmatched colours.
        /// </summary>
        protected struct ColorInfo
        {
            public Color Color;
            public bool custom;
        }
    }
}
