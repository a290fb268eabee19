namespace AlromexKiosk_Manager_Common.CommonType;

public enum LoginResultTypes
{
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// Success
    /// </summary>
    Success = 1,

    /// <summary>
    /// Invalid user ID
    /// </summary>
    InvalidUserId = 2,

    /// <summary>
    /// Suspended user ID
    /// </summary>
    SuspendedUserId = 3,

    /// <summary>
    /// Wrong password
    /// </summary>
    WrongPassword = 4,

    /// <summary>
    /// Not permitted PC
    /// </summary>
    NotPermittedPc = 5,

    /// <summary>
    /// Canceled
    /// </summary>
    Canceled = 6,

    /// <summary>
    /// Error
    /// </summary>
    Error = 7,
}
