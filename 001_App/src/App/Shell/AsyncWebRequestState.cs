/*
 * Carries the state of one asynchronous web request: the request, its async result, and slots for
 * the response, a caught exception and a completion event. It also holds three one-line wrappers
 * over string, list view and regex calls.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace App.Shell
{
    public class AsyncWebRequestState
    {
        public AsyncWebRequestState(WebRequest request, IAsyncResult asyncResult)
        {
            this.Request = request;
            this.AsyncResult = asyncResult;
        }

        public WebRequest Request = null;

        public WebResponse Response = null;

        public Exception Error = null;

        /// <summary>
        /// Created unsignaled (false), so a wait on it blocks until Set is called.
        /// </summary>
        public ManualResetEvent CompletedSignal = new ManualResetEvent(false);

        public IAsyncResult AsyncResult = null;

        internal static int FindCharIndex(string text, char value, int key1, int key2)
        {
            return text.IndexOf(value);
        }

        internal static void RemoveItem(ListViewItem item, int key1, int key2)
        {
            item.Remove();
        }

        internal static bool MatchesPattern(Regex regex, string input, int key1, int key2)
        {
            return regex.IsMatch(input);
        }
    }
}
