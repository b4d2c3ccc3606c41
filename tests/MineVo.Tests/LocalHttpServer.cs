/*
 * Serves byte arrays stored by path over HTTP on a loopback port that was free when the
 * constructor ran. The constructor picks the port, starts the HttpListener and then a background
 * thread running Serve, which answers one request at a time. Add may run on the test thread while
 * Serve reads, so both take the lock on files. Dispose closes the listener, which ends the Serve
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MineVo.Tests
{
    /// <summary>
    /// Serves fixed paths on 127.0.0.1 for the tests; unknown paths answer 404. A static server
    /// (staticFiles) answers only GET, as a web server's static files do: a POST is refused with 405.
    /// </summary>
    public sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private readonly bool staticFiles;

        public string Host { get; }

        public LocalHttpServer(bool staticFiles = false)
        {
            this.staticFiles = staticFiles;
            // Binding port 0 lets the system choose a free port, which is read and released so
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Host = "127.0.0.1:" + port;
            listener.Prefixes.Add("http://" + Host + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Add(string path, string text) => Add(path, Encoding.UTF8.GetBytes(text));

        public void Add(string path, byte[] data) { lock (files) files[path] = data; }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // After Dispose closes the listener this call throws, and returning ends the
                // thread.
                try { ctx = listener.GetContext(); } catch { return; }
                byte[] data;
                // Only the URL's path is the key, so a query string is ignored; an unknown path
                // leaves data null.
                lock (files) files.TryGetValue(ctx.Request.Url.AbsolutePath, out data);
                // The method check comes first, so a POST to a stored path still gets 405.
                if (staticFiles && ctx.Request.HttpMethod != "GET") ctx.Response.StatusCode = 405;
                else if (data == null) ctx.Response.StatusCode = 404;
                else ctx.Response.OutputStream.Write(data, 0, data.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() { listener.Close(); }
    }
}
