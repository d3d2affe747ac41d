// Stand-in for the exchanges' web APIs, not the exchanges' code: one HTTP server on 127.0.0.1
// that speaks the requests Reports sends, at /{N|B|M}/{login|logout|holding|nilholding|cash|bank}.
// A login is checked against the member it was started with (the password decrypted with its own
// copy of the key) and gets a fresh token; uploads without that token are refused; every record
// received is checked and gets its own code and status. Codes: 601 success, 602 bad login, 603
// accepted with record errors, 604 no valid token, 605 unreadable request; records 701 accepted,
// 702 PAN, 703 ISIN, 704 client code, 705 quantity, 706 field count, 707 empty value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ExchangeStub
{
    public class ExchangeServer
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        readonly HttpListener listener = new HttpListener();
        readonly HashSet<string> tokens = new HashSet<string>();
        readonly string member, loginId, password, key;

        public ExchangeServer(int port, string member, string loginId, string password, string key)
        {
            this.member = member;
            this.loginId = loginId;
            this.password = password;
            this.key = key;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            new ExchangeServer(int.Parse(args[0]), args[1], args[2], args[3], args[4]).Start();
            Console.WriteLine("Exchange stand-in listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try { Handle(listener.GetContext()); }
                    catch (HttpListenerException) { }
                }
            }) { IsBackground = true }.Start();
        }

        void Handle(HttpListenerContext ctx)
        {
            string[] path = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
            string exch = path[0], op = path.Length > 1 ? path[1] : "";
            bool multipart = (ctx.Request.ContentType ?? "").StartsWith("multipart/form-data");
            byte[] body;
            using (var ms = new MemoryStream())
            {
                ctx.Request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            object reply;
            try
            {
                string token = ctx.Request.Headers["token"] ?? ctx.Request.Headers["Authorization"]?.Replace("Bearer ", "");
                if (op == "login")
                    reply = Login(exch, body);
                else if (token == null || !tokens.Contains(token))
                    reply = new { hdrCode = "604", hdrStatus = "Failure" };
                else if (op == "logout")
                {
                    tokens.Remove(token);
                    reply = new { status = "Success", code = "601" };
                }
                else if (multipart)
                    reply = FileUpload(op, Part(body, ctx.Request.ContentType));
                else
                    reply = Records(JObject.Parse(Gunzip(exch == "B" ? Convert.FromBase64String(Encoding.UTF8.GetString(body)) : body)));
            }
            catch (Exception)
            {
                reply = new { hdrCode = "605", hdrStatus = "Failure" };
            }
            string json = JsonConvert.SerializeObject(reply);
            if (exch == "M" && op == "login")
                json = JsonConvert.SerializeObject(json);
            bool gzip = op != "logout" && (exch == "N" || (exch == "M" && op != "login" && !multipart));
            byte[] bytes = gzip ? Gzip(Encoding.UTF8.GetBytes(json)) : Encoding.UTF8.GetBytes(json);
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>N sends gzip JSON, B plain JSON, M "{Base64 of length and gzip}" with single quotes.</summary>
        object Login(string exch, byte[] body)
        {
            JObject request;
            if (exch == "N")
                request = JObject.Parse(Gunzip(body));
            else if (exch == "M")
                request = JObject.Parse(Gunzip(Convert.FromBase64String(Encoding.UTF8.GetString(body).Trim('"', '{', '}')).Skip(4).ToArray()));
            else
                request = JObject.Parse(Encoding.UTF8.GetString(body));
            if ((string)request["memberCode"] != member || (string)request["loginId"] != loginId || Decrypt((string)request["password"]) != password)
                return new { hdrCode = "602", hrdStatus = "Failure" };
            string token = Guid.NewGuid().ToString("N");
            tokens.Add(token);
            var ok = new JObject { ["memberCode"] = member, ["loginId"] = loginId, ["token"] = token, ["status"] = "Success" };
            ok[exch == "B" ? "errorCode" : "code"] = "601";
            return ok;
        }

        string Decrypt(string text)
        {
            try
            {
                byte[] data = Convert.FromBase64String(text);
                using (Aes aes = Aes.Create())
                using (SHA256 sha = SHA256.Create())
                {
                    aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                    aes.IV = data.Take(16).ToArray();
                    return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>A holding or nil-holding batch: one code and status for each record.</summary>
        static JObject Records(JObject request)
        {
            JObject reply = Reply(((JArray)request["holdingData"]).Select(r => Check((string)r["recId"], HoldingCodes((JObject)r))), "holdingData");
            reply["weekDay"] = request["weekDay"];
            return reply;
        }

        static List<string> HoldingCodes(JObject r)
        {
            var codes = new List<string>();
            if (!Regex.IsMatch((string)(r["pan"] ?? r["cpan"]) ?? "", "^[A-Z]{5}[0-9]{4}[A-Z]$")) codes.Add("702");
            if (r["isin"] != null && !Regex.IsMatch((string)r["isin"], "^[A-Z]{2}[A-Z0-9]{9}[0-9]$")) codes.Add("703");
            if (string.IsNullOrWhiteSpace((string)r["ucc"])) codes.Add("704");
            decimal qty;
            if (new[] { "totalPldgQty", "freeBalQty", "totalQty" }.Any(q => r[q] != null && !decimal.TryParse((string)r[q], NumberStyles.Number, CultureInfo.InvariantCulture, out qty))) codes.Add("705");
            return codes;
        }

        /// <summary>A weekly file: holdings as JSON, cash as CSV lines, bank balances as bare key:value records.</summary>
        static JObject FileUpload(string op, byte[] file)
        {
            string text = Encoding.UTF8.GetString(file.Length > 1 && file[0] == 0x1f && file[1] == 0x8b ? Gzip(file, CompressionMode.Decompress) : file);
            if (op == "holding")
                return Records(JObject.Parse(text));
            if (op == "cash")
            {
                string[] lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                int columns = lines[0].Split(',').Length;
                return Reply(lines.Skip(1).Select((l, i) => Check((i + 1).ToString(), l.Split(',').Length == columns ? new List<string>() : new List<string> { "706" })), "records");
            }
            string inner = text.Substring(text.IndexOf('[') + 1, text.LastIndexOf(']') - text.IndexOf('[') - 1).Trim('{', '}');
            return Reply(inner.Split(new[] { "},{" }, StringSplitOptions.None).Select((rec, i) =>
            {
                string[] fields = rec.Split(',');
                var codes = new List<string>();
                if (fields.Length != 9) codes.Add("706");
                if (fields.Any(f => f.Substring(f.IndexOf(':') + 1).Trim('"', ' ') == "")) codes.Add("707");
                return Check((i + 1).ToString(), codes);
            }), "records");
        }

        static JObject Check(string recId, List<string> codes)
        {
            return new JObject { ["recId"] = recId, ["code"] = new JArray(codes.Count == 0 ? new[] { "701" } : codes.ToArray()), ["status"] = codes.Count == 0 ? "Success" : "Rejected" };
        }

        static JObject Reply(IEnumerable<JObject> records, string name)
        {
            var list = new JArray(records);
            bool allPass = list.All(r => (string)r["status"] == "Success");
            return new JObject
            {
                ["ackId"] = Guid.NewGuid().ToString("N"),
                ["hdrCode"] = allPass ? "601" : "603",
                ["hdrStatus"] = allPass ? "Success" : "Partial Success",
                [name] = list
            };
        }

        /// <summary>The file part of a multipart body: after the part's headers, up to the last boundary.</summary>
        static byte[] Part(byte[] body, string contentType)
        {
            string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
            string text = Latin1.GetString(body);
            int start = text.IndexOf("\r\n\r\n", text.IndexOf(boundary)) + 4;
            return Latin1.GetBytes(text.Substring(start, text.LastIndexOf("\r\n" + boundary) - start));
        }

        static string Gunzip(byte[] data) => Encoding.UTF8.GetString(Gzip(data, CompressionMode.Decompress));

        static byte[] Gzip(byte[] data, CompressionMode mode = CompressionMode.Compress)
        {
            using (var output = new MemoryStream())
            {
                if (mode == CompressionMode.Compress)
                    using (var gz = new GZipStream(output, mode)) gz.Write(data, 0, data.Length);
                else
                    using (var gz = new GZipStream(new MemoryStream(data), mode)) gz.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
