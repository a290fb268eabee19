using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xunit;

namespace Zalraren.Rest.Tests
{
    public class ZalrarenHttpClientTests
    {
        [Fact]
        public void ErrorReplyOfServerBecomesResponseError_AndTokenIsSentAsBearer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string authorization = null;
            var server = Task.Run(() =>
            {
                var ctx = listener.GetContext();
                authorization = ctx.Request.Headers["Authorization"];
                byte[] body = Encoding.UTF8.GetBytes("{\"error\":{\"status\":404,\"name\":\"NotFound\",\"message\":\"접수 없음\"}}");
                ctx.Response.StatusCode = 404;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });

            using (var client = new ZalrarenHttpClient("http://127.0.0.1:" + port + "/"))
            {
                client.InitContentType("application/json");
                client.SetTokenValue("tok-1");
                var response = client.Get("receptions/abc");
                server.Wait(5000);
                listener.Stop();

                Assert.False(response.IsSuccessStatusCode);
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                Assert.Equal(404, error.Error.Status);
                Assert.Equal("NotFound", error.Error.Name);
                Assert.Equal("접수 없음", error.Error.Message);
                Assert.Equal("Bearer tok-1", authorization);
            }
        }
    }
}
