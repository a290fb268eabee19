using System;
using System.Runtime.InteropServices;

namespace AlromexKiosk_Manager_Common.Helper;

/// <summary>
/// Win32Api 조작 Helper
/// </summary>
public static class WinAPIHelper
{
    #region 소리 발생

    /// <summary>
    /// 딩동 소리 발생
    /// </summary>
    /// <param name="freq"></param>
    /// <param name="dur"></param>
    [DllImport("kernel32.dll")]
    public static extern void Beep(int freq, int dur);

    #endregion 소리 발생

    #region PID를 Session ID로 바꿈

    /// <summary>
    /// PID를 Session ID로 바꿈
    /// </summary>
    /// <param name="dwProcessId"></param>
    /// <param name="pSessionId"></param>
    /// <returns></returns>
    [DllImport("kernel32.dll")]
    public static extern bool ProcessIdToSessionId(uint dwProcessId, out uint pSessionId);

    #endregion PID를 Session ID로 바꿈

    #region 현재 ProcessID를 가져옴

    /// <summary>
    /// 현재 ProcessID를 가져옴
    /// </summary>
    /// <returns></returns>
    [DllImport("kernel32.dll")]
    public static extern uint GetCurrentProcessId();

    #endregion 현재 ProcessID를 가져옴

    #region P/Invoke for the Event

    /// <summary>
    /// P/Invoke for the Event
    /// </summary>
    /// <param name="lpEventAttrivutes"></param>
    /// <param name="bManualReset"></param>
    /// <param name="bInitialState"></param>
    /// <param name="lpName"></param>
    /// <returns></returns>
    [DllImport("kernel32.dll")]
    public static extern IntPtr CreateEvent(IntPtr lpEventAttrivutes,
        bool bManualReset,
        bool bInitialState,
        string lpName);

    [DllImport("kernel32.dll")]
    public static extern uint WaitForSingleObject(IntPtr tHandle, uint dwMilliseconds);

    [DllImport("kernel32.dll")]
    public static extern bool CloseHandle(IntPtr hObject);

    #endregion P/Invoke for the Event

    #region 콘솔창 Show/Hide

    /// <summary>
    /// 콘솔창 핸들 
    /// </summary>
    /// <returns></returns>
    [DllImport("kernel32.dll")]
    public static extern IntPtr GetConsoleWindow();

    /// <summary>
    /// 특정 타이틀 명을 가진 창을 찾음
    /// </summary>
    /// <param name="lpClassName"></param>
    /// <param name="lpWindowName"></param>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    /// <summary>
    /// 창 보이기 옵션
    /// </summary>
    public static readonly int ShowWindowHide = 0;

    /// <summary>
    /// 창의 위치, 크기를 SetWindowPos함수를 사용하여 조절하는 API
    /// CPU 속도가 너무 빠르면 SWP_NOACTIVATE로 바로 새로운값을 
    /// 적용해 주지 않는 경우 SWP_NOZORDER를 사용해야된다
    /// ZOrder란 윈도우를 표시할때 다른 윈도우들에 대해서
    /// 복속되지 않는 어느 위치에 둘 것인가를 결정한다.
    /// 단일 체계속에서 Z값을 높게 지정한 윈도우들의 집합이다
    /// </summary>
    /// <param name="hWnd"></param>
    /// <param name="hWndInsertAfter"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="cx"></param>
    /// <param name="cy"></param>
    /// <param name="wFlags"></param>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int wFlags);

    /// <summary>
    /// 창 보이도록
    /// </summary>
    /// <param name="hWnd"></param>
    /// <param name="nCmdShow"></param>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    #endregion 콘솔창 Show/Hide
}
