/*
 * Copies the state of one DownloadTask into the controls of a download window. The constructor
 * takes the layout and fetches its task once. Run fills the detail labels, then the progress area,
 * then the rest through RefreshAll, which sets the name label and the status and stop button.
 * RefreshAll rebuilds the connection list only when the task's queue reports changes. A few static
 * helpers at the end pass a value straight through to a dialog, date, form or Math.Pow.
 */
using System;
using System.Windows.Forms;

namespace App.Settings
{
    public class DownloadController : IRunnable
    {
		#region Constants

		// Status text constants
		public const string StatusConnecting = "Connecting...";
		public const string StatusReceiving = "Receiving data...";
		public const string StatusMovingFile = "Moving temporary file to final destination...";
		public const string StatusDownloadCompleted = "Download completed.";
		public const string StatusCompleted = "Completed";
		
		#endregion
		
		/// <summary>
		/// Holds every control this class writes to; the task is read from it once, in the
		/// constructor.
		/// </summary>
		readonly ControlLayout layout;
		readonly DownloadTask task;
		
		public DownloadController(ControlLayout layout)
        {
			this.layout = layout;
			task = this.layout.GetTask();
		}
		
		/// <summary>
		/// Shows GUI controls for different download stage.
		/// </summary>
		public void Run()
		{
			// Steps run in this order inside one try, so an exception in an early step skips the
			// later ones for this pass.
			try
			{
				UpdateDetails();
				UpdateProgress();
				RefreshAll();
			}
			catch (Exception)
			{ 
			}
		}

		/// <summary>
		/// Processes general window GUI elements.
		/// </summary>
		public void UpdateButtons() {
			// States are tested as Downloading, Assembling, Completed, then Failed; any other
			// state falls through to the last two lines, which set the texts but leave the stop
			// button's Enabled flag unchanged.
			if (task.State == DownloadTask.TaskState.Downloading)
			{
				// The status text depends on whether the checkpoint has any item ready.
				if (task.Checkpoint != null && task.Checkpoint.AnyItemReady())
					layout.statusLabel.Text = IconHelper.DecodeStringB(604084520, 0);
				else
					layout.statusLabel.Text = AboutForm.DecodeString(2059393842, 1);

				layout.stopButton.Text = FontHelper.ColumnWidthSetter.GetString(703790036, 5);
				layout.stopButton.Enabled = true;
				return;
			}

			if (task.State == DownloadTask.TaskState.Assembling)
			{
				layout.statusLabel.Text = IconHelper.DecodeStringB(604084699, 7);
				layout.stopButton.Enabled = false;
				return;
			}

			if (task.State == DownloadTask.TaskState.Completed)
			{
				layout.statusLabel.Text = IconHelper.DecodeStringA(523398824, 0);
				layout.stopButton.Enabled = false;
				ControlLayout.UpdateOpenButton(layout.openButton, layout.openCheckBox, task);

				// The open, open-folder and close options each click their button, in that order.
				if (layout.openCheckBox.Checked)
					layout.openButton.PerformClick();

				if (layout.openFolderCheckBox.Checked)
					layout.openFolderButton.PerformClick();

				if (layout.closeCheckBox.Checked)
				{
					layout.closeButton.PerformClick();
					return;
				}

				// Reached only when the close option is unchecked, because clicking close returns
				// first.
				IntPtr handle = layout.Handle;
				FontHelper.SetWindowState(handle.ToInt32(), 0);
				return;
			}

			if (task.State == DownloadTask.TaskState.Failed)
			{
				layout.statusLabel.Text = task.GetStatusText();
				layout.stopButton.Text = EditorForm.GetText(1575953999, 7);
				layout.stopButton.Enabled = true;

				// After a failure, the window closes only if a checkpoint exists and the close
				// option is checked.
				if (task.Checkpoint != null && layout.closeCheckBox.Checked)
					layout.closeButton.PerformClick();
				return;
			}

			layout.statusLabel.Text = task.GetStatusText();
			layout.stopButton.Text = EditorForm.GetText(1575953984, 8);
		}
				
