/*
 * Serves HTTP on the loopback interface for a single test. The constructor picks a free port,
 * starts an HttpListener and starts a background thread that handles one request at a time. Each
 * request is copied into a Request record, appended to Requests, and answered with the status,
 * body and content type the test's handler returns. Dispose stops the listener, which ends the
 * serving loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TelroTo.Business.Tests
{
    /// <summary>
    /// A stand-in of the online update service for one test: an HttpListener on 127.0.0.1 that
    /// answers each request with what the test's handler computes from it, and records the requests.
    /// </summary>
    internal sealed class LocalHttpServer : IDisposable
    {
        /// <summary>
        /// One received request as the handler sees it: Path holds path and query, and Body holds
        /// the UTF-8 text of the request body.
        /// </summary>
        public sealed class Request
        {
            public string Method;
            public string Path;
            public string Body;
            public WebHeaderCollection Headers;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<Request, (int Status, string Body, string ContentType)> _handler;
        private readonly Thread _thread;
        public List<Request> Requests { get; } = new List<Request>();
        public Uri BaseAddress { get; }

        public LocalHttpServer(Func<Request, (int, string, string)> handler)
        {
            _handler = handler;
            // Binding to port 0 makes the system assign a free port; the port is read and the
            // probe released so the HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseAddress = new Uri($"http://127.0.0.1:{port}/");
            // HttpListener prefixes must end with a slash, which the Uri string form of the base
            // address provides.
            _listener.Prefixes.Add(BaseAddress.ToString());
            _listener.Start();
            // A background thread does not keep the test process alive if Dispose is never called.
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext blocks until a request arrives; once Dispose stops the listener it
                // throws, and the thread returns.
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                var request = new Request
                {
                    Method = context.Request.HttpMethod,
                    Path = context.Request.Url.PathAndQuery,
                    Body = body,
                    Headers = (WebHeaderCollection)context.Request.Headers
                };
                // Recorded before the handler runs, so the request is listed whatever status the
                // handler chooses.
                lock (Requests) Requests.Add(request);
                var (status, responseBody, contentType) = _handler(request);
                var bytes = Encoding.UTF8.GetBytes(responseBody ?? string.Empty);
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType ?? "application/json";
                // The length is also set for HEAD, so a HEAD request learns the size a GET would
                // return, while no body is written.
                context.Response.ContentLength64 = bytes.Length;
                if (request.Method != "HEAD") context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }
}
