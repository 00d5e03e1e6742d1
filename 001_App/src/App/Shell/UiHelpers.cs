/*
 * Wraps Gdi32 and user32 calls to build a rounded-corner Region matching a control's client area
 * and to free icon handles. Beside these are one-line wrappers over StringBuilder, registry, WMI,
 * event, Uri and WinForms members.
 */
using System;
using System.Drawing;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Shell
{
    public class UiHelpers
    {
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        public static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int ellipseWidth, int ellipseHeight);

        /// <summary>
        /// Frees an icon handle; CloneIcon calls it after cloning.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
        public static extern bool DestroyIcon(IntPtr handle);

        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr handle);

        /// <summary>
        /// Left, top and right come from helper calls on the client rectangle, and bottom comes
        /// straight from ClientRectangle. If these are 0, 0, 200 and 100 with both ellipse sizes
        /// 20, the region covers 200 by 100 with each corner rounded by a 20 by 20 ellipse.
        /// </summary>
        public static Region BuildRoundedRegion(Control control, int ellipseWidth, int ellipseHeight)
        {
            Rectangle rectangle = SettingsStore.GetClientRectangle(control, 250, 190);
            int left = RectangleHelper.GetLeft(ref rectangle, 501, 472);
            rectangle = SettingsStore.GetClientRectangle(control, 741, 673);
            int top = DownloadItem.GetTop(ref rectangle, 315, 322);
            rectangle = SettingsStore.GetClientRectangle(control, 892, 824);
            int right = rectangle.Right;
            rectangle = control.ClientRectangle;
            IntPtr regionHandle = UiHelpers.CreateRoundRectRgn(left, top, right, rectangle.Bottom, ellipseWidth, ellipseHeight);
            try
            {
                return Region.FromHrgn(regionHandle);
            }
            finally
            {
                // The native region is deleted in finally even when FromHrgn throws, so no GDI
                // handle is leaked; the returned Region does not use that handle.
                DeleteObject(regionHandle);
            }
        }

        internal static ManagementObjectCollection QueryInstances(ManagementClass managementClass, int key1, int key2)
        {
            return managementClass.GetInstances();
        }

        internal static string BuilderToString(StringBuilder builder, int key1, int key2)
        {
            return builder.ToString();
        }

        internal static int GetLength(StringBuilder builder, int key1, int key2)
        {
            return builder.Length;
        }

        internal static void DeleteRegistryValue(RegistryKey key, string name, bool throwOnMissingValue, int key1, int key2)
        {
            key.DeleteValue(name, throwOnMissingValue);
        }

        internal static void RaiseEvent(EventHandler handler, object sender, EventArgs e, int key1, int key2)
        {
            handler.Invoke(sender, e);
        }

        internal static string GetHost(Uri uri, int key1, int key2)
        {
            return uri.Host;
        }

        internal static void SetTransparentColor(ImageList imageList, Color color, int key1, int key2)
        {
            imageList.TransparentColor = color;
        }

        internal static string BuilderToStringRange(StringBuilder builder, int startIndex, int length, int key1, int key2)
        {
            // Throws ArgumentOutOfRangeException when startIndex or length is negative or
            // startIndex + length exceeds Length; for a 5-character builder, 3 and 2 is valid, 3
            // and 3 is not.
            return builder.ToString(startIndex, length);
        }

        internal static void SetClientSize(Control control, Size size, int key1, int key2)
        {
            control.ClientSize = size;
        }

        internal static char ParseChar(string text, int key1, int key2)
        {
            // Accepts only a one-character string: "a" gives 'a', "ab" throws FormatException and
            // null throws ArgumentNullException.
            return char.Parse(text);
        }

        internal static TreeNode GetNode(TreeViewEventArgs e, int key1, int key2)
        {
            return e.Node;
        }

        internal static void SetShowInTaskbar(Form form, bool value, int key1, int key2)
        {
            form.ShowInTaskbar = value;
        }
    }
}
