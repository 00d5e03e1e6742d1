/*
 * Builds and sends web requests for downloads, with byte ranges, cookies, retries and a bounded
 * chain of redirects, and reads a file name from a response header. SendWebRequest is the main
 * path: it makes a request per URL, starts it asynchronously and blocks until OnWaitCompleted has
 * stored either a response or an error in a shared AsyncWebRequestState. AddRangeHeader depends on
 * the non-public WebHeaderCollection method looked up once in the static constructor. NormalizeUrl
 * and ExtractFileName are standalone string helpers for the URL before the request and the
 * response after it.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Reflection;
namespace App.FileLists
{
    public class HttpRequestHelper
    {
        /// <summary>
        /// Non-public instance method of WebHeaderCollection whose name comes from StringMatcher.Ⴍ,
        /// resolved once per process; AddRangeHeader invokes it with a header name and value.
        /// </summary>
        private static MethodInfo headerAddMethod;

        static HttpRequestHelper()
        {
            headerAddMethod = typeof(WebHeaderCollection).GetMethod(StringMatcher.Ⴍ(126110788, 6), BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public static void NormalizeUrl(ref string url)
        {
            int end, dotCount, index;
            if (url.Length > 10)
            {
                end = url.IndexOf('/', 7);
                if (end == -1)
                {
                    end = url.Length - 1;
                }
                dotCount = 0;
                index = 7;
                while (index <= end)
                {
                    if (url[index] == '.')
                    {
                        dotCount++;
                    }
                    index++;
                }
                if (dotCount == 1 && !(char.ToLower(url[7]) == 'w' && char.ToLower(url[8]) == 'w' && char.ToLower(url[9]) == 'w'))
                {
                    url = url.Insert(7, "www.");
                }
            }
        }
        /// <summary>
        /// Reads the static "_HttpWebRequest" field of HttpWebRequest, calling the static
        /// "webRequest" method first if it is still null. It then sets the holder's
        /// "allowInvalidChain" instance field to false. Any reflection failure, such as a missing
        /// field, is swallowed, so the call never throws.
        /// </summary>
        public static void SetNonPublicFlag(bool value)
        {
            Type requestType;
            FieldInfo holderField;
            object holder;
            Type holderType;
            FieldInfo flagField;
            try
            {
                requestType = typeof(HttpWebRequest);
                holderField = requestType.GetField("_HttpWebRequest", BindingFlags.NonPublic | BindingFlags.Static);
                holder = holderField.GetValue(null);
                if (holder == null)
                {
                    requestType.GetMethod("webRequest", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                    holder = holderField.GetValue(null);
                }
                holderType = holder.GetType();
                flagField = holderType.GetField("allowInvalidChain", BindingFlags.NonPublic | BindingFlags.Instance);
                flagField.SetValue(holder, false);
            }
            catch (Exception)
            {
            }
        }
        public static void AddRangeFrom(HttpWebRequest webRequest, long fromPos)
        {
            AddRangeHeader(webRequest, fromPos, -1);
        }
        /// <summary>
        /// Writes "bytes=from-to", or the open-ended "bytes=from-" when toPos is below fromPos. For
        /// example, (0, 499) gives "bytes=0-499" and (100, 50) gives "bytes=100-". Range is a
        /// restricted header on HttpWebRequest, so it goes through the reflected method rather than
        /// Headers.Add. This also allows offsets above int.MaxValue.
        /// </summary>
        public static void AddRangeHeader(HttpWebRequest webRequest, long fromPos, long toPos)
        {
            if (null == webRequest)
            {
                throw new ArgumentNullException("webRequest");
            }
            if (fromPos < 0)
            {
                throw new ArgumentOutOfRangeException("fromPos", "Must be >= 0");
            }
            if (toPos < fromPos)//-1 is ok, as is anything greater than fromPos.
            {
                toPos = -1;
            }
            string headerName = "Range";
            string headerValue = string.Format("bytes={0}-{1}", fromPos, toPos == -1 ? "" : toPos.ToString());

            headerAddMethod.Invoke(webRequest.Headers, new object[] { headerName, headerValue });
        }
        /// <summary>
        /// Follows up to 15 redirects and returns the final response, or null after a create
        /// failure, exhausted retries or too many redirects; failures put a message in error. On
        /// return, request holds the last request created, so the caller can abort it later.
        /// </summary>
        public static WebResponse SendWebRequest(ref WebRequest request, string url, string referer, NetworkCredential credentials, WebProxy proxy, long rangeStart, long rangeEnd, int timeoutSeconds, int retries, int retryDelaySeconds, bool useCookies, CookieContainer cookies, ref string error, ref string message, string userAgent, byte[] postData)
        {
            int hashIndex;
            bool isHttp, isGet;
            HttpWebRequest httpRequest;
            IAsyncResult asyncResult;
            AsyncWebRequestState state;
            HttpWebResponse httpResponse;
            string location;
            Type requestType;
            byte redirectsLeft = 15;
            WebResponse response = null;

            // Any request left over from an earlier call is aborted before starting, with a zero
            // timeout and errors ignored.
            if (request != null)
            {
                try
                {
                    request.Timeout = 0;
                    request.Abort();
                }
                catch
                { }
            }

            while (redirectsLeft > 0)
            {
                // On each redirect or retry, the previous request is aborted and its response
                // closed so its connection is released before a new one is opened.
                if (response != null)
                {
                    if (request != null)
                    {
                        try
                        {
                            request.Abort();
                        }
                        catch
                        { }
                    }
                    try
                    {
                        response.Close();
                    }
                    catch
                    { }
                }
                try
                {
                    hashIndex = url.IndexOf('#');
                    if (hashIndex != -1)
                    {
                        url = url.Remove(hashIndex);
                    }
                    request = WebRequest.Create(url);
                }
                catch (Exception createError)
                {
                    error = createError.Message;
                    break;
                }
                isHttp = false;
                isGet = request.Method.ToUpper() == "GET";
                httpRequest = null;
                if (request is HttpWebRequest)
                {
                    isHttp = true;
                    httpRequest = (HttpWebRequest)request;
                    // Auto-redirect is off so the loop below can follow Location itself, applying
                    // the scheme check and the 15-hop limit.
                    httpRequest.AllowAutoRedirect = false;
                    httpRequest.AllowWriteStreamBuffering = true;
                    httpRequest.KeepAlive = true;
                    httpRequest.ProtocolVersion = new Version(1, 1);
                    httpRequest.UserAgent = userAgent == null ? "Mozilla/4.0" : userAgent;
                    if (useCookies)
                    {
                        httpRequest.CookieContainer = cookies;
                    }
                    httpRequest.Accept = "*/*";
                }
                // A range is applied only when both rangeStart and rangeEnd are nonzero; a
                // negative start is clamped to 0. Starts up to int.MaxValue use the built-in int
                // AddRange, and larger ones use the reflected open-ended header.
                if (rangeStart != 0 && rangeEnd != 0)
                {
                    if (rangeStart < 0)
                    {
                        rangeStart = 0;
                    }
                    if (httpRequest != null)
                    {
                        if (rangeStart > int.MaxValue)
                        {
                            AddRangeHeader(httpRequest, rangeStart, -1);
                        }
                        else
                        {
                            httpRequest.AddRange((int)rangeStart);
                        }
                    }
                    else if (rangeStart != 1 && (request is ResumableWebRequest || isGet))
                    {
                        requestType = request.GetType();
                        requestType.InvokeMember(MainWindow.LookupString(1983018462, 7), BindingFlags.SetProperty, null, request, new object[] { rangeStart });
                    }
                }
                if (referer != null)
                {
                    // A referer equal to "text/html" is treated as absent.
                    if (referer != "text/html")
                    {
                        if (httpRequest != null)
                        {
                            httpRequest.Referer = referer;
                        }
                    }
                }
                if (credentials != null)
                {
                    request.Credentials = credentials;
                }
                if (proxy != null)
                {
                    request.Proxy = proxy;
                }
                try
                {
                    // Supplying postData turns an HTTP request into a POST. The body is fully
                    // written and the stream closed before the response is requested.
                    if (isHttp && postData != null)
                    {
                        httpRequest.Method = "POST";
                        httpRequest.ContentType = NumericStringTable.ႰႤ(726614872, 2);
                        httpRequest.ContentLength = postData.Length;
                        using (Stream requestStream = httpRequest.GetRequestStream())
                        {
                            requestStream.Write(postData, 0, postData.Length);
                        }
                    }
                    // Uses the async path with a thread-pool timeout, except for non-HTTP requests
                    // on a runtime whose major version is 1. Those fall back to the synchronous
                    // GetResponse with request.Timeout.
                    if (isHttp || Environment.Version.Major != 1)
                    {
                        //On.NET 4.0/3.5, the GetResponse hangs for 100000 or more milliseconds, rarely.
                        asyncResult = request.BeginGetResponse(null, null);
                        state = new AsyncWebRequestState(request, asyncResult);
                        ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(HttpRequestHelper.OnWaitCompleted), state, timeoutSeconds * 1000, true);
                        // Blocks until OnWaitCompleted signals; an error it captured, including
                        // the timeout, is rethrown here so the catch below handles it like any
                        // other failure.
                        state.CompletedSignal.WaitOne();
                        response = state.Response;
                        if (state.Error != null)
                        {
                            throw state.Error;
                        }
                    }
                    else
                    {
                        request.Timeout = timeoutSeconds * 1000;
                        response = request.GetResponse();
                    }
                }
                catch (Exception requestError)
                {
                    WebException webException = requestError as WebException;
                    if (webException != null && webException.Response != null)
                    {
                        // An error response from a WebException is closed so its connection isn't
                        // held.
                        webException.Response.Close();
                    }
                    //Retry a few times before failing.
                    if (request != null)
                    {
                        // With retries = 2, the request is tried three times: the counter falls to
                        // 1 and then 0, each followed by a retry after the delay, and the third
                        // failure makes it -1, which stores the message. The continue doesn't
                        // count as a redirect.
                        retries--;
                        if (retries > -1)
                        {
                            if (retryDelaySeconds > 0)
                            {
                                Thread.Sleep(retryDelaySeconds * 1000);
                            }
                            continue;
                        }
                        else
                        {
                           error = requestError.Message;
                        }
                    }
                    break;
                }
                // Non-HTTP responses are returned as they are, with no cookie or redirect
                // handling.
                if (!isHttp)
                {
                    return response;
                }
                httpResponse = (HttpWebResponse)response;
                if (useCookies)
                {
                    try
                    {
                        cookies.Add(httpResponse.Cookies);
                    }
                    catch (Exception)
                    {
                    }
                }
                // Any status at or below 299 ends the loop, and so does a response without a
                // Location header.
                if ((int)httpResponse.StatusCode <= 299)
                {
                    return response;
                }
                location = httpResponse.Headers[HttpResponseHeader.Location];
                if (location == null)
                {
                    return response;
                }
                // A relative Location is resolved against the current URL with PathUtils. An
                // absolute one is followed only for http, https or ftp; any other target returns
                // the current response instead.
                if (!PathUtils.IsAbsoluteUrl(location))
                {
                    url = PathUtils.CombineUrlPaths(PathUtils.GetDirectoryPart(url), PathUtils.TrimBeforeChar(url, '/'), location);
                }
                else
                {
                    Uri target;
                    if (!Uri.TryCreate(location, UriKind.Absolute, out target) ||
                        (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
                        return response;
                    url = location;
                }

                redirectsLeft--;
            }
            return null;
        }
        /// <summary>
        /// Returns the first file name found in the header named by TextHelper.Ⴃ, or null. The
        /// header is split on ';' and each part is trimmed. A "filename=" part takes the rest
        /// unless that begins with '='. A part with the ConstantLookup.Ⴄ prefix takes everything
        /// after its first ten characters. If that text holds two adjacent apostrophes with at
        /// least one character after them, only the part after them is kept: "abc''x.bin" becomes
        /// "x.bin". Surrounding quotes and spaces are trimmed, so filename="a.pdf" gives a.pdf. A
        /// name that is empty after trimming returns null instead of trying later parts.
        /// </summary>
        public static string ExtractFileName(HttpWebResponse response)
        {
            string header;
            string[] parts;
            int index;
            string part, fileName;
            int quoteIndex;

            header = response.Headers[TextHelper.Ⴃ(1517142153, 8)];
            if (header == null)
            {
                return null;
            }
            parts = header.Split(new char[1] { ';' });
            if (parts == null)
            {
                return null;
            }
            for (index = 0; index < parts.Length; index++)
            {
                part = parts[index];
                if (part == null)
                {
                    continue;
                }
                part = part.Trim();
                fileName = null;
                if (part.StartsWith("filename="))
                {
                    if (part.Length > 9 && part[9] != '=')
                    {
                        fileName = part.Substring(9);
                    }
                }
                else if (part.StartsWith(ConstantLookup.Ⴄ(1376874560, 0)))
                {
                    fileName = part.Substring(10);
                    quoteIndex = fileName.IndexOf('\'');
                    if (quoteIndex != -1 && quoteIndex + 2 < fileName.Length && fileName[quoteIndex + 1] == '\'')
                    {
                        fileName = fileName.Substring(quoteIndex + 2);
                    }
                }
                if (fileName == null)
                {
                    continue;
                }
                fileName = fileName.Trim(new char[2] { '"', ' ' });
                if (fileName.Equals(""))
                {
                    return null;
                }
                return fileName;
            }
            return null;
        }
        /// <summary>
        /// Runs once on a thread pool thread, either when the response arrives or when the timeout
        /// elapses. On a timeout it aborts the request and stores an error whose message comes from
        /// StringMatcher.Ⴍ. Otherwise it ends the call, and any exception is caught into
        /// state.Error rather than thrown on the pool thread. It always sets CompletedSignal, so
        /// the thread waiting in SendWebRequest is released on every path.
        /// </summary>
        private static void OnWaitCompleted(object stateObject, bool timedOut)
        {
            AsyncWebRequestState state;
            WebRequest pendingRequest;

            state = (AsyncWebRequestState)stateObject;
            if (timedOut)
            {
                pendingRequest = state.Request;
                if (pendingRequest != null)
                {
                    pendingRequest.Abort();
                    state.Request = null;
                }
                state.Response = null;
                state.Error = new Exception(StringMatcher.Ⴍ(126110800, 0));
            }
            else
            {
                try
                {
                    state.Response = state.Request.EndGetResponse(state.AsyncResult);
                }
                catch (Exception responseError)
                {
                    state.Response = null;
                    state.Error = responseError;
                }
            }
            state.CompletedSignal.Set();
        }
    }
}
