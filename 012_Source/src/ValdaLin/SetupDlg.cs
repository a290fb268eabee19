using System.Windows.Forms;

namespace ValdaLin
{
    /// <summary>
    /// 설정 (UBVwSetup 을 담는 창). 내용은 issue 13 (V10, V11) 에서 채운다; 지금은 열리지 않는다.
    /// </summary>
    public class SetupDlg : Form
    {
        public Main Main { get; set; }
        public ExpressModel Model { get; set; }

        public DialogResult Show(int x, int y, IWin32Window owner)
        {
            return DialogResult.Cancel;
        }
    }
}
