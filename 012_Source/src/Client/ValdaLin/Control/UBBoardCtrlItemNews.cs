/*
 * Draws one news row of a board list: a row whose data is flagged new gets a vertically centred
 * bitmap and a bold title, and any other row gets a small black dot and a regular title. The title
 * is kept to one centred line, trimmed with an ellipsis, and every drawing object is created and
 * disposed within each call.
 */
using System.Drawing;
using ValdaLin.Data;

namespace ValdaLin.Control
{
    public class UBBoardCtrlItemNews : UBBoardCtrlItem
    {
        protected Bitmap m_newBitmap = Properties.Resources.New;

        /// <summary>
        /// Must be set before rendering, because _Render reads its fields without a null check.
        /// </summary>
        public AlromexBoardData data
        {
            get; set;
        }

        public UBBoardCtrlItemNews()
        {

        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Font font = new Font("맑은 고딕", 9);
            Font fontBold = new Font("맑은 고딕", 9, FontStyle.Bold);
            SolidBrush fontColor = new SolidBrush(Color.FromArgb(0, 0, 0));

            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Near;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            RectangleF rc = m_bounds;
            RectangleF rcBitmap = rc;
            RectangleF rcTitle = rc;

            if (data.bNew == true)
            {
                // Centres the bitmap vertically with integer halving of its height, e.g. Y 10,
                // height 20, bitmap 12 gives 10 + 10 - 6 = 14.
                rcBitmap.Y = rc.Y + rc.Height / 2 - m_newBitmap.Height / 2;
                rcBitmap.Width = m_newBitmap.Width;
                rcBitmap.Height = m_newBitmap.Height;
                rcTitle.X = rcBitmap.Right + 3;
                rcTitle.Width = rc.Width - rcBitmap.Width - 3;

                g.DrawImage(m_newBitmap, (int)rcBitmap.X, (int)rcBitmap.Y,
                    (int)rcBitmap.Width, (int)rcBitmap.Height);
                g.DrawString(data.title, fontBold, fontColor, rcTitle, sf);
            }
            else
            {
                rcBitmap.Y = rc.Y + rc.Height / 2 - 2;
                rcBitmap.X += 3;
                rcBitmap.Width = 3;
                rcBitmap.Height = 3;
                rcTitle.X = rcBitmap.Right + 4;
                // Takes off the 3 px left pad and the 4 px gap along with the dot, so the title
                // starts at X + 10 and still ends at the row's right edge.
                rcTitle.Width = rc.Width - rcBitmap.Width - 7;

                SolidBrush br = new SolidBrush(Color.FromArgb(0, 0, 0));
                g.FillEllipse(br, rcBitmap);
                g.DrawString(data.title, font, fontColor, rcTitle, sf);
                br.Dispose();
            }


            font.Dispose();
            fontBold.Dispose();
            fontColor.Dispose();
            sf.Dispose();
        }
    }
}
