/*
 * Builds and sends web requests for downloads, following redirects and retrying on failure.
 * SendWithRetry is the core loop: each pass creates a fresh request, configures HTTP options, a
 * start offset, credentials, proxy and an optional POST body, then waits on the response.
 * OnResponseOrTimeout runs on a thread-pool wait and hands back the response, error or timeout
 * through a DownloadRequestState. Offsets above int.MaxValue go through SetRangeHeader, which
 * calls a WebHeaderCollection method that the static constructor looks up by reflection and
 * caches. ExtractFileName reads a file name from a response header.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Reflection;

namespace App
{
	public class WebRequestHelper
	{
		/// <summary>
		/// Counts dots from index 7 up to the first '/' at or after index 7, or up to the last
		/// character if there is none. With exactly one dot, and characters 7 to 9 not "www" in any
		/// case, a decoded string is inserted at index 7. Strings of 10 characters or fewer are
		/// left unchanged.
		/// </summary>
		public static void TrimPathPrefix(ref string url)
		{
			if (url.Length > 10)
			{
				int num = url.IndexOf('/', 7);
				if (num == -1)
				{
					num = url.Length - 1;
				}
				int num2 = 0;
				for (int i = 7; i <= num; i++)
				{
					if (url[i] == '.')
					{
						num2++;
					}
				}
				if (num2 == 1 && !(char.ToLower(url[7]) == 'w' && char.ToLower(url[8]) == 'w' && char.ToLower(url[9]) == 'w'))
				{
					url = url.Insert(7, ResourceStrings.DecodeString(32862611, 4));
				}
			}
		}

		/// <summary>
		/// Reads a non-public static field of HttpWebRequest and sets a non-public instance field
		/// on the object it holds. If the static field is null, a non-public static method is
		/// invoked first to fill it. Any exception is swallowed, so missing members make this do
		/// nothing.
		/// </summary>
		public static void SetHttpRequestFlag(bool value)
		{
			try
			{
				Type type = typeof(HttpWebRequest);
				FieldInfo field = type.GetField(WindowsSupport.StringResources.DecodeString(52779781, 4), BindingFlags.Static | BindingFlags.NonPublic);
				object obj = field.GetValue(null);
				if (obj == null)
				{
					type.GetMethod(HardwareSource.DecodeString(109792553, 1), BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
					obj = field.GetValue(null);
				}
				Type type2 = obj.GetType();
				FieldInfo field2 = type2.GetField(ReportSource.Captions.DecodeString(400603300, 1), BindingFlags.Instance | BindingFlags.NonPublic);
				field2.SetValue(obj, value);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Passing -1 as the end makes SetRangeHeader write an open-ended value.
		/// </summary>
		public static void SetRangeFrom(HttpWebRequest request, long from)
		{
			WebRequestHelper.SetRangeHeader(request, from, -1L);
		}

		/// <summary>
		/// If the end is below the start it becomes open-ended, so (5000000000, 100) is treated as
		/// (5000000000, -1).
		/// </summary>
		public static void SetRangeHeader(HttpWebRequest request, long from, long to)
		{
			if (request == null)
			{
				throw new ArgumentNullException(ResourceStrings.DecodeString(32862623, 1));
			}
			if (from < 0L)
			{
				throw new ArgumentOutOfRangeException(NetworkSource.DecodeString(1598713772, 8), ResourceStrings.DecodeText(1495123788, 6));
			}
			if (to < from)
			{
				to = -1L;
			}
			string name = ResourceStrings.DecodeString(32862639, 2);
			string text = string.Format(NetworkSource.DecodeString(1598713788, 0), from, (to == -1L) ? ButtonBounds.ResourceStrings.DecodeString(482143932, 8) : to.ToString());
			// The header is added through the cached non-public method, not through the public
			// Headers API.
			WebRequestHelper.addHeaderMethod.Invoke(request.Headers, new object[]
			{
				name,
				text
			});
		}

		/// <summary>
		/// Returns null when the URL is rejected, when retries run out, or after 15 redirect hops.
		/// In that last case errorMessage is not set.
		/// </summary>
		public static WebResponse SendWithRetry(ref WebRequest request, string url, string referer, NetworkCredential credentials, WebProxy proxy, long rangeStart, long length, int timeoutSeconds, int retries, int retryDelaySeconds, bool useCookies, CookieContainer cookies, ref string errorMessage, ref string statusText, string userAgent, byte[] postData)
		{
			// The redirect budget. It is decremented only when a redirect is followed, so failed
			// attempts use up retries and not this counter.
			byte b = 15;
			WebResponse webResponse = null;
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
			while (b > 0)
			{
				// A non-null response here comes from the previous redirect hop, so it is closed
				// before the next request.
				if (webResponse != null)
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
						webResponse.Close();
					}
					catch
					{
					}
				}
				try
				{
					int num = url.LastIndexOf('#');
					if (num != -1)
					{
						url = url.Remove(num);
					}
					request = WebRequest.Create(url);
				}
				catch (Exception ex)
				{
					errorMessage = ex.Message;
					return null;
				}
				bool isHttp = false;
				bool typeMatches = request.GetType().FullName == ButtonBounds.ResourceStrings.DecodeString(482143004, 7);
				HttpWebRequest httpWebRequest = null;
				if (request is HttpWebRequest)
				{
					isHttp = true;
					httpWebRequest = (HttpWebRequest)request;
					// Redirects are turned off here because the loop follows the target header
					// itself.
					httpWebRequest.AllowAutoRedirect = false;
					httpWebRequest.KeepAlive = true;
					httpWebRequest.Pipelined = true;
					httpWebRequest.ProtocolVersion = new Version(1, 1);
					httpWebRequest.UserAgent = ((userAgent == null) ? ButtonBounds.DecodeString(1350800973, 3) : userAgent);
					if (useCookies)
					{
						httpWebRequest.CookieContainer = cookies;
					}
					httpWebRequest.Accept = ReportSource.Captions.DecodeString(400603335, 5);
				}
				// Offsets only apply when both rangeStart and length are non-zero. A negative
				// start is clamped to 0.
				if (rangeStart != 0L && length != 0L)
				{
					if (rangeStart < 0L)
					{
						rangeStart = 0L;
					}
					if (httpWebRequest != null)
					{
						// AddRange(int) cannot take larger offsets, so bigger values use the
						// reflective header path.
						if (rangeStart <= int.MaxValue)
						{
							httpWebRequest.AddRange((int)rangeStart);
						}
						else
						{
							WebRequestHelper.SetRangeHeader(httpWebRequest, rangeStart, -1L);
						}
					}
					else if (rangeStart != 1L && (request is CustomWebRequest || typeMatches))
					{
						request.GetType().InvokeMember(ButtonBounds.ResourceStrings.DecodeString(482143099, 5), BindingFlags.SetProperty, null, request, new object[]
						{
							rangeStart
						});
					}
				}
				if (referer != null && referer != ButtonBounds.ResourceStrings.DecodeString(482143925, 1) && httpWebRequest != null)
				{
					httpWebRequest.Referer = referer;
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
						httpWebRequest.Method = ResourceStrings.DecodeText(1495123766, 4);
						httpWebRequest.ContentType = ButtonBounds.DecodeString(1350801051, 2);
						httpWebRequest.ContentLength = postData.Length;
						Stream stream = null;
						try
						{
							stream = httpWebRequest.GetRequestStream();
							stream.Write(postData, 0, postData.Length);
						}
						finally
						{
							if (stream != null)
							{
								stream.Close();
							}
						}
					}
					// The async path lets a timeout cover the whole response wait. The callback
					// always sets CompletedSignal, so WaitOne returns once on success, error or
					// timeout.
					if (isHttp || Environment.Version.Major != 1)
					{
						IAsyncResult asyncResult = request.BeginGetResponse(null, null);
						DownloadRequestState requestState = new DownloadRequestState(request, asyncResult);
						ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(WebRequestHelper.OnResponseOrTimeout), requestState, timeoutSeconds * 1000, true);
						requestState.CompletedSignal.WaitOne();
						webResponse = requestState.Response;
						if (requestState.Error != null)
						{
							// Rethrowing here sends a timeout or error into the retry handling
							// below.
							throw requestState.Error;
						}
					}
					else
					{
						request.Timeout = timeoutSeconds * 1000;
						webResponse = request.GetResponse();
					}
				}
				catch (Exception ex2)
				{
					WebException webException = ex2 as WebException;
					if (webException != null && webException.Response != null)
					{
						// The error response is closed so its connection is released before the
						// next attempt.
						webException.Response.Close();
					}
					if (request == null)
					{
						return null;
					}
					// Retries counts extra attempts. With retries = 2, attempts fail at 1, 0 and
					// -1, so three requests are made before null is returned.
					retries--;
					if (retries <= -1)
					{
						errorMessage = ex2.Message;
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
					return webResponse;
				}
				HttpWebResponse httpWebResponse = (HttpWebResponse)webResponse;
				if (useCookies)
				{
					try
					{
						cookies.Add(httpWebResponse.Cookies);
					}
					catch (Exception)
					{
					}
				}
				// Any status up to 299, including 1xx, counts as a final result.
				if ((int)httpWebResponse.StatusCode <= 299)
				{
					return webResponse;
				}
				string location = webResponse.Headers[ButtonBounds.DecodeString(1350801149, 8)];
				// A non-2xx response without the target header, such as a 404, is returned to the
				// caller unchanged.
				if (location == null)
				{
					return webResponse;
				}
				if (PathHelper.HasScheme(location))
				{
					Uri target;
					// Absolute targets are followed only for http, https and ftp. Any other scheme
					// returns the current response.
					if (!Uri.TryCreate(location, UriKind.Absolute, out target) ||
						(target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
						return webResponse;
					url = location;
				}
				else
				{
					// A relative target is resolved against the directory part of the current URL.
					url = PathHelper.CombinePaths(PathHelper.TrimToDirectory(url), PathHelper.NormalizeFileNameKeepSlashes(url, '/'), location);
				}
				b -= 1;
			}
			return null;
		}

		/// <summary>
		/// Only the first ';'-separated part with a known prefix decides the result. Later parts
		/// are not checked.
		/// </summary>
		public static string ExtractFileName(HttpWebResponse response)
		{
			string header = response.Headers[ConstantTable.DecodeString(1716704731, 4)];
			if (header == null)
			{
				return null;
			}
			string[] array = header.Split(new char[]
			{
				';'
			});
			if (array != null)
			{
				for (int i = 0; i < array.Length; i++)
				{
					string text = array[i];
					if (text != null)
					{
						text = text.Trim();
						string text2 = null;
						if (text.StartsWith(ButtonBounds.ResourceStrings.DecodeString(482143084, 2)))
						{
							// A part that is too short, or has '=' at index 9, yields nothing and
							// the search continues.
							if (text.Length > 9 && text[9] != '=')
							{
								text2 = text.Substring(9);
							}
						}
						else if (text.StartsWith(NetworkSource.DecodeString(1598713743, 3)))
						{
							text2 = text.Substring(10);
							int num = text2.IndexOf('\'');
							// Drops everything up to a doubled single quote, so "abc''name.bin"
							// becomes "name.bin". This happens only if at least one character
							// follows the pair.
							if (num != -1 && num + 2 < text2.Length && text2[num + 1] == '\'')
							{
								text2 = text2.Substring(num + 2);
							}
						}
						if (text2 != null)
						{
							text2 = text2.Trim(new char[]
							{
								'"',
								' '
							});
							// A value equal to the placeholder string also used for open-ended
							// offsets is treated as no name.
							if (text2 != null && !text2.Equals(ButtonBounds.ResourceStrings.DecodeString(482143932, 8)))
							{
								return text2;
							}
							return null;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Runs once on a thread-pool thread. On timeout it aborts the request and stores a
		/// synthetic error; otherwise it completes EndGetResponse and keeps any exception for the
		/// waiting thread.
		/// </summary>
		private static void OnResponseOrTimeout(object state, bool timedOut)
		{
			DownloadRequestState requestState = (DownloadRequestState)state;
			if (timedOut)
			{
				WebRequest request = requestState.Request;
				if (request != null)
				{
					request.Abort();
				}
				requestState.Request = null;
				requestState.Response = null;
				requestState.Error = new Exception(ResourceStrings.DecodeText(1495123775, 4));
			}
			else
			{
				try
				{
					requestState.Response = requestState.Request.EndGetResponse(requestState.AsyncResult);
				}
				catch (Exception error)
				{
					requestState.Response = null;
					requestState.Error = error;
				}
			}
			requestState.CompletedSignal.Set();
		}

		/// <summary>
		/// Resolves the non-public header method once, so SetRangeHeader does not repeat the
		/// reflection lookup on each call.
		/// </summary>
		static WebRequestHelper()
		{
			MethodInfo method = typeof(WebHeaderCollection).GetMethod(ResourceStrings.DecodeText(1495123727, 6), BindingFlags.Instance | BindingFlags.NonPublic);
			WebRequestHelper.addHeaderMethod = method;
		}

		/// <summary>
		/// Invoked with a header name and value on a request's Headers collection.
		/// </summary>
		private static MethodInfo addHeaderMethod;
	}
}
