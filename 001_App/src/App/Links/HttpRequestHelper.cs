/*
 * Opens HTTP and other web requests with ranges, optional POST data, cookies, retries and redirect
 * following, and reads a file name from response headers. ExecuteRequest builds each request,
 * applies AddRangeHeader for large offsets, and waits for the response either synchronously or
 * through OnResponseWait on a thread-pool wait that enforces the timeout.
 * SetRestrictedHeadersAllowed and headerSetMethod reach non-public framework members by
 * reflection. The request is passed by reference so the caller holds the live object and can abort
 * it.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;

namespace App.Links
{
	public class HttpRequestHelper
	{
		public static void NormalizeUrl(ref string url)
		{
			if (url.Length <= 10)
				return;

			// Scanning starts past the first seven characters; without a later '/', the whole
			// remainder is counted.
			int hostEnd = url.IndexOf('/', 7);
			if (hostEnd == -1)
				hostEnd = url.Length - 1;

			int dotCount = 0;
			for (int i = 7; i <= hostEnd; i++)
			{
				if (url[i] == '.')
					dotCount++;
			}

			if (dotCount != 1)
				return;

			if (char.ToLower(url[7]) == 'w' && char.ToLower(url[8]) == 'w' && char.ToLower(url[9]) == 'w')
				return;

			url = url.Insert(7, ConfigStrings.Get(1525181528, 3));
		}

		/// <summary>
		/// Reads a static non-public field of HttpWebRequest and sets a boolean instance field on
		/// the object it holds. If the first read is null, another static field is cleared and the
		/// read repeated. Any failure is swallowed, so the call then has no effect.
		/// </summary>
		public static void SetRestrictedHeadersAllowed(bool allowed)
		{
			try
			{
				Type requestType = typeof(HttpWebRequest);
				FieldInfo sectionField = requestType.GetField(RegionHelper.DecodeString(1257370346, 4), BindingFlags.Static | BindingFlags.NonPublic);

				object section = sectionField.GetValue(requestType);
				if (section == null)
				{
					requestType.GetField(ResourceLookup.Get(1680777473, 7), BindingFlags.Static | BindingFlags.NonPublic).SetValue(requestType, null);
					section = sectionField.GetValue(requestType);
				}

				FieldInfo flagField = section.GetType().GetField(ErrorTextTable.Get(1501824969, 5), BindingFlags.Instance | BindingFlags.NonPublic);
				flagField.SetValue(section, allowed);
			}
			catch (Exception)
			{ }
		}

		public static void AddRangeHeader(HttpWebRequest request, long from)
		{
			AddRangeHeader(request, from, -1L);
		}

		/// <summary>
		/// Sets the ranges in the header.
		/// </summary>
		/// <param name="request">The HTTP-request. </param>
		/// <param name="from">The start byte.</param>
		/// <param name="to">The end byte</param>
		public static void AddRangeHeader(HttpWebRequest request, long from, long to)
		{
			if (request == null)
				throw new ArgumentNullException(ConfigStrings.Get(1525181525, 5));

			if (from < 0)
				throw new ArgumentOutOfRangeException(StringJoiner.Get(1489062715, 4), ConfigStrings.GetText(822184293, 7));

			if (to < from)
				to = -1;

			string headerName = ConfigStrings.Get(1525181505, 4);
			string headerValue = string.Concat(StringJoiner.Get(1489061058, 5), from, "-",
					to == -1L ? FlagNameTable.Get(791392181, 0) : to.ToString());

			MethodInfo setMethod = headerSetMethod;

			setMethod.Invoke(request.Headers, new object[] { headerName, headerValue });
		}

		/// <summary>
		/// Returns the final response, or null with errorMessage set when creation fails or retries
		/// run out. Failed attempts do not use up the 15-redirect budget. With retries = 2 the
		/// third failure gives up. After 15 redirects the method returns null.
		/// </summary>
		public static WebResponse ExecuteRequest(ref WebRequest request, string url, string connection, NetworkCredential credential, WebProxy proxy, long rangeFrom, long rangeTo, int timeoutSeconds, int retries, int retryDelaySeconds, bool useCookies, CookieContainer cookies, ref string errorMessage, ref string reserved, string userAgent, byte[] postData) {
			byte redirectsLeft = 15;
			WebResponse response = null;

			// A request left over from an earlier call is aborted before a new one replaces it
			// through the ref parameter.
			if (request != null) {
				try {
					request.Timeout = 0;
					request.Abort();
				} catch { }
			}

			while (redirectsLeft > 0) {
				// The previous hop's request and response are released before the redirect target
				// is requested.
				if (response != null) {
					if (request != null) {
						try {
							request.Abort();
						} catch { }
					}
					try {
						response.Close();
					} catch { }
				}

				try {
					// The fragment is stripped because it is not sent to the server.
					int hashIndex = url.IndexOf('#');
					if (hashIndex != -1)
						url = url.Substring(0, hashIndex);

					request = WebRequest.Create(url);
				} catch (Exception ex) {
					errorMessage = RequestTools.GetErrorText(ex, 972, 1002);
					return null;
				}

				bool isHttp = false;
				bool isTypeMatch = PrefixMatcher.Matches(TypeNames.GetName(request.GetType(), 758, 720), FlagNameTable.Get(791391096, 3), 980, 948);
				HttpWebRequest httpRequest = null;

				if (request is HttpWebRequest) {
					isHttp = true;
					httpRequest = (HttpWebRequest)request;
					// Redirects are followed by this loop instead, so cookies and Location
					// handling stay under its control.
					httpRequest.AllowAutoRedirect = false;
					ToolBarHelper.SetRequestFlag(httpRequest, true, 721, 729);
					httpRequest.KeepAlive = true;

					httpRequest.ProtocolVersion = new Version(1, 1);

					CharAccess.SetUserAgent(httpRequest, (userAgent == null ? BitValues.Get(45591427, 3) : userAgent), 566, 517);

					if (useCookies) {
						httpRequest.CookieContainer = cookies;
					}

					RequestTools.HeaderOptions.SetAccept(httpRequest, ErrorTextTable.Get(1501824805, 0), 553, 627);
				}

				// A range is applied only when both bounds are non-zero; a negative start is
				// clamped to 0.
				if (rangeFrom != 0 && rangeTo != 0) {
					if (rangeFrom < 0)
						rangeFrom = 0;

					if (httpRequest != null) {
						// HttpWebRequest.AddRange(int) cannot carry offsets above int.MaxValue, so
						// those use the long overload.
						if (rangeFrom > int.MaxValue)
							AddRangeHeader(httpRequest, rangeFrom, -1L);
						else
							httpRequest.AddRange((int)rangeFrom);
					}
					else if (rangeFrom != 1 && (request is CustomWebRequest || isTypeMatch)) {
						// Other request types get the start offset through a property set by
						// reflection, skipped when the start is 1.
						request.GetType().InvokeMember(FlagNameTable.Get(791391071, 3), BindingFlags.SetProperty, null, request, new object[] { rangeFrom });
					}
				}

				if (connection != null && !PrefixMatcher.Matches(connection, FlagNameTable.Get(791392183, 2), 75, 43) && httpRequest != null) {
					ConnectionOptions.SetConnection(httpRequest, connection, 763, 718);
				}
				if (credential != null) {
					request.Credentials = credential;
				}
				if (proxy != null) {
					request.Proxy = proxy;
				}

				try {
					if (isHttp && postData != null) {
						RequestMethods.SetMethod(httpRequest, ConfigStrings.GetText(822184265, 3), 192, 137);
						ToolBarHelper.RequestSettings.SetContentType(httpRequest, BitValues.Get(45591501, 2), 1012, 980);
						httpRequest.ContentLength = postData.Length;

						Stream requestStream = null;
						try {
							requestStream = httpRequest.GetRequestStream();
							requestStream.Write(postData, 0, postData.Length);
						} finally {
							if (requestStream != null)
							{
								requestStream.Close();
							}
						}
					}

					// This branch uses the request's own Timeout; every other case waits on a
					// thread-pool registration timing out after timeoutSeconds * 1000 ms, e.g. 30
					// gives 30000.
					if (!isHttp && PrefixMatcher.GetCode(StringSplitter.GetValue(137, 254), 47, 56) == 1)
					{
						request.Timeout = timeoutSeconds * 1000;
						response = request.GetResponse();
					}
					else
					{
						IAsyncResult asyncResult = request.BeginGetResponse(null, null);
						AsyncWebRequestState state = new AsyncWebRequestState(request, asyncResult);
						ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(OnResponseWait), state, timeoutSeconds * 1000, true);
						// Blocks until OnResponseWait signals, which it does on both completion
						// and timeout.
						state.Completed.WaitOne();
						response = state.Response;
						if (state.Error != null)
							throw state.Error;
					}
				} catch (Exception ex) {
					WebException webException = ex as WebException;
					// An error response is closed so its connection is released before retrying.
					if (webException != null && webException.Response != null)
						webException.Response.Close();
					if (request == null)
						return null;

					// Retries count down to -1; only then is the failure reported.
					retries--;
					if (retries <= -1) {
						errorMessage = ex.Message;
						return null;
					}
					if (retryDelaySeconds > 0)
						Thread.Sleep(retryDelaySeconds * 1000);
					continue;
				}

				if (!isHttp)
					return response;

				HttpWebResponse httpResponse = (HttpWebResponse)response;

				if (useCookies) {
					try {
						// Response cookies are merged into the caller's container; errors here do
						// not fail the request.
						cookies.Add(httpResponse.Cookies);
					} catch (Exception) {
					}
				}

				// Any status up to 299 ends the loop; other statuses continue only when a Location
				// header is present.
				if ((int)httpResponse.StatusCode <= 299)
					return response;

				string location = response.Headers[BitValues.Get(45591336, 3)];
				if (location == null)
					return response;

				if (PathHelper.IsSchemeBeforeQuery(location)) {
					Uri target;
					// Absolute targets are followed only for http, https or ftp; anything else
					// returns the redirect response as is.
					if (!Uri.TryCreate(location, UriKind.Absolute, out target) ||
						(target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
						return response;
					url = location;
				} else
					url = PathHelper.CombineUrl(PathHelper.GetDirectory(url), PathHelper.ResolveStrict(url, '/'), location);

				redirectsLeft--;
			}

			return null;
		}

		/// <summary>
		/// Returns the first header segment that yields a value, trimmed of quotes and spaces, or
		/// null when none does or it equals the looked-up sentinel.
		/// </summary>
		public static string ParseFileName(HttpWebResponse response) {
			string header = response.Headers[KeyDecoder.Decode(1158475015, 1)];
			if (header == null)
				return null;

			string[] parts = header.Split(new char[] { ';' });
			if (parts == null)
				return null;

			for (int i = 0; i < parts.Length; i++) {
				string part = parts[i];
				if (part == null)
					continue;

				part = part.Trim();
				string value = null;
				if (part.StartsWith(FlagNameTable.Get(791391052, 0))) {
					// A character '=' at index 9 means the part is not this form, so it is
					// skipped.
					if (part.Length > 9 && part[9] != '=') {
						value = part.Substring(9);
					}
				} else if (part.StartsWith(StringJoiner.Get(1489061079, 0))) {
					value = part.Substring(10);
					// For a value such as "UTF-8''a.txt", the text after the two quotes, "a.txt",
					// is kept.
					int quoteIndex = value.IndexOf('\'');

					if (quoteIndex != -1) {
						if (quoteIndex + 2 < value.Length) {
							if (value[quoteIndex + 1] == '\'') {
								value = value.Substring(quoteIndex + 2);
							}
						}
					}
				}

				if (value == null)
					continue;

				value = value.Trim(new char[] { '"', ' ' });
				if (value == null || value.Equals(FlagNameTable.Get(791392181, 0))) {
					return null;
				}
				return value;
			}

			return null;
		}

		/// <summary>
		/// Runs on a thread-pool thread. A timeout aborts the request and records an error;
		/// otherwise the response or its exception is captured. Completed is set in both cases so
		/// the waiting ExecuteRequest resumes.
		/// </summary>
		private static void OnResponseWait(object state, bool timedOut)
		{
			AsyncWebRequestState requestState = (AsyncWebRequestState)state;

			WebRequest request;

			if (timedOut)
			{
				request = requestState.Request;
				if (request != null)
				{
					request.Abort();
				}
				requestState.Request = null;
				requestState.Response = null;
				requestState.Error = new Exception(ConfigStrings.GetText(822184369, 2));
			}
			else
			{
				try
				{
					requestState.Response = requestState.Request.EndGetResponse(requestState.AsyncResult);
				}
				catch (Exception ex)
				{
					requestState.Response = null;
					requestState.Error = ex;
				}
			}

			requestState.Completed.Set();
		}

		/// <summary>
		/// Resolved once when the class loads; AddRangeHeader invokes it on each call.
		/// </summary>
		private static MethodInfo headerSetMethod = typeof(WebHeaderCollection).GetMethod(ConfigStrings.GetText(822184358, 3), BindingFlags.Instance | BindingFlags.NonPublic);
	}
}
