/*
 * Opens HTTP and other WebRequest connections with retries, timeouts, byte ranges and manually
 * followed redirects, and reads a file name from a response header. The static constructor caches
 * a non-public WebHeaderCollection method by reflection, and AddRangeHeader calls it to write
 * range values that the public AddRange(int) overload cannot hold. GetResponseWithRetry builds a
 * fresh request for each attempt or redirect. It waits on the thread pool, and Network_Available
 * finishes each wait by filling the shared WebRequestState and setting its CompletedSignal.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Security.Principal;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace App.ControlStyling
{
public class DownloadHelper
{
	/// <summary>
	/// Looked up once, because AddRangeHeader invokes it on every call; if the lookup finds
	/// nothing, the field stays null and AddRangeHeader then fails on Invoke.
	/// </summary>
	private static MethodInfo addRangeHeaderKeyMethod;

	static DownloadHelper()
	{
		addRangeHeaderKeyMethod = typeof(WebHeaderCollection).GetMethod(ModeToolBar.DecodeStringAlt(1584713652, 8), BindingFlags.NonPublic | BindingFlags.Instance);
	}

	public static void NormalizeUrl(ref String line)
	{
		if (line.Length <= 10) {
			return;
		}
		int hostEnd = line.IndexOf('/', 7);
		if (hostEnd == -1) {
			// With no slash, the scan runs to the last character inclusive.
			hostEnd = line.Length - 1;
		}
		int dotCount = 0;
		for (int index = 7; index <= hostEnd; ++index) {
			if (line[index] == '.') {
				dotCount++;
			}
		}
		if (dotCount != 1) {
			return;
		}
		if (char.ToLower(line[7]) == 'w' && char.ToLower(line[8]) == 'w' && char.ToLower(line[9]) == 'w') {
			return;
		}
		line = line.Insert(7, ModeToolBar.DecodeString(569567083, 2));
	}
	/// <summary>
	/// Reads a non-public static field of HttpWebRequest; if that field is null, it calls a
	/// non-public static method and reads the field again. It then sets a non-public instance field
	/// on the result. Any reflection failure is swallowed, so the call has no effect instead of
	/// throwing.
	/// </summary>
	public static void SetBufferingFlag(Boolean value){
		try
		{
				Type httpWebRequestType  = typeof(HttpWebRequest);
				FieldInfo field = httpWebRequestType.GetField(HardwareReport.DecodeString(2010649534, 5), BindingFlags.NonPublic |   BindingFlags.Static);
				object proxySettings = field.GetValue(httpWebRequestType);
				if (proxySettings == null)
				{
					MethodInfo initMethod = httpWebRequestType.GetMethod(LookupKeys.Get(972791015, 0), BindingFlags.NonPublic | BindingFlags.Static);
					initMethod.Invoke(httpWebRequestType, null);
					proxySettings = field.GetValue(httpWebRequestType);
				}
				FieldInfo flagField = proxySettings.GetType().GetField(LookupKeys.Get(972791035, 0), BindingFlags.NonPublic | BindingFlags.Instance);
				flagField.SetValue(proxySettings, value);
		}
		catch (Exception)
		{
		}
	}
	public static void AddRange(HttpWebRequest request, long startPos)
	{
		AddRangeHeader(request, startPos, -1);
	}
	public static void AddRangeHeader(HttpWebRequest request, long startPos, long endPos){
		if (request == null)
			throw new ArgumentNullException(MainPanelUpdater.LookupString(1043500995, 2));
			
			if (startPos < 0) {
				throw new ArgumentOutOfRangeException(HardwareReport.DecodeString(2010649517, 4), ModeToolBar.DecodeString(569567092, 4));
			}
			
			// An end before the start becomes -1, which formats the range as open-ended.
			if (endPos < startPos) {
				endPos = -1;
			}
			
			
			String PreloadRangeName = ConfigNames.Get(899745396, 4);
			String preloadRange = String.Format(ButtonCodes.Get(620425972, 7), startPos, endPos == -1 ? ResourceStrings.GetString(1229392315, 5) : endPos.ToString());
			addRangeHeaderKeyMethod.Invoke(request.Headers, new object[]{PreloadRangeName, preloadRange});
    }
	public static WebResponse GetResponseWithRetry(ref WebRequest webRequest,string url,string referer,NetworkCredential credentials,WebProxy proxy,long startPos,long endPos,int timeout,int retryTimes,int retryTimeout,bool useCookies,CookieContainer cookieContainer,ref string retMsg,ref string cookieJson,string userAgent, byte[] postData)
	{
		// Caps the followed redirects; failed attempts use retryTimes and do not spend this count.
		byte redirectsLeft = 15;
		WebResponse response = null;
		if (webRequest != null)
		{                       
      try
      {      
        StreamCloser.Reset(webRequest, 0, 766, 752);
        webRequest.Abort();
      }
      catch { }
		}
		
		// Each pass builds a new request, so the response and request from the last redirect are
		// closed and aborted first.
		while (redirectsLeft > 0)
		{
			if (response != null)
			{
				if (webRequest != null)
				{
					try {
						webRequest.Abort();
					} catch {
					}
				}
				try {
					response.Close();
				} catch {
				}
			}
			try {
				// Drops the fragment before the request is created, so it is never sent.
				int kIndex = url.IndexOf('#');
				if (kIndex != -1) {
					url = url.Substring(0, kIndex);
				}
				webRequest = WebRequest.Create(url);
			} catch (Exception ex) {
				retMsg = ex.Message;
				return null;
			}
			Boolean isHttp = false;
			Boolean isNamedType = WindowHelpers.EqualsText(UriHelper.GetTypeName(webRequest.GetType(), 443, 450), ModeToolBar.DecodeString(569567070, 6), 617, 534);
			HttpWebRequest httpWebRequest = null;
			if (webRequest is HttpWebRequest) {
				isHttp = true;
				httpWebRequest = (HttpWebRequest)webRequest;
				// Auto redirect is off so this loop follows redirects itself, counts them and
				// checks their schemes.
				httpWebRequest.AllowAutoRedirect = false;
				httpWebRequest.KeepAlive = true;
				httpWebRequest.ProtocolVersion = new Version(1, 1);
				httpWebRequest.UserAgent = userAgent == null ? ResourceStrings.GetString(1229393120, 6) : userAgent;			
				if (useCookies)
				{
					httpWebRequest.CookieContainer = cookieContainer;
				}
				HeaderSetter.SetHeaderValue(httpWebRequest, ConfigNames.Get(899745289, 1), 762, 733);
			}
			if (startPos != 0 && endPos != 0)
			{
				if (startPos < 0)
				{
					startPos = 0;
				}
				if (httpWebRequest != null)
				{
					// HttpWebRequest.AddRange(int) cannot carry offsets above int.MaxValue, so
					// those go through the reflection-based header writer.
					if (startPos > int.MaxValue)
					{
						AddRangeHeader(httpWebRequest, startPos, -1);
					}
					else
					{
						httpWebRequest.AddRange((int)startPos);
					}
				}
				else if (startPos != 1 && (webRequest is RequestKind || isNamedType))
				{
					Type requestType = webRequest.GetType();
					requestType.InvokeMember(ResourceStrings.GetString(1229392950, 5), BindingFlags.SetProperty, null, webRequest, new object[] { startPos });
				}
			}
			if (referer != null && !WindowHelpers.EqualsText(referer, ResourceStrings.GetString(1229392318, 0), 295, 344) && httpWebRequest != null)
			{
				httpWebRequest.Referer = referer;
			}
			if (credentials != null)
			{
				webRequest.Credentials = credentials;
			}
			if (proxy != null)
			{
				webRequest.Proxy = proxy;
			}

			try
			{
				if (isHttp && postData != null) {
					httpWebRequest.Method = MainPanelUpdater.LookupString(1043500974, 0);
					httpWebRequest.ContentType = ModeToolBar.DecodeString(569567167, 8);
					httpWebRequest.ContentLength = postData.Length;
					using (Stream oStream = httpWebRequest.GetRequestStream()) {
						oStream.Write(postData, 0, postData.Length);
					}
				}

				if (!isHttp && LookupKeys.ReadNumber(HeaderSetter.ReadSetting(537, 580), 165, 192) == 1)
				{
					// Timeout is in seconds; for example, 30 becomes 30000 ms.
					webRequest.Timeout = timeout * 1000;
					response = webRequest.GetResponse();
				}
				else
				{
					IAsyncResult asyncResult = webRequest.BeginGetResponse(null, null);
					WebRequestState requestState = new WebRequestState(webRequest, asyncResult);
					// executeOnlyOnce is true, so Network_Available runs once, either on
					// completion or on timeout. The thread then blocks until that callback sets
					// CompletedSignal.
					ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(Network_Available), requestState, timeout * 1000, true);
					requestState.CompletedSignal.WaitOne();
					response = requestState.Response;
					if (requestState.Error != null)
					{
						throw requestState.Error;
					}
				}
			} catch (Exception ex) {
				WebException webException = ex as WebException;
				if (webException != null && webException.Response != null) {
					webException.Response.Close();
				}
				if (webRequest == null) {
					return null;
				}
				// With retryTimes = 2, the third failure brings it to -1 and returns null, so
				// there are three attempts in all.
				retryTimes--;
				if (retryTimes <= -1) {
					retMsg = ex.Message;
					return null;
				}
				if (retryTimeout > 0) {
					Thread.Sleep(retryTimeout * 1000);
				}
				continue;
			}

			if (!isHttp) {
				return response;
			}
			HttpWebResponse httpWebResponse = (HttpWebResponse)response;
			if (useCookies) {
				try {
					cookieContainer.Add(httpWebResponse.Cookies);
				} catch (Exception) {

				}
			}
			// Any status up to 299 is returned at once; a higher status with no redirect header is
			// also returned unchanged.
			if ((int)httpWebResponse.StatusCode <= 299) {
				return response;
			}
			string redirectUrl = httpWebResponse.Headers[HeaderNames.Get(1846178178, 7)];
			if (redirectUrl == null) {
				return response;
			}
			if (ShellUtilities.HasScheme(redirectUrl)) {
				Uri target;
				// Absolute targets are followed only for http, https or ftp; any other target
				// hands back the current response.
				if (!Uri.TryCreate(redirectUrl, UriKind.Absolute, out target) ||
					(target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps && target.Scheme != Uri.UriSchemeFtp))
					return response;
				url = redirectUrl;
			} else {
				// A relative target is resolved against the directory part of the current URL.
				url = ShellUtilities.CombineUrl(ShellUtilities.GetDirectoryPart(url), ShellUtilities.SanitizeFileNameStrict(url, '/'), redirectUrl);
			}
			redirectsLeft--;
		}
		return null;
	}
	/// <summary>
	/// Returns the first name found among the semicolon-separated header parts, or null when none
	/// is found or the name equals the looked-up string.
	/// </summary>
	public static string GetFileNameFromDisposition(HttpWebResponse response)
	{
		string disposition = response.Headers[LookupKeys.Get(972790981, 7)];
		if (disposition == null) {
			return null;
		}
		string[] parts = disposition.Split(new char[] { ';' });
		if (parts == null) {
			return null;
		}
		for (int index = 0; index < parts.Length; index++) {
			string part = parts[index];
			if (part == null) {
				continue;
			}
			part = part.Trim();
			string fileName = null;
			if (part.StartsWith(HardwareReport.DecodeString(2010649513, 8))) {
				// Takes the text from index 9 on, unless that character is '='.
				if (part.Length > 9 && part[9] != '=') {
					fileName = part.Substring(9);
				}
			} else if (part.StartsWith(MainPanelUpdater.LookupString(1043500963, 4))) {
				fileName = part.Substring(10);
				// After the ten-character prefix, a value such as "UTF-8''a.txt" has its first
				// quote at index 5 and a second quote at index 6, so the name becomes "a.txt".
				int quoteIndex = fileName.IndexOf('\'');
				if (quoteIndex != -1 && quoteIndex + 2 < fileName.Length && fileName[quoteIndex + 1] == '\'') {
					fileName = fileName.Substring(quoteIndex + 2);
				}
			}
			if (fileName == null) {
				continue;
			}
			fileName = fileName.Trim(new char[] { '"', ' ' });
			if (fileName.Equals(ResourceStrings.GetString(1229392316, 2))) {
				return null;
			}
			return fileName;
		}
		return null;
	}
		/// <summary>
		/// The bool is the timed-out flag of WaitOrTimerCallback. A timeout aborts the request and
		/// stores an error, which GetResponseWithRetry rethrows. Otherwise the response, or the
		/// exception from EndGetResponse, is stored.
		/// </summary>
		private static void Network_Available(Object objcfg,bool arg){
			WebRequestState asycn = (WebRequestState)objcfg;
			if(arg)
			{
				WebRequest olwebrrr = asycn.Request;
				if (olwebrrr != null)
				{
					olwebrrr.Abort();
					asycn.Request = null;
				}
				asycn.Response =  null;
				asycn.Error = new Exception(LookupKeys.Get(972791080, 4));
			}
			else
			{
				try {
					asycn.Response = asycn.Request.EndGetResponse(asycn.AsyncResult);
				} 
				catch (Exception ex) {		
					asycn.Response = null;
					asycn.Error = ex;
				}
			}
			
			  // Set on every path; without it, the thread waiting in GetResponseWithRetry would
			  // block forever.
			  asycn.CompletedSignal.Set();
		}
}
}
