namespace AlromexKiosk_Manager_Common.CommonType;

public enum IsPaymentMethodTypes
{
    /// <summary>
    /// 휴대폰번호
    /// </summary>
    Phone = 0,
    /// <summary>
    /// 주민등록번호
    /// </summary>
    SSN = 1
}
