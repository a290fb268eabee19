/*
 * Client for the reception server, used here to get a document-access token for a reception ID. It
 * picks its base URL the same way as the data service client: a global server URL if set,
 * otherwise the one for the given environment. GetToken posts the reception ID as JSON and turns
 * the success body straight into a PapersTokenResponse, while other statuses throw with the
 * server's error message.
 */
using Zalraren.EMR.DataService;
using Zalraren.EMR.DataService.Error;
using Zalraren.EMR.DataService.Log;
using Zalraren.Rest;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Text;

namespace Zalraren.API.Reception
{
    class ZalrarenReceptionAPI : ZalrarenHttpClient
    {
        /// <summary>
        /// A non-null global server URL overrides the environment; the token is stored on the base
        /// client for later requests.
        /// </summary>
        public ZalrarenReceptionAPI(ServerEnv env, string token) : base(ServerInfo.ServerUrl ?? GetBaseUrl(env))
        {
            SetTokenValue(token);
        }

        #region baseURL 얻기
        /// <summary>
        /// Unlike the data service, each of Prod, Stage and Test has its own reception URL; any
        /// other value gives "".
        /// </summary>
        private static string GetBaseUrl(ServerEnv env)
        {
            string base_url = "";

            switch (env)
            {
                case ServerEnv.Prod: base_url = ServerInfo.PROD_RECEPTION_SERVER_URL; break;
                case ServerEnv.Stage: base_url = ServerInfo.STAGE_RECEPTION_SERVER_URL; break;
                case ServerEnv.Test: base_url = ServerInfo.TEST_RECEPTION_SERVER_URL; break;
            }

            return base_url;
        }
        #endregion

        //emr에이전트 타입에 따른 EMR키 얻는 함수
        private string GetEMRKey(EMRAgentType emr)
        {
            // Returns a fixed key string for each of three agent types, and "" for any other
            // value.
            switch (emr)
            {
                case EMRAgentType.NORLADOR: return "NORLADOR_EMR_KEY_PLACEHOLDER";
                case EMRAgentType.TELTEREN: return "TELTEREN_EMR_KEY_PLACEHOLDER";
                case EMRAgentType.BIT: return "BIT_EMR_KEY_PLACEHOLDER";
                default: return "";
            }
        }


        /// <summary>
        /// 서류 접근 토큰 발급
        /// </summary>
        /// <param name="receptionID">접수ID</param>
        /// <returns></returns> PapersTokenResponse
        public PapersTokenResponse GetToken(string receptionID)
        {
            Console.WriteLine("==== 서류 보관함 인증 토큰 발급 ====");

            if (string.IsNullOrWhiteSpace(receptionID))
            {
                throw new ArgumentNullException(nameof(receptionID));
            }

            // Resets the shared content type to JSON before this call, as every method on the base
            // client must.
            this.InitContentType(CONTENT_TYPE_JSON);

            // The body is a single property, receptionId, holding the ID as passed.
            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(
                                                                    new
                                                                    {
                                                                        receptionId = receptionID
                                                                    }
            ), Encoding.UTF8, CONTENT_TYPE_JSON);

            // The token path comes from the data-service server constants, but it is posted to
            // this client's reception base URL.
            HttpResponseMessage response = Post(Zalraren.EMR.DataService.ServerInfo.PAPER_TOKEN_URI, dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                Console.WriteLine("==== 서류 보관함 인증 토큰 발급 완료 ====");
                //JsonParsing
                string json = response.Content.ReadAsStringAsync().Result;
                Console.WriteLine("==== json start ====");
                Console.WriteLine(json);
                Console.WriteLine("==== json end ====");

                // The whole success body is mapped to PapersTokenResponse; the raw JSON is printed
                // to the console before parsing.
                return JsonConvert.DeserializeObject<PapersTokenResponse>(json);
            }
            else
            {
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                throw new Exception(error.Error.Message);
            }
        }
    }
}
