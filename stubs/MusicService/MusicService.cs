// Stand-in for the music service that EvnoRa.VSession calls: a small HTTP server on 127.0.0.1
// that answers each GET with the data file at the same path under its folder, or 404.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public class MusicService : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string folder;

    public string Address { get; private set; }

    /// <summary>
    /// Serves the given folder, by default the sample data in data/, on a free port.
    /// </summary>
    public MusicService(string folder = null)
    {
        this.folder = folder ?? Path.Combine(AppContext.BaseDirectory, "MusicService", "data");
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Address + "/");
        listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            string file = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
            if (context.Request.HttpMethod == "GET" && File.Exists(file))
            {
                byte[] body = File.ReadAllBytes(file);
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
                context.Response.StatusCode = 404;
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
