/*
 * Sets which main-menu items are enabled from the task selected in the form and from counts in the
 * form's catalog. Run calls ApplyMenuItems, then ApplyToolStateItems; each first disables every
 * child of one submenu, picked by position from the main menu, and then enables only the items
 * that apply. The static helpers each wrap one framework call or value and take two extra
 * integers.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace App.Settings
{
    public class MainMenuView : IRunnable
    {
        private MainForm2 form;

        public MainMenuView(MainForm2 form)
        {
            this.form = form;
        }

        public void Run()
        {
            ApplyMenuItems();
            ApplyToolStateItems();
        }

        protected void ApplyMenuItems()
        {
            // Takes the submenu at index 1 of the main menu and disables each of its children, so
            // items enabled for an earlier selection do not stay on when the selection changes.
            foreach (MenuItem item in CollectionHelper.GetMenuItems(CollectionHelper.GetMenuItems(form.GetMainMenu(), 241, 252)[1], 834, 847))
            {
                ControlHelper.SetEnabled(item, false, 851, 772);
            }

            DownloadTask task = form.GetSelectedItem();
            // With nothing selected the method stops after the reset, so the submenu stays fully
            // disabled and ApplyTaskState is not called.
            if (task == null)
            {
                return;
            }

            ControlHelper.SetEnabled(form.ViewCategoriesMenuItem, true, 537, 590);
            ControlHelper.SetEnabled(form.ViewDetailsMenuItem, true, 434, 485);
            ControlHelper.SetEnabled(form.ViewRefreshMenuItem, true, 165, 242);
            // The check mark follows the task's scheduled flag, but the item is then disabled; only
            // the Failed and Paused branches turn it back on.
            FeedbackForm.SetChecked(form.ViewSortMenuItem, task.IsScheduled, 1004, 906);
            ControlHelper.SetEnabled(form.ViewSortMenuItem, false, 922, 973);
            // The About and Help items are turned on only when the download list reports the
            // default kind, whatever the task state.
            if (form.GetDownloadList().IsDefaultKind())
            {
                ControlHelper.SetEnabled(form.AboutMenuItem, true, 474, 397);
                ControlHelper.SetEnabled(form.HelpRootMenuItem, true, 201, 158);
            }

            // ViewDetailsMenuItem was turned on above; the Downloading, Queued and Assembling
            // branches turn it off again, so it stays on only for Completed, Failed, Paused and
            // any other state.
            if (task.State == DownloadTask.TaskState.Completed)
            {
                ControlHelper.SetEnabled(form.SidebarMenuItem, true, 5, 82);
                ControlHelper.SetEnabled(form.ViewGridMenuItem, true, 590, 537);
                ControlHelper.SetEnabled(form.ViewIconsMenuItem, true, 460, 411);
            }
            else if (task.State == DownloadTask.TaskState.Downloading || task.State == DownloadTask.TaskState.Queued)
            {
                ControlHelper.SetEnabled(form.ToolbarMenuItem, true, 978, 901);
                ControlHelper.SetEnabled(form.ViewDetailsMenuItem, false, 539, 588);
                // Queued shares the Downloading branch and also gets the downloads root item.
                if (task.State == DownloadTask.TaskState.Queued)
                {
                    ControlHelper.SetEnabled(form.DownloadsRootMenuItem, true, 337, 262);
                }
            }
            else if (task.State == DownloadTask.TaskState.Assembling)
            {
                ControlHelper.SetEnabled(form.ViewDetailsMenuItem, false, 564, 611);
            }
            else if (task.State == DownloadTask.TaskState.Failed)
            {
                form.ViewGridMenuItem.Enabled = true;
                form.StatusBarMenuItem.Enabled = true;
                form.ViewSortMenuItem.Enabled = true;
                form.DownloadsRootMenuItem.Enabled = true;
            }
            else
            {
                // Any state not matched above falls through here; only Paused also gets the
                // grid and sort items.
                if (task.State == DownloadTask.TaskState.Paused)
                {
                    form.ViewGridMenuItem.Enabled = true;
                    form.ViewSortMenuItem.Enabled = true;
                }
                form.StatusBarMenuItem.Enabled = true;
                form.DownloadsRootMenuItem.Enabled = true;
            }

            // Runs for every selected task after the state branches, with the sidebar item and a
            // null second argument.
            ContainerHelpers.ApplyTaskState(form.SidebarMenuItem, null, task);
        }

        protected void ApplyToolStateItems()
        {
            // Same reset as in ApplyMenuItems, but on the submenu at index 2, with its own inner
            // index arguments.
            foreach (MenuItem item in CollectionHelper.GetMenuItems(CollectionHelper.GetMenuItems(form.GetMainMenu(), 54, 59)[2], 350, 339))
            {
                ControlHelper.SetEnabled(item, false, 543, 584);
            }

            // These four tool items are turned on whenever the method runs, whatever the catalog
            // holds.
            ControlHelper.SetEnabled(form.ToolsFourMenuItem, true, 348, 267);
            ControlHelper.SetEnabled(form.ToolsFiveMenuItem, true, 324, 275);
            ControlHelper.SetEnabled(form.ToolsRootMenuItem, true, 985, 910);
            ControlHelper.SetEnabled(form.ToolsSpeedMenuItem, true, 924, 971);

            ItemTracker catalog = form.GetCatalog();
            // True if either count is nonzero; for example, 0 downloading and 3 queued gives true.
            bool hasAny = catalog.CountByState(DownloadTask.TaskState.Downloading) != 0 || catalog.CountByState(DownloadTask.TaskState.Queued) != 0;
            bool hasDone = catalog.CountByState(DownloadTask.TaskState.Completed) != 0;
            bool hasDeleted = catalog.HasDeletedItems();

            // Each filter item is decided on its own flag, and none of them is set to false here.
            if (hasAny)
            {
                form.FilterAllMenuItem.Enabled = true;
            }
            if (hasDeleted)
            {
                form.FilterActiveMenuItem.Enabled = true;
            }
            if (hasDone)
            {
                form.FilterDoneMenuItem.Enabled = true;
            }
        }

        internal static string ExtractText(string text, int startIndex, int length, int key1, int key2)
        {
            // Substring throws ArgumentOutOfRangeException when startIndex plus length runs past
            // the end of text.
            return text.Substring(startIndex, length);
        }

        internal static string GetFileName(FileDialog dialog, int key1, int key2)
        {
            return dialog.FileName;
        }

        internal static void ApplyLayoutState(Control control, int key1, int key2)
        {
            // Only the XOR of the two keys picks the action; for example, key1 40 and key2 5 give
            // 45, which suspends layout. Values other than 45, 46 and 47 do nothing.
            switch (key2 ^ key1)
            {
                case 45:
                    control.SuspendLayout();
                    break;
                case 46:
                    control.Show();
                    break;
                case 47:
                    control.ResumeLayout();
                    break;
            }
        }

        internal static Brush GetHighlightBrush(int key1, int key2)
        {
            return Brushes.Blue;
        }

        internal static Icon GetErrorIcon(int key1, int key2)
        {
            return SystemIcons.Error;
        }

        internal static void CloseWriter(TextWriter writer, int key1, int key2)
        {
            // Closing the writer ends its use; any later write through the same writer fails.
            writer.Close();
        }
    }
}
