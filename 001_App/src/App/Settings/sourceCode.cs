/*
 * Holds the state of one asynchronous web request and offers thin static wrappers over framework
 * members, plus GDI helpers for shaping controls. AsyncWebRequestState keeps a request, its
 * response or error, and a wait handle together. ControlUtilities builds a rounded-corner Region
 * from native GDI calls and frees the native handle afterwards. Each wrapper takes two extra
 * integers that only ExpandTreeView reads; the others return the wrapped property or make the call
 * directly.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace App.Settings
{
    public class AsyncWebRequestState
    {
        public WebRequest Request = null;

        public WebResponse Response = null;

        public Exception Error = null;

        /// <summary>
        /// Created unsignaled, so a thread waiting on it blocks until something calls Set.
        /// </summary>
        public ManualResetEvent CompletedSignal = new ManualResetEvent(false);

        public IAsyncResult AsyncResult = null;

        /// <summary>
        /// Response and Error stay null here; only the request and its async result are filled in.
        /// </summary>
        public AsyncWebRequestState(WebRequest request, IAsyncResult asyncResult)
        {
            this.Request = request;
            this.AsyncResult = asyncResult;
        }

        internal static int GetTextLength(string text, int key1, int key2)
        {
            return text.Length;
        }

        internal static WebHeaderCollection GetHeaders(WebResponse response, int key1, int key2)
        {
            return response.Headers;
        }

        internal static byte ParseByte(string text, int key1, int key2)
        {
            // byte.Parse accepts only 0 to 255, so "256" throws an OverflowException and
            // non-numeric text throws a FormatException.
            return byte.Parse(text);
        }

        internal static int CountNodes(TreeNodeCollection nodes, int key1, int key2)
        {
            return nodes.Count;
        }

        internal static void SetDock(Control control, DockStyle dock, int key1, int key2)
        {
            control.Dock = dock;
        }

        /// <summary>
        /// Adds rather than replaces, so passing the same handler twice makes it run twice per
        /// selection.
        /// </summary>
        internal static void SubscribeAfterSelect(TreeView treeView, TreeViewEventHandler handler, int key1, int key2)
        {
            treeView.AfterSelect += handler;
        }
    }

    public class ControlUtilities
    {
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        public static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int ellipseWidth, int ellipseHeight);

        /// <summary>
        /// Private, so within this class only CreateRoundedRegion frees the regions made here.
        /// </summary>
        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr handle);

        [DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
        public static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Left, top, right and bottom all come from the control's client rectangle, as a region
        /// is in the control's own coordinates.
        /// </summary>
        public static Region CreateRoundedRegion(Control control, int ellipseWidth, int ellipseHeight)
        {
            // Bounds are fetched again before each coordinate, so no helper reads a rectangle that
            // an earlier by-ref call could have changed.
            Rectangle bounds = UpdateChecker2.GetControlBounds(control, 817, 781);
            int left = CookieStore.GetRectangleLeft(ref bounds, 877, 799);
            bounds = UpdateChecker2.GetControlBounds(control, 568, 516);
            int top = FolderSelectionControl.GetRectangleTop(ref bounds, 815, 864);
            bounds = UpdateChecker2.GetControlBounds(control, 738, 734);
            int right = bounds.Right;
            bounds = control.ClientRectangle;
            // The corners are ellipses ellipseWidth by ellipseHeight pixels, so larger values give
            // rounder corners.
            // Region.FromHrgn copies the native region, so its handle is deleted once copied.
            IntPtr regionHandle = CreateRoundRectRgn(left, top, right, bounds.Bottom, ellipseWidth, ellipseHeight);
            // The finally block deletes the native handle even if Region.FromHrgn throws, so the
            // handle is freed on every path.
            try
            {
                return Region.FromHrgn(regionHandle);
            }
            finally
            {
                DeleteObject(regionHandle);
            }
        }

        internal static char GetCurrentChar(CharEnumerator enumerator, int key1, int key2)
        {
            return enumerator.Current;
        }

        internal static string GetTypeName(Type type, int key1, int key2)
        {
            return type.ToString();
        }

        internal static string GetDefaultExtension(FileDialog dialog, int key1, int key2)
        {
            return dialog.DefaultExt;
        }

        internal static int GetListCount(ArrayList list, int key1, int key2)
        {
            return list.Count;
        }

        /// <summary>
        /// Returns 1 to 12; the ref parameter passes the caller's DateTime without copying it.
        /// </summary>
        internal static int GetMonth(ref DateTime date, int key1, int key2)
        {
            return date.Month;
        }

        internal static void ExpandTreeView(TreeView treeView, int key1, int key2)
        {
            // When key1 XOR key2 is 63, for example key1 0 and key2 63, the method only calls
            // BeginUpdate and returns without expanding; any other pair expands every node.
            if ((key2 ^ key1) == 63)
            {
                treeView.BeginUpdate();
                return;
            }
            treeView.ExpandAll();
        }
    }
}
