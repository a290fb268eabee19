/*
 * Draws a row of tabs from left to right, each as wide as its entry in m_tabs, and styles the tab
 * at SelectedIndex differently from the rest. The constructor sets HasRefreshButton to false
 * before any drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ValdaLin.Properties;
using ValdaLin.Data;

namespace ValdaLin.Control
{
    public class UBVwSetupProgramLibraryTab : UBTabs
    {
        public UBVwSetupProgramLibraryTab() : base()
        {
            HasRefreshButton = false;
        }

        //////////////////////////////////////////////////////////////////////////
        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Font font = new Font("맑은 고딕", 9.0f, FontStyle.Bold);
            Font fontForeColor = new Font("맑은 고딕", 9.0f);
            SolidBrush fgBrush = new SolidBrush(Color.FromArgb(255, 255, 255));
            SolidBrush fgBrushColor = new SolidBrush(Color.FromArgb(39, 45, 82));
            Pen bgPen = new Pen(Color.FromArgb(255, 255, 255));
            SolidBrush bgBrush = new SolidBrush(Color.FromArgb(239, 242, 248));
            SolidBrush bgBrushColor = new SolidBrush(Color.FromArgb(126, 126, 126));
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Center;

            Pen borderPen = new Pen(borderColor);

            RectangleF rt = m_bounds;
            rt.X += left;
            rt.Y += top;

            RectangleF tab = rt;
            for (int i = 0; i < m_tabs.Count; i++)
            {
                tab.Width = m_tabs[i].width;

                GraphicsPath path = GetRoundRect(tab, 3, true, true, false, false);

                // The selected tab fills its rounded path with a vertical gradient and then covers
                // it with a white path inset 0.5 pixels at the sides and moved down 1 pixel, so
                // the gradient shows only as a thin rim. Its title is drawn bold in a dark colour.
                if (i == SelectedIndex)
                {
                    RectangleF rtBg = tab;
                    rtBg.Inflate(-0.5f, 0);
                    rtBg.Y++;

                    LinearGradientBrush brush = new LinearGradientBrush(rtBg, Color.FromArgb(39, 45, 82), borderColor, LinearGradientMode.Vertical);

                    GraphicsPath pathBg = GetRoundRect(rtBg, 3, true, true, false, false);

                    g.FillPath(brush, path);
                    g.FillPath(fgBrush, pathBg);
                    g.DrawString(m_tabs[i].title, font, fgBrushColor, tab, format);

                    pathBg.Dispose();
                    brush.Dispose();
                }
                else
                {
                    g.FillPath(bgBrush, path);
                    g.DrawString(m_tabs[i].title, fontForeColor, bgBrushColor, tab, format);
                    g.DrawPath(borderPen, path);
                }

                path.Dispose();

                // Tabs sit edge to edge: each one starts where the previous one ended.
                tab.X += tab.Width;
            }

            font.Dispose();
            fontForeColor.Dispose();
            fgBrush.Dispose();
            fgBrushColor.Dispose();
            bgPen.Dispose();
            bgBrush.Dispose();
            bgBrushColor.Dispose();
            format.Dispose();

            borderPen.Dispose();
        }
    }
}
