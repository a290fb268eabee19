/*
 * Calls the checkup reservation endpoints under ApiUrl.zalrarenReceptionApiUrl: creating an
 * offline reservation, sending a questionnaire, checking whether answers exist, fetching answers,
 * emailing a PDF result, posting unidentifiable result data and updating the target email. Each
 * method builds an HttpWebRequest with a bearer token and writes any body before calling
 * GetResponse. It returns either the parsed response JSON or an empty JObject when the body is not
 * needed. Server error bodies come back as a plain Exception whose message is JSON.
 * GetRequestStream runs before each try, so failures while sending a body escape unwrapped.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;

using DalviVia.Consts;
using DalviVia.Model.Checkup;

namespace DalviVia.WebService
{
    public class ZalrarenCheckupWebService
    {
        /// <summary>
        /// The timeout is in milliseconds: 8000 is eight seconds. HttpWebRequest applies it to
        /// GetRequestStream and GetResponse. SendCheckupResultByEmail does not set it, so that call
        /// keeps the default of 100 seconds.
        /// </summary>
        private readonly int TimeOut = 8000;

        public JObject CreateZalrarenCheckupReservation(string accessToken, RequestCreateZalrarenCheckupResrvationVO request)
        {
            string url = ApiUrl.zalrarenReceptionApiUrl + "/national-medical-exam-reservation/_offline";
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.ContentType = "application/json";
            req.Method = "POST";
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Timeout = TimeOut;

            // Serializing, parsing and calling ToString re-emits the body as indented JSON. A
            // request that serializes to null makes JObject.Parse throw before anything is sent.
            var rawRequestBody = JObject.Parse(JsonConvert.SerializeObject(request));
            Byte[] requestBytes = Encoding.UTF8.GetBytes(rawRequestBody.ToString());

            // ContentLength must equal the byte count written below. The stream must be closed
            // before GetResponse, which sends the request.
            req.ContentLength = requestBytes.Length;
            Stream requestStream = req.GetRequestStream();
            requestStream.Write(requestBytes, 0, requestBytes.Length);
            requestStream.Close();

            try
            {
                // GetResponse throws WebException for error status codes, so reaching this block
                // means the server accepted the call.
                using (HttpWebResponse response = req.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());

                    // The reader is closed in finally, so the response stream is released even
                    // when the body is not valid JSON and Parse throws.
                    try
                    {
                        var responseString = reader.ReadToEnd();
                        return JObject.Parse(responseString);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
            catch (WebException e)
            {
                // With no response, as on a timeout or DNS failure, the original WebException is
                // rethrown with its stack.
                if (e.Response == null) throw;
                // The error body is parsed and re-serialized compactly as the new exception's
                // message, and the status code is not kept. A body that is not JSON makes Parse
                // throw JsonReaderException instead.
                string resultString = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(resultString)));
            }
        }

        /// <summary>
        /// Posts the questionnaire request and ignores the response body. Success returns an empty
        /// JObject, and errors are wrapped the same way as in CreateZalrarenCheckupReservation.
        /// </summary>
        public JObject SendCheckupQuestionnaire(string accessToken, RequestSendCheckupQuestionnaireVO request)
        {
            string url = ApiUrl.zalrarenReceptionApiUrl + "/national-medical-exam-reservation/send-alimtalk";
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.ContentType = "application/json";
            req.Method = "POST";
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Timeout = TimeOut;

            var rawRequestBody = JObject.Parse(JsonConvert.SerializeObject(request));
            Byte[] requestBytes = Encoding.UTF8.GetBytes(rawRequestBody.ToString());

            req.ContentLength = requestBytes.Length;
            Stream requestStream = req.GetRequestStream();
            requestStream.Write(requestBytes, 0, requestBytes.Length);
            requestStream.Close();

            try
            {
                using (HttpWebResponse response = req.GetResponse() as HttpWebResponse)
                {
                    // The using block disposes the response without reading it, so callers get no
                    // server data from a successful call.
                    return new JObject();
                }
            }
            catch (WebException e)
            {
                if (e.Response == null) throw;
                string resultString = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(resultString)));
            }
        }


        /// <summary>
        /// Sends a GET with no body, so no ContentLength or request stream is needed. receptionId
        /// becomes the last path segment.
        /// </summary>
        public JObject GetCheckupQuestionnaireFillOutStatus(string accessToken, string receptionId)
        {
            string url = ApiUrl.zalrarenReceptionApiUrl + "/national-medical-exam-reservation/check-answer-exists/" + receptionId;
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.ContentType = "application/json";
            req.Method = "GET";
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Timeout = TimeOut;

            try
            {
                using (HttpWebResponse response = req.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());

                    try
                    {
                        var responseString = reader.ReadToEnd();
                        return JObject.Parse(responseString);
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
                string resultString = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(resultString)));
            }
        }

        /// <summary>
        /// Follows the same flow as CreateZalrarenCheckupReservation: it posts the serialized bulk
        /// request and returns the parsed response.
        /// </summary>
        public JObject GetCheckupQuestionnaireFillOutStatusBulk(string accessToken, RequestGetCheckupQuestionnaireFillOutStatusBulkVO request)
        {
            string url = ApiUrl.zalrarenReceptionApiUrl + "/national-medical-exam-reservation/bulk-check-answer-exists";
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.ContentType = "application/json";
            req.Method = "POST";
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Timeout = TimeOut;

            var requestRawBody = JObject.Parse(JsonConvert.SerializeObject(request));
            Byte[] requestBytes = Encoding.UTF8.GetBytes(requestRawBody.ToString());

            req.ContentLength = requestBytes.Length;
            Stream requestStream = req.GetRequestStream();
            requestStream.Write(requestBytes, 0, requestBytes.Length);
            requestStream.Close();

            try
            {
                using (HttpWebResponse response = req.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());

                    try
                    {
                        var responseString = reader.ReadToEnd();
                        return JObject.Parse(responseString);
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
                string resultString = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(resultString)));
            }
        }

        /// <summary>
        /// Builds a GET URL with eleven query parameters, one per questionnaire kind, each filled
        /// by string.Format, so a null value becomes an empty string. For receptionId R1 with every
        /// result v, the URL ends
        /// answers/R1?NORMAL=v&amp;CANCER=v&amp;...&amp;LIFESTYLE_OBESITY_HABITS=v. There is no
        /// trailing ampersand, since the last term has none.
        /// </summary>
        public JObject GetCheckupQuestionnaireResult(string accessToken, RequestGetCheckupQuestionnaireResultVO request)
        {
            string url = ApiUrl.zalrarenReceptionApiUrl + "/national-medical-exam-reservation/" + "answers" + "/" +
                request.receptionId + "?" +
                string.Format("NORMAL={0}&", request.commonQuestionnaireResult) +
                string.Format("CANCER={0}&", request.cancerQuestionnaireResult) +
                string.Format("NORMAL_DEMENTIA_SCREENING={0}&", request.commonDementiaScreeningQuestionnaireResult) +
                string.Format("NORMAL_PATIENT_HEALTH={0}&", request.commonMentalHealthQuestionnaireResult) +
                string.Format("NORMAL_ELDERLY={0}&", request.commonElderlyQuestionnaireResult) +
                string.Format("NORMAL_EARLY_PSYCHOSIS={0}&", request.commonEarlyPsychosisQuestionnaireResult) +
                string.Format("LIFESTYLE_SMOKING_HABITS={0}&", request.smokingHabitQuestionnaireResult) + 
                string.Format("LIFESTYLE_DRINKING_HABITS={0}&", request.drinkingHabitQuestionnaireResult) +
                string.Format("LIFESTYLE_EXERCISE_HABITS={0}&", request.exerciseHabitQuestionnaireResult) +
                string.Format("LIFESTYLE_NUTRITION_HABITS={0}&", request.nutritionHabitQuestionnaireResult) +
                string.Format("LIFESTYLE_OBESITY_HABITS={0}", request.obesityHabitQuestionnaireResult);

            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;            
            req.ContentType = "application/json";
            req.Method = "GET";
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Timeout = TimeOut;

            try
            {
                using (HttpWebResponse response = req.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());

                    try
                    {
                        var responseString = reader.ReadToEnd();
                        return JObject.Parse(responseString);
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
                string resultString = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(resultString)));
            }
        }

        /// <summary>
        /// Uploads the file at request.filepath as a multipart/form-data part named file, declared
        /// as application/pdf, then discards the success body. The body is written before the try,
        /// so a missing file or a failed connection escapes as its own exception rather than the
        /// wrapped form.
        /// </summary>
        public JObject SendCheckupResultByEmail(string accessToken, RequestSendCheckupResultByEmailVO request)
        {
            string url = ApiUrl.zalrarenReceptionApiUrl + "/national-medical-exam-reservation" + "/send-email" + "/" + request.receptionId;

            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            // The boundary is a run of dashes plus the current tick count in hex. The same string
            // must appear in the Content-Type header and in every delimiter below.
            string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
            // The delimiter is CRLF, two dashes, the boundary and CRLF. The trailer below adds two
            // more dashes after the boundary to mark the end.
            byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            req.ContentType = "multipart/form-data; boundary=" + boundary;
            req.Method = "POST";
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            // Unlike the JSON calls, this upload sets no Timeout or ContentLength.
            req.KeepAlive = true;            

            using (Stream stream = req.GetRequestStream())
            {
                stream.Write(boundarybytes, 0, boundarybytes.Length);

                // In the part headers, the form field is file, the filename comes from the
                // request, and the content type is application/pdf whatever the file holds. The
                // blank line ends the headers.
                string formitem = "Content-Disposition: form-data; name=\"file\"; filename=\"" + request.filename + "\"" + "\r\nContent-Type: application/pdf\r\n\r\n";
                byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);

                stream.Write(formitembytes, 0, formitembytes.Length);

                // The copy buffer is 1024 * 1000 * 100 = 102,400,000 bytes, allocated on each
                // call. The loop writes whatever each Read returns until it returns 0, so a 300 KB
                // file is usually copied in one pass.
                byte[] buffer = new byte[1024 * 1000 * 100];
                int bytesRead = 0;
                using (FileStream filestream = File.OpenRead(request.filepath))
                {
                    while ((bytesRead = filestream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        stream.Write(buffer, 0, bytesRead);
                    }
                    filestream.Close();
                }

                // The closing delimiter adds two dashes after the boundary, as multipart/form-data
                // requires to end the body.
                byte[] trailer = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                stream.Write(trailer, 0, trailer.Length);
                stream.Close();
            }

            try
            {
                using (HttpWebResponse response = req.GetResponse() as HttpWebResponse)
                {
                    // A successful upload returns an empty JObject, and the response body is not
                    // read.
                    return new JObject();
                }
            }
            catch (WebException e)
            {
                if (e.Response == null) throw;
                string resultString = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(resultString)));
            }
        }

        /// <summary>
        /// Posts the unidentifiable result data as compact JSON, serialized straight from the
        /// object without the parse round trip, and returns the parsed response.
        /// </summary>
        public JObject SendCheckupResultUnidentifiableData(string accessToken, ZalrarenCheckupResultUnidentifiableData checkupResult)
        {
            string url = ApiUrl.zalrarenReceptionApiUrl + "/national-medical-exam-reservation/unidentified-results";
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            Byte[] requestBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(checkupResult));
            req.ContentType = "application/json";
            req.Method = "POST";
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Timeout = TimeOut;

            req.ContentLength = requestBytes.Length;
            Stream requestStream = req.GetRequestStream();
            requestStream.Write(requestBytes, 0, requestBytes.Length);
            requestStream.Close();

            try
            {
                using (HttpWebResponse response = req.GetResponse() as HttpWebResponse)
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());

                    try
                    {
                        var responseString = reader.ReadToEnd();
                        return JObject.Parse(responseString);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
            catch (WebException e)
            {
                // Unlike the other methods, a missing response is not rethrown. resultString
                // becomes empty and falls through to the fallback below.
                string resultString = e.Response == null ? string.Empty : new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                JObject errObject = null;
                // Parsing an empty or non-JSON body throws, so the catch builds
                // {"zalrarenData":{"message":...}} from the WebException message. For example, a
                // timeout gives an empty string, Parse fails, and the thrown message carries the
                // timeout text under zalrarenData.message.
                try
                {
                    errObject = JObject.Parse(resultString);
                }
                catch (Exception)
                {
                    errObject = JObject.FromObject(new
                    {
                        zalrarenData = new
                        {
                            message = e.Message
                        }
                    });
                }
                // Every WebException therefore leaves this method as a plain Exception whose
                // message is JSON.
                throw new Exception(JsonConvert.SerializeObject(errObject));
            }            
        }

        /// <summary>
        /// Sends a PUT to the reception's update-target path with a body holding only emailAddress.
        /// A null newEmail is written as null.
        /// </summary>
        public JObject UpdateCheckupUserEmail(string accessToken, RequestUpateCheckupUserEmailVO request)
        {
            string url = ApiUrl.zalrarenReceptionApiUrl + "/national-medical-exam-reservation" + "/" + request.receptionId + "/update-target";
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            var requestJson = JObject.FromObject(new
            {
                emailAddress = request.newEmail
            });
            // The JObject is serialized, parsed and printed again, which gives indented JSON with
            // the same content as requestJson.
            Byte[] requestBytes = Encoding.UTF8.GetBytes(JObject.Parse(JsonConvert.SerializeObject(requestJson)).ToString());
            req.ContentType = "application/json";
            req.Method = "PUT";
            req.Headers.Add("Authorization", "Bearer " + accessToken);
            req.Timeout = TimeOut;

            req.ContentLength = requestBytes.Length;
            Stream requestStream = req.GetRequestStream();
            requestStream.Write(requestBytes, 0, requestBytes.Length);
            requestStream.Close();

            try
            {
                using (HttpWebResponse response = req.GetResponse() as HttpWebResponse)
                {
                    // Success returns an empty JObject, and errors are wrapped as in the other
                    // methods.
                    return new JObject();
                }
            }
            catch (WebException e)
            {
                if (e.Response == null) throw;
                string resultString = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(resultString)));
            }
        }        
    }
}
