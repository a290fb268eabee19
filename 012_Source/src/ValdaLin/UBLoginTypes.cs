namespace ValdaLin
{
    /// <summary>
    /// UBInterface.dll 의 응답 (0 은 실패)
    /// </summary>
    public enum CheckLoginResult
    {
        ValidUser = 1,
        NeedToChangePassword = 2
    }

    /// <summary>
    /// 로그인 확인 방식
    /// </summary>
    public enum CheckPasswordType
    {
        Basic = 1
    }

    /// <summary>
    /// 비밀번호 변경 방식 (2 는 초기화)
    /// </summary>
    public enum CheckChangePasswordType
    {
        Basic = 1
    }
}
