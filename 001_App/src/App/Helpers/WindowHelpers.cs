/*
 * Wraps GDI and user32 calls for window shapes and icon handles. CreateRoundedRegion reads a
 * control's bounds to build a rounded-rectangle GDI region and returns it as a managed Region.
 * DestroyIcon is public so IconHelpers.CloneIcon can free the handle it makes. The remaining
 * internal methods each forward to one Windows Forms member or return Color.Black.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.Helpers
{
    public class WindowHelpers
    {
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        public static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int ellipseWidth, int ellipseHeight);

        [DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
        public static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Private, so within this class only CreateRoundedRegion uses it, to free the region it
        /// creates.
        /// </summary>
        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        public static Region CreateRoundedRegion(Control control, int ellipseWidth, int ellipseHeight)
        {
            // bounds is fetched again before each ref call, so each helper starts from a fresh
            // copy rather than whatever an earlier call may have left in it.
            Rectangle bounds = ControlBounds.Ⴜ(control, 207, 205);
            int left = RectangleMath.ႨႠ(ref bounds, 834, 776);
            bounds = ControlBounds.Ⴜ(control, 718, 716);
            int top = RegionMath.ႭႣ(ref bounds, 542, 592);
            bounds = ControlBounds.Ⴜ(control, 387, 385);
            int right = bounds.Right;
            // The bottom edge comes from ClientRectangle, unlike the other three edges.
            bounds = control.ClientRectangle;
            // Region.FromHrgn copies the GDI region, so the handle from CreateRoundRectRgn is
            // deleted once the copy has been made.
            IntPtr hrgn = CreateRoundRectRgn(left, top, right, bounds.Bottom, ellipseWidth, ellipseHeight);
            try
            {
                return Region.FromHrgn(hrgn);
            }
            finally
            {
                DeleteObject(hrgn);
            }
        }

        internal static ListView.ListViewItemCollection GetListViewItems(ListView listView, int key1, int key2)
        {
            return listView.Items;
        }

        internal static void SubscribeTimerTick(Timer timer, EventHandler handler, int key1, int key2)
        {
            timer.Tick += handler;
        }

        internal static void SubscribeMenuItemClick(MenuItem menuItem, EventHandler handler, int key1, int key2)
        {
            menuItem.Click += handler;
        }

        internal static byte[] ToByteArray(System.IO.MemoryStream stream, int key1, int key2)
        {
            return stream.ToArray();
        }

        internal static Color GetBlackColor(int key1, int key2)
        {
            return Color.Black;
        }
    }
}
