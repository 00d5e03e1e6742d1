/*
 * Looks up details for captured media entries on separate foreground threads. Each lookup creates
 * a MediaInfoHelperThread, which starts its own thread and registers itself in threadList, so it
 * can later be aborted alone by its MediaInfo or together with all others. The media lookup sends
 * one HTTP request with the entry's user agent, referer and cookie, and removes the entry when the
 * status is above 299. Otherwise it hands size and content type back to MediaGrabber and, where
 * the media type calls for it, searches earlier web-page entries for a title to rename the entry
 * with. All requests share one static CookieContainer, and threads unregister themselves at the
 * end of their work.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Text;
using System.Collections;

using Velrinia.Application.MediaGrabber.Model;

namespace Velrinia.Application.MediaGrabber.Controller
{
  public class MediaInfoHelper
  {
    /// <summary>
    /// Holds the threads currently working, added after they start and removed by removeThread or
    /// abortThreads; every access locks the list itself.
    /// </summary>
    private ArrayList threadList = null;
    private MediaGrabber mainApp = null;

    public MediaInfoHelper(MediaGrabber mainApp)
    {
      this.mainApp = mainApp;
      // Raises the process-wide per-host connection limit so many helper threads can hold requests
      // to the same server at once.
      ServicePointManager.DefaultConnectionLimit = 1024;
      threadList = new ArrayList();
    }

    /// <summary>
    /// Returns at once; the title lookup runs on a new thread.
    /// </summary>
    public void initWebPageTitle(MediaInfo mi)
    {
      MediaInfoHelperThread t = new MediaInfoHelperThread(this, mainApp, mi);
      t.initWebPageTitle();
    }

    /// <summary>
    /// Returns at once; the request, and any title lookup that follows it, runs on a new thread.
    /// </summary>
    public void initMediaInfo(MediaInfo mi)
    {
      MediaInfoHelperThread t = new MediaInfoHelperThread(this, mainApp, mi);
      t.initMediaInfo();
    }

    protected void addThread(MediaInfoHelperThread t)
    {
      lock (threadList)
      {
        threadList.Add(t);
      }
    }

    /// <summary>
    /// Matches by reference to the MediaInfo, so only the first thread registered for that entry is
    /// removed and aborted; an entry with no thread changes nothing.
    /// </summary>
    public void removeThread(MediaInfo mi)
    {
      lock (threadList)
      {
        foreach (MediaInfoHelperThread t in threadList)
        {
          if ((object)t.MediaInfo == mi)
          {
            try
            {
              // The loop has to end right after Remove, because changing an ArrayList invalidates
              // the foreach enumerator walking it.
              threadList.Remove(t);
              t.abort();
              break;
            }
            catch {break;}
          }
        }
      }
    } 

    /// <summary>
    /// A thread blocked in Sleep, Wait or Join is interrupted first and then aborted; null is
    /// ignored and exceptions from either step are swallowed.
    /// </summary>
    public static void abortThread(Thread thread)
    {
      if(thread == null) return;
            
      try
      { 
        if((thread.ThreadState & ThreadState.WaitSleepJoin) != 0)
          thread.Interrupt(); 
      }
      catch {}

      try{thread.Abort();}catch{}
    }

    /// <summary>
    /// Aborts every registered thread and empties the list under one lock.
    /// </summary>
    public void abortThreads()
    {
      lock (threadList)
      {
        foreach (MediaInfoHelperThread t in threadList)
          t.abort();
        threadList.Clear();
      }
    }

    /// <summary>
    /// Pairs one MediaInfo with the thread working on it; the static members are HTTP and byte
    /// helpers shared by both kinds of work.
    /// </summary>
    protected class MediaInfoHelperThread
    {
      /// <summary>
      /// isWebPage rejects responses that declare fewer bytes than this.
      /// </summary>
      private const int PAGE_CONTENT_LENGTH_TO_IGNORE = 5120;

      public MediaInfo MediaInfo
      {
        get{return mediaInfo;}
      }
      private Thread thread = null;
      private MediaInfo mediaInfo = null;
      private MediaGrabber mainApp = null;
      private MediaInfoHelper mediaInfoHelper = null;
      /// <summary>
      /// Static, so cookies from any response or cookie header go out with later requests from
      /// every thread.
      /// </summary>
      private static CookieContainer cookieContainer = new CookieContainer();

      public MediaInfoHelperThread(MediaInfoHelper mediaInfoHelper, MediaGrabber mainApp, MediaInfo mediaInfo)
      {
        this.mediaInfoHelper = mediaInfoHelper;
        this.mainApp = mainApp;
        this.mediaInfo = mediaInfo;
      }

      private static string Utf8ToUnicode(string utf8)
      {
        return Encoding.Unicode.GetString(Encoding.Convert(Encoding.UTF8, Encoding.Unicode, Encoding.UTF8.GetBytes(utf8)));
      }

      public static readonly char[] SPACE_QUOTE_CHARS = {'\r', '\n', ' ', '\t', '\'', '\"'};

      /// <summary>
      /// Advances start past a run of the given characters, comparing each boxed byte as a
      /// character, and stops at the first other byte or at src.Count. Example: the bytes of "  'a"
      /// with start 0 leave start at 3.
      /// </summary>
      public static void skipChars(ref ArrayList src, ref int start, char[] skipChs)
      {
        while (start < src.Count)
        {
          bool skipped = false;
          foreach (char ch in skipChs)
          {
            if ((byte)src[start] == ch)
            {
              ++start;
              skipped = true;
              break;
            }
          }
          if (!skipped)
            break;
        }
      }

      /// <summary>
      /// Picks a decoder for page bytes: an empty charset and language give UTF-8, a charset the
      /// platform accepts is used as is, and otherwise the language table below decides.
      /// </summary>
      public static Encoding determinePageEncoding(string pageCharSet, string pageLang)
      {
	    #region initial assignments
		Encoding pageEncoding = Encoding.UTF8;

		if (pageCharSet == null) pageCharSet = "";
		if (pageLang    == null) pageLang    = "";

	    if (pageCharSet.Equals(""))
		{
		  if (pageLang.Equals(""))
		    return pageEncoding;
		}
		else // try 3 times before exit, sub-threads conflict
		{
          // Only a charset rejected on all three tries falls through to the language table.
          try { return Encoding.GetEncoding(pageCharSet); }
          catch {}

		  try { return Encoding.GetEncoding(pageCharSet); }
          catch {}

		  try { return Encoding.GetEncoding(pageCharSet); }
          catch {}
		}
		#endregion

		try
		{
		  string pageCharSet_lower = pageCharSet.ToLower();
		  string pageLang_lower    = pageLang.ToLower();

		  #region determine pageCharSet by pageLang if pageCharSet is not valid
		  // Example: charset "" and language "zh-CN" lower to "zh-cn", which ends with "-cn", so
		  // gb2312 is used; "gbk" is remapped only after GetEncoding has rejected it.
		  if (pageCharSet_lower.Equals("gbk") || pageLang_lower.EndsWith("-cn"))
		  {
		    pageCharSet = "gb2312";
		  }
		  else if (pageLang_lower.Equals("tw") || pageLang_lower.EndsWith("-tw") || pageLang_lower.Equals("hk") || pageLang_lower.EndsWith("-hk"))
		  {
		    pageCharSet = "big5";
		  }
		  else if (pageCharSet_lower.EndsWith("jp") || pageLang_lower.Equals("ja") || pageLang_lower.EndsWith("jp"))
		  {
		    pageCharSet = "EUC-JP";
		  }
		  else if (pageCharSet_lower.EndsWith("-kr") || pageLang_lower.Equals("kr") || pageLang_lower.EndsWith("-kr"))
		  {
		    pageCharSet = "euc-kr";
		  }
		  else if (pageLang_lower.Equals("ru") || pageLang_lower.EndsWith("-ru"))
		  {
		    pageCharSet = "IBM855";
		  }
		  else if (pageLang_lower.Equals("vi") || pageLang_lower.EndsWith("-vi"))
		  {
		    pageCharSet = "windows-1258";
		  }
		  else if (pageLang_lower.Equals("tr") || pageLang_lower.EndsWith("-tr"))
		  {
		    pageCharSet = "windows-1254";
		  }
		  else if (pageLang_lower.Equals("el") || pageLang_lower.EndsWith("-el"))
		  {
		    pageCharSet = "windows-1253";
		  }
		  else if (pageLang_lower.Equals("iw") || pageLang_lower.EndsWith("-iw"))
		  {
		    pageCharSet = "windows-1255";
		  }
		  else if (pageLang_lower.Equals("ar") || pageLang_lower.EndsWith("-ar"))
		  {
		    pageCharSet = "windows-1256";
		  }
		  else if (pageLang_lower.Equals("bat") || pageLang_lower.EndsWith("-bat"))
		  {
		    pageCharSet = "windows-1257";
		  }
		  #endregion

		  // If no branch matched, the original charset is tried again; an empty or unknown one
		  // throws and the UTF-8 set at the start is kept.
		  pageEncoding = Encoding.GetEncoding(pageCharSet);
		}
		catch {} // use UTF-8

		return pageEncoding;
      }

      /// <summary>
      /// Reads the whole stream one byte at a time into an ArrayList of boxed bytes, returns null
      /// if a read fails, and closes the stream either way.
      /// </summary>
      public static ArrayList getStreamBytes(Stream stream)
      {
        StreamReader sr = null;
        try
        {
          ArrayList src = new ArrayList();
          int b = -1;
          while ((b = stream.ReadByte()) != -1)
            src.Add((byte)b);
          return src;
        }
        catch (Exception)
        {
          return null;
        }
        finally
        {
          if (sr != null) sr.Close();
          if (stream != null) stream.Close();
        }
      }

      /// <summary>
      /// Splits a header such as "a=1; b=2" into cookies for the given host with path "/". Names
      /// are trimmed, values are not, and a value is cut at its first '='. A pair without '='
      /// throws, and the catch then skips all remaining pairs.
      /// </summary>
      public static void addCookiesToCookieContainer(string domain, string cookieHeaderValue)
      {
        try
        {
			string[] cookiePairs = cookieHeaderValue.Split(new char[]{';'});

			foreach (string cookiePair in cookiePairs)
			{
				string[] nameValue = cookiePair.Split(new char[]{'='});
				cookieContainer.Add(new Cookie(nameValue[0].Trim(), nameValue[1], "/", domain));
			}
        }
        catch (Exception)
        {
        }
      }

      /// <summary>
      /// Redirects are not followed, so a 3xx response comes back to the caller as is, as does an
      /// error status response. Returns null once a request fails without any response and its
      /// retry budget is spent.
      /// </summary>
      public static HttpWebResponse getHttpWebResponse(string url, string userAgent, string referer, string cookie)
      {
        int maxTrys = 15;
          
        int trys = 0;
        int sleepSecnds = 3;
        HttpWebResponse webResponse = null;

        while (maxTrys > 0)
        {
          // Each attempt builds a new request, because an HttpWebRequest can be sent only once.
          HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);
          wr.AllowAutoRedirect = false;
          wr.Pipelined = true;
          wr.KeepAlive = true;
          wr.ProtocolVersion = new Version(1, 1);
          wr.UserAgent = userAgent == null
            ? "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.0)"
            : userAgent;
          wr.CookieContainer = cookieContainer;
          if (cookie != null && !cookie.Equals(""))
          {
		    // Header cookies go into the shared container, so they stay in use for later requests
		    // to the same host.
		    addCookiesToCookieContainer(wr.RequestUri.Host, cookie);
          }
          if (referer != null && !referer.Equals(""))
            wr.Referer = referer;

          // Each attempt waits at most 15 seconds.
          wr.Timeout = 15000;

          try
          {
            webResponse = (HttpWebResponse)wr.GetResponse();
          }
          catch (Exception e)
          {
            WebException we = e as WebException;
            // A reply with an error status arrives as a WebException carrying the response; it is
            // returned as is, without another attempt.
            if (we != null && we.Response is HttpWebResponse)
              return (HttpWebResponse)we.Response;
            // A failure without a response decrements trys; another attempt follows a sleepSecnds
            // pause only while trys stays above -1.
            --trys;
            if (trys > -1)
            {
              if (sleepSecnds > 0)
                Thread.Sleep(sleepSecnds * 1000);
              continue;
            }
            break;
          }
          try
          {
            // Keeps cookies the server set, so later requests from any thread send them.
            cookieContainer.Add(webResponse.Cookies);
          }
          catch (Exception)
          {
          }

          return webResponse;
        }
                  
        if (webResponse != null)
        {
          try {webResponse.Close();} catch{}
        }

        return null;
      }

      /// <summary>
      /// Example: a 200 text/html reply of 3000 bytes fails the length test; a missing
      /// Content-Length (-1) or missing Content-Type passes that test.
      /// </summary>
      public static bool isWebPage(HttpWebResponse wr)
      {
        if (wr == null || (int)wr.StatusCode != 200 || 
                          (wr.ContentType != null && (!wr.ContentType.StartsWith("text") || wr.ContentType.StartsWith("text/xml"))) || 
                          (wr.ContentLength != -1 && wr.ContentLength < PAGE_CONTENT_LENGTH_TO_IGNORE))
          return false;

        return true;
      }

      /// <summary>
      /// webResponse is handed back so the caller closes it after the bytes are read; a response
      /// that is not a page is closed here and null returned.
      /// </summary>
      public static ArrayList getWebPageSrc(string url, string userAgent, ref HttpWebResponse webResponse)
      {
        webResponse = getHttpWebResponse(url, userAgent, null, null);
        if (isWebPage(webResponse))
          return getStreamBytes(webResponse.GetResponseStream());

        if (webResponse != null)
          webResponse.Close();

        return null;
      }

      /// <summary>
      /// Gives the stored outcome when the title is already initialized; otherwise downloads the
      /// page and records the result in title and as a "+ " or "- " prefix on the display filename.
      /// </summary>
      private static bool isWebPageTitleFound(MediaInfo pageMediaInfo)
      {
        if (pageMediaInfo.isWebPageTitleInitialized())
          return !pageMediaInfo.isWebPageTitleEmpty();

        HttpWebResponse webResponse = null;

	    try
	    {
		  string url = pageMediaInfo.downloadInfo.url;
  	      ArrayList pageSrc = MediaInfoHelperThread.getWebPageSrc(url, pageMediaInfo.userAgent, ref webResponse);
		  if (pageSrc != null)
		  {
		    string title = MediaInfoHelperThread.getWebPageTitle(ref pageSrc);
		    if (title != null && !title.Equals(""))
		    {
		      pageMediaInfo.title = title;
		      pageMediaInfo.displayInfo.filename = "+ " + title + " " + pageMediaInfo.displayInfo.filename;
		      return true;
		    }
          }
	    }
	    catch (Exception)
	    {
	    }
	    finally
	    {
		  if(webResponse != null)
		    webResponse.Close();
	    }

        // Reached after any failure, exceptions included, so a page without a usable title gets an
        // empty title and the "- " mark.
        pageMediaInfo.title = "";
        pageMediaInfo.displayInfo.filename = "- " + pageMediaInfo.displayInfo.filename;
        return false;
      }
      
      /// <summary>
      /// Walks backward from the entry's last position in MediaInfoList, collecting web-page
      /// entries nearest first until one already has a non-empty title, then names the entry after
      /// the nearest page with a title.
      /// </summary>
      private void initWebPageTitleThreadStartActions()
      {
        if (mainApp.Options.GeneralOption.shouldRenameFilenameByTitle)
        {
          ArrayList mil = null;

          lock (mainApp.MediaInfoList)
          {
            for (int i = mainApp.MediaInfoList.lastIndexOf(mediaInfo) - 1; i >= 0; i--)
            {
              MediaInfo mi = mainApp.MediaInfoList.List[i] as MediaInfo;
              if (mi != null && mi.displayInfo != null && mi.displayInfo.mediaType == MediaType.WebPage)
              {
                if (mil == null)
                  mil = new ArrayList();
                mil.Add(mi);
                // Pages farther back than one whose title is already known are not collected.
                if (mi.isWebPageTitleInitialized() && !mi.isWebPageTitleEmpty())
                  break;
              }
            }
          }

          if (mil == null)
            return;

          // Pages are downloaded outside the list lock, so slow requests do not hold up other
          // threads that lock MediaInfoList.
          MediaInfo pageMediaInfo = null;
          foreach (MediaInfo pmi in mil)
          {
            if (isWebPageTitleFound(pmi))
            {
              pageMediaInfo = pmi;
              break;
            }
          }

          lock (mainApp.MediaInfoList)
          {
            // When no collected page yields a title, the entry keeps its display filename.
            if (pageMediaInfo != null)
              mainApp.renameMediaInfoDisplayFilename(mediaInfo, pageMediaInfo.title);

            foreach (MediaInfo pmi in mil)
            {
              // Removes collected pages whose title is still null or is known to be empty.
              if (pmi.title == null || (pmi.isWebPageTitleInitialized() && pmi.isWebPageTitleEmpty()))
                mainApp.MediaInfoList.List.Remove(pmi);
            }
          }
        }

        mediaInfoHelper.removeThread(mediaInfo);
      }

      public void abort()
      {
        MediaInfoHelper.abortThread(thread);
      }

      /// <summary>
      /// Starts the thread and only then registers it with the helper.
      /// </summary>
      private void makeThread(ThreadStart threadStart)
      {
        thread = new Thread(threadStart);
        // A foreground thread keeps the process running until it ends.
        thread.IsBackground = false;
        thread.Priority = ThreadPriority.Highest;
        thread.ApartmentState = ApartmentState.STA;
        thread.Name = "MediaInfoHelper Thread";
        thread.Start();

        mediaInfoHelper.addThread(this);
      }

      public void initWebPageTitle()
      {
        makeThread(new ThreadStart(initWebPageTitleThreadStartActions));
      }

      private void initMediaInfoThreadStartActions()
      {
        HttpWebResponse wr = null;

        try
        {
          // A Chrome YouTube video request waits two seconds before sending its own request.
          if (MediaGrabber.isChromeYouTubeVideoRequest(mediaInfo))
            Thread.Sleep(2000);

          wr = MediaInfoHelperThread.getHttpWebResponse(mediaInfo.downloadInfo.url, mediaInfo.userAgent, mediaInfo.downloadInfo.referer, mediaInfo.downloadInfo.cookie);

		  bool deleted = false;
		  // As redirects are not followed, 3xx replies count here along with error statuses, and
		  // the entry is removed; a null response does not remove it.
		  if (wr != null && (int)wr.StatusCode > 299)
		    deleted = true;

		  if (deleted)
		  {
            mainApp.removeMediaInfo(mediaInfo);
		  }
		  else
		  {
		    // With no response, size and content type are passed as empty and the length as "-1".
		    mainApp.initMediaInfoRequestWithResponse(mediaInfo,
				                                     (wr == null ? "" : MediaInfo.byteToMB(wr.ContentLength.ToString())),
                                                     (wr == null ? "-1" : wr.ContentLength.ToString()),
		                                             (wr == null ? "" : wr.ContentType),
                                                     mediaInfo.displayInfo.mediaType);

            // The title lookup runs on this same thread, after the media info is filled in.
            if (mainApp.shouldInitPageTitleForMediaType(mediaInfo.displayInfo.mediaType))
              initWebPageTitleThreadStartActions();
		  }
        }
        catch (Exception)
        {
        }
        finally
        {
          if (wr != null)
          {
            try {wr.Close();} catch{}
          }
          // Sits in finally, so the thread is unregistered even after an exception.
          mediaInfoHelper.removeThread(mediaInfo);
        }
      }

      public void initMediaInfo()
      {
        makeThread(new ThreadStart(initMediaInfoThreadStartActions));
      }
    }
  }
}
