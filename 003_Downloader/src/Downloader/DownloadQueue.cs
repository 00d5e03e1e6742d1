/*
 * Runs one background thread per queued MediaLink and keeps each worker in a list shared under a
 * lock. QueueDownload starts a worker that looks back through earlier failed entries in the form's
 * store. It fetches each one's page and reads a title from the raw HTML bytes, then uses the first
 * success to rename the job and drop matching neighbours. QueueRetryDownload starts a worker that
 * requests the job's own URL, drops the entry on a status above 299, or else updates its size and
 * state. Both thread bodies end by calling CancelDownload, which takes the worker out of the list
 * and calls its Stop. Every request goes through GetResponse, which shares one static cookie
 * container and waits at most 15000 ms for each response.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Resources;
using Microsoft.Win32;
namespace Downloader
{
  public partial class DownloadQueue
  {
    protected partial class DownloadWorker
    {
      /// <summary>
      /// Set by RunThread just before the thread starts; Stop passes it to StopThread, which
      /// returns at once while it is still null.
      /// </summary>
      private Thread thread = null;
      /// <summary>
      /// Compared by reference in CancelDownload, so a worker is found only through the same
      /// MediaLink object it was built with.
      /// </summary>
      private MediaLink job = null;
      public MediaLink Job { get { return job; } }
      private MainForm form = null;
      private DownloadQueue queue = null;

      public DownloadWorker(DownloadQueue queue, MainForm form, MediaLink job)
      {
        this.queue = queue;
        this.form = form;
        this.job = job;
      }

      /// <summary>
      /// Carries one asynchronous request between GetResponse and the wait callback: the callback
      /// fills Response or Error and then signals Completed.
      /// </summary>
      public class RequestState
      {
        public WebRequest Request = null;
        public WebResponse Response = null;
        public Exception Error = null;
        /// <summary>
        /// Starts unsignalled and is set exactly once, at the end of OnResponseWait, whichever
        /// branch ran; GetResponse blocks on it.
        /// </summary>
        public ManualResetEvent Completed = new ManualResetEvent(false);
        public IAsyncResult AsyncResult = null;
        public RequestState(WebRequest request, IAsyncResult asyncResult) { Request = request; AsyncResult = asyncResult; }
      };


      public static readonly char[] cookieSeparators = { '\r', '\n' };
      public static readonly char[] pairSeparators = { ';' };
      /// <summary>
      /// Advances position while the element read at it, cast to byte, equals any of the
      /// separators. It returns with position at the first element that is not a separator, or at
      /// data.Count. ParseLink uses it with SPACE_CHARS to step over whitespace after a meta tag
      /// name.
      /// </summary>
      public static void SplitCookieHeader(ref ArrayList data, ref int position, char[] separators)
      {
        while (position < data.Count)
        {
          bool matched = false;
          for (int index = 0; index < separators.Length; index++)
          {
            if ((byte)ListIndexer.Ⴜ(data, position, 708, 660) == separators[index])
            {
              matched = true;
              break;
            }
          }
          if (!matched)
            return;
          position++;
        }
      }

      /// <summary>
      /// Picks the encoding used to decode a page title. A named charset is tried first, then a
      /// table that maps normalized names and second-argument values to charset names, and last the
      /// fallback. ParseLink passes the page's content-language value as the second argument.
      /// </summary>
      public static System.Text.Encoding ResolveEncoding(string charset, string contentType)
      {
        System.Text.Encoding fallback = FormLayout.PickEncoding(373, 303);
        // Null arguments are replaced by looked-up strings so that every match below works on
        // non-null text.
        if (charset == null)
          charset = TrayController.LookupString(1607455946, 0);
        if (contentType == null)
          contentType = TrayController.LookupString(1607455950, 4);
        // When charset matches the first looked-up string, the named lookups are skipped; the
        // fallback is returned at once only if contentType also matches. Otherwise control goes on
        // to the mapping table.
        if (SettingsPanel.TextMatches(charset, TrayController.LookupString(1607455938, 8), 243, 229))
        {
          if (SettingsPanel.TextMatches(contentType, TrayController.LookupString(1607455948, 6), 843, 861))
            return fallback;
        }
        else
        {
          // Three attempts with different codes; the first that does not throw wins, and each
          // failure is swallowed so the next one runs.
          try
          {
            return OptionStore.OptionEntry.GetEncodingByName(charset, 891, 873);
          }
          catch
          {
          }
          try
          {
            return OptionStore.OptionEntry.GetEncodingByName(charset, 1004, 1022);
          }
          catch
          {
          }
          try
          {
            return OptionStore.OptionEntry.GetEncodingByName(charset, 484, 502);
          }
          catch
          {
          }
        }
        // Any exception in this block, including GetEncoding rejecting the chosen name, ends in
        // the fallback encoding.
        try
        {
          string name = ResourceLocator.NormalizeText(charset, 619, 554);
          string type = ResourceLocator.NormalizeText(contentType, 549, 612);
          // Checked in order and the first matching group sets charset. If no group matches,
          // charset keeps the value it entered the method with, not the normalized one.
          if (SettingsPanel.TextMatches(name, ControlLayout.Ⴄ(137165756, 7), 208, 198)
            || SettingsPanel.TextMatches(type, TrayController.LookupString(1607455644, 0), 244, 227))
            charset = TrayController.LookupString(1607455641, 3);
          else if (SettingsPanel.TextMatches(type, ControlLayout.Ⴄ(137165746, 3), 96, 118)
            || SettingsPanel.TextMatches(type, TrayController.LookupString(1607455624, 5), 42, 61)
            || SettingsPanel.TextMatches(type, ControlLayout.Ⴄ(137165744, 4), 567, 545)
            || SettingsPanel.TextMatches(type, TrayController.LookupString(1607455619, 8), 668, 651))
            charset = TrayController.LookupString(1607455737, 8);
          else if (SettingsPanel.TextMatches(name, ControlLayout.Ⴄ(137165738, 1), 211, 196)
            || SettingsPanel.TextMatches(type, TrayController.LookupString(1607455739, 5), 421, 435)
            || SettingsPanel.TextMatches(type, ControlLayout.Ⴄ(137165742, 5), 619, 636))
            charset = ControlLayout.Ⴄ(137165739, 5);
          else if (SettingsPanel.TextMatches(name, TrayController.LookupString(1607455718, 3), 819, 804)
            || SettingsPanel.TextMatches(type, ControlLayout.Ⴄ(137165722, 3), 991, 969)
            || SettingsPanel.TextMatches(type, TrayController.LookupString(1607455714, 7), 160, 183))
            charset = TrayController.LookupString(1607455719, 4);
          else if (SettingsPanel.TextMatches(type, ControlLayout.Ⴄ(137165725, 1), 22, 0)
            || SettingsPanel.TextMatches(type, TrayController.LookupString(1607455726, 4), 353, 374))
            charset = TrayController.LookupString(1607455699, 3);
          else if (SettingsPanel.TextMatches(type, ControlLayout.Ⴄ(137165716, 7), 26, 12)
            || SettingsPanel.TextMatches(type, TrayController.LookupString(1607455710, 5), 443, 428))
            charset = TrayController.LookupString(1607455684, 5);
          else if (SettingsPanel.TextMatches(type, ControlLayout.Ⴄ(137165717, 3), 307, 293)
            || SettingsPanel.TextMatches(type, TrayController.LookupString(1607455542, 0), 165, 178))
            charset = TrayController.LookupString(1607455551, 3);
          else if (type.Equals(ControlLayout.Ⴄ(137165709, 0)) || type.EndsWith(TrayController.LookupString(1607455532, 1)))
            charset = TrayController.LookupString(1607455531, 0);
          else if (type.Equals(TrayController.LookupString(1607455512, 0)) || type.EndsWith(ControlLayout.Ⴄ(137165700, 4)))
            charset = ControlLayout.Ⴄ(137165697, 7);
          else if (type.Equals(ControlLayout.Ⴄ(137165687, 0)) || type.EndsWith(TrayController.LookupString(1607455493, 2)))
            charset = TrayController.LookupString(1607455500, 1);
          else if (type.Equals(TrayController.LookupString(1607455604, 6)) || type.EndsWith(ControlLayout.Ⴄ(137165672, 2)))
            charset = ControlLayout.Ⴄ(137165666, 1);
          return Encoding.GetEncoding(charset);
        }
        catch
        {
          return fallback;
        }
      }

      /// <summary>
      /// Reads values until the read call returns -1 and stores each one as a byte in a new
      /// ArrayList. ParseLink then indexes the result byte by byte.
      /// </summary>
      public static ArrayList ReadStreamBytes(System.IO.Stream stream)
      {
        ArrayList bytes;
        int value;
        try
        {
          bytes = new ArrayList();
          while ((value = ListIndexer.ႥႷ(stream, 97, 82)) != -1)
            UrlPaths.AddItem(bytes, (byte)value, 278, 335);
          return bytes;
        }
        catch (System.Exception)
        {
          // A read failure discards everything read so far, so callers get null rather than a
          // partial page.
          return null;
        }
        finally
        {
          // Runs on both success and failure, so the stream is closed here and callers must not
          // reuse it.
          if (stream != null)
            stream.Close();
        }
      }

      /// <summary>
      /// Splits cookieText on ';' and then each pair on '='. Each cookie is added to the shared
      /// container with its name trimmed and the host of url as its domain.
      /// </summary>
      public static void LoadCookies(string url, string cookieText)
      {
        try
        {
          string[] pairs = UrlPaths.SplitString(cookieText, new char[] { ';' }, 757, 651);
          for (int index = 0; index < pairs.Length; index++)
          {
            string pair = pairs[index];
            string[] parts = UrlPaths.SplitString(pair, new char[] { '=' }, 156, 226);
            // The value part is not trimmed. An exception on any pair leaves the catch below to
            // end the loop, so pairs after it are not added.
            RequestParser.AddCookie(cookies, new System.Net.Cookie(parts[0].Trim(), parts[1], TrayController.LookupString(1607457974, 6), new Uri(url).Host), 697, 706);
          }
        }
        catch (Exception) { }
      }

      /// <summary>
      /// One container for all workers and threads: GetResponse attaches it to every request and
      /// adds each response's cookies back into it.
      /// </summary>
      static System.Net.CookieContainer cookies = new System.Net.CookieContainer();

      /// <summary>
      /// Wait callback for GetResponse. On time-out it aborts the request and stores an error;
      /// otherwise it completes the response and stores either it or the exception it threw.
      /// </summary>
      private static void OnResponseWait(object state, bool timedOut)
      {
        RequestState requestState = (RequestState)state;
        if (timedOut)
        {
          WebRequest request = requestState.Request;
          if (request != null)
          {
            DownloadQueue.AbortRequest(request, 193, 204);
            // Clearing Request here means the state no longer holds the aborted request.
            requestState.Request = null;
          }
          requestState.Response = null;
          requestState.Error = new Exception(ControlLayout.Ⴄ(137165656, 8));
        }
        else
        {
          try
          {
            requestState.Response = ControlCasts.ႳႷ(requestState.Request, requestState.AsyncResult, 547, 603);
          }
          catch (Exception error)
          {
            requestState.Response = null;
            requestState.Error = error;
          }
        }
        // Signalling last ensures GetResponse reads Response and Error only after both have been
        // written.
        requestState.Completed.Set();
      }

      /// <summary>
      /// Sends a GET-style request built from url, an optional user agent, referer and cookie text,
      /// and blocks until a response, an error or the 15000 ms wait ends. An HTTP error status is
      /// returned as its response; any other failure returns null.
      /// </summary>
      public static System.Net.HttpWebResponse GetResponse(string url, string userAgent, string referer, string cookieText)
      {
        // attempts is never decremented in the loop, so the loop ends only through a return or a
        // break.
        byte attempts = 15;
        int retries = 0;
        int delay = 3;
        System.Net.HttpWebResponse response = null;
        while (attempts > 0)
        {
          // Closes the response left from an earlier pass before a new request is built; on the
          // first pass response is still null.
          if (response != null)
          {
            try
            {
              MediaLink.CloseResponse(response, 431, 449);
            }
            catch
            {
            }
          }
          DownloadQueue.CompareText(url, ControlLayout.Ⴄ(137166007, 1), 283, 326);
          System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)SyncList.CreateRequest(url, 626, 551);
          ControlCasts.ႳႥ(request, false, 697, 641);
          ControlCasts.ႳႥ(request, true, 296, 273);
          Server.ClientConnection.SetKeepAlive(request, true, 573, 581);
          SyncList.SetProtocolVersion(request, new Version(1, 1), 707, 752);
          MainFormCommands.SetRequestHeaders(request, userAgent == null ? TrayController.LookupString(1607457976, 4) : userAgent, 348, 298);
          MainFormCommands.SetRequestHeaders(request, TrayController.LookupString(1607457932, 7), 50, 69);
          // Attaches the shared cookie container before cookies from cookieText are loaded into
          // it.
          CharAccess.ႰႥ(request, cookies, 499, 385);
          // cookieText and referer are applied only when non-null and not equal to the looked-up
          // strings they are compared with.
          if (cookieText != null)
          {
            if (!SettingsPanel.TextMatches(cookieText, TrayController.LookupString(1607455948, 6), 783, 793))
              LoadCookies(url, cookieText);
          }
          if (referer != null)
          {
            if (!SettingsPanel.TextMatches(referer, TrayController.LookupString(1607455950, 4), 451, 469))
              RequestParser.SetReferer(request, referer, 1004, 908);
          }
          System.IAsyncResult asyncResult;
          RequestState state;
          try
          {
            asyncResult = ResourceLocator.BeginResponse(request, null, null, 554, 547);
            state = new RequestState(request, asyncResult);
            // The 15000 passed here bounds the wait per attempt; OnResponseWait runs when the
            // response arrives or the time runs out.
            MessageDialog.RegisterWait(asyncResult.AsyncWaitHandle, new WaitOrTimerCallback(OnResponseWait), state, 15000, true, 0, 66);
            // Blocks this worker thread until OnResponseWait has filled the state, so response and
            // Error are read only after they are set.
            MessageDialog.WaitForHandle(state.Completed, 847, 771);
            response = state.Response as System.Net.HttpWebResponse;
            if (state.Error != null)
              throw state.Error;
          }
          catch (Exception error)
          {
            // An error status (not found, server error) comes back as its response, so the
            // caller sees the status.
            System.Net.WebException webError = error as System.Net.WebException;
            if (webError != null && webError.Response is System.Net.HttpWebResponse)
              return (System.Net.HttpWebResponse)webError.Response;
            // retries starts at 0, so the first non-HTTP failure makes it -1, the test fails and
            // the loop breaks without sleeping. The delay applies only when retries starts higher.
            if (--retries > -1)
            {
              if (delay > 0)
                System.Threading.Thread.Sleep(delay * 1000);
              continue;
            }
            break;
          }
          try
          {
            // Cookies set by the server go into the shared container for later requests; failures
            // here do not affect the returned response.
            cookies.Add(response.Cookies);
          }
          catch (Exception)
          {
          }
          return response;
        }
        // Reached only through the break, after a failure that carried no HTTP response.
        if (response != null)
        {
          try
          {
            ((System.Net.WebResponse)response).Close();
          }
          catch
          {
          }
        }
        return null;
      }

      /// <summary>
      /// Accepts a response only when it is non-null and has status 200. The value read from the
      /// response must also pass its two prefix checks, and the body must be of unknown length or
      /// at least 5120 bytes.
      /// </summary>
      public static bool IsValidResponse(System.Net.HttpWebResponse response)
      {
        if (response == null)
          return false;
        // Any other status, including redirects and 206, fails here.
        if (((int)ListIndexer.ႥႠ(response, 238, 248)) != 200)
          return false;
        if (ListIndexer.ႥႨ(response, 994, 914) != null)
        {
          if (!CastHelper.StartsWithText(ListIndexer.ႥႨ(response, 361, 281), TrayController.LookupString(1607457993, 2), 229, 134))
            return false;
          if (CastHelper.StartsWithText(ListIndexer.ႥႨ(response, 716, 700), TrayController.LookupString(1607457841, 1), 632, 539))
            return false;
        }
        // -1 means the server sent no Content-Length, so the size test is skipped; for example a
        // 4096-byte body with a length header is rejected below.
        if (response.ContentLength == -1)
          return true;
        if (response.ContentLength < 5120)
          return false;
        return true;
      }

      /// <summary>
      /// Returns the body bytes of a valid response, or null. The response is handed back through
      /// the ref parameter so the caller can close it in its own finally.
      /// </summary>
      public static ArrayList FetchBytes(string url, string userAgent, ref System.Net.HttpWebResponse response)
      {
        response = DownloadWorker.GetResponse(url, userAgent, null, null);
        if (DownloadWorker.IsValidResponse(response))
          return DownloadWorker.ReadStreamBytes(OptionStore.OpenResponseStream(response, 972, 976));
        if (response != null)
          response.Close();
        return null;
      }

      /// <summary>
      /// Whitespace skipped after "&lt;meta" before ParseLink looks at the attribute name.
      /// </summary>
      public static readonly char[] SPACE_CHARS = {'\r', '\n', ' ', '\t'};

      /// <summary>
      /// Scans raw page bytes for a title and meta tags and decodes the title with the charset and
      /// language found. It returns null for pages under 5120 bytes or pages with no meta tag whose
      /// first attribute starts with 'n'.
      /// </summary>
      public static string ParseLink(ref ArrayList pageSrc)
      {
        if (pageSrc.Count < 5120)
          return null;
	  
		// mataFound marks that the title has been captured, titleStart is the first title byte,
		// and langFound marks a meta tag whose attribute starts with 'n'.
		int titleStart = -1;
	    bool mataFound = false;
		bool langFound = false;
		byte[] title = null;
		string pageCharSet = null;
		string pageLang = null;

		for (int i = 0; i < pageSrc.Count; i++)
		{
		  // Stops scanning early once the title, that meta tag, a charset and a language value
		  // have all been seen.
		  if (mataFound)
		    if (langFound && pageCharSet != null && pageLang != null)
		      break;

          // '<' = 60
		  if ((byte)pageSrc[i] == 60)
		  {
		    // Title capture runs only until a title is found. For "<title>Abc</title>" with '<' at
		    // 100, titleStart becomes 107; the '<' at 110 followed by '/' gives len 3 and copies
		    // "Abc".
		    if (!mataFound)
            {
              // 'title' = {116, 105, 116, 108, 101}
              // 'TITLE' = {84, 73, 84, 76, 69}
		      if (titleStart != -1)
		      {
                // Any "</" after the title start ends the title, whatever tag it closes.
                if (i + 1 < pageSrc.Count && (byte)pageSrc[i + 1] == 47)
                {
                  // Title end found
			      int len = i - titleStart;
			      title = new byte[len];
			      for (int j = 0; j < len; j++)
			      {
			        byte ch = (byte)pageSrc[titleStart];
			        title[j] = ch;
			        ++titleStart;
			      }
          	      mataFound = true;
			      continue; // continue outer for loop
				}
              }
              else if (i + 7 < pageSrc.Count
			      && (((byte)pageSrc[i + 1] == 116 && (byte)pageSrc[i + 2] == 105 && (byte)pageSrc[i + 3] == 116 && (byte)pageSrc[i + 4] == 108 && (byte)pageSrc[i + 5] == 101)
                      || ((byte)pageSrc[i + 1] == 84  && (byte)pageSrc[i + 2] == 73  && (byte)pageSrc[i + 3] == 84  && (byte)pageSrc[i + 4] == 76  && (byte)pageSrc[i + 5] == 69)
			         )
			     )
			  {
                // Title start found
                titleStart = i + 7;
			    // Skips the meta test for this '<', since it already opened the title tag.
			    continue; // continue outer for loop
			  }
			}

            // 'meta' = {109, 101, 116, 97}
            // 'META' = {77,  69,  84,  65}
            if (i + 15 < pageSrc.Count
				&& (((byte)pageSrc[i + 1] == 109 && (byte)pageSrc[i + 2] == 101 && (byte)pageSrc[i + 3] == 116 && (byte)pageSrc[i + 4] == 97)
				    ||((byte)pageSrc[i + 1] == 77  && (byte)pageSrc[i + 2] == 69  && (byte)pageSrc[i + 3] == 84  && (byte)pageSrc[i + 4] == 65)
				   )
			   )
			{
			  // j starts just past "<meta"; only lowercase or uppercase spellings were matched
			  // above.
			  int j = i + 5;

			  SplitCookieHeader(ref pageSrc, ref j, SPACE_CHARS);

			  // The first meta tag whose attribute starts with 'n' only sets langFound; its
			  // content is not read.
			  if (!langFound
			      && j < pageSrc.Count
				  // 'n' = 110
				  && (byte)pageSrc[j] == 110
				 )
			  {
			    langFound = true;
				continue;  // continue outer for loop
			  }
              // 'charset' = {99, 104, 97, 114, 115, 101, 116}
              // 'CHARSET' = {67, 72, 65, 82, 83, 69, 84}
              else if (j + 7 < pageSrc.Count
			      && (((byte)pageSrc[j] == 99 && (byte)pageSrc[j + 1] == 104 && (byte)pageSrc[j + 3] == 114 && (byte)pageSrc[j + 4] == 115 && (byte)pageSrc[j + 6] == 116)
			         ||((byte)pageSrc[j] == 67 && (byte)pageSrc[j + 1] == 72 && (byte)pageSrc[j + 3] == 82 && (byte)pageSrc[j + 4] == 83 && (byte)pageSrc[j + 6] == 84)
					 )
				 ) // charset found
			  {
			    // For <meta charset="utf-8" /> the text up to '>' is ="utf-8" / and the trim
			    // leaves utf-8.
			    int k = j + 7;

                string rest = "";
                for (; k < pageSrc.Count; k++)
                {
                  char ch = (char)(byte)pageSrc[k];
                  if (ch == '>')
                    break;
                  rest += ch;
                }
				// A tag with nothing before '>' leaves pageCharSet unchanged.
				if(rest.Equals(""))
				  continue; // continue outer for loop

                pageCharSet = rest.Trim(new char[] {'=', '\'', '"', '/', ' ', '\r', '\n', '\t'});

				continue; // continue outer for loop
              }
              // 'http-equiv' = {104, 116, 116, 112, 45, 101, 113, 117, 105, 118}
              // 'HTTP-EQUIV' = {72,  84,  84,  80,  45,  69,  81,  85,  73,  86}
              else if (j + 5 < pageSrc.Count
			      && (((byte)pageSrc[j] == 104 && (byte)pageSrc[j + 2] == 116 && (byte)pageSrc[j + 3] == 112 && (byte)pageSrc[j + 5] == 101)
			        ||((byte)pageSrc[j] == 72 && (byte)pageSrc[j + 2] == 84 && (byte)pageSrc[j + 3] == 80 && (byte)pageSrc[j + 5] == 69)
				   )
                 ) // HTTP-EQUIV found
			  {
			    // k skips the ten characters of "http-equiv"; the rest of the tag is searched
			    // case-insensitively but cut from the original text, so the value keeps its case.
			    int k = j + 10;
                string rest = "";
                for (; k < pageSrc.Count; k++)
                {
                  char ch = (char)(byte)pageSrc[k];
                  if (ch == '>')
                    break;
                  rest += ch;
                }

			    if (!rest.Equals(""))
				{
                  string rest_lower = rest.ToLower();

				  // For content="text/html; charset=utf-8", the text after "charset=" trims to
				  // utf-8.
				  int m = rest_lower.IndexOf("charset=");

				  if (m != -1) // 'charset=' found
                    pageCharSet = rest.Substring(m + 8).Trim(new char[] {'\'', '"', '/', ' ', '\r', '\n', '\t'});
				  else
				  {
					// A content value is taken as the language only when the same tag also
					// mentions content-language.
					m = rest_lower.IndexOf("content=");
					if (m != -1 && rest_lower.IndexOf("content-language") != -1)
                      pageLang = rest.Substring(m + 8).Trim(new char[] {'\'', '"', '/', ' ', '\r', '\n', '\t'});
				  }
				}

				continue; // continue outer for loop
			  }
			}
		  }
		}

		// Without the 'n' meta tag the page yields no title, even when a title was captured.
		if (!langFound)
		  return null;

		string pageTitle = null;
		// The language value goes in as the second argument, which ResolveEncoding matches against
		// its table.
		Encoding pageEncoding = ResolveEncoding(pageCharSet, pageLang);
		pageTitle = pageEncoding.GetString(title);

		if (pageTitle != null)
		  return pageTitle;

		return null;
      }

      /// <summary>
      /// Returns true when the link has, or now gets, a URL that is not the failure marker. The
      /// fetch uses Details.Root and the link's Header as user agent; on failure the Url is set to
      /// the marker and Item.Source is prefixed.
      /// </summary>
      private static bool TryResolveLink(MediaLink link)
      {
        ArrayList data;
        string found;
        // A link that already has a URL is not fetched. It counts as resolved only when that URL
        // is not the marker of a failed resolution.
        if (link.HasUrl())
          return link.IsUrlMarkedFailed() == false;
        System.Net.HttpWebResponse response = null;
        try
        {
          string url = link.Details.Root;
          // FetchBytes leaves the response in the local variable so the finally below can close it
          // on every path.
          data = FetchBytes(url, link.Header, ref response);
          if (data != null)
          {
            found = ParseLink(ref data);
            if (found != null)
            {
              // A title equal to the marker string counts as failure, so the marker cannot be
              // stored as a real URL.
              if (!SettingsPanel.TextMatches(found, TrayController.LookupString(1607455951, 5), 937, 959))
              {
                link.Url = found;
                link.Item.Source = ControlLayout.ႰႣ(ControlLayout.Ⴄ(137165636, 6), found, ControlLayout.Ⴄ(137166058, 1), link.Item.Source, 890, 828);
                return true;
              }
            }
          }
        }
        catch (Exception) { }
        finally
        {
          // Closes the response whether parsing succeeded, failed or threw.
          if (response != null)
            MediaLink.CloseResponse(response, 261, 363);
        }
        // Writing the marker makes later calls return false at once through the HasUrl check,
        // without fetching again.
        link.Url = TrayController.LookupString(1607455951, 5);
        link.Item.Source = TrayController.LookupString(1607457831, 2) + link.Item.Source;
        return false;
      }

      /// <summary>
      /// Thread body for QueueDownload and the final step of CheckLink; it ends by calling
      /// CancelDownload for this job in every case.
      /// </summary>
      void ResolveFailedLinks()
      {
        // With this option off, nothing is resolved and only the final CancelDownload runs.
        if (form.Options.Options.bv)
        {
          ArrayList failed = null;
          int position = -1;
          // The store is read under its sync root; the network fetches below run outside the lock
          // so other threads can use the store meanwhile.
          lock (UrlDecoder.GetSyncRoot(form.Store.Items, 285, 360))
          {
            position = form.Store.IndexOf(job);
            // Walks backwards from the entry before the job. If the job is not in the store,
            // IndexOf gives -1 and the loop does not run.
            for (int index = position - 1; index >= 0; index--)
            {
              MediaLink link = ListIndexer.Ⴜ(form.Store.Items, index, 986, 906) as MediaLink;
              if (link == null)
                continue;
              if (link.Item == null)
                continue;
              if (link.Item.Kind != LoadState.Failed)
                continue;
              if (failed == null)
                failed = new ArrayList();
              UrlPaths.AddItem(failed, link, 456, 401);
              // Collects failed entries until one with a real URL, which is kept as the last
              // candidate.
              if (link.HasUrl() && !link.IsUrlMarkedFailed())
                break;
            }
          }
          if (failed == null)
            return;
          MediaLink resolved = null;
          // Candidates are tried nearest first and the first success stops the loop.
          foreach (MediaLink candidate in failed)
          {
            if (TryResolveLink(candidate))
            {
              resolved = candidate;
              break;
            }
          }
          lock (UrlDecoder.GetSyncRoot(form.Store.Items, 949, 960))
          {
            if (resolved != null)
            {
              // The job is renamed from the resolved entry's URL before its neighbours are
              // compared.
              form.SanitizeFileName(job, resolved.Url);
              if (position != -1)
              {
                // position was taken under the earlier lock; if the store changed in between, the
                // job is looked up again.
                if (position < ListCounter.Ⴍ(form.Store.Items, 195, 231) && ListIndexer.Ⴜ(form.Store.Items, position, 471, 391) != (object)job)
                  position = form.Store.IndexOf(job);
                int index = position - 1;
                while (index >= 0)
                {
                  // Dropping items can shrink the store below index, so the job's position is
                  // recomputed and the walk restarts just before it.
                  if (index >= ListCounter.Ⴍ(form.Store.Items, 462, 490))
                  {
                    position = form.Store.IndexOf(job);
                    if (position == -1)
                      break;
                    index = position - 1;
                  }
                  MediaLink sibling = null;
                  try
                  {
                    sibling = ListIndexer.Ⴜ(form.Store.Items, index, 5, 85) as MediaLink;
                  }
                  catch
                  {
                    break;
                  }
                  // A non-MediaLink entry or a failed read ends the walk.
                  if (sibling == null)
                    break;
                  // Entries of another Kind are passed over without ending the walk.
                  if (sibling.Item.Kind == job.Item.Kind)
                  {
                    // The first same-Kind entry with a different Source ends the walk.
                    if (!SettingsPanel.TextMatches(sibling.Item.Source, job.Item.Source, 977, 967))
                      break;
                    // A same-Kind neighbour is dropped when both labels are set and equal. It is
                    // also dropped when its Root contains the looked-up text and its label parses
                    // below 8388608.
                    if (sibling.Details.Label != null && job.Details.Label != null)
                    {
                      if (SettingsPanel.TextMatches(sibling.Details.Label, job.Details.Label, 339, 325))
                        form.DropItem(sibling);
                      else if (AppHost.IndexOfText(sibling.Details.Root, ControlLayout.Ⴄ(137165628, 5), 498, 509) != -1
                        && MessageDialog.ParseLong(sibling.Details.Label, 362, 360) < 8388608)
                        form.DropItem(sibling);
                    }
                  }
                  index--;
                }
              }
            }
            // Removes failed entries that were never given a URL, or whose URL is the failure marker.
            foreach (MediaLink entry in failed)
            {
              // Entries that resolved keep their place, since their Url is set and not the marker.
              if (entry.Url == null || (entry.HasUrl() && entry.IsUrlMarkedFailed()))
                form.Store.Items.Remove(entry);
            }
          }
        }
        // Runs whether or not the option was on, removing this worker from the queue's list.
        queue.CancelDownload(job);
      }

      public void Stop()
      {
        DownloadQueue.StopThread(thread);
      }


      /// <summary>
      /// The thread runs in the background at highest priority in a single-threaded apartment. The
      /// worker is added to the queue's list only after the thread has started.
      /// </summary>
      private void RunThread(ThreadStart start)
      {
        thread = new Thread(start);
        OptionStore.OptionEntry.SetBackgroundThread(thread, true, 801, 839);
        UrlPaths.SetThreadPriority(thread, ThreadPriority.Highest, 464, 509);
        OptionStore.SetApartmentState(thread, ApartmentState.STA, 587, 571);
        thread.Name = ControlLayout.Ⴄ(137165620, 0);
        thread.Start();
        queue.AddWorker(this);
      }

      /// <summary>
      /// Starts a thread running ResolveFailedLinks for this job.
      /// </summary>
      public void Start()
      {
        RunThread(new ThreadStart(ResolveFailedLinks));
      }

      /// <summary>
      /// A status above 299 marks a bad link and the entry is dropped (as the readable twin does). Otherwise the size
      /// and state are updated, and a final state starts recovery from the neighbouring entries on
      /// this same thread.
      /// </summary>
      private void CheckLink()
      {
        bool unresolved = false;
        bool unreachable;
        System.Net.HttpWebResponse response = null;
        try
        {
          if (MainForm.IsUnresolved(job))
            unresolved = true;
          // The job's Root is requested with its Header as user agent, Details.Address as referer
          // and Details.Token as cookie text.
          response = GetResponse(job.Details.Root, job.Header, job.Details.Address, job.Details.Token);
          unreachable = false;
          if (response != null)
          {
            // A null response is not treated as unreachable; the entry stays and gets the
            // looked-up placeholder values below.
            if (((int)ListIndexer.ႥႠ(response, 87, 65)) > 299)
              unreachable = true;
          }
          if (unreachable)
          {
            form.DropItem(job);
          }
          else
          {
            // The size column gets the formatted content length and the length column the raw
            // number.
            string size = response != null ? MediaLink.FormatSize(TrayController.GetContentLength(response, 225, 201).ToString()) : TrayController.LookupString(1607455947, 1);
            string length = response != null ? TrayController.GetContentLength(response, 777, 801).ToString() : TrayController.LookupString(1607457824, 0);
            form.UpdateItemState(job, size, length, response == null ? TrayController.LookupString(1607455947, 1) : ListIndexer.ႥႨ(response, 123, 11), job.Item.Kind);
            // ResolveFailedLinks runs on this same thread and calls CancelDownload itself before
            // the finally below calls it again.
            if (form.IsFinalState(job.Item.Kind))
              this.ResolveFailedLinks();
          }
        }
        catch (Exception) { }
        finally
        {
          if (response != null)
          {
            try
            {
              ((System.Net.WebResponse)response).Close();
            }
            catch
            {
            }
          }
          // Runs after every outcome, including exceptions swallowed above.
          queue.CancelDownload(job);
        }
      }


      /// <summary>
      /// Starts a thread running CheckLink for this job.
      /// </summary>
      public void StartDownload()
      {
        RunThread(new ThreadStart(CheckLink));
      }

    }
    /// <summary>
    /// Shared by all worker threads, so every access below locks on the list itself.
    /// </summary>
    private ArrayList workers = null;
    private MainForm form = null;

    public DownloadQueue(MainForm owner)
    {
      form = owner;
      // Called with 1024 once per queue, before any worker exists.
      RequestParser.ThrottleConnections(1024, 391, 407);
      workers = new ArrayList();
    }

    public void QueueDownload(MediaLink link)
    {
      DownloadWorker worker = new DownloadWorker(this, form, link);
      worker.Start();
    }

    /// <summary>
    /// Unlike QueueDownload, the worker first requests the link itself and resolves neighbours only
    /// when the job ends in a final state.
    /// </summary>
    public void QueueRetryDownload(MediaLink link)
    {
      DownloadWorker worker = new DownloadWorker(this, form, link);
      worker.StartDownload();
    }

    protected void AddWorker(DownloadWorker worker)
    {
      lock (workers)
      {
        UrlPaths.AddItem(workers, worker, 993, 952);
      }
    }

    /// <summary>
    /// Finds the first worker whose Job is the same object as link, removes it and calls its Stop;
    /// exceptions from either step are ignored.
    /// </summary>
    public void CancelDownload(MediaLink link)
    {
      DownloadWorker worker = null;
      lock (workers)
      {
        foreach (DownloadWorker current in workers)
        {
          worker = current;
          if (worker.Job == link)
          {
            try
            {
              UrlPaths.RemoveItem(workers, worker, 92, 60);
              worker.Stop();
            }
            catch { }
            // Leaving the loop right after removal keeps the ArrayList enumerator from advancing
            // over the changed list, which would throw.
            break;
          }
        }
      }
    }

    /// <summary>
    /// Does nothing for null. When bit 32 of the value read from the thread is set, the thread is
    /// interrupted first; Abort is then tried in every case, with failures ignored.
    /// </summary>
    public static void StopThread(System.Threading.Thread thread)
    {
      if (thread == null)
        return;
      try
      {
        if (((int)ListCounter.Ⴗ(thread, 956, 986) & 32) != 0)
          UrlPaths.InterruptThread(thread, 575, 515);
      }
      catch { }
      try
      {
        thread.Abort();
      }
      catch { }
    }

    /// <summary>
    /// Stops every worker and empties the list under one lock, so no worker can be added or
    /// cancelled halfway through.
    /// </summary>
    public void StopAll()
    {
      lock (workers)
      {
        foreach (DownloadWorker worker in workers)
        {
          worker.Stop();
        }
        workers.Clear();
      }
    }

    /// <summary>
    /// Returns defaultValue when key has no value named name.
    /// </summary>
    internal static object GetRegistryValue(Microsoft.Win32.RegistryKey key, string name, object defaultValue, int code1, int code2)
    {
      return key.GetValue(name, defaultValue);
    }

    internal static void SetTextAlign(System.Windows.Forms.Label label, System.Drawing.ContentAlignment alignment, int code1, int code2)
    {
      label.TextAlign = alignment;
    }

    internal static System.Drawing.Bitmap IconToBitmap(System.Drawing.Icon icon, int code1, int code2)
    {
      return icon.ToBitmap();
    }

    internal static void ExitApplication(int code1, int code2)
    {
      System.Windows.Forms.Application.Exit();
    }

    internal static System.Net.Sockets.Socket AcceptSocket(System.Net.Sockets.Socket socket, int code1, int code2)
    {
      return socket.Accept();
    }

    internal static System.Windows.Forms.DialogResult ShowMessage(System.Windows.Forms.IWin32Window owner, string text, int code1, int code2)
    {
      return System.Windows.Forms.MessageBox.Show(owner, text);
    }

    /// <summary>
    /// code2 XOR code1 picks the action: 107 suspends layout, 108 shows and 109 hides the control;
    /// any other result does nothing.
    /// </summary>
    internal static void SetControlVisible(System.Windows.Forms.Control control, int code1, int code2)
    {
      switch (code2 ^ code1)
      {
        case 107:
          control.SuspendLayout();
          break;
        case 108:
          control.Show();
          break;
        case 109:
          control.Hide();
          break;
      }
    }

    /// <summary>
    /// Returns null when the subkey does not exist.
    /// </summary>
    internal static Microsoft.Win32.RegistryKey OpenRegistrySubKey(Microsoft.Win32.RegistryKey key, string name, bool writable, int code1, int code2)
    {
      return key.OpenSubKey(name, writable);
    }

    internal static void SetPictureSizeMode(System.Windows.Forms.PictureBox picture, System.Windows.Forms.PictureBoxSizeMode mode, int code1, int code2)
    {
      picture.SizeMode = mode;
    }

    /// <summary>
    /// When code2 XOR code1 is 93, for example 283 and 326, it returns the last index of value in
    /// text; otherwise it returns the ordinal-style CompareTo result.
    /// </summary>
    internal static int CompareText(string text, string value, int code1, int code2)
    {
      if ((code2 ^ code1) == 93)
        return text.LastIndexOf(value);
      return text.CompareTo(value);
    }

    /// <summary>
    /// Aborting an HttpWebRequest with a pending asynchronous call makes that call complete with a
    /// WebException.
    /// </summary>
    internal static void AbortRequest(System.Net.WebRequest request, int code1, int code2)
    {
      request.Abort();
    }

    /// <summary>
    /// Returns null when resources has no object named name.
    /// </summary>
    internal static object GetResourceObject(System.Resources.ResourceManager resources, string name, int code1, int code2)
    {
      return resources.GetObject(name);
    }
  }
}
