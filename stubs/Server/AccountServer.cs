// Stands in for the app's account and purchase server (the fixed address in src/Etc.cs GetUri):
// the six POST requests of PoserPacketManager, each body and answer being Base64 of UTF-8 JSON
// (src/Base64Tool.cs). Users are kept in memory by user key; payloads are issued per product and
// can be redeemed once. Listens on 127.0.0.1 with a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace PoserServer
{
    public class AccountServer
    {
        class User
        {
            public string userid;
            public List<string> items = new List<string>();
        }

        class Payload
        {
            public string productid;
            public bool used;
        }

        readonly Dictionary<string, User> usersByKey = new Dictionary<string, User>();
        readonly Dictionary<string, User> usersById = new Dictionary<string, User>();
        readonly Dictionary<string, Payload> payloads = new Dictionary<string, Payload>();
        readonly object gate = new object();
        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        HttpListener listener;
        Thread thread;

        // In the form GetUri puts in front of "/user/info": "http://127.0.0.1:PORT", no trailing slash.
        public string BaseAddress { get; private set; }

        public void Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            BaseAddress = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseAddress + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
            thread.Join();
        }

        void Serve()
        {
            HttpListener l = listener;
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { return; }

                int code = 200;
                string answer;
                try
                {
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.ASCII).ReadToEnd();
                    JsonObject req = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(body))).AsObject();
                    lock (gate) answer = Handle(ctx.Request.Url.AbsolutePath, req);
                    if (answer == null) { code = 404; answer = Fail("Not Found"); }
                }
                catch (Exception) { code = 400; answer = Fail("Bad Request"); }

                byte[] data = Encoding.ASCII.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(answer)));
                try
                {
                    ctx.Response.StatusCode = code;
                    ctx.Response.ContentType = "text/plain";
                    ctx.Response.ContentLength64 = data.Length;
                    ctx.Response.OutputStream.Write(data, 0, data.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { }
            }
        }

        string Handle(string path, JsonObject req)
        {
            User user;
            Payload payload;
            switch (path)
            {
                case "/user/regist":
                    string key = (string)req["userkey"];
                    if (string.IsNullOrEmpty(key) || usersByKey.ContainsKey(key)) return Fail("User Already Exist");
                    user = new User { userid = NewId() };
                    usersByKey[key] = user;
                    usersById[user.userid] = user;
                    return Ok("data", user.userid);

                case "/user/info":
                    if (!usersByKey.TryGetValue((string)req["userkey"] ?? "", out user)) return Fail("User No Exist");
                    JsonArray items = new JsonArray();
                    foreach (string item in user.items) items.Add(item);
                    return new JsonObject
                    {
                        ["status"] = "ok",
                        ["data"] = new JsonObject
                        {
                            ["userid"] = user.userid,
                            ["itemlist"] = new JsonObject { ["items"] = items },
                            ["platform"] = (int)req["platformid"],
                        },
                    }.ToJsonString(plain);

                case "/user/forced_update":
                    if (!usersById.TryGetValue((string)req["userid"] ?? "", out user)) return Fail("User No Exist");
                    foreach (JsonNode item in (JsonArray)req["itemlist"] ?? new JsonArray())
                        AddItem(user, (string)item);
                    return Ok("data", "updated");

                case "/googlepay/makepayload":
                    string productid = (string)req["productid"];
                    if (string.IsNullOrEmpty(productid)) return Fail("No Product");
                    string fresh = NewId();
                    payloads[fresh] = new Payload { productid = productid };
                    return Ok("developerPayload", fresh);

                case "/googlepay/checkpayload":
                    if (!Valid(req, out payload)) return Fail("Invalid Payload");
                    return Ok("data", "valid");

                case "/googlepay/requestitem":
                    if (!Valid(req, out payload) || string.IsNullOrEmpty((string)req["token"])) return Fail("Invalid Payload");
                    if (!usersById.TryGetValue((string)req["userid"] ?? "", out user)) return Fail("User No Exist");
                    payload.used = true;
                    AddItem(user, payload.productid);
                    return new JsonObject { ["status"] = "ok" }.ToJsonString(plain);
            }
            return null;
        }

        bool Valid(JsonObject req, out Payload payload)
        {
            return payloads.TryGetValue((string)req["payload"] ?? "", out payload)
                && !payload.used && payload.productid == (string)req["productid"];
        }

        static void AddItem(User user, string item)
        {
            if (!string.IsNullOrEmpty(item) && !user.items.Contains(item)) user.items.Add(item);
        }

        static string NewId()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        // Answers hold plain ASCII values only: the app turns every apostrophe into a double quote
        // and drops every backslash before parsing.
        static string Ok(string field, string value)
        {
            return new JsonObject { ["status"] = "ok", [field] = value }.ToJsonString(plain);
        }

        static string Fail(string message)
        {
            return new JsonObject { ["status"] = "fail", ["data"] = message }.ToJsonString(plain);
        }
    }
}
