/*
 * Checks the HTTP helpers against a local HttpListener: DoFormPost sends a urlencoded POST and
 * returns a redirect without following it, and WebClientWithTimeout sends its user agent and
 * reports a timeout.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dratavo.Extensions;
using Dratavo.Net;
using Xunit;

namespace Dratavo.Tests
{
    public class HttpTests
    {
        // Serves one request on 127.0.0.1 with a free port and hands it to pHandle.
        static string Serve(Action<HttpListenerContext> pHandle, out HttpListener pListener)
        {
            // Port 0 lets the system choose a free port, and the probe is stopped so HttpListener
            // can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            // The handler runs on a task and answers one request only; closing the response sends
            // it.
            Task.Run(() =>
            {
                var context = listener.GetContext();
                pHandle(context);
                context.Response.Close();
            });
            pListener = listener;
            return prefix;
        }

        [Fact]
        public void FormPostSendsTheBodyAndDoesNotFollowARedirect()
        {
            string method = null, type = null, body = null;
            HttpListener listener;
            // The handler answers 302 with a location so the test can see that the redirect was
            // not followed.
            var url = Serve(c =>
            {
                method = c.Request.HttpMethod;
                type = c.Request.ContentType;
                body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                c.Response.StatusCode = 302;
                c.Response.RedirectLocation = "/elsewhere";
            }, out listener);
            using (listener)
            using (var response = ((HttpWebRequest)WebRequest.Create(url + "form")).DoFormPost("name=J%C3%B6rg&city=Köln", 5, null))
            {
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.Equal("POST", method);
                Assert.Equal("application/x-www-form-urlencoded", type);
                // The body arrives as given, with the percent-encoded text and the raw ö both
                // unchanged when read as UTF-8.
                Assert.Equal("name=J%C3%B6rg&city=Köln", body);
            }
        }

        [Fact]
        public void WebClientDownloadsWithItsUserAgentAndTimesOut()
        {
            string agent = null;
            HttpListener listener;
            var url = Serve(c =>
            {
                agent = c.Request.UserAgent;
                var bytes = Encoding.UTF8.GetBytes("payload");
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }, out listener);
            using (listener)
            using (var client = new WebClientWithTimeout(5, "dratavo-test"))
            {
                Assert.Equal("payload", client.DownloadString(url));
                Assert.Equal("dratavo-test", agent);
            }

            // The handler waits 3000 ms before answering, so the client made with 1 is expected to
            // give up first with WebExceptionStatus.Timeout.
            url = Serve(c => Thread.Sleep(3000), out listener);
            using (listener)
            using (var client = new WebClientWithTimeout(1))
                Assert.Equal(WebExceptionStatus.Timeout, Assert.Throws<WebException>(() => client.DownloadString(url)).Status);
        }
    }
}
