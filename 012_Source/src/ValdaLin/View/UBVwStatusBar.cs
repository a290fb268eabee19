/*
 * Draws the bottom status row: an update-status control, a last-backup label, and buttons for the
 * message server, UBRS server, WAL, DbHa and system info, each of which opens a popup. Create
 * registers the children with ids that Command switches on. Open copies the model and the server
 * addresses into the popups once. RefreshLayout right-aligns the children in one of three layouts,
 * chosen by PostgreSQL use and by whether a replication slot exists. Each _Render pulls the
 * liveness flags and NeedBackup from the model data before drawing the children, so button states
 * follow the latest health checks.
 */
using System;
using System.Drawing;
using ValdaLin.Control;
using ValdaLin.Properties;

namespace ValdaLin.View
{
    public class UBVwStatusBar : UBControl
    {
        protected RectangleF m_rcUpdateCheck;
        /// <summary>
        /// Absolute origin of the bar, stored on each render.
        /// </summary>
        protected float m_toolX;
        protected float m_toolY;
        protected UBIconStatic m_stLastBackup = new UBIconStatic();
        protected UBStatusBarButton m_btnMessageServer = new UBStatusBarButton();
        protected UBStatusBarButton m_btnUBRSServer = new UBStatusBarButton();
        protected UBStatusBarButton m_btnSystemInfo = new UBStatusBarButton();
        protected UBStatusBarButton m_btnWalStatus = new UBStatusBarButton();
        protected UBStatusBarButton m_btnDbHaStatus = new UBStatusBarButton();
        protected UBUpdateStatus m_btnUpdateStatus = new UBUpdateStatus();
        /// <summary>
        /// Popups are created once and reused; Command positions each one and shows it through
        /// cursor.Popup.
        /// </summary>
        protected UBPopupSystemInfo m_wndSystemInfo = new UBPopupSystemInfo();
        protected UBPopupServerInfo m_wndUBRSInfo = new UBPopupServerInfo();
        protected UBPopupServerInfo m_wndMessageServerInfo = new UBPopupServerInfo();
        protected UBPopupWalArchiveInfo m_wndWalStatus = new UBPopupWalArchiveInfo();
        protected UBPopupDbHaInfo m_wndDbHaStatus = new UBPopupDbHaInfo();

        public UBVwStatusBar()
        {
            // The server and WAL buttons get an Error icon plus Resources.Active as InactiveIcon;
            // the DbHa button gets no InactiveIcon, because _Render swaps its icon directly.
            m_btnMessageServer.Caption = "메시지 서버";
            m_btnMessageServer.icon = Resources.Error;
            m_btnMessageServer.InactiveIcon = Resources.Active;

            m_btnUBRSServer.Caption = "UBRS 서버";
            m_btnUBRSServer.icon = Resources.Error;
            m_btnUBRSServer.InactiveIcon = Resources.Active;

            m_btnSystemInfo.Caption = "System Info";
            m_btnSystemInfo.icon = Resources.SystemInfo;

            m_btnWalStatus.Caption = "로그 백업";
            m_btnWalStatus.icon = Resources.Error;
            m_btnWalStatus.InactiveIcon = Resources.Active;

            m_btnDbHaStatus.Caption = "DB 이중화";
            m_btnDbHaStatus.icon = Resources.Error;
        }

        public override void Create(int id, float px, float py, float pwidth, float pheight)
        {
            base.Create(id, px, py, pwidth, pheight);

            // RefreshLayout sets fresh bounds for the visible children; the ids 20 to 60 are the
            // values Command switches on to pick a popup.
            m_btnUpdateStatus.Create(5, 22, 3, 300, 25);

            m_stLastBackup.Create(10, 280, 3, 150, 25);
            m_btnMessageServer.Create(20, 440, 3, 100, 25);
            m_btnUBRSServer.Create(30, 440, 3, 100, 25);
            m_btnSystemInfo.Create(40, 440, 5, 100, 25);
            m_btnWalStatus.Create(50, 440, 3, 100, 25);
            m_btnDbHaStatus.Create(60, 440, 3, 100, 25);

            AddControl(m_btnUpdateStatus);

            AddControl(m_stLastBackup);
            AddControl(m_btnMessageServer);
            AddControl(m_btnUBRSServer);
            AddControl(m_btnSystemInfo);
            AddControl(m_btnWalStatus);
            AddControl(m_btnDbHaStatus);
        }

