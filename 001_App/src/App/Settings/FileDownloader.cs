/*
 * Downloads one byte range of a download task into a file that other instances of this class
 * share, each on its own worker thread. StartWorker runs RunSegment, which requests the range
 * starting at the segment's resume offset and opens the response stream and the target file. It
 * then copies chunks obtained through ReadChunk until the segment reports complete, the stream
 * ends or a stop is requested. A finished segment may take over the next idle segment, or its
 * handling passes to the task's Checkpoint. StopTransfer raises a volatile flag and polls the
 * `finished` flag, which RunSegment's finally block sets on every exit. The static helpers build
 * credentials, proxies, cookies and responses for the request.
 */
namespace App.Settings
{
   using System;
   using System.Net;
   using System.Windows.Forms;
   using System.Threading;
   using System.IO;
   using System.Diagnostics;
   using System.Collections;
   using System.Collections.Specialized;
   using System.Drawing;
   using System.Runtime.InteropServices;

   public partial class FileDownloader
   {
      /// <summary>
      /// Each ReadChunk call asks for at most this many bytes (5120) into `buffer`, which is
      /// reallocated on every connection.
      /// </summary>
      public const Int32 BufferSize = 5 * 1024;
      public const string ModifiedOnServerMessage = "This file has been modified on the server.\n"
         + "\nSelect 'Abort' to stop this download."
         + "\nSelect 'Retry' to redownload this file."
         + "\nSelect 'Ignore' to keep downloading."
         + "\n\nHow would you like to do with this file?";
      public const string RequestFailedMessage = "Unable to request the file from the server.\n\nDetails:";

      /// <summary>
      /// The task is shared by all downloaders working on it, and its counters and Checkpoint are
      /// updated from several worker threads.
      /// </summary>
      protected DownloadTask Request;
      protected DownloadProgress CurrentSegment;
      protected Thread WorkerThread;

      private MainForm2 mainForm;
      private Stream responseStream;
      private System.IO.FileStream fileStream;
      private IntPtr fileHandle;
      private byte[] buffer;
      /// <summary>
      /// Counts every byte this instance has written, across segments and restarts; this class only
      /// ever adds to it.
      /// </summary>
      public long BytesTransferred = 0;
      /// <summary>
      /// The flags are volatile because the worker thread running RunSegment reads them while other
      /// threads set them through StopTransfer or AssignSegment.
      /// </summary>
      public volatile Boolean IsPaused = false;

      private WebRequest webRequest = null;
      private volatile Boolean stopRequested = false;
      /// <summary>
      /// StopTransfer waits until this flag is true, and RunSegment sets it on every path out.
      /// </summary>
      private volatile Boolean finished = false;

      /// <summary>
      /// Only used here to build the worker thread's name.
      /// </summary>
      public Byte ThreadNumber = 0;

      public FileDownloader(MainForm2 form, DownloadTask task, DownloadProgress segment)
      {
         mainForm = form;
         Request = task;
         // AssignSegment also sets the segment's State back to this instance, so the link goes
         // both ways from construction on.
         this.AssignSegment(segment);

         if (task.Checkpoint != null)
         {
            ThreadNumber = task.Checkpoint.GetMaxPriority();
         }
      }

      public void AssignSegment(DownloadProgress segment)
      {
         // The back link is how ReleaseSegment and the takeover check in RunSegment find the
         // downloader that owns a segment.
         CurrentSegment = segment;
         CurrentSegment.State = this;
         IsPaused = false;
      }

      public DownloadProgress GetSegment()
      {
         return CurrentSegment;
      }

      public static bool TryConnect(DownloadTask task, MainForm2 form)
      {
         var connected = true;
         // Passes a local flag that starts as true and returns Connect's result unchanged.
         return FileDownloader.Connect(task, form, true, ref connected);
      }

