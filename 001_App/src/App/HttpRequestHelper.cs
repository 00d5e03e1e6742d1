/*
 * Sends web requests with a timeout, retries and hand-followed redirects, and adds the small
 * helpers such transfers need. SendWithRetry builds a fresh request on each pass, sets ranges,
 * method, credentials, proxy and body, then waits for the response. HandleResponseWait ends that
 * wait on a thread-pool thread and hands back the response or error through an
 * AsyncWebRequestState. AddRangeHeader and SetRangeFrom write a Range header through the method
 * that the static constructor finds by reflection. NormalizeHost, SetInternalFlag and
 * ExtractFileName stand alone, for URL hosts, a process-wide parsing flag and the
 * Content-Disposition file name.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace App
{
    public class HttpRequestHelper
    {
        /// <summary>
        /// Non-public WebHeaderCollection instance method, found once by the static constructor and
        /// called by AddRangeHeader with a header name and value. Going through it avoids the
        /// public Add, which rejects Range on an HttpWebRequest's headers.
        /// </summary>
        private static MethodInfo addHeaderMethod;

        static HttpRequestHelper()
        {
            addHeaderMethod = typeof(WebHeaderCollection).GetMethod(NativeWindow.ႭႠ(733935237, 3), BindingFlags.Instance | BindingFlags.NonPublic);
        }

        public static void NormalizeHost(ref string url)
        {
            // URLs of ten characters or fewer are returned unchanged, which also keeps the reads
            // at indexes 7 to 9 in range.
            if (url.Length <= 10)
            {
                return;
            }
            int end = url.IndexOf('/', 7);
            if (end == -1)
            {
                // With no path, the scan runs to the last character.
                end = url.Length - 1;
            }
            int dots = 0;
            for (int index = 7; index <= end; index++)
            {
                if (url[index] == '.')
                {
                    dots++;
                }
            }
            if (dots != 1)
            {
                return;
            }
            if (char.ToLower(url[7]) == 'w' && char.ToLower(url[8]) == 'w' && char.ToLower(url[9]) == 'w')
            {
                return;
            }
            url = url.Insert(7, "www.");
        }

        /// <summary>
        /// Sets the non-public m_unsafe_header_parsing field on the object held in HttpWebRequest's
        /// static _HttpWebRequestType field. That object is shared by the whole process, so the
        /// setting affects every later request, not just one. If a member is missing on the running
        /// framework, the exception is swallowed and nothing changes.
        /// </summary>
        public static void SetInternalFlag(bool value)
        {
            try
            {
                Type requestType = typeof(HttpWebRequest);
                FieldInfo instanceField = requestType.GetField("_HttpWebRequestType", BindingFlags.Static | BindingFlags.NonPublic);
                object instance = instanceField.GetValue(requestType);
                // The shared object may not exist yet; a static non-public method is invoked to
                // create it, and then the field is read again.
                if (instance == null)
                {
                    requestType.GetMethod(ValueReader.Ⴜ(1583522182, 1), BindingFlags.Static | BindingFlags.NonPublic).Invoke(requestType, null);
                    instance = instanceField.GetValue(requestType);
                }
                Type instanceType = instance.GetType();
                FieldInfo flagField = instanceType.GetField("m_unsafe_header_parsing", BindingFlags.Instance | BindingFlags.NonPublic);
                flagField.SetValue(instance, value);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Open-ended range: -1 as the end gives "bytes=N-".
        /// </summary>
        public static void SetRangeFrom(HttpWebRequest request, long rangeFrom)
        {
            AddRangeHeader(request, rangeFrom, -1);
        }

        /// <summary>
        /// Writes "bytes=from-to", or "bytes=from-" when rangeTo is below rangeFrom. Example: 500
        /// and 999 give "bytes=500-999"; 500 and -1 give "bytes=500-". It takes a long start,
        /// unlike AddRange(int).
        /// </summary>
        public static void AddRangeHeader(HttpWebRequest request, long rangeFrom, long rangeTo)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            if (rangeFrom < 0)
            {
                throw new ArgumentOutOfRangeException("rangeFrom", "Requested range cannot start prior to first byte at index 0.");
            }
            if (rangeTo < rangeFrom)
            {
                rangeTo = -1;
            }
            string name = "Range";
            string value = string.Format("bytes={0}-{1}", rangeFrom, rangeTo == -1 ? "" : rangeTo.ToString());
            addHeaderMethod.Invoke(request.Headers, new object[2] { name, value });
        }

        /// <summary>
        /// Returns a response with status 299 or lower, a 3xx without a usable redirect target, a
        /// 4xx/5xx, or any non-HTTP response. It returns null with errorMessage set when URL
        /// creation fails or retries run out. The ref request always holds the last request
        /// created, so the caller can abort it. A retries value of 0 means one try only. The info
        /// parameter is never read.
        /// </summary>
        public static WebResponse SendWithRetry(ref WebRequest request, string url, string method, NetworkCredential credential, WebProxy proxy, long rangeFrom, long rangeTo, int timeoutSeconds, int retries, int retryDelaySeconds, bool useCookies, CookieContainer cookies, ref string errorMessage, ref string info, string userAgent, byte[] body)
        {
            // Counts redirects only, not failures. After 15 redirects the loop ends and null is
            // returned with errorMessage left unchanged.
            byte attempts = 15;
            WebResponse response = null;

            // Aborts the request left over from the caller's previous call before a new one is
            // built.
            if (request != null)
            {
                try
                {
                    request.Timeout = 0;
                    request.Abort();
                }
                catch
                {
                }
            }

            while (attempts > 0)
            {
                // The response from the previous pass was a redirect; it is closed, and its
                // request aborted, so the connection is freed before following the new URL.
                if (response != null)
                {
                    if (request != null)
                    {
                        try
                        {
                            request.Abort();
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        response.Close();
                    }
                    catch
                    {
                    }
                }
                try
                {
                    // Drops the fragment, which is never sent to a server.
                    int hashIndex = url.IndexOf('#');
                    if (hashIndex != -1)
                    {
                        url = url.Substring(0, hashIndex);
                    }
                    request = WebRequest.Create(url);
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                    return null;
                }

                bool isHttp = false;
                bool isNamedType = ႨႣ.ႥႥ(request.GetType(), 557, 630) == StringTable.Ⴄ(537782803, 7);
                HttpWebRequest httpRequest = null;
                if (request is HttpWebRequest)
                {
                    isHttp = true;
                    httpRequest = (HttpWebRequest)request;
                    // Redirects are turned off so that the loop below can count them and check the
                    // target's scheme itself.
                    httpRequest.AllowAutoRedirect = false;
                    httpRequest.KeepAlive = true;
                    ႤႣ.Ⴈ(httpRequest, true, 583, 587);
                    httpRequest.ProtocolVersion = new Version(1, 1);
                    httpRequest.UserAgent = userAgent == null ? "Mozilla" : userAgent;
                    if (useCookies)
                    {
                        httpRequest.CookieContainer = cookies;
                    }
                    httpRequest.Accept = FileUtil.ႤႤ(534150537, 4);
                }

                // Zero for either bound means no range is requested. A negative start is raised to
                // 0.
                if (rangeFrom != 0 && rangeTo != 0)
                {
                    if (rangeFrom < 0)
                    {
                        rangeFrom = 0;
                    }
                    if (httpRequest != null)
                    {
                        // HttpWebRequest.AddRange takes an int here, so starts past int.MaxValue
                        // go through AddRangeHeader instead.
                        if (rangeFrom > int.MaxValue)
                        {
                            AddRangeHeader(httpRequest, rangeFrom, -1);
                        }
                        else
                        {
                            httpRequest.AddRange((int)rangeFrom);
                        }
                    }
                    else if (rangeFrom != 1)
                    {
                        // Non-HTTP requests get a range only when the start is not 1 and the type
                        // check or isNamedType holds. The range is then set through a member named
                        // "AddRange", found by reflection.
                        if (request is ႷႳ || isNamedType)
                        {
                            Type requestType = request.GetType();
                            requestType.InvokeMember("AddRange", BindingFlags.SetProperty, null, request, new object[1] { rangeFrom });
                        }
                    }
                }

                // Only a method other than lowercase "get" is applied; otherwise the request keeps
                // its default GET.
                if (method != null && method != "get" && httpRequest != null)
                {
                    httpRequest.Method = method;
                }
                if (credential != null)
                {
                    request.Credentials = credential;
                }
                if (proxy != null)
                {
                    request.Proxy = proxy;
                }

                try
                {
                    // The body is written in full, with ContentLength set to its byte count,
                    // before the response is requested.
                    if (isHttp && body != null)
                    {
                        ႤႣ.Ⴜ(httpRequest, NativeWindow.ႭႠ(733935293, 2), 663, 711);
                        StringDecoder.Ⴀ(httpRequest, NameLookup.Ⴍ(1946979675, 5), 114, 6);
                        httpRequest.ContentLength = body.Length;

                        using (Stream requestStream = httpRequest.GetRequestStream())
                        {
                            requestStream.Write(body, 0, body.Length);
                        }
                    }
                    // The asynchronous path is used for HTTP requests and for any request on
                    // runtime versions other than 1.x. The thread-pool wait fires
                    // HandleResponseWait once, after a response or after timeoutSeconds. This
                    // thread blocks on DoneEvent until that callback has stored Response or Error.
                    if (isHttp || Environment.Version.Major != 1)
                    {
                        IAsyncResult asyncResult = request.BeginGetResponse(null, null);
                        AsyncWebRequestState state = new AsyncWebRequestState(request, asyncResult);
                        ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(HandleResponseWait), state, timeoutSeconds * 1000, true);

                        state.DoneEvent.WaitOne();
                        response = state.Response;
                        if (state.Error != null)
                        {
                            throw state.Error;
                        }
                    }
                    else
                    {
                        // On a 1.x runtime, non-HTTP requests fall back to a blocking call with
                        // the request's own timeout.
                        request.Timeout = timeoutSeconds * 1000;
                        response = request.GetResponse();
                    }
                }
                catch (Exception ex)
                {
                    WebException webException = ex as WebException;
                    // An error response is closed so its connection is not held across retries.
                    if (webException != null && webException.Response != null)
                    {
                        try
                        {
                            webException.Response.Close();
                        }
                        catch
                        {
                        }
                    }
                    if (request == null)
                    {
                        return null;
                    }
                    // Failures use up retries, not attempts. With retries 2, the third failure
                    // brings it to -1 and ends the loop.
                    retries--;
                    if (retries <= -1)
                    {
                        errorMessage = ex.Message;
                        return null;
                    }
                    if (retryDelaySeconds > 0)
                    {
                        Thread.Sleep(retryDelaySeconds * 1000);
                    }
                    continue;
                }

                if (!isHttp)
                {
                    return response;
                }
                HttpWebResponse httpResponse = (HttpWebResponse)response;
                if (useCookies)
                {
                    try
                    {
                        // Cookie merge failures are ignored, so a bad cookie does not fail the
                        // download.
                        cookies.Add(httpResponse.Cookies);
                    }
                    catch (Exception)
                    {
                    }
                }
                if ((int)httpResponse.StatusCode <= 299)
                {
                    return response;
                }
                // Statuses above 299 are treated as redirects only when this header is present;
                // otherwise the response goes back to the caller as is.
                string location = response.Headers[NameLookup.Ⴍ(1946979698, 8)];
                if (location == null)
                {
                    return response;
                }
                if (PathUtil.IsAbsoluteUri(location))
                {
                    Uri target;
                    // Absolute targets are followed only for http, https and ftp. Any other target
                    // returns the redirect response itself.
                    if (!Uri.TryCreate(location, UriKind.Absolute, out target) ||
                        (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
                        return response;
                    url = location;
                }
                else
                {
                    // A relative target is resolved against the current URL's path.
                    url = PathUtil.CombinePaths(PathUtil.GetDirectory(url), PathUtil.ExtractSegment(url, '/'), location);
                }
                attempts--;
            }
            return null;
        }

        /// <summary>
        /// Reads the name from Content-Disposition. The first part starting with "filename=" or
        /// "filename*=" decides the result, so an earlier "filename=" wins over a later
        /// "filename*=". The result keeps only the text after the last '/', '\' or ':'. Example:
        /// `attachment; filename="C:\dir\a.txt"` gives "a.txt". Returns null when there is no
        /// header, no usable part, or the name is empty, "." or "..".
        /// </summary>
        public static string ExtractFileName(HttpWebResponse response)
        {
            string header = response.Headers["Content-Disposition"];
            if (header == null)
            {
                return null;
            }
            string[] parts = header.Split(';');
            if (parts == null)
            {
                return null;
            }
            for (int index = 0; index < parts.Length; index++)
            {
                string part = parts[index];
                if (part == null)
                {
                    continue;
                }
                part = part.Trim();
                string fileName = null;
                if (part.StartsWith("filename="))
                {
                    if (part.Length <= 9)
                    {
                        continue;
                    }
                    // A part such as "filename==x" is skipped and the search goes on.
                    if (part[9] == '=')
                    {
                        continue;
                    }
                    fileName = part.Substring(9);
                }
                else if (part.StartsWith("filename*="))
                {
                    fileName = part.Substring(10);

                    // Drops a "charset'language'" prefix, for example "UTF-8''a%20b.txt" becomes
                    // "a%20b.txt". The percent escapes are not decoded.
                    int quoteIndex = fileName.IndexOf('\'');
                    if (quoteIndex != -1 && quoteIndex + 2 < fileName.Length && fileName[quoteIndex + 1] == '\'')
                    {
                        fileName = fileName.Substring(quoteIndex + 2);
                    }
                }

                if (fileName != null)
                {
                    fileName = fileName.Trim('\"', ' ');
                    int separatorIndex = fileName.LastIndexOfAny(new char[] { '/', '\\', ':' });
                    if (separatorIndex != -1)
                    {
                        fileName = fileName.Substring(separatorIndex + 1).Trim();
                    }
                    if (fileName == "." || fileName == "..")
                    {
                        fileName = "";
                    }
                    if (fileName != null)
                    {
                        if (fileName != "")
                        {
                            return fileName;
                        }
                    }
                    // The deciding part gave an empty or dot-only name, so the later parts are not
                    // examined.
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs on a thread-pool thread, once per request, either when the response is ready or
        /// when the timeout passes. On timeout it aborts the request and stores a timeout error.
        /// Otherwise it completes the call and stores the response or the exception. Both ways it
        /// sets DoneEvent, which SendWithRetry is blocked on.
        /// </summary>
        private static void HandleResponseWait(object stateObject, bool timedOut)
        {
            AsyncWebRequestState state = (AsyncWebRequestState)stateObject;
            if (timedOut)
            {
                WebRequest request = state.Request;
                if (request != null)
                {
                    request.Abort();
                    state.Request = null;
                }
                state.Response = null;
                state.Error = new Exception("وقت اتصال به پایان رسید");
            }
            else
            {
                try
                {
                    state.Response = state.Request.EndGetResponse(state.AsyncResult);
                }
                catch (Exception ex)
                {
                    state.Response = null;
                    state.Error = ex;
                }
            }
            // Signalled on every path, so SendWithRetry's wait always returns.
            state.DoneEvent.Set();
        }
    }
}
