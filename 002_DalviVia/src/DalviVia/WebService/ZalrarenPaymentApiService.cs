/*
 * Wraps three payment endpoints under ApiUrl.zalrarenReceptionApiUrl. Each call is a synchronous
 * HttpWebRequest with the request's AccessToken as a Bearer header and an 8-second timeout.
 * CreatePaymentTransaction posts the whole request object serialized as JSON. The state query and
 * the cancel call use GET and DELETE on the same /payments/{DDTransactionId}/state path and send
 * no body. A successful body is parsed into a JObject and returned; an HTTP error that carries a
 * body becomes a plain Exception whose Message is that body re-serialized as JSON, so callers can
 * deserialize the message.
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
    /// <summary>
    /// Holds no state besides the timeout, so one instance can serve any number of calls.
    /// </summary>
    public class ZalrarenPaymentApiService
    {
        /// <summary>
        /// Applied as HttpWebRequest.Timeout, which is in milliseconds: 8000 lets each call wait up
        /// to 8 seconds for the response.
        /// </summary>
        private readonly int timeOut = 8000;

        public JObject CreatePaymentTransaction(CreatePaymentTransactionApiRequest request)
        {
            var httpRequest = WebRequest.Create(ApiUrl.zalrarenReceptionApiUrl + "/payments") as HttpWebRequest;

            httpRequest.ContentType = "application/json";
            httpRequest.Method = "POST";

            httpRequest.Headers.Add("Authorization", "Bearer " + request.AccessToken);

            httpRequest.Timeout = timeOut;

            // ContentLength has to be the UTF-8 byte count, not the string length, and must be set
            // before the request stream is opened, because non-ASCII characters take more than one
            // byte.
            byte[] arr = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request));
            httpRequest.ContentLength = arr.Length;

            // The body is written and the stream closed before GetResponse, which is what
            // completes the request and waits for the reply.
            Stream requestStream = httpRequest.GetRequestStream();
            requestStream.Write(arr, 0, arr.Length);
            requestStream.Close();

            try
            {
                using (var httpWebResponse = httpRequest.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream());

                    try
                    {
                        // The body must be a JSON object; an array or non-JSON text makes
                        // JObject.Parse throw, and that exception is not a WebException, so it
                        // leaves the method unwrapped.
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
                // With no response, as on a timeout or connection failure, the WebException is
                // rethrown unchanged; otherwise the error body is parsed, and a non-JSON body
                // makes the parse throw instead.
                if (e.Response == null) throw;
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(new StreamReader(e.Response.GetResponseStream()).ReadToEnd())));
            }
        }

        public JObject GetPaymentTransactionState(GetPaymentTransactionStateApiRequest request)
        {
            var httpRequest = WebRequest.Create(ApiUrl.zalrarenReceptionApiUrl + "/payments/" + request.DDTransactionId + "/state") as HttpWebRequest;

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

        public JObject CancelPaymentTransaction(CancelZalrarenPaymentTransactionApiRequest request)
        {
            // Cancel uses the same /state URL as the state query and differs only in the DELETE
            // method; it also sends no body.
            var httpRequest = WebRequest.Create(ApiUrl.zalrarenReceptionApiUrl + "/payments/" + request.DDTransactionId + "/state") as HttpWebRequest;

            httpRequest.ContentType = "application/json";
            httpRequest.Method = "DELETE";

            httpRequest.Headers.Add("Authorization", "Bearer " + request.AccessToken);

            httpRequest.Timeout = timeOut;

            try
            {
                using (var httpWebResponse = httpRequest.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream());

                    try
                    {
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
