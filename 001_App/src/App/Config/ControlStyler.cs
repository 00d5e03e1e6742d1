/*
 * Sets FlatStyle.System on button-like controls and group boxes throughout a whole control tree,
 * walking each top-level control and then its children recursively. Styling runs only when the
 * process is 64-bit, a search over a resource string returns a positive position, and a file
 * matching a name pattern exists in the application base directory. The remaining members are thin
 * wrappers around single framework calls.
 */
namespace App.Config
{
    public class ControlStyler
    {
        protected static void ApplyFlatStyle(System.Windows.Forms.Control control)
        {
            // Compares the immediate base type exactly, so direct ButtonBase subclasses such as
            // Button or CheckBox match, but a class derived from Button does not; GroupBox must
            // also be the exact type.
            if (control.GetType().BaseType == typeof(System.Windows.Forms.ButtonBase))
            {
                ((System.Windows.Forms.ButtonBase)control).FlatStyle = System.Windows.Forms.FlatStyle.System;
            }
            else if (control.GetType() == typeof(System.Windows.Forms.GroupBox))
            {
                ((System.Windows.Forms.GroupBox)control).FlatStyle = System.Windows.Forms.FlatStyle.System;
            }
        }

        /// <summary>
        /// Styles the parent before recursing into each child, so nested containers are covered at
        /// any depth.
        /// </summary>
        protected static void ApplyFlatStyleToTree(System.Windows.Forms.Control control)
        {
            ApplyFlatStyle(control);
            for (int i = 0; i < control.Controls.Count; i++)
            {
                ApplyFlatStyleToTree(control.Controls[i]);
            }
        }

        public static void ApplyStyleToControls(System.Windows.Forms.Control.ControlCollection controls)
        {
            // A null collection leaves everything unchanged.
            if (controls != null)
            {
                // A pointer size above 4 bytes means a 64-bit process; in a 32-bit process nothing
                // is styled.
                if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.IntPtr)) > 4)
                {
                    if (CharFinder.Find(StringUtils.Resolve(ColumnAccess.ResourceStrings.Get(222, 199), 781, 862), 196, 170) > 0)
                    {
                        // The name holds '?' wildcard characters and is matched as a search
                        // pattern in the base directory, so any matching file lets styling run.
                        if (System.IO.Directory.GetFiles(System.AppDomain.CurrentDomain.BaseDirectory, "DamWin??.dll").Length > 0)
                        {
                            // Each top-level control starts its own recursive walk.
                            for (int i = 0; i < controls.Count; i++)
                            {
                                ApplyFlatStyleToTree(controls[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each wrapper performs one framework call on its first argument.
        /// </summary>
        internal static void SetNumericValue(System.Windows.Forms.NumericUpDown control, decimal value, int key1, int key2) { control.Value = value; }
        internal static void RotateImage(System.Drawing.Image image, System.Drawing.RotateFlipType type, int key1, int key2) { image.RotateFlip(type); }
        internal static bool IsLetterChar(char value, int key1, int key2) { return char.IsLetter(value); }
        internal static void SetRequestMethod(System.Net.WebRequest request, string method, int key1, int key2) { request.Method = method; }
        internal static long GetFileLength(System.IO.FileInfo file, int key1, int key2) { return file.Length; }
        internal static void RemoveListItem(System.Collections.ArrayList list, object item, int key1, int key2) { list.Remove(item); }
        internal static void SetFormBorderStyle(System.Windows.Forms.Form form, System.Windows.Forms.FormBorderStyle style, int key1, int key2) { form.FormBorderStyle = style; }
        internal static int GetMarshalSize(object value, int key1, int key2) { return System.Runtime.InteropServices.Marshal.SizeOf(value); }
    }
}
