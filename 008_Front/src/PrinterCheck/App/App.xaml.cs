using System.Windows;

namespace PrinterCheck
{
    public partial class App : Application
    {
    }
}
