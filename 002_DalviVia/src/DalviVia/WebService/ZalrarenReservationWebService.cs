/*
 * Fetches one reservation by reception id with a GET and returns the parsed JSON body. It calls
 * ApiUrl.zalrarenReceptionApiV1Url rather than the base URL the checkup calls use, with an
 * eight-second timeout.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DalviVia.Consts;

using DalviVia.Model.Checkup;

namespace DalviVia.WebService
{
    public class ZalrarenReservationWebService
    {
        private readonly int TimeOut = 8000;


        public JObject GetZalrarenReservation(string accessToken, string receptionId)
        {
            string url = ApiUrl.zalrarenReceptionApiV1Url + "/reservations/" + receptionId;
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
                        // The reader closes in finally, which releases the stream even if the body
                        // is not JSON and Parse throws.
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
                // With no response, as on a timeout, the original WebException is rethrown.
                // Otherwise the error body's JSON becomes the message of a plain Exception.
                if (e.Response == null) throw;
                string resultString = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                throw new Exception(JsonConvert.SerializeObject(JObject.Parse(resultString)));
            }
        }
    }
}
