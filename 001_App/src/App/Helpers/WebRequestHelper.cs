/*
 * Opens HTTP, FTP and other WebRequest responses with retries, redirects, range offsets, cookies
 * and POST bodies, and reads a file name from a response header. GetResponseWithRetry is the core
 * loop. Each pass creates a request, tunes it and attaches any range header through
 * AddRangeHeader. It then waits for the response with a timeout, using OnResponseWait as the
 * thread-pool callback. It follows Location headers up to a fixed count. SetHttpRequestFlag and
 * NormalizeVersionString stand alone and change process-wide HttpWebRequest state and a URL string
 * respectively.
 */
#region Using Directives

using System;
using System.IO;
using System.Reflection;
using System.Net;
using System.Threading;

#endregion

namespace App.Helpers {
    public class WebRequestHelper {
        #region Static Methods

        /// <summary>
        /// Resolved once when the class loads: a non-public instance method of WebHeaderCollection.
        /// AddRangeHeader invokes it with a header name and value instead of going through the
        /// public header API.
        /// </summary>
        private static MethodInfo addHeaderMethod = typeof(WebHeaderCollection).GetMethod(AsyncWebOperation.LookupSecondaryString(716927646, 4), BindingFlags.Instance | BindingFlags.NonPublic);

        public static void NormalizeVersionString(ref string url) {
            if (url.Length <= 10) {
                return;
            }

            // Searching from index 7 makes hostEnd 7 when that character is itself '/', so no dots
            // are counted and the URL is left as is.
            int hostEnd = url.IndexOf('/', 7), dots = 0;
            // With no slash after the host, the scan runs to the last character.
            if (hostEnd == -1) hostEnd = url.Length - 1;
            for (int index = 7; index <= hostEnd; index++) {
                if (url[index] == '.') dots++;
            }

            if (dots == 1 && !(char.ToLower(url[7]) == 'w' && char.ToLower(url[8]) == 'w' && char.ToLower(url[9]) == 'w'))
                url = url.Insert(7, ResourceHelpers.ResourceStrings.Get(109599106, 2));
        }

