/*
 * Builds a rounded GDI region for a control, and wraps several form, control, list view and
 * monitor calls in helpers gated by the XOR of two keys. The native region handle is turned into a
 * managed Region and then deleted, so callers hold only the managed object. The getters ignore
 * their keys.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App
{
    public class NativeWindowHelper
    {
        [DllImport("Gdi32.dll")]
        public static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,
            int nTopRect,
            int nRightRect,
            int nBottomRect,
            int nWidthEllipse,
            int nHeightEllipse
        );
        [DllImport("Gdi32.dll")]
        private static extern bool DeleteObject(IntPtr handle);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool DestroyIcon(IntPtr handle);
        /// <summary>
        /// Left and top come from helper reads of rectangles returned by ႣႭ.Ⴃ, right comes from
        /// that rectangle's Right, and bottom comes from ClientRectangle; the ellipse sizes set how
        /// far the corners are rounded.
        /// </summary>
        public static System.Drawing.Region BuildRoundedRegion(System.Windows.Forms.Control control, int ellipseWidth, int ellipseHeight)
        {
            System.Drawing.Rectangle bounds = ႣႭ.Ⴃ(control, 173, 193);
            int left = global::App.Ⴍ.Ⴜ(ref bounds, 698, 731);
            bounds = ႣႭ.Ⴃ(control, 757, 665);
            int top = ႨႷ.Ⴄ(ref bounds, 69, 53);
            bounds = ႣႭ.Ⴃ(control, 515, 623);
            int right = bounds.Right;
            bounds = control.ClientRectangle;
            IntPtr regionHandle = CreateRoundRectRgn(left, top, right, bounds.Bottom, ellipseWidth, ellipseHeight);
            try
            {
                // The finally block runs after FromHrgn has built the managed Region, so deleting
                // the native handle there does not affect the returned object.
                return global::System.Drawing.Region.FromHrgn(regionHandle);
            }
            finally
            {
                DeleteObject(regionHandle);
            }
        }
        internal static void ActivateForm(System.Windows.Forms.Form form, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                // For example, keys 100 and 10 give 100 ^ 10 = 110 and activate the form.
                case 110:
                    {
                        form.Activate();
                        break;
                    }
            }
        }
        internal static void AddClickHandler(System.Windows.Forms.Control control, System.EventHandler handler, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 24:
                    {
                        control.Click += handler;
                        break;
                    }
            }
        }
        internal static void ExitMonitor(System.Object lockObject, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 115:
                    {
                        // Monitor.Exit throws if the calling thread does not hold the lock, so
                        // this call must pair with an earlier Enter on the same object.
                        System.Threading.Monitor.Exit(lockObject);
                        break;
                    }
            }
        }
        internal static void SetHideSelection(System.Windows.Forms.ListView listView, bool value, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 59:
                    {
                        listView.HideSelection = value;
                        break;
                    }
            }
        }
        internal static System.Drawing.Icon GetErrorIcon(int key1, int key2)
        {
            return (System.Drawing.SystemIcons.Error);
        }
        internal static int SelectRectangleEdge(ref System.Drawing.Rectangle rectangle, int key1, int key2)
        {
            // Keys whose XOR is 86 return the height; every other pair, such as 1 and 2 giving 3,
            // returns the right edge.
            switch (key2 ^ key1)
            {
                case 86:
                    return (rectangle.Height);
                default:
                    return (rectangle.Right);
            }
        }
    }
}
