using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;

namespace App.Styling
{
    public class HttpHelpers
    {
        private static MethodInfo headerSetMethod;

        static HttpHelpers()
        {
            // FastSet is non-public, so this lookup is done once here. AddRangeHeader relies on it
            // to write a Range header that the public Headers API rejects as restricted. If the
            // lookup fails, the field stays null and AddRangeHeader throws when it invokes it.
            headerSetMethod = typeof(WebHeaderCollection).GetMethod("FastSet", BindingFlags.Instance | BindingFlags.NonPublic);
        }

        public static void NormalizeUrl(ref string url)
        {
            // Urls of 10 characters or fewer are left alone. This also guarantees that url[7] to
            // url[9] exist for the www check below.
            if (url.Length <= 10)
            {
                return;
            }
            int hostEnd;
            // find the end of the host name, or use the end of the url
            hostEnd = url.IndexOf('/', 7);
            if (hostEnd == -1)
            {
                hostEnd = url.Length - 1;
            }
            int dots;
            dots = 0;
            for (int i = 7; i <= hostEnd; i++)
            {
                if (url[i] == '.')
                {
                    dots++;
                }
            }
            // Hosts with two or more dots, or none, are left unchanged.
            if (dots == 1)
            {
                // single dotted domain name -> insert www
                if (char.ToLower(url[7]) != 'w' || char.ToLower(url[8]) != 'w' || char.ToLower(url[9]) != 'w')
                {
                    url = url.Insert(7, "www.");
                }
            }
        }

        public static void SetUnsafeHeaderParsing(bool enabled)
        {
            // using reflection to access machine wide static data
            try
            {
                Type requestType = typeof(HttpWebRequest);
                FieldInfo settingsField;
                settingsField = requestType.GetField("usePerformanceCounters", BindingFlags.Static | BindingFlags.NonPublic);
                // read the object
                object settings;
                // Every failure in this method is swallowed by the catch below, so a missing field
                // or method means the call has no effect.
                settings = settingsField.GetValue(requestType);
                if (settings == null)
                {
                    // not created yet so run the static initializer
                    requestType.GetMethod("useCustomInitializer", BindingFlags.Static | BindingFlags.NonPublic).Invoke(requestType, null);
                    settings = settingsField.GetValue(requestType);
                }
                Type settingsType;
                FieldInfo flagField;
                // get object type
                settingsType = settings.GetType();
                flagField = settingsType.GetField("useUnsafeHeaderParsing", BindingFlags.Instance | BindingFlags.NonPublic);
                // set the value
                flagField.SetValue(settings, enabled);
            }
            catch (Exception)
            {
            }
        }

        public static void AddRangeFrom(HttpWebRequest request, long from)
        {
            AddRangeHeader(request, from, -1);
        }

        public static void AddRangeHeader(HttpWebRequest request, long from, long to)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            if (from < 0)
            {
                // Only negative starts are rejected. A start of 0 is allowed.
                throw new ArgumentOutOfRangeException("length", "Byte range end can't be negtive - use 0 for entire file from offset");
            }
            // A to lower than from makes the range open-ended. For example, from 500 and to 100
            // give "500-".
            if (to < from)
            {
                to = -1;
            }
            string name = "Range";
            string value = string.Format("bytes={0}-{1}", (object)from, to == -1 ? "" : to.ToString());
            // add directly to Headers, bypassing the restricted header check
            headerSetMethod.Invoke(request.Headers, new object[] { name, value });
        }

