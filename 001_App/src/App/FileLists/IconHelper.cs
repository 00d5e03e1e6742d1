using System;
using System.Drawing;

namespace App.FileLists
{
    public class IconHelper
    {
        /// <summary>
        /// Despite the name, the returned icon is the input turned 90 degrees clockwise, not an
        /// unchanged copy.
        /// </summary>
        public static Icon CloneIcon(Icon icon)
        {
            Bitmap bitmap = IconBitmapConverter.ႨႥ(icon, 498, 386);

            RectangleHelper.ႥႳ(bitmap, RotateFlipType.Rotate90FlipNone, 632, 522);

            IntPtr handle = BitmapHandles.Ⴈ(bitmap, 788, 839);

            // Clone gives an icon that owns its own data, so the handle can be destroyed right
            // after; the icon from FromHandle alone does not own the handle.
            Icon result = (Icon)Icon.FromHandle(handle).Clone();

            // Releases the native icon handle created from the bitmap; the clone stays usable.
            WindowRegions.DestroyIcon(handle);

            return result;
        }


        internal static string JoinStrings(string separator, string[] values, int check1, int check2)
        {
            return string.Join(separator, values);
        }


        internal static int LastIndexOfChar(string text, char value, int check1, int check2)
        {
            return text.LastIndexOf(value);
        }


        internal static int GetRectangleTop(ref Rectangle rectangle, int check1, int check2)
        {
            return rectangle.Top;
        }


        internal static Pen GetRedPen(int check1, int check2)
        {
            return Pens.Red;
        }
    }
}
