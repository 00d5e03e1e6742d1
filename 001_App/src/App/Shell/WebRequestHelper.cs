/*
 * Builds and sends web requests with manual redirect following, retries, timeouts, byte ranges and
 * cookies, and reads a file name from a response header. ExecuteRequest is the main path: each
 * round creates a fresh request for the current URL, configures it, waits for the response, and
 * then either returns it or takes the next URL from the redirect header. Asynchronous waits go
 * through OnResponseCompleted, which hands the result back to the blocked caller through a shared
 * AsyncWebRequestState. Range headers above the int range, and some request settings, are applied
 * by reflection on non-public framework members.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
namespace App.Shell
{
	public class WebRequestHelper
	{
		/// <summary>
		/// Set once by the static constructor and used by AddRangeHeader to add the range header
		/// through a non-public WebHeaderCollection method.
		/// </summary>
		private static MethodInfo addHeaderMethod;

		public static void NormalizeRequestUrl(ref string url)
		{
			// Index 7 is the position just after a seven-character scheme prefix, and the code
			// reads up to index 9, so strings of ten characters or fewer are left as they are.
			if (url.Length <= 10)
				return;
			// The host runs from index 7 to the next '/', or to the end of the string when there
			// is no path.
			int hostEnd = url.IndexOf('/', 7);
			if (hostEnd == -1)
				hostEnd = url.Length - 1;
			int dots = 0;
			for (int i = 7; i <= hostEnd; i++)
			{
				if (url[i] == '.')
					dots++;
			}
			// Only hosts with exactly one dot are changed: a host of "example.com" counts 1 and
			// continues, while "a.b.com" counts 2 and returns.
			if (dots != 1)
				return;
			if (char.ToLower(url[7]) == 'w' && char.ToLower(url[8]) == 'w' && char.ToLower(url[9]) == 'w')
				return;
			// Inserts a decoded string at the start of the host.
			url = url.Insert(7, FlatStyler.DecodeString(45369434, 6));
		}

		public static void SetAllowRestrictedHeaders(bool allow)
		{
			try
			{
				Type requestType = typeof(HttpWebRequest);
				// Reads a static non-public field of HttpWebRequest. If it is null, a non-public
				// static method is invoked to create it, and the field is read again.
				FieldInfo settingsField = requestType.GetField(ToolBarHandler.DecodeString(482236722, 7), BindingFlags.Static | BindingFlags.NonPublic);
				object settings = settingsField.GetValue(null);
				if (settings == null)
				{
					requestType.GetMethod(ControlLayout.DecodeString(2038159267, 0), BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
					settings = settingsField.GetValue(null);
				}
				// Writes the flag onto an instance field of that settings object. Any reflection
				// failure is swallowed, so the call then has no effect.
				FieldInfo flagField = settings.GetType().GetField(MessageText.DecodeString(1856129365, 2), BindingFlags.Instance | BindingFlags.NonPublic);
				flagField.SetValue(settings, allow);
			}
			catch (Exception)
			{
			}
		}

		public static void SetContentLength(HttpWebRequest request, long from)
		{
			// Passing -1 as the end gives an open range with no upper bound.
			AddRangeHeader(request, from, -1);
		}

		public static void AddRangeHeader(HttpWebRequest request, long from, long to)
		{
			if (request == null)
				throw new ArgumentNullException(FlatStyler.DecodeString(45369443, 0));
			if (from < 0)
				throw new ArgumentOutOfRangeException(StringResolver2.DecodeString(1001342321, 0), ResourceLookup.DecodeString(1529837549, 2));
			// An end before the start is treated as open-ended, so from=100 and to=50 becomes 100
			// with -1.
			if (to < from)
				to = -1;
			string headerName = FlatStyler.DecodeString(45369470, 8);
			string headerValue = string.Format(StringResolver2.DecodeString(1001342331, 2), from, to == -1 ? LocalizedText.DecodeString(1956219637, 6) : to.ToString());
			addHeaderMethod.Invoke(request.Headers, new object[] { headerName, headerValue });
		}

		public static WebResponse ExecuteRequest(
							ref WebRequest request,
							string url,
							string method,
							NetworkCredential credentials,
							WebProxy proxy,
							long rangeStart,
							long rangeEnd,
							int timeoutSeconds,
							int retries,
							int retryDelaySeconds,
							bool useCookies,
							CookieContainer cookies,
							ref string errorMessage,
							ref string responseInfo,
							string userAgent,
							byte[] postData)
		{
			// This counts only redirects. Failed attempts loop through continue without touching
			// it, so the retry count bounds them instead.
			byte redirectsLeft = 15;
			WebResponse response = null;
			if (request != null)
			{
				try
				{
					request.Timeout = 0;
					// The caller's previous request is cancelled first, so only the request
					// created below stays active.
					request.Abort();
				}
				catch
				{
				}
			}
			while (redirectsLeft > 0)
			{
				// Before each redirect or retry, the previous request and response are closed so
				// their connections are released.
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
					int hashIndex = url.IndexOf('#');
					if (hashIndex != -1)
						url = url.Substring(0, hashIndex);
					request = WebRequest.Create(url);
				}
				catch (Exception ex)
				{
					errorMessage = ex.Message;
					return null;
				}
				bool isHttp = false;
				bool isSpecialType = request.GetType().Name == LocalizedText.DecodeString(1956219580, 5);
				HttpWebRequest httpRequest = null;
				if (request is HttpWebRequest)
				{
					isHttp = true;
					httpRequest = (HttpWebRequest)request;
					// Redirects are turned off so this loop follows them itself and can check each
					// target's scheme.
					httpRequest.AllowAutoRedirect = false;
					httpRequest.Pipelined = true;
					httpRequest.KeepAlive = true;
					httpRequest.ProtocolVersion = new Version(1, 1);
					httpRequest.UserAgent = (userAgent == null) ? ConstantLookup.DecodeString(1679857635, 2) : userAgent;
					if (useCookies)
						httpRequest.CookieContainer = cookies;
					httpRequest.Accept = MessageText.DecodeString(1856129350, 8);
				}
				if (rangeStart != 0 && rangeEnd != 0)
				{
					if (rangeStart < 0)
						rangeStart = 0;
					if (httpRequest != null)
					{
						// AddRange takes an int here, so larger offsets go through the
						// reflection-based AddRangeHeader.
						if (rangeStart > int.MaxValue)
							AddRangeHeader(httpRequest, rangeStart, -1);
						else
							httpRequest.AddRange((int)rangeStart);
					}
					else if (rangeStart != 1 && (request is CustomWebRequest || isSpecialType))
					{
						// Non-HTTP request types of the matched kinds get the start offset through
						// a property set by reflection. A start of exactly 1 is skipped.
						request.GetType().InvokeMember(LocalizedText.DecodeString(1956219550, 8), BindingFlags.SetProperty, null, request, new object[] { rangeStart });
					}
				}
				if (method != null && method != LocalizedText.DecodeString(1956219636, 7) && httpRequest != null)
					httpRequest.Method = method;
				if (credentials != null)
					request.Credentials = credentials;
				if (proxy != null)
					request.Proxy = proxy;
				try
				{
					if (isHttp && postData != null)
					{
						httpRequest.Method = ResourceLookup.DecodeString(1529837447, 0);
						httpRequest.ContentType = ConstantLookup.DecodeString(1679857456, 6);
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
								requestStream.Close();
						}
					}
					// HTTP requests always take the asynchronous path. Other types take it unless
					// a runtime check returns 1.
					if (isHttp || MathUtil.Evaluate(RuntimeProbe.GetValue()) != 1)
					{
						IAsyncResult asyncResult = request.BeginGetResponse(null, null);
						AsyncWebRequestState state = new AsyncWebRequestState(request, asyncResult);
						// The callback runs on timeout or on completion, and WaitOne blocks this
						// thread until it sets the signal.
						ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(WebRequestHelper.OnResponseCompleted), state, timeoutSeconds * 1000, true);
						state.CompletedSignal.WaitOne();
						response = state.Response;
						if (state.Error != null)
							throw state.Error;
					}
					else
					{
						request.Timeout = timeoutSeconds * 1000;
						response = request.GetResponse();
					}
				}
				catch (Exception ex)
				{
					WebException webException = ex as WebException;
					if (webException != null && webException.Response != null)
					{
						// Closing the error response frees its connection before the retry.
						webException.Response.Close();
					}
					retries--;
					// The retry count allows that many extra attempts: retries=2 gives three
					// attempts, and the third failure takes it to -1 and returns null.
					if (retries <= -1)
					{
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
				// Success codes end the loop. Other codes without a redirect header are also
				// returned to the caller.
				if ((int)httpResponse.StatusCode <= 299)
					return response;
				string location = response.Headers[ConstantLookup.DecodeString(1679857481, 3)];
				if (location == null)
					return response;
				if (StringResolver2.IsAbsoluteUrl(location))
				{
					Uri target;
					// Absolute targets are followed only for http, https and ftp. Anything else
					// returns the current response.
					if (!Uri.TryCreate(location, UriKind.Absolute, out target) ||
						(target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
						return response;
					url = location;
				}
				else
					url = StringResolver2.CombineUrl(StringResolver2.GetBaseUrl(url), StringResolver2.FindLast(url, '/'), location);
				redirectsLeft--;
			}
			// Reached after 15 redirects. It returns null without setting errorMessage.
			return null;
		}

		public static string ParseAttachmentFileName(HttpWebResponse response)
		{
			string header = response.Headers[ControlLayout.DecodeText(1065750113, 8)];
			if (header == null)
				return null;
			// The header is split on ';', and the first part matching either prefix decides the
			// result.
			string[] parts = header.Split(new char[] { ';' });
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i].Trim();
				string value = null;
				if (part.StartsWith(LocalizedText.DecodeString(1956219521, 7)))
				{
					// Takes the text after the first nine characters, unless the character at
					// index 9 is '='.
					if (part.Length > 9 && part[9] != '=')
						value = part.Substring(9);
				}
				else if (part.StartsWith(StringResolver2.DecodeString(1001342282, 3)))
				{
					value = part.Substring(10);
					int quoteIndex = value.IndexOf('\'');
					// For text such as "UTF-8''name", this keeps "name", the part after the first
					// quote when it is immediately followed by a second one.
					if (quoteIndex != -1 && quoteIndex + 2 < value.Length && value[quoteIndex + 1] == '\'')
						value = value.Substring(quoteIndex + 2);
				}
				if (value == null)
					continue;
				value = value.Trim(new char[] { '"', ' ' });
				// A value equal to the decoded string counts as no file name.
				if (value.Equals(LocalizedText.DecodeString(1956219638, 5)))
					return null;
				return value;
			}
			return null;
		}

		private static void OnResponseCompleted(object stateObject, bool timedOut)
		{
			AsyncWebRequestState state = (AsyncWebRequestState)stateObject;
			// On timeout the request is aborted and a fixed error is stored for ExecuteRequest to
			// rethrow.
			if (timedOut)
			{
				WebRequest request = state.Request;
				if (request != null)
				{
					request.Abort();
					state.Request = null;
				}
				state.Response = null;
				state.Error = new Exception(ResourceLookup.DecodeString(1529837498, 6));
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
			// The signal is set on every path, so the waiting ExecuteRequest thread always
			// resumes.
			state.CompletedSignal.Set();
		}

		static WebRequestHelper()
		{
			addHeaderMethod = typeof(WebHeaderCollection).GetMethod(ResourceLookup.DecodeString(1529837484, 2), BindingFlags.Instance | BindingFlags.NonPublic);
		}
	}
}
