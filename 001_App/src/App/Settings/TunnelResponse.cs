/*
 * Wraps an FtpRequest as a WebResponse. ContentLength and ResponseUri are read from the connection
 * through static helpers, while the content type and headers are kept in this object.
 * GetResponseStream opens a NetworkStream over the connection's data socket and stores it so Close
 * can close it after the connection. The static members below are one-line wrappers around string
 * concatenation and property reads or writes on URIs, controls, forms and process start info.
 */
namespace App.Settings {
    
    
    /// <summary>
    /// Response for a request made over an <see cref="FtpRequest"/> connection.
    /// </summary>
    public class TunnelResponse : System.Net.WebResponse {
        
        protected System.Uri RequestUri;
        
        /// <summary>
        /// Starts at -1, the WebResponse convention for an unknown length.
        /// </summary>
        protected long ContentLengthValue = -1;
        
        protected string ContentTypeValue = MenuController.GetPooledString(1057609437, 4);
        
        /// <summary>
        /// Headers hands out this same collection, so callers add to or change it in place.
        /// </summary>
        protected System.Net.WebHeaderCollection HeaderStore = new System.Net.WebHeaderCollection();
        
        protected FtpRequest Connection;
        
        protected System.Net.Sockets.NetworkStream ResponseStream;
        
        public override long ContentLength {
            get {
                // The length is taken from the connection through the helper, not from
                // ContentLengthValue.
                return MenuCommandHandler.GetContentLength(Connection, 684, 725);
            }
            set {
                this.ContentLengthValue = value;
            }
        }
        
        public override string ContentType {
            get {
                return ContentTypeValue;
            }
            set {
                ContentTypeValue = value;
            }
        }
        
        public override System.Uri ResponseUri {
            get {
                // The URI is derived from the connection each time it is read.
                return ConnectionSettingsControl.GetRequestUri(Connection, 937, 983);
            }
        }
        
        public override System.Net.WebHeaderCollection Headers {
            get {
                return this.HeaderStore;
            }
        }
        
        public TunnelResponse(FtpRequest request) {
            // Only the connection is stored here; ResponseStream stays null until
            // GetResponseStream is called.
            Connection = request;
        }
        
        /// <summary>
        /// Closes the connection and the response stream.
        /// </summary>
        public override void Close() {
            // The connection is closed before the stream, and each step is null-checked, so Close
            // also works when no stream was ever requested.
            if ((Connection != null)) {
                Connection.Close();
            }
            if ((ResponseStream != null)) {
                PathHelper.CloseStream(ResponseStream, 532, 636);
            }
        }
        
        /// <summary>
        /// Retrieves the data stream from the Internet resource.
        /// </summary>
        /// <returns>
        /// An instance of the <see cref="T:System.IO.Stream"/> class for reading data from the Internet resource.
        /// </returns>
        public override System.IO.Stream GetResponseStream() {
            // Each call builds a new stream over the data socket and replaces the stored one, so
            // Close closes only the latest stream.
            ResponseStream = new System.Net.Sockets.NetworkStream(Connection.GetDataSocket());
            return ResponseStream;
        }
        
        internal static string ConcatenatePair(string first, string second, int key1, int key2) {
            return (first + second);
        }
        
        internal static string ConcatenateFour(string first, string second, string third, string fourth, int key1, int key2) {
            // Concatenates in argument order, so "a", "b", "c", "d" gives "abcd".
            return (first 
                        + (second 
                        + (third + fourth)));
        }
        
        internal static object GetItemTag(System.Windows.Forms.ListViewItem item, int key1, int key2) {
            return item.Tag;
        }
        
        internal static int GetUriPort(System.Uri uri, int key1, int key2) {
            return uri.Port;
        }
        
        internal static System.Windows.Forms.TreeNodeCollection GetTreeNodes(System.Windows.Forms.TreeView treeView, int key1, int key2) {
            return treeView.Nodes;
        }
        
        internal static double GetFormOpacity(System.Windows.Forms.Form form, int key1, int key2) {
            return form.Opacity;
        }
        
        internal static void SetProcessArguments(System.Diagnostics.ProcessStartInfo startInfo, string arguments, int key1, int key2) {
            startInfo.Arguments = arguments;
        }
        
        internal static bool PointersEqual(System.IntPtr first, System.IntPtr second, int key1, int key2) {
            return (first == second);
        }
    }
}
