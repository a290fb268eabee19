namespace ValdaLin.Control
{
    /// <summary>
    /// 시스템 정보 팝업 (311x144). 내용은 issue 13 (V16) 에서 채운다.
    /// </summary>
    public class UBPopupSystemInfo : UBControl
    {
        public ExpressModel model { get; set; }
    }
}
