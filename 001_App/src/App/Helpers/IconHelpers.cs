/*
 * Produces an icon by passing one through a chain of bitmap calls to a native icon handle, copying
 * the icon built on that handle, then releasing the handle; the other methods forward to
 * RadioButton.Checked and string.IndexOfAny.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Helpers
{
    public class IconHelpers
    {
        public static System.Drawing.Icon CloneIcon(System.Drawing.Icon icon)
        {
            Bitmap bitmap = BitmapLoader.ႨႰ(icon, 1004, 963);
            BitmapRotator.ႤႤ(bitmap, RotateFlipType.Rotate90FlipNone, 28, 23);
            IntPtr handle = ControlBounds.BitmapHelper.Ⴀ(bitmap, 702, 652);
            // The clone outlives the handle destroyed on the next line.
            System.Drawing.Icon result = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(handle).Clone();
            WindowHelpers.DestroyIcon(handle);
            return result;
        }

        internal static void SetChecked(RadioButton radioButton, bool value, int key1, int key2)
        {
            radioButton.Checked = value;
        }

        internal static int IndexOfAnyChar(string text, char[] chars, int key1, int key2)
        {
            return text.IndexOfAny(chars);
        }
    }
}
