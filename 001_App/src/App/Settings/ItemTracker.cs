/*
 * Tracks download tasks in two lists: Items holds tasks that are not Completed, Removed holds
 * Completed ones, and Pending records tasks that have been set to Downloading. MoveToState and
 * Transition place a task in the list that matches its state and keep Pending in step. TakeFirst,
 * Attach and RemoveByState take tasks out and leave them Stopped. Several methods hold the monitor
 * on the tracker instance itself while they run, so outside code that locks the same object waits
 * for them.
 */
using System;
using System.Collections;

namespace App.Settings
{
	public partial class ItemTracker
	{
		/// <summary>
		/// Tasks that are not Completed, in display order; MoveUp and MoveDown reorder this list by
		/// index.
		/// </summary>
		public ArrayList Items;

		/// <summary>
		/// Completed tasks; lookups for the Completed state read this list whole and do not check
		/// each task's State.
		/// </summary>
		public ArrayList Removed;

		/// <summary>
		/// Filled only with Downloading tasks, and added to only when ContainsItem reports the task
		/// absent; Transition drops a task from here on any other target state.
		/// </summary>
		public ArrayList Pending;

		public ItemTracker()
		{
			Items = new ArrayList();
			Removed = new ArrayList();
			Pending = new ArrayList();
		}

		/// <summary>
		/// A null source adds nothing; each element is cast to DownloadTask, so an object of
		/// another type throws InvalidCastException.
		/// </summary>
		private void AppendActive(ArrayList target, ICollection source)
		{
			if (source == null)
			{
				return;
			}
			foreach (DownloadTask item in source)
			{
				if (!item.IsScheduled)
				{
					continue;
				}
				target.Add(item);
			}
		}

		/// <summary>
		/// Returns the tasks marked scheduled (IsScheduled); when none is marked or Items is empty, all
		/// of Items is returned instead.
		/// </summary>
		public ArrayList GetItems()
		{
			ArrayList arrayList = new ArrayList();
			AppendActive(arrayList, Items);
			if (ControlUtilities.GetListCount(arrayList, 895, 875) == 0)
			{
				arrayList.AddRange(Items);
			}
			return arrayList;
		}

		public ArrayList GetItemList()
		{
			return GetItems();
		}

		/// <summary>
		/// Returns true at the first match and false for an empty array; a null element throws when
		/// its State is read.
		/// </summary>
		public static bool ContainsState(DownloadTask[] tasks, DownloadTask.TaskState state)
		{
			DownloadTask[] array = tasks;
			foreach (DownloadTask task in array)
			{
				if (task.State == state)
				{
					return true;
				}
			}
			return false;
		}

