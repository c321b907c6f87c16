// Stand-in for the game's own server: HTTP on 127.0.0.1, POST /<service>/<method> with a form body, JSON replies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
    public partial class GameServer
    {
        HttpListener listener;
        Thread thread;
        readonly object gate = new object();
        readonly Dictionary<string, PlayerState> players = new Dictionary<string, PlayerState>();
        readonly Dictionary<string, PlayerState> sessions = new Dictionary<string, PlayerState>();
        readonly Dictionary<string, Func<PlayerState, Dictionary<string, string>, JsonObject>> routes;

        public string BaseUrl { get; private set; }

        // Writes each call and its status to the console when set.
        public bool Verbose;

        public GameServer()
        {
            routes = new Dictionary<string, Func<PlayerState, Dictionary<string, string>, JsonObject>>(StringComparer.OrdinalIgnoreCase);
            AddRoutes();
        }

        public string Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            thread.Start();
            return BaseUrl;
        }

        public void Stop()
        {
            if (listener == null)
            {
                return;
            }
            listener.Stop();
            listener.Close();
            listener = null;
        }

        // The state of a device, created on first use (for tests and the host).
        public PlayerState Player(string deviceId)
        {
            lock (gate)
            {
                if (!players.TryGetValue(deviceId ?? "", out var p))
                {
                    p = new PlayerState(players.Count + 1, deviceId ?? "");
                    players[deviceId ?? ""] = p;
                }
                return p;
            }
        }

        void Loop()
        {
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(ctx);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[server] " + e);
                    try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
                }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.Trim('/');
            if (path.StartsWith("img/"))
            {
                Write(ctx, Png, "image/png");
                return;
            }
            if (path.StartsWith("push/"))
            {
                Write(ctx, Encoding.UTF8.GetBytes(TakePushes(path.Substring(5)).ToJsonString()), "application/json");
                return;
            }
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var form = ParseForm(body);
            foreach (var kv in ParseForm(ctx.Request.Url.Query.TrimStart('?')))
            {
                form.TryAdd(kv.Key, kv.Value);
            }
            JsonObject reply;
            lock (gate)
            {
                reply = Answer(path, form);
            }
            if (Verbose)
            {
                Console.WriteLine("[server] " + path + " -> status " + reply["status"]);
            }
            Write(ctx, Encoding.UTF8.GetBytes(reply.ToJsonString()), "application/json");
        }

        // Answers one call; usable without HTTP. Login finds the player by deviceId and hands out a session;
        // every other call names its player by that session (status 1 when unknown).
        public JsonObject Answer(string path, Dictionary<string, string> form)
        {
            path = path.Trim('/');
            if (!routes.TryGetValue(path, out var route))
            {
                Console.Error.WriteLine("[server] unknown call " + path);
                return Status(3, "unknown call " + path);
            }
            PlayerState player;
            if (path.Equals("Users/login", StringComparison.OrdinalIgnoreCase))
            {
                player = Player(Field(form, "deviceId", "device"));
                player.Session = "s" + player.Id + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                sessions[player.Session] = player;
            }
            else if (!sessions.TryGetValue(Field(form, "session", ""), out player))
            {
                return Status(1, "session lost");
            }
            return route(player, form);
        }

        // The push service's part: a device fetches (once) the pushes kept for its token.
        JsonArray TakePushes(string token)
        {
            var pushes = new JsonArray();
            lock (gate)
            {
                foreach (var p in players.Values.Where(o => token != "" && o.DeviceToken == token))
                {
                    foreach (var push in p.Pushes)
                    {
                        pushes.Add(push);
                    }
                    p.Pushes.Clear();
                }
            }
            if (Verbose && pushes.Count > 0)
            {
                Console.WriteLine("[server] push to " + token + ": " + pushes.ToJsonString());
            }
            return pushes;
        }

        static void Write(HttpListenerContext ctx, byte[] bytes, string type)
        {
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static Dictionary<string, string> ParseForm(string body)
        {
            var d = new Dictionary<string, string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                string k = WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i));
                d[k] = WebUtility.UrlDecode(i < 0 ? "" : pair.Substring(i + 1));
            }
            return d;
        }

        static string Field(Dictionary<string, string> form, string key, string fallback)
        {
            return form.TryGetValue(key, out var v) && v != "" ? v : fallback;
        }

        static int Int(Dictionary<string, string> form, string key)
        {
            int.TryParse(Field(form, key, "0"), out int v);
            return v;
        }

        static JsonObject Status(int status, string reason = null)
        {
            var o = new JsonObject { ["status"] = status };
            if (reason != null)
            {
                o["reason"] = reason;
            }
            return o;
        }

        // A blank 1x1 PNG for image addresses (gacha backgrounds, faces).
        static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAQAAAC1HAwCAAAAC0lEQVR42mNkYAAAAAYAAjCB0C8AAAAASUVORK5CYII=");
    }
}
