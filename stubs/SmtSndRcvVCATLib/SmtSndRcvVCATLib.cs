// 대역(stand-in): Smartro VCAT ActiveX(SmtSndRcvVCAT.ocx)의 인터롭 어셈블리 SmtSndRcvVCATLib.
// 021 의 AxSmtSndRcvVCAT 가 부르는 컨트롤 인터페이스와 이벤트 인터페이스만 선언한다. 컨트롤 자체는 없어
// (OCX 는 Windows 에만 있다) AxHost 의 ocx 는 null 로 남고, 래퍼의 메서드는 InvalidActiveXStateException 을 던진다.
namespace SmtSndRcvVCATLib
{
    public interface _DSmtSndRcvVCAT
    {
        void AboutBox();
        int PosToVCATSndRcv(string szIP, int nPort, int iTimeout);
        void InitData();
        int SetTRData(short iIndex, string szData);
        string GetResDataCount(short iCount, short iType);
        short SendToVCat(string szIP, int nPort, int iTimeout);
        int BmpToEncSign(string ucaWorkKey, string ucIndex, string ucaBmpPath, ref object ucpHashData, ref object ucpEncSignData);
        int GetExitErrorCode();
        string BmpToEncSignWeb(string ucaWorkKey, string ucIndex, string ucaBmpPath);
        int DecodeBASE64(string strSource, int iLength, ref object strDecodeData);
        int DecodeBASE64Bmp(string strSource, int iLength, string strFilePath);
        int SMTSetData(string strKey, string strValue);
        string SMTGetData(short nCount, string strKey);
        short SMTTcpSend(int nKeyType, string szIP, int nPort, int iTimeout);
        int SMTTcpSendRcv(int nKeyType, string szIP, int nPort, int iTimeout);
    }

    public interface _DSmtSndRcvVCATEvents
    {
        void OnTermExit();
        void OnTermComplete();
        void OnRcvState(ref object szType);
    }
}
