/*
 * Bundles an asynchronous web request with its async result, and holds the response or exception
 * plus an initially unsignalled event to wait on for completion.
 */
using System.Net;
using System.Threading;

namespace App
{
    public class AsyncWebRequestState
    {
        public WebRequest Request = null;
        public WebResponse Response = null;
        public System.Exception Error = null;
        public ManualResetEvent DoneEvent = new ManualResetEvent(false);
        public System.IAsyncResult AsyncResult = null;
        public AsyncWebRequestState(WebRequest request, System.IAsyncResult asyncResult)
        {
            Request = request;
            AsyncResult = asyncResult;
        }
    }
}
