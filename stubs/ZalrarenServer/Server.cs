/* Replacement for the Zalraren platform's web services (reception API v2 /api/v2 and v1 /api/v1), so that DalviVia runs here:
   plain HTTP on 127.0.0.1. It keeps the JSON it is sent under the request path (query left out) and answers from it:
   - PUT/PATCH merge the body into the object kept at the path (answer 204, no body), GET hands it back (404 when nothing is kept there);
     that is also how the other side of the platform (the patient's app, the payment) is played: by PUTting at the path
     the clients read, e.g. /api/v2/receptions/{id}/pay-type, /api/v1/reservations/{id}, /api/v2/payments/{id}/state,
     /api/v2/national-medical-exam-reservation/check-answer-exists/{id} (hasAnswer, address, email, lifestyle) and …/answers/{id}.
   - the routes in the constructor do what the platform does when something is created or asked for.
   Errors answer the platform's body {"error":{"status","name","message"}}; a request without "Authorization: Bearer <token>" gets 401.
   Start: mono ZalrarenServer.exe [port]   (default 18080; DalviVia: ServerSettings.ini [ServerSetting] ServerUrl=http://127.0.0.1:<port>) */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace ZalrarenServer
{
    /// <summary>요청 하나: 경로 정규식 일치(그룹 1 = id), JSON 본문 (JSON 이 아니면 null), 본문 그대로, 원래 요청</summary>
    public class Call
    {
        public Match Match;
        public JObject Body;
        public byte[] Raw;
        public HttpListenerRequest Request;
        public string Id => Match.Groups[1].Value;
    }

    public class PlatformError : Exception
    {
        public readonly int Status;
        public readonly string Name;
        public PlatformError(int status, string name, string message) : base(message) { Status = status; Name = name; }
    }

    public partial class Server
    {
        public const string V1 = "/api/v1", V2 = "/api/v2", Exam = V2 + "/national-medical-exam-reservation";

        // 검진 문진 종류 (send-alimtalk 의 키 → 답변 여부 조회의 type 이름)
        private static readonly Dictionary<string, string> QuestionnaireTypes = new Dictionary<string, string>
        {
            { "NORMAL", "일반" }, { "NORMAL_DEMENTIA_SCREENING", "인지기능장애" }, { "NORMAL_PATIENT_HEALTH", "정신건강" },
            { "NORMAL_ELDERLY", "노인기능" }, { "NORMAL_EARLY_PSYCHOSIS", "조기정신증" }, { "CANCER", "암" }, { "LIFESTYLE", "생활습관" },
        };

        /// <summary>경로 → 그 경로에 보낸 JSON</summary>
        public readonly ConcurrentDictionary<string, JObject> Store = new ConcurrentDictionary<string, JObject>();
        private readonly List<Tuple<string, Regex, Func<Call, JToken>>> routes = new List<Tuple<string, Regex, Func<Call, JToken>>>();
        private readonly HttpListener listener = new HttpListener();
        private long lastId = DateTime.UtcNow.Ticks;   // 새 id 는 시작 시각부터 세어 다시 띄워도 겹치지 않는다 (같은 DB 의 CARDPAYMENT.PaymentId)

        public Server(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            PaperRoutes();   // 서류 토큰·서류 데이터 API, 검진 결과 이메일·비식별 결과: Papers.cs

            // 1. 결제 생성: 거래 상태 REQUEST
            Route("POST", V2 + "/payments", c =>
            {
                var id = NewId();
                Merge(V2 + "/payments/" + id + "/state", c.Body, new JObject { ["state"] = "REQUEST", ["changed"] = true });
                return new JObject { ["ok"] = true, ["ddTransactionId"] = id };
            });
            // 3. 결제 취소 요청: 거래 상태 CANCEL_REQUEST
            Route("DELETE", V2 + "/payments/([^/]+)/state", c =>
            {
                Merge(Get(c.Request.Url.AbsolutePath), new JObject { ["state"] = "CANCEL_REQUEST", ["changed"] = true });
                return new JObject { ["ok"] = true };
            });
            // 6. 오프라인 검진 예약: v1 예약(14)으로 둔다
            Route("POST", Exam + "/_offline", c =>
            {
                var id = NewId();
                Merge(V1 + "/reservations/" + id, c.Body, new JObject { ["_id"] = id });
                return new JObject { ["_id"] = id };
            });
            // 7. 문진 알림톡: 요청한 문진을 답변 여부(8) 자리에 둔다
            Route("POST", Exam + "/send-alimtalk", c => Merge(Exam + "/check-answer-exists/" + c.Body["receptionId"], new JObject
            {
                ["request"] = c.Body, ["receptionId"] = c.Body["receptionId"], ["hasAnswer"] = false, ["lifestyle"] = new JArray(),
                ["type"] = new JArray(QuestionnaireTypes.Where(t => (bool?)c.Body[t.Key] == true).Select(t => t.Value)),
            }));
            // 9. 답변 여부 일괄 조회
            Route("POST", Exam + "/bulk-check-answer-exists", c => new JObject
            {
                ["items"] = new JArray(c.Body["receptionIds"].Select(id => Store.TryGetValue(Exam + "/check-answer-exists/" + id, out var item) ? item : null).Where(item => item != null)),
            });
            // ValdaLin (012) 의 업체 게시판·광고 피드 (/feeds, 인증 없음; ValdaLin App.config FeedServer=http://127.0.0.1:<port>/feeds):
            //   게시판: PUT /feeds/CustomerCenter/CCBoardList/{idx} {"result":{"Items":[{title,url,bNew}]}} 를 GET …/CCBoardList?idx={idx}&… 로 돌려준다.
            //   광고: PUT /feeds/ValdaLin/AdList {"Result":{"Items":[{idx,title,imageURL,ClickURL,LinkURL}]}} 는 그대로 GET; 광고 클릭 GET /feeds/ValdaLin/AdClick/{idx} 는 clicks 를 센다.
            Route("GET", "/feeds/CustomerCenter/CCBoardList", c => Get(c.Request.Url.AbsolutePath + "/" + c.Request.QueryString["idx"]));
            Route("GET", "/feeds/ValdaLin/AdClick/([^/]+)", c =>
            {
                var kept = Merge(c.Request.Url.AbsolutePath);
                lock (kept) kept["clicks"] = ((int?)kept["clicks"] ?? 0) + 1;
                return kept;
            });
        }

        public void Route(string method, string pathPattern, Func<Call, JToken> handler)
        {
            routes.Add(Tuple.Create(method, new Regex("^" + pathPattern + "$"), handler));
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try { var context = listener.GetContext(); ThreadPool.QueueUserWorkItem(_ => Serve(context)); }
                    catch (HttpListenerException) { }
                    catch (ObjectDisposedException) { }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        public JObject Get(string path)
        {
            return Store.TryGetValue(path, out var kept) ? kept : throw new PlatformError(404, "NotFound", path + " 없음");
        }

        public JObject Merge(string path, params JObject[] bodies)
        {
            return Merge(Store.GetOrAdd(path, _ => new JObject()), bodies);
        }

        private static JObject Merge(JObject kept, params JObject[] bodies)
        {
            lock (kept)
                foreach (var body in bodies.Where(b => b != null))
                    kept.Merge(body, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
            return kept;
        }

        private string NewId()
        {
            return Interlocked.Increment(ref lastId).ToString("x24");
        }

        private void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            int status = 200;
            JToken reply;
            try
            {
                var raw = new MemoryStream();
                request.InputStream.CopyTo(raw);
                var call = new Call { Request = request, Raw = raw.ToArray() };
                if (call.Raw.Length > 0 && (request.ContentType ?? "").Contains("json"))
                    call.Body = JObject.Parse(Encoding.UTF8.GetString(call.Raw));
                if (!path.StartsWith("/feeds/") && (request.Headers["Authorization"] ?? "").Trim().Length <= "Bearer".Length)
                    throw new PlatformError(401, "Unauthorized", "인증 토큰이 없습니다.");
                reply = Handle(request.HttpMethod, path, call);
            }
            catch (PlatformError e)
            {
                status = e.Status;
                reply = new JObject { ["error"] = new JObject { ["status"] = e.Status, ["name"] = e.Name, ["message"] = e.Message } };
            }
            catch (Exception e)
            {
                status = 400;
                reply = new JObject { ["error"] = new JObject { ["status"] = 400, ["name"] = "BadRequest", ["message"] = e.Message } };
            }
            status = reply == null ? 204 : status;
            Console.WriteLine("{0} {1} -> {2}", request.HttpMethod, path, status);
            var bytes = Encoding.UTF8.GetBytes(reply?.ToString() ?? "");
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JToken Handle(string method, string path, Call call)
        {
            foreach (var route in routes.Where(r => r.Item1 == method))
            {
                call.Match = route.Item2.Match(path);
                if (call.Match.Success)
                    return route.Item3(call);
            }
            if (method == "PUT" || method == "PATCH")
            {
                Merge(path, call.Body);
                return null;
            }
            if (method == "GET")
                return Get(path);
            throw new PlatformError(404, "NotFound", method + " " + path + " 없음");
        }

        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            new Server(port).Start();
            Console.WriteLine("Zalraren replacement server: http://127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
