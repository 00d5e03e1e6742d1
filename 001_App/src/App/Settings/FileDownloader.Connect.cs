namespace App.Settings
{
   using System;
   using System.Net;
   using System.Threading;

   public partial class FileDownloader
   {
      /// <summary>
      /// The first request of a download. It learns the size, the file name and whether the
      /// server resumes, and fills TotalBytes, IsResumable and Referrer (the file name); with
      /// resolveTarget it also sets the target path from that name. The request asks for the
      /// range from byte 1: a 206 answer means the server resumes, and its length is then one
      /// short of the size; it is closed. Any other answer carries the whole file from byte 0, so
      /// it is kept on the task for the first segment (OpenResponse). FTP skips offset 1
      /// (HttpRequestHelper), so its answer is the whole file too; FTP resumes (REST). On failure
      /// the error text is left in Title and, if showError is set by then, the download is
      /// marked failed and reported. showError is passed by reference because the caller may
      /// set it while the request is running.
      /// </summary>
      public static bool Connect(DownloadTask task, MainForm2 form, bool resolveTarget, ref bool showError)
      {
         task.CloseResponse();
         task.Title = null;

         WebRequest request = null;
         WebResponse response;
         // The request waits for its answer on this thread, often the window's. Mono completes
         // the answer through the thread's synchronization context, which would then wait for
         // this thread, so the request is made without it.
         SynchronizationContext context = SynchronizationContext.Current;
         SynchronizationContext.SetSynchronizationContext(null);
         try
         {
            response = OpenResponse(ref request, task, 1L, -1L, form.GetAppModel(), true, ref task.Title);
         }
         finally
         {
            SynchronizationContext.SetSynchronizationContext(context);
         }

         HttpWebResponse httpResponse = response as HttpWebResponse;
         if (httpResponse != null && (int)httpResponse.StatusCode >= 300)
         {
            task.Title = httpResponse.StatusDescription;
            response.Close();
            response = null;
         }

         if (response == null)
         {
            if (showError)
            {
               Complete(task, form);
            }
            return false;
         }

         if (httpResponse != null)
         {
            task.IsResumable = httpResponse.StatusCode == HttpStatusCode.PartialContent;
            task.TotalBytes = response.ContentLength;
            if (task.IsResumable && task.TotalBytes != -1)
            {
               task.TotalBytes++;
            }

            string name = HttpRequestHelper.ExtractFileName(httpResponse);
            if (name != null)
            {
               task.Referrer = name;
            }
         }
         else
         {
            task.IsResumable = true;
            task.TotalBytes = response.ContentLength;
            if (task.TotalBytes == -1 && request is FtpWebRequest)
            {
               task.TotalBytes = GetFtpFileSize((FtpWebRequest)request);
            }
         }

         if (task.Referrer == null)
         {
            task.Referrer = PathHelper.SanitizeFileName(response.ResponseUri.ToString(), '/');
         }

         if (httpResponse != null && task.IsResumable)
         {
            response.Close();
         }
         else
         {
            task.Response = response;
         }

         if (resolveTarget)
         {
            LoadHeaders(task, form);
         }
         return true;
      }

      /// <summary>
      /// Connect for a link that is only listed, not started yet: the answer is not kept open.
      /// </summary>
      public static bool FetchTaskInfo(DownloadTask task, MainForm2 form, bool resolveTarget, ref bool showError)
      {
         bool connected = Connect(task, form, resolveTarget, ref showError);
         task.CloseResponse();
         return connected;
      }

      /// <summary>
      /// The size of an FTP file (SIZE), for a server whose download answer does not give it;
      /// -1 when the server does not say.
      /// </summary>
      static long GetFtpFileSize(FtpWebRequest download)
      {
         try
         {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(download.RequestUri);
            request.Method = WebRequestMethods.Ftp.GetFileSize;
            request.Credentials = download.Credentials;
            WebResponse response = request.GetResponse();
            long size = response.ContentLength;
            response.Close();
            return size;
         }
         catch (WebException)
         {
            return -1;
         }
      }
   }
}
