using DalviVia.Model;
using DalviVia.Service;
using Newtonsoft.Json;
using System;
using System.Net.Sockets;
using System.Text;

namespace DalviVia.WorkV2
{
    /// <summary>
    /// 업데이트 된 타입의 에이전트 일감 (WorkFactoryV2 가 만들고 요청을 파싱한 뒤 Execute)
    /// </summary>
    public abstract class BaseWorkV2
    {
        // 클라이언트 소켓
        protected Socket _clientSocket;
        // 처리결과 응답여부
        protected bool _needResponse;

        public void SetClientSocket(Socket clientSocket)
        {
            _clientSocket = clientSocket;
        }

        public abstract void Execute();

        public abstract void ParseRequestData(string requestData);

        public abstract bool SendResponse();
    }

    /// <summary>
    /// 요청을 TRequest 로 파싱하고 TResponse 를 JSON 으로 응답하는 일감
    /// </summary>
    public abstract class BaseWorkV2<TRequest, TResponse> : BaseWorkV2
        where TResponse : new()
    {
        // 요청
        protected TRequest _request;
        // 응답
        protected readonly TResponse _response = new TResponse();

        public BaseWorkV2()
        {
            _needResponse = true;
        }

        /// <summary>
        /// 요청 데이터를 파싱합니다.
        /// </summary>
        /// <param name="requestData">json형식의 request data</param>
        public override void ParseRequestData(string requestData)
        {
            _request = JsonConvert.DeserializeObject<TRequest>(requestData);
        }

        /// <summary>
        /// 응답을 보냅니다.
        /// </summary>
        public override bool SendResponse()
        {
            var responseData = JsonConvert.SerializeObject(_response);
            LogService.Instance.WriteLog("Response Data : " + Environment.NewLine + responseData);
            try
            {
                _clientSocket.Send(Encoding.Default.GetBytes(responseData));
                LogService.Instance.WriteLog("Send Response to Client : Success");
                return true;
            }
            catch (Exception ex)
            {
                LogService.Instance.WriteLog("Send Response to Client : Fail" + Environment.NewLine + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// API 오류 응답({error:{message}})의 메시지, 아니면 예외 메시지
        /// </summary>
        protected static string GetErrorMessage(Exception ex)
        {
            LogService.Instance.WriteLog("Zalraren API Response : Error" + Environment.NewLine + ex.Message);
            try
            {
                return JsonConvert.DeserializeObject<ZalrarenApiErrorResponse>(ex.Message).error.message;
            }
            catch
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 필요하면 응답을 보내고 소켓을 닫습니다.
        /// </summary>
        protected void Finish()
        {
            if (_needResponse)
            {
                SendResponse();
            }
            _clientSocket.Close();
        }
    }
}
