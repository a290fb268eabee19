/*
 * Answers a socket client's query about a payment transaction's state and stores the result on the
 * matching card payment record. ParseRequestData must fill _request before Execute, which runs
 * RunWork on a background task. RunWork looks up the stored card payment by transaction id, then
 * polls the payment API until a final, unchanged state appears or the retry limit is reached. It
 * then copies the API fields into the record through SaveCardPaymentResult and saves it. Its
 * finally block sends the JSON response and closes the client socket.
 */
using DalviVia.Consts;
using DalviVia.Dao.Model;
using DalviVia.Model;
using DalviVia.Service;
using DalviVia.WebService;
using DalviVia.WebService.Request;
using DalviVia.WorkV2.Request;
using DalviVia.WorkV2.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using YsrAuthDataLoader;

namespace DalviVia.WorkV2
{
    /// <summary>
    /// 결제상태를 조회합니다.
    /// </summary>
    public class GetZalrarenPaymentTransactionStateWorkV2 : BaseWorkV2
    {
        // 요청
        private GetZalrarenPaymentTransactionStateRequest _request;
        // 응답
        private GetZalrarenPaymentTransactionStateResponse _response;
        // 카드결제이력 서비스
        private readonly CardPaymentService _cardPaymentService;
        // API 조회 최대 재시도 회수
        private readonly int _retryCountMax = 8;
        // API 조회 재시도 대기 시간(밀리세컨드 단위)
        private readonly int _retryIntervalMSec = 1000;

        public GetZalrarenPaymentTransactionStateWorkV2()
            : base()
        {
            // RunWork reads the card payment through this service, and SaveCardPaymentResult
            // writes it back.
            _cardPaymentService = new CardPaymentService();
            // Tells RunWork's finally block to send a response before it closes the socket.
            _needResponse = true;
        }

        public override void Execute()
        {
            // The work runs on a thread-pool task and Execute returns at once, so the caller gets
            // no result or exception back from RunWork.
            var task = new Task(() =>
            {
                RunWork();
            });

            task.Start();
        }

        /// <summary>
        /// 요청 데이터를 파싱합니다.
        /// </summary>
        /// <param name="requestData">json형식의 request data</param>
        public override void ParseRequestData(string requestData)
        {
            // RunWork reads DDTransactionId from this object, so this must run before Execute.
            _request = JsonConvert.DeserializeObject<GetZalrarenPaymentTransactionStateRequest>(requestData);
        }

