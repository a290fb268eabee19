/*
 * Draws a popup with a fixed bold heading and one labelled row showing ServerIP, laid out by
 * DrawData on the same 24-pixel left margin.
 */
using System.Drawing;
using ValdaLin.Data;

namespace ValdaLin.Control
{
    public class UBPopupWalArchiveInfo : UBControl
    {
        public ExpressModel model { get; set; }

        public UBPopupWalArchiveInfo()
        {

        }

        /// <summary>
        /// Text drawn in the value column of the single row, read on each render.
        /// </summary>
        public string ServerIP;

        protected override void _Render(System.Drawing.Graphics g, float left, float top, UBCursor cursor)
        {
            Font fontDatag = new Font("맑은 고딕", 9);
            Font fontDataCaptiong = new Font("맑은 고딕", 9, FontStyle.Bold);
            RectangleF rc = m_bounds;

            SolidBrush color = new SolidBrush(Color.FromArgb(0x22, 0x22, 0x22));
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            RectangleF rcType = rc;


            rcType.X += 24;
            rcType.Y += 16;
            rcType.Height = 16;

            // The heading is a fixed string; ServerIP appears only in the row below, at y 40.
            g.DrawString("WAL 아카이브 점검이 필요합니다.", fontDataCaptiong, color, rcType, sf);

            float yy = 40;
            DrawData(g, rc, yy, "PC명칭", ServerIP, fontDataCaptiong, fontDatag, color, sf);

            fontDatag.Dispose();
            fontDataCaptiong.Dispose();
            sf.Dispose();
            color.Dispose();
        }

        /// <summary>
        /// Lays out a caption and value on one row. The caption width is measured with the value
        /// font plus 8 pixels, and the value starts at the caption's right edge and spans the
        /// bounds width less that caption width and 48 pixels.
        /// </summary>
        protected void DrawData(System.Drawing.Graphics g, RectangleF rc, float yy, string caption, string data,
            Font captionFont, Font font, SolidBrush fontColor, StringFormat sf)
        {
            SizeF sz = g.MeasureString(caption, font);

            RectangleF rcType = rc;
            rcType.X += 24;
            rcType.Y = yy;
            rcType.Width = sz.Width + 8;
            rcType.Height = 16;

            RectangleF rcData = rcType;
            rcData.X = rcType.Right;
            rcData.Width = m_bounds.Width - rcType.Width - 48;

            g.DrawString(caption, captionFont, fontColor, rcType, sf);
            g.DrawString(data, font, fontColor, rcData, sf);
        }

    }
}
