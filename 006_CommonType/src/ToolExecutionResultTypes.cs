namespace AlromexKiosk_Manager_Common.CommonType;

public enum ToolExecutionResultTypes
{
    /// <summary>
    /// 수행 결과가 없는 경우
    /// </summary>
    None,

    /// <summary>
    /// Success
    /// </summary>
    Success,

    /// <summary>
    /// Did not change schema
    /// </summary>
    DidNotChangeSchema,

    /// <summary>
    /// Did not fill table
    /// </summary>
    DidNotFillTable,

    /// <summary>
    /// Fail change schema
    /// </summary>
    FailChangeSchema,

    /// <summary>
    /// Fail fill table
    /// </summary>
    FailFillTable
}