      /// <summary>
      /// Marks the task Failed in the catalog and refreshes the form. It then runs the task's
      /// queue, if there is one, so queued work can go on before the warning dialog blocks this
      /// thread.
      /// </summary>
      public static void Complete(DownloadTask task, MainForm2 form)
      {
         form.GetCatalog().Transition(task, DownloadTask.TaskState.Failed);

         form.UpdateDownloadState();

         if (task.Queue != null)
         {
            task.Queue.Runner.Run();
         }

         ReportFailure(task, form);
      }

      private static void ReportFailure(DownloadTask task, MainForm2 form)
      {
         // Processes the job first and then shows a modal warning with no owner window, built from
         // the task title and captioned from the URL.
         DownloadWorker.ProcessJob(task, form);

         MessageBox.Show(null, TunnelResponse.ConcatenatePair(IconHelper.DecodeStringA(523398592, 3), task.Title, 964, 1001), PathHelper.SanitizeFileName(task.Url, '/'), MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      public static void LoadHeaders(DownloadTask task, MainForm2 form)
      {
         task.Cookie = form.ResolvePath(task.Url, task.Referrer);
      }

      public void SuspendThread()
      {
         try
         {
            // Exceptions are swallowed, so calling this with a thread that has ended or never
            // started has no effect.
            if (this.WorkerThread != null)
            {
               ActionHandler.ControlThread(this.WorkerThread, 8, 62);
            }
         }
         catch (System.Exception)
         { };

      }

      public void ResumeThread()
      {
         try
         {
            if (this.WorkerThread != null)
            {
               Notice.ResumeThread(this.WorkerThread, 845, 790);
            }
         }
         catch (System.Exception)
         { };
      }

      public void StartWorker()
      {
         // A new thread is created on each call, so a downloader that was stopped can be restarted
         // with StartWorker; the thread name ends with ThreadNumber.
         this.WorkerThread = new Thread(new ThreadStart(RunSegment));
         EntryList.SetIsBackground(this.WorkerThread, true, 481, 447);
        
         ItemMatcher.SetApartmentState(this.WorkerThread, ApartmentState.STA, 489, 474);
         
         this.WorkerThread.Name = string.Concat(CategoryController.DecodeString(1952356552, 2), ThreadNumber);
         
         this.WorkerThread.Start();//Start the thread         
      }

      public Boolean Stop()
      {        
         // StopTransfer raises the stop flag and waits for RunSegment to report finished, so the
         // steps below only act on a thread that did not end on its own.
         StopTransfer();

         try
         {
            // A thread blocked in ReadChunk's wait or in a sleep is in WaitSleepJoin, and
            // interrupting it wakes it before the Abort.
            if ((DownloadProgress.GetThreadState(this.WorkerThread, 742, 746) & System.Threading.ThreadState.WaitSleepJoin) != 0)
            {
               RegistrySnapshot.InterruptThread(this.WorkerThread, 289, 303);
            }
         }
         catch{}

         try
         {
            this.WorkerThread.Abort();
         }
         catch
         {
         }

         // Always returns true, whatever the interrupt and abort did.
         return true;
      }

      public static NetworkCredential CreateCredential(bool useCredential, string userName, string password)
      {
         // Returns null when useCredential is false, and then no credential goes to the request.
         if (useCredential == true)
         {
            return new NetworkCredential(userName, password);
         }
         return null;
      }

      public static void SetCookies(string url, string cookies)
      {
         // Nothing happens for a null URL, null cookies, or cookies equal to the fixed string
         // compared here.
         if (url != null && cookies != null && !CategoryController.IsEqualString(cookies, MessageDialog.DecryptString(299653653, 2), 972, 998))
         {
            try
            {
               var uri = new Uri(url);
               // The cookie string is split on ';' and each trimmed piece goes into the shared
               // MainForm2.SessionCookies container for this URI. A failure stops the loop without
               // error and keeps the pieces that were already added.
               var parts = ItemMatcher.SplitText(cookies, new char[] { ';' }, 374, 325);

               var cookie = "";
               foreach (var part in parts)
               {
                  cookie = part;
                  PlatformHelper.SetCookieValues(MainForm2.SessionCookies, uri, PatternRule.TrimText(cookie, 950, 943), 599, 554);
               }
            }
            catch (System.Exception)
            {
            }
         }
      }

      public static CookieContainer GetCookies(DownloadTask task)
      {
         if (task != null)
         {
            // The task's Identifier is applied as cookies for its URL, and the same shared
            // container is returned for every task.
            SetCookies(task.Url, task.Identifier);
         }

         return MainForm2.SessionCookies;
      }

      public static WebProxy CreateProxy(FormBuilder model)
      {
         var config = model.ContentGrid;

         // Returns null when UseProxy is off. Credentials are attached only when the proxy user
         // name differs from the fixed string compared here.
         if (config.UseProxy)
         {
            var proxy = new WebProxy(config.ProxyAddress, config.ProxyPort);
            if (!CategoryController.IsEqualString(config.ProxyUserName, MessageDialog.DecryptString(299653649, 6), 206, 228))
            {
               CategoryForm.SetCredentials(proxy, new NetworkCredential(config.ProxyUserName, config.ProxyPassword), 110, 47);
            }
            return proxy;
         }

         return null;
      }

      /// <summary>
      /// Returns the size of a file, by path
      /// </summary>
      /// <returns>a size in bytes</returns>
      public static Int64 GetFileLength(string path)
      {
         var info = new FileInfo(path);
         // A missing file and an empty file both give 0.
         if (info.Exists)
         {
            if (info.Length > 0)
            {
               return info.Length;
            }
            return 0;
         }
         else
         {
            return 0;
         }
      }

      /// <summary>
      /// makes a webresponse from a webrequest
      /// </summary>
      /// <param name="request">webRequest by reference</param>
      /// <param name="task">metadata</param>
      /// <param name="from">The last save position</param>
      /// <param name="to">Where does this piece of file end?</param>
      public static WebResponse OpenResponse(ref WebRequest request, DownloadTask task, Int64 from, Int64 to, FormBuilder model, bool useRetries, ref string fileName)
      {
         // A response the task already holds is reused only when the task has fewer than two
         // segments, because each of several segments needs its own ranged request.
         if (task.Response != null && task.Segments.Count < 2)
         {
            return task.Response;
         }

         var settings = model.StatusBar;
         // When useRetries is false, the retry mode and the retry count are both passed as 0. The
         // fileName and UserAgent references may be updated by the request helper.
         return HttpRequestHelper.SendRequest(ref request, task.Url, task.Proxy, FileDownloader.CreateCredential(task.IsVerified, task.Mirror, task.Signature),
            FileDownloader.CreateProxy(model), from, to, settings.Timeout, (useRetries == true) ? settings.Mode : 0, (useRetries == true) ? settings.Retries : 0
            , model.Splitter.AutoStart,
            FileDownloader.GetCookies(task), ref fileName, ref task.UserAgent, task.Hash, task.Data);
      }

      /// <summary>
      /// Carries the stream and the pending IAsyncResult to OnReadCompleted on the thread pool, and
      /// carries the byte count back in Result. Result is -1 on a timeout, and Done is set once the
      /// callback has run.
      /// </summary>
      public class ReadState
      {
         public System.IO.Stream InputStream = null;
         public Int32 Result = 0;
         public ManualResetEvent Done = new ManualResetEvent(false);
         public System.IAsyncResult AsyncResult = null;
         public ReadState(Stream stream, System.IAsyncResult asyncResult)
         {
            this.InputStream = stream;
            AsyncResult = asyncResult;
         }

         internal static void SetControlName(Control control, string name, int first, int second)
         {
            control.Name = name;
         }

         internal static bool IsIconVisible(NotifyIcon icon, int first, int second)
         {
            return icon.Visible;
         }

         internal static float GetSizeFWidth(ref SizeF size, int first, int second)
         {
            return size.Width;
         }
      }

      protected WebResponse GetResponse()
      {
         // The range starts at ReceivedBytes + SkippedBytes and ends at TotalBytes; with
         // ReceivedBytes 1000 and SkippedBytes 500, the request starts at byte 1500. Request.Title
         // is passed by reference as the file name.
         return OpenResponse(ref webRequest, Request, CurrentSegment.ReceivedBytes + CurrentSegment.SkippedBytes, CurrentSegment.TotalBytes, mainForm.GetAppModel(), true, ref Request.Title);
      }

      protected void ValidateRequest()
      {
         // When the size is known and the segment already reports HasRemaining() as true (the
         // state that ends the copy loop), it throws before any request is sent, and the
         // Checkpoint.HandleState branch deals with it.
         if (-1 != Request.TotalBytes && CurrentSegment.HasRemaining())
         {
            throw new SegmentAbortException();
         }
      }

      protected Boolean ApplyFileName(System.Net.WebResponse response)
      {
         // The header value is stored on first sight and compared on later connections. If both
         // values are null, the result stays true; if a value was stored but the new one is null,
         // Equals fails and the result is false.
         var lastModified = UpdateChecker.ReadSetting(AsyncWebRequestState.GetHeaders(response, 758, 687), EditorForm.GetText(1575954441, 0), 798, 887);

         var unchanged = true;

         if (Request.Comment == null)
         {
            Request.Comment = lastModified;
         }
         else
         {
            if (!Request.Comment.Equals(lastModified))
            {
               unchanged = false;
            }
         }

         return unchanged;
      }

      protected DialogResult PromptFileChanged(System.Net.WebResponse response)
      {
         // Asks the user how to go on after ApplyFileName reported a change.
         var result = AboutForm.ShowMessage(mainForm,
            TunnelResponse.ConcatenatePair(Request.Url, IconHelper.DecodeStringB(604084838, 6), 581, 616),
            FontHelper.ColumnWidthSetter.DecodeString(703789845, 5), MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning, 106, 32);

         if (result == DialogResult.Abort)
         {
            // Abort and Retry pass StopTask or RestartDownload to the form, with the task and the
            // form as arguments.
            EditorForm.InvokeDelegate(mainForm, new MainForm2.ItemPredicate(MessageBoxHelper.StopTask), new object[] { Request, mainForm }, 290, 308);
         }
         else if (result == DialogResult.Retry)
         {
            EditorForm.InvokeDelegate(mainForm, new MainForm2.ItemPredicate(MessageBoxHelper.RestartDownload), new object[] { Request, mainForm }, 672, 694);
         }
         else if (result == DialogResult.Ignore)
         {
            // Ignore stores the new header value in Request.Comment, so later comparisons match
            // it.
            Request.Comment = ((NameValueCollection)AsyncWebRequestState.GetHeaders(response, 316, 357))[EditorForm.GetText(1575954445, 4)];
         }
         else
         {
            // Any other dialog result throws, and RunSegment's general catch handles it.
            throw new Exception(SettingsPanel.DecodeString(459482741, 4));
         }

         return result;
      }

      private void ValidateProgress()
      {
         // Like ValidateRequest but for the whole task: a known size with segments still pending
         // in the Checkpoint aborts this connection.
         if (-1 != Request.TotalBytes && Request.Checkpoint.HasPendingSegments())
         {
            throw new SegmentAbortException();
         }
      }

      /// <summary>
      /// Runs on the thread pool because StopTransfer blocks until the other downloader finishes.
      /// The Checkpoint may then give that downloader new work and restart it, after which the
      /// taken-over segment is unlinked from it. Any exception is dropped.
      /// </summary>
      private void ReleaseSegment(object context)
      {
         try
         {
            var segment = (DownloadProgress)context;
            segment.State.StopTransfer();

            if (Request.Checkpoint.TryDownloadItem(segment.State))
            {
               segment.State.StartWorker();
            }

            segment.State = null;
         }
         catch (System.Exception)
         {};
      }

      private int ReadChunk()
      {
         ReadState state = null;
         // BeginRead is issued only once. Each retry waits again on the same pending read and does
         // not start a new one.
         ushort retries = DownloadWorker.RetryLimit;
         var retry = false;

         var asyncResult = FontHelper.BeginRead(responseStream, buffer, 0, FileDownloader.BufferSize, null, null, 550, 594);
         state = new FileDownloader.ReadState(responseStream, asyncResult);
         do
         {
            state.Result = 0;
            state.Done.Reset();

            // The wait is registered for one call, with a timeout of ReceiveTimeoutMs.
            // OnReadCompleted runs on time-out or completion and sets Done.
            PlatformHelper.RegisterWait(asyncResult.AsyncWaitHandle,
               new WaitOrTimerCallback(FileDownloader.OnReadCompleted), state, DownloadWorker.ReceiveTimeoutMs, true, 790, 828);

            MiscHelpers.WaitForSignal(state.Done, 994, 904);

            // The post-decrement allows RetryLimit + 1 waits in all. With RetryLimit 2, the
            // timeouts go 2→1 (retry), 1→0 (retry), then 0 > 0 fails and the exception is thrown.
            // A stop request ends retrying at once.
            retry = !stopRequested && state.Result == -1 && retries-- > 0;
            if (retry)
            {
               ThreadHelper.Sleep(DownloadWorker.ConnectTimeoutMs, 313, 285);
            }
         } while (retry);

         // A read that stays timed out surfaces as WorkerStoppedException, which RunSegment treats
         // as a failure of the whole task.
         if (state.Result == -1)
         {
            throw new WorkerStoppedException();
         }

         return state.Result;
      }

      public static void OnReadCompleted(object context, bool timedOut)
      {
         var state = context as FileDownloader.ReadState;
         if (timedOut == true)
         {
            // A timeout leaves the read pending, and ReadChunk decides whether to wait for it
            // again.
            state.Result = -1;
         }
         else
         {
            try
            {
               // If EndRead throws, Result keeps its initial 0. The caller then sees a normal end
               // of stream rather than an error; stopping a download that cannot resume closes
               // its response and relies on this.
               state.Result = EntryList.EndRead(state.InputStream, state.AsyncResult, 84, 65);
            }
            catch {}
         }

         // Done is always set, so ReadChunk's wait cannot hang after the callback has run.
         state.Done.Set();
      }

      protected void RunSegment()
      {
         var connected = false;
         var restart = true;
         // Each pass of this loop is a fresh connection. The flags are reset at the start of every
         // pass, which is why StopTransfer keeps setting stopRequested while it waits.
         while (restart)
         {
            restart = false;
            CloseStreams();
            stopRequested = false;
            finished = false;
            IsPaused = false;
            Request.ModifiedAt = RegistrySnapshot.GetCurrentTime(42, 19);

            try
            {
               try
               {
                  WebResponse response;
                  int read;
                  ValidateRequest();

                  while (true)
                  {
                     response = GetResponse();
                     if (response == null)
                     {
                        // With no response, the method returns when there is no request object or
                        // ShouldRetry gives up; otherwise it starts the next pass.
                        if (webRequest == null || ShouldRetry())
                        {
                           return;
                        }
                        restart = true;
                        break;
                     }

                     // The change check runs only on the first connection and only for the
                     // downloader at index 0 of Checkpoint.Items, so each task raises at most one
                     // prompt.
                     if (!connected && this == GetItem(Request.Checkpoint.Items, 0, 85, 114) && !ApplyFileName(response))
                     {
                        // `finished` is true while the dialog is open, so a StopTransfer called
                        // from the Abort handler does not wait on this blocked thread.
                        finished = true;
                        if (DialogResult.Ignore != PromptFileChanged(response))
                        {
                           Helpers.CloseResponse(response, 439, 495);
                           return;
                        }
                        finished = false;
                     }

                     connected = true;
                     ValidateProgress();

                     responseStream = MiscHelpers.OpenResponseStream(response, 765, 650);

                     FontHelper.GraphicsAccessor.PrepareFile(Request.FilePath);
                     // The file is opened with OpenOrCreate and ReadWrite sharing, so every
                     // downloader of the task can hold it open and write to it at once.
                     fileStream = FontHelper.GraphicsAccessor.OpenFile(ref Request.FilePath, ref fileHandle, FileAccess.ReadWrite, FileMode.OpenOrCreate, FileShare.ReadWrite);

                     // Seeks to this segment's resume offset and sets the position there again
                     // (these keys set Position, not the length). Bytes past the offset are kept,
                     // and writes always land at the segment's own place in the shared file.
                     PreviewLauncher.SetStreamLength(fileStream, ItemMatcher.SeekStream(fileStream, CurrentSegment.ReceivedBytes + CurrentSegment.SkippedBytes, SeekOrigin.Begin, 297, 316), 982, 950);

                     buffer = new byte[BufferSize];

                     var reading = true;
                     while (reading)
                     {
                        reading = false;
                        // With a known size, copying stops as soon as the segment reports
                        // complete. With an unknown size (-1), it runs until the end of the stream
                        // or a stop request.
                        if (Request.TotalBytes != -1)
                        {
                           while (!stopRequested && !CurrentSegment.HasRemaining() && (read = ReadChunk()) > 0)
                           {
                              UiCoordinator.WriteBytes(fileStream, buffer, 0, read, 190, 197);
                              BytesTransferred += read;
                              // SkippedBytes is this segment's progress and also moves its resume
                              // offset, so a reconnect picks up after the last byte written.
                              Request.Checkpoint.SampleBase += read;

                              Request.DownloadedBytes += read;
                              CurrentSegment.SkippedBytes += read;
                           }
                        }
                        else
                        {
                           while (!stopRequested && (read = ReadChunk()) > 0)
                           {
                              UiCoordinator.WriteBytes(fileStream, buffer, 0, read, 767, 644);
                              BytesTransferred += read;
                              Request.Checkpoint.SampleBase += read;

                              Request.DownloadedBytes += read;
                              CurrentSegment.SkippedBytes += read;
                           }
                        }

                        // A finished segment tries to take over the next one. This only works if
                        // the next segment has no progress, has an owner, and that owner has no
                        // open stream. The lock on Segments keeps another thread from changing the
                        // list during this choice.
                        if (!stopRequested && CurrentSegment.HasRemaining())
                        {
                           var segments = Request.Segments;
                           ListHelper.EnterLock(segments, 354, 337);
                           try
                           {
                              var next = Request.GetNextSegment(CurrentSegment);
                              if (next != null && next.SkippedBytes == 0 && next.State != null && !next.State.HasStream())
                              {
                                 CookieImporter.QueueWork(new WaitCallback(this.ReleaseSegment), next, 213, 221);
                                 Request.InsertSegment(next);
                                 // After a takeover, copying goes on from the same open response
                                 // stream.
                                 reading = true;
                              }
                              else
                              {
                                 if (Request.TotalBytes != -1)
                                 {
                                    // Brings the segment to exactly TotalBytes - ReceivedBytes + 1
                                    // bytes. With ReceivedBytes 0 and TotalBytes 999, a
                                    // SkippedBytes of 990 adds 10, and a SkippedBytes of 1005
                                    // subtracts 5.
                                    var remaining = CurrentSegment.TotalBytes - CurrentSegment.ReceivedBytes + 1 - CurrentSegment.SkippedBytes;
                                    Request.DownloadedBytes += remaining;
                                    CurrentSegment.SkippedBytes += remaining;
                                 }

                                 // The segment is captured before TryDownloadItem, which may hand
                                 // this downloader new work; if it does, the outer loop
                                 // reconnects.
                                 var segment = CurrentSegment;
                                 var resumed = false;
                                 if (Request.Checkpoint.TryDownloadItem(this))
                                 {
                                    resumed = true;
                                 }
                                 Request.Checkpoint.ProcessSegments(segment);
                                 if (resumed)
                                 {
                                    restart = true;
                                 }
                              }
                           }
                           finally
                           {
                              // The lock is released in finally, so an exception in the takeover
                              // logic cannot leave Segments locked.
                              GraphicsFactory.ImageListHelper.ExitLock(segments, 600, 594);
                           }

                           if (restart)
                           {
                              break;
                           }
                        }
                     }

                     if (restart)
                     {
                        break;
                     }

                     CloseStreams();
                     // A segment that has completed is routed through SegmentAbortException to
                     // Checkpoint.HandleState.
                     if (CurrentSegment.HasRemaining())
                     {
                        throw new SegmentAbortException();
                     }

                     // If neither holds, the stream ended before the segment was full, and the
                     // while loop requests again from the updated offset.
                     if (stopRequested || CurrentSegment.HasRemaining())
                     {
                        break;
                     }
                  }
               }
               catch (SegmentAbortException)
               {
                  // All three handlers do nothing once a stop was requested, so a deliberate stop
                  // is never reported as a failure.
                  if (stopRequested == false)
                  {
                     finished = true;
                     var retry = false;
                     // HandleState can set retry, and then this downloader reconnects.
                     Request.Checkpoint.HandleState(this, ref retry);
                     if (retry)
                     {
                        restart = true;
                     }
                  }
               }
               catch (WorkerStoppedException)//timeout
               {
                  if (stopRequested == false)
                  {
                     finished = true;
                     Request.Checkpoint.HandleFailure();
                  }
               }
               catch (System.Exception)
               {
                  if (stopRequested == false)
                  {
                     // Other errors reconnect unless ShouldRetry decides to give up.
                     if (!ShouldRetry())
                     {
                        restart = true;
                     }
                  }
               }
            }
            finally
            {
               // Runs on every return and exception, so the streams are released and
               // StopTransfer's wait can end.
               CloseStreams();
               finished = true;
            }
         }

         finished = true;
      }

      /// <summary>
      /// A true result means give up. It handles the failure when no Checkpoint item is ready, and
      /// it also returns true after a stop request; false means try again.
      /// </summary>
      protected Boolean ShouldRetry()
      {
         CloseStreams();
         if (!Request.Checkpoint.AnyItemReady())
         {
            finished = true;
            Request.Checkpoint.HandleFailure();
            return true;
         }

         if (stopRequested == true)
         {
            return true;
         }

         return false;
      }

      protected void StopTransfer()
      {
         stopRequested = true;

         // The request is aborted and dropped first, so a worker blocked on the network is
         // released.
         if (webRequest != null)
         {
            try
            {
               RasApi.AbortRequest(webRequest, 369, 339);
               FontHelper.ResetRequest(webRequest, 0, 198, 223);
            }
            catch
            {
            }

            webRequest = null;
         }

         if (responseStream != null)
         {
            try
            {
               DragDropOverlayForm.FlushStream(responseStream, 457, 490);
            }
            catch {}
         }

         // Polls every 150 ms until the worker reports finished. It stops early once the task has
         // all its bytes, when the size is known. stopRequested is set again on each pass because
         // RunSegment clears it at the start of each connection.
         while (finished == false)
         {
            stopRequested = true;
            ThreadHelper.Sleep(150, 860, 888);
            //Wait a while if there are chunks remaining, but also if our
            //file size is known
            if (Request.TotalBytes != -1 && Request.DownloadedBytes >= Request.TotalBytes)
            {
               break;
            }
         }

         CloseStreams();
      }

      /// <summary>
      /// Safe to call again and again: each resource is nulled or zeroed after closing, and close
      /// errors are ignored.
      /// </summary>
      protected void CloseStreams()
      {
         if (responseStream != null)
         {
            try
            {
               PathHelper.CloseStream(responseStream, 185, 209);
            }
            catch {}

            responseStream = null;
         }

         if (fileStream != null)
         {
            try
            {
               PathHelper.CloseStream(fileStream, 998, 910);
            }
            catch {}

            fileStream = null;
         }

         // The native handle is closed only when it is non-zero and is reset to zero afterwards,
         // so a second call skips it.
         if (EntryList.IsDifferentHandle(fileHandle, IntPtr.Zero, 343, 350))
         {
            FontHelper.GraphicsAccessor.CloseHandle(fileHandle);
            fileHandle = IntPtr.Zero;
         }
      }

      /// <summary>
      /// The takeover check in RunSegment uses this to avoid taking a segment whose owner is still
      /// reading.
      /// </summary>
      public Boolean HasStream()
      {
         if (null == responseStream)
         {
            return false;
         }

         return true;
      }

      internal static System.Net.WebRequest CreateRequest(string url, int first, int second)
      {
         return WebRequest.Create(url);
      }

      internal static void SetContentLength(WebRequest request, long length, int first, int second)
      {
         request.ContentLength = length;
      }

      internal static object GetItem(ArrayList list, int index, int first, int second)
      {
         return list[index];
      }

      internal static void SetItemText(ListViewItem item, string text, int first, int second)
      {
         item.Text = text;
      }

      internal static Boolean EndsWithText(string text, string suffix, int first, int second)
      {
         return text.EndsWith(suffix);
      }

      internal static int GetWidth(ref Size size, int first, int second)
      {
         return size.Width;
      }

      internal static string GetPassword(NetworkCredential credential, int first, int second)
      {
         return credential.Password;
      }

      internal static void SetMenuText(MenuItem item, string text, int first, int second)
      {
         item.Text = text;
      }

      /// <summary>
      /// The trailing integers only choose the conversion: when first XOR second equals 88 (for
      /// example 40 and 112), the string is converted with StringToHGlobalAuto, otherwise with
      /// StringToHGlobalAnsi.
      /// </summary>
      internal static IntPtr ToUnmanagedString(string text, int first, int second)
      {
         if ((second ^ first) == 88)
         {
            return Marshal.StringToHGlobalAuto(text);
         }
         return Marshal.StringToHGlobalAnsi(text);
      }

      /// <summary>
      /// ReadChunk throws this when a read stays timed out, and RunSegment catches it and hands the
      /// failure to the Checkpoint.
      /// </summary>
      public class WorkerStoppedException : System.Exception
      {
         public WorkerStoppedException() { }

         internal static System.Net.WebHeaderCollection GetHeaders(System.Net.WebRequest request, int first, int second)
         {
            return request.Headers;
         }

         internal static void SetControlSize(System.Windows.Forms.Control control, Size size, int first, int second)
         {
            control.Size = size;
         }

         internal static void SetColumnText(ColumnHeader column, string text, int first, int second)
         {
            column.Text = text;
         }

         internal static Image GetImage(PictureBox pictureBox, int first, int second)
         {
            return pictureBox.Image;
         }

         internal static int GetControlWidth(Control control, int first, int second)
         {
            return control.Width;
         }

         internal static object GetTag(Control control, int first, int second)
         {
            return control.Tag;
         }

         internal static void SetFileName(ProcessStartInfo startInfo, string fileName, int first, int second)
         {
            startInfo.FileName = fileName;
         }
      }

      /// <summary>
      /// Raised when a segment has completed or the task still has pending segments; RunSegment
      /// sends it to Checkpoint.HandleState.
      /// </summary>
      protected class SegmentAbortException : System.Exception
      {
         public SegmentAbortException() { }
      }
   }
}
