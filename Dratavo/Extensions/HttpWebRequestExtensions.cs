/*
 * Sends a URL-encoded form POST through an HttpWebRequest and returns the response. The proxy
 * overload only sets Proxy and then delegates to the plain overload, which sets method, timeout
 * and content type, writes the body and waits for the reply.
 */
namespace Dratavo.Extensions
{
    using System.Net;
    using System.Text;

    public static class HttpWebRequestExtensions
    {
        public static HttpWebResponse DoFormPost(this HttpWebRequest request, string postVals, int timeoutSeconds, IWebProxy proxy)
        {
            request.Proxy = proxy;

            return request.DoFormPost(postVals, timeoutSeconds);
        }

        public static HttpWebResponse DoFormPost(this HttpWebRequest request, string postVals, int timeoutSeconds)
        {
            request.Method = "POST";
            // Timeout is in milliseconds, so a timeoutSeconds of 30 becomes 30000.
            request.Timeout = timeoutSeconds * 1000;
            request.ContentType = "application/x-www-form-urlencoded";
            request.AllowAutoRedirect = false;

            byte[] requestBytes = Encoding.UTF8.GetBytes(postVals);
            // ContentLength is the UTF-8 byte count rather than the character count, and the two
            // differ once postVals holds non-ASCII text.
            request.ContentLength = requestBytes.Length;
            using (var stream = request.GetRequestStream())
                stream.Write(requestBytes, 0, requestBytes.Length);

            return (HttpWebResponse)request.GetResponse();
        }
    }
}
