using System;
using System.Windows.Forms;

namespace DalviVia
{
    static class Program
    {
        /// <summary>
        /// 숨은 창 ViewDalviVia 를 띄운다 (창이 뜨면 TCP 명령 서버 시작)
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ViewDalviVia());
        }
    }
}
