/*
 * Turns button events from one download item's view into actions on its `DownloadTask` and on the
 * main form. `OnChanged` compares the sender with each of the view's buttons and calls the
 * matching action. `Remove` picks stop, close or complete from the task state, then always has the
 * main form drop the item. `Close` detaches the task from its queue before closing and disposing
 * the view.
 */
namespace App.Settings
{
    using System;


    public partial class FolderSelectionPresenter : IChangeNotifier
    {
        // Fields
        private MainForm2 mainForm;
        /// <summary>
        /// Taken from the view once at construction; `Close` asks the view again instead of using
        /// this field.
        /// </summary>
        private DownloadTask task;
        private ControlLayout view;

        // Methods
        public FolderSelectionPresenter(MainForm2 mainForm, ControlLayout view)
        {
            this.mainForm = mainForm;
            this.view = view;
            this.task = this.view.GetTask();
        }

        public void OnChanged(object sender, EventArgs e)
        {
            // Matching is by reference, and each check is independent, with no `else` between
            // them.
            if (sender == this.view.DetailsButton)
            {
                this.ShowDetails();
            }
            if (sender == this.view.OpenButton)
            {
                this.OpenFile();
            }
            if (sender == this.view.OpenFolderButton)
            {
                this.OpenFolder();
            }
            if (sender == this.view.RemoveButton)
            {
                this.Remove();
            }
            if (sender == this.view.CloseButton)
            {
                this.Close();
            }
        }

        public void ShowDetails()
        {
            this.view.ShowDetails();
        }

        public void OpenFile()
        {
            MessageBoxHelper.OpenFile(this.mainForm, this.task.Cookie, this.task.FilePath);
        }

        public void OpenFolder()
        {
            MessageBoxHelper.OpenFolder(
                this.view.Owner, 
                this.task.Cookie);
        }

        public void Remove()
        {
            // A Connecting or Downloading task is stopped and the monitor is run; a Completed one
            // just closes the view.
            if ((this.task.State == DownloadTask.TaskState.Downloading) || (this.task.State == DownloadTask.TaskState.Connecting))
            {
                MessageBoxHelper.StopTask(this.task, this.mainForm);
                this.view.Monitor.Run();
            }
            else
            {
                if (this.task.State == DownloadTask.TaskState.Completed)
                {
                    this.Close();
                }
                else
                {
                    MessageBoxHelper.CompleteTask(this.task, this.mainForm);
                }
            }
            // Runs after every branch, so the item leaves the main form whatever the task state
            // was.
            this.mainForm.RemoveDownloadItem(this.task);
        }

        public void Close()
        {
            // The queue link is cleared before the view is closed and disposed.
            this.view.GetTask().Queue = null;
            FontHelper.GraphicsAccessor.CloseForm(this.view);
            this.view.Dispose();
            GC.Collect();
        }
    }
}
