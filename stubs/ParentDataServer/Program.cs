// Stand-in for the ranking data server that the parents' ranking page downloads from: answers HTTP GET
// requests on 127.0.0.1:PORT with the file of the same path under FOLDER (404 when there is none).
// The address may come in origin form (GET /path) or, through a proxy, in absolute form
// (GET http://host/path), so the game's own address reaches it when http_proxy points here.
//   dotnet run --project stubs/ParentDataServer -- FOLDER PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ParentDataServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ParentDataServer FOLDER PORT");
                return 2;
            }
            var stop = new CancellationTokenSource();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Cancel(); };
            Task run = Run(args[0], int.Parse(args[1]), stop.Token);
            Console.WriteLine("Serving " + Path.GetFullPath(args[0]) + " on http://127.0.0.1:" + args[1] + "/");
            run.Wait();
            return 0;
        }

        /// <summary>Listens at once (before returning) and serves until the token is cancelled.</summary>
        public static async Task Run(string folder, int port, CancellationToken cancel)
        {
            string root = Path.GetFullPath(folder);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            try
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await listener.AcceptTcpClientAsync(cancel); }
                    catch (OperationCanceledException) { return; }
                    _ = Task.Run(() => Answer(client, root));
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        static void Answer(TcpClient client, string root)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { } // the headers
                int status = 404;
                byte[] body = Encoding.UTF8.GetBytes("Not Found");
                if (request[0] != "GET" || request.Length < 2)
                {
                    status = 405;
                    body = Encoding.UTF8.GetBytes("Method Not Allowed");
                }
                else
                {
                    string target = request[1];
                    string path = target.StartsWith("http://") ? new Uri(target).AbsolutePath : target.Split('?')[0];
                    string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')));
                    if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file))
                    {
                        status = 200;
                        body = File.ReadAllBytes(file);
                    }
                }
                string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Method Not Allowed";
                Console.WriteLine(string.Join(" ", request) + " -> " + status);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }
}
