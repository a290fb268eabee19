/*
 * Reads two INI files through the Win32 GetPrivateProfileString call and exposes the results as
 * static properties: the reception API base URLs and server environment in ApiUrl, and the agent
 * port in ServerSetting. Each class fills its statics from its instance constructor. A static
 * field holding one instance runs that constructor before the class's statics are first read, so
 * ApiUrl.zalrarenReceptionApiUrl already holds the resolved value. Both files are read from the
 * folder given by PathUtil.GetAlromexIniPath().
 */
using System.Text;
using System.Runtime.InteropServices;
using System.Text;
using Zalraren;
using DalviVia.Utils;

namespace DalviVia.Consts
{
    class ApiUrl
    {
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public static string zalrarenReceptionApiUrl { get; set; }          
        public static string zalrarenReceptionApiV1Url { get; set; }
        public static ServerEnv ServerType { get; set; }

        /// <summary>
        /// Picks the URL pair by the IsRealServer number, then lets a non-empty ServerUrl replace
        /// both; for example, ServerUrl X gives X/api/v2 and X/api/v1. ServerType still follows
        /// IsRealServer. Each new ApiUrl() re-reads the file and overwrites the shared statics.
        /// </summary>
        public ApiUrl()
        {        
            EnumZalrarenServerType serverType = GetZalrarenServerType();            
            zalrarenReceptionApiUrl = TypeValue.ZalrarenReceptionApiUrls[serverType];
            zalrarenReceptionApiV1Url = TypeValue.ZalrarenReceptionApiV1Urls[serverType];

            // ServerSettings.ini [ServerSetting] ServerUrl: 있으면 그 서버 (예: http://127.0.0.1:18080) 의 /api/v2, /api/v1 을 쓴다
            StringBuilder serverUrl = new StringBuilder(256);
            GetPrivateProfileString("ServerSetting", "ServerUrl", "", serverUrl, 256, PathUtil.GetAlromexIniPath() + "\\ServerSettings.ini");
            if (serverUrl.Length > 0)
            {
                zalrarenReceptionApiUrl = serverUrl + "/api/v2";
                zalrarenReceptionApiV1Url = serverUrl + "/api/v1";
                Zalraren.ServerInfo.ServerUrl = serverUrl.ToString();   // 016 의 서류 토큰·서류 데이터 API 도
            }

            switch (serverType)
            {
                case EnumZalrarenServerType.dstTest:
                    ServerType = ServerEnv.Test;
                    break;
                case EnumZalrarenServerType.dstProduction:
                    ServerType = ServerEnv.Production;                    
                    break;
                case EnumZalrarenServerType.dstStage:
                    ServerType = ServerEnv.Stage;
                    break;
                default:
                    ServerType = ServerEnv.Production;
                    break;
            }            
        }

        private EnumZalrarenServerType GetZalrarenServerType()
        {
            string iniPath = PathUtil.GetAlromexIniPath() + "\\ServerSettings.ini";
            StringBuilder isRealServer = new StringBuilder();
            GetPrivateProfileString("ServerSetting", "IsRealServer", "1", isRealServer, 10, iniPath);
            // A missing key yields "1", which is dstProduction. Non-numeric text makes int.Parse
            // throw. A number other than 0, 1 or 2 casts without error but has no entry in the URL
            // dictionaries, so the constructor's lookups throw KeyNotFoundException.
            return (EnumZalrarenServerType)int.Parse(isRealServer.ToString());
        }

        public static ApiUrl GApiUrl = new ApiUrl();
    }

    class ServerSetting
    {
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public static int port { get; set; }

        public ServerSetting()
        {
            port = GetAgentPort();
        }

        private int GetAgentPort()
        {
            string iniPath = PathUtil.GetAlromexIniPath() + "\\Zalraren.ini";            
            StringBuilder port = new StringBuilder ();
            // Falls back to 45041 when the file or key is missing. A non-numeric value makes
            // int.Parse throw, which surfaces as a TypeInitializationException when ServerSetting
            // is first used.
            GetPrivateProfileString("DalviVia", "Port", "45041", port, 10, iniPath);
            return int.Parse(port.ToString());
        }

       
      
        public static ServerSetting GServerSetting = new ServerSetting();
    }
}
