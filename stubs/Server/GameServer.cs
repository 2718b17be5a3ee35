// Stand-in for the game's server, which is not rebuilt: an HTTP listener on 127.0.0.1 at a free
// port. It answers the protocols the game posts to <address>/<ProtocolName> with
// {"ResponseCode": ..., "Data": "<JSON>"}: RegistNickName keeps one name per device (Fail when
// another device holds it), VersionCheck compares the game's version code with LatestVersionCode,
// SocialLogin answers Success the first time per device and AlreadyUser after; any other
// protocol answers Fail.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    public sealed class GameServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();
        readonly Dictionary<string, string> nickNames = new Dictionary<string, string>();
        readonly HashSet<string> socialUsers = new HashSet<string>();

        /// <summary>The version code of the newest build, and whether updating to it is forced.</summary>
        public int LatestVersionCode = 100;
        public bool ForceUpdate;
        public string Address { get; }

        /// <summary>While false the listener is stopped, so connections to Address are refused.</summary>
        public bool Up
        {
            get => listener.IsListening;
            set
            {
                if (value == listener.IsListening) return;
                if (!value) listener.Stop();
                else { listener.Start(); Task.Run(Serve); }
            }
        }

        public GameServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Address + "/");
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var (code, data) = Answer(ctx.Request.Url.AbsolutePath.Trim('/'), body.Length > 0 ? JObject.Parse(body) : new JObject());
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { ResponseCode = code, Data = data == null ? null : JsonConvert.SerializeObject(data) }));
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        (string, object) Answer(string protocol, JObject request)
        {
            string device = (string)request["DeviceID"];
            lock (gate)
            {
                switch (protocol)
                {
                    case "RegistNickName":
                        string name = (string)request["NickName"];
                        if (nickNames.TryGetValue(name, out var owner) && owner != device) return ("Fail", null);
                        foreach (var old in nickNames.Where(n => n.Value == device).Select(n => n.Key).ToList()) nickNames.Remove(old);
                        nickNames[name] = device;
                        return ("Success", new { });
                    case "VersionCheck":
                        bool update = LatestVersionCode > (int)request["AppVersionCode"];
                        return ("Success", new { IsUpdate = update, UpdateType = update ? ForceUpdate ? 2 : 1 : 0, AppVersion = LatestVersionCode });
                    case "SocialLogin":
                        return (socialUsers.Add(device) ? "Success" : "AlreadyUser", new { });
                    default:
                        return ("Fail", null);
                }
            }
        }

        public void Dispose() => listener.Close();
    }
}
