/*
 * Bridges the application's receipt, reservation, wait-state and reception-PC models to their
 * stored records, using a separate kernel-supplied DAO and AutoMapper profile for each record
 * kind. Reads map DAO records to the model types, and writes map the model back to the
 * NorveTix.Model type before calling the DAO. The constructor checks once whether the receipt
 * table has a RECEIPTTYPE column, and that flag decides which insert a reception save uses.
 * Payment-plan changes on the remote side go through WebRequestToChangePaymentPlan, which reads
 * ServerSettings.ini, builds the URL and sends a JSON PUT with a bearer token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using System.Runtime.InteropServices;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NorveTix.Repository;

using LanmeVia.Log;
using LanmeVia.Util;

using QuadeRo.EMRModel;
using QuadeRo.Zalraren;

using CalveRia.DI;
using CalveRia.Model;
using CalveRia.Service.Base;
using CalveRia.AutoMapperProfile;


using LanmeVia.ZalrarenPaymentType;
using ZalraRenReceipt = CalveRia.Model.ZalraRenReceipt;
using ZalraRenRsv = CalveRia.Model.ZalraRenRsv;
using ZalrarenVisitorInfo = QuadeRo.Zalraren.ZalrarenVisitorInfo;

namespace CalveRia.Service
{
    public class ZalraRenService : IZalraRenService
    {
        private readonly IZalraRenReceiptDao _zalraRenReceiptDao = KernelFactory.GetInstance<IZalraRenReceiptDao>();
        private readonly IZalraRenJupsuPcDao _zalraRenJupsuPcDao = KernelFactory.GetInstance<IZalraRenJupsuPcDao>();
        private readonly IZalraRenRsvDao _zalraRenRsvDao = KernelFactory.GetInstance<IZalraRenRsvDao>();
        private readonly IZalraRenWaitStateDao _zalraRenWaitStateDao = KernelFactory.GetInstance<IZalraRenWaitStateDao>();
        private readonly IZalraRenKeyToCnoDao _zalraRenKeyToCnoDao = KernelFactory.GetInstance<IZalraRenKeyToCnoDao>();
        private readonly IZalraRenRsvTokenDao _zalraRenRsvTokenDao = KernelFactory.GetInstance<IZalraRenRsvTokenDao>();

        private readonly AutoMapper.Mapper zalraRenReceiptMapper = new AutoMapper.Mapper(new AutoMapper.MapperConfiguration(cfg => cfg.AddProfile<ZalraRenReceiptProfile>()));
        private readonly AutoMapper.Mapper zalraRenRsvMapper = new AutoMapper.Mapper(new AutoMapper.MapperConfiguration(cfg => cfg.AddProfile<ZalraRenRsvProfile>()));
        private readonly AutoMapper.Mapper zalraRenWaitStateMapper = new AutoMapper.Mapper(new AutoMapper.MapperConfiguration(cfg => cfg.AddProfile<ZalraRenWaitStateProfile>()));
        private readonly AutoMapper.Mapper zalraRenJupsuPcProfile = new AutoMapper.Mapper(new AutoMapper.MapperConfiguration(cfg => cfg.AddProfile<ZalraRenJupsuPcProfile>()));
        /// <summary>
        /// Set only in the constructor; true when the RECEIPTTYPE column of ZALRARENRECEIPT exists.
        /// </summary>
        private readonly bool _isExistReceiptTypeCol;

        public ZalraRenService()
        {
            // SingleOrDefault throws if the lookup returns more than one row, which would fail
            // construction of the service.
            var isExistReceiptTypeCol = KernelFactory.GetInstance<ISysColumnDao>().GetSysColumns(@"ZALRARENRECEIPT", @"RECEIPTTYPE").SingleOrDefault();
            _isExistReceiptTypeCol = isExistReceiptTypeCol != null;
        }

        public ZalraRenReceipt GetZalraRenReceipt(string jKey)
        {
            var zalraRenReceipt = _zalraRenReceiptDao.GetZalraRenReceipt(jKey);
            return zalraRenReceiptMapper.Map<ZalraRenReceipt>(zalraRenReceipt);
        }

        public ZalraRenReceipt GetZalraRenReceipt(string jsYear, string visitNumber)
        {
            var zalraRenReceipt = _zalraRenReceiptDao.GetZalraRenReceipt(jsYear, visitNumber);
            return zalraRenReceiptMapper.Map<ZalraRenReceipt>(zalraRenReceipt);
        }

        public ZalraRenRsv GetZalraRenRsv(string rKey)
        {
            var zalraRenRsv = _zalraRenRsvDao.GetZalraRenRsv(rKey);
            return zalraRenRsvMapper.Map<ZalraRenRsv>(zalraRenRsv);
        }

        public ZalraRenRsv GetZalraRenRsv(string jsYear, string visitNumber, string patientNumber)
        {
            var zalraRenRsv = _zalraRenRsvDao.GetZalraRenRsv(jsYear, visitNumber, patientNumber);
            return zalraRenRsvMapper.Map<ZalraRenRsv>(zalraRenRsv);
        }

        public ZalraRenRsv GetZalraRenRsvBySno(int sNo, DateTime sDate)
        {
            var zalraRenRsv = _zalraRenRsvDao.GetZalraRenRsv(sNo, sDate);
            return zalraRenRsvMapper.Map<ZalraRenRsv>(zalraRenRsv);
        }

        public ZalraRenWaitState GetZalraRenWaitState(string jsYear, string visitNumber)
        {
            var zalraRenWaitState = _zalraRenWaitStateDao.GetZalraRenWaitState(jsYear, visitNumber);
            return zalraRenWaitStateMapper.Map<ZalraRenWaitState>(zalraRenWaitState);
        }

        public void UpdateReceiptStatus(ZalraRenReceipt bsnZalraRenReceipt)
        {
            // The incoming model is converted to the stored type first, so only what
            // ZalraRenReceiptProfile maps reaches the Update call.
            var zalraRenReceipt = zalraRenReceiptMapper.Map<NorveTix.Model.ZalraRenReceipt>(bsnZalraRenReceipt);
            _zalraRenReceiptDao.Update(zalraRenReceipt);
        }

        public void UpdateRsvStatus(ZalraRenRsv bsnZalraRenRsv)
        {
            var zalraRenRsv = zalraRenRsvMapper.Map<NorveTix.Model.ZalraRenRsv>(bsnZalraRenRsv);
            _zalraRenRsvDao.Update(zalraRenRsv);
        }

        public void UpdateRsvWno(ZalraRenRsv bsnZalraRenRsv)
        {
            var zalraRenRsv = zalraRenRsvMapper.Map<NorveTix.Model.ZalraRenRsv>(bsnZalraRenRsv);
            // Same conversion as UpdateRsvStatus, but the DAO's UpdateWno is called instead of
            // Update.
            _zalraRenRsvDao.UpdateWno(zalraRenRsv);
        }

        public IEnumerable<ZalraRenJupsuPc> GetJupsuPcs()
        {
            // The mapping is deferred until the caller enumerates the result.
            var rt = _zalraRenJupsuPcDao.GetAll().Select(src => zalraRenJupsuPcProfile.Map<ZalraRenJupsuPc>(src));
            return rt;
        }

        public int SaveZalrarenReception(ZalraRenReceipt bsnZalraRenReceipt)
        {
            var zalraRenReceipt = zalraRenReceiptMapper.Map<NorveTix.Model.ZalraRenReceipt>(bsnZalraRenReceipt);
            // Without the column, the insert goes through InsertWithoutReceiptType instead; either
            // way the DAO's int result is returned unchanged.
            return _isExistReceiptTypeCol ? _zalraRenReceiptDao.Insert(zalraRenReceipt) : _zalraRenReceiptDao.InsertWithoutReceiptType(zalraRenReceipt);
        }

        public void UpdateChartNo(string currentCno, string newCno, DateTime since)
        {
            // The receipt and reservation updates take the since date and the key-to-chart update
            // does not; the three run in order, and a throw stops the rest.
            _zalraRenReceiptDao.UpdateChartNo(currentCno, newCno, since);
            _zalraRenRsvDao.UpdateChartNo(currentCno, newCno, since);
            _zalraRenKeyToCnoDao.UpdateChartNo(currentCno, newCno);
        }

        public void UpdateKioskDataKey(string jKey, string kioskDataID, DateTime jsDate)
        {
            _zalraRenReceiptDao.UpdateKioskDataKey(jKey, kioskDataID, jsDate);
        }

        public void UpdateReceiptPaymentPlan(ZalraRenReceipt bsnZalraRenReceipt)
        {
            var zalraRenReceipt = zalraRenReceiptMapper.Map<NorveTix.Model.ZalraRenReceipt>(bsnZalraRenReceipt);
            _zalraRenReceiptDao.UpdatePaymentPlan(zalraRenReceipt);
        }

        public void UpdateRsvPaymentPlan(ZalraRenRsv bsnZalraRenRsv)
        {
            var zalraRenRsv = zalraRenRsvMapper.Map<NorveTix.Model.ZalraRenRsv>(bsnZalraRenRsv);
            _zalraRenRsvDao.UpdatePaymentPlan(zalraRenRsv);
        }

        public int SaveZalrarenRsv(ZalraRenRsv bsnZalraRenRsv)
        {
            var zalraRenRsv = zalraRenRsvMapper.Map<NorveTix.Model.ZalraRenRsv>(bsnZalraRenRsv);
            return _zalraRenRsvDao.Insert(zalraRenRsv);
        }

        public ZalrarenVisitorInfo GetZalraRenVisitorInfo(string chartNo)
        {
            ZalrarenVisitorInfo zalrarenVisitorInfo;

            // Both lookups run every time, even though the reservation result is used only when no
            // receipt is found.
            var zalraRenReceipt = _zalraRenReceiptDao.GetZalraRenReceiptByCno(chartNo);
            var zalraRenRsv = _zalraRenRsvDao.GetZalraRenReservationByCno(chartNo);

            if (zalraRenReceipt != null)
            {
                zalrarenVisitorInfo = zalraRenReceiptMapper.Map<ZalrarenVisitorInfo>(zalraRenReceipt);
            }
            else if (zalraRenRsv != null)
            {
                zalrarenVisitorInfo = zalraRenRsvMapper.Map<ZalrarenVisitorInfo>(zalraRenRsv);
            }
            else
            {
                // With neither record, the caller gets an empty visitor info object rather than
                // null.
                zalrarenVisitorInfo = new ZalrarenVisitorInfo();
            }

            return zalrarenVisitorInfo;
        }

        /// <summary>
        /// Win32 call that reads an INI value into retVal, copying def when the section or key is
        /// missing, up to size characters.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public string GetZalrarenToken()
        {
            // GetAll is queried once; SingleOrDefault throws InvalidOperationException when more
            // than one token row exists, so exactly one row with a non-empty token is expected.
            var rtnList = _zalraRenRsvTokenDao.GetAll();
            //토근 정보가 비어 있는지 확인
            string tempToken = rtnList?.SingleOrDefault()?.Token;
            if (string.IsNullOrEmpty(tempToken))
            {
                throw new Exception($"의사랑 DB에 똑닥 Token 정보가 없습니다.");
            }

            return rtnList.SingleOrDefault().Token;
        }

        /// <summary>
        /// ini 파일에서 서버 타입을 읽어온다.
        /// </summary>
        /// <returns></returns>
        private EnumZalrarenServerType GetZalrarenServerType()
        {
            // Both the server type and the URL override come from the same ServerSettings.ini in
            // this folder.
            var iniPath = PathUtil.GetYsrIniPath();
            var serverTypeIniPath = $"{iniPath}\\ServerSettings.ini";
            var sb = new StringBuilder();
            // When the key is absent the default "1" is copied, so a missing entry parses to 1;
            // any non-integer text throws below.
            GetPrivateProfileString(@"ServerSetting", @"IsRealServer", @"1", sb, 10, serverTypeIniPath);
            if (!int.TryParse(sb.ToString(), out var serverTypeValue))
            {
                throw new Exception(@"[GetZalrarenServerType]-INI 값 정수 변환 실패");
            }

            // The cast does not check that the number is a defined member of the enum.
            return (EnumZalrarenServerType)serverTypeValue;
        }
        /// <summary>
        /// 똑닥 결제타입 변경 API에서 사용하는 url 생성하기
        /// </summary>
        /// <param name="serverType"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string CreateZalrarenReceptionApiUrl(EnumZalrarenServerType serverType, string key)
        {
            // ServerSettings.ini [ServerSetting] ServerUrl: 있으면 그 서버 (예: http://127.0.0.1:18080) 의 /api/v2 를 쓴다
            var serverUrl = new StringBuilder(256);
            // An empty ServerUrl leaves the builder empty, which selects the lookup by server type
            // below.
            GetPrivateProfileString(@"ServerSetting", @"ServerUrl", "", serverUrl, 256, $"{PathUtil.GetYsrIniPath()}\\ServerSettings.ini");
            return $"{(serverUrl.Length > 0 ? serverUrl + "/api/v2" : ZalrarenPaymentTypeValue.ZalrarenReceptionApiUrls[serverType])}/receptions/{key}/pay-type";
        }
        /// <summary>
        /// 똑닥 결제타입 변경 API 호출 시 전송 할 Request 설정
        /// </summary>
        /// <param name="request"></param>
        /// <param name="contentType"></param>
        /// <param name="method"></param>
        /// <param name="contentLength"></param>
        /// <param name="timeOut"></param>
        /// <param name="headerValue"></param>
        private void SetRequest(HttpWebRequest request, string contentType, string method, int contentLength, int timeOut, string headerValue)
        {
            request.ContentType = contentType;
            request.Method = method;
            request.Headers.Add(@"Authorization", headerValue);
            request.Timeout = timeOut;
            // ContentLength must equal the bytes written to the request stream and must be set
            // before GetRequestStream, which holds here because the caller passes sendData.Length.
            request.ContentLength = contentLength;
        }
        /// <summary>
        /// 환자 차트 정보와 예약/접수 결제 타입 정보를 바탕으로 똑닥 결제 타입 변경 API 호출하기
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="plan"></param>
        /// <param name="reason"></param>
        public void WebRequestToChangePaymentPlan(Chart chart, string token, string key, string plan, string reason)
        {
            //EMR 서버 타입 읽기
            var serverType = GetZalrarenServerType();
            // The server type is read first, so a non-numeric IsRealServer value fails the call
            // even when ServerUrl is set.
            var requestUri = CreateZalrarenReceptionApiUrl(serverType, key);
            //JSON 만들기
            var jObject = JObject.FromObject(new
            {
                paymentPlan = plan,
                paymentPlanChangeReason = reason
            });
            // The body is the UTF-8 bytes of JSON with paymentPlan and paymentPlanChangeReason,
            // and the byte count, not the character count, goes into ContentLength.
            var sendData = Encoding.UTF8.GetBytes(jObject.ToString());

            //원하는 url로 Request 생성
            var httpWebRequest = WebRequest.Create(requestUri) as HttpWebRequest;

            //똑닥 API 호출 시 전달 할 파라미터 설정
            SetRequest(httpWebRequest, @"application/json", @"PUT", sendData.Length, 8000, $"Bearer {token}");

            try
            {
                // The body is written and its stream closed before GetResponse sends the request
                // and waits, within the 8000 ms timeout.
                using (var reqStream = httpWebRequest.GetRequestStream())
                {
                    reqStream.Write(sendData, 0, sendData.Length);
                }

                using (var response = httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    var responseMessage = $@"통신 서버:{response.Server}, uri:{response.ResponseUri}, 응답 값:{response.StatusCode}";
                    // The chart is used only here, to tag the success log with its number, name
                    // and phone alongside the server, URI and status code.
                    LogService.Instance.Info($@"접수/예약 결제 타입 변경 요청 결과 - 차트 번호:{chart.chartNo}, 이름:{chart.name}, 휴대전화:{chart.phone}, {responseMessage}");
                }
            }
            catch (WebException e)
            {
                // With no response attached, such as after a timeout or a connection failure, only
                // the exception message is reported.
                if (e.Response == null)
                {
                    throw new Exception($@"[{nameof(WebRequestToChangePaymentPlan)}]-{e.Message}");
                }

                using (var response = e.Response.GetResponseStream())
                using (var stream = new StreamReader(response))
                {
                    // The error body must be a JSON object; if it is not, JObject.Parse throws,
                    // and that exception leaves the method instead of the wrapped one.
                    var error = JObject.Parse(stream.ReadToEnd());
                    var prettyMessage = JsonConvert.SerializeObject(error);
                    // Exceptions thrown inside this catch are not caught by the catch below, so
                    // they reach the caller without a second wrapping.
                    throw new Exception($@"[{nameof(WebRequestToChangePaymentPlan)}]-{e.Message}-{prettyMessage}");
                }
            }
            catch (Exception ex)
            {
                // Any other failure is rethrown with the method name as a prefix; the original
                // survives only as message text, because no inner exception is passed.
                throw new Exception($@"[{nameof(WebRequestToChangePaymentPlan)}]-{ex.Message}");
            }
        }
    }
}
