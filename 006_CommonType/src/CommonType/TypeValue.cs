using System.Collections.Generic;
using AlromexKiosk_Manager_Common.CommonType;


namespace AlromexKiosk_Manager_Common.CommonType ;

#region Struct

/// <summary>
/// <see cref="ToolExecutionResultTypes"/> 의 값을 Korean 으로 표시하기 위한 Dictionary
/// </summary>
public static class TypeValue
{
    /// <summary>
    /// 수행 결과를 한글명으로 보여줄 Dictionary
    /// </summary>
    public static Dictionary<ToolExecutionResultTypes, string> ToolExecutionResultNames =
        new Dictionary<ToolExecutionResultTypes, string>
        {
            {ToolExecutionResultTypes.None, "없음"},
            {ToolExecutionResultTypes.Success, "성공"},
            {ToolExecutionResultTypes.DidNotChangeSchema, "Schema 변경하지 않음"},
            {ToolExecutionResultTypes.DidNotFillTable, "Data 입력하지 않음"},
            {ToolExecutionResultTypes.FailChangeSchema, "Schema 변경 실패"},
            {ToolExecutionResultTypes.FailFillTable, "Data 입력 실패"}
        };
}

#endregion
