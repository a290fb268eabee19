/*
 * Draws the window's top strip (background fill, logo and outline) and hosts close, minimize,
 * login/user, setup and remote-support buttons whose clicks arrive in Command by the child id
 * assigned in Create. Create gives the five children their ids and first positions and adds them.
 * RefreshLayout later places them again from the right edge leftward with different sizes. Open
 * gives the user popup the main form and model from the cursor. The login button's caption is
 * chosen on every render from the main form's ScreenLock state.
 */
namespace ValdaLin.View
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using ValdaLin.Control;

    public class UBVwCaptionBar : UBControl
    {
        protected UBSysButton m_closeButton = new UBSysButton();
        protected UBSysButton m_minimizeButton = new UBSysButton();
        protected UBIconTextButton m_btnLoginButton = new UBIconTextButton();
        protected UBIconTextButton m_btnSetupButton = new UBIconTextButton();
        protected UBIconTextButton m_btnRemoteSupportButton = new UBIconTextButton();
        /// <summary>
        /// Popup opened under the login button when the screen is not locked; its Main and Model
        /// are set in Open.
        /// </summary>
        protected UBPopupUser m_wndUser = new UBPopupUser();

        public UBVwCaptionBar()
        {
            this.m_closeButton.buttonType = UBSysButton.UBSysButtonType.Close;
            this.m_minimizeButton.buttonType = UBSysButton.UBSysButtonType.Minimize;
            this.m_btnLoginButton.icon = global::ValdaLin.Properties.Resources.iconUser;
            this.m_btnLoginButton.FontSize = 9f;
            this.m_btnSetupButton.Caption = "설정";
            this.m_btnSetupButton.FontSize = 9f;
            this.m_btnSetupButton.icon = global::ValdaLin.Properties.Resources.iconSetup;
            this.m_btnRemoteSupportButton.Caption = "원격지원";
            this.m_btnRemoteSupportButton.FontSize = 9f;
            this.m_btnRemoteSupportButton.icon = global::ValdaLin.Properties.Resources.iconRemote;
        }

        /// <summary>
        /// Dispatches on the child id given in Create: 10 close, 20 minimize, 30 login or user
        /// popup, 40 setup, 50 remote support; cmd is not read. Any exception is caught and written
        /// to Trace with a timestamp, so a failing dialog or process launch does not leave this
        /// method.
        /// </summary>
        public override void Command(int id, int cmd, UBCursor cursor)
        {
            try
            {
                switch (id)
                {
                    case 10:
                        cursor.mainForm.Command(UBCmd.IDClose);
                        break;

                    case 20:
                        cursor.mainForm.Command(UBCmd.IDMinimize);
                        break;

                    case 30:
                        // While locked, a login dialog is shown. On Cancel only a message box
                        // appears and the lock stays. Otherwise IDLogin is sent first and the lock
                        // is cleared after it.
                        if (cursor.mainForm.ScreenLock)
                        {
                            LoginDlg dlg = new LoginDlg {
                                Model = cursor.Model
                            };
                            if (dlg.ShowDialog() == DialogResult.Cancel)
                            {
                                UBMsgBox box = new UBMsgBox();
                                box.Show("다시 로그인을 하려면, 로그인버튼을 누르세요", "확인", MessageBoxButtons.OK);
                            }
                            else
                            {
                                cursor.mainForm.Command(UBCmd.IDLogin);
                                cursor.mainForm.ScreenLock = false;
                            }
                        }
                        else
                        {
                            Win32.POINT lpPoint;
                            // Centres the 229-pixel-wide popup (0xe5) on the login button: with
                            // the button at x=500 and width 98, X = 500 + (98-229)/2 = 434.5, cast
                            // to 434. Y is the bar's bottom edge. Both are client coordinates and
                            // are turned into screen coordinates on the next line.
                            lpPoint.X = (int) (this.m_btnLoginButton.x + ((this.m_btnLoginButton.Bounds.Width - 229f) / 2f));
                            lpPoint.Y = (int) this.m_bounds.Bottom;
                            Win32.ClientToScreen(cursor.Wnd.Handle, ref lpPoint);
                            // The window is repainted before the 229 by 126 popup opens.
                            cursor.Wnd.Refresh();
                            cursor.Popup.Show(lpPoint.X, lpPoint.Y, 0xe5, 0x7e, this.m_wndUser);
                        }
                        break;

                    case 40:
                        // Setup does nothing while the screen is locked.
                        if (!cursor.mainForm.ScreenLock)
                        {
                            SetupDlg dlg2 = new SetupDlg {
                                Main = cursor.mainForm,
                                Model = cursor.Model
                            };
                            // Places the dialog with its right edge on the bar's right edge and
                            // its top 8 pixels below the bar.
                            if (dlg2.Show((int) (this.m_bounds.Width - dlg2.Width), (int) (this.m_bounds.Bottom + 8f), cursor.Wnd) == DialogResult.OK)
                            {
                                // The board is reloaded only when the saved view mode differs from
                                // the current one. A layout refresh and repaint follow every OK.
                                if (cursor.mainForm.ViewMode != cursor.Model.Config.viewMode)
                                {
                                    cursor.mainForm.ViewMode = cursor.Model.Config.viewMode;
                                    cursor.mainForm.ReloadBoard();
                                }
                                cursor.mainForm.Command(UBCmd.IDRefreshLayout);
                                cursor.mainForm.Refresh();
                            }
                        }
                        break;

                    case 50:
                        UBProcess.Run(UBYsrFolder.GetRemoteFile(), "", "");
                        break;
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] {exception.Message}{Environment.NewLine}{exception.StackTrace}");
            }
        }

        /// <summary>
        /// Uses pwidth as a running right edge, moving left before each button. For a 1000-wide
        /// bar: close at 970, minimize at 940, login at 840, setup at 770, remote at 690. The
        /// children are added in that same order.
        /// </summary>
        public override void Create(int id, float px, float py, float pwidth, float pheight)
        {
            base.Create(id, px, py, pwidth, pheight);
            pwidth -= 30f;
            this.m_closeButton.Create(10, pwidth, 0f, 25f, pheight);
            pwidth -= 30f;
            this.m_minimizeButton.Create(20, pwidth, 0f, 25f, pheight);
            pwidth -= 100f;
            this.m_btnLoginButton.Create(30, pwidth, 6f, 100f, 18f);
            pwidth -= 70f;
            this.m_btnSetupButton.Create(40, pwidth, 6f, 68f, 18f);
            pwidth -= 80f;
            this.m_btnRemoteSupportButton.Create(50, pwidth, 10f, 78f, 18f);
            base.AddControl(this.m_closeButton);
            base.AddControl(this.m_minimizeButton);
            base.AddControl(this.m_btnLoginButton);
            base.AddControl(this.m_btnSetupButton);
            base.AddControl(this.m_btnRemoteSupportButton);
        }

        /// <summary>
        /// Only points on a child count as client area. Any other point on the bar, including the
        /// logo and the empty background, returns false.
        /// </summary>
        public override bool HitTestClient(float px, float py)
        {
            for (int i = 0; i < this.Childs.Count; i++)
            {
                if (this.Childs[i].Contains(px, py))
                {
                    return true;
                }
            }
            return false;
        }

        public override void Open(UBCursor cursor)
        {
            this.m_wndUser.Main = cursor.mainForm;
            this.m_wndUser.Model = cursor.Model;
        }

        protected override void RefreshLayout()
        {
            // Centres the system buttons vertically by the close button's current height. Once
            // SetBounds has given it the bar's full height, the offset is 0.
            float num = (this.m_bounds.Height / 2f) - (this.m_closeButton.height / 2f);
            // Lays out from the right edge in steps. For width 1000: close at 954, minimize at
            // 908, login at 808, setup at 728, remote at 628. The three text buttons sit at y=5
            // with height 30.
            float num2 = this.m_bounds.Width - 46f;
            this.m_closeButton.SetBounds(num2, num, 46f, this.m_bounds.Height);
            num2 -= 46f;
            this.m_minimizeButton.SetBounds(num2, num, 46f, this.m_bounds.Height);
            num = 5f;
            num2 -= 100f;
            this.m_btnLoginButton.SetBounds(num2, num, 98f, 30f);
            num2 -= 80f;
            this.m_btnSetupButton.SetBounds(num2, num, 78f, 30f);
            num2 -= 100f;
            this.m_btnRemoteSupportButton.SetBounds(num2, num, 98f, 30f);
        }

        /// <summary>
        /// Fills the bar dark blue, draws the 125 by 18 logo at (20, 8) from the bar's offset
        /// corner, outlines it, then renders the children with the same offsets. The pen and brush
        /// are created and disposed on each call.
        /// </summary>
        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            Pen pen = new Pen(Color.FromArgb(0x22, 0x22, 0x22));
            SolidBrush brush = new SolidBrush(Color.FromArgb(0x27, 0x2d, 0x52));
            RectangleF rect = this.m_bounds;
            rect.X += left;
            rect.Y += top;
            RectangleF tf2 = rect;
            tf2.X += 20f;
            tf2.Y += 8f;
            tf2.Width = 125f;
            tf2.Height = 18f;
            g.FillRectangle(brush, (float) rect.X, (float) rect.Y, (float) rect.Width, (float) rect.Height);
            g.DrawImage(global::ValdaLin.Properties.Resources.LOGO,  (int) tf2.X, (int) tf2.Y, (int) tf2.Width, (int) tf2.Height);
            g.DrawRectangle(pen, x, y, width - 1f, height);
            // The caption is set on each render, so a change of lock state or user name shows on
            // the next repaint.
            if (cursor.mainForm.ScreenLock)
            {
                this.m_btnLoginButton.Caption = "로그인";
            }
            else
            {
                this.m_btnLoginButton.Caption = cursor.Model.Data.UserName;
            }
            for (int i = 0; i < this.Childs.Count; i++)
            {
                this.Childs[i].Render(g, left, top, cursor);
            }
            brush.Dispose();
            pen.Dispose();
        }
    }
}
