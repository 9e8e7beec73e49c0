/*
 * Tests the SOAP helper against a local HttpListener that answers one request with a fixed
 * envelope. One test checks the returned result text and the SOAPAction header the helper sent.
 * The other checks that a call to a port with no server throws WebException.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ToolsHelper.Tool;
using Xunit;

namespace TransferUI.Tests
{
    public class WebServicesHelperTests
    {
        private static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is read back and released so the
            // test's own listener can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public async Task SoapCallReturnsTheResult()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/";
            using var server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            string soapAction = null;
            Task serving = Task.Run(() =>
            {
                // GetContext blocks until the helper's request arrives, so it runs on another task
                // while the test thread makes the call.
                HttpListenerContext context = server.GetContext();
                soapAction = context.Request.Headers["SOAPAction"];
                // Disposing the writer closes the response stream, which ends the reply the helper
                // is waiting to read.
                using var writer = new StreamWriter(context.Response.OutputStream);
                writer.Write("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + "<GetServerDateTimeResponse xmlns=\"http://tempuri.org/\"><GetServerDateTimeResult>2026-12-14 08:00:00</GetServerDateTimeResult>"
                    + "</GetServerDateTimeResponse></soap:Body></soap:Envelope>");
            });

            var reply = WebServicesHelper.QuerySoapWebService(url + "USERREGWEBS.asmx", "GetServerDateTime", null);
            // Awaiting the server task ensures soapAction has been set before it is asserted.
            await serving;

            // The result document holds only the Result element, so its InnerText is exactly the
            // reply's value.
            Assert.Equal("2026-12-14 08:00:00", reply.InnerText);
            Assert.Equal("\"http://tempuri.org/GetServerDateTime\"", soapAction);
        }

        [Fact]
        public void SoapCallToNoServerThrows()
        {
            // Nothing listens on the freshly released port, so the connection fails and the
            // helper's uncaught WebException reaches the test.
            Assert.Throws<WebException>(() => WebServicesHelper.QuerySoapWebService("http://127.0.0.1:" + FreePort() + "/USERREGWEBS.asmx", "GetServerDateTime", null));
        }
    }
}
