/*
 * Holds one asynchronous web request with its async handle, response and error slots, plus an
 * event that starts unsignaled and that nothing shown here sets.
 */
namespace App.Helpers {
public class AsyncWebOperation {

        public System.Net.WebRequest Request = null;
        public System.Net.WebResponse Response = null;
        public System.Exception Error = null;
        public System.Threading.ManualResetEvent CompletedEvent = new System.Threading.ManualResetEvent(false);
        public System.IAsyncResult AsyncResult = null;

        /// <summary>
        /// Stores only the request and handle; the response, error and event are left at their
        /// initial values.
        /// </summary>
        public AsyncWebOperation(System.Net.WebRequest request, System.IAsyncResult asyncResult) {
            this.Request = request;
            AsyncResult = asyncResult;
        }
    }
}
