/*
 * Builds and sends web requests for downloads, retrying failed attempts and following redirects by
 * hand. SendWithRetries is the main path: each pass of its loop creates a fresh request, sets it
 * up (headers, cookies, byte range, credentials, proxy, optional POST body), waits for the
 * response under a timeout through OnResponseCompleted, then returns the response or picks a
 * redirect target and loops. Failed attempts draw on a retry budget, while redirects draw on a
 * separate cap of 15. SetRange uses a non-public header method that the static constructor caches
 * once, and GetFileName pulls a file name out of a response header.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;

namespace App.FileChecklist
{
    public class RequestHelpers
    {
        /// <summary>
        /// Non-public instance method of WebHeaderCollection, looked up once per process; SetRange
        /// invokes it for every range header it writes, so a failed lookup leaves it null.
        /// </summary>
        private static MethodInfo addHeaderMethod;

        static RequestHelpers()
        {
            addHeaderMethod = typeof(WebHeaderCollection).GetMethod(KeyLookup.GetText(22389669, 8), BindingFlags.Instance | BindingFlags.NonPublic);
        }

        public static void NormalizeUrl(ref string url)
        {
            // URLs of 10 characters or fewer are left unchanged; this also keeps the url[7..9]
            // reads below in range.
            if (url.Length <= 10)
            {
                return;
            }
            int hostEnd = url.IndexOf('/', 7);
            if (hostEnd == -1)
            {
                // With no path the host runs to the end, so the last character is included in the
                // dot count.
                hostEnd = url.Length - 1;
            }
            int dots = 0;
            for (int i = 7; i <= hostEnd; i++)
            {
                if (url[i] == '.')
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
            url = url.Insert(7, KeyLookup.GetString(1428567728, 1));
        }

        /// <summary>
        /// Sets a private boolean flag inside an object held in a private static field of
        /// HttpWebRequest. If that field is still null, a non-public member is invoked first to
        /// populate it, and the field is read again. Every exception is swallowed, so the call
        /// silently does nothing when the members are missing.
        /// </summary>
        public static void EnableRestrictedHeaders(bool enable)
        {
            try
            {
                Type type = typeof(HttpWebRequest);
                FieldInfo field = type.GetField(ConstantStrings.GetString(601122311, 8), BindingFlags.Static | BindingFlags.NonPublic);
                object value = field.GetValue(type);
                if (value == null)
                {
                    ImageSizeHelper.Call(PropertyLookup.Find(type, PanelControl.GetString(1664701560, 0), BindingFlags.Static | BindingFlags.NonPublic, 99, 34), type, null, 979, 1005);
                    value = field.GetValue(type);
                }
                Type valueType = value.GetType();
                FieldInfo flagField = valueType.GetField(ReflectionHelper.GetString(489863900, 7), BindingFlags.Instance | BindingFlags.NonPublic);
                flagField.SetValue(value, (object)enable);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Open-ended range: passing -1 as the end leaves the range without an upper bound.
        /// </summary>
        public static void SetRangeFrom(HttpWebRequest request, long from)
        {
            SetRange(request, from, -1L);
        }

        /// <summary>
        /// Writes a byte-range header through the cached non-public method rather than AddRange, so
        /// offsets above int.MaxValue can be used.
        /// </summary>
        public static void SetRange(HttpWebRequest request, long from, long to)
        {
            if (request == null)
            {
                throw new ArgumentNullException(KeyLookup.GetString(1428567737, 1));
            }
            if (from < 0L)
            {
                throw new ArgumentOutOfRangeException(StreamUtil.GetString(1248644862, 2), KeyLookup.GetText(22389737, 7));
            }
            if (to < from)
            {
                // An end before the start is treated as open-ended rather than rejected.
                to = -1L;
            }
            string headerName = KeyLookup.GetString(1428567720, 3);
            string headerValue = string.Format(StreamUtil.GetString(1248644853, 1), (object)from, to == -1L ? LiteralPool.GetString(1837066150, 1) : to.ToString());
            MethodInfo method = addHeaderMethod;
            WebHeaderCollection headers = request.Headers;
            object[] arguments = new object[2];
            arguments[0] = headerName;
            arguments[1] = headerValue;
            method.Invoke(headers, arguments);
        }

        /// <summary>
        /// Returns the first response that is non-HTTP, has status 299 or lower, carries no
        /// redirect header, or points to an unsupported scheme; the caller must close it. Returns
        /// null when the request cannot be created, when retries run out (error then holds the
        /// message), or after 15 redirects. On the failure path, retries=2 allows three failed
        /// attempts: it drops to 1, then 0, then -1, and the method returns on the third.
        /// </summary>
        public static WebResponse SendWithRetries(ref WebRequest request, string url, string referer, NetworkCredential credentials, WebProxy proxy, long rangeStart, long rangeEnd, int timeoutSeconds, int retries, int retryDelaySeconds, bool useCookies, CookieContainer cookies, ref string error, ref string info, string userAgent, byte[] postData)
        {
            // Decremented only when a redirect is followed, so it limits redirect hops, not
            // failures.
            byte attemptsLeft = 15;
            WebResponse response = null;
            // Any request handed in by the caller is aborted before the first attempt; the loop
            // always creates its own.
            if (request != null)
            {
                try
                {
                    IndexFinder.Prepare(request, 0, 215, 228);
                    request.Abort();
                }
                catch
                { }
            }
            while (attemptsLeft > 0)
            {
                // A response left over from the previous pass is a redirect response; it is closed
                // together with its request before the next request is built.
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
                    // The fragment is stripped before the URL is passed to WebRequest.Create.
                    int hashIndex = url.IndexOf('#');
                    if (hashIndex != -1)
                    {
                        url = url.Substring(0, hashIndex);
                    }
                    request = WebRequest.Create(url);
                }
                catch (Exception ex)
                {
                    // Creation failures are not retried; the error is described and the method
                    // returns at once.
                    error = ErrorMessages.Describe(ex, 167, 241);
                    return null;
                }

                bool isHttp = false;
                bool isSpecialType = StringEquality.Matches(ValueReader.GetName(request.GetType(), 960, 974), LiteralPool.GetString(1837066111, 8), 740, 664);
                HttpWebRequest httpRequest = null;
                if (request is HttpWebRequest)
                {
                    isHttp = true;
                    httpRequest = (HttpWebRequest)request;
                    ConnectionSettings.Apply(httpRequest, false, 35, 7);
                    httpRequest.Pipelined = true;
                    ConnectionSettings.Apply(httpRequest, true, 969, 1004);
                    httpRequest.ProtocolVersion = new Version(1, 1);
                    ControlTextHelper.SetUserAgent(httpRequest, userAgent == null ? ButtonTooltips.GetString(862770062, 7) : userAgent, 976, 979);
                    if (useCookies)
                    {
                        httpRequest.CookieContainer = cookies;
                    }
                    RequestWriter.Apply(httpRequest, ReflectionHelper.GetString(489863869, 1), 504, 412);
                }

                // A range is applied only when both bounds are nonzero. Beyond that test, rangeEnd
                // plays no part, so the range is always open-ended.
                if (rangeStart != 0L && rangeEnd != 0L)
                {
                    if (rangeStart < 0L)
                    {
                        rangeStart = 0L;
                    }
                    if (httpRequest != null)
                    {
                        // AddRange here takes an int, so a start such as 3,000,000,000 (above
                        // 2,147,483,647) goes through SetRange instead.
                        if (rangeStart > 2147483647L)
                        {
                            SetRange(httpRequest, rangeStart, -1L);
                        }
                        else
                        {
                            httpRequest.AddRange((int)rangeStart);
                        }
                    }
                    else if (rangeStart != 1L && (request is ExtendedRequest || isSpecialType))
                    {
                        Type requestType = request.GetType();
                        object[] arguments = new object[1];
                        arguments[0] = rangeStart;
                        requestType.InvokeMember(LiteralPool.GetString(1837066052, 8), BindingFlags.SetProperty, null, request, arguments);
                    }
                }

                if (referer != null && !StringEquality.Matches(referer, LiteralPool.GetString(1837066147, 4), 194, 190) && httpRequest != null)
                {
                    httpRequest.Referer = referer;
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
                    if (isHttp && postData != null)
                    {
                        HeaderWriter.Apply(httpRequest, KeyLookup.GetText(22389713, 7), 392, 452);
                        HeaderWriter.Apply(httpRequest, ButtonTooltips.GetString(862770132, 8), 483, 430);
                        // ContentLength must be set before GetRequestStream; the stream is closed
                        // in the finally block so the body is complete even if Write throws.
                        httpRequest.ContentLength = postData.Length;
                        Stream requestStream = null;
                        try
                        {
                            requestStream = httpRequest.GetRequestStream();
                            requestStream.Write(postData, 0, postData.Length);
                        }
                        finally
                        {
                            if (requestStream != null)
                            {
                                requestStream.Close();
                            }
                        }
                    }

                    if (isHttp || ValueComparer.GetKind(ResourceLookup.GetCurrent(955, 919), 173, 242) != 1)
                    {
                        // The wait is registered on the pool with execute-once. Completed is
                        // signalled by OnResponseCompleted on success, on failure or on timeout,
                        // so WaitOne always returns. An error captured there is rethrown so the
                        // catch below handles timeouts like any other failure.
                        IAsyncResult asyncResult = request.BeginGetResponse(null, null);
                        WebRequestState state = new WebRequestState(request, asyncResult);
                        ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(OnResponseCompleted), state, timeoutSeconds * 1000, true);
                        state.Completed.WaitOne();
                        response = state.Response;
                        if (state.Error != null)
                        {
                            throw state.Error;
                        }
                    }
                    else
                    {
                        // The synchronous path relies on request.Timeout, given in milliseconds,
                        // instead of the registered wait.
                        request.Timeout = timeoutSeconds * 1000;
                        response = request.GetResponse();
                    }
                }
                catch (Exception ex)
                {
                    WebException webException = ex as WebException;
                    if (webException != null && webException.Response != null)
                    {
                        // An error response is closed so its connection is released before the
                        // next attempt.
                        webException.Response.Close();
                    }
                    if (request == null)
                    {
                        return null;
                    }
                    // The retry budget is shared across redirects, so failures after a redirect
                    // draw on the same count.
                    retries--;
                    if (retries <= -1)
                    {
                        error = ex.Message;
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
                        // Cookies from every HTTP response, including redirects, are merged into
                        // the shared container; merge errors are ignored.
                        cookies.Add(httpResponse.Cookies);
                    }
                    catch (Exception)
                    { }
                }
                // Any status of 299 or below is returned as final, including 1xx codes.
                if ((int)httpResponse.StatusCode <= 299)
                {
                    return response;
                }
                string location = response.Headers[ButtonTooltips.GetString(862770144, 0)];
                if (location == null)
                {
                    return response;
                }
                if (PathHelper.IsRooted(location))
                {
                    Uri target;
                    // An absolute target is followed only for http, https or ftp; for any other
                    // scheme the redirect response itself is returned.
                    if (!Uri.TryCreate(location, UriKind.Absolute, out target) ||
                        (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
                        return response;
                    url = location;
                }
                else
                {
                    // A relative target is resolved against the current URL's directory and its
                    // last '/'-separated segment.
                    url = PathHelper.CombineUrl(PathHelper.GetDirectory(url), PathHelper.ParseTitleRaw(url, '/'), location);
                }
                attemptsLeft--;
            }
            return null;
        }

        /// <summary>
        /// Splits the header on ';' and returns the value from the first part that matches either
        /// of two parameter prefixes; parts that match neither are skipped.
        /// </summary>
        public static string GetFileName(HttpWebResponse response)
        {
            string header = response.Headers[ConstantText.GetString(436038325, 6)];
            if (header == null)
            {
                return null;
            }
            string[] parts = header.Split(new char[] { ';' });
            if (parts == null)
            {
                return null;
            }
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (part == null)
                {
                    continue;
                }
                part = StringCleaner.Clean(part, 659, 667);
                string value = null;
                if (StringEquality.Matches(part, LiteralPool.GetString(1837066072, 4), 751, 658))
                {
                    // For the first prefix, the value starts at index 9 unless index 9 is '='.
                    if (part.Length > 9 && part[9] != '=')
                    {
                        value = part.Substring(9);
                    }
                }
                else if (StringEquality.Matches(part, StreamUtil.GetString(1248644838, 2), 193, 188))
                {
                    // For the second prefix, the value starts at index 10, and anything up to a
                    // doubled single quote is dropped. For example, "utf-8''report.pdf" has a
                    // quote at 5 and 6, so the value becomes "report.pdf".
                    value = part.Substring(10);
                    int quoteIndex = value.IndexOf('\'');
                    if (quoteIndex != -1 && quoteIndex + 2 < value.Length && value[quoteIndex + 1] == '\'')
                    {
                        value = value.Substring(quoteIndex + 2);
                    }
                }
                if (value == null)
                {
                    continue;
                }
                value = value.Trim(new char[] { '"', ' ' });
                // A value equal to the pooled literal counts as no name, and null is returned
                // instead of checking later parts.
                if (value == null || value.Equals(LiteralPool.GetString(1837066146, 5)))
                {
                    return null;
                }
                return value;
            }
            return null;
        }

        /// <summary>
        /// Runs on a pool thread once the response arrives or the wait times out. On timeout the
        /// request is aborted and a synthetic error is stored; otherwise EndGetResponse fills
        /// either Response or Error.
        /// </summary>
        private static void OnResponseCompleted(object stateObject, bool timedOut)
        {
            WebRequestState state = (WebRequestState)stateObject;
            if (timedOut)
            {
                WebRequest request = state.Request;
                if (request != null)
                {
                    request.Abort();
                    state.Request = null;
                }
                state.Response = null;
                state.Error = new Exception(KeyLookup.GetText(22389727, 0));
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
            // Must run on every path, since SendWithRetries blocks on Completed until it is set.
            state.Completed.Set();
        }
    }
}
