using kiosk.Helper;

using Kiosk_Launcher.Model;
using Kiosk_Launcher.Common;
using Kiosk_Launcher.Helper;

using static Kiosk_Launcher.Helper.LS4Helper;
using static Kiosk_Launcher.Helper.PathHelper;

using YsrKiosk.Manager.Business;
using YsrKiosk.Manager.Common.Object;

using static Kiosk_Launcher.Common.Const.UpdateAssembly;
using static Kiosk_Launcher.Common.Const.Uris.Registry;
using static Kiosk_Launcher.Common.Const.Messages.YsrServerUpdater;
using static Kiosk_Launcher.Common.Const.KioskLauncherExitCode;

using ConstLog = Kiosk_Launcher.Common.Const.Literals;

namespace WpfApp1
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : System.Windows.Application
    {
    }
}
