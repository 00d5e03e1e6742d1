/*
 * Dispatches clicks on the owner's toolbar to the matching action on the owner's components: the
 * creator, the scheduler, the backup object, the shared child-window controller and the status
 * view. The button to act on comes from the event arguments through a helper, and it is compared
 * by reference against each toolbar button in turn. RefreshPageState rebuilds the owner's view and
 * then resets the toolbar caption from the refresh button's text. The remaining static methods are
 * single-call wrappers over Windows Forms, threading and drawing members.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace App.Styling
{
    public class ToolBarClickRouter
    {
        /// <summary>
        /// The form whose toolbar buttons and components every click is routed to; it is set once
        /// in the constructor.
        /// </summary>
        private ApplicationForm owner;

        public ToolBarClickRouter(ApplicationForm form)
        {
            owner = form;
        }

        public void OnToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The sender parameter is overwritten with the value
            // ReportFormatter.ToolBarEvents.GetButton derives from the event data. All comparisons
            // below therefore use that value and not the object that raised the event.
            sender = ReportFormatter.ToolBarEvents.GetButton(e, 362, 275);
            // The first match wins, and a button not listed in this chain leaves the click
            // unhandled.
            if (sender == owner.toolBar.createButton)
            {
                owner.creator.Create();
            }
            else if (sender == owner.toolBar.stopSelectedButton)
            {
                owner.scheduler.StopSelected();
            }
            else if (sender == owner.toolBar.stopButton)
            {
                owner.scheduler.Stop();
            }
            else if (sender == owner.toolBar.backupButton)
            {
                owner.backup.Backup();
            }
            else if (sender == owner.toolBar.restoreButton)
            {
                owner.backup.Restore();
            }
            else if (sender == owner.toolBar.startButton)
            {
                owner.scheduler.Start();
            }
            else if (sender == owner.toolBar.quickBackupButton)
            {
                // The quick backup button calls the Backup overload with false, while the plain
                // backup button uses the parameterless one.
                owner.backup.Backup(false);
            }
            else if (sender == owner.toolBar.smallWindowButton)
            {
                // Both window buttons go through the same ChildWindowController as the menu items,
                // so they share its single window.
                owner.childWindows.OpenChildWindowSmall();
            }
            else if (sender == owner.toolBar.largeWindowButton)
            {
                owner.childWindows.OpenChildWindowLarge();
            }
            else if (sender == owner.toolBar.refreshButton)
            {
                RefreshPageState();
            }
            else if (sender == owner.toolBar.statusButton)
            {
                owner.statusView.ShowStatus();
            }
            else if (sender == owner.toolBar.runButton)
            {
                // Run and Stop receive false here, whereas the plain stop button calls the
                // parameterless Stop.
                owner.scheduler.Run(false);
            }
            else if (sender == owner.toolBar.quietStopButton)
            {
                owner.scheduler.Stop(false);
            }

        }

        public void RefreshPageState()
        {
            // The view is refreshed first; the caption is then set from the refresh button's text,
            // read through ToolBarHelper.GetText.
            owner.RefreshView(); 
            owner.toolBar.SetCaption(ToolBarHelper.GetText(owner.toolBar.refreshButton, 146, 143));
        }

        internal static void SuspendControlLayout(Control control, int token, int check)
        {
            control.SuspendLayout();
        }

        /// <summary>
        /// ReleaseMutex throws if the calling thread does not own the mutex, and nothing here
        /// catches it, so the exception reaches the caller.
        /// </summary>
        internal static void ReleaseMutexLock(Mutex mutex, int token, int check)
        {
            mutex.ReleaseMutex();
        }

        internal static int GetControlHeight(Control control, int token, int check)
        {
            return control.Height;
        }

        internal static void BeginTreeUpdate(TreeView tree, int token, int check)
        {
            tree.BeginUpdate();
        }

        internal static Icon GetWarningIcon(int token, int check)
        {
            return SystemIcons.Warning;
        }

        /// <summary>
        /// When true, the save dialog asks the user before creating a file that does not yet exist.
        /// </summary>
        internal static void SetCreatePrompt(SaveFileDialog dialog, bool value, int token, int check)
        {
            dialog.CreatePrompt = value;
        }

        /// <summary>
        /// FilterIndex is one-based, so 1 selects the first filter in the dialog's Filter string.
        /// </summary>
        internal static void SetFilterIndex(FileDialog dialog, int index, int token, int check)
        {
            dialog.FilterIndex = index;
        }

        internal static Icon GetErrorIcon(int token, int check)
        {
            return SystemIcons.Error;
        }
    }
}
