namespace AlromexKiosk_Manager_Common.CommonType;

public enum ReceiptionTimeType
{
    /// <summary>
    /// 접수시간
    /// </summary>
    Receiption = 0,
    /// <summary>
    /// 점심시간
    /// </summary>
    Lunch = 1,
    /// <summary>
    /// 저녁 / 휴무시간
    /// </summary>
    Dinner = 2
}
