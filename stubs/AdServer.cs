// Stand-in for the Rooster ad server (cross-promotion web service): a small local HTTP server serving a folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Rooster
{
    /// <summary>
    /// Serves a folder on 127.0.0.1: path "/x/y" answers "folder/x/y.json" when it exists, else
    /// "folder/x/y" as it is, else 404. The query is ignored; GET and POST answer alike.
    /// </summary>
    public static class AdServer
    {
        private static HttpListener listener;

        /// <summary>
        /// Starts on port (a free one when 0) and returns the base url, e.g. "http://127.0.0.1:PORT/".
        /// </summary>
        public static string Start(string folder, int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            string url = "http://127.0.0.1:" + port + "/";
            HttpListener server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            listener = server;

            Thread thread = new Thread(() => Serve(server, Path.GetFullPath(folder)));
            thread.IsBackground = true;
            thread.Start();
            return url;
        }

        public static void Stop()
        {
            if (listener != null)
                listener.Close();
            listener = null;
        }

        private static void Serve(HttpListener server, string folder)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = server.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string file = Path.Combine(folder, context.Request.Url.LocalPath.TrimStart('/'));
                HttpListenerResponse response = context.Response;
                if (File.Exists(file + ".json"))
                {
                    response.ContentType = "application/json";
                    Answer(response, File.ReadAllBytes(file + ".json"));
                }
                else if (File.Exists(file))
                {
                    Answer(response, File.ReadAllBytes(file));
                }
                else
                {
                    response.StatusCode = 404;
                    response.Close();
                }
            }
        }

        private static void Answer(HttpListenerResponse response, byte[] body)
        {
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
