/*
 * Sets FlatStyle.System on buttons and group boxes throughout a control tree, walking each control
 * in a collection recursively, but only when two stored settings and a file check pass. The other
 * static members each pass straight through to one framework property, method or string call.
 */
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace App
{
    public class ControlHelpers
    {
        protected static void ApplyFlatStyle(Control control)
        {
            // ButtonBase matches every subclass, such as CheckBox or RadioButton, while the
            // GroupBox test compares the exact runtime type, so types derived from GroupBox stay
            // unchanged.
            if (control is ButtonBase)
            {
                ((ButtonBase)control).FlatStyle = FlatStyle.System;
            }
            else if (control.GetType() == typeof(GroupBox))
            {
                ((GroupBox)control).FlatStyle = FlatStyle.System;
            }
        }
        protected static void ApplyFlatStyleToChildren(Control control)
        {
            // The parent is styled before its children, so the subtree is walked depth-first, and
            // children of controls of other kinds are still visited.
            ApplyFlatStyle(control);
            for (int i = 0; i < control.Controls.Count; i++)
            {
                ApplyFlatStyleToChildren(control.Controls[i]);
            }
        }
        public static void ApplyFlatStyleToCollection(Control.ControlCollection controls)
        {
            // Nothing is styled if controls is null, if either settings value misses its
            // threshold, or if the file under the base directory is absent.
            if (controls != null && HardwareSource.ReadNumber(SettingsStore.GetValue(StringTable.Get(758, 704), 90, 2), 715, 651) > 4 && NumberParser.Parse(SettingsStore.GetValue(StringTable.Get(481, 471), 267, 339), 797, 886) > 0 && System.IO.File.Exists(PathHelpers.GetBaseDirectory(1018, 950) + ResourceStrings.Get(32864449, 7)))
            {
                for (int i = 0; i < controls.Count; i++)
                {
                    ApplyFlatStyleToChildren(controls[i]);
                }
            }
        }
        internal static void InterruptOrSuspend(Thread thread, int key1, int key2)
        {
            // The XOR of the keys picks the action: key1 40 with key2 1 gives 41 and interrupts,
            // with key2 2 gives 42 and suspends, and any other result does nothing.
            switch (key2 ^ key1)
            {
                case 41:
                    thread.Interrupt();
                    break;
                case 42:
                    thread.Suspend();
                    break;
            }
        }
        internal static string JoinValues(object[] values, int key1, int key2)
        {
            return string.Concat(values);
        }
        internal static int GetRectangleX(ref Rectangle rectangle, int key1, int key2)
        {
            return rectangle.X;
        }
        internal static object GetControlTag(Control control, int key1, int key2)
        {
            return control.Tag;
        }
        internal static Font GetControlFont(Control control, int key1, int key2)
        {
            return control.Font;
        }
        internal static void SetTreeScrollable(TreeView tree, bool scrollable, int key1, int key2)
        {
            tree.Scrollable = scrollable;
        }
        internal static string FormatText(string format, object[] args, int key1, int key2)
        {
            return string.Format(format, args);
        }
        internal static void SetFilterIndex(FileDialog dialog, int index, int key1, int key2)
        {
            dialog.FilterIndex = index;
        }
        internal static void CloseReader(TextReader reader, int key1, int key2)
        {
            reader.Close();
        }
    }
}
