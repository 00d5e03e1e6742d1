/*
 * Sends web requests with automatic retries, manual redirect following, byte-range offsets,
 * cookies and optional POST data, and reads a file name from a response header.
 * GetResponseWithRetry builds a fresh request on each pass of its loop, waits for the response
 * through OnResponseWait on a thread-pool wait, and either returns the response or moves to the
 * next URL taken from the redirect header. Byte offsets beyond the int range go through SetRange,
 * which writes the header with a non-public WebHeaderCollection method found once by the static
 * constructor. NormalizeEndpoint and SetRestrictedFlag are standalone helpers that share no state
 * with the rest.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace App.Config
{
    /// <summary>
    /// Вспомогательные методы для выполнения веб-запросов.
    /// </summary>
    public class RequestHelper
    {
        /// <summary>
        /// Shared by every call and set only once, in the static constructor. SetRange invokes it
        /// on request.Headers.
        /// </summary>
        private static MethodInfo addHeaderMethod;

        static RequestHelper()
        {
            // Instance and NonPublic binding flags mean only a non-public instance method of
            // WebHeaderCollection, named by the lookup, can be found here.
            addHeaderMethod = typeof(WebHeaderCollection).GetMethod(FileNameHelpers.PathSegments.Ⴓ(1376814005, 6), BindingFlags.Instance | BindingFlags.NonPublic);
        }

        public RequestHelper() { }

        /// <summary>
        /// Добавляет префикс к адресу, если имя хоста содержит ровно одну точку
        /// и не начинается с www.
        /// </summary>
        /// <param name="address">анализируемый адрес</param>
        public static void NormalizeEndpoint(ref string address)
        {
            int hostEnd;
            int dots;

            if (address.Length <= 10) return;

            /// Находим конец хоста
            hostEnd = address.IndexOf('/', 7);
            // With no slash after the host, the host runs to the end of the string, and hostEnd is
            // the index of the last character.
            if (hostEnd == -1) hostEnd = address.Length - 1;

            dots = 0;
            for (int i = 7; i <= hostEnd; i++)
            {
                if (address[i] == '.') dots++;
            }

            if (dots != 1) return;

            // A one-dot host whose first three letters are w, in any case, is left unchanged.
            if (char.ToLower(address[7]) == 'w' && char.ToLower(address[8]) == 'w' && char.ToLower(address[9]) == 'w')
                return;

            // The looked-up text goes directly before the host. The caller's string is replaced
            // through the ref parameter.
            address = address.Insert(7, FileNameHelpers.PathSegments.Ⴗ(1217980002, 1));
        }

        /// <summary>
        /// Устанавливает внутренний флаг настроек HTTP через отражение.
        /// </summary>
        /// <param name="value">новое значение флага</param>
        public static void SetRestrictedFlag(bool value)
        {
            Type type;
            FieldInfo field;
            object instance;
            FieldInfo flag;

            // Any missing member, null value or reflection error is swallowed by the empty catch,
            // so the call then has no effect and reports nothing.
            try
            {
                type = typeof(HttpWebRequest);
                // A non-public static field of HttpWebRequest is read. If it is still null, a
                // non-public static method is invoked, and the field is read again.
                field = type.GetField(MainMenuController.DecodeText(2010105499, 2), BindingFlags.Static | BindingFlags.NonPublic);
                instance = field.GetValue(type);
                if (instance == null)
                {
                    type.GetMethod(DialogCatalog.Ⴅ(1985916559, 6), BindingFlags.Static | BindingFlags.NonPublic).Invoke(type, null);
                    instance = field.GetValue(type);
                }
                // The object comes from a static field, so setting its non-public field affects
                // every later reader of that field, not just one request.
                flag = instance.GetType().GetField(MessageCaptions.Ⴜ(1958754836, 6), BindingFlags.Instance | BindingFlags.NonPublic);
                flag.SetValue(instance, value);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Задаёт диапазон запрашиваемых байтов от указанной позиции до конца.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="from"></param>
        public static void SetRangeFrom(HttpWebRequest request, long from)
        {
            // A to of -1 means the range has no upper bound.
            SetRange(request, from, -1);
        }

        /// <summary>
        /// Задаёт диапазон запрашиваемых байтов.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public static void SetRange(HttpWebRequest request, long from, long to)
        {
            if (request == null)
                throw new ArgumentNullException(FileNameHelpers.PathSegments.Ⴗ(1217980000, 4));
            if (from < 0)
                throw new ArgumentOutOfRangeException(Localizer.gh(1833657659, 8), FileNameHelpers.PathSegments.Ⴓ(1376813948, 8));
            // A to below from becomes -1, so the range is open-ended. For example, from 500 and to
            // 100 gives an open range starting at 500.
            if (to < from) to = -1;

            string name = FileNameHelpers.PathSegments.Ⴗ(1217980029, 4);
            // The value joins a looked-up prefix, from, and then either to or a looked-up ending
            // when the range is open.
            string value = string.Concat(Localizer.gh(1833657646, 5), from, to == -1 ? StringTable.Ⴐ(710314983, 1) : to.ToString());
            // The header goes through the reflected method captured by the static constructor
            // instead of a public Headers call.
            addHeaderMethod.Invoke(request.Headers, new object[] { name, value });
        }

        /// <summary>
        /// Отправляет запрос по адресу с повторными попытками и обработкой перенаправлений.
        /// </summary>
        /// <param name="request">Объект запроса</param>
        /// <param name="url">Адрес</param>
        /// <param name="referer">Ссылающийся адрес</param>
        /// <param name="credentials">Учётные данные</param>
        /// <param name="proxy">Прокси-сервер</param>
        /// <param name="from">Стартовая позиция в потоке</param>
        /// <param name="to">Конечная позиция в потоке</param>
        /// <param name="timeout">таймаут запроса в секундах</param>
        /// <param name="retries">количество попыток</param>
        /// <param name="retryInterval">интервал попыток в секундах</param>
        /// <param name="useCookies">использовать cookie</param>
        /// <param name="cookies">Контейнер cookie</param>
        /// <param name="error">Текст ошибки</param>
        /// <param name="reserved"></param>
        /// <param name="userAgent">Агент пользователя</param>
        /// <param name="postData">Данные для отправки</param>
        /// <returns>Ответ на запрос или null при ошибке.</returns>
        public static WebResponse GetResponseWithRetry(
                           ref WebRequest request,
                           string url,
                           string referer,
                           NetworkCredential credentials,
                           WebProxy proxy,
                           long from,
                           long to,
                           int timeout,
                           int retries,
                           int retryInterval,
                           bool useCookies,
                           CookieContainer cookies,
                           ref string error,
                           ref string reserved,
                           string userAgent,
                           byte[] postData
                        )
        {
            // Counts redirect hops only. It is decremented after a redirect is followed, so after
            // 15 hops the loop ends and returns null. Failed attempts are counted by retries
            // instead.
            byte tries = 15;
            WebResponse Result = null;

            // Any request passed in is aborted before a new one is created, and errors from doing
            // so are ignored.
            if (request != null)
            {
                try
                {
                    request.Timeout = 0;
                    request.Abort(); ///Прервать запрос
                }
                catch
                {
                }
            }

            while (tries > 0)
            {
                // On a redirect pass, the previous request and its response are closed before the
                // next URL is requested.
                if (Result != null)
                {
                    if (request != null)
                    {
                        try { request.Abort(); }
                        catch { }
                    }
                    try { Result.Close(); }
                    catch { }
                }

                try
                {
                    // The fragment after # is cut off before the request is created. If Create
                    // throws, error receives the message and null is returned without a retry.
                    int n = url.IndexOf('#');
                    if (n != -1) url = url.Substring(0, n);
                    request = WebRequest.Create(url);
                }
                catch (Exception Exp)
                {
                    error = Exp.Message;
                    return null;
                }

                Boolean IfStream = false;
                // Compares the runtime type name with a looked-up string. The result is used only
                // when applying a start offset to a non-HTTP request.
                bool typeMatches = request.GetType().Name == StringTable.Ⴐ(710316005, 0);
                HttpWebRequest HttpReq = null;
                if (request is HttpWebRequest)
                {
                    IfStream = true;
                    HttpReq = (HttpWebRequest)request;
                    // Automatic redirects are off so this loop follows them itself, which lets it
                    // merge cookies and check the scheme on each hop.
                    HttpReq.AllowAutoRedirect = false;
                    HttpReq.AllowWriteStreamBuffering = true;///вкл. буферизацию
                    HttpReq.KeepAlive = true;
                    HttpReq.ProtocolVersion = new Version(1, 1);
                    HttpReq.UserAgent = userAgent == null ? ComponentNames.Ⴃ(503592059, 0) : userAgent;
                    if (useCookies)
                        HttpReq.CookieContainer = cookies;///Cookie
                    // This looked-up method is replaced further down when postData is given.
                    HttpReq.Method = MessageCaptions.Ⴜ(1958754830, 7);
                }

                // The offset is applied only when both from and to are non-zero; to takes no other
                // part. A negative from is clamped to 0, so from -5 with to 10 gives AddRange(0).
                if (from != 0 && to != 0)
                {
                    if (from < 0) from = 0;
                    if (HttpReq != null)
                    {
                        // AddRange takes an int here, so larger offsets go through SetRange with
                        // an open end.
                        if (from > int.MaxValue) SetRange(HttpReq, from, -1);
                        else HttpReq.AddRange((int)from);
                    }
                    else if (from != 1 && (request is ႨႣ || typeMatches))
                    {
                        // For the other request types, a property named by the lookup is set to
                        // from through InvokeMember. A from of exactly 1 is skipped.
                        request.GetType().InvokeMember(StringTable.Ⴐ(710316027, 3), BindingFlags.SetProperty, null, request, new object[] { from });
                    }
                }

                /// Свойства и методы, доступные только классам, которые
                /// имеют HTTP схему.
                if (referer != null)
                {
                    // The referer is applied only to HTTP requests, and only when it differs from
                    // a looked-up string.
                    if (referer != StringTable.Ⴐ(710314990, 8) && HttpReq != null)
                    {
                        HttpReq.Referer = referer;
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

                // Any exception from the upload or the response wait lands in the catch below and
                // counts as one failed attempt.
                try
                {
                    if (IfStream && postData != null)
                    {
                        // With postData, the method, content type and length are set from the
                        // payload. The request stream is closed in finally even if Write throws.
                        HttpReq.Method = FileNameHelpers.PathSegments.Ⴓ(1376813993, 5);
                        HttpReq.ContentType = ComponentNames.Ⴃ(503592116, 4);
                        HttpReq.ContentLength = postData.Length;
                        Stream StreamMess = null;
                        try
                        {
                            StreamMess = HttpReq.GetRequestStream();
                            StreamMess.Write(postData, 0, postData.Length);
                        }
                        finally
                        {
                            if (StreamMess != null)
                                StreamMess.Close();
                        }
                    }

                    // The asynchronous path is used for HTTP requests, or for any request when the
                    // runtime major version is not 1. Otherwise GetResponse is called
                    // synchronously with Timeout set in milliseconds.
                    if (IfStream || Environment.Version.Major != 1)
                    {
                        IAsyncResult ar = request.BeginGetResponse(null, null);
                        WebRequestAsyncState iwr = new WebRequestAsyncState(request, ar);
                        // The wait fires once, either when the response completes or after
                        // timeout*1000 ms (30 gives 30000). OnResponseWait then fills iwr and sets
                        // CompletedSignal, and WaitOne blocks until that happens, so the call
                        // stays synchronous for the caller.
                        ThreadPool.RegisterWaitForSingleObject(ar.AsyncWaitHandle, new WaitOrTimerCallback(OnResponseWait), iwr, timeout * 1000, true);

                        iwr.CompletedSignal.WaitOne();
                        Result = iwr.Response;

                        ///проверка ошибок
                        if (iwr.Error != null)
                        {
                            // A timeout or EndGetResponse failure recorded by the callback is
                            // rethrown here so it goes through the same retry handling.
                            throw iwr.Error;
                        }
                    }
                    else
                    {
                        request.Timeout = timeout * 1000;
                        Result = request.GetResponse();
                    }
                }
                catch (Exception Ex)
                {
                    WebException webException = Ex as WebException;
                    // Closes the response attached to a WebException so its connection is released
                    // before the next attempt.
                    if (webException != null && webException.Response != null) webException.Response.Close();
                    if (request == null) return null;

                    // Each failure uses one retry, so a retries of 2 allows three attempts: the
                    // counts go to 1, 0 and then -1, which returns null with the last error
                    // message. A failure does not change tries.
                    retries--;
                    if (retries <= -1)
                    {
                        error = Ex.Message;
                        return null;
                    }
                    if (retryInterval > 0)
                    {
                        Thread.Sleep(retryInterval * 1000);
                    }
                    continue;
                }

                // Non-HTTP responses are returned without checking status or redirects.
                if (!IfStream) return Result;

                HttpWebResponse HttpResp = (HttpWebResponse)Result;

                // Cookies from each hop, redirects included, are added to the shared container.
                // Failures while adding them are ignored.
                if (useCookies)
                {
                    try
                    {
                        ///добавляем cookie к общему набору
                        cookies.Add(HttpResp.Cookies);
                    }
                    catch (Exception) { }
                }

                // Any status up to 299 is returned as is. Only higher codes that arrived as a
                // normal response move on to the redirect header lookup.
                if ((int)HttpResp.StatusCode <= 299) return Result;

                String URL = HttpResp.Headers[ComponentNames.Ⴃ(503592145, 5)];
                // A status above 299 with no redirect header is returned unchanged.
                if (URL == null) return Result;

                // An absolute target is followed only if it parses and uses http, https or ftp;
                // any other target returns the current response. A relative value is combined with
                // the current url through PathTools.
                if (PathTools.HasScheme(URL))
                {
                    Uri target;
                    if (!Uri.TryCreate(URL, UriKind.Absolute, out target) ||
                        (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
                        return Result;
                    url = URL;
                }
                else
                    url = PathTools.CombinePaths(PathTools.GetParentPath(url), PathTools.ToSafeFileNameRaw(url, '/'), URL);

                // The redirect response stays open until the top of the loop closes it along with
                // its request.
                tries--;
            }

            // Reached only after 15 redirects. In that case error is left unchanged.
            return null;
        }

        /// <summary>
        /// Возвращает имя файла из заголовка ответа.
        /// </summary>
        /// <param name="response">Объект, используемый для получения информации об ответе сервера.</param>
        /// <returns>Имя файла или null, если его нет</returns>
        public static string ParseFileName(HttpWebResponse response)
        {
            String header;
            String[] parts;
            int index;
            String part;
            String fileName;
            int quote;

            // The header value is split on ';', and the first part that yields a name decides the
            // result.
            header = response.Headers[FormatCatalog.Ⴜ(1273091596, 7)];
            if (header == null) return null;

            parts = header.Split(';');
            if (parts == null) return null;

            for (index = 0; index < parts.Length; index++)
            {
                part = parts[index];
                if (part == null) continue;

                part = part.TrimStart();
                fileName = null;
                // When the first pattern matches, the name starts at index 9, unless that
                // character is '='.
                if (Regex.IsMatch(part, StringTable.Ⴐ(710315979, 3)))
                {
                    if (part.Length > 9 && part[9] != '=')
                        fileName = part.Substring(9);
                }
                else if (Regex.IsMatch(part, Localizer.gh(1833658078, 5)))
                {
                    // The part after its first 10 characters is kept. If it contains two quote
                    // marks in a row with text after them, only that text is kept. For example,
                    // x''a.txt has its quote at 1 and another at 2, and 3 < 7, so it gives a.txt.
                    fileName = part.Substring(10);
                    quote = fileName.IndexOf('\'');
                    if (quote != -1 && quote + 2 < fileName.Length)
                    {
                        if (fileName[quote + 1] == '\'')
                            fileName = fileName.Substring(quote + 2);
                    }
                }

                if (fileName == null) continue;

                // Quotes and spaces are trimmed from both ends. A name equal to the looked-up
                // string returns null instead of moving on to the next part.
                fileName = fileName.Trim('"', ' ');
                if (fileName == null || fileName.Equals(StringTable.Ⴐ(710314978, 4)))
                    return null;
                return fileName;
            }

            return null;
        }

        /// <summary>
        /// Асинхронный делегат ожидания Response.
        /// </summary>
        /// <param name="state">Параметр обратного вызова, определенный при регистрации обратного вызова.</param>
        /// <param name="timedOut"> true, если в объекте WaitHandle истекло заданное время ожидания; в противном случае — false.</param>
        private static void OnResponseWait(object state, bool timedOut)
        {
            // Runs on a thread-pool thread once, for either completion or timeout, as registered
            // in GetResponseWithRetry.
            WebRequestAsyncState iwr = (WebRequestAsyncState)state;

            // On timeout the request is aborted and cleared from the state, and a generic error is
            // recorded. The caller's own request variable is not changed.
            if (timedOut)
            {
                WebRequest Request = iwr.Request;
                if (Request != null)
                {
                    Request.Abort();
                    iwr.Request = null;
                }
                iwr.Response = null;
                iwr.Error = new Exception(FileNameHelpers.PathSegments.Ⴓ(1376813988, 1));
            }
            else
            {
                try
                {
                    // Collects the finished response. Any exception, such as an HTTP error status,
                    // is recorded for the waiting thread to rethrow.
                    iwr.Response = iwr.Request.EndGetResponse(iwr.AsyncResult);
                }
                catch (Exception Exp)
                {
                    iwr.Response = null;
                    iwr.Error = Exp;
                }
            }
            // Both paths set the signal, so the WaitOne in GetResponseWithRetry always returns.
            iwr.CompletedSignal.Set(); ///Задание для события состояния выполнения Signaled.
        }
    }
}
