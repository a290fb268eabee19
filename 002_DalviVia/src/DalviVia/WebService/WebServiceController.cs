/*
 * Sends a PUT to a reception's pay-type endpoint with the new plan and change reason as JSON,
 * using a bearer token and an eight-second timeout. The success body is discarded. A server error
 * body is rethrown as the message of a plain Exception.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using DalviVia.Model;
using DalviVia.Consts;
using iAnywhere.Data.SQLAnywhere;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;

namespace DalviVia.WebService
{
    public static class WebServiceController
    {
        private const int TimeOut = 8000;

        public static void ChangeZalrarenPaymentPlan(string accessToken, string receptionId, string targetPaymentPlan, string targetPaymentPlanChangeReason)
        {
            string url = ApiUrl.zalrarenReceptionApiUrl + "/receptions/" + receptionId + "/pay-type";
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            JObject jsonBody = JObject.FromObject(new
            {
                payType = targetPaymentPlan,
                changeReason = targetPaymentPlanChangeReason
            });
            Byte[] requestBytes = Encoding.UTF8.GetBytes(jsonBody.ToString());
            req.ContentType = "application/json";
            req.Method = "PUT";
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Timeout = TimeOut;

            // ContentLength must match the bytes written. The body must be fully written and the
            // stream closed before GetResponse sends the request.
            req.ContentLength = requestBytes.Length;
            Stream requestStream = req.GetRequestStream();
            requestStream.Write(requestBytes, 0, requestBytes.Length);
            requestStream.Close();

            try
            {
                HttpWebResponse response = req.GetResponse() as HttpWebResponse;
                response.Close();
            }
            catch (WebException e)
            {
                // With no response, as on a timeout or failed connection, the original
                // WebException is rethrown unchanged.
                if (e.Response == null) throw;
                string resultString = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                // An error body that is not JSON makes JObject.Parse throw a JsonReaderException
                // instead.
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(resultString)));
            }
        }
    }
}
