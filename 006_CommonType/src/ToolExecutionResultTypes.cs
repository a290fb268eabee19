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
    FailFillTable,

    /// <summary>
    /// 키오스크 관리 테이블 작업(ModuleSettingWorkflow)의 결과 이름
    /// </summary>
    UpdateSucceed = Success,
    UpdateFailed = FailChangeSchema,
    CommandLineError = FailChangeSchema,
    TransactionFailed = FailFillTable,

    /// <summary>
    /// KioskAdmin.KioskAdminBaseSetting 이 성공으로 받는 결과 (Changed = 성공)
    /// </summary>
    Changed = Success,
    ChangedWithEmptyModuleConfiguration = 6,
    Valid,
    AvailableInActiveModules,
    NewInstall,
    PatientClassificationLoadError
}
