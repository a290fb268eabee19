namespace CalveRia.Service
{
    /// <summary>
    /// TCertificate.exe 실행 동작 (첫 번째 인자)
    /// </summary>
    public enum AlromexToolAction : byte
    {
        UPDATE_CERTIFICATEINFO_USINGDB = 1
    }
}
