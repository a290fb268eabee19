using System;
using System.Threading;
using System.Windows;
using EldeVia.Helper;

namespace FenbeTix
{
    /// <summary>
    /// 키오스크 셸 시작: 음성 안내 재생 스레드를 띄우고 메인 창을 연다
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new Thread(TTSHelper.Run) { IsBackground = true }.Start();
            new App().Run(new MainWindow());
        }
    }
}
