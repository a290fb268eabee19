/*
 * Popup body that shows a bold heading and one captioned row holding ServerIP. _Render creates the
 * fonts, brush and format and hands them to DrawData. DrawData lays out a caption cell sized to
 * its text and a value cell filling the rest of the width.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ValdaLin.Control
{
    public class UBPopupServerInfo : UBControl
    {
        public string ServerIP;

        public UBPopupServerInfo()
        {
        }

        protected override void _Render(Graphics g, float left, float top, ValdaLin.Control.UBCursor cursor)
        {
            // DrawData uses _yy as an absolute Y rather than an offset from the popup's top, and
            // left and top are not applied.
            float _yy = 40;
            Font font = new System.Drawing.Font("맑은 고딕", 9.0F);
            Font captionFont = new System.Drawing.Font("맑은 고딕", 9.0F, System.Drawing.FontStyle.Bold);
            RectangleF rc = m_bounds;
            SolidBrush fontColor = new SolidBrush(Color.FromArgb(34, 34, 34));

            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            RectangleF rct = rc;
            rct.X += 24;
            rct.Y += 16;
            rct.Height = 16;
            g.DrawString("서버PC의 동작 상태를 확인하세요", captionFont, fontColor, rct, sf);

            #region 수신정보 정보
            DrawData(g, rc, _yy, "PC명칭", ServerIP, captionFont, font, fontColor, sf);
            #endregion

            font.Dispose();
            captionFont.Dispose();
            sf.Dispose();
            fontColor.Dispose();
        }

        /// <summary>
        /// The caption cell is the text width measured with font plus 8, and the value cell keeps
        /// 24 clear on each side. A width of 300 and a measured caption of 40 give a caption cell
        /// of 48 and a value cell of 204.
        /// </summary>
        protected void DrawData(Graphics g, RectangleF rc, float yy, string caption, string data,
            Font captionFont, Font font, SolidBrush fontColor, StringFormat sf)
        {
            SizeF size = g.MeasureString(caption, font);

            RectangleF rct = rc;
            rct.X += 24;
            rct.Y = yy;
            rct.Width = size.Width+ 8;
            rct.Height = 16;

            RectangleF rctt = rct;
            rctt.X = rct.Right;
            rctt.Width = m_bounds.Width - rct.Width - 48;

            g.DrawString(caption, captionFont, fontColor, rct, sf);
            g.DrawString(data, font, fontColor, rctt, sf);
        }
    }
}
