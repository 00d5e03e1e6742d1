using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// The per-download commands: the main menu's second menu (Resume, Stop, Open, Open folder,
	/// Move to top, Move to bottom, Scheduled, Remove, Force, Redownload, Check file,
	/// Properties), the same commands from the list's context menu and the toolbar, and the
	/// start and stop of one download that the other controllers use.
	/// </summary>
	public partial class MessageBoxHelper : IChangeNotifier
	{
		public const string ConfirmRemovePrompt = "Are you sure you want to remove the selected downloads?";
		public const string FileNotFoundMessage = "The file could not be found:\n";
		public const string RunFailedMessage = "Unable to run the program:\n";

		private MainForm2 mainForm;

		// Retries already made for each failed download.
		private static Hashtable retries = new Hashtable();

		public MessageBoxHelper(MainForm2 form)
		{
			mainForm = form;
		}

		public void OnChanged(object sender, EventArgs e)
		{
			if (sender == mainForm.StatusBarMenuItem)
				OnStatusBar();
			else if (sender == mainForm.ToolbarMenuItem)
				OnToolbar();
			else if (sender == mainForm.SidebarMenuItem)
				OpenSelected();
			else if (sender == mainForm.ViewCategoriesMenuItem)
				OpenSelectedFolder();
			else if (sender == mainForm.AboutMenuItem)
				MoveToTop();
			else if (sender == mainForm.HelpRootMenuItem)
				MoveToBottom();
			else if (sender == mainForm.ViewSortMenuItem)
				ToggleScheduled();
			else if (sender == mainForm.ViewDetailsMenuItem)
				OnViewDetails();
			else if (sender == mainForm.DownloadsRootMenuItem)
				OnStatusBar(true);
			else if (sender == mainForm.ViewGridMenuItem)
				OnPanel(false);
			else if (sender == mainForm.ViewIconsMenuItem)
				CheckFile();
			else if (sender == mainForm.ViewRefreshMenuItem)
				ShowProperties();
		}

		/// <summary>
		/// Resumes the selected downloads within the limit of downloads at once.
		/// </summary>
		public void OnStatusBar()
		{
			OnStatusBar(false);
		}

		/// <summary>
		/// Resumes the selected downloads; force starts them all now, past the limit (Force).
		/// </summary>
		public void OnStatusBar(bool force)
		{
			DownloadTask[] tasks = mainForm.GetAllItems();
			if (tasks != null)
				DownloadListController.RemoveItems(tasks, mainForm, force);
		}

		/// <summary>
		/// The Start button of the properties dialog.
		/// </summary>
		public void Resume()
		{
			OnStatusBar(false);
		}

		/// <summary>
		/// Stops the selected downloads.
		/// </summary>
		public void OnToolbar()
		{
			DownloadTask[] tasks = mainForm.GetAllItems();
			if (tasks == null)
				return;
			foreach (DownloadTask task in tasks)
				StopTask(task, mainForm);
			mainForm.UpdateDownloadState();
		}

		/// <summary>
		/// Removes the selected downloads that are not running, queued or being moved: their
		/// partial data and stored entry are deleted and they leave the list. A finished file
		/// stays on disk.
		/// </summary>
		public void OnViewDetails()
		{
			DownloadTask[] tasks = mainForm.GetAllItems();
			if (tasks == null)
				return;
			if (DialogResult.Cancel == MessageBox.Show(mainForm, ConfirmRemovePrompt, mainForm.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
				return;
			foreach (DownloadTask task in tasks)
			{
				if (IsActive(task))
					continue;
				task.Cleanup();
				task.DeleteTempFile();
				mainForm.GetCatalog().Attach(task);
			}
			RefreshList();
		}

		/// <summary>
		/// Downloads the selected files again from the start (Redownload); force starts them past
		/// the limit of downloads at once.
		/// </summary>
		public void OnPanel(bool force)
		{
			DownloadTask[] tasks = mainForm.GetAllItems();
			if (tasks == null)
				return;
			foreach (DownloadTask task in tasks)
			{
				if (StopTask(task, mainForm))
				{
					Restart(task, mainForm);
					StartTask(task, mainForm, force);
				}
			}
			mainForm.UpdateDownloadState();
		}

		public void OpenSelected()
		{
			DownloadTask task = mainForm.GetSelectedItem();
			if (task != null)
				OpenFile(mainForm, task.Cookie, task.FilePath);
		}

		public void OpenSelectedFolder()
		{
			DownloadTask task = mainForm.GetSelectedItem();
			if (task != null)
				OpenFolder(mainForm, task.Cookie);
		}

		/// <summary>
		/// Moves the selected download to the top of the download order.
		/// </summary>
		public void MoveToTop()
		{
			MoveUp(true);
		}

		/// <summary>
		/// Moves the selected download to the bottom of the download order.
		/// </summary>
		public void MoveToBottom()
		{
			MoveDown(true);
		}

		/// <summary>
		/// Turns the scheduler flag (IsScheduled) of the selected download on or off.
		/// </summary>
		public void ToggleScheduled()
		{
			DownloadTask task = mainForm.GetSelectedItem();
			if (task == null)
				return;
			task.IsScheduled = !task.IsScheduled;
			task.Save();
			mainForm.GetNavigator().RefreshTask(task);
			mainForm.UpdateDownloadState();
		}

		/// <summary>
		/// Runs the virus scanner of the after-download options on the selected file.
		/// </summary>
		public void CheckFile()
		{
			DownloadTask task = mainForm.GetSelectedItem();
			if (task == null)
				return;
			SettingsStore2 settings = mainForm.GetAppModel().TitleLabel;
			RunCommand(settings.DefaultPath, settings.LastPath, task.Cookie);
		}

		/// <summary>
		/// The properties dialog of the selected download; OK stores the changes.
		/// </summary>
		public void ShowProperties()
		{
			DownloadTask task = mainForm.GetSelectedItem();
			if (task == null)
				return;
			EntryDialog dialog = new EntryDialog(task, mainForm);
			if (DialogResult.OK == dialog.ShowDialog(mainForm))
			{
				task.Save();
				mainForm.GetNavigator().RefreshTask(task);
			}
			dialog.Dispose();
		}

		void RefreshList()
		{
			mainForm.GetNavigator().ShowItems(mainForm.GetCatalog().Query(mainForm.GetDownloadList().GetSelectedKind(), mainForm.GetDownloadList().GetSelectedItem()));
			mainForm.UpdateDownloadState();
		}

		/// <summary>
		/// Running, queued or being moved.
		/// </summary>
		static bool IsActive(DownloadTask task)
		{
			return task.State == DownloadTask.TaskState.Downloading || task.State == DownloadTask.TaskState.Connecting
				|| task.State == DownloadTask.TaskState.Queued || task.State == DownloadTask.TaskState.Assembling;
		}

		public static void StartTask(DownloadTask task, MainForm2 form)
		{
			StartTask(task, form, false);
		}

		/// <summary>
		/// Starts or resumes one download (a queued one too: the new-download dialog queues it
		/// before starting it). Without force it waits in the queue when the limit of downloads at
		/// once is reached; with force it starts now. A running, moving or finished download is
		/// left alone.
		/// </summary>
		public static void StartTask(DownloadTask task, MainForm2 form, bool force)
		{
			if (task.State == DownloadTask.TaskState.Downloading || task.State == DownloadTask.TaskState.Connecting
				|| task.State == DownloadTask.TaskState.Assembling || task.State == DownloadTask.TaskState.Completed)
				return;
			// Offline with dial-up on: the download waits for the dial window, which dials and redials.
			int flags = 0, error = 0;
			if (form.GetAppModel().TreeArea.IsEnabled && !WinInet.EnsureConnected(ref flags, ref error))
			{
				ProgressDialog.AddToList(task);
				if (!ProgressDialog.isRunning)
				{
					ProgressDialog.isRunning = true;
					EditorForm.InvokeDelegate(form, new MainForm2.ItemFactory(ProgressDialog.Create), new object[]{ ProgressDialog.DialogMode.Interactive, task, form }, 697, 687);
				}
				return;
			}
			if (task.Checkpoint == null)
				new DownloadWorker(task, form);
			task.Checkpoint.StartDownload(force);
		}

		/// <summary>
		/// The Stop/Resume button of the progress window for a download that is not running.
		/// </summary>
		public static void CompleteTask(DownloadTask task, MainForm2 form)
		{
			StartTask(task, form);
		}

		/// <summary>
		/// Stops one download. A queued one only leaves the queue; a running one is stopped (a
		/// download that cannot resume asks first, and No keeps it running: false), and the next
		/// queued download then starts in its place.
		/// </summary>
		public static bool StopTask(DownloadTask task, MainForm2 form)
		{
			if (task.State == DownloadTask.TaskState.Queued)
			{
				form.GetCatalog().Transition(task, DownloadTask.TaskState.Paused);
				return true;
			}
			if (task.Checkpoint == null || (task.State != DownloadTask.TaskState.Downloading && task.State != DownloadTask.TaskState.Connecting))
				return true;
			if (!task.Checkpoint.FinishAndCollect())
				return false;
			DownloadWorker.InvokeOnForm(form);
			return true;
		}

		/// <summary>
		/// Retry of a download whose file changed on the server: it is stopped, reset and started
		/// again from the start.
		/// </summary>
		public static bool RestartDownload(DownloadTask task, MainForm2 form)
		{
			if (!StopTask(task, form))
				return false;
			Restart(task, form);
			StartTask(task, form);
			return true;
		}

		/// <summary>
		/// Drops the download's data and size so it starts over; a finished one goes back to the
		/// list of unfinished downloads.
		/// </summary>
		static void Restart(DownloadTask task, MainForm2 form)
		{
			form.GetCatalog().Transition(task, DownloadTask.TaskState.Paused);
			task.Reset();
			task.Save();
			form.GetNavigator().RefreshTask(task);
		}

		/// <summary>
		/// After a failure: the download is tried again after the pause between retries of the
		/// connection options, as many times as their retry count allows. True when a retry is
		/// scheduled, so the caller does not start the next queued download instead.
		/// </summary>
		public static bool ScheduleRetry(DownloadTask task, MainForm2 form)
		{
			UserSettings settings = form.GetAppModel().StatusBar;
			int count;
			lock (retries)
			{
				count = retries[task] == null ? 0 : (int)retries[task];
				if (count >= settings.Mode)
				{
					retries.Remove(task);
					return false;
				}
				retries[task] = count + 1;
			}
			int delay = settings.Retries * 1000;
			Thread thread = new Thread(delegate ()
			{
				Thread.Sleep(delay);
				form.BeginInvoke(new MainForm2.ItemPredicate(RetryTask), new object[] { task, form });
			});
			thread.IsBackground = true;
			thread.Start();
			return true;
		}

		static bool RetryTask(DownloadTask task, MainForm2 form)
		{
			// The user may have removed or restarted the download meanwhile.
			if (task.State != DownloadTask.TaskState.Failed)
				return false;
			StartTask(task, form);
			form.UpdateDownloadState();
			return true;
		}

		public static void OpenFile(IWin32Window owner, string path)
		{
			OpenFile(owner, path, null);
		}

		/// <summary>
		/// Opens the file with its program. When it is not there but the partial data is
		/// (partialPath, not moved yet), that is opened instead.
		/// </summary>
		public static void OpenFile(IWin32Window owner, string path, string partialPath)
		{
			if (!File.Exists(path) && partialPath != null && File.Exists(partialPath))
				path = partialPath;
			if (!File.Exists(path))
			{
				MessageBox.Show(owner, FileNotFoundMessage + path, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			Start(owner, path, null);
		}

		/// <summary>
		/// Opens the folder that holds the file (the path may end in a separator to name the
		/// folder itself).
		/// </summary>
		public static void OpenFolder(IWin32Window owner, string path)
		{
			// The program builds paths with backslashes.
			int end = path.LastIndexOfAny(new char[] { '\\', '/' });
			string folder = end > 0 ? path.Substring(0, end) : null;
			if (folder == null || !Directory.Exists(folder))
			{
				MessageBox.Show(owner, FileNotFoundMessage + path, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			Start(owner, folder, null);
		}

		/// <summary>
		/// Runs a program on a downloaded file (the virus scanner): the file's quoted path takes
		/// the place of the placeholder in the arguments. Nothing runs without a program.
		/// </summary>
		public static void RunCommand(string program, string arguments, string file)
		{
			if (program == null || program.Trim().Length == 0)
				return;
			if (arguments == null)
				arguments = SettingsStore2.VirusScannerParamReplacedString;
			Start(null, program, arguments.Replace(SettingsStore2.VirusScannerParamReplacedString, "\"" + file + "\""));
		}

		static void Start(IWin32Window owner, string fileName, string arguments)
		{
			try
			{
				if (arguments == null)
					Process.Start(fileName);
				else
					Process.Start(fileName, arguments);
			}
			catch (Exception e)
			{
				MessageBox.Show(owner, RunFailedMessage + fileName + "\n\n" + e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Bytes received so far: the sum of the received counts (SkippedBytes) of the segments.
		/// </summary>
		public static long ComputeDownloadedBytes(DownloadTask task)
		{
			long total = 0;
			lock (task.Segments)
			{
				foreach (DownloadProgress segment in task.Segments)
					total += segment.SkippedBytes;
			}
			return total;
		}
	}
}
