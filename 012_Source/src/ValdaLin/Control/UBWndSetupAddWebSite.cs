/*
 * Runs a borderless dialog where a user enters a site name and address and picks an icon, and
 * returns the result through properties once Apply accepts it. The form draws its own caption
 * strip and its own buttons. The UBControl objects kept in m_controls share one UBCursor, which
 * the mouse handlers and the hit test update to track the hovered and pressed control. The buttons
 * are created and added only when the form is first shown, so before that the paint and hit-test
 * loops find no controls. Releasing a button either runs Apply or sets DialogResult to the
 * button's ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ValdaLin.Data;
using System.Security;
using System.Data.Common;
using Newtonsoft.Json;
using System.IO;
using ValdaLin.Properties;

namespace ValdaLin.Control 
{
    public partial class UBWndSetupAddWebSite : Form
    {
        /// <summary>
        /// Holds the owner-drawn controls in the order they are painted and hit-tested; AddControl
        /// is the only place that adds to it.
        /// </summary>
        protected List<UBControl> m_controls = new List<UBControl>();
        /// <summary>
        /// Hover and press state shared by the form and every control added through AddControl.
        /// </summary>
        protected UBCursor m_cursor = new UBCursor();

        protected UBSysButton m_btnClose = new UBSysButton();
        protected UBButton m_btnApply = new UBButton();
        protected UBButton m_btnCancel = new UBButton();

        /// <summary>
        /// Styles the buttons before InitializeComponent so their captions and colours are set
        /// before any layout runs. The size is then forced to the designer's 428x346, and seven
        /// icons are loaded into the chooser.
        /// </summary>
        public UBWndSetupAddWebSite()
        {
            m_btnClose.buttonType = UBSysButton.UBSysButtonType.Close;

            m_cursor.Wnd = this;

            m_btnApply.Caption = "적용";
            m_btnCancel.Caption = "취소";

            m_btnApply.BackColor = UBControl.controlActiveBackColor;
            m_btnApply.TextColor = Color.FromArgb(255, 255, 255);
            m_btnApply.BorderColor = UBControl.controlActiveBorderColor;

            this.InitializeComponent();

            this.txtName.EmptyString = "사이트 이름을 입력해주세요";
            this.txtURL.EmptyString = "사이트 주소를 입력해주세요";

            this.Width = 428;
            this.Height = 346;

            lstIcon.AddBitmap(Resources.Web, "Web");
            lstIcon.AddBitmap(Resources.Web1, "Web1");
            lstIcon.AddBitmap(Resources.Web2, "Web2");
            lstIcon.AddBitmap(Resources.Web3, "Web3");
            lstIcon.AddBitmap(Resources.Web4, "Web4");
            lstIcon.AddBitmap(Resources.Web5, "Web5");
            lstIcon.AddBitmap(Resources.Web6, "Web6");
        }

        public string siteName { get; set; }
        public string siteURL { get; set; }
        /// <summary>
        /// Read live from the chooser rather than captured in Apply, so it reflects the current
        /// selection even if Apply never succeeded.
        /// </summary>
        public string siteIconResource { get { return lstIcon.Resource; } }
        /// <summary>
        /// Must be set by the caller before Apply runs, because the duplicate check reads its
        /// UrlLib without a null check.
        /// </summary>
        public ExpressModel Model { get; set; }
        /// <summary>
        /// Must be non-null when Apply runs, because the duplicate check passes it straight to
        /// FirstOrDefault.
        /// </summary>
        public List<ModuleInfo> Libs { get; set; }

        #region UI
        /// <summary>
        /// Paints in a fixed order: caption first, then each control over it, and the one-pixel
        /// border last so nothing covers it.
        /// </summary>
        private void UBWndSetupAddWebSite_Paint(object sender, PaintEventArgs e)
        {
            Pen borderPen = new Pen(Color.FromArgb(34, 34, 34));

            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            DrawCaption(e.Graphics);

            for (int i = 0; i < m_controls.Count; i++)
            {
                m_controls[i].Render(e.Graphics, 0, 0, m_cursor);
            }

            // Width-1 and Height-1 keep the right and bottom edges inside the drawable area; at
            // 428x346 the rectangle spans pixels 0 to 427 and 0 to 345.
            e.Graphics.DrawRectangle(borderPen, 0, 0, this.Width - 1, this.Height - 1);
        }

        /// <summary>
        /// Fills the top 28 pixels and draws the form's Text inside it, vertically centred; the
        /// brushes, font and format are disposed at the end of each call.
        /// </summary>
        private void DrawCaption(Graphics g)
        {
            SolidBrush CaptionBrush = new SolidBrush(Color.FromArgb(39, 45, 82));
            Pen borderPen = new Pen(Color.FromArgb(34, 34, 34));

            Rectangle captionRect = new Rectangle(0, 0, Width, 28);

            g.FillRectangle(CaptionBrush, captionRect);

            Font captionFont = new Font("맑은 고딕", 9);
            StringFormat captionSF = new StringFormat();

            captionSF.LineAlignment = StringAlignment.Center;

            SolidBrush CaptionFontBrush = new SolidBrush(Color.FromArgb(255, 255, 255));

            // Shrinking 10 pixels on each side and 6 on top and bottom turns a 428x28 strip into a
            // 408x16 text box at (10, 6).
            captionRect.Inflate(-10, -6);

            g.DrawString(this.Text, captionFont, CaptionFontBrush, captionRect, captionSF);

            CaptionBrush.Dispose();

            borderPen.Dispose();

            captionSF.Dispose();

            CaptionFontBrush.Dispose();
            captionFont.Dispose();
        }

        /// <summary>
        /// Gives the control the shared cursor so its hover and press state is the same object the
        /// form reads.
        /// </summary>
        protected void AddControl(UBControl ctrl)
        {
            ctrl.Cursor = m_cursor;
            this.m_controls.Add(ctrl);
        }
        #endregion

        #region Override
        protected override void WndProc(ref Message m)
        {
            // This message is returned before the base handler runs, so it gets no default
            // processing at all.
            if (m.Msg == 0x00A3)
            {
                return;
            }

            base.WndProc(ref m);

            switch (m.Msg)
            {
                case 0x0001:
                    // Centres the form on the working area of the first entry in
                    // Screen.AllScreens. For a 1920x1040 working area and this 428x346 form, the
                    // location is (746, 347).
                    this.Location = new Point(Screen.AllScreens[0].WorkingArea.Width / 2 - this.Width / 2, Screen.AllScreens[0].WorkingArea.Height / 2 - this.Height / 2);

                    break;
                case 0x0084:
                    Win32.POINT pt;

                    Win32.GetCursorPos(out pt);

                    // The cursor position is read again with GetCursorPos rather than taken from
                    // the message parameters, and is then passed to OnNcHitTest as screen
                    // coordinates.
                    m.Result = OnNcHitTest(m.HWnd, pt.X, pt.Y);

                    break;
                case 0x14:
                    // Reports the message as handled with result zero after base processing.
                    m.Result = new IntPtr(0);
                    break;
            }
        }

        protected new IntPtr OnNcHitTest(IntPtr hWnd, int x, int y)
        {
            short xWidth = 1;
            short yHeight = 1;

            int boarderSize = 8;

            int screenX = x;
            int screenY = y;

            // Points outside the form's current bounds get -1 without any further checks.
            if (screenX < this.Left || screenX > this.Left + this.Width
                || screenY < this.Top || screenY > this.Top + this.Height)
            {
                return new IntPtr(-1);
            }

            Win32.POINT pointLocal = new Win32.POINT(x, y);

            Win32.RECT rcWindow;

            Win32.GetWindowRect(hWnd, out rcWindow);

            if (pointLocal.Y >= rcWindow.Top && pointLocal.Y < rcWindow.Top + boarderSize)
            {
                yHeight = 0;
            }
            else if (pointLocal.Y < rcWindow.Bottom && pointLocal.Y >= rcWindow.Bottom - boarderSize)
            {
                yHeight = 2;
            }

            if (pointLocal.X >= rcWindow.Left && pointLocal.X < rcWindow.Left + boarderSize)
            {
                xWidth = 0;
            }
            if (pointLocal.X < rcWindow.Right && pointLocal.X >= rcWindow.Right - boarderSize)
            {
                xWidth = 2;
            }

            int[,] hitTests = new int[,]
            {
                { (int)Win32.HitTest.HTTOPLEFT,    (int)Win32.HitTest.HTTOP,     (int)Win32.HitTest.HTTOPRIGHT },
                { (int)Win32.HitTest.HTLEFT,       (int)Win32.HitTest.HTCLIENT,    (int)Win32.HitTest.HTRIGHT },
                { (int)Win32.HitTest.HTBOTTOMLEFT, (int)Win32.HitTest.HTBOTTOM, (int)Win32.HitTest.HTBOTTOMRIGHT },
            };

            int hitTestID = hitTests[yHeight, xWidth];

            hitTestID = (int)Win32.HitTest.HTCLIENT;

            // A point over any owned control counts as client, so the control receives mouse
            // messages. Otherwise hover and press state are cleared, and a point in the top 28
            // pixels is reported as caption so it can drag the form.
            if (hitTestID == (int)Win32.HitTest.HTCLIENT)
            {
                // Records whether any state existed before the reset, so the form repaints only
                // when clearing actually changes something.
                bool msgUpdate = (m_cursor.OverControl == null && m_cursor.DownControl == null) ? false : true;

                // Converts the point to client coordinates, the space the controls' HitTestClient
                // works in.
                Win32.ScreenToClient(hWnd, ref pointLocal);

                for (int i = 0; i < m_controls.Count; i++)
                {
                    if (m_controls[i].HitTestClient(pointLocal.X, pointLocal.Y))
                        return (IntPtr)Win32.HitTest.HTCLIENT;
                }

                m_cursor.OverControl = null;
                m_cursor.DownControl = null;

                if (msgUpdate)
                    this.Refresh();

                // The 28-pixel threshold matches the caption strip height in DrawCaption.
                if (pointLocal.Y < 28)
                    hitTestID = (int)Win32.HitTest.HTCAPTION;
            }

            return (IntPtr)hitTestID;
        }
        #endregion     
   
        /// <summary>
        /// Builds the buttons only after the form is shown. The close box sits at Width-28, which
        /// is (400, 0) at this width, inside the caption strip; Apply and Cancel sit at y 296, 20
        /// pixels above the 346-pixel bottom.
        /// </summary>
        private void UBWndSetupAddWebSite_Shown(object sender, EventArgs e)
        {
            m_btnClose.Create((int)DialogResult.Cancel, this.Width - 28, 0, 28, 28);
            AddControl(m_btnClose);

            m_btnApply.Create((int)DialogResult.OK, 140, 296, 70, 30);
            m_btnCancel.Create((int)DialogResult.Cancel, 218, 296, 70, 30);

            AddControl(m_btnApply);
            AddControl(m_btnCancel);
        }

        private void UBWndSetupAddWebSite_MouseDown(object sender, MouseEventArgs e)
        {
            // Cleared first so that only a control that handles this press can set it again.
            m_cursor.DownControl = null;

            for (int i = 0; i < m_controls.Count; i++)
            {
                m_controls[i].LButtonDown(e.X, e.Y, m_cursor);
            }
        }

        private void UBWndSetupAddWebSite_MouseMove(object sender, MouseEventArgs e)
        {
            // Notes whether something was hovered before the controls re-evaluate the point. The
            // form then repaints only when the hover is lost, meaning something was hovered before
            // and nothing is now.
            bool IsUpdate = (m_cursor.OverControl == null) ? false : true;

            m_cursor.OverControl = null;

            for (int i = 0; i < m_controls.Count; i++)
            {
                m_controls[i].MouseMove(e.X, e.Y, m_cursor);
            }

            if (IsUpdate && m_cursor.OverControl == null)
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// The first control that reports the release decides the outcome and stops the loop. OK
        /// runs Apply, which can leave the dialog open; every other ID, including both
        /// Cancel-valued buttons, is cast straight to DialogResult.
        /// </summary>
        private void UBWndSetupAddWebSite_MouseUp(object sender, MouseEventArgs e)
        {
            bool IsDown = (m_cursor.DownControl == null) ? false : true;

            for (int i = 0; i < m_controls.Count; i++)
            {
                if (m_controls[i].LButtonUp(e.X, e.Y, m_cursor))
                {
                    if (m_controls[i].ID == (int)DialogResult.OK)
                    {
                        Apply();
                    } 
                    else
                    {
                        this.DialogResult = (DialogResult)m_controls[i].ID;
                    }
           
                    return;
                }
            }

            // A press that no control accepted on release is cleared, and the pressed look is
            // redrawn away.
            if (IsDown && m_cursor.DownControl != null)
            {
                m_cursor.DownControl = null;

                this.Refresh();
            }
        }

        /// <summary>
        /// Checks run in order: name, address, icon, then duplicates. The first failure shows a
        /// message box and returns, leaving the dialog open; siteName, siteURL and DialogResult are
        /// set only when every check passes.
        /// </summary>
        protected void Apply()
        {
            // 사이트 이름 확인
            if (string.IsNullOrEmpty(txtName.Text))
            {
                UBMsgBox dlg = new UBMsgBox();

                dlg.MsgIcon = Resources.MsgError;
                dlg.Show("사이트 이름이 입력되지 않았습니다.", "확인", MessageBoxButtons.OK);

                txtName.Focus();

                return;
            }

            // 사이트 주소 확인
            if (string.IsNullOrEmpty(txtURL.Text))
            {
                UBMsgBox dlg = new UBMsgBox();

                dlg.MsgIcon = Resources.MsgError;
                dlg.Show("사이트 주소가 입력되지 않았습니다.", "확인", MessageBoxButtons.OK);

                txtURL.Focus();

                return;
            }

            // 사이트 주소 http 검사.
            if (txtURL.Text.IndexOf("http") != 0)
            {
                txtURL.Text = "https://" + txtURL.Text;
            }

            if (string.IsNullOrEmpty(lstIcon.Resource))
            {
                UBMsgBox dlg = new UBMsgBox();

                dlg.MsgIcon = Resources.MsgError;
                dlg.Show("아이콘을 선택해주세요.", "확인", MessageBoxButtons.OK);

                return;
            }

            bool isExist = false;

            // 이미 등록된 사이트인지 확인
            if (Model.UrlLib.FirstOrDefault(x => !string.IsNullOrEmpty(x.url) && x.url.ToUpper().CompareTo(txtURL.Text.ToUpper()) == 0) != null)
            {
                isExist = true;
            }
            else
            {
                if (Libs.FirstOrDefault(x => !string.IsNullOrEmpty(x.url) && x.url.ToUpper().CompareTo(txtURL.Text.ToUpper()) == 0) != null)
                {
                    isExist = true;
                }
            }

            if (isExist)
            {
                UBMsgBox dlg = new UBMsgBox();

                dlg.MsgIcon = Resources.MsgWarning;
                dlg.Show("[" + txtURL.Text + "] 사이트는 이미 등록되어 있습니다.", "확인", MessageBoxButtons.OK);

                return;
            }

            siteName = txtName.Text;
            siteURL = txtURL.Text;

            // Setting DialogResult on a modal form closes it with OK, after which the caller reads
            // the site properties.
            DialogResult = DialogResult.OK;
        }
    }
}
