/*
 * Turns menu and toolbar commands on the main form into batch operations on the form's task
 * catalog. OnChanged routes each event by which menu item sent it, and the click handlers first
 * play a configured sound. Batches go one of two ways: FilterItems hands each task to
 * MessageBoxHelper.StopTask, while RemoveItems hands tasks to MessageBoxHelper.StartTask up to a
 * limit and queues the rest. Both helpers finish with mainForm.UpdateDownloadState after a
 * non-null, non-empty batch.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	public class DownloadListController : IChangeNotifier
	{
		public const string ConfirmRemoveFinishedPrompt = "Are you sure you want to remove all finished downloads?";

		private MainForm2 mainForm;

		public DownloadListController(MainForm2 form)
		{
			mainForm = form;
		}

		/// <summary>
		/// Compares sender by reference against five menu items, and a sender matching none of them
		/// does nothing.
		/// </summary>
		public void OnChanged(object sender, EventArgs e)
		{
			if (sender == mainForm.FilterAllMenuItem)
			{
				FilterFinished();
			}
			else if (sender == mainForm.FilterActiveMenuItem)
			{
				RemoveCompleted();
			}
			else if (sender == mainForm.FilterDoneMenuItem)
			{
				ClearFinished(false);
			}
			else if (sender == mainForm.ToolsRootMenuItem)
			{
				RemoveSelected();
			}
			else if (sender == mainForm.ToolsSpeedMenuItem)
			{
				RemoveAll();
			}
		}

		/// <summary>
		/// Returns true on null; otherwise it returns false if StopTask reported false for any
		/// task, but it keeps calling StopTask on the remaining tasks after a failure.
		/// </summary>
		protected bool FilterItems(ICollection tasks)
		{
			if (tasks == null)
			{
				return true;
			}
			bool result = true;
			IEnumerator enumerator = tasks.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					DownloadTask task = (DownloadTask)enumerator.Current;
					if (!MessageBoxHelper.StopTask(task, mainForm))
					{
						result = false;
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			mainForm.UpdateDownloadState();
			return result;
		}

		public bool FilterFinished()
		{
			// Queued tasks go through StopTask before Downloading ones, and each list is fetched
			// just before its own batch.
			ArrayList tasks = mainForm.GetCatalog().GetByState(DownloadTask.TaskState.Queued);
			bool result = FilterItems(tasks);
			tasks = mainForm.GetCatalog().GetByState(DownloadTask.TaskState.Downloading);
			result = FilterItems(tasks);
			return result;
		}

		internal static void RemoveAllItems(IList tasks, MainForm2 form)
		{
			RemoveItems(tasks, form, false);
		}

		/// <summary>
		/// With startAll false, only as many tasks start as there are free parallel slots. The rest
		/// are moved to the Queued state, in reverse order.
		/// </summary>
		internal static void RemoveItems(IList tasks, MainForm2 form, bool startAll)
		{
			if (tasks == null || tasks.Count == 0)
			{
				return;
			}
			int count = tasks.Count;
			if (!startAll)
			{
				// Example: Version 5 with 2 Downloading and 6 tasks gives count 3, so indices 5, 4
				// and 3 are queued and 0 to 2 start. If Downloading already exceeds Version, count
				// goes negative, the index > -1 bound queues every task, and none start.
				count = form.GetAppModel().StatusBar.Version - form.GetCatalog().CountByState(DownloadTask.TaskState.Downloading);
				if (count > tasks.Count)
				{
					count = tasks.Count;
				}
				for (int index = tasks.Count - 1; index > -1 && index >= count; index--)
				{
					form.GetCatalog().Transition(tasks[index] as DownloadTask, DownloadTask.TaskState.Queued);
				}
			}
			// With startAll true, count stays at tasks.Count, so every task is started and
			// startAll is passed on to StartTask.
			for (int index = 0; index < count; index++)
			{
				MessageBoxHelper.StartTask(tasks[index] as DownloadTask, form, startAll);
			}
			form.UpdateDownloadState();
		}

		public void RemoveCompleted()
		{
			// Paused tasks are copied into a new list rather than changed in place, and
			// RemoveAllItems then starts them within the slot limit.
			ArrayList stopped = mainForm.GetCatalog().GetByState(DownloadTask.TaskState.Paused);
			ArrayList arrayList = new ArrayList();
			IEnumerator enumerator = MenuCommandHandler.GetItemEnumerator(stopped, 372, 282);
			try
			{
				while (enumerator.MoveNext())
				{
					DownloadTask task = (DownloadTask)enumerator.Current;
					// Scheduled tasks stay stopped. Only stopped tasks that are not scheduled are
					// resumed.
					if (!task.IsScheduled)
					{
						ListHelper.AddItem(arrayList, task, 89, 82);
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			RemoveAllItems(arrayList, mainForm);
		}

		public void ClearFinished(bool skipConfirmation)
		{
			// The prompt is skipped when the caller asks or when ListPanel.GridVisible is false,
			// and only a Cancel answer aborts.
			if (!skipConfirmation && mainForm.GetAppModel().ListPanel.GridVisible)
			{
				if (AboutForm.ShowMessage(mainForm, Invoker.HelpStrings.GetString(703787231, 4), Invoker.HelpStrings.GetString(703789840, 0), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, 71, 13) == DialogResult.Cancel)
				{
					return;
				}
			}
			// Temp files are deleted using this list before RemoveByState runs on the same state.
			ArrayList finished = mainForm.GetCatalog().GetByState(DownloadTask.TaskState.Completed);
			IEnumerator enumerator = MenuCommandHandler.GetItemEnumerator(finished, 93, 51);
			try
			{
				while (enumerator.MoveNext())
				{
					DownloadTask task = (DownloadTask)enumerator.Current;
					task.DeleteTempFile();
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			mainForm.GetCatalog().RemoveByState(DownloadTask.TaskState.Completed);
			// The navigator is refilled from a fresh Query on the current selection, so it shows
			// the catalog after removal.
			mainForm.GetNavigator().ShowItems(mainForm.GetCatalog().Query(mainForm.GetDownloadList().GetSelectedKind(), mainForm.GetDownloadList().GetSelectedItem()));
			mainForm.UpdateDownloadState();
		}

		public void OnRemoveSelectedClick(object sender, EventArgs e)
		{
			RemoveSelected();
		}

		public void RemoveSelected()
		{
			// The sound plays only when StartSelected is set and Enabled, and the tasks start
			// either way.
			if (mainForm.GetAppModel().SearchBox.StartSelected != null && mainForm.GetAppModel().SearchBox.StartSelected.Enabled)
			{
				SoundPlayer.PlaySoundFile(mainForm.GetAppModel().SearchBox.StartSelected.FileName);
			}
			// Every catalog item goes through RemoveItems with startAll false, so starts are
			// capped and the rest are queued.
			RemoveAllItems(mainForm.GetCatalog().GetItems(), mainForm);
		}

		public void OnRemoveAllClick(object sender, EventArgs e)
		{
			if (mainForm.GetAppModel().SearchBox.StopAll != null && mainForm.GetAppModel().SearchBox.StopAll.Enabled)
			{
				SoundPlayer.PlaySoundFile(mainForm.GetAppModel().SearchBox.StopAll.FileName);
			}
			RemoveAll();
		}

		public void RemoveAll()
		{
			// Unlike RemoveSelected, every item is passed to StopTask, and the bool result is
			// dropped.
			FilterItems(mainForm.GetCatalog().GetItemList());
		}

		internal static void SetPushed(ToolBarButton button, bool pushed, int key1, int key2)
		{
			while ((key2 ^ key1) != 3)
			{
			}
			button.Pushed = pushed;
		}

		internal static Color PickColor(int key1, int key2)
		{
			while (true)
			{
				switch (key2 ^ key1)
				{
				case 27:
					return Color.White;
				case 28:
					return SystemColors.Control;
				}
			}
		}
	}
}
