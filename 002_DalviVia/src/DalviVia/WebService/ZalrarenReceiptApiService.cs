/*
 * Calls two reception endpoints with the same HttpWebRequest pattern as the payment service: a
 * Bearer token from the request, an 8-second timeout, and errors that carry a body rethrown as an
 * Exception whose Message is that body as JSON. ChangeReceiptStatus PUTs the serialized request to
 * the v1 receipts URL, ignores the response body and returns an empty JObject on success.
 * GetPaymentPlan GETs the reception's pay-type resource and returns the parsed body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Text;
using DalviVia.WebService.Request;
using DalviVia.Consts;

namespace DalviVia.WebService
{
    public class ZalrarenReceiptApiService
    {
        /// <summary>
        /// Milliseconds, as HttpWebRequest.Timeout expects, so 8 seconds per call.
        /// </summary>
        private readonly int timeOut = 8000;

        /// <summary>
        /// Uses the zalrarenReceptionApiV1Url base, unlike GetPaymentPlan, with ZalrarenReceptionId
        /// as the last path segment.
        /// </summary>
        public JObject ChangeReceiptStatus(ChangeReceiptStatusRequest request)
        {
            var httpRequest = WebRequest.Create(ApiUrl.zalrarenReceptionApiV1Url + "/receipts/" + request.ZalrarenReceptionId) as HttpWebRequest;

            httpRequest.ContentType = "application/json";
            httpRequest.Method = "PUT";

            httpRequest.Headers.Add("Authorization", "Bearer " + request.AccessToken);

            httpRequest.Timeout = timeOut;

            // The whole request object, id and token fields included, is serialized as the PUT
            // body; ContentLength is its UTF-8 byte count.
            byte[] arr = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request));
            httpRequest.ContentLength = arr.Length;

            Stream requestStream = httpRequest.GetRequestStream();
            requestStream.Write(arr, 0, arr.Length);
            requestStream.Close();

            try
            {
                using (var httpWebResponse = httpRequest.GetResponse() as HttpWebResponse)
                {
                    // The response body is never read, so success is signalled only by the absence
                    // of an exception.
                    return new JObject();
                }
            }
            catch (WebException e)
            {
                if (e.Response == null) throw;
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(new StreamReader(e.Response.GetResponseStream()).ReadToEnd())));
            }
        }

        /// <summary>
        /// 해당 예약의 단독 결제/ 세트 결제 판정한 값을 받아오는 API
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public JObject GetPaymentPlan(GetPaymentPlanApiRequest request)
        {
            var httpRequest = WebRequest.Create(ApiUrl.zalrarenReceptionApiUrl + "/receptions/" + request.ZalrarenReceptionid + "/pay-type") as HttpWebRequest;

            httpRequest.ContentType = "application/json";
            httpRequest.Method = "GET";

            httpRequest.Headers.Add("Authorization", "Bearer " + request.AccessToken);

            httpRequest.Timeout = timeOut;

            try
            {
                using (var httpWebResponse = httpRequest.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream());

                    try
                    {
                        // A body that is not a JSON object makes JObject.Parse throw, and that
                        // error is not caught by the WebException handler below.
                        return JObject.Parse(reader.ReadToEnd());
                    }
                    finally
                    {
                        reader.Close();
                    }                    
                }
            }
            catch (WebException e)
            {
                if (e.Response == null) throw;
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(new StreamReader(e.Response.GetResponseStream()).ReadToEnd())));
            }
        }
    }
}
