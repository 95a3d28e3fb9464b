// Stand-in for the game's data server (get.php?data=NAME) and the IP-info country lookup.
// A minimal HTTP/1.1 server on a raw TcpListener (127.0.0.1), reached directly or through http_proxy
// and https_proxy; it serves GETs only and refuses the rest (an https CONNECT among them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace DataServerStandIn
{
    public static class DataServer
    {
        static readonly object gate = new object();
        static readonly Regex PlainName = new Regex("^[A-Za-z0-9_-]+$");
        static TcpListener listener;
        static string dataDir;
        static int port;

        public static string ProxyUrl { get { return "http://127.0.0.1:" + port + "/"; } }

        /// <summary>Listens on 127.0.0.1:port (0 = any free port) and serves dataDir; returns the port.</summary>
        public static int Start(string dir, int requestedPort = 0)
        {
            lock (gate)
            {
                Stop();
                dataDir = Path.GetFullPath(dir);
                var l = new TcpListener(IPAddress.Loopback, requestedPort);
                l.Start();
                listener = l;
                port = ((IPEndPoint)l.LocalEndpoint).Port;
                string d = dataDir;
                var t = new Thread(() => AcceptLoop(l, d)) { IsBackground = true, Name = "DataServer" };
                t.Start();
                return port;
            }
        }

        public static void Stop()
        {
            lock (gate)
            {
                if (listener == null) return;
                listener.Stop();
                listener = null;
            }
        }

        static void AcceptLoop(TcpListener l, string dir)
        {
            while (true)
            {
                TcpClient client;
                try { client = l.AcceptTcpClient(); }
                catch (Exception) { return; } // listener stopped
                Task.Run(() => Handle(client, dir));
            }
        }

        static void Handle(TcpClient client, string dir)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 10000;
                    NetworkStream stream = client.GetStream();
                    string head = ReadHead(stream);
                    if (head == null) return;
                    string[] parts = head.Split('\n')[0].Trim().Split(' ');
                    if (parts.Length < 2) { Send(stream, 400, "text/plain", "bad request"); return; }
                    int status; string type; object body;
                    // Only GETs of its own data are served: a CONNECT (an https server's tunnel) is refused.
                    if (parts[0] != "GET") { status = 405; type = "text/plain"; body = "only GET is served here"; }
                    else Answer(parts[1], dir, out status, out type, out body);
                    if (Environment.GetEnvironmentVariable("DATA_SERVER_LOG") != null)
                        Console.WriteLine("[DataServer] " + parts[0] + " " + parts[1] + " -> " + status);
                    Send(stream, status, type, body);
                }
                catch (Exception) { } // client went away or timed out
            }
        }

        /// <summary>Reads the request line and headers (up to the blank line); null on a closed connection.</summary>
        static string ReadHead(Stream stream)
        {
            var buf = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                buf.Add((byte)b);
                int n = buf.Count;
                if (n >= 4 && buf[n - 4] == '\r' && buf[n - 3] == '\n' && buf[n - 2] == '\r' && buf[n - 1] == '\n') break;
                if (n >= 2 && buf[n - 2] == '\n' && buf[n - 1] == '\n') break;
                if (n > 65536) return null;
            }
            return buf.Count == 0 ? null : Encoding.ASCII.GetString(buf.ToArray());
        }

        static void Answer(string target, string dir, out int status, out string type, out object body)
        {
            type = "text/plain; charset=utf-8";
            // Proxy form (http://host/path?query) or origin form (/path?query).
            Uri uri;
            if (!Uri.TryCreate(target, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                if (!Uri.TryCreate(new Uri("http://localhost"), target, out uri)) { status = 400; body = "bad request target"; return; }
            string path = uri.AbsolutePath;
            Dictionary<string, string> query = ParseQuery(uri.Query);

            if (path.Contains("ip-country"))
            {
                // The country comes from DATA_SERVER_COUNTRY, or is US when that is unset,
                // whatever address the request comes from; an IP country lookup answers by the
                // caller's address instead.
                string cc = Environment.GetEnvironmentVariable("DATA_SERVER_COUNTRY");
                if (string.IsNullOrEmpty(cc)) cc = "US";
                status = 200; type = "application/json; charset=utf-8";
                body = "{\"statusCode\":\"OK\",\"countryCode\":" + JsonSerializer.Serialize(cc) + "}";
                // ERROR: the service's error status, which holds no country.
                if (cc == "ERROR") body = "{\"statusCode\":\"ERROR\",\"statusMessage\":\"no country for this address\"}";
                return;
            }
            if (path.EndsWith("get.php"))
            {
                string name, lang;
                query.TryGetValue("data", out name);
                if (name == null || !PlainName.IsMatch(name)) { status = 400; body = "bad data name"; return; }
                string file = Path.Combine(dir, name + ".json");
                if (query.TryGetValue("lang", out lang) && PlainName.IsMatch(lang) && File.Exists(Path.Combine(dir, name + "." + lang + ".json")))
                    file = Path.Combine(dir, name + "." + lang + ".json");
                if (!File.Exists(file)) { status = 404; body = "no data set " + name; return; }
                status = 200; type = "application/json; charset=utf-8";
                body = File.ReadAllText(file);
                return;
            }
            // The ads' pictures: a file under data/images/ (a blank placeholder picture).
            string picture = Path.Combine(dir, "images", Path.GetFileName(path));
            if (path.Contains("/images/") && PlainName.IsMatch(Path.GetFileNameWithoutExtension(path)) && File.Exists(picture))
            {
                status = 200; type = "image/png";
                body = File.ReadAllBytes(picture);
                return;
            }
            status = 404; body = "not found";
        }

        static Dictionary<string, string> ParseQuery(string q)
        {
            var result = new Dictionary<string, string>();
            foreach (string pair in q.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
                string value = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                if (!result.ContainsKey(key)) result[key] = value;
            }
            return result;
        }

        static void Send(Stream stream, int status, string type, object body)
        {
            byte[] content = body as byte[] ?? Encoding.UTF8.GetBytes((string)body);
            string reason = status == 200 ? "OK" : status == 400 ? "Bad Request" : status == 405 ? "Method Not Allowed" : "Not Found";
            string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type +
                          "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
            byte[] h = Encoding.ASCII.GetBytes(head);
            stream.Write(h, 0, h.Length);
            stream.Write(content, 0, content.Length);
            stream.Flush();
        }
    }
}
