/*
 * A combo box that gives every item the control's ItemHeight and draws each as vertically centred
 * text. Selected items use the highlight text colour and the others use ForeColor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ValdaLin.Control
{
    /// <summary>
    /// 항목을 직접 그리는 콤보박스 (ItemHeight 높이의 항목)
    /// </summary>
    public class UBComboBox : ComboBox
    {
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            e.ItemHeight = ItemHeight;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index is -1 when there is no item to draw, such as an empty selection, so only the
            // background is painted.
            if (e.Index >= 0)
            {
                StringFormat sf = new StringFormat { LineAlignment = StringAlignment.Center };
                SolidBrush brush = new SolidBrush((e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor);
                e.Graphics.DrawString(Items[e.Index].ToString(), Font, brush, e.Bounds, sf);
                brush.Dispose();
                sf.Dispose();
            }
        }
    }
}
