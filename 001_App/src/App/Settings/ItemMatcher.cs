/*
 * Filters text against a collection of pattern rules, and also offers thin static wrappers around
 * WinForms, drawing, threading, stream and marshaling members. Each wrapper simply returns or sets
 * what the wrapped member does. The matcher reads rules from a PatternCollection that is either
 * given at construction or created empty.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

namespace App.Settings
{
    public class ItemMatcher
    {
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        bool isEnabled = false;
        /// <summary>
        /// Tests only rules whose Negated flag (when useNegated is true) or Enabled flag
        /// (otherwise) is set. A tested rule whose regex matches makes the result false at once. If
        /// at least one rule was tested and none matched, the result is true. With no selected
        /// rules it stays false. Example: two enabled rules that don't match give true.
        /// </summary>
        public virtual bool MatchItems(String text, bool useNegated)
        {
            bool result = false;
            if (patterns.Count > 0)
            {
                foreach (PatternRule rule in patterns)
                {
                    if (useNegated ? rule.Negated : rule.Enabled)
                    {
                        if (rule.GetRegex().IsMatch(text)) return false;
                        result = true;
                    }
                }
            }
            return result;
        }

        PatternCollection patterns = null;
        public ItemMatcher()
        {
            patterns = new PatternCollection();
        }
        /// <summary>
        /// Holds the given collection by reference, so later changes to it affect matching; it must
        /// not be null, since MatchItems reads its Count.
        /// </summary>
        public ItemMatcher(PatternCollection collection)
        {
            patterns = collection;
        }

        public PatternCollection Items { get { return patterns; } }
        internal static Control.ControlCollection GetControls(Control control, int key1, int key2)
        {
            return control.Controls;
        }
        internal static Bitmap ConvertIconToBitmap(Icon icon, int key1, int key2)
        {
            return icon.ToBitmap();
        }
        internal static string[] SplitText(string text, char[] separators, int key1, int key2)
        {
            return text.Split(separators);
        }
        internal static ImageList GetImageList(ToolBar toolBar, int key1, int key2)
        {
            return toolBar.ImageList;
        }
        internal static void SetApartmentState(Thread thread, ApartmentState state, int key1, int key2)
        {
            thread.ApartmentState = state;
        }
        /// <summary>
        /// Returns the stream's new position after seeking.
        /// </summary>
        internal static long SeekStream(Stream stream, long offset, SeekOrigin origin, int key1, int key2)
        {
            return stream.Seek(offset, origin);
        }
        /// <summary>
        /// The pointer must address a null-terminated ANSI string in unmanaged memory.
        /// </summary>
        internal static string PointerToString(IntPtr pointer, int key1, int key2)
        {
            return Marshal.PtrToStringAnsi(pointer);
        }
        internal static Rectangle GetClientRectangle(Control control, int key1, int key2)
        {
            return control.ClientRectangle;
        }
    }
}