        /// <summary>
        /// Works through reflection on HttpWebRequest internals. It reads a non-public static field
        /// and, if that field is still null, calls a non-public static method to populate it. It
        /// then sets a non-public instance field on the resulting object to value. Any reflection
        /// or missing-member failure is swallowed, so the call has no effect in that case.
        /// </summary>
        public static void SetHttpRequestFlag(bool value) {
            try {
                Type requestType = typeof(HttpWebRequest);
                FieldInfo staticField = requestType.GetField(ResourceCatalog.GetText(1414600414, 7), BindingFlags.Static | BindingFlags.NonPublic);
                object instance = staticField.GetValue(requestType);
                if (instance == null) {
                    requestType.GetMethod(AsyncWebOperation.LookupString(294262972, 4), BindingFlags.Static | BindingFlags.NonPublic).Invoke(requestType, null);
                    instance = staticField.GetValue(requestType);
                }
                Type instanceType = instance.GetType();

                FieldInfo flagField = instanceType.GetField(ArrayJoiner.GetString(601236423, 6), BindingFlags.Instance | BindingFlags.NonPublic);
                flagField.SetValue(instance, value);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sets the web request range header to the specified value.
        /// </summary>
        public static void SetRangeStart(HttpWebRequest request, long from) { AddRangeHeader(request, from, -1L); }

        /// <summary>
        /// Sets the web request range header to the specified value.
        /// </summary>
        public static void AddRangeHeader(HttpWebRequest request, long from, long to) {
            // Both argument errors build their parameter names and messages from lookup tables
            // rather than literals.
            if (request == null) throw new ArgumentNullException(ResourceHelpers.ResourceStrings.Get(109599119, 6));
            if (from < 0) throw new ArgumentOutOfRangeException(MenuStateController.DecodeString(1939327287, 5), AsyncWebOperation.LookupSecondaryString(716927581, 6));
            // An end before the start turns into -1, which selects the open-ended form of the
            // header value.
            if (to < from) to = -1L;

            string headerName = ResourceHelpers.ResourceStrings.Get(109599160, 2);
            // The second placeholder gets either the end offset or, for -1, a looked-up string.
            string headerValue = string.Format(MenuStateController.DecodeString(1939327176, 2), from, to == -1 ? ControlLayout.GetString(908630373, 7) : to.ToString());
            addHeaderMethod.Invoke(request.Headers, new object[] { headerName, headerValue });
        }

        /// <summary>
        /// Gets a new web response for the specified URI, possibly starting at the specified start offset
        /// and up to the specified end offset, using optional remote authentication credentials behind an optional proxy,
        /// with the specified maximum number of tries, timeout for each try, and delay between tries.
        /// </summary>
        public static WebResponse GetResponseWithRetry(ref WebRequest request, string url, string referer, NetworkCredential credentials, WebProxy proxy, long rangeStart, long rangeEnd, int timeoutSeconds, int retries, int retryDelaySeconds, bool useCookies, CookieContainer cookies, ref string error, ref string fileName, string userAgent, byte[] postData) {
            // Caps the number of redirects followed; once it reaches zero the method returns null
            // and leaves error unchanged.
            byte redirectsLeft = 15;
            WebResponse response = null;

            // A request passed in from an earlier call is adjusted and aborted first, since the
            // ref parameter is always replaced by a new request below.
            if (request != null) {
                try {
                    RequestTweaks.ApplyValue(request, 0, 65, 27);
                    request.Abort();
                }
                catch {
                }
            }

            while (redirectsLeft > 0) {
                // On a redirect pass the previous response and request are closed so their
                // connection is released before the next request is made.
                if (response != null) {
                    if (request != null) {
                        try {
                            request.Abort();
                        }
                        catch {
                        }
                    }
                    try {
                        response.Close();
                    }
                    catch {
                    }
                }

                try {
                    int hashIndex;
                    // Cuts the URL at the first '#', so the fragment is never sent.
                    while ((hashIndex = url.IndexOf('#')) != -1)
                        url = url.Substring(0, hashIndex);

                    request = WebRequest.Create(url);
                }
                catch (Exception createError) {
                    // A URL that WebRequest.Create rejects ends the call at once, with no retry.
                    error = ExceptionFormatter.Format(createError, 275, 323);
                    return null;
                }

                bool isHttp = false;
                bool isSpecialType = ControlLayout.MatchesText(TypeNames.GetName(request.GetType(), 671, 671), ResourceCatalog.GetString(787711895, 1), 190, 229);

                HttpWebRequest httpRequest = null;
                if (request is HttpWebRequest) {
                    isHttp = true;
                    httpRequest = (HttpWebRequest)request;
                    RequestFlags.Apply(httpRequest, false, 58, 3);
                    RangeSlicer.ApplyFlag(httpRequest, true, 434, 479);
                    RequestTweaks.ApplyFlag(httpRequest, true, 969, 930);
                    httpRequest.ProtocolVersion = new Version(1, 1);
                    httpRequest.UserAgent = userAgent == null ? ResourceLookup.GetString(1094071782, 1) : userAgent;
                    if (useCookies) {
                        httpRequest.CookieContainer = cookies;
                    }
                    httpRequest.Accept = ArrayJoiner.GetString(601236461, 5);
                }

                // A range is applied only when both offsets are non-zero, and the sent range
                // always runs open-ended from rangeStart. For example, rangeStart 500 with
                // rangeEnd 900 requests from 500 onward.
                if (rangeStart != 0) {
                    if (rangeEnd != 0) {
                        if (rangeStart < 0) {
                            rangeStart = 0;
                        }
                        if (httpRequest != null) {
                            // HttpWebRequest.AddRange(int) handles offsets that fit in an int.
                            // Larger offsets go through AddRangeHeader with an open end.
                            if (rangeStart <= int.MaxValue) {
                                httpRequest.AddRange((int)rangeStart);
                            } else {
                                AddRangeHeader(httpRequest, rangeStart, -1L);
                            }
                        } else if (rangeStart != 1) {
                            if (request is CustomWebRequest || isSpecialType) {
                                // For non-HTTP requests of the recognised types, the start offset
                                // is set through a property named by a looked-up string.
                                request.GetType().InvokeMember(ResourceCatalog.GetString(787711919, 2), BindingFlags.SetProperty, null, request, new object[] { rangeStart });
                            }
                        }
                    }
                }

                if (referer != null) {
                    // The referer is skipped when it matches a looked-up text, and it only applies
                    // to HTTP requests.
                    if (!ControlLayout.MatchesText(referer, ControlLayout.GetString(908630370, 0), 663, 716) && httpRequest != null)
                        ResourceHelpers.ApplyReferer(httpRequest, referer, 493, 425);
                }
                if (credentials != null) {
                    request.Credentials = credentials;
                }
                if (proxy != null) {
                    request.Proxy = proxy;
                }

                try {
                    // A POST body is written before the response is requested, and its length is
                    // set up front. The stream is closed in finally even if the write fails.
                    if (isHttp && postData != null) {
                        httpRequest.Method = AsyncWebOperation.LookupSecondaryString(716927664, 3);
                        httpRequest.ContentType = ResourceLookup.GetString(1094071724, 6);
                        httpRequest.ContentLength = postData.Length;
                        Stream requestStream = null;
                        try {
                            requestStream = httpRequest.GetRequestStream();
                            requestStream.Write(postData, 0, postData.Length);
                        }
                        finally {
                            if (requestStream != null) requestStream.Close();
                        }
                    }
                    // Blocking GetResponse with Timeout is used only for non-HTTP requests when a
                    // setting reads 1. Every other case takes the asynchronous path, which
                    // enforces the timeout itself.
                    if (!isHttp && TextReplacer.ToNumber(ValueHelper.ValueCompare.Current(778, 871), 895, 778) == 1) {
                        request.Timeout = timeoutSeconds * 1000;
                        response = request.GetResponse();
                    }
                    else {
                        var asyncResult = request.BeginGetResponse(null, null);
                        var state = new AsyncWebOperation(request, asyncResult);
                        // The wait fires once, either on completion or after timeoutSeconds.
                        // OnResponseWait then fills state and signals CompletedEvent, which this
                        // thread blocks on.
                        ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(OnResponseWait), state, timeoutSeconds * 1000, true);
                        state.CompletedEvent.WaitOne();
                        response = state.Response;
                        if (state.Error != null) throw state.Error;
                    }
                }
                catch (Exception responseError) {
                    WebException webException = responseError as WebException;
                    // Closing the error response frees its connection before a retry.
                    if (webException != null && webException.Response != null) {
                        webException.Response.Close();
                    }
                    if (request == null) {
                        return null;
                    }
                    // retries counts extra attempts, so retries = 2 allows three tries in total. A
                    // retry reuses the same URL and does not use up a redirect.
                    if (--retries > -1) {
                        if (retryDelaySeconds > 0) Thread.Sleep(retryDelaySeconds * 1000);
                        continue;
                    }
                    error = responseError.Message;
                    return null;
                }

                // Non-HTTP responses are returned without any cookie or redirect handling.
                if (!isHttp) {
                    return response;
                }

                var httpResponse = (HttpWebResponse)response;

                if (useCookies) {
                    try {
                        // Cookie merge failures are ignored so that they cannot fail the download.
                        cookies.Add(httpResponse.Cookies);
                    }
                    catch (Exception) { }
                }

                // Any status up to 299 is final. A higher status with no Location header is also
                // returned as is.
                if ((int)httpResponse.StatusCode <= 299) {
                    return response;
                }

                string location = httpResponse.Headers[ResourceLookup.GetString(1094071627, 5)];
                if (location == null) {
                    return response;
                }

                string redirectUrl;
                if (UrlUtilities.IsAbsoluteUri(location)) {
                    Uri target;
                    // Absolute targets that don't parse, or whose scheme is not HTTP, HTTPS or
                    // FTP, end redirection and return the current response.
                    if (!Uri.TryCreate(location, UriKind.Absolute, out target) ||
                        (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
                        return response;
                    redirectUrl = location;
                }
                else {
                    // A relative Location is combined with the directory of the current URL.
                    var directory = UrlUtilities.GetDirectoryPart(url);
                    redirectUrl = UrlUtilities.CombineUri(directory, UrlUtilities.NormalizeUrlDroppingQuery(url, '/'), location);
                }
                url = redirectUrl;

                redirectsLeft--;
            }

            return null;
        }

        /// <summary>
        /// Scans the semicolon-separated parts of a looked-up response header and returns the first
        /// name found, trimmed of quotes and spaces. It returns null if the header is absent, no
        /// part yields a name, or the name equals a looked-up string.
        /// </summary>
        public static string GetFileNameFromResponse(HttpWebResponse response) {
            string disposition = response.Headers[ControlLayout.GetString(908631844, 1)];
            if (disposition == null) {
                return null;
            }

            string[] parts = disposition.Split(new[] { ';' });
            if (parts == null) {
                return null;
            }

            for (int index = 0; index < parts.Length; index++) {
                string part = parts[index];
                if (part == null) {
                    continue;
                }

                part = part.Trim();
                string name = null;
                if (ControlLayout.MatchesText(part, ResourceCatalog.GetString(787711929, 4), 625, 557)) {
                    // For the first matching form, the name is the text from index 9 onward, taken
                    // only when the character at index 9 is not '='.
                    if (part.Length > 9) {
                        if (part[9] != '=') {
                            name = part.Substring(9);
                        }
                    }
                }
                else if (ControlLayout.MatchesText(part, MenuStateController.DecodeString(1939327192, 2), 38, 122)) {
                    // For the second form, the text from index 10 is taken. If a quote followed
                    // directly by a second quote appears there, only what follows the pair is
                    // kept. For example, "abc''name" becomes "name".
                    name = part.Substring(10);
                    int quoteIndex = name.IndexOf('\'');
                    if (quoteIndex != -1) {
                        if (quoteIndex + 2 < name.Length) {
                            if (name[quoteIndex + 1] == '\'') {
                                name = name.Substring(quoteIndex + 2);
                            }
                        }
                    }
                }
                if (name != null) {
                    name = name.Trim(new[] { '"', ' ' });
                    if (name.Equals(ControlLayout.GetString(908630368, 2))) {
                        return null;
                    }
                    return name;
                }
            }

            return null;
        }

        /// <summary>
        /// Runs on a thread-pool thread, once per request. On timeout it aborts the request and
        /// records a looked-up error message. Otherwise it completes EndGetResponse and captures
        /// any exception. Either way it must set CompletedEvent, or GetResponseWithRetry would wait
        /// forever.
        /// </summary>
        private static void OnResponseWait(object stateObject, bool timedOut) {
            AsyncWebOperation state = (AsyncWebOperation)stateObject;

            if (timedOut) {
                var pendingRequest = state.Request;
                if (pendingRequest != null) {
                    pendingRequest.Abort();
                    // Clearing Request means the aborted request is not used again through this
                    // state object.
                    state.Request = null;
                }
                state.Response = null;
                state.Error = new Exception(AsyncWebOperation.LookupSecondaryString(716927629, 1));
            }
            else {
                try {
                    state.Response = state.Request.EndGetResponse(state.AsyncResult);
                }
                catch (Exception endError) {
                    state.Response = null;
                    state.Error = endError;
                }
            }

            state.CompletedEvent.Set();
        }

        #endregion
    }
}