        // offset and length of 0 imply the entire document
        public static WebResponse GetWebResponse(ref WebRequest request, string url, string referer, NetworkCredential credentials, WebProxy proxy, long offset, long length, int timeout, int retries, int retryDelay, bool useCookies, CookieContainer cookies, ref string errorMessage, ref string statusText, string userAgent, byte[] postData)
        {
            int hashIndex;
            // This allows at most 15 redirects. When they run out the loop ends and null is
            // returned.
            byte redirectsLeft = 15;

            WebResponse response = null;
            if (request != null)
            {
                try
                {
                    // This aborts a request left over from an earlier call before a new one
                    // replaces it.
                    request.Timeout = 0;
                    request.Abort();
                }
                catch
                {
                }
            }
            while (redirectsLeft > 0)
            {
                // close the previous request and response before following a redirect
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
                    // strip-off fragment reference
                    hashIndex = url.IndexOf('#');
                    if (hashIndex != -1)
                    {
                        url = url.Substring(0, hashIndex);
                    }
                    request = WebRequest.Create(url);
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                    break;
                }
                bool isHttp = false;
                bool setsOffsetByName = request.GetType().Name.Contains("Ftp");
                HttpWebRequest httpRequest = null;
                // http 1.1 specific stuff
                if (request is HttpWebRequest)
                {
                    isHttp = true;
                    httpRequest = (HttpWebRequest)request;
                    httpRequest.KeepAlive = false;
                    // AllowPipelining (default is true)
                    httpRequest.Pipelined = (true);
                    // PreAuthenticate (default is false)
                    httpRequest.PreAuthenticate = true;
                    httpRequest.ProtocolVersion = new Version(1, 1);
                    httpRequest.UserAgent = (userAgent == null ? "Velrarel Link Handler" : userAgent);
                    if (useCookies)
                    {
                        httpRequest.CookieContainer = cookies;
                    }
                    httpRequest.Headers.Add("Cache-Control: no-store");
                }

                // optional range of the document can be read starting from offset
                if (offset != 0)
                {
                    if (offset < 0)
                    {
                        offset = 0;
                    }
                    if (httpRequest != null)
                    {
                        // HttpWebRequest.AddRange(int) only takes an int. Larger offsets go
                        // through the reflective header writer as an open-ended range.
                        if (offset > int.MaxValue)
                        {
                            AddRangeHeader(httpRequest, offset, -1);
                        }
                        else
                        {
                            httpRequest.AddRange((int)offset);
                        }
                    }
                    else if (offset != 1 && (request is ႥႤ || setsOffsetByName))
                    {
                        Type requestType = request.GetType();
                        requestType.InvokeMember("ContentOffset", BindingFlags.SetProperty, null, request, new object[] { offset });
                    }
                }

                // The referer is only set on HTTP requests.
                if (referer != null && !referer.Contains("m-files") && httpRequest != null)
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
                    // Posted data turns the request into a form POST. It is ignored for requests
                    // that are not HTTP.
                    if (isHttp && postData != null)
                    {
                        httpRequest.Method = "POST";
                        httpRequest.ContentType = "application/x-www-form-urlencoded";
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
                    // On .NET Framework 4.5 the runtime major version is 4, so the asynchronous
                    // branch below is the one taken.
                    if (!isHttp && Environment.Version.Major == 1)
                    {
                        // measured in seconds
                        request.Timeout = timeout * 1000;
                        response = request.GetResponse();
                    }
                    else
                    {
                        IAsyncResult asyncResult = request.BeginGetResponse(null, null);
                        PropertyAccessor state = new PropertyAccessor(request, asyncResult);
                        // The timeout is in seconds and the wait fires only once. The callback
                        // runs either when the response arrives or when the timeout elapses, and
                        // it ends the wait below in both cases.
                        ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(ResponseCallback), state, timeout * 1000, true);
                        state.Ⴍ.WaitOne();
                        response = state.Ⴐ;
                        if (state.Ⴃ != null)
                        {
                            // Rethrowing here sends timeouts and response errors into the retry
                            // handling below.
                            throw state.Ⴃ;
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
                    // The retry count is the number of extra attempts. With retries 0 there is one
                    // attempt, and with retries 2 up to three. A retry builds a fresh request for
                    // the same url and uses none of the redirect budget.
                    retries--;
                    if (retries > -1)
                    {
                        // retry, optionally after a delay
                        if (retryDelay > 0)
                        {
                            Thread.Sleep(retryDelay * 1000);
                        }
                        continue;
                    }
                    else
                    {
                        errorMessage = ex.Message;
                        return null;
                    }
                }
                if (isHttp)
                {
                    HttpWebResponse httpResponse = (HttpWebResponse)response;
                    if (useCookies)
                    {
                        // Failures while storing response cookies are ignored, so they do not stop
                        // the download.
                        try
                        {
                            cookies.Add(httpResponse.Cookies);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Any status of 300 or above that carries a Location header is followed, not
                    // only 3xx. Without a Location header the response is returned as it is.
                    if ((int)httpResponse.StatusCode >= 300)
                    {
                        string location = response.Headers["Location"];
                        if (location != null)
                        {
                            if (MessageCaption.Ⴗ(location))
                            {
                                Uri target;
                                if (!Uri.TryCreate(location, UriKind.Absolute, out target) ||
                                    (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
                                    return response;
                                url = location;
                            }
                            else
                            {
                                // relative path
                                url = MessageCaption.Ⴃ(MessageCaption.Ⴀ(url), MessageCaption.Ⴀ(url, '/'), location);
                            }
                            // The previous response and request are closed at the top of the loop
                            // before the next one is made.
                            redirectsLeft--;
                            continue;
                        }
                    }
                }
                return response;
            }
            return null;
        }

        // returns null if not present
        public static string ParseFileName(HttpWebResponse response)
        {
            // The name is taken from the Content-Disposition header, and the first part that yields
            // a value decides the result.
            string header = response.Headers["Content-Disposition"];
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
                part = part.Trim();
                string value = null;
                if (part.StartsWith("filename=", StringComparison.Ordinal))
                {
                    // The value is the text after index 9, taken only when the character at index
                    // 9 is not '='.
                    if (part.Length > 9 && part[9] != '=')
                    {
                        value = part.Substring(9);
                    }
                }
                else if (part.StartsWith("filename*=", StringComparison.Ordinal) && part.Length >= 10)
                {
                    // A part starting with "filename*=" is used only when it is at least 10
                    // characters long.
                    value = part.Substring(10);
                    int quoteIndex = value.IndexOf('\'');
                    // When two single quotes appear together, only the text after them is kept.
                    if (quoteIndex != -1 && quoteIndex + 2 < value.Length && value[quoteIndex + 1] == '\'')
                    {
                        value = value.Substring(quoteIndex + 2);
                    }
                }
                if (value != null)
                {
                    // Surrounding double quotes and spaces are removed. A result equal to "path"
                    // counts as no name.
                    value = value.Trim(new char[] { '"', ' ' });
                    if (value == null || value.Equals("path"))
                    {
                        return null;
                    }
                    return value;
                }
            }
            return null;
        }

        private static void ResponseCallback(object state, bool timedOut)
        {
            PropertyAccessor accessor = (PropertyAccessor)state;
            // On timeout the request is aborted and a timeout exception is recorded, so the
            // waiting caller retries or fails.
            if (timedOut)
            {
                WebRequest request = accessor.Ⴄ;
                if (request != null)
                {
                    request.Abort();
                    // close the connection and stream
                    accessor.Ⴄ = null;
                }
                accessor.Ⴐ = null;
                accessor.Ⴃ = new Exception("Explicit timeout");
            }
            else
            {
                try
                {
                    accessor.Ⴐ = accessor.Ⴄ.EndGetResponse(accessor.aij);
                }
                catch (Exception ex)
                {
                    accessor.Ⴐ = null;
                    accessor.Ⴃ = ex;
                }
            }
            // This is always signalled, so the thread waiting in GetWebResponse wakes whether the
            // response succeeded, failed or timed out.
            accessor.Ⴍ.Set();
        }
    }
}
