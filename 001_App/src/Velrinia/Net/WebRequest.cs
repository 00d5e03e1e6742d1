using System;
using System.Net;
using System.Threading;
using System.Reflection;

namespace Velrinia.Net
{
	public class WebRequest
	{
		public static void normalizeUrl(ref string url)
		{
			if (url.Length > 10)
			{
				int idxEnd=url.IndexOf('/', 7);
				if (idxEnd == -1)
				{
					idxEnd = url.Length-1;
				}
				int dotsInDomainPart=0;
				for (int i=7; i<=idxEnd; i++)
				{
					if (url[i] == '.')
					{
						dotsInDomainPart++;
					}
				}
				if (dotsInDomainPart == 1)
				{
					if (char.ToLower(url[7])!='w' || char.ToLower(url[8])!='w' || char.ToLower(url[9])!='w')
					{
						url = url.Insert(7, "www.");
					}
				}
			}
		}

		/// <summary>
		/// Sets the private useUnsafeHeaderParsing flag through reflection. If s_NetConfig is still
		/// null, GetConfig is called first to load it. Any failure is swallowed, so the call may do
		/// nothing.
		/// </summary>
		public static void SetAllowUnsafeHeaderParsing( bool shouldUseUnsafeHeaderParsing )
		{
			try
			{
				FieldInfo aNetConfigField=typeof(HttpWebRequest).GetField("s_NetConfig", BindingFlags.NonPublic | BindingFlags.Static);
				object aInstance = aNetConfigField.GetValue(typeof(HttpWebRequest));
				if (aInstance == null)
				{
					typeof(HttpWebRequest).GetMethod("GetConfig", BindingFlags.NonPublic | BindingFlags.Static).Invoke(typeof(HttpWebRequest), null);
					aInstance = aNetConfigField.GetValue(typeof(HttpWebRequest));
				}
				Type aInstaceType = aInstance.GetType();
				FieldInfo aUseUnsafeHeaderParsingField=aInstaceType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic| BindingFlags.Instance);
				aUseUnsafeHeaderParsingField.SetValue(aInstance, shouldUseUnsafeHeaderParsing);
			}
			catch(Exception)
			{
			}
		}



	
		/// <summary>
		/// Follows up to 15 redirects itself. A failed attempt is retried up to 'retries' more
		/// times, with pauseSec seconds between tries. Returns null with errorMsg set when the URL
		/// cannot become a request or retries run out. webRequest is replaced on every attempt, so
		/// the caller always holds the request in flight.
		/// </summary>
		public static WebResponse getWebResponse(ref System.Net.WebRequest webRequest, 
			string url, 
			string referer, 
			NetworkCredential credential,
			WebProxy proxy,
			long fromByte, 
			long toByte, 
			int timeoutSec, 
			int retries, 
			int pauseSec,
			bool shouldAcceptAndReturnCookies, 
			CookieContainer cookieContainer,
			ref string errorMsg,
			ref string fileInfo,
			string userAgent,
			byte[] postData)
		{
			byte redirects=15;
			WebResponse response = null;
			if (webRequest != null)
			{
				webRequest.Timeout = 0;
				webRequest.Abort();
			}
			while (redirects>0)
			{
				if (response != null) 
				{
					// Each loop turn builds a new request, so the previous redirect or attempt
					// response is closed first to release its connection.
					response.Close();
				}
				try
				{
					int idx=url.LastIndexOf('#');
					if (idx!=-1)
					{
						//#fragments not supported by .net framework 1.1. 
						//On .net 4.0 it throw an exception 
						//The URI fragment is not valid. Parameter name: fragment
						url=url.Substring(0, idx);
					}
					webRequest = System.Net.WebRequest.Create(url);
				}
				catch (Exception exc)
				{
					errorMsg = exc.Message;
					return null;
				}
				bool isHttpWebRequest=false;
				bool isFtpWebRequest = webRequest.GetType().ToString().Equals("System.Net.FtpWebRequest");

				if (webRequest is HttpWebRequest)
				{
                    isHttpWebRequest = true;
                    HttpWebRequest httpWebRequest = (HttpWebRequest)webRequest;
					// Redirects are handled by the loop below, so cookies from every hop reach the
					// container and the hop limit stays here.
					httpWebRequest.AllowAutoRedirect = false;
					httpWebRequest.Pipelined = true;
					httpWebRequest.KeepAlive = true;
					//http://stackoverflow.com/questions/167420/how-to-get-around-system-net-protocol-violation-error-with-buggy-asp-net "Cannot set KeepAlive to value other than TRUE when ContentLength==-1"
					httpWebRequest.ProtocolVersion = new Version(1, 1);
					httpWebRequest.UserAgent = (userAgent==null) ? "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.0)" : userAgent;
					if (shouldAcceptAndReturnCookies)
					{
						httpWebRequest.CookieContainer = cookieContainer;
					}
					httpWebRequest.Accept = "*/*";
					httpWebRequest.Headers.Add("Pragma", "no-cache");
					httpWebRequest.Headers.Add("Cache-Control", "no-cache");
					httpWebRequest.Headers.Add("Accept-Language", "en-us,en");
					httpWebRequest.Headers.Add("Accept-Encoding", "gzip,deflate");
					httpWebRequest.Headers.Add("Accept-Charset", "ISO-8859-1,utf-8");
				}

				// A range is used only when both bounds are nonzero, and a negative start is
				// clamped to 0. toByte only gates the range: the HTTP range runs open-ended from
				// fromByte.
				if (fromByte != 0 && toByte != 0)
				{
					if (fromByte<0)
					{
						fromByte=0;
					}
					if (isHttpWebRequest)
					{
						((HttpWebRequest)webRequest).AddRange(fromByte);
					}
					else
					{
						if (fromByte!=1)
						{
							if (webRequest is FtpWebRequest || isFtpWebRequest)
							{
								Type t = webRequest.GetType(); 
								// ContentOffset is set by reflection, so the FTP transfer restarts
								// at fromByte.
								t.InvokeMember("ContentOffset", 
									BindingFlags.SetProperty, 
									null, webRequest, new object[] {fromByte}); 
							}
						}
					}
				}
				if (referer!=null && !referer.Equals(""))
				{
					if (isHttpWebRequest)
					{
						((HttpWebRequest)webRequest).Referer = referer;
					}
				}
				if (credential!=null)
				{
					webRequest.Credentials = credential;
				}
				if (proxy!=null)
				{
					webRequest.Proxy = proxy;
				}

				try
				{
					//POST?
					if (isHttpWebRequest && postData!=null)
					{
						HttpWebRequest postWebRequest=(HttpWebRequest)webRequest;
						postWebRequest.Method = "POST";
						postWebRequest.ContentType = "application/x-www-form-urlencoded";
						postWebRequest.ContentLength = postData.Length;

						// Get the request stream.
						System.IO.Stream aRequestStream = null;
						try
						{
							aRequestStream = postWebRequest.GetRequestStream ();
							aRequestStream.Write (postData, 0, postData.Length);
						}
						finally
						{
							if (aRequestStream != null)
							{
								aRequestStream.Close();
							}
						}
					}


					// Only non-HTTP requests on a version-1 runtime block. Everything else waits
					// asynchronously so TimeoutCallback can abort after timeoutSec seconds.
					if (isHttpWebRequest || Environment.Version.Major != 1)
					{
						IAsyncResult r=webRequest.BeginGetResponse(null, null);
						RequestState state = new RequestState(webRequest, r);
						// The wait fires once, either on completion or on timeout. The callback
						// always sets resetEvent, so the WaitOne below returns.
						ThreadPool.RegisterWaitForSingleObject(r.AsyncWaitHandle, new WaitOrTimerCallback(TimeoutCallback), state, timeoutSec*1000, true);
						state.resetEvent.WaitOne();
						response = state.response;
						if (state.exception!=null)
						{
							throw state.exception;
						}
					}
					else
					{
						webRequest.Timeout = timeoutSec*1000;
						response = webRequest.GetResponse();
					}
				}
				catch(Exception exc)
				{
					if (exc is WebException && ((WebException)exc).Response != null)
					{
						((WebException)exc).Response.Close();
					}
					if (webRequest == null)
					{
						//aborted by user?
						return null;
					}

					// retries counts extra attempts: with retries = 2 there are at most three
					// tries. A retry reuses the current URL, so redirects already followed are
					// kept.
					retries--;
					if (retries>=0)
					{
						if (pauseSec>0)
						{
							System.Threading.Thread.Sleep(pauseSec*1000);
						}
						continue;
					}
					else
					{
						errorMsg = exc.Message;
						return null;
					}
				}
				if (isHttpWebRequest)
				{
					HttpWebResponse httpResponse=(HttpWebResponse)response;
					/* important!!!
					 * all cookies must be put into the container because
					 * new HttpWebRequest(old.CookieContainer) behave different
					 * why? because it does not use the container but the CookieCollection!!!
					 */
					if (shouldAcceptAndReturnCookies)
					{
						try
						{
							// Cookie errors are ignored so that one bad cookie does not fail the
							// download.
							cookieContainer.Add(httpResponse.Cookies);
						}
						catch(Exception)
						{
						}
					}


					//redirect?
					if ((int)httpResponse.StatusCode>299)
					{
						// Any status above 299 that has a Location header is followed, including
						// 4xx and 5xx. Without Location the response is returned as is. A relative
						// location is resolved against the current URL.
						string location=response.Headers["Location"];
						if (location!=null)
						{
                            if (!Velrinia.Tool.Uri.isAbsoluteUri(location))
                            {
                                url=Tool.Uri.getAbsoluteUri(Tool.Uri.getPageBase(url), Tool.Uri.getRawFileName(url, '/'), location);
                            }
                            else 
                            {
                                System.Uri target;
                                if (!System.Uri.TryCreate(location, UriKind.Absolute, out target) ||
                                    (target.Scheme != System.Uri.UriSchemeHttp && target.Scheme != System.Uri.UriSchemeHttps && target.Scheme != System.Uri.UriSchemeFtp))
                                    return response;
                                url=location;
                            }
							// Only redirects use up this budget; failed attempts draw on retries
							// instead.
							redirects--;
							continue;
						}
					}
				}
				return response;
			}
			// Reached only after 15 redirects; errorMsg is left unchanged.
			return null;
		}


