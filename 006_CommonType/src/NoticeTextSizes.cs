namespace AlromexKiosk_Manager_Common.CommonType;

public enum NoticeTextSizes
{
    /// <summary>
    /// 소
    /// </summary>
    Reguler = 0,
    /// <summary>
    /// 중
    /// </summary>
    Big = 1,
    /// <summary>
    /// 대
    /// </summary>
    Bigger = 2
}
