/*
 * Popup content that fills four strings from the model and the version helpers when its layout is
 * refreshed. It then draws a bold title and four rows, each with a bold caption and a plain value.
 */
using System.Drawing;
using System.Text.RegularExpressions;

namespace ValdaLin.Control
{
    /// <summary>
    /// 시스템 정보 팝업 (311x144): DB 크기, DB 서버, 프로그램 버전, .NET 버전
    /// </summary>
    public class UBPopupSystemInfo : UBControl
    {
        public ExpressModel model { get; set; }

        protected string[] m_values = new string[4];

        // 팝업이 뜰 때 (UBPopupCtrl.Show 의 SetBounds) 한 번 읽는다
        protected override void RefreshLayout()
        {
            if (model == null)
                return;
            m_values[0] = model.Data.DBSize;
            m_values[1] = model.Data.DBServer;
            m_values[2] = UBFile.ValdaLinVersion;
            // The first seven characters of the version text are dropped, then a dot goes after
            // every digit that is followed by another digit, so a remainder of "472" becomes
            // "4.7.2".
            m_values[3] = Regex.Replace(UBNetVersion.GetLastVersion().ToString().Substring(7), @"(\d)(?=\d)", "$1.");
        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            string[] captions = { "DB 크기", "DB 서버", "프로그램 버전", ".NET 버전" };
            Font font = new Font("맑은 고딕", 9.0F);
            Font captionFont = new Font("맑은 고딕", 9.0F, FontStyle.Bold);
            SolidBrush fontColor = new SolidBrush(textColor);
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            g.DrawString("시스템 정보", captionFont, fontColor, new RectangleF(24, 16, m_bounds.Width - 48, 16), sf);
            for (int i = 0; i < captions.Length; i++)
            {
                // Rows are 24 pixels apart, starting at y 40. The value starts after the 90-pixel
                // caption column, so at width 311 it begins at x 114 with width 311 - 114 - 24 =
                // 173.
                RectangleF rc = new RectangleF(24, 40 + i * 24, 90, 16);
                g.DrawString(captions[i], captionFont, fontColor, rc, sf);
                rc.X = rc.Right;
                rc.Width = m_bounds.Width - rc.X - 24;
                g.DrawString(m_values[i], font, fontColor, rc, sf);
            }

            font.Dispose();
            captionFont.Dispose();
            sf.Dispose();
            fontColor.Dispose();
        }
    }
}
