/*
 * Makes a rotated copy of an icon, and wraps a few control, list and dialog property changes that
 * run only when the XOR of two keys matches a fixed value.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    public class IconUtilities
    {
        /// <summary>
        /// The icon is turned into a bitmap and rotated a quarter turn without flipping, and a new
        /// native icon handle is made from that bitmap.
        /// </summary>
        public static System.Drawing.Icon CloneRotatedIcon(System.Drawing.Icon icon)
        {
            var bitmap = ႼႼ.ႳႭ(icon, 64, 2);
            p.Ⴅ(bitmap, System.Drawing.RotateFlipType.Rotate90FlipNone, 726, 660);
            var handle = global::App.Ⴀ.ႣႭ(bitmap, 59, 64);
            // Cloning yields an Icon that is not tied to the handle, so the handle can be
            // destroyed on the next line without breaking the returned icon.
            var result = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(handle).Clone();
            NativeWindowHelper.DestroyIcon(handle);
            return (result);
        }
        internal static int GetTextLength(string text, int key1, int key2)
        {
            return (text.Length);
        }
        internal static void SetTabStop(System.Windows.Forms.PictureBox pictureBox, bool value, int key1, int key2)
        {
            // For example, keys 4 and 17 give 4 ^ 17 = 21 and set TabStop; any other pair changes
            // nothing.
            switch (key2 ^ key1)
            {
                case 21:
                    {
                        pictureBox.TabStop = value;
                        break;
                    }
            }
        }
        internal static void RemoveFromList(System.Collections.ArrayList list, object item, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 85:
                    {
                        // Remove drops only the first matching item and does nothing if the item
                        // is absent.
                        list.Remove(item);
                        break;
                    }
            }
        }
        internal static void SetOwnerForm(System.Windows.Forms.Form form, System.Windows.Forms.Form owner, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 81:
                    {
                        form.Owner = owner;
                        break;
                    }
            }
        }
        internal static void SetDialogTitle(System.Windows.Forms.FileDialog dialog, string title, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 17:
                    {
                        dialog.Title = title;
                        break;
                    }
            }
        }
        internal static float GetWidth(ref System.Drawing.SizeF size, int key1, int key2)
        {
            return (size.Width);
        }
    }
}
