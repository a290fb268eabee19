/*
 * Extends HttpClient with a fixed base address, helpers that reset or add default request headers,
 * and one blocking method per HTTP verb. Each verb method checks the URI, waits synchronously on
 * the async call, and writes the elapsed milliseconds to the console. The headers set through the
 * helpers apply to every later request. Callers should therefore choose the content type and other
 * headers first, then set the token, then make requests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Zalraren.Rest
{
    public class ZalrarenHttpClient : HttpClient
    {
        /// <summary>
        /// Media type meant for InitHeader or InitContentType to put in the Accept header.
        /// </summary>
        public const string CONTENT_TYPE_JSON = "application/json";

        public ZalrarenHttpClient(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException("uri");
            }

            this.DefaultRequestHeaders.Clear();
            this.BaseAddress = new Uri(uri);
        }

        public void InitHeader(string contentType)
        {
            // Clears every default header, Authorization included, so SetTokenValue must be called
            // again afterwards.
            this.DefaultRequestHeaders.Clear();

            // An empty content type leaves the client with no default headers at all.
            if (string.IsNullOrWhiteSpace(contentType))
            {
                return;
            }

            this.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(contentType));
        }

        public void InitHeader(string contentType, Dictionary<string, string> headers)
        {
            InitHeader(contentType);

            if (headers == null)
            {
                return;
            }

            // Request header collections reject content headers such as Content-Type, so passing
            // one here throws.
            foreach (var keyPair in headers)
            {
                this.DefaultRequestHeaders.Add(keyPair.Key, keyPair.Value);
            }
        }

        /// <summary>
        /// Unlike SetTokenValue, this does not remove an existing value for the key first.
        /// </summary>
        public void AddHeader(string key, string value)
        {
            this.DefaultRequestHeaders.Add(key, value);
        }

        public void InitContentType(string contentType)
        {
            // Only Accept is cleared, so Authorization and custom headers survive a content-type
            // change.
            this.DefaultRequestHeaders.Accept.Clear();
            if (string.IsNullOrWhiteSpace(contentType))
            {
                return;
            }

            this.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(contentType));
        }

        public void SetTokenValue(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
            {
                throw new ArgumentNullException("token");
            }

            // Removing first makes repeated calls replace the token instead of adding a second
            // Authorization value.
            this.DefaultRequestHeaders.Remove("Authorization");
            // A token "abc" produces the header value "Bearer abc".
            this.DefaultRequestHeaders.Add("Authorization", string.Format("Bearer {0}", token));
        }

        public HttpResponseMessage Get(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException("uri");
            }

            // The measured time covers the whole blocking wait for the response, not just network
            // time.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Result blocks the calling thread, and failures surface wrapped in
            // AggregateException; non-success status codes are returned, not thrown.
            var response = this.GetAsync(uri).Result;
            sw.Stop();
            Console.WriteLine("response time : {0}ms", sw.ElapsedMilliseconds);

            return response;
        }

        public HttpResponseMessage Post(string uri, HttpContent content)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException("uri");
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();
            // The content is sent as given, and it carries its own Content-Type; default headers
            // only add Accept and the others.
            var response = this.PostAsync(uri, content).Result;
            sw.Stop();
            Console.WriteLine("response time : {0}ms", sw.ElapsedMilliseconds);

            return response;
        }

        public HttpResponseMessage Put(string uri, HttpContent content)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException("uri");
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();
            var response = this.PutAsync(uri, content).Result;
            sw.Stop();
            Console.WriteLine("response time : {0}ms", sw.ElapsedMilliseconds);

            return response;
        }

        public HttpResponseMessage Head(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException("uri");
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();
            // SendAsync with a hand-built message still applies the default request headers.
            var response = this.SendAsync(new HttpRequestMessage(HttpMethod.Head, uri)).Result;
            sw.Stop();
            Console.WriteLine("response time : {0}ms", sw.ElapsedMilliseconds);

            return response;
        }

        public HttpResponseMessage Patch(string uri, HttpContent content)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException("uri");
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();
            // The method is built from the name "PATCH" and the content is attached to the request
            // message, because SendAsync takes no content argument.
            var response = this.SendAsync(new HttpRequestMessage(new HttpMethod("PATCH"), uri)
                                            {
                                                Content = content
                                            }).Result;
            sw.Stop();
            Console.WriteLine("response time : {0}ms", sw.ElapsedMilliseconds);

            return response;
        }

        public HttpResponseMessage Delete(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException("uri");
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Sends DELETE with no body.
            var response = this.SendAsync(new HttpRequestMessage(HttpMethod.Delete, uri)).Result;
            sw.Stop();
            Console.WriteLine("response time : {0}ms", sw.ElapsedMilliseconds);

            return response;
        }
    }
}
