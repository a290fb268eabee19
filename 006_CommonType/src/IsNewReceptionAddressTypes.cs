namespace AlromexKiosk_Manager_Common.CommonType;

public enum IsNewReceptionAddressTypes
{
    /// <summary>
    /// 대표주소
    /// </summary>
    Represent = 0,
    /// <summary>
    /// 대표주소, 세부 주소
    /// </summary>
    RepresentAndDetails = 1,
    Detail = RepresentAndDetails,
    /// <summary>
    /// None
    /// </summary>
    None = 99,
}