        public override void Open(UBCursor cursor)
        {
            // Values are copied when Open runs, so a later FOPTION reload that changes an address
            // or LastBackupDate reaches neither the popups nor the caption until Open is called
            // again, while the label colour is read on every render.
            m_btnUpdateStatus.Model = cursor.Model;
            m_wndSystemInfo.model = cursor.Model;
            m_wndWalStatus.ServerIP = cursor.Model.Data.DbServer;
            m_wndDbHaStatus.model = cursor.Model;
            m_wndUBRSInfo.ServerIP = cursor.Model.Data.UBRSServer;
            m_wndMessageServerInfo.ServerIP = cursor.Model.Data.MessageServer;
            m_stLastBackup.Caption = string.Format("최종백업일:{0}", cursor.Model.Data.LastBackupDate);
        }

        protected override void RefreshLayout()
        {
            if (UBYsrDataConnection.UsingPostgreSql && UBHealthChecker.ExistsSlot())
            {
                // Laid out from the right edge: a width of 1000 puts System Info at 897–980, DbHa
                // at 807–883, WAL at 718–794, UBRS at 629–705, the message server at 540–623 and
                // the label at 402–540; barY places the 24-pixel row 15 pixels above the bottom.
                float barY = m_bounds.Height - 39;
                m_btnUpdateStatus.SetBounds(22, barY, m_bounds.Width - 444, 24);

                m_stLastBackup.SetBounds(m_bounds.Width - 598, barY, 138, 24);
                m_btnMessageServer.SetBounds(m_bounds.Width - 460, barY, 83, 24);
                m_btnUBRSServer.SetBounds(m_bounds.Width - 371, barY, 76, 24);
                m_btnWalStatus.SetBounds(m_bounds.Width - 282, barY, 76, 24);
                m_btnDbHaStatus.SetBounds(m_bounds.Width - 193, barY, 76, 24);
                m_btnSystemInfo.SetBounds(m_bounds.Width - 103, barY, 83, 24);
                m_btnDbHaStatus.Enable = true;
                m_btnDbHaStatus.Visible = true;
            }
            else if (UBYsrDataConnection.UsingPostgreSql)
            {
                // PostgreSQL without a slot hides DbHa and shifts the rest to the right, e.g. the
                // label moves from Width-598 to Width-513.
                float barY = m_bounds.Height - 39;
                m_btnUpdateStatus.SetBounds(22, barY, m_bounds.Width - 444, 24);

                m_stLastBackup.SetBounds(m_bounds.Width - 513, barY, 138, 24);
                m_btnMessageServer.SetBounds(m_bounds.Width - 375, barY, 83, 24);
                m_btnUBRSServer.SetBounds(m_bounds.Width - 282, barY, 76, 24);
                m_btnWalStatus.SetBounds(m_bounds.Width - 193, barY, 76, 24);
                m_btnSystemInfo.SetBounds(m_bounds.Width - 103, barY, 83, 24);
                m_btnDbHaStatus.Enable = false;
                m_btnDbHaStatus.Visible = false;
            }
            else
            {
                // Without PostgreSQL, both the WAL and DbHa buttons are hidden and disabled, and
                // the label, message and UBRS buttons close up toward the right edge.
                float barY = m_bounds.Height - 39;
                m_btnUpdateStatus.SetBounds(22, barY, m_bounds.Width - 444, 24);

                m_stLastBackup.SetBounds(m_bounds.Width - 420, barY, 138, 24);
                m_btnMessageServer.SetBounds(m_bounds.Width - 282, barY, 83, 24);
                m_btnUBRSServer.SetBounds(m_bounds.Width - 189, barY, 76, 24);
                m_btnSystemInfo.SetBounds(m_bounds.Width - 103, barY, 83, 24);
                m_btnDbHaStatus.Enable = false;
                m_btnDbHaStatus.Visible = false;
                m_btnWalStatus.Enable = false;
                m_btnWalStatus.Visible = false;
            }
        }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
            var stringFormat = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            RectangleF rcTool = m_bounds;
            rcTool.X += left;
            rcTool.Y += top;

            m_toolX = rcTool.X;
            m_toolY = rcTool.Y;

            RectangleF rcCheck = rcTool;
            rcCheck.X += 20;
            rcCheck.Y += 5;
            rcCheck.Height = 20;
            rcCheck.Width = 240;

            // Active is the inverse of each liveness flag, so true marks a server found down at
            // the last check.
            m_btnMessageServer.Active = !cursor.Model.Data.IsMessageServerLive;
            m_btnUBRSServer.Active = !cursor.Model.Data.IsUBRsServerLive;
            m_btnWalStatus.Active = !cursor.Model.Data.IsWalArchiveLive;
            // DbHa has no active state; its icon itself switches between Resources.Active and
            // Resources.Error.
            m_btnDbHaStatus.icon = cursor.Model.Data.IsDbHaStatusLive ? Resources.Active : Resources.Error;
            // The label turns red when NeedBackup is set and is otherwise gray (68, 74, 80).
            m_stLastBackup.FontColor = cursor.Model.Data.NeedBackup ? Color.FromArgb(255, 0, 0) : Color.FromArgb(68, 74, 80);

