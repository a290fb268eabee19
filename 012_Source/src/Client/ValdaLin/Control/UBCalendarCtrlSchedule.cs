/*
 * Draws up to three coloured dots under a day's number in the calendar, one per schedule from
 * Model.GetScheduleFromDay, each in that schedule's colour made opaque.
 */
using System.Drawing;

namespace ValdaLin.Control
{
    public class UBCalendarCtrlSchedule : UBCalendarCtrl
    {
        public AlromexScheduleModel Model { get; set; }

        protected override void RenderDay(System.Drawing.Graphics g, int day, System.Drawing.RectangleF rcDay)
        {
            RectangleF r = rcDay;
            r.Height = 4;
            r.Width = 4;

            int count = Model.GetScheduleFromDay(day).Count;
            // Dots are 4 pixels wide on an 8-pixel pitch, so n visible dots span n × 8 − 4 pixels;
            // for 2 schedules, the 12-pixel row starts 6 pixels left of centre. The break after i
            // = 2 caps drawing at three dots.
            float width = (count > 3 ? 3 : count) * 8 - 4;

            r.X = rcDay.X + rcDay.Width / 2 - width / 2;

            for (int i = 0; i < count; i++)
            {
                SolidBrush br = new SolidBrush(
                    Color.FromArgb( (int)(Model.GetScheduleFromDay(day)[i].disColor | 0xFF000000)));
                g.FillEllipse(br, r.X, r.Y, r.Width, r.Height);
                br.Dispose();

                r.X += 8;
                if (i >= 2)
                {
                    break;
                }
            }
        }

    }
}
