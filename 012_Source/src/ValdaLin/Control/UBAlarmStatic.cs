/*
 * Draws a one-line alarm label: a 16-pixel marker at the left edge, then the caption. The marker
 * is the inherited icon when one is set. Otherwise it is a small round status light whose colour
 * follows Check.
 */
using System.Drawing;

namespace ValdaLin.Control
{
    public class UBAlarmStatic : UBIconStatic
    {
        /// <summary>
        /// Only read when no icon is set. True turns the status light green; false leaves it red.
        /// </summary>
        public bool Check { get; set; }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Font font = new Font("맑은 고딕", FontSize);
            SolidBrush fontBrush = new SolidBrush(FontColor);
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Near;

            // m_bounds is relative to the parent, so left and top shift it into the coordinates of
            // g.
            RectangleF rcBounds = m_bounds;
            rcBounds.X += left;
            rcBounds.Y += top;

            if (icon != null)
            {
                RectangleF rcIcon = rcBounds;
                rcIcon.Width = 16;
                rcIcon.Height = 16;
                rcIcon.X += 8;
                // Centres the 16-pixel square vertically. For bounds at Y 0 with height 30, the
                // top is 0 + 15 - 8 = 7.
                rcIcon.Y = (rcBounds.Y + rcBounds.Height / 2 - 8);

                g.DrawImage(icon, (int)rcIcon.X, (int)rcIcon.Y, (int)rcIcon.Width, (int)rcIcon.Height);

                // The caption starts 28 pixels to the right (8 margin + 16 marker + 4 gap) and
                // loses that width, so it never overlaps the marker.
                rcBounds.X += 28;
                rcBounds.Width -= 28;
            }
            else
            {
                RectangleF rcIcon = rcBounds;
                rcIcon.Width = 16;
                rcIcon.Height = 16;
                rcIcon.X += 8;
                rcIcon.Y = (rcBounds.Y + rcBounds.Height / 2 - 8);
                // Shrinking by 4 on each side turns the 16-pixel slot into an 8-pixel dot with the
                // same centre an icon would have.
                rcIcon.Inflate(-4, -4);

                SolidBrush shbCheck = new SolidBrush(Color.FromArgb(255, 0, 0));
                Pen penCheck = new Pen(Color.FromArgb(120, 120, 120));
                if (Check) shbCheck.Color = Color.FromArgb(0, 255, 0);
                g.FillEllipse(shbCheck, rcIcon);
                g.DrawEllipse(penCheck, rcIcon);

                rcBounds.X += 28;
                rcBounds.Width -= 28;

                shbCheck.Dispose();
                penCheck.Dispose();
            }

            g.DrawString(Caption, font, fontBrush, rcBounds, sf);

            sf.Dispose();
            font.Dispose();
            fontBrush.Dispose();
        }
    }
}
