using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// The tests' own copy of the config server's stand-in: a static file server on this machine for
/// stubs/config-server, whose addresses it rewrites to its own port; a test may change what the
/// XML files say.
/// </summary>
public sealed class ConfigServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string root;
    readonly Func<string, string> edit;
    public readonly string Address;

    public ConfigServer(Func<string, string> edit = null)
    {
        this.edit = edit ?? (xml => xml);
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://localhost:" + port + "/";
        root = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "stubs", "config-server");
        listener.Prefixes.Add(Address);
        listener.Start();
        Task.Run(Serve);
    }

    public string ConfigUrl => Address + "config.xml";

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string file = Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/'));
            if (File.Exists(file))
            {
                byte[] data = File.ReadAllBytes(file);
                if (file.EndsWith(".xml")) data = System.Text.Encoding.UTF8.GetBytes(edit(File.ReadAllText(file).Replace("http://localhost:8765/", Address)));
                context.Response.OutputStream.Write(data, 0, data.Length);
            }
            else context.Response.StatusCode = 404;
            context.Response.Close();
        }
    }

    public void Dispose() { listener.Stop(); listener.Close(); }
}
