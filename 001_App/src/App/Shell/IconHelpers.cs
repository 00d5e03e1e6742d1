/*
 * Builds a new Icon from an existing one through bitmap, rotate-flip and icon-handle helpers, and
 * offers four one-line wrappers that each forward to a single framework member.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Shell
{
    public class IconHelpers
    {
        public static Icon CloneIcon(Icon icon)
        {
            Bitmap bitmap = ClickBinder.ToBitmap(icon, 597, 620);
            StringScanner.ImageTransform.RotateFlip(bitmap, RotateFlipType.Rotate90FlipNone, 948, 1009);
            IntPtr iconHandle = BitmapHelper.GetHicon(bitmap, 49, 8);
            // The icon is cloned before DestroyIcon frees the handle it was made from, so the
            // returned copy stays usable and the handle is not leaked.
            Icon result = (Icon)Icon.FromHandle(iconHandle).Clone();
            UiHelpers.DestroyIcon(iconHandle);
            return result;
        }

        internal static int HandleToInt(ref IntPtr handle, int key1, int key2)
        {
            return handle.ToInt32();
        }

        internal static string JoinObjects(object[] values, int key1, int key2)
        {
            return string.Concat(values);
        }

        internal static TreeNodeCollection GetChildNodes(TreeNode node, int key1, int key2)
        {
            return node.Nodes;
        }

        internal static float GetWidth(ref SizeF size, int key1, int key2)
        {
            return size.Width;
        }
    }
}
