using ValdaLin.Control;

namespace ValdaLin.View
{
    /// <summary>
    /// 바로가기 (Model.Modules). 내용은 issue 13 (V9) 에서 채운다.
    /// </summary>
    public class UBVwProgramLauncher : UBControl
    {
    }
}
