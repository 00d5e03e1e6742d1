using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace App.FileLists
{
    public class FlatStyleApplier
    {
        /// <summary>
        /// Sets the system flat style on a control whose immediate base type is ButtonBase, or
        /// whose exact type is GroupBox, and leaves every other control unchanged.
        /// </summary>
        protected static void ApplyFlatStyle(System.Windows.Forms.Control control)
        {
            // Only the direct base type is compared, so a class derived from Button (whose base
            // type is Button) does not match.
            if (control.GetType().BaseType == typeof(ButtonBase))
            {
                ((ButtonBase)control).FlatStyle = FlatStyle.System;
            }
            else
            {
                if (control.GetType() == typeof(GroupBox))
                {
                    ((GroupBox)control).FlatStyle = FlatStyle.System;
                }
            }
        }

        /// <summary>
        /// Walks the control tree depth first, styling each parent before its children.
        /// </summary>
        protected static void ApplyFlatStyleRecursive(System.Windows.Forms.Control parent)
        {
            ApplyFlatStyle(parent);

            for (int i = 0; i < parent.Controls.Count; i++)
            {
                ApplyFlatStyleRecursive(parent.Controls[i]);
            }
        }

        public static void ApplyFlatStyleToAll(Control.ControlCollection controls)
        {
            // A null collection does nothing.
            if (controls != null)
            {
                // Styling runs only when these three nested checks all pass; otherwise no control
                // is touched.
                if (ControlExtensions.CollectionMath.Count(ControlCounter.CountLookup(NameTable.Get(578, 533), 676, 647), 215, 223) > 4)
                {
                    if (TextComparer.ComparisonHelper.Compare(ControlCounter.CountLookup(NameTable.Get(323, 276), 1004, 975), 316, 308) > 0)
                    {
                        // The last check needs a file under the application's base directory to
                        // exist.
                        if (File.Exists(AppPaths.GetBaseDirectory(874, 777) + ValueTable.Get(158114409, 8)))
                        {
                            for (int i = 0; i < controls.Count; i++)
                            {
                                ApplyFlatStyleRecursive(controls[i]);
                            }
                        }
                    }
                }
            }
        }
    }
}