		/// <summary>
		/// Processes the connection list.
		/// </summary>
		void UpdateConnections()
		{
			if (task.Checkpoint == null)
				return;

			// Difference between list items and connections
			int difference = layout.connectionsListView.Items.Count - task.Checkpoint.Items.Count;

			layout.connectionsListView.BeginUpdate();
			
			#region Clear items
			
			// Rows are matched to checkpoint items. With 5 rows and 3 items, difference is 2 and
			// the last 2 rows are removed. With 2 rows and 4 items, difference is -2, so 2
			// placeholder rows of three columns are added.
			if (difference > 0)
			{
				for (int index = 0; index < difference; index++)
					layout.connectionsListView.Items.RemoveAt(layout.connectionsListView.Items.Count - 1);
			}
			
			#endregion

			#region Add new items
			
			else if (difference < 0)
			{
				difference *= -1;
				for (int index = 0; index < difference; index++)
					layout.connectionsListView.Items.Add(new ListViewItem(new string[] { MessageDialog.DecryptString(299653663, 8), MessageDialog.DecryptString(299653649, 6), MessageDialog.DecryptString(299653653, 2) }));
			}
			
			#endregion
			
			#region Update client info
			
			try
			{
				// Each row shows its 1-based number, the bytes moved and a status; the status is
				// chosen from paused, has a stream, or neither while downloading, and is the
				// task's status text otherwise.
				for (int index = 0; index < task.Checkpoint.Items.Count; index++) 
				{
					// Each item is cast to FileDownloader; a failed cast or a missing row ends the
					// loop in the catch, and EndUpdate still runs.
					FileDownloader downloader = (FileDownloader)task.Checkpoint.Items[index];

					// Update client index
					layout.connectionsListView.Items[index].Text = (index + 1).ToString();

					// Update transferred bytes
					layout.connectionsListView.Items[index].SubItems[1].Text = downloader.BytesTransferred.ToString();

					// Update status
					layout.connectionsListView.Items[index].SubItems[2].Text = 
						task.State == DownloadTask.TaskState.Downloading ? downloader.IsPaused ? MenuController.GetPooledString(1057610145, 6) : downloader.HasStream() ? IconHelper.DecodeStringB(604084522, 2) : AboutForm.DecodeString(2059393847, 4) : task.GetStatusText();
				}
			}
			catch { } // List view items don't match with the client items
			
			#endregion

			layout.connectionsListView.EndUpdate();
		}

		/// <summary>
		/// Processes downloading GUI elements.
		/// </summary>
		void UpdateDetails()
		{
			layout.urlLabel.Text = task.Url;
            layout.resumeLabel.Text = task.IsResumable ? MessageDialog.DecryptString(299652109, 3) : MenuController.GetPooledString(1057610374, 2);
			layout.sizeLabel.Text = task.GetTotalSizeText();
		}
		
		/// <summary>
		/// Processes file GUI elements.
		/// </summary>
		public void UpdateProgress() {
            // Speed text is shown only while downloading with a checkpoint.
            layout.fileLabel.Text = task.Checkpoint != null && task.State == DownloadTask.TaskState.Downloading ? task.Checkpoint.GetSpeedText() : MessageDialog.DecryptString(299653655, 0);

            string progress = task.GetProgressText();

            // The label is the downloaded size alone when the progress text equals one fixed
            // string; otherwise the progress text is placed between two other fixed strings after
            // it.
            layout.progressLabel.Text = string.Concat(task.GetDownloadedSizeText(), progress == MessageDialog.DecryptString(299653650, 5) ? MessageDialog.DecryptString(299653655, 0) : string.Concat(IconHelper.DecodeStringB(604084719, 3), progress, IconHelper.DecodeStringA(523398790, 0)));

            try
            {
                // Update progress bar percentage
                layout.progressBar.Value = (int)(100d * task.DownloadedBytes / task.TotalBytes);
                layout.SetCaption(string.Concat(task.GetProgressText(), IconHelper.DecodeStringA(523395191, 5), task.Referrer));
            }
            catch (Exception)
            {
                layout.SetCaption(task.Referrer);
            }

            // On completion the bar is set to full whatever the byte counts say.
            if(task.State == DownloadTask.TaskState.Completed)
                layout.progressBar.Value = layout.progressBar.Maximum;
			
			if(task.Queue != null && task.Queue.HasChanges())
				layout.graphPanel.Refresh();
		}
		
		/// <summary>
		/// Processes all of the current window GUI elements.
		/// </summary>
		public void RefreshAll() {
            // Details are read again only when the scheduler's cycle field equals 1.
            if(PollingScheduler.cycle == 1)
            	UpdateDetails();

            layout.nameLabel.Text = task.Checkpoint != null && task.State == DownloadTask.TaskState.Downloading ? task.Checkpoint.FallbackText : MessageDialog.DecryptString(299653651, 4);

			UpdateButtons();

            // UpdateConnections also returns early when there is no checkpoint.
            if(task.Queue != null && task.Queue.HasChanges())
            	UpdateConnections();
		}

		internal static void SetFilterIndex(FileDialog dialog, int index, int key1, int key2)
		{
			// FileDialog filter indices start at 1.
			dialog.FilterIndex = index;
		}

		internal static int GetHour(ref DateTime date, int key1, int key2)
		{
			// Hour is in the range 0 to 23.
			return date.Hour;
		}

		internal static void SetTopMost(Form form, bool topMost, int key1, int key2)
		{
			form.TopMost = topMost;
		}

		internal static double Power(double value, double exponent, int key1, int key2)
		{
			// For example, Power(2, 10, …) returns 1024.
			return Math.Pow(value, exponent);
		}
	}
}
