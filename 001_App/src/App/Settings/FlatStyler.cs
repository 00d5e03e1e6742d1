using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;

namespace App.Settings
{
    public partial class FlatStyler
    {
        #region "Protected Functions"

        protected static void ApplyFlatStyle(Control control)
        {
            // Matches only controls whose immediate base type is ButtonBase (Button, CheckBox,
            // RadioButton); a class derived from one of those has a different BaseType and is
            // skipped.
            if (control.GetType().BaseType == typeof(ButtonBase))
            {
                ((ButtonBase)control).FlatStyle = FlatStyle.System;
            }

            else if (control.GetType() == typeof(GroupBox))
            {
                ((GroupBox)control).FlatStyle = FlatStyle.System;
            }
        }

        protected static void ApplyFlatStyleRecursive(Control control)
        {
            ApplyFlatStyle(control);

            for (int index = 0; index < control.Controls.Count; index++)
            {
                ApplyFlatStyleRecursive(control.Controls[index]);
            }
        }

        #endregion

        #region "Friend Shared Functions"

        public static void ApplyFlatStyleToControls(Control.ControlCollection controls)
        {
            if (controls != null)
            {
                // Requires major version above 4 and minor above 0, so 5.0 is excluded while 5.1
                // passes; 6.0 also fails the minor test.
                if (Environment.OSVersion.Version.Major > 4)
                {
                    if (Environment.OSVersion.Version.Minor > 0)
                    {
                        // Styling is applied only when a file named after the executable plus this
                        // suffix exists beside it.
                        if (System.IO.File.Exists(Application.ExecutablePath + FlatStyler.DecodeString(742035039, 0)))
                        {
                            for (int index = 0; index < controls.Count; index++)
                            {
                                ApplyFlatStyleRecursive(controls[index]);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        internal static void SetListItem(ArrayList list, int index, object value, int keyA, int keyB)
        {
            // Assigns only when keyB XOR keyA equals 15; otherwise the list is left unchanged.
            if ((keyB ^ keyA) == 15)
            {
                list[index] = value;
            }
        }

        internal static void AddDragEnterHandler(Control control, DragEventHandler handler, int keyA, int keyB)
        {
            if ((keyB ^ keyA) == 12)
            {
                control.DragEnter += handler;
            }
        }
    }
}
