// Stand-in for the studio's log server: listens on a loopback port and appends every request's query to a file.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Host
{
    /// <summary>
    /// Receives HTTP requests on a loopback port and appends each one's path and query to a file.
    /// </summary>
    public static class LogServer
    {
        /// <summary>
        /// Shared by every callback. It is also the lock that serialises the file appends.
        /// </summary>
        static HttpListener listener;
        public static string Url;

        public static void Start(string file)
        {
            // Binding to port 0 lets the system pick a free loopback port, which is released and
            // then given to the HTTP listener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            // The file path travels as the async state, so every later callback receives it.
            listener.BeginGetContext(Received, file);
        }

        static void Received(IAsyncResult result)
        {
            HttpListenerContext context;
            // If getting the context throws, the receive loop ends here without listening again.
            try { context = listener.EndGetContext(result); }
            catch (Exception) { return; }
            lock (listener)
                File.AppendAllText((string)result.AsyncState, context.Request.Url.AbsolutePath + context.Request.Url.Query + Environment.NewLine);
            context.Response.StatusCode = 200;
            context.Response.Close();
            listener.BeginGetContext(Received, result.AsyncState);
        }
    }
}
