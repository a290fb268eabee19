using ValdaLin.Control;

namespace ValdaLin.View
{
    /// <summary>
    /// 진료 일정 (달력과 그날의 일정). 내용은 issue 13 (V5, V6) 에서 채운다.
    /// </summary>
    public class UBVwScheduleBoard : UBControl
    {
    }
}
