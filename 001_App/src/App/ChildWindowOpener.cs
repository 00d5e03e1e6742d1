/*
 * Routes window events from senders held by the shared context to three actions: opening a help
 * page, hiding the single child form or showing it. It also holds small static helpers that each
 * forward to one framework member. SetWindowMode creates the ChildForm on first use and keeps it
 * in childForm, so hide and show act on the same instance on later calls. On the call that creates
 * the form, a chain of checks against the context decides whether the form goes to
 * WinFormsHelpers.ShowDialogResult or gets a plain centered Show.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Management;

namespace App
{
    public class ChildWindowOpener
    {
        private AppContext context;
        /// <summary>
        /// Null until the first SetWindowMode call; after that the same form is reused and this
        /// class never resets it.
        /// </summary>
        private ChildForm childForm = null;

        public ChildWindowOpener(AppContext appContext)
        {
            this.context = appContext;
        }

        public void OnWindowEvent(object sender, EventArgs e)
        {
            // Senders are compared by reference and the first match wins; a sender matching none
            // of the three is ignored.
            if (sender == this.context.yj)
            {
                OpenHelpUrl();
            }
            else
            {
                if (sender == this.context.yl)
                {
                    this.HideWindow();
                }
                else
                {
                    if (sender == this.context.ႥႰ)
                    {
                        this.ShowWindow();
                        return;
                    }
                }
            }
        }

        public static void OpenHelpUrl()
        {
            // Any exception from Process.Start is swallowed, so a failure to open the page never
            // reaches the event handler that called this.
            try
            {
                System.Diagnostics.Process.Start("https://help.example/help/help/help.php?locale=" + ResourceStrings.ႳႨ(1495124652, 1));
            }
            catch
            {
            }
        }
        public void HideWindow()
        {
            SetWindowMode(ChildForm.WindowMode.ႳႨ);
        }
        public void ShowWindow()
        {
            SetWindowMode(ChildForm.WindowMode.ႳႳ);
        }
        public void SetWindowMode(ChildForm.WindowMode mode)
        {
            // Records whether this call built the form, so the branch below can run only on the
            // call that first creates it.
            bool created = false; 
            if (childForm == null) 
            { 
                childForm = new ChildForm(this.context.ႰႰ(), this.context);
                created = true;
            }
            childForm.Ⴓ();
            childForm.Ⴅ(mode);
            // The && chain short-circuits: ControlBounds.ႠႤ is called only when ႨႤ.Ⴜ returns true,
            // and the form goes to ShowDialogResult only when that window state is not Minimized.
            if (created && ႨႤ.Ⴜ(context, 74, 52) && ControlBounds.ႠႤ(context, 1009, 923) != FormWindowState.Minimized)
            {
                WinFormsHelpers.ShowDialogResult(childForm, context, 690, 678);
                Ⴍ.Ⴜ(context, 555, 605);
                ႼႳ.Ⴐ(context, 814, 803);
                return;
            }
            // Reached on every call after the first, and on the first call when any check above
            // fails; the form is centered, shown, activated and raised.
            childForm.StartPosition = FormStartPosition.CenterScreen;
            childForm.Show();
            childForm.Activate();
            childForm.BringToFront();
        }

        internal static ListView.ColumnHeaderCollection GetColumns(ListView listView, int keyA, int keyB)
        {
            return listView.Columns;
        }

        internal static bool FileExists(FileSystemInfo info, int keyA, int keyB)
        {
            // FileSystemInfo.Exists reports the state cached when the object was created or last
            // refreshed, not a fresh disk check.
            return info.Exists;
        }

        internal static ManagementObjectCollection GetManagementInstances(ManagementClass managementClass, int keyA, int keyB)
        {
            return managementClass.GetInstances();
        }

        internal static void SetMultiline(TextBoxBase textBox, bool value, int keyA, int keyB)
        {
            textBox.Multiline = value;
        }

        internal static void RaiseEvent(EventHandler handler, object sender, EventArgs e, int keyA, int keyB)
        {
            // Invoking a null handler throws NullReferenceException.
            handler.Invoke(sender, e);
        }

        internal static void SetShowLines(TreeView treeView, bool value, int keyA, int keyB)
        {
            treeView.ShowLines = value;
        }

        internal static string ReadAll(TextReader reader, int keyA, int keyB)
        {
            return reader.ReadToEnd();
        }

        internal static int GetMonth(ref DateTime value, int keyA, int keyB)
        {
            return value.Month;
        }
    }
}