            // Children draw after the flags above are set, so this frame shows the current state.
            for (int i = 0; i < Childs.Count; i++)
            {
                Childs[i].Render(g, left + x, top + y, cursor);
            }

            stringFormat.Dispose();
        }

        protected override bool _MouseMove(float px, float py, UBCursor cursor)
        {
            // Any move inside the visible, enabled bar sends Command(ID, 0) to the parent and
            // consumes the event.
            if (m_bVisible && m_bEnable && Contains(px, py))
            {
                if (Parent != null)
                    Parent.Command(ID, 0, cursor);
                return true;
            }
            return false;
        }

        public override void Command(int id, int cmd, UBCursor cursor)
        {
            try
            {
                switch (id)
                {
                    case 20:
                        {
                            Win32.POINT pp = default(Win32.POINT);
                            // Centers the 236-wide popup over the button: X 540 and width 83 give
                            // 540 + (83 - 236) / 2 = 463.5, truncated to 463; raising it by 72
                            // puts the 74-tall popup above the button before ClientToScreen
                            // converts it to screen coordinates.
                            pp.X = (int)(m_btnMessageServer.Bounds.X + ((m_btnMessageServer.Bounds.Width - 236) / 2));
                            pp.Y = (int)(m_bounds.Y + m_btnMessageServer.Bounds.Y - 72);
                            Win32.ClientToScreen(cursor.Wnd.Handle, ref pp);
                            cursor.Wnd.Refresh();

                            cursor.Popup.Show(pp.X, pp.Y, 236, 74, m_wndMessageServerInfo);
                            break;
                        }
                    case 30:
                        {
                            Win32.POINT pp = default(Win32.POINT);
                            pp.X = (int)(m_btnUBRSServer.Bounds.X + ((m_btnUBRSServer.Bounds.Width - 236) / 2));
                            pp.Y = (int)(m_bounds.Y + m_btnUBRSServer.Bounds.Y - 72);
                            Win32.ClientToScreen(cursor.Wnd.Handle, ref pp);
                            cursor.Wnd.Refresh();

                            cursor.Popup.Show(pp.X, pp.Y, 236, 74, m_wndUBRSInfo);
                            break;
                        }
                    case 40:
                        {
                            Win32.POINT pp = default(Win32.POINT);
                            // Subtracting the popup's 311 width from the bar width lines the
                            // popup's right edge up with the bar's right edge.
                            pp.X = (int)m_bounds.Width - 311;
                            pp.Y = (int)(m_bounds.Y + m_btnSystemInfo.Bounds.Y - 144);
                            Win32.ClientToScreen(cursor.Wnd.Handle, ref pp);
                            cursor.Wnd.Refresh();

                            cursor.Popup.Show(pp.X, pp.Y, 311, 144, m_wndSystemInfo);
                            break;
                        }
                    case 50:
                        {
                            Win32.POINT pp = default(Win32.POINT);
                            pp.X = (int)(m_btnWalStatus.Bounds.X + ((m_btnWalStatus.Bounds.Width - 236) / 2));
                            pp.Y = (int)(m_bounds.Y + m_btnWalStatus.Bounds.Y - 72);
                            Win32.ClientToScreen(cursor.Wnd.Handle, ref pp);
                            cursor.Wnd.Refresh();

                            cursor.Popup.Show(pp.X, pp.Y, 236, 74, m_wndWalStatus);
                            break;
                        }
                    case 60:
                        {
                            Win32.POINT pp = default(Win32.POINT);
                            pp.X = (int)(m_btnDbHaStatus.Bounds.X + ((m_btnDbHaStatus.Bounds.Width - 236) / 2));
                            // The DbHa popup is 126 tall and is raised by the same 126.
                            pp.Y = (int)(m_bounds.Y + m_btnDbHaStatus.Bounds.Y - 126);
                            Win32.ClientToScreen(cursor.Wnd.Handle, ref pp);
                            cursor.Wnd.Refresh();

                            cursor.Popup.Show(pp.X, pp.Y, 236, 126, m_wndDbHaStatus);
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                // Failures go to Trace with a timestamp, message and stack trace and are not
                // rethrown, so a popup that fails to show leaves the bar running.
                System.Diagnostics.Trace.WriteLine(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}{2}{3}", DateTime.Now, e.Message, Environment.NewLine, e.StackTrace));
            }
        }
    }
}
