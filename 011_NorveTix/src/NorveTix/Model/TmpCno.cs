namespace NorveTix.Model;

/// <summary>
/// 집단클래스 업데이트 대상 차트번호 관리
/// </summary>
public class TmpCno
{
    /// <summary>
    /// 차트번호 : FK Patient
    /// </summary>
    public string Cno { get; set; } = null!;
}
