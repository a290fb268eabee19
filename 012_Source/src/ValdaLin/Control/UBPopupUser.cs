/*
 * Popup content that shows the signed-in user's name and ID, the hospital, and one button. The
 * button's Command hides the popup through the cursor and sends IDLogout to Main, which sets
 * ScreenLock.
 */
using System.Drawing;

namespace ValdaLin.Control
{
    /// <summary>
    /// 사용자 메뉴 (229x126): 로그인 사용자, 병원, 로그아웃 (화면잠금)
    /// </summary>
    public class UBPopupUser : UBControl
    {
        protected UBButton m_btnLogout = new UBButton();

        public UBPopupUser()
        {
            m_btnLogout.Caption = "로그아웃";
            // The first argument, 10, is the id that Command matches.
            m_btnLogout.Create(10, 24, 80, 181, 30);
            AddControl(m_btnLogout);
        }

        public Main Main { get; set; }
        public ExpressModel Model { get; set; }

        public override void Command(int id, int cmd, UBCursor cursor)
        {
            if (id == 10)
            {
                // The cursor passed in here is the popup's own, whose Popup is the hosting form,
                // so this hides the popup before the main window locks.
                cursor.Popup.Hide();
                Main.Command(UBCmd.IDLogout);
            }
        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Font font = new Font("맑은 고딕", 9.0F);
            Font captionFont = new Font("맑은 고딕", 9.0F, FontStyle.Bold);
            SolidBrush fontColor = new SolidBrush(textColor);
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            RectangleF rc = new RectangleF(24, 16, m_bounds.Width - 48, 16);
            // These rows read Model.Data on every paint, so Model must be set before the popup is
            // drawn.
            g.DrawString(string.Format("{0}({1})", Model.Data.UserName, Model.Data.UserID), captionFont, fontColor, rc, sf);
            rc.Y = 44;
            g.DrawString(Model.Data.Hospital, font, fontColor, rc, sf);

            for (int i = 0; i < Childs.Count; i++)
            {
                Childs[i].Render(g, left, top, cursor);
            }

            font.Dispose();
            captionFont.Dispose();
            sf.Dispose();
            fontColor.Dispose();
        }
    }
}
