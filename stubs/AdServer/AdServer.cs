// Stand-in for the cross-promotion banner server (a server that cannot be had here): a small HTTP server on 127.0.0.1
// that answers, for any host name, the banner request with "id-vg-<click url>-vg-<image url>", the image with a blank
// PNG, and "<click url>&givelink=1" with the link to open. Point the standard proxy setting at Url to reach it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class AdServer : IDisposable
{
    private static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAMgAAACmCAIAAAAQxFfjAAABNUlEQVR42u3SMQ0AAADCMPybBhV8rYRlKRxEAoyFsTAWGAtjYSwwFsbCWGAsjIWxwFgYC2OBsTAWxgJjYSyMBcbCWBgLjIWxMBYYC2NhLDAWxsJYYCyMhbHAWBgLY4GxMBbGAmNhLIwFxsJYGAuMhbEwFhgLY2EsMBbGwlhgLIyFscBYGAtjgbEwFsYCY2EsjAXGwlgYC4yFsTAWGAtjYSwwFsbCWGAsjIWxwFgYC2NhLDAWxsJYYCyMhbHAWBgLY4GxMBbGAmNhLIwFxsJYGAuMhbEwFhgLY2EsMBbGwlhgLIyFscBYGAtjgbEwFsYCY2EsjAXGwlgYC4yFsTAWGAtjYSwwFsbCWGAsjIWxwFgYC2OBsTAWxgJjYSyMBcbCWBgLjIWxMBYYC2NhLDAWxsJYYCyeBvaqoZ6SwDtXAAAAAElFTkSuQmCC");

    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

    // What a click asks the server for.
    public string Link = "https://www.example.com/game";

    public AdServer()
    {
        listener.Start();
        Task.Run(Serve);
    }

    public string Url
    {
        get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/"; }
    }

    private async Task Serve()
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
    }

    private void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream);
            string target = reader.ReadLine().Split(' ')[1];
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            // A proxy request names the whole URL, a direct one only the path.
            Uri uri = new Uri(new Uri("http://localhost"), target);
            string site = uri.Scheme + "://" + uri.Authority;
            byte[] body;
            if (uri.Query.Contains("givelink=1"))
                body = Encoding.UTF8.GetBytes(Link);
            else if (uri.AbsolutePath.EndsWith(".png"))
                body = BlankPng;
            else
                body = Encoding.UTF8.GetBytes("id-vg-" + site + "/click?banner=1-vg-" + site + "/banner.png");
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
