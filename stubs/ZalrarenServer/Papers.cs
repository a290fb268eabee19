/* The Zalraren platform's paper box, in the replacement server (Server.cs): the paper token (reception host, POST /api/v2/papers/token)
   and the paper data API (/v1/...) that 016 Zalraren.EMR.DataService calls for DalviVia's documents (D2, D3, D9; ServerSettings.ini
   [ServerSetting] ServerUrl points 016 here too), and the checkup result's e-mail and unidentifiable data (D9).
   All of a reception is kept in one object at Papers + receptionId (GET /papers/{receptionId} shows it):
   - useFee, useFeeDetail, usePrescriptionPatient, usePrescriptionDrugStore: which papers the reception takes (the patient's side),
     played by PUTting them there; the token answers false for those not kept;
   - metadata: POST keeps it (400 when there is one), PATCH merges, HEAD answers 204, DELETE removes (404 when there is none);
   - files {key: {name, content (base64)}}: the uploaded files;
   - papers {_id: {type (fee, fee-detail, …, national-medical-exam-result), fileKey, encKey, data, …}}: what is sent with a file key.
   A paper token (the data API's Bearer) stands for its reception. One RSA key pair serves all tokens: the token answer hands out the
   public key, Open() decrypts a paper's data with the private one (as the patient's side does).
   E-mailed results are kept at …/send-email/{receptionId} {name, content}, unidentifiable results at …/unidentified-results/{_id}. */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace ZalrarenServer
{
    public partial class Server
    {
        public const string Papers = "/papers/";
        private readonly ConcurrentDictionary<string, string> paperTokens = new ConcurrentDictionary<string, string>();
        private readonly Lazy<AsymmetricCipherKeyPair> paperKey = new Lazy<AsymmetricCipherKeyPair>(() =>
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            return generator.GenerateKeyPair();
        });

        private void PaperRoutes()
        {
            // 16. 서류 토큰: 접수마다 받을 수 있는 서류
            Route("POST", V2 + "/papers/token", c =>
            {
                var token = NewId();
                var reception = Merge(Papers + c.Body["receptionId"]);
                paperTokens[token] = (string)c.Body["receptionId"];
                var pem = new StringWriter();
                new PemWriter(pem).WriteObject(paperKey.Value.Public);
                var answer = new JObject { ["token"] = token, ["publicKey"] = pem.ToString() };
                foreach (var use in new[] { "useFee", "useFeeDetail", "usePrescriptionPatient", "usePrescriptionDrugStore" })
                    answer[use] = reception[use] ?? false;
                return answer;
            });
            // 19, 20. 메타데이터 (접수마다 하나)
            Route("POST", "/v1/paper-metadatas", c =>
            {
                var reception = Reception(c);
                c.Body["_id"] = NewId();
                lock (reception)
                {
                    if (reception["metadata"] != null)
                        throw new PlatformError(400, "DuplicateMetadata", "이미 등록된 메타데이터가 있습니다.");
                    reception["metadata"] = c.Body;
                }
                return new JObject { ["_id"] = c.Body["_id"] };
            });
            Route("PATCH", "/v1/paper-metadatas", c => new JObject { ["_id"] = Merge(Metadata(c), c.Body)["_id"] });
            Route("HEAD", "/v1/paper-metadatas", c => { Metadata(c); return null; });
            Route("DELETE", "/v1/paper-metadatas", c => { Metadata(c).Parent.Remove(); return null; });
            // 17. 서류 파일 → 파일 키
            Route("POST", "/v1/papers/upload", c =>
            {
                var key = NewId();
                Merge(Reception(c), new JObject { ["files"] = new JObject { [key] = FilePart(c) } });
                return new JObject { ["key"] = key };
            });
            // 21-26, 28. 파일 키에 붙인 서류 데이터 → 서류 id; 18. 서류 삭제; 27. 접수의 검진 결과지
            Route("POST", "/v1/papers/(fee|fee-detail|fee-detail/additional|prescription|prescription/additional|prescription/drug-store|prescription/qr-code|national-medical-exam-result)", c =>
            {
                var reception = Reception(c);
                if (reception["files"]?[(string)c.Body["fileKey"]] == null)
                    throw new PlatformError(404, "NotFound", "파일 " + c.Body["fileKey"] + " 없음");
                var id = NewId();
                c.Body["type"] = c.Id;
                Merge(reception, new JObject { ["papers"] = new JObject { [id] = c.Body } });
                return new JObject { ["_id"] = id };
            });
            Route("DELETE", "/v1/papers/([^/]+)", c => { Paper(Reception(c), p => p.Name == c.Id, "서류 " + c.Id).Remove(); return null; });
            Route("GET", "/v1/papers/national-medical-examination/([^/]+)", c =>
                new JObject { ["_id"] = Paper(Get(Papers + c.Id), p => (string)p.Value["type"] == "national-medical-exam-result", "검진 결과지").Name });
            // 11. 검진 결과지 이메일 (pdf), 12. 비식별 검진 결과
            Route("POST", Exam + "/send-email/([^/]+)", c => Merge(c.Request.Url.AbsolutePath, FilePart(c)));
            Route("POST", Exam + "/unidentified-results", c =>
            {
                var id = NewId();
                Merge(Exam + "/unidentified-results/" + id, c.Body);
                return new JObject { ["_id"] = id };
            });
        }

        /// <summary>서류 데이터를 푼다: encKey 는 서버 개인키로 (RSA-OAEP), data 는 그 키로 (AES-CBC, 앞 16바이트 IV)</summary>
        public string Open(JToken paper)
        {
            var rsa = new OaepEncoding(new RsaEngine());
            rsa.Init(false, paperKey.Value.Private);
            var encKey = Convert.FromBase64String((string)paper["encKey"]);
            var data = Convert.FromBase64String((string)paper["data"]);
            using (var aes = Aes.Create())
            {
                aes.Key = rsa.ProcessBlock(encKey, 0, encKey.Length);
                aes.IV = data.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
            }
        }

        /// <summary>Bearer 서류 토큰의 접수</summary>
        private JObject Reception(Call c)
        {
            return paperTokens.TryGetValue(c.Request.Headers["Authorization"].Substring("Bearer ".Length).Trim(), out var id)
                ? Get(Papers + id) : throw new PlatformError(401, "Unauthorized", "서류 토큰이 아닙니다.");
        }

        private JObject Metadata(Call c)
        {
            return Reception(c)["metadata"] as JObject ?? throw new PlatformError(404, "NotFound", "메타데이터 없음");
        }

        private static JProperty Paper(JObject reception, Func<JProperty, bool> which, string what)
        {
            return (reception["papers"] as JObject)?.Properties().LastOrDefault(which) ?? throw new PlatformError(404, "NotFound", what + " 없음");
        }

        /// <summary>multipart 본문의 "file" 부분: {name, content (base64)}</summary>
        private static JObject FilePart(Call c)
        {
            var boundary = "\r\n--" + Regex.Match(c.Request.ContentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
            var text = Encoding.GetEncoding(28591).GetString(c.Raw);   // 바이트 하나 = 글자 하나
            var head = Regex.Match(text, "Content-Disposition: form-data; name=\"?file\"?([^\r\n]*)\r\n(?:[^\r\n]+\r\n)*\r\n", RegexOptions.IgnoreCase);
            var end = head.Success ? text.IndexOf(boundary, head.Index + head.Length, StringComparison.Ordinal) : -1;
            if (end < 0)
                throw new PlatformError(400, "BadRequest", "file 이 없습니다.");
            var start = head.Index + head.Length;
            return new JObject
            {
                ["name"] = Regex.Match(head.Groups[1].Value, "filename=\"?([^\";]*)").Groups[1].Value,
                ["content"] = Convert.ToBase64String(c.Raw, start, end - start),
            };
        }
    }
}
