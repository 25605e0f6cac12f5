/*
 * Runs a one-shot HTTP server on a loopback TcpListener to check two things about
 * WebHelper.getPage: it returns the response body, and once the listener is stopped it returns the
 * connection error text instead of throwing. Port 0 lets the system pick a free port, which is
 * read back from LocalEndpoint.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    public class WebHelperTests
    {
        [Fact]
        public void GetPage_ReturnsBodyOrErrorMessage()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Thread server = new Thread(delegate()
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream);
                    // Reads request lines up to the blank line that ends the headers, so the reply
                    // is written only after the whole request has arrived.
                    while (reader.ReadLine() != "") { }
                    byte[] body = Encoding.UTF8.GetBytes("Dobrý den");
                    // Content-Length counts UTF-8 bytes, not characters: the body has 9 characters
                    // but 10 bytes, because ý takes two.
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            });
            server.Start();

            Assert.Equal("Dobrý den", WebHelper.getPage("http://127.0.0.1:" + port + "/page"));
            server.Join();
            listener.Stop();

            string error = WebHelper.getPage("http://127.0.0.1:" + port + "/page");
            Assert.Contains("refused", error, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
