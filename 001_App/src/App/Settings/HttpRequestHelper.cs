/*
 * Builds and sends web requests with retries, byte ranges, cookies, posted data and redirect
 * following, and reads a file name from a response header. SendRequest is the core: each attempt
 * or redirect creates a fresh request, sets ranges through AddRange or SetRange, and waits for the
 * response through a thread-pool wait that OnResponseReady completes. SetRange writes its header
 * through a reflected method cached in a static field. NormalizeUrl, SetUnsafeHeaderParsing and
 * ExtractFileName are standalone helpers that share no state with the request path.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;

namespace App.Settings
{
    public class HttpRequestHelper
    {
        /// <summary>
        /// Resolved once when the type is initialized, from a non-public instance method of
        /// WebHeaderCollection. SetRange invokes it with a header name and value instead of going
        /// through the public header API.
        /// </summary>
        private static MethodInfo addHeaderMethod =
        typeof(WebHeaderCollection).GetMethod(
        SettingsPanel.DecodeString(459483862, 6),
        BindingFlags.NonPublic | BindingFlags.Instance);

        // prefixes a host that has a single dot and no "www" start
        public static void NormalizeUrl(ref string url)
        {
            if (url.Length > 10)
            {
                int hostEnd = url.IndexOf('/', 7);
                if (hostEnd == -1)
                {
                    // With no path slash the host runs to the end, so the inclusive loop below
                    // scans through the last character.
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
                if (dots == 1)
                {
                    if (char.ToLower(url[7]) == 'w'
                        && char.ToLower(url[8]) == 'w'
                        && char.ToLower(url[9]) == 'w')
                    {
                        return;
                    }
                    url = url.Insert(7, EditorForm.GetText(1575953437, 5));
                }
            }
        }

        /// <summary>
        /// Works entirely through reflection: it reads a static non-public field of HttpWebRequest
        /// and, if that is null, runs a static non-public method to populate it. It then sets an
        /// instance non-public field on the resulting object to the flag. Any failure along the way
        /// is swallowed, so the call never throws.
        /// </summary>
        public static void SetUnsafeHeaderParsing(bool enabled)
        {
            try
            {
                System.Type requestType = typeof(System.Net.HttpWebRequest);

                System.Reflection.FieldInfo configField =
                requestType.GetField(
                CategoryController.DecodeString(1952354748, 7),
                (System.Reflection.BindingFlags.Static |
                System.Reflection.BindingFlags.NonPublic));

                object config = configField.GetValue(requestType);
                if (config == null)
                {
                    requestType.GetMethod(
                    IconHelper.DecodeStringB(604083164, 3),
                    (System.Reflection.BindingFlags.Static |
                    System.Reflection.BindingFlags.NonPublic)).Invoke(requestType, null);

                    // try it again
                    config = configField.GetValue(requestType);
                }
                System.Type configType = config.GetType();

                System.Reflection.FieldInfo flagField =
                configType.GetField(
                IconHelper.DecodeStringA(523396100, 7),
                (System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic));

                flagField.SetValue(config, enabled);
            }
            catch
            {
            }
        }

        public static void SetRangeFrom(System.Net.HttpWebRequest request, long from)
        {
            // A negative end means the range is open, running to the end of the resource.
            SetRange(request, from, -1L);
        }

        public static void SetRange(System.Net.HttpWebRequest request, long from, long to)
        {
            if (request == null)
                throw new ArgumentNullException(EditorForm.GetText(1575953431, 0));

            if (from < 0)
                throw new ArgumentOutOfRangeException(MessageDialog.DecryptString(299653720, 7), SettingsPanel.DecodeString(459483669, 6));

            // An end before the start collapses to an open range. Example: from 10 and to 5 give
            // to -1, so the second format argument becomes the fixed decoded text rather than a
            // number.
            if ((to < from))
                to = -1L;

            string headerName =
            EditorForm.GetText(1575953408, 2);

            string headerValue =
            string.Format(MessageDialog.DecryptString(299653700, 3), from,
            (to == -1L ? MessageDialog.DecryptString(299653651, 4) : to.ToString()));

            // The header is added through the cached reflected method on the request's own header
            // collection.
            addHeaderMethod.Invoke(request.Headers, new object[2] { headerName, headerValue });
        }

        // sends the request with retries, ranges, proxy, cookies and posted data, following redirects
        public static WebResponse SendRequest(
        ref WebRequest request, string url, string referer, NetworkCredential credentials,
        WebProxy proxy, long rangeStart, long rangeEnd, int timeout, int retries, int retryDelay,
        bool useCookies, System.Net.CookieContainer cookies,
        ref string errorMessage, ref string responseText, string userAgent, byte[] postData)
        {
            // At most 15 passes are made, and only a followed redirect uses one up. Retries go
            // through continue without decrementing, so only the retry counter ends them.
            byte redirectsLeft = 15;
            WebResponse response = null;

            if (request != null)
            {
                try
                {
                    // The request passed in by ref is aborted first. After the call, the ref
                    // parameter holds the last request created here, so the caller can reach it.
                    request.Timeout = 0;
                    request.Abort();
                }
                catch
                {
                }
            }

            while (redirectsLeft > 0)
            {
                // On a redirect pass, the previous request and response are released before a new
                // one is created. Errors from doing so are ignored.
                if (response != null)
                {
                    if (request != null)
                    {
                        try
                        {
                            request.Abort();
                        }
                        catch { }
                    }

                    try
                    {
                        response.Close();
                    }
                    catch { }
                }

                try
                {
                    int hashIndex = url.IndexOf('#');
                    if (hashIndex != -1)
                    {
                        // The fragment is dropped before the URL is given to WebRequest.Create.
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
                // The runtime type name is compared with a fixed decoded string, alongside the
                // FtpRequest type test further down.
                bool isFtpType = request.GetType().Name == MenuController.GetPooledString(1057607862, 2);
                HttpWebRequest httpRequest = null;

                if (request is HttpWebRequest)
                {
                    isHttp = true;
                    httpRequest = (HttpWebRequest)request;
                    // Automatic redirects are off, so a Location header is handled by the loop
                    // below, which can resolve it and count it.
                    httpRequest.AllowAutoRedirect = false;
                    httpRequest.Pipelined = true;
                    httpRequest.KeepAlive = true;
                    httpRequest.ProtocolVersion = new Version(1, 1);
                    httpRequest.UserAgent = userAgent == null ? FlatStyler.DecodeString(1343917842, 3) : userAgent;
                    if (useCookies)
                    {
                        httpRequest.CookieContainer = cookies;
                    }
                    httpRequest.Accept = IconHelper.DecodeStringA(523396323, 7);
                }

                // A range is applied only when both bounds are nonzero. rangeEnd is only tested
                // here and does not limit the range. Negative starts are clamped to zero.
                if (rangeStart != 0 && rangeEnd != 0)
                {
                    if (rangeStart < 0)
                    {
                        rangeStart = 0;
                    }
                    if (httpRequest != null)
                    {
                        // AddRange takes an int here. Example: a start of 3,000,000,000 exceeds
                        // 2,147,483,647, so it goes through SetRange as an open range instead.
                        if (rangeStart > int.MaxValue)
                        {
                            SetRange(httpRequest, rangeStart, -1L);
                        }
                        else
                        {
                            httpRequest.AddRange((int)rangeStart);
                        }
                    }
                    else if (rangeStart != 1 && (request is FtpRequest || isFtpType))
                    {
                        // For the FTP-type path, a start of exactly 1 is skipped. Otherwise the
                        // start offset is written to a property, named by a decoded string,
                        // through reflection.
                        request.GetType().InvokeMember(
                        MenuController.GetPooledString(1057607848, 1),
                        BindingFlags.SetProperty, null, request,
                        new object[] { rangeStart });
                    }
                }

                // The referer is skipped when null, when it equals a fixed decoded value, or when
                // the request is not HTTP.
                if (referer != null
                    && referer != MessageDialog.DecryptString(299653654, 1)
                    && httpRequest != null)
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
                        httpRequest.Method = SettingsPanel.DecodeString(459483693, 6);
                        httpRequest.ContentType = FlatStyler.DecodeString(1343917893, 1);
                        // ContentLength is set before the request stream is opened, and the stream
                        // is closed even if the write fails.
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

                    // Only non-HTTP requests on a version 1 runtime use the blocking call with the
                    // request's own Timeout. Every other case uses the asynchronous path below.
                    if (!isHttp && Environment.Version.Major == 1)
                    {
                        request.Timeout = timeout * 1000;
                        response = request.GetResponse();
                    }
                    else
                    {
                        // The registered wait runs OnResponseReady once, either when the response
                        // arrives or after timeout seconds. This thread blocks on CompletedSignal
                        // and then reads what the callback stored in the shared state.
                        IAsyncResult asyncResult = request.BeginGetResponse(null, null);
                        AsyncWebRequestState state = new AsyncWebRequestState(request, asyncResult);
                        ThreadPool.RegisterWaitForSingleObject(
                        asyncResult.AsyncWaitHandle,
                        new WaitOrTimerCallback(OnResponseReady),
                        state, timeout * 1000, true);

                        state.CompletedSignal.WaitOne();
                        response = state.Response;
                        if (state.Error != null)
                        {
                            // Exceptions captured on the callback thread, timeouts included, are
                            // rethrown here so the retry handling below treats them the same way.
                            throw state.Error;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebException webException = ex as WebException;
                    if (webException != null && webException.Response != null)
                    {
                        webException.Response.Close();
                    }
                    if (request == null)
                    {
                        return null;
                    }
                    // retries counts extra attempts after the first. Example: retries 2 allows
                    // three attempts, and retries 0 fails on the first error. retryDelay is given
                    // in seconds.
                    retries--;
                    if (retries <= -1)
                    {
                        errorMessage = ex.Message;
                        return null;
                    }
                    if (retryDelay > 0)
                    {
                        Thread.Sleep(retryDelay * 1000);
                    }
                    continue;
                }

                // Non-HTTP responses are returned with no status or redirect handling.
                if (!isHttp)
                {
                    return response;
                }

                HttpWebResponse httpResponse = (HttpWebResponse)response;
                if (useCookies)
                {
                    try
                    {
                        // Cookies from every HTTP response, redirects included, are merged into
                        // the shared container. Failures are ignored.
                        cookies.Add(httpResponse.Cookies);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Any status of 299 or below, 1xx included, counts as final.
                if ((int)httpResponse.StatusCode <= 299)
                {
                    return response;
                }

                // Responses of 300 or above that lack this header are returned to the caller as
                // they are.
                string location = response.Headers[FlatStyler.DecodeString(1343918010, 2)];
                if (location == null)
                {
                    return response;
                }

                // Absolute targets are followed only for http, https and ftp. Any other scheme, or
                // an unparsable target, returns the current response.
                if (PathHelper.HasUrlScheme(location))
                {
                    Uri target;
                    if (!Uri.TryCreate(location, UriKind.Absolute, out target) ||
                        (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
                        return response;
                    url = location;
                }
                else
                {
                    // Relative targets are resolved against the parent directory of the current
                    // URL with the help of PathHelper.
                    url = PathHelper.ResolveRelativeUrl(PathHelper.GetParentDirectory(url), PathHelper.SanitizePathSegment(url, '/'), location);
                }
                redirectsLeft--;
            }
            // Reached once all 15 redirect passes are spent. errorMessage is not set on this path.
            return null;
        }

        // reads the file name from a response header
        public static string ExtractFileName(System.Net.HttpWebResponse response)
        {
            string header = response.Headers[AboutForm.DecodeString(2059391326, 0)];
            if (header != null)
            {
                // Only the first part that yields a value is used. Its result, null or a name, is
                // returned at once, so later parts are not examined.
                String[] parts = header.Split(new char[] { ';' });
                if (parts != null)
                {
                    for (int i = 0; i < parts.Length; i++)
                    {
                        String part = parts[i];
                        if (part == null)
                        {
                            continue;
                        }

                        part = part.Trim();
                        string value = null;
                        if (part.StartsWith(MenuController.GetPooledString(1057607901, 4)))
                        {
                            if (part.Length > 9)
                            {
                                // The text after the first nine characters becomes the value,
                                // unless the tenth character is '='.
                                if (part[9] != '=')
                                {
                                    value = part.Substring(9);
                                }
                            }
                        }
                        else if (part.StartsWith(MessageDialog.DecryptString(299653751, 0)))
                        {
                            value = part.Substring(10);

                            // If two single quotes follow each other with text after them, only
                            // that trailing text is kept. Example: "utf-8''a.txt" has its first
                            // quote at 5, 7 is less than 12, and index 6 is a quote, so it becomes
                            // "a.txt".
                            int quoteIndex = value.IndexOf('\'');
                            if (quoteIndex != -1)
                            {
                                if (quoteIndex + 2 < value.Length)
                                {
                                    if (value[quoteIndex + 1] == '\'')
                                    {
                                        value = value.Substring(quoteIndex + 2);
                                    }
                                }
                            }
                        }

                        if (value == null)
                        {
                            continue;
                        }

                        value = value.Trim(new char[] { '"', ' ' });
                        // The value is reduced to its last path component. An empty or dot-only
                        // result ends the search with null.
                        value = GetFileNamePart(value);
                        if (value == null)
                        {
                            return null;
                        }
                        // A name equal to this fixed decoded value is rejected as null.
                        if (!value.Equals(MessageDialog.DecryptString(299653650, 5)))
                        {
                            return value;
                        }
                        return null;
                    }
                }
            }
            return null;
        }

        // keeps only the last path component of a header file name
        private static string GetFileNamePart(string value)
        {
            // Example: "C:\dir\a.txt" splits at the last backslash into "a.txt". Names such as
            // ".." or an empty string return null.
            int separator = value.LastIndexOfAny(new char[] { '/', '\\', ':' });
            if (separator != -1)
            {
                value = value.Substring(separator + 1);
            }
            value = value.Trim();
            if (value.Length == 0 || value.Trim('.').Length == 0)
            {
                return null;
            }
            return value;
        }

        // completes the pending request or aborts it when the wait timed out
        private static void OnResponseReady(object stateObject, bool timedOut)
        {
            // Runs on a thread-pool thread and shares the state object with the SendRequest thread
            // that is waiting on CompletedSignal.
            AsyncWebRequestState state = (AsyncWebRequestState)stateObject;
            if (timedOut != true)
            {
                try
                {
                    // On success the response is stored. Any exception is captured into
                    // state.Error so the waiting thread can rethrow it.
                    state.Response = state.Request.EndGetResponse(state.AsyncResult);
                }
                catch (System.Exception ex)
                {
                    state.Response = null;
                    state.Error = ex;
                }
            }
            else
            {
                if (state.Request != null)
                {
                    // On timeout the request is aborted and dropped from the state, and a new
                    // exception with a decoded message marks the failure.
                    state.Request.Abort();
                    state.Request = null;
                }
                state.Response = null;
                state.Error = new System.Exception(SettingsPanel.DecodeString(459483682, 0));
            }
            // Set on both branches, so the waiting WaitOne in SendRequest is released whether the
            // request finished or timed out.
            state.CompletedSignal.Set();
        }
    }
}
