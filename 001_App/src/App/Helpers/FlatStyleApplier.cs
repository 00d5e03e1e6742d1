/*
 * Gives buttons and group boxes the System flat style across whole control trees, but only when
 * the OS version test passes and a file at a computed path exists; the public entry walks each
 * top-level control and recurses into its children.
 */
#region

using System;
using System.IO;
using System.Windows.Forms;


#endregion

namespace App.Helpers
{
    public class FlatStyleApplier
    {
        protected static void ApplyFlatStyle(Control control)
        {
            // The exact type checks skip deeper subclasses: a Button derives directly from
            // ButtonBase and matches, but a class derived from Button does not.
            if (control.GetType().BaseType == typeof(ButtonBase))
                ((ButtonBase) control).FlatStyle = FlatStyle.System;
            else if (control.GetType() == typeof(GroupBox))
                ((GroupBox) control).FlatStyle = FlatStyle.System;
        }

        protected static void ApplyFlatStyleToTree(Control control)
        {
            ApplyFlatStyle(control);
            foreach (Control child in control.Controls)
                ApplyFlatStyleToTree(child);
        }

        public static void ApplyFlatStyleToControls(Control.ControlCollection controls)
        {
            // Major and Minor are tested separately, so version 5.1 passes while 6.0 and 10.0 both
            // return here.
            if (controls == null
                || Environment.OSVersion.Version.Major <= 4
                || Environment.OSVersion.Version.Minor <= 0
                || !File.Exists(MenuHelper.Ⴜ(978, 923) + ResourceHelpers.ResourceStrings.Ⴐ(109597522, 3)))
                return;

            for (int i = 0; i < controls.Count; i++)
                ApplyFlatStyleToTree(controls[i]);
        }

        public FlatStyleApplier()
        {
        }

        internal static CharEnumerator EnumerateChars(string text, int key1, int key2)
        {
            return text.GetEnumerator();
        }

        internal static void CloseReader(TextReader reader, int key1, int key2)
        {
            reader.Close();
        }

        internal static string GetNodeText(TreeNode node, int key1, int key2)
        {
            return node.Text;
        }
    }
}
