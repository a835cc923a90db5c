// Stand-in for the game's ad service: a small HTTP server on 127.0.0.1 that answers what the game
// asks through the standard http_proxy setting (the request line carries the whole address): the
// list of apps for any identifier, from ads.json beside it with picture addresses on the same host,
// and each picture, from the blank placeholders in images/. Anything else answers 404.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public static class AdServer
{
    const string ListPath = "/artwork_apps/api/AdvertiseNewApplications/15/";
    const string ImagePath = "/artwork_apps/images/";

    public static void Main(string[] args)
    {
        var listener = Start(int.Parse(args[0]));
        Console.WriteLine("ad server listening on " + listener.LocalEndpoint);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts answering on that loopback port (0 picks a free one); Stop the listener to end.</summary>
    public static TcpListener Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(client));
            }
        });
        return listener;
    }

    static void Answer(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            string host = "ads.example";
            for (string line; !string.IsNullOrEmpty(line = reader.ReadLine());)
                if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
            var (status, type, body) = Route(request.Length > 1 ? request[1] : "/", host);
            byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: {type}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(head);
            stream.Write(body);
        }
    }

    static (string, string, byte[]) Route(string target, string host)
    {
        string path = Uri.UnescapeDataString(Uri.TryCreate(target, UriKind.Absolute, out var uri) ? uri.AbsolutePath : target);
        string here = AppContext.BaseDirectory;
        if (path.StartsWith(ListPath) && path.Length > ListPath.Length)
        {
            var list = JsonNode.Parse(File.ReadAllText(Path.Combine(here, "ads.json")));
            foreach (var app in list["data"].AsArray())
                if ((string)app["full_thumb_image"] != "")
                    app["full_thumb_image"] = "http://" + host + ImagePath + (string)app["full_thumb_image"];
            return ("200 OK", "application/json", Encoding.UTF8.GetBytes(list.ToJsonString()));
        }
        string file = Path.Combine(here, "images", Path.GetFileName(path));
        if (path.StartsWith(ImagePath) && File.Exists(file))
            return ("200 OK", "image/png", File.ReadAllBytes(file));
        return ("404 Not Found", "text/plain", Encoding.ASCII.GetBytes("not found"));
    }
}
