/*
 * Bundles one asynchronous web request with its result handle, response or error slots, and an
 * event for waiting on completion.
 */
using System;
using System.Net;
using System.Threading;
namespace App.Links
{
    public class AsyncWebRequestState
    {
        public System.Net.WebRequest Request = null;
        public System.Net.WebResponse Response = null;
        public System.Exception Error = null;
        /// <summary>
        /// Starts unsignaled, so WaitOne blocks until some code calls Set.
        /// </summary>
        public System.Threading.ManualResetEvent Completed = new System.Threading.ManualResetEvent(false);
        public System.IAsyncResult AsyncResult = null;
        public AsyncWebRequestState(System.Net.WebRequest request, System.IAsyncResult asyncResult)
        {
            this.Request = request;
            this.AsyncResult = asyncResult;
        }
    }
}
