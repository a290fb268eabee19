namespace ValdaLin.Control
{
    /// <summary>
    /// 업체 게시판 글 목록
    /// </summary>
    public class UBBoardCtrlNews : UBBoardCtrl
    {
        public UBBoardCtrlNews()
        {
            ItemHeight = 24;
            DrawItemHeight = 24;
        }
    }
}
