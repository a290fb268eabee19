/*
 * Radio button that, after normal painting, fills a box to the right of x = 16 with the Color
 * property and outlines it in gray.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ValdaLin.Control
{
    public class UBColorRadioButton : RadioButton
    {
        public Color Color { get; set; }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            // Width - 17 and Height - 1 keep the outline's right and bottom edges inside the
            // control, so a 60-wide button gets a box 43 wide ending on pixel 59.
            Rectangle rc = new Rectangle(16, 0, this.Width - 17, this.Height - 1);
            Pen bound = new Pen(Color.FromArgb(160, 160, 160));
            SolidBrush backColor = new SolidBrush(this.Color);

            pevent.Graphics.FillRectangle(backColor, rc);
            pevent.Graphics.DrawRectangle(bound, rc);

            backColor.Dispose();
            bound.Dispose();
        }
    }
}