        /// <summary>
        /// 응답을 보냅니다.
        /// </summary>
        /// <returns></returns>
        public override bool SendResponse()
        {
            // The response goes through a JObject so it can be logged and sent as one compact JSON
            // line.
            var responseData = JObject.Parse(JsonConvert.SerializeObject(_response));

            LogService.Instance.WriteLog("Response Data : " + Environment.NewLine + responseData.ToString(Formatting.None));

            try
            {
                // Encoding.Default depends on the platform and system settings, which decides how
                // non-ASCII message text is encoded.
                var sendData = Encoding.Default.GetBytes(responseData.ToString(Formatting.None));

                // A failed send is logged and returned as false rather than thrown.
                _clientSocket.Send(sendData);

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
        /// 작업을 실행합니다.
        /// </summary>
        private void RunWork()
        {
            LogService.Instance.WriteLog(string.Format("Begin {0}.{1}", GetType().FullName, MethodBase.GetCurrentMethod().Name));

            // 결제 정보가 있는지 확인합니다.
            CardPayment cardPayment = _cardPaymentService.GetCardPayment(_request.DDTransactionId);

            // The response is created before the try, so the finally block has something to send
            // on every path below.
            _response = new GetZalrarenPaymentTransactionStateResponse();

            try
            {
                // 결제 정보 없을 경우
                if (cardPayment == null)
                {
                    // Without a stored payment no API call is made, and the finally block still
                    // sends this failure and closes the socket.
                    _response.Result = false;
                    _response.Message = "결제내역이 존재하지 않습니다.";

                    return;
                }

                // The access token is loaded fresh for every run, and the same request object is
                // reused on every retry.
                var request = new GetPaymentTransactionStateApiRequest();
                // 액세스 토큰
                request.AccessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                // 포탈 거래 ID
                request.DDTransactionId = _request.DDTransactionId;

                var service = new ZalrarenPaymentApiService();

                // API Result : JObject
                var apiResult = default(JObject);

                try
                {
                    // API 조회 요청 및 응답
                    _response.Result = false;

                    // Retry 횟수
                    var retryCount = 0;

                    // Each pass calls the API and maps State back to a TransactionState key. If no
                    // entry matches, FirstOrDefault gives a default pair, so the key takes its
                    // type's default value. With the defaults, there are at most 8 calls about
                    // 1000 ms apart, roughly 8 seconds in all.
                    do
                    {
                        // 거래 상태 조회 API 호출
                        apiResult = service.GetPaymentTransactionState(request);
                        // API Response 변환
                        var oneResponse = JsonConvert.DeserializeObject<GetPaymentTransactionStateApiResponse>(apiResult.ToString());

                        // 감지된 거래 상태 key
                        var key = ZalrarenPaymentApiConsts.TransactionStateValue.Where(item => item.Value.Equals(oneResponse.State)).FirstOrDefault().Key;

                        // 상태 변경 플래그가 없는 경우
                        if (!oneResponse.changed)
                        {
                            // 최종 상태 여부
                            var isFinalState = false;

                            // Only these six approval and cancel outcomes count as final, and only
                            // when changed is false. Any other state sleeps and tries again.
                            switch (key)
                            {
                                case ZalrarenPaymentApiConsts.TransactionState.ApprovalRejected:
                                case ZalrarenPaymentApiConsts.TransactionState.ApprovalFailed:
                                case ZalrarenPaymentApiConsts.TransactionState.ApprovalCompleted:
                                case ZalrarenPaymentApiConsts.TransactionState.CancelRejected:
                                case ZalrarenPaymentApiConsts.TransactionState.CancelFailed:
                                case ZalrarenPaymentApiConsts.TransactionState.CancelCompleted:
                                    isFinalState = true;
                                    break;
                                // 무시
                                default:
                                    break;
                            }

                            if (isFinalState)
                            {
                                // This only marks success so the loop can exit. Result is set
                                // again after the record is saved.
                                _response.Result = true;
                                break;
                            }
                        }

                        // If every attempt passes without a final, unchanged state, the loop still
                        // ends normally. The last response is then saved with Result true.
                        retryCount++;

                        // Retry 대기
                        Thread.Sleep(_retryIntervalMSec);
                    }
                    while (retryCount < _retryCountMax);
                }
                catch (Exception ex)
                {
                    // Errors from the API call, the deserialization or the sleep all land here.
                    // Nothing is saved, and the finally block sends this error message.
                    _response.Result = false;

                    LogService.Instance.WriteLog("Zalraren API Response : Error" + Environment.NewLine + JsonConvert.SerializeObject(ex.Message));

                    var errorResponse = default(ZalrarenApiErrorResponse);
                    try
                    {
                        // The exception message may hold the API's JSON error body. If it parses
                        // and has an error object, its message is passed on.
                        errorResponse = JsonConvert.DeserializeObject<ZalrarenApiErrorResponse>(ex.Message);
                        if (errorResponse == null || errorResponse.error == null)
                            throw new InvalidOperationException();
                    }
                    catch
                    {
                        // Otherwise the raw exception text is wrapped in the same shape, so the
                        // message below is read the same way either way.
                        errorResponse = new ZalrarenApiErrorResponse();
                        errorResponse.error = new ZalrarenApiErrorResponseBody { message = ex.Message };
                    }

                    _response.Message = errorResponse.error.message;

                    return;
                }

                // API Response 변환
                var response = JsonConvert.DeserializeObject<GetPaymentTransactionStateApiResponse>(apiResult.ToString());

                // 결제정보 내역에 결과 저장
                SaveCardPaymentResult(cardPayment, response);

                // 응답 객체 설정
                _response.Result = true;
                // This is the same reverse lookup as in the loop, applied to the last API
                // response.
                _response.TransactionState = (int)ZalrarenPaymentApiConsts.TransactionStateValue.Where(item => item.Value.Equals(response.State)).FirstOrDefault().Key;
                _response.CardPaymentId = cardPayment.Id;
            }
            finally
            {
                // 클라이언트로 응답 보내기
                if (_needResponse)
                {
                    // SendResponse catches its own send errors, so the socket close below still
                    // runs.
                    SendResponse();
                }

                // 소켓 종료
                _clientSocket.Close();

                LogService.Instance.WriteLog(string.Format("End {0}.{1}", GetType().FullName, MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 카드결제 결과를 저장합니다.
        /// </summary>
        /// <param name="src">카드결제내역</param>
        /// <param name="apiResponse">카드결제정상응답</param>
        /// <returns></returns>
        private bool SaveCardPaymentResult(CardPayment src, GetPaymentTransactionStateApiResponse apiResponse)
        {
            // 승인 번호
            src.ApprovalNo = apiResponse.ApprovalNumber;
            // 승인 일시
            src.ApprovalDatetime = apiResponse.ApprovalDate?.ToLocalTime();
            // 카드사 명
            src.CardCompanyName = apiResponse.CardCompanyName ?? apiResponse.AccountBankName;
            // 카드번호
            src.CardNumber = apiResponse.CardNumber ?? string.Empty;
            // 결제취소번호
            src.CancelNo = apiResponse.RefundApprovalNumber;
            // 결제취소일시
            src.CancelDatetime = apiResponse.RefundApprovalDate?.ToLocalTime();
            // 결제상태
            src.Status = (int)ZalrarenPaymentApiConsts.TransactionStateValue.Where(item => item.Value.Equals(apiResponse.State)).FirstOrDefault().Key;

            // 결제정보 내역 저장
            return _cardPaymentService.SaveCardPayment(src);
        }
    }
}
