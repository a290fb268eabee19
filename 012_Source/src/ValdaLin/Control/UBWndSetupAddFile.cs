/*
 * A borderless dialog in which the user enters a display name, picks a file path (typed or chosen
 * through a file dialog) and picks an icon, then confirms. Painted buttons (UBControl objects) are
 * created and registered in the Shown handler, drawn in Paint, and driven by the form's mouse
 * handlers through one shared UBCursor that tracks the hovered and pressed control. A button
 * release either runs Apply or ChooseFile or sets DialogResult from the button ID. Apply validates
 * the input against Model.ModuleLib and Libs, which the caller must set before showing, and on
 * success exposes the result through fileName and filePath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

using ValdaLin.Properties;
using ValdaLin.Data;

namespace ValdaLin.Control
{
    public partial class UBWndSetupAddFile : Form
    {
        /// <summary>
        /// Painted controls in registration order; paint, mouse and hit-test code all walk this
        /// list from index 0.
        /// </summary>
        protected List<UBControl> m_controls = new List<UBControl>();
        /// <summary>
        /// Shared hover/pressed state that every registered control reads and writes during mouse
        /// handling.
        /// </summary>
        protected UBCursor m_cursor = new UBCursor();
        protected UBSysButton m_btnClose = new UBSysButton();
        protected UBButton m_btnApply = new UBButton();
        protected UBButton m_btnCancel = new UBButton();
        protected UBButton m_btnFile = new UBButton();

        public UBWndSetupAddFile()
        {
            m_btnClose.buttonType = UBSysButton.UBSysButtonType.Close;

            m_cursor.Wnd = this;

            m_btnApply.Caption = "적용";
            m_btnCancel.Caption = "취소";
            m_btnFile.Caption = "파일 선택";

            // Only Apply gets the active colors, so it stands out from Cancel and the file button.
            m_btnApply.BackColor = UBControl.controlActiveBackColor;
            m_btnApply.TextColor = Color.FromArgb(255, 255, 255);
            m_btnApply.BorderColor = UBControl.controlActiveBorderColor;

            InitializeComponent();

            // Set after InitializeComponent because the designer code assigns null to EmptyString.
            txtName.EmptyString = "파일 이름을 입력해주세요";
            txtFile.EmptyString = "파일명 입력 또는 파일선택 클릭";

            // With no border, 428x346 matches the designer ClientSize; the close button position
            // computed in Shown depends on this Width.
            this.Width = 428;
            this.Height = 346;

            // Seven icons are offered; lstIcon.Resource stays empty until one is picked, which
            // Apply checks.
            lstIcon.AddBitmap(Resources.File1, "File1");
            lstIcon.AddBitmap(Resources.File2, "File2");
            lstIcon.AddBitmap(Resources.File3, "File3");
            lstIcon.AddBitmap(Resources.File4, "File4");
            lstIcon.AddBitmap(Resources.File5, "File5");
            lstIcon.AddBitmap(Resources.File6, "File6");
            lstIcon.AddBitmap(Resources.File7, "File7");
        }

        /// <summary>
        /// Set only by Apply after every check passes; read by the caller once DialogResult is OK.
        /// </summary>
        public string fileName { get; set; }
        public string filePath { get; set; }

        public string siteIconResource { get { return lstIcon.Resource; } }
        public string siteIconFile { get { return lstIcon.FileName; } }

        public ExpressModel Model { get; set; }
        public List<ModuleInfo> Libs { get; set; }

        private void btnFile_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Model must be non-null here, since its Config supplies and receives the last used
        /// directory.
        /// </summary>
        protected void ChooseFile()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.InitialDirectory = Model.Config.LastFileDir;
                dlg.Filter = "실행파일 (*.exe)|*.exe|모든 파일 (*.*)|*.*";
                // FilterIndex is 1-based, so 2 preselects the all-files entry rather than the
                // executables entry.
                dlg.FilterIndex = 2;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtFile.Text = dlg.FileName;

                    // Remembers the folder of the chosen file so the next dialog opens there.
                    Model.Config.LastFileDir = System.IO.Path.GetDirectoryName(txtFile.Text);
                }
            }
        }
        private void UBWndSetupAddFile_Paint(object sender, PaintEventArgs e)
        {
            Pen p1 = new Pen(Color.FromArgb(34, 34, 34));

            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            e.Graphics.CompositingQuality = CompositingQuality.HighSpeed;
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Caption goes first, then the controls over it, so the close button in the caption
            // strip stays visible.
            DrawCaption(e.Graphics);

            for (int i = 0; i < m_controls.Count; i++)
            {
                m_controls[i].Render(e.Graphics, 0, 0, m_cursor);
            }

            // Drawn last and at Width-1/Height-1 so the 1-pixel frame sits inside the client area
            // on top of everything else.
            e.Graphics.DrawRectangle(p1, 0, 0, this.Width - 1, this.Height - 1);

            p1.Dispose();
        }

        private void DrawCaption(Graphics g)
        {
            //바탕 영역 색 및 외곽선
            SolidBrush b1 = new SolidBrush(Color.FromArgb(39, 45, 82));
            Pen p1 = new Pen(Color.FromArgb(34, 34, 34));

            // A 28-pixel strip, the same height OnNcHitTest treats as the drag area.
            Rectangle r1 = new Rectangle(0, 0, this.Width, 28);
            g.FillRectangle(b1, r1);

            Font fnt = new Font("맑은 고딕", 9);
            StringFormat f1 = new StringFormat();
            f1.LineAlignment = StringAlignment.Center;

            SolidBrush b2 = new SolidBrush(Color.FromArgb(255, 255, 255));

            // Inflating by -10,-6 gives x 10, y 6, width Width-20 and height 16, so the title
            // starts 10 pixels in and is centered vertically in the strip.
            r1.Inflate(-10, -6);
            g.DrawString(this.Text, fnt, b2, r1, f1);

            b1.Dispose();
            p1.Dispose();
            fnt.Dispose();
            b2.Dispose();
            f1.Dispose();
        }

        protected void AddControl(UBControl ctrl)
        {
            // Gives the control the same cursor instance the form passes to Render and the mouse
            // handlers.
            ctrl.Cursor = m_cursor;
            m_controls.Add(ctrl);
        }

        protected override void WndProc(ref Message m)
        {
            // 0x00A3 is WM_NCLBUTTONDBLCLK; swallowing it keeps a double-click on the HTCAPTION
            // area from maximizing the window.
            if (m.Msg == 0x00A3)
            {
                return;
            }
            base.WndProc(ref m);

            switch (m.Msg)
            {
                case 0x0001:    //WM_CREATE
                    // Centers on the working area of the first screen in Screen.AllScreens.
                    this.Location = new Point(Screen.AllScreens[0].WorkingArea.Width / 2 - this.Width / 2, Screen.AllScreens[0].WorkingArea.Height / 2 - this.Height / 2);

                    break;
                case 0x84:      //WM_NCHITTEST
                    Win32.POINT getPt;
                    Win32.GetCursorPos(out getPt);
                    // Runs after base.WndProc so this result replaces the default hit-test value.
                    m.Result = OnNcHitTest(m.HWnd, getPt.X, getPt.Y);
                    break;
                case 0x14: //WM_ERASEBKGND
                    // Reports the background as not erased after base handling; all drawing
                    // happens in Paint.
                    m.Result = (IntPtr)0;
                    break;
            }
        }
        protected IntPtr OnNcHitTest(IntPtr hWnd, int x, int y)
        {
            short HorizontalPos = 1;	//left:0, middle:1, right;2
            short VerticalPos = 1;		//above:0, middle:1, below:2

            int BORDERSIZE = 8;

            int m_X = x;
            int m_Y = y;

            // Outside the window bounds the method returns -1, HTTRANSPARENT in Win32.
            if (m_X < this.Left || m_X > this.Left + this.Width ||
                m_Y < this.Top || m_Y > this.Top + this.Height)
            {
                return (IntPtr)(-1);
            }

            Win32.POINT pt = new Win32.POINT(x, y);
            Win32.RECT rect;
            Win32.GetWindowRect(hWnd, out rect);

            if (pt.Y >= rect.Top && pt.Y < rect.Top + BORDERSIZE) VerticalPos = 0;
            else if (pt.Y < rect.Bottom && pt.Y >= rect.Bottom - BORDERSIZE) VerticalPos = 2;
            if (pt.X >= rect.Left && pt.X < rect.Left + BORDERSIZE) HorizontalPos = 0;
            if (pt.X < rect.Right && pt.X >= rect.Right - BORDERSIZE) HorizontalPos = 2;

            int hitTestValue = new int[3, 3]
            {
                { (int)Win32.HitTest.HTTOPLEFT,    (int)Win32.HitTest.HTTOP,    (int)Win32.HitTest.HTTOPRIGHT },
                { (int)Win32.HitTest.HTLEFT,       (int)Win32.HitTest.HTCLIENT, (int)Win32.HitTest.HTRIGHT },
                { (int)Win32.HitTest.HTBOTTOMLEFT, (int)Win32.HitTest.HTBOTTOM, (int)Win32.HitTest.HTBOTTOMRIGHT }
            }[VerticalPos, HorizontalPos];

            hitTestValue = (int)Win32.HitTest.HTCLIENT;

            // In effect the point is HTCLIENT when over a painted control, HTCAPTION when
            // elsewhere within the top 28 client pixels, and HTCLIENT otherwise.
            if (hitTestValue == (int)Win32.HitTest.HTCLIENT) //캡션영역
            {
                // Captured before the state is cleared, to know whether a hover or press highlight
                // must be repainted away.
                bool bRefresh = (m_cursor.OverControl != null || m_cursor.DownControl != null);

                Win32.ScreenToClient(hWnd, ref pt);

                for (int i = 0; i < m_controls.Count; i++)
                {
                    // Returning HTCLIENT here keeps mouse messages flowing to the form so the
                    // control can react.
                    if (m_controls[i].HitTestClient(pt.X, pt.Y) == true)
                        return (IntPtr)Win32.HitTest.HTCLIENT;
                }

                m_cursor.OverControl = null;
                m_cursor.DownControl = null;

                if (bRefresh == true)
                {
                    this.Refresh();
                }

                // For example, a point at client y 10 over no control makes the window draggable
                // by its caption strip.
                if (pt.Y < 28)
                {
                    hitTestValue = (int)Win32.HitTest.HTCAPTION;
                }
            }

            return (IntPtr)hitTestValue;
        }

        private void UBWndSetupAddFile_MouseDown(object sender, MouseEventArgs e)
        {
            // Cleared first so that only a control under this press can set itself as pressed.
            m_cursor.DownControl = null;

            for (int i = 0; i < m_controls.Count; i++)
            {
                m_controls[i].LButtonDown(e.X, e.Y, m_cursor);
            }
        }

        private void UBWndSetupAddFile_MouseMove(object sender, MouseEventArgs e)
        {
            bool bRefresh = (m_cursor.OverControl != null);

            // Reset before the loop; any control under the pointer sets itself again, so a
            // non-null value afterwards means something is hovered.
            m_cursor.OverControl = null;

            for (int i = 0; i < m_controls.Count; i++)
            {
                m_controls[i].MouseMove(e.X, e.Y, m_cursor);
            }

            // Repaints only when leaving all controls; the controls handle entering one.
            if (bRefresh == true && m_cursor.OverControl == null)
            {
                this.Refresh();
            }
        }

        private void UBWndSetupAddFile_MouseUp(object sender, MouseEventArgs e)
        {
            bool bRefresh = (m_cursor.DownControl != null);

            for (int i = 0; i < m_controls.Count; i++)
            {
                // The first control reporting a completed click ends the loop and the handler, so
                // at most one action runs per release.
                if (m_controls[i].LButtonUp(e.X, e.Y, m_cursor) == true)
                {
                    switch (m_controls[i].ID)
                    {
                        // ID 1 equals DialogResult.OK, the ID given to the Apply button in Shown,
                        // so it validates instead of closing at once.
                        case 1: //저장
                            Apply();
                            break;
                        // 6 would equal DialogResult.Yes in the default case; matching it here
                        // opens the file dialog instead.
                        case 6: //파일 선택
                            ChooseFile();
                            break;
                        default:
                            // The close and cancel buttons both carry DialogResult.Cancel (2), so
                            // setting it closes the modal dialog as cancelled.
                            DialogResult = (DialogResult)m_controls[i].ID;
                            break;
                    }
                    return;
                }
            }

            // No click completed; drops a leftover pressed state so its highlight is cleared.
            if (bRefresh == true && m_cursor.DownControl != null)
            {
                m_cursor.DownControl = null;
                this.Refresh();
            }
        }

        private void UBWndSetupAddFile_Shown(object sender, EventArgs e)
        {
            // Top-right 28x28 square in the caption: with Width 428 it starts at x 400.
            m_btnClose.Create((int)DialogResult.Cancel, this.Width - 28, 0, 28, 28);
            AddControl(m_btnClose);
            
            m_btnApply.Create((int)DialogResult.OK, 140, 296, 70, 30);
            m_btnCancel.Create((int)DialogResult.Cancel, 218, 296, 70, 30);
            m_btnFile.Create(6, 331, 142, 77, 30);

            AddControl(m_btnApply);
            AddControl(m_btnCancel);
            AddControl(m_btnFile);
        }

        /// <summary>
        /// Checks in order: name present, path present, file exists on disk, icon chosen, path not
        /// already registered; the first failure shows a message and returns, leaving the dialog
        /// open.
        /// </summary>
        protected void Apply()
        {
            if (String.IsNullOrEmpty(txtName.Text))
            {
                UBMsgBox dlg = new UBMsgBox();
                dlg.MsgIcon = Resources.MsgError;
                dlg.Show("파일이름이 입력되지 않았습니다.", "확인", MessageBoxButtons.OK);
                txtName.Focus();
                return;
            }            

            if (String.IsNullOrEmpty(txtFile.Text))
            {
                UBMsgBox dlg = new UBMsgBox();
                dlg.MsgIcon = Resources.MsgError;
                dlg.Show("파일이 선택되지 않았습니다.", "확인", MessageBoxButtons.OK);
                return;
            }
            if (!System.IO.File.Exists(txtFile.Text))
            {
                UBMsgBox dlg = new UBMsgBox();
                dlg.MsgIcon = Resources.MsgError;
                dlg.Show("[" + txtFile.Text + "] 파일이 존재하지 않습니다.", "확인", MessageBoxButtons.OK);
                return;
            }
            if (String.IsNullOrEmpty(lstIcon.Resource))
            {
                UBMsgBox dlg = new UBMsgBox();
                dlg.MsgIcon = Resources.MsgError;
                dlg.Show("아이콘을 선택해주세요.", "확인", MessageBoxButtons.OK);
                return;
            }

            bool bExist = false;

            // Compares paths case-insensitively through ToUpper; entries with a null or empty file
            // never match, and Model.ModuleLib is searched before Libs.
            if (Model.ModuleLib.FirstOrDefault(x => !String.IsNullOrEmpty(x.file) && x.file.ToUpper().CompareTo(txtFile.Text.ToUpper()) == 0) == null)
            {
                if (Libs.FirstOrDefault(x => !String.IsNullOrEmpty(x.file) && x.file.ToUpper().CompareTo(txtFile.Text.ToUpper()) == 0) != null)
                {
                    bExist = true;
                }
            }
            else
            {
                bExist = true;
            }

            if (bExist == true)
            {
                UBMsgBox dlg = new UBMsgBox();
                dlg.MsgIcon = Resources.MsgWarning;
                dlg.Show("[" + txtFile.Text + "] 파일은 이미 등록되어 있습니다.", "확인", MessageBoxButtons.OK);
                return;
            }            

            fileName = txtName.Text;
            filePath = txtFile.Text;

            // Assigning DialogResult closes a modal form, returning OK to the caller with fileName
            // and filePath filled.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
