namespace Zalraren
{
    public enum ServerEnv
    {
        Prod,
        Stage,
        Test,
        RC,
        Dummy,
        Production = Prod,
    }
    public class ServerInfo
    {
        public static readonly string PROD_RECEPTION_SERVER_URL = "https://reception.clinic-service.example";  //운영서버 주소 
        public static readonly string STAGE_RECEPTION_SERVER_URL = "https://stage.reception.clinic-service.example/";   //stage서버 주소
        public static readonly string TEST_RECEPTION_SERVER_URL = "https://test.reception.clinic-service.example";  //내부 테스트서버 주소
        /// <summary>있으면 서류 토큰·서류 데이터 서버 (016) 대신 이 주소 (DalviVia 가 ServerSettings.ini [ServerSetting] ServerUrl 에서 넣는다)</summary>
        public static string ServerUrl;


        /// <summary>
        /// Zalraren 접수서버 URL 
        /// </summary>
        /// <param name="serverType"></param>
        /// <returns></returns>
        public static string GetReceptionServerUrl(ServerEnv serverType)
        {
            switch (serverType)
            {
                case ServerEnv.Prod:
                    return PROD_RECEPTION_SERVER_URL;

                case ServerEnv.Stage:
                    return STAGE_RECEPTION_SERVER_URL;

                case ServerEnv.Test:
                    return TEST_RECEPTION_SERVER_URL;

                default:
                    return "";
            }
        }
    }



    #region • EMR Agent TYPE
    public enum EMRAgentType
    {
        //유비케어 bridge 
        UBCARE = 0,
        //더존 Neosoft, neobokbank
        NEOSOFTBANK = 1,
        //비트컴퓨터 Bit
        BIT = 2,

        TEST = 3,
        KIMES2021 = 4,
        

        //헥톤 Hecton
        HECTON = 5,

        // 016 이 쓰는 이름
        NORLADOR = UBCARE,
        TELTEREN = NEOSOFTBANK,

    }
    #endregion
    
    
    
    #region • 카드단말기 AGENT TYPE
    public enum CardAgentType
    {
        /// <summary>
        /// 테스트 카드 기계 타입
        /// </summary>
        TEST = 0,
        /// <summary>
        /// KSNET 카드 기계 타입
        /// </summary>
        KSNET = 1,

        /// <summary>
        /// 코이즈 카드 기계 타입
        /// </summary>
        KOCES = 2,
    }
    #endregion
}

namespace Zalraren.Payment.Van
{
    #region VAN AGENT TYPE
    public enum VanAgentType
    {
        TEST, // 테스트용 에이전트 
        KSNET, // KSNET VAN 카드사, 현금결제
        ZALRAREN, // ZALRAREN VAN 카드사, 현금결제
    }

    #endregion
}