		//returns null if header is not set, or the file name as specified inside header
		public static string getHttpWebResponseHeaderContentDispositionFilename(HttpWebResponse webResponse)
		{
			// The first filename or filename* parameter decides. The value is unquoted but not
			// percent-decoded, so "filename*=UTF-8''a%20b.zip" yields "a%20b.zip".
			string val=webResponse.Headers["Content-Disposition"];
			if (val!=null)
			{
				//Content-Disposition: attachment; filename=xampp-1.8.0.zip
				//Content-Disposition: attachment;filename*=UTF-8''php5_nd_7.zip?asdf

				// 3.2.3. Parameter Value Character Set and Language Information

				//   Parameter values, including filenames, may require the encoding of
				//   non-ASCII characters.  A key requirement is to separate the character
				//   set issues and the algorithm for obtaining the filename (which is full
				//   of operating-system-specific details) as much as possible.  Another
				//   requirement is to not use RFC 2231 for cases where the filename
				//   parameter can fit within the RFC 2045 value syntax and where use of
				//   RFC 2047 encoding would render the filename unrecognizable by older
				//   Mail User Agents (MUAs).  For these reasons, and because special care
				//   for the "filename" parameter is needed as described above, character
				//   set and language information is not attached to ISO-8859-1 encoded
				//   "filename" parameters.  For other parameters of ISO-8859-1 values, or
				//   for other parameters that may require character set and language

				//   encoding information, and for the "filename*" parameter whenever it
				//   occurs, character set and language information is attached to the
				//   parameter value in order to allow for useful processing and display
				//   of the parameter value.  This information is encoded as follows:

				//   extended-initial-value := [charset] "'" [language] "'" extended-other-values

				//   charset := "UTF-8" / "ISO-8859-1" / "ISO-8859-2" /
				//              "ISO-8859-3" / "ISO-8859-4" / "ISO-8859-5" /
				//              "ISO-8859-6" / "ISO-8859-7" / "ISO-8859-8" /
				//              "ISO-8859-9" / "ISO-2022-JP" / "ISO-2022-JP-2" /
				//              "ISO-2022-KR" / "GB2312" / "BIG5" / mime-charset

				//   language := <Language-Tag, defined in [RFC1766]>

				//   mime-charset := <Any string that is allowed to label a body part
				//                    with the MIME Content-Type "charset"
				//                    parameter, as specified in [RFC2046]>

				//   For those parameters where the use of a character encoding as
				//   described above is allowed, character set and language information is
				//   encoded using the initial parameter value of " '" where ''
				//   is the character set name and  is the language.  Either
				//   the character set name or the language name or both may be empty.
				//   However, the single quotes are always required.

				string[] pair=val.Split(';');
				if (pair!=null)
				{
					for (int i=0; i<pair.Length; i++)
					{
						string attribute=pair[i];
						if (attribute!=null)
						{
							attribute=attribute.Trim();
							string filename=null;
							if (attribute.StartsWith("filename="))//not percent-encoded
							{
								if (attribute.Length>9 && attribute[9]!='=')
								{
									filename=attribute.Substring(9);
								}
							}
							else
							{
								if (attribute.StartsWith("filename*="))//percent-encoded RFC-2231
								{
									//<charset>"'"["lang tag"]"'"<encoded filename>
									filename=attribute.Substring(10);
									int quoteIdx=filename.IndexOf('\'');
									if (quoteIdx!=-1)//any charset? set?
									{
										// The prefix is dropped only when the language is empty
										// (two adjacent quotes). With "UTF-8'en'x.zip" the prefix
										// stays in the name.
										if (quoteIdx+2<filename.Length && filename[quoteIdx+1]=='\'')
										{
											filename=filename.Substring(quoteIdx+2);
										}
									}
								}
							}
							if (filename!=null)
							{
								filename=filename.Trim('\"', ' ');
								if (filename!=null && !filename.Equals(""))
								{
									return filename;
								}
								// A name that is empty after trimming ends the search, and later
								// parameters are not read.
								return null;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Runs on a thread-pool thread. On timeout it aborts the request and stores a timeout
		/// exception. Otherwise it stores the response or the exception from EndGetResponse. Either
		/// way it signals resetEvent.
		/// </summary>
		private static void TimeoutCallback(Object state, bool timedOut)
		{
			RequestState s = (RequestState)state;
			if (timedOut)
			{
				System.Net.WebRequest request=s.request;
				if (request!=null)
				{
					request.Abort();
					s.request = null;
				}
				s.response = null;
				s.exception = new Exception("Request timeout");
			} 
			else 
			{
				try
				{
					s.response = s.request.EndGetResponse(s.asyncResult);
				}
				catch(Exception exc)
				{
					s.response = null;
					s.exception = exc;
				}
			}
			s.resetEvent.Set();
		}
	}
	/// <summary>
	/// Carries one request's outcome from TimeoutCallback back to getWebResponse. resetEvent starts
	/// unsignaled and is set once response or exception is filled.
	/// </summary>
	public class RequestState
	{
		public System.Net.WebRequest request = null;
		public WebResponse response = null;
		public Exception exception = null;
		public ManualResetEvent resetEvent = new ManualResetEvent(false);
		public IAsyncResult asyncResult = null;
		public RequestState(System.Net.WebRequest wr, IAsyncResult ar)
		{
			this.request = wr;
			this.asyncResult = ar;
		}
	}
}