		public DownloadTask FindByKey(string url)
		{
			DownloadTask result = null;
			System.Threading.Monitor.Enter(this);
			try
			{
				// Items is searched before Removed, so a URL present in both yields the Items
				// entry; returning inside try still releases the monitor in finally.
				ArrayList[] array = new ArrayList[2] { Items, Removed };
				for (int i = 0; i < array.Length; i++)
				{
					ArrayList arrayList = array[i];
					foreach (DownloadTask item in arrayList)
					{
						if (CategoryController.IsEqualString(item.Url, url, 360, 322))
						{
							return item;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return result;
		}

		/// <summary>
		/// General gathers Removed then Items; Display and Advanced gather Items only; Network
		/// gathers Removed only; any other kind throws.
		/// </summary>
		public ArrayList Query(NavigatorPanel.NodeKind kind, Category category)
		{
			ArrayList arrayList3;
			ArrayList arrayList = new ArrayList();
			System.Threading.Monitor.Enter(this);
			try
			{
				switch (kind)
				{
				case NavigatorPanel.NodeKind.General:
					DownloadProgress.AppendRange(arrayList, Removed, 818, 838);
					DownloadProgress.AppendRange(arrayList, Items, 550, 594);
					break;
				case NavigatorPanel.NodeKind.Display:
				case NavigatorPanel.NodeKind.Advanced:
					DownloadProgress.AppendRange(arrayList, Items, 266, 382);
					break;
				case NavigatorPanel.NodeKind.Network:
					DownloadProgress.AppendRange(arrayList, Removed, 899, 1015);
					break;
				default:
					throw new Exception(AboutForm.DecodeString(2059393127, 0));
				}
				// With a category, only tasks whose Referrer passes MatchesExtension survive, in a
				// second new list.
				if (category == null)
				{
					arrayList3 = arrayList;
				}
				else
				{
					ArrayList arrayList2 = new ArrayList();
					foreach (DownloadTask item in arrayList)
					{
						if (EntryList.MatchesExtension(item.Referrer, category))
						{
							arrayList2.Add(item);
						}
					}
					arrayList.Clear();
					arrayList3 = arrayList2;
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return arrayList3;
		}

		/// <summary>
		/// For Completed this hands back the live Removed list itself, so changes made to it by the
		/// caller reach the tracker; every other state gets a new list.
		/// </summary>
		public ArrayList GetByState(DownloadTask.TaskState state)
		{
			ArrayList arrayList = null;
			if (state == DownloadTask.TaskState.Completed)
			{
				return Removed;
			}
			arrayList = new ArrayList();
			foreach (DownloadTask item in Items)
			{
				if (item.State == state)
				{
					arrayList.Add(item);
				}
			}
			return arrayList;
		}

		public ArrayList GetChanged()
		{
			ArrayList result = null;
			System.Threading.Monitor.Enter(this);
			try
			{
				// When this sum is zero the method returns null, not an empty list; otherwise
				// Removed entries come before Items.
				int num = ControlUtilities.GetListCount(Items, 627, 615) + ControlUtilities.GetListCount(Removed, 945, 933);
				if (num != 0)
				{
					result = new ArrayList();
					DownloadProgress.AppendRange(result, Removed, 929, 981);
					result.AddRange(Items);
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return result;
		}

		/// <summary>
		/// The task is only added to a list here; the caller must already have taken it out of the
		/// other one. Completed tasks go to Removed, all others to Items.
		/// </summary>
		public void MoveToState(DownloadTask.TaskState state, DownloadTask task)
		{
			if (state == DownloadTask.TaskState.Downloading && !TextCodec.ContainsItem(Pending, task, 707, 671))
			{
				Pending.Add(task);
			}
			task.State = state;
			if (state == DownloadTask.TaskState.Completed)
			{
				Removed.Add(task);
				return;
			}
			Items.Add(task);
		}

		/// <summary>
		/// For Completed the head of Removed is taken; for any other state, the first matching task
		/// in Items. The task is returned as Stopped and is no longer in either list; null when
		/// nothing matches.
		/// </summary>
		public DownloadTask TakeFirst(DownloadTask.TaskState state)
		{
			ArrayList arrayList = Items;
			int num = -1;
			if (state == DownloadTask.TaskState.Completed)
			{
				arrayList = Removed;
				if (ControlUtilities.GetListCount(arrayList, 910, 922) <= 0)
				{
					return null;
				}
				// Completed always takes index 0, so Removed is taken from its head like a queue.
				num = 0;
			}
			if (num == -1)
			{
				for (int i = 0; i < ControlUtilities.GetListCount(Items, 995, 1015); i++)
				{
					if (((DownloadTask)FileDownloader.GetItem(Items, i, 802, 773)).State == state)
					{
						num = i;
						break;
					}
				}
			}
			if (num == -1)
			{
				return null;
			}
			DownloadTask result = (DownloadTask)FileDownloader.GetItem(arrayList, num, 860, 891);
			// The task is marked Stopped before it leaves the list.
			result.State = DownloadTask.TaskState.Stopped;
			arrayList.RemoveAt(num);
			return result;
		}

		/// <summary>
		/// The list is chosen from the task's current state; Remove does nothing if the task is not
		/// there, and Pending is left as it is.
		/// </summary>
		public void Attach(DownloadTask task)
		{
			ItemTracker tracker;
			System.Threading.Monitor.Enter(tracker = this);
			try
			{
				ArrayList arrayList2;
				if (task.State != DownloadTask.TaskState.Completed)
				{
					ArrayList arrayList = Items;
					arrayList2 = arrayList;
				}
				else
				{
					ArrayList arrayList = Removed;
					arrayList2 = arrayList;
				}
				arrayList2.Remove(task);
				task.State = DownloadTask.TaskState.Stopped;
			}
			finally
			{
				System.Threading.Monitor.Exit(tracker);
			}
		}

		public void Transition(DownloadTask task, DownloadTask.TaskState state)
		{
			// Trace Queued to Completed: the task leaves Pending and Items, MoveToState adds it to
			// Removed, then the second block removes that entry and adds it again, so it ends
			// once, at the end of Removed.
			if (task.State == state)
			{
				return;
			}
			// Trace Completed to Downloading: the task joins Pending; the second block takes it
			// out of Removed and MoveToState puts it in Items. Between two non-Completed states
			// neither block runs and only State changes.
			if (state == DownloadTask.TaskState.Downloading)
			{
				if (!TextCodec.ContainsItem(Pending, task, 851, 783))
				{
					Pending.Add(task);
				}
			}
			else
			{
				Pending.Remove(task);
			}
			if (state == DownloadTask.TaskState.Completed)
			{
				Items.Remove(task);
				task.State = DownloadTask.TaskState.Completed;
				MoveToState(state, task);
			}
			// This check reads the state as it stands after the Completed branch above may have
			// set it, so the order of these two blocks matters.
			if (task.State == DownloadTask.TaskState.Completed)
			{
				Removed.Remove(task);
				task.State = state;
				MoveToState(state, task);
			}
			task.State = state;
		}

		/// <summary>
		/// Unlike TakeFirst, the task stays in its list and keeps its state.
		/// </summary>
		public DownloadTask FindFirstWithState(DownloadTask.TaskState state)
		{
			if (state == DownloadTask.TaskState.Completed)
			{
				if (ControlUtilities.GetListCount(Removed, 862, 842) <= 0)
				{
					return null;
				}
				return (DownloadTask)FileDownloader.GetItem(Removed, 0, 989, 1018);
			}
			foreach (DownloadTask item in Items)
			{
				if (item.State == state)
				{
					return item;
				}
			}
			return null;
		}

		public void RemoveByState(DownloadTask.TaskState state)
		{
			if (state == DownloadTask.TaskState.Completed)
			{
				// For Completed, every task in Removed is handed over at once, with no check of
				// its State.
				ComponentSelector.ClearList(Removed, 286, 379);
				return;
			}
			// Iterating a copy lets matching tasks be removed from Items without breaking the
			// enumerator; each removed task is set to Stopped.
			foreach (DownloadTask item in new ArrayList(Items))
			{
				if (item.State == state)
				{
					item.State = DownloadTask.TaskState.Stopped;
					Items.Remove(item);
				}
			}
		}

		public int CountByState(DownloadTask.TaskState state)
		{
			if (state == DownloadTask.TaskState.Completed)
			{
				return ControlUtilities.GetListCount(Removed, 440, 428);
			}
			// A linear count over Items; Removed is never consulted for other states.
			int num = 0;
			foreach (DownloadTask item in Items)
			{
				if (item.State == state)
				{
					num++;
				}
			}
			return num;
		}

		public bool HasDeletedItems()
		{
			foreach (DownloadTask item in Items)
			{
				// True at the first Paused task whose IsScheduled is false.
				if (item.State == DownloadTask.TaskState.Paused && !item.IsScheduled)
				{
					return true;
				}
			}
			return false;
		}

		public bool HasItems()
		{
			bool result = false;
			System.Threading.Monitor.Enter(this);
			try
			{
				// A non-empty Pending alone also yields true, even with Items empty.
				if (ControlUtilities.GetListCount(Items, 535, 515) != 0 || ControlUtilities.GetListCount(Pending, 294, 306) != 0)
				{
					result = true;
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return result;
		}

		public bool HasRemovedItems()
		{
			bool flag2;
			System.Threading.Monitor.Enter(this);
			try
			{
				flag2 = ControlUtilities.GetListCount(Pending, 623, 635) > 0;
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return flag2;
		}

		public bool HasPendingItems()
		{
			bool result = false;
			System.Threading.Monitor.Enter(this);
			try
			{
				// CountByState runs while the monitor is held; Monitor is reentrant, so the same
				// thread taking it again does not block.
				if (ControlUtilities.GetListCount(Pending, 932, 944) != 0 || CountByState(DownloadTask.TaskState.Queued) > 0)
				{
					result = true;
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return result;
		}

		public DownloadTask Lookup(string url, string referrer, bool removed)
		{
			// The removed flag picks Removed or Items as the list to search.
			ArrayList arrayList = ((!removed) ? Items : Removed);
			bool flag = ((url != null) ? true : false);
			// A non-null url is matched against each task's Url; otherwise referrer is matched
			// against Referrer. Tasks whose compared field is null are skipped.
			string text = ((!flag) ? referrer : url);
			foreach (DownloadTask item in arrayList)
			{
				string text2;
				if (flag)
				{
					text2 = item.Url;
				}
				else
				{
					text2 = item.Referrer;
				}
				string text3 = text2;
				if (text3 != null && CategoryController.IsEqualString(text3, text, 915, 953))
				{
					return item;
				}
			}
			return null;
		}

		private void MoveItem(int from, int to, bool move)
		{
			// With move, the item is taken out at from and inserted at to, shifting the ones
			// between; without move, the two slots swap.
			if (move)
			{
				object obj = FileDownloader.GetItem(Items, from, 395, 428);
				TrustAllCertificatePolicy.RemoveItemAt(Items, from, 793, 839);
				ShellIcons.InsertItem(Items, to, obj, 98, 23);
			}
			else
			{
				object value = FileDownloader.GetItem(Items, to, 48, 23);
				Items[to] = Items[from];
				Items[from] = value;
			}
		}

		public int MoveUp(int index, bool move)
		{
			// Index 0 and indexes past the last are returned unchanged.
			if (index <= 0 || index > ControlUtilities.GetListCount(Items, 533, 513) - 1)
			{
				return index;
			}
			// Example with five items and index 3: move false swaps with 2 and returns 2; move
			// true takes it to 0 and returns 0.
			int num = (move ? 0 : (index - 1));
			MoveItem(index, num, move);
			return num;
		}

		public int MoveDown(int index, bool move)
		{
			// The last index and anything outside the list are returned unchanged.
			if (index < 0 || index >= ControlUtilities.GetListCount(Items, 595, 583) - 1)
			{
				return index;
			}
			// Example with five items and index 1: move true removes it and inserts at 4,
			// returning 4; move false swaps with 2.
			int num = (move ? (ControlUtilities.GetListCount(Items, 676, 688) - 1) : (index + 1));
			MoveItem(index, num, move);
			return num;
		}
	}
}
