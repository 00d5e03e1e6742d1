/*
 * Routes three menu items of the owning form to actions. One starts an external process on a path
 * built from helper calls; the other two show a single shared MessagePrefix window in large or
 * small mode. The window is created on first request and kept in a field, so later requests reset
 * and reconfigure the same instance rather than building a new one. The static one-line helpers at
 * the end forward to standard Windows Forms, IO and collection members.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace App.Styling
{

    public class ChildWindowController
    {
        private ApplicationForm owner;
        /// <summary>
        /// Null until the first OpenChildWindow call; after that it holds the one instance reused
        /// by every later open, whether it came from the menu or the toolbar.
        /// </summary>
        private MessagePrefix childWindow = null;

        public ChildWindowController(ApplicationForm form)
        {
            owner = form;
        }


        /// <summary>
        /// Compares the sender by reference against the owner's menu items; a sender that matches
        /// none of them is ignored.
        /// </summary>
        public void HandleSenderEvent(object sender, System.EventArgs e)
        {
            if (sender == owner.openFolderMenuItem) StartExternalProcess();
            else if (sender == owner.largeWindowMenuItem)
                this.OpenChildWindowLarge();
            else if (sender == owner.smallWindowMenuItem)
                this.OpenChildWindowSmall();
        }

        public static void StartExternalProcess()
        {
            // Any exception from building the path or starting the process is caught and dropped,
            // so a failure leaves the UI unchanged and reports nothing.
            try
            {
                Process.Start(PathBuilder.Combine(LayoutHelper.Folders.GetBase(75, 127), MessagePrefix.GetString(535176460, 4), 183, 188));
            }
            catch
            {
            }
        }

        public void OpenChildWindowLarge()
        {
            this.OpenChildWindow(MessagePrefix.ViewMode.Large);
        }

        public void OpenChildWindowSmall()
        {
            this.OpenChildWindow(MessagePrefix.ViewMode.Small);
        }


        public void OpenChildWindow(MessagePrefix.ViewMode mode)
        {
            // Records whether this call built the window, because the owner-attached branch below
            // applies only to a freshly created instance.
            bool created = false;
            if (childWindow == null)
            {
                childWindow = new MessagePrefix(owner.GetSettings(), owner);
                created = true;
            }
            // Reset and SetMode run on every call, both for a new window and for a reused one, so
            // switching between large and small reconfigures the existing window.
            childWindow.Reset();
            childWindow.SetMode(mode);

            // A new window is handed to the owner helpers, and the method returns without calling
            // Show, only when the owner is visible and not minimized. Every other case falls
            // through and is centered on screen and shown.
            if (created
                && LogForm.GetVisible(owner, 308, 263)
                && ErrorCodes.GetWindowState(owner, 1009, 1001) != FormWindowState.Minimized)
            {
                DialogRunner.AttachOwner(childWindow, owner, 809, 825);
                FormHelper.Prepare(owner, 423, 494);
                MainForm.FileDialogHelper(owner, 855, 834);
                return;
            }

            // Reached for a reused window, or for a new one while the owner is hidden or
            // minimized; Activate and BringToFront after Show raise an already open window above
            // the others.
            childWindow.StartPosition = FormStartPosition.CenterScreen;
            childWindow.Show();
            childWindow.Activate();
            childWindow.BringToFront();
        }

        /// <summary>
        /// Each static helper from here on forwards one call or property access to the object
        /// passed in and returns its result, if any.
        /// </summary>
        internal static void RefreshControl(Control control, int token, int check)
        {
            control.Refresh();
        }

        internal static bool CheckPathExists(FileSystemInfo info, int token, int check)
        {
            return info.Exists;
        }

        internal static void WriteText(TextWriter writer, string text, int token, int check)
        {
            writer.Write(text);
        }

        internal static IEnumerator GetItemEnumerator(CollectionBase collection, int token, int check)
        {
            return collection.GetEnumerator();
        }

        internal static void SetCancel(CancelEventArgs args, bool cancel, int token, int check)
        {
            args.Cancel = cancel;
        }
    }
}
