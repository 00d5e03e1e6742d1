/*
 * Wraps several framework calls as static helpers, and builds a turned copy of an icon by
 * converting it to a bitmap, applying Rotate90FlipNone and getting an icon handle back.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class IconHelper
    {
        public static Icon RotateIcon(Icon icon)
        {
            Bitmap bitmap = ItemMatcher.ConvertIconToBitmap(icon, 570, 570);
            OptionsPanel.RotateImage(bitmap, RotateFlipType.Rotate90FlipNone, 828, 884);
            IntPtr handle = RegistryHelper.GetIconHandle(bitmap, 356, 317);
            // The clone gives an icon that stays usable after its source handle is destroyed
            // below.
            Icon rotated = (Icon)Icon.FromHandle(handle).Clone();
            ControlUtilities.DestroyIcon(handle);
            return rotated;
        }

        internal static string GetExecutablePath(int key1, int key2)
        {
            return Application.ExecutablePath;
        }

        internal static bool HasPrefix(string value, string prefix, int key1, int key2)
        {
            // Uses culture-sensitive comparison; an empty prefix returns true.
            return value.StartsWith(prefix);
        }

        internal static int GetMarshalSize(object value, int key1, int key2)
        {
            return Marshal.SizeOf(value);
        }

        internal static void AddButtonClickHandler(ToolBar toolBar, ToolBarButtonClickEventHandler handler, int key1, int key2)
        {
            toolBar.ButtonClick += handler;
        }
    }
}
