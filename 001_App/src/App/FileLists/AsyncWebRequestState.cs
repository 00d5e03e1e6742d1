using System;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.FileLists
{
    /// <summary>
    /// Holds one pending web request between its begin and end calls; CompletedSignal starts unset
    /// and is meant to be set once Response or Error is filled in.
    /// </summary>
    public class AsyncWebRequestState
    {
        public WebRequest Request = null;
        public WebResponse Response = null;
        public Exception Error = null;
        public ManualResetEvent CompletedSignal = new ManualResetEvent(false);
        public IAsyncResult AsyncResult = null;

        /// <summary>
        /// The async result is usually passed in right after BeginGetResponse returns, so it may
        /// still be incomplete here.
        /// </summary>
        public AsyncWebRequestState(WebRequest request, IAsyncResult asyncResult)
        {
            this.Request = request;
            this.AsyncResult = asyncResult;
        }


        internal static RegistryKey OpenKey(RegistryKey parent, string name, bool writable, int check1, int check2)
        {
            return parent.OpenSubKey(name, writable);
        }


        internal static void SubscribeCheckedChanged(CheckBox checkBox, EventHandler handler, int check1, int check2)
        {
            checkBox.CheckedChanged += handler;
        }


        internal static Size GetClientSize(Form form, int check1, int check2)
        {
            return form.ClientSize;
        }


        internal static void SetOwner(Form form, Form owner, int check1, int check2)
        {
            form.Owner = owner;
        }


        internal static void SetAllowAutoRedirect(HttpWebRequest request, bool allow, int check1, int check2)
        {
            request.AllowAutoRedirect = allow;
        }


        /// <summary>
        /// EndGetResponse blocks until the response arrives and rethrows any failure from the
        /// request, so callers should wrap it in a try block.
        /// </summary>
        internal static WebResponse CompleteResponse(WebRequest request, IAsyncResult asyncResult, int check1, int check2)
        {
            return request.EndGetResponse(asyncResult);
        }
    }
}
