// Stand-in for the vendor's update-check server: answers every GET on 127.0.0.1 with the
// "version,url" text it was given, for UpdateCheker to be pointed at.
// It speaks HTTP over a plain socket: Mono's HttpListener stops answering once an encoding
// provider (AngleSharp registers the code pages) is registered in the process.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UpdateCheckServer
{
    public class UpdateServer : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly byte[] answer;

        public UpdateServer(string answer)
        {
            var body = Encoding.UTF8.GetBytes(answer);
            var head = Encoding.ASCII.GetBytes(
                "HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            this.answer = new byte[head.Length + body.Length];
            head.CopyTo(this.answer, 0);
            body.CopyTo(this.answer, head.Length);

            // Takes a free port from the system.
            listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            Task.Run(Serve);
        }

        public string Url { get; }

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
                using (client)
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    // The request ends with an empty line.
                    while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
                    {
                    }
                    await stream.WriteAsync(answer, 0, answer.Length);
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
