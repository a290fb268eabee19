namespace AlromexKiosk_Manager_Common.CommonType;

public enum QuestionType
{
    None,
    Default = None,
    /// <summary>
    /// Y / N
    /// </summary>
    YesOrNO,
    /// <summary>
    /// 직접입력
    /// </summary>
    Directly,
    /// <summary>
    /// 예 + 상세답변
    /// </summary>
    YesDetail,
    /// <summary>
    /// 아니오 + 상세답변
    /// </summary>
    NoDetail
}
