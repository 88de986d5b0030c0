// Stands in for the exit-banner ad server (user registration, campaign list, banner images, click counter).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Local HTTP server on 127.0.0.1: POST register, POST campaigns, GET banner/N.png, POST click;
/// anything else is 404.
/// </summary>
public class AdServer : IDisposable
{
    public string Url;
    public Dictionary<string, int> clicks = new Dictionary<string, int>();
    public int registrations;

    readonly HttpListener listener = new HttpListener();
    readonly Thread thread;
    readonly string[] creativeIds;
    readonly byte[] banner;
    int lastGameId;

    public AdServer(int campaigns = 3)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";

        creativeIds = new string[campaigns];
        for (int i = 0; i < campaigns; i++) creativeIds[i] = "creative-" + (i + 1);
        banner = BlankPng(320, 50);

        listener.Prefixes.Add(Url);
        listener.Start();
        thread = new Thread(Loop) { IsBackground = true };
        thread.Start();
    }

    public void Dispose()
    {
        try { listener.Close(); } catch (Exception) { }
        thread.Join(2000);
    }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        HttpListenerResponse res = ctx.Response;
        try
        {
            string path = ctx.Request.Url.AbsolutePath.Trim('/');
            bool post = ctx.Request.HttpMethod == "POST";
            Dictionary<string, string> form = post ? ReadForm(ctx.Request) : new Dictionary<string, string>();

            if (post && path == "register")
            {
                Interlocked.Increment(ref registrations);
                string id = Interlocked.Increment(ref lastGameId).ToString();
                Send(res, 200, "application/json", "{\"gameId\": " + Quote(id) + "}");
            }
            else if (post && path == "campaigns")
            {
                string gameId = form.TryGetValue("gameId", out string g) ? g : "";
                var sb = new StringBuilder("[");
                for (int i = 0; i < creativeIds.Length; i++)
                {
                    int n = i + 1;
                    if (i > 0) sb.Append(", ");
                    sb.Append("[").Append(n).Append(", ").Append(Quote("Campaign " + n)).Append(", ")
                      .Append(Quote(gameId)).Append(", ").Append(Quote(Url + "landing/" + n)).Append(", ")
                      .Append(Quote(creativeIds[i])).Append(", ").Append(Quote(Url + "banner/" + n + ".png")).Append("]");
                }
                Send(res, 200, "application/json", sb.Append("]").ToString());
            }
            else if (!post && ctx.Request.HttpMethod == "GET" && path.StartsWith("banner/") && path.EndsWith(".png")
                     && int.TryParse(path.Substring(7, path.Length - 11), out int b) && b >= 1 && b <= creativeIds.Length)
            {
                Send(res, 200, "image/png", banner);
            }
            else if (post && path == "click")
            {
                string cid = form.TryGetValue("creativeId", out string id) ? id : "";
                lock (clicks) clicks[cid] = clicks.TryGetValue(cid, out int c) ? c + 1 : 1;
                Send(res, 200, "application/json", "{\"ok\": true}");
            }
            else
            {
                Send(res, 404, "text/plain", "not found");
            }
        }
        catch (Exception)
        {
            try { res.Abort(); } catch (Exception) { }
        }
    }

    static Dictionary<string, string> ReadForm(HttpListenerRequest req)
    {
        var form = new Dictionary<string, string>();
        string body;
        using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return form;
    }

    static void Send(HttpListenerResponse res, int status, string type, string body)
    {
        Send(res, status, type + "; charset=utf-8", Encoding.UTF8.GetBytes(body));
    }

    static void Send(HttpListenerResponse res, int status, string type, byte[] body)
    {
        res.StatusCode = status;
        res.ContentType = type;
        res.ContentLength64 = body.Length;
        res.OutputStream.Write(body, 0, body.Length);
        res.Close();
    }

    /// <summary>JSON string literal that escapes only quotes, backslashes and control characters.</summary>
    static string Quote(string s)
    {
        var sb = new StringBuilder("\"");
        foreach (char ch in s)
        {
            if (ch == '"' || ch == '\\') sb.Append('\\').Append(ch);
            else if (ch < 0x20) sb.Append("\\u").Append(((int)ch).ToString("x4"));
            else sb.Append(ch);
        }
        return sb.Append('"').ToString();
    }

    /// <summary>A white 8-bit RGB PNG: signature, IHDR, one zlib IDAT, IEND.</summary>
    static byte[] BlankPng(int width, int height)
    {
        var raw = new byte[height * (1 + width * 3)];
        for (int y = 0; y < height; y++)
            for (int x = 1; x <= width * 3; x++) raw[y * (1 + width * 3) + x] = 0xFF; // filter byte 0 stays 0

        var idat = new MemoryStream();
        using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

        var ihdr = new byte[13];
        WriteBE(ihdr, 0, width);
        WriteBE(ihdr, 4, height);
        ihdr[8] = 8; // bit depth
        ihdr[9] = 2; // colour type RGB; compression, filter, interlace stay 0

        var png = new MemoryStream();
        png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
        Chunk(png, "IHDR", ihdr);
        Chunk(png, "IDAT", idat.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        var buf = new byte[12 + data.Length];
        WriteBE(buf, 0, data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
        Array.Copy(data, 0, buf, 8, data.Length);
        WriteBE(buf, 8 + data.Length, (int)Crc32(buf, 4, 4 + data.Length));
        s.Write(buf, 0, buf.Length);
    }

    static void WriteBE(byte[] b, int at, int v)
    {
        b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
    }

    static uint Crc32(byte[] b, int offset, int count)
    {
        uint crc = 0xFFFFFFFF;
        for (int i = offset; i < offset + count; i++)
        {
            crc ^= b[i];
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
        }
        return ~crc;
    }
}
