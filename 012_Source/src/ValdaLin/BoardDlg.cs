using System.Windows.Forms;
using ValdaLin.Data;

namespace ValdaLin
{
    /// <summary>
    /// 병원 공지 쓰기/고치기/지우기. 내용은 issue 13 (V4) 에서 채운다.
    /// </summary>
    public class BoardDlg : Form
    {
        public AlromexNoticeModel Model { get; set; }
        public ExpressData CommonData { get; set; }
        public AlromexNoticeData Data { get; set; }
    }
}
