// Stand-in for SmtSndRcvVCATLib, the interop assembly of the Smartro VCAT ActiveX control (SmtSndRcvVCAT.ocx, Windows-only).
// Only the control and event interfaces that 021's AxSmtSndRcvVCAT calls. There is no control behind them, so the AxHost's
// ocx stays null and the wrapper's methods throw InvalidActiveXStateException.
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
