/*
 * A bordered input built from a borderless TextBox inside a UserControl, with a grey Label laid
 * over the text area as a placeholder. Text, MaxLength, Multiline and UseSystemPasswordChar pass
 * straight through to the inner TextBox, while its focus and text events decide whether the
 * placeholder shows. OnLayout keeps both children 8 pixels in from each side, and OnPaint draws
 * only the one-pixel frame.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValdaLin.Control
{
    /// <summary>
    /// 테두리가 있는 입력상자. 비어 있으면 EmptyString 을 흐리게 보여준다.
    /// </summary>
    public class UBBorderTextBox : UserControl
    {
        protected TextBox m_text = new TextBox();
        protected Label m_empty = new Label();

        public UBBorderTextBox()
        {
            BackColor = Color.White;
            m_text.BorderStyle = BorderStyle.None;
            m_empty.ForeColor = Color.FromArgb(160, 160, 160);
            m_empty.BackColor = Color.White;
            m_empty.Click += (s, e) => m_text.Focus();
            m_text.Enter += (s, e) => m_empty.Visible = false;
            m_text.Leave += (s, e) => m_empty.Visible = m_text.TextLength == 0;
            // The placeholder shows only when the box is empty and not focused, so clearing Text
            // while it has focus keeps it hidden. OnTextChanged passes the edit on as this
            // control's own TextChanged.
            m_text.TextChanged += (s, e) => { m_empty.Visible = m_text.TextLength == 0 && !m_text.Focused; OnTextChanged(e); };
            // The label is added first, so it sits in front of the text box; that is why its Click
            // hands focus to the text box.
            Controls.Add(m_empty);
            Controls.Add(m_text);
        }

        public string EmptyString
        {
            get { return m_empty.Text; }
            set { m_empty.Text = value; }
        }

        public override string Text
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }

        public int MaxLength
        {
            get { return m_text.MaxLength; }
            set { m_text.MaxLength = value; }
        }

        public bool Multiline
        {
            get { return m_text.Multiline; }
            set { m_text.Multiline = value; PerformLayout(); }
        }

        public bool UseSystemPasswordChar
        {
            get { return m_text.UseSystemPasswordChar; }
            set { m_text.UseSystemPasswordChar = value; }
        }

        public new bool Focus()
        {
            return m_text.Focus();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // For a single line with Height 30 and a PreferredHeight of 20, the top is (30 - 20) /
            // 2 = 5, which centres the text.
            int h = m_text.Multiline ? Height - 12 : m_text.PreferredHeight;
            m_text.SetBounds(8, m_text.Multiline ? 6 : (Height - h) / 2, Width - 16, h);
            m_empty.SetBounds(8, m_text.Top, Width - 16, m_text.Multiline ? h : Height - m_text.Top - 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Pen pen = new Pen(UBControl.borderColor);
            e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            pen.Dispose();
        }
    }
}
