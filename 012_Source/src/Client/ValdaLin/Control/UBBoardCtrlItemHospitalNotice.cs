/*
 * Draws one notice entry on a board: a coloured header line joining registration date, target and
 * user, and below it the notice text in black, each clipped to a 16-pixel-high strip. After
 * drawing, it measures the text at the strip's width and records whether the text overflows and
 * how tall it really is.
 */
using System.Drawing;
using ValdaLin.Data;

namespace ValdaLin.Control
{
    public class UBBoardCtrlItemHospitalNotice : UBBoardCtrlItem
    {
        public AlromexNoticeData data
        {
            get; set;
        }

        public UBBoardCtrlItemHospitalNotice()
        {
            OverBounds = false;
        }

        public bool OverBounds { get; set; }
        public float OverBoundsHeight { get; set; }

        protected override void _Render(System.Drawing.Graphics g, float left, float top, UBCursor cursor)
        {
            Font fontData = new Font("맑은 고딕", 9);
            Font fontDetail = new Font("맑은 고딕", 9);

            // OR-ing with 0xFF000000 sets the alpha byte, so a stored colour such as 0x3366CC is
            // drawn fully opaque as 0xFF3366CC.
            SolidBrush brushData = new SolidBrush(Color.FromArgb((int)(data.disColor | 0xFF000000)));
            SolidBrush brushDetail = new SolidBrush(Color.FromArgb(0, 0, 0));
            RectangleF rc = m_bounds;
            rc.Inflate(-5, -2);
            rc.Height -= 5;

            RectangleF rcData = rc;
            rcData.Height = 16;
            RectangleF rcDetail = rc;
            rcDetail.Y += 20;
            rcDetail.Height = 16;

            System.Drawing.StringFormat sf = new StringFormat();
            sf.Trimming = StringTrimming.Character;
            string strData = string.Format("{0} / {1} / {2}", data.regDate, data.target, data.user);
            g.DrawString(strData, fontDetail, brushData, rcData, sf);
            g.DrawString(data.contents, fontData, brushDetail, rcDetail, sf);

            // Measuring at the strip width wraps the text, so the height returned is the full
            // wrapped height. OverBounds turns true when the text exceeds the 16-pixel strip, and
            // OverBoundsHeight keeps the full height for whatever reads these properties after a
            // render.
            SizeF sz = g.MeasureString(data.contents, fontData, (int)rcDetail.Width);
            OverBoundsHeight = sz.Height;
            if( sz.Width > rcDetail.Width|| sz.Height > rcDetail.Height )
            {
                OverBounds = true;
            }
            else
            {
                OverBounds = false;
            }
            sf.Dispose();
            brushData.Dispose();
            brushDetail.Dispose();
            fontData.Dispose();
            fontDetail.Dispose();
        }
    }
}
