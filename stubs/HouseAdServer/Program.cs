// Stands in for the house-ad server that the game's HouseAdSettings asks: the v1 JSON API
// (/api?buildId=...) and the v2 JSON API (/mygames/api/v2?buildId=...), plus the ad images
// they name (/images/<file>). It answers from a folder: DIR/games.json and the image files.
// Usage: dotnet HouseAdServer.dll --folder DIR [--port N]. Requests come through an HTTP proxy
// setting (http_proxy=http://127.0.0.1:PORT), so they arrive in absolute form; origin form works too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace HouseAdServer
{
    public static class Program
    {
        static string folder;

        public static async Task<int> Main(string[] args)
        {
            int port = 0;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--folder") folder = args[++i];
                else if (args[i] == "--port") port = int.Parse(args[++i]);
            }
            if (folder == null)
            {
                Console.Error.WriteLine("usage: HouseAdServer --folder DIR [--port N]");
                return 2;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.Out.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Handle(client));
            }
        }

        static async Task Handle(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string head = await ReadHead(stream);
                    if (head == null) return;
                    string[] lines = head.Split("\r\n");
                    string[] requestLine = lines[0].Split(' ');
                    if (requestLine.Length < 2) return;
                    string host = "";
                    for (int i = 1; i < lines.Length; i++)
                    {
                        int colon = lines[i].IndexOf(':');
                        if (colon > 0 && lines[i].Substring(0, colon).Trim().Equals("Host", StringComparison.OrdinalIgnoreCase))
                            host = lines[i].Substring(colon + 1).Trim();
                    }
                    string target = requestLine[1];
                    string path = target;
                    string query = "";
                    if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    {
                        Uri uri = new Uri(target);
                        host = uri.Authority;
                        path = uri.AbsolutePath;
                        query = uri.Query.TrimStart('?');
                    }
                    else
                    {
                        int mark = target.IndexOf('?');
                        if (mark >= 0)
                        {
                            path = target.Substring(0, mark);
                            query = target.Substring(mark + 1);
                        }
                    }
                    int status = 404;
                    string type = "text/plain";
                    byte[] body = Encoding.UTF8.GetBytes("not found");
                    if (requestLine[0] == "GET" && (path == "/api" || path == "/mygames/api/v2"))
                    {
                        status = 200;
                        type = "application/json";
                        body = Encoding.UTF8.GetBytes(Answer(path != "/api", host, Query(query, "buildId")));
                    }
                    else if (requestLine[0] == "GET" && path.StartsWith("/images/"))
                    {
                        string file = Uri.UnescapeDataString(path.Substring("/images/".Length));
                        string full = Path.Combine(folder, file);
                        if (file.Length > 0 && !file.Contains("..") && file.IndexOfAny(new char[] { '/', '\\' }) < 0 && File.Exists(full))
                        {
                            status = 200;
                            type = "image/png";
                            body = File.ReadAllBytes(full);
                        }
                    }
                    string reason = status == 200 ? "OK" : "Not Found";
                    string header = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                    await stream.WriteAsync(Encoding.ASCII.GetBytes(header));
                    await stream.WriteAsync(body);
                    await stream.FlushAsync();
                    Console.Out.WriteLine(requestLine[0] + " " + target + " " + status);
                    Console.Out.Flush();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("error: " + e.Message);
                }
            }
        }

        static async Task<string> ReadHead(NetworkStream stream)
        {
            List<byte> bytes = new List<byte>();
            byte[] buffer = new byte[1];
            while (bytes.Count < 65536)
            {
                int read = await stream.ReadAsync(buffer, 0, 1);
                if (read == 0) return null;
                bytes.Add(buffer[0]);
                int n = bytes.Count;
                if (n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n')
                    return Encoding.ASCII.GetString(bytes.ToArray(), 0, n - 4);
            }
            return null;
        }

        static string Query(string query, string name)
        {
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                if (Uri.UnescapeDataString(key) == name) return eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return null;
        }

        static string Answer(bool v2, string host, string buildId)
        {
            string file = Path.Combine(folder, "games.json");
            JsonObject answer = new JsonObject();
            if (string.IsNullOrEmpty(buildId) || !File.Exists(file))
            {
                answer["success"] = false;
                return answer.ToJsonString();
            }
            JsonNode source = JsonNode.Parse(File.ReadAllText(file));
            JsonArray games = new JsonArray();
            foreach (JsonNode game in source["games"]?.AsArray() ?? new JsonArray())
            {
                JsonObject item = new JsonObject();
                item["buildId"] = (string)game["buildId"];
                item["iOSUrl"] = (string)game["iOSUrl"];
                item["androidUrl"] = (string)game["androidUrl"];
                item["moreImage"] = "http://" + host + "/images/" + (string)game["moreImage"];
                item["featuredImage"] = "http://" + host + "/images/" + (string)game["featuredImage"];
                item["isFeatured"] = (bool?)game["isFeatured"] ?? false;
                item["updatedEpoch"] = (int?)game["updatedEpoch"] ?? 0;
                if (v2)
                {
                    item["moreOrder"] = (int?)game["moreOrder"] ?? 0;
                    item["featurePriority"] = (int?)game["featurePriority"] ?? 0;
                }
                games.Add(item);
            }
            answer["success"] = true;
            answer["games"] = games;
            if (v2) answer["featuredFrequency"] = (int?)source["featuredFrequency"] ?? 0;
            return answer.ToJsonString();
        }
    }
}
