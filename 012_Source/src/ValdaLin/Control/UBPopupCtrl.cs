/*
 * A borderless owned form that shows one UBControl and gives it its own UBCursor, built from the
 * owner's mainForm and Model, with this form as both Wnd and Popup. Show attaches the content to
 * that cursor, sizes the content and the form, then activates the form. Paint renders the content
 * and a frame. Left-button presses and releases, and every move, are passed to the content. When
 * the form loses activation it hides, so a click outside closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValdaLin.Control
{
    /// <summary>
    /// 팝업 창: UBControl 하나를 그리고 마우스를 넘긴다. 다른 곳을 누르면 닫힌다.
    /// </summary>
    public class UBPopupCtrl : Form
    {
        protected UBCursor m_cursor;
        protected UBControl m_content;

        public UBPopupCtrl(UBCursor owner)
        {
            m_cursor = new UBCursor { Wnd = this, mainForm = owner.mainForm, Model = owner.Model, Popup = this };
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = UBControl.windowBackColor;
            DoubleBuffered = true;
            Owner = owner.mainForm;
        }

        /// <summary>
        /// 화면 좌표 (sx, sy) 에 w x h 크기로 content 를 띄운다
        /// </summary>
        public void Show(int sx, int sy, int w, int h, UBControl content)
        {
            m_content = content;
            content.Cursor = m_cursor;
            content.SetBounds(0, 0, w, h);
            SetBounds(sx, sy, w, h);
            Show();
            // Activation lets a later click elsewhere raise OnDeactivate and hide the popup.
            Activate();
            Refresh();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            // The form is hidden rather than closed, so the same instance can be shown again.
            Hide();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            if (m_content != null)
                m_content.Render(e.Graphics, 0, 0, m_cursor);
            Pen pen = new Pen(UBControl.windowBorderColor);
            e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            pen.Dispose();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_cursor.DownControl = null;
            if (m_content != null && e.Button == MouseButtons.Left)
                m_content.LButtonDown(e.X, e.Y, m_cursor);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            bool over = m_cursor.OverControl != null;
            m_cursor.OverControl = null;
            if (m_content != null)
                m_content.MouseMove(e.X, e.Y, m_cursor);
            if (over && m_cursor.OverControl == null)
                Refresh();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (m_content != null && e.Button == MouseButtons.Left)
                m_content.LButtonUp(e.X, e.Y, m_cursor);
            m_cursor.DownControl = null;
            // Content that handles a click may already have hidden the popup, as the logout button
            // does, so only a visible popup is repainted.
            if (Visible)
                Refresh();
        }
    }
}
