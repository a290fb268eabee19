using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using AxSmtSndRcvVCATLib;
using FenbeTix.Helpers;

namespace FenbeTix
{
    /// <summary>
    /// 메인 창 (전체 화면): 스마트로 VCAT 컨트롤과 웹 화면(AppViews\dist)을 띄우고, 웹의 호출은 window.external.Call 로 브리지에 넘긴다
    /// </summary>
    public class MainWindow : Window
    {
        public static AxSmtSndRcvVCAT obj;

        public static bool bEndApproval;

        public static bool fixFocus;

        public MainWindow()
        {
            obj = new AxSmtSndRcvVCAT();
            // VCAT 거래 완료: 기다리는 SmartroPaymentHelper 에 알린다
            obj.OnTermComplete += (s, e) => bEndApproval = true;

            var web = new WebBrowser { ObjectForScripting = new KioskBridge() };
            Content = new Grid { Children = { new WindowsFormsHost { Child = obj, Width = 0, Height = 0 }, web } };
            WindowStyle = WindowStyle.None;
            WindowState = WindowState.Maximized;
            Topmost = true;
            WinAPIHelper.ShowCursor(false);
            Deactivated += (s, e) => { if (fixFocus) Activate(); };
            web.Navigate(new Uri(Path.Combine(AppContext.BaseDirectory, @"AppViews\dist\index.html")));
        }
    }
}
