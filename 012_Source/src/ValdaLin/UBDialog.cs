/*
 * A borderless dialog that draws its own 28-pixel dark caption strip with the window text, a
 * one-pixel frame, and custom-drawn UBControl objects, and passes mouse events to them itself.
 * Controls added through AddControl share one UBCursor, which records the control under the mouse
 * and the one pressed; the form clears these before a pass so that controls can claim them. A left
 * release that a control reports as a click goes to ButtonClick. When the dialog is shown modally,
 * setting DialogResult there or on Esc closes it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ValdaLin.Control;

namespace ValdaLin
{
    /// <summary>
    /// 캡션바 (높이 28, 제목 Text) 와 테두리를 그리고 마우스를 UBControl 단추로 넘기는 창.
    /// 누른 단추는 ButtonClick 으로 (기본은 단추 ID 를 DialogResult 로), Esc 는 취소.
    /// </summary>
    public class UBDialog : Form
    {
        protected List<UBControl> m_controls = new List<UBControl>();
        protected UBCursor m_cursor = new UBCursor();

        public UBDialog()
        {
            // Controls reach this form through the cursor so they can call Refresh on it.
            this.m_cursor.Wnd = this;
            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = UBControl.windowBackColor;
            this.DoubleBuffered = true;
            this.Font = new Font("맑은 고딕", 9F);
        }

        protected void AddControl(UBControl ctrl)
        {
            ctrl.Cursor = this.m_cursor;
            this.m_controls.Add(ctrl);
        }

        protected virtual void ButtonClick(UBControl ctrl)
        {
            // The control ID is reused as the result, so button IDs are DialogResult values such
            // as OK (1) or Cancel (2).
            this.DialogResult = (DialogResult)ctrl.ID;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press is cleared first so that only a control hit by this press can claim it; a
            // right press leaves it null.
            this.m_cursor.DownControl = null;
            if (e.Button == MouseButtons.Left)
            {
                for (int i = 0; i < this.m_controls.Count; i++)
                    this.m_controls[i].LButtonDown(e.X, e.Y, this.m_cursor);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Hover is cleared and then claimed again during the pass; if something was hovered
            // before and nothing claims it now, one repaint removes the old highlight.
            bool over = this.m_cursor.OverControl != null;
            this.m_cursor.OverControl = null;
            for (int i = 0; i < this.m_controls.Count; i++)
                this.m_controls[i].MouseMove(e.X, e.Y, this.m_cursor);
            if (over && this.m_cursor.OverControl == null)
                this.Refresh();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                for (int i = 0; i < this.m_controls.Count; i++)
                {
                    // The first control that reports a click wins, and returning skips the reset
                    // and repaint below.
                    if (this.m_controls[i].LButtonUp(e.X, e.Y, this.m_cursor))
                    {
                        this.ButtonClick(this.m_controls[i]);
                        return;
                    }
                }
            }
            // This is reached for non-left buttons or when no control claimed the release, so the
            // pressed look is dropped.
            this.m_cursor.DownControl = null;
            this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            SolidBrush brush = new SolidBrush(Color.FromArgb(39, 45, 82));
            SolidBrush brush2 = new SolidBrush(Color.FromArgb(255, 255, 255));
            StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center };
            // The caption text box starts 10 pixels in and ends 30 pixels before the right edge.
            g.FillRectangle(brush, 0, 0, this.Width, 28);
            g.DrawString(this.Text, this.Font, brush2, new RectangleF(10, 0, this.Width - 40, 28), format);
            for (int i = 0; i < this.m_controls.Count; i++)
                this.m_controls[i].Render(g, 0f, 0f, this.m_cursor);

            // The frame is drawn after the controls so nothing covers it; Width-1 and Height-1
            // keep its right and bottom edges inside the client area.
            Pen pen = new Pen(UBControl.windowBorderColor);
            g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            pen.Dispose();
            brush.Dispose();
            brush2.Dispose();
            format.Dispose();
        }
    }
}
