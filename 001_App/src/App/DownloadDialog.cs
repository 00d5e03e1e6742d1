/*
 * Runs the main window's File-style menu commands: editing preferences, batch-starting URLs from a
 * dialog, writing download URLs to a text file, reading URLs from one, and exiting. OnMenuClick
 * dispatches each menu item to one of these methods, and all of them work through the shared
 * AppContext held in host. Exit goes through TrySaveState, which calls SaveWindowState before
 * SaveDiagnostics so the captured layout is in the window settings when they are saved. The static
 * helpers at the end each wrap a single framework call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DamLinkHandler;

namespace App
{
	public class DownloadDialog : DialogBase
	{
		public const string UrlWarningMessage = "This URL is incorrect.  Would you like to keep reading the remaining data?";

		public const string ExitBlockedMessage = "At least one download is still running; program exit aborted.";

		/// <summary>
		/// Owning application context that every command reads from and writes to; it is set once
		/// by the constructor.
		/// </summary>
		protected AppContext host;

		internal readonly string dialogTitle = AddUrlDialog.Strings.Get(440369559, 3);

		internal readonly string fileDialogFilter = NativeWindow.GetText(458256038, 5);

		public DownloadDialog(AppContext owner)
		{
			host = owner;
		}

		public void OnMenuClick(object sender, EventArgs e)
		{
			// Senders are matched by reference against the host's menu items, and a sender that
			// matches none of them does nothing.
			if (sender == host.preferencesMenuItem)
			{
				ShowPreferences();
			}
			else if (sender == host.exportMenuItem)
			{
				ExportLinks();
			}
			else if (sender == host.saveListMenuItem)
			{
				SaveListToFile();
			}
			else if (sender == host.loadListMenuItem)
			{
				LoadUrlList();
			}
			else if (sender == host.exitMenuItem)
			{
				ExitApplication();
			}
		}

		public void ShowPreferences()
		{
			PreferencesDialog preferencesDialog = new PreferencesDialog(host);
			// Preferences are applied only when the dialog closes with OK, but the dialog is
			// disposed on every path.
			if (DialogResult.OK == FormHelper.ShowDialog(preferencesDialog, host, 696, 703))
			{
				host.ApplyPreferences(preferencesDialog.GetPreferences());
			}
			((Component)preferencesDialog).Dispose();
		}

		/// <summary>
		/// Shows a FileUtil dialog and, on OK, wraps each returned URL in a UrlEntry and hands the
		/// whole list to DownloadStarter in batch mode.
		/// </summary>
		public void ExportLinks()
		{
			FileUtil dialog = default(FileUtil);
			using (dialog = new FileUtil(host))
			{
				if (DialogResult.OK == FormHelper.ShowDialog(dialog, host, 443, 444))
				{
					string[] array = dialog.GetUrls();
					ArrayList arrayList = new ArrayList();
					for (int i = 0; i < array.Length; i++)
					{
						ListHelper.AddItem(arrayList, new DownloadStarter.UrlEntry(array[i], null), 696, 662);
					}
					DownloadStarter.Start(DownloadStarter.StartMode.Batch, null, null, null, arrayList, host);
				}
				dialog.Close();
			}
		}

		public void SaveListToFile()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			FileDialogHelper.SetRestoreDirectory(saveFileDialog, true, 821, 842);
			DialogSettings.SetOverwritePrompt(saveFileDialog, false, 860, 815);
			ToolbarClickHandler.SetDefaultExtension(saveFileDialog, StringTable.Get(537781395, 8), 226, 131);
			DialogText.SetFilter(saveFileDialog, NativeWindow.GetString(1887825343, 6), 494, 441);
			DialogSettings.SetFilterIndex(saveFileDialog, 0, 710, 661);
			DialogText.SetFilter(saveFileDialog, NativeWindow.Deserializer.Concat(FileUtil.GetString(534147428, 7), DialogReader.GetFilter(saveFileDialog, 747, 677), 345, 292), 958, 1000);
			IconUtilities.SetDialogTitle(saveFileDialog, NativeWindow.GetString(1887825284, 2), 712, 729);
			DialogResult dialogResult = FileListControl.ShowFileDialog(saveFileDialog, host, 893, 784);
			if (dialogResult != DialogResult.OK)
			{
				return;
			}
			// The false argument overwrites any existing file rather than appending to it.
			StreamWriter streamWriter = new StreamWriter(TextHelpers.Forwarder.GetFileName(saveFileDialog, 232, 218), false);
			DownloadItem[] array = host.GetSelectedItems();
			// A null selection means every download is written; a non-null selection writes only
			// those items, so an empty array gives an empty file. Each URL goes on its own line.
			if (array == null)
			{
				ArrayList items = host.GetDownloads().GetItems();
				IEnumerator enumerator = SettingsStore.GetItemEnumerator(items, 672, 701);
				try
				{
					while (enumerator.MoveNext())
					{
						DownloadItem item = (DownloadItem)enumerator.Current;
						streamWriter.WriteLine(item.Url);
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
			}
			else
			{
				DownloadItem[] array2 = array;
				foreach (DownloadItem downloadItem in array2)
				{
					streamWriter.WriteLine(downloadItem.Url);
				}
			}
			streamWriter.Close();
		}

		/// <summary>
		/// Reads the chosen file one line at a time, offering each line that parses as a Uri to
		/// AddUrlDialog.Confirm before queueing it.
		/// </summary>
		public void LoadUrlList()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			FileDialogHelper.SetRestoreDirectory(openFileDialog, true, 250, 133);
			ValueConverter.SetMultiselect(openFileDialog, true, 927, 948);
			FileDialogHelper.SetRestoreDirectory(openFileDialog, true, 164, 36);
			ToolbarClickHandler.SetDefaultExtension(openFileDialog, StringTable.Get(537781406, 5), 616, 521);
			DialogText.SetFilter(openFileDialog, NativeWindow.GetString(1887825342, 7), 766, 681);
			DialogSettings.SetFilterIndex(openFileDialog, 0, 983, 900);
			IconUtilities.SetDialogTitle(openFileDialog, NativeWindow.GetText(458255927, 0), 391, 406);
			if (FileListControl.ShowFileDialog(openFileDialog, host, 585, 548) != DialogResult.OK)
			{
				return;
			}
			DownloadCollection downloads = host.GetDownloads();
			StreamReader streamReader = new StreamReader(TextHelpers.Forwarder.GetFileName(openFileDialog, 359, 341));
			string text;
			while ((text = streamReader.ReadLine()) != null)
			{
				try
				{
					// The Uri constructor is used only as a check: a line that throws, such as an
					// empty or relative one, falls into the prompt below.
					new Uri(text);
				}
				catch (Exception)
				{
					// Answering No stops reading the remaining lines; Yes skips just this line.
					// Both paths still reach the Close and view refresh after the loop.
					if (DialogResult.No == MessageBoxHelper.Show(host, NativeWindow.Deserializer.Concat(text, FileUtil.GetString(534147431, 3), 360, 277), NativeWindow.GetText(458254041, 1), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, 716, 641))
					{
						break;
					}
					continue;
				}
				// Confirm may change these through ref; with the defaults left as they are, the
				// item is queued as Immediate.
				bool queued = true;
				bool accepted = true;
				bool startNow = false;
				DownloadItem item = new DownloadItem();
				item.Url = text;
				// An item is added and saved only when Confirm returns true and accepted is still
				// true afterwards.
				if (AddUrlDialog.Confirm(host, (Form)host, ref item, ref queued, ref accepted, ref startNow))
				{
					if (accepted)
					{
						downloads.Add(queued ? DownloadItem.QueueKind.Immediate : DownloadItem.QueueKind.Deferred, item);
						item.Save();
					}
				}
			}
			streamReader.Close();
			host.GetListView().UpdateView(DownloadListView.ViewMode.All, -1);
			host.UpdateStatus();
		}

		/// <summary>
		/// Returns false and changes nothing while transfers report they cannot exit; otherwise it
		/// persists state, hides the tray icon, flushes settings and returns true.
		/// </summary>
		public bool TrySaveState()
		{
			if (!host.transfers.CanExit())
			{
				MessageBoxHelper.Show(host, FileUtil.GetString(534148754, 5), NativeWindow.GetText(458254040, 0), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, 109, 32);
			}
			else
			{
				// Must run before SaveDiagnostics, which saves the window settings object that
				// this call fills in.
				SaveWindowState();
				SaveDiagnostics();
				UpdateTitle();
				TrayMenuHandler.SetIconVisible(host.trayIcon, false, 181, 180);
				AppContext.FlushSettings();
				return true;
			}
			return false;
		}

		public void ExitApplication()
		{
			// Exit is requested only after state was saved; when running downloads block it, the
			// application keeps running.
			if (TrySaveState())
			{
				ApplicationHelper.Exit(480, 459);
			}
		}

		internal void UpdateTitle()
		{
			// Passes the startup option to NameLookup.SetAutoStart; when enabled, the value is the
			// executable path joined with a suffix, and otherwise a different string.
			bool enabled = host.GetOptions().Startup.Enabled;
			NameLookup.SetAutoStart(NativeWindow.GetString(1887822638, 5), enabled ? NativeWindow.Deserializer.Concat(AppContext.GetExecutablePath(), ValueNames.Get(1273758510, 1), 443, 454) : StringTable.Get(537784235, 6), enabled);
		}

		internal void SaveWindowState()
		{
			// Location and size are recorded only when the window is not minimized, so the bounds
			// last saved before minimizing are kept. The window state itself is always recorded.
			if (MenuHelper.GetWindowState(host, 551, 577) != FormWindowState.Minimized)
			{
				host.GetWindowSettings().Location = NameLookup.GetLocation(host, 821, 793);
				host.GetWindowSettings().Size = FormMetrics.GetSize(host, 941, 949);
			}
			host.GetWindowSettings().WindowState = MenuHelper.GetWindowState(host, 65, 39);
			host.GetWindowSettings().SplitterDistance = host.GetSplitterDistance();
			host.GetWindowSettings().DetailsHeight = host.GetDetailsHeight();
			host.GetWindowSettings().SelectedCategory = host.GetCategoryTree().GetSelectedCategory();
			host.GetWindowSettings().ColumnWidths = host.GetColumnWidths();
			// Log window position and visibility are stored only when a log window exists, leaving
			// the earlier values otherwise.
			if (host.logWindow != null)
			{
				host.GetWindowSettings().LogWindowLocation = NameLookup.GetLocation(host.logWindow, 109, 65);
				host.GetWindowSettings().LogWindowVisible = host.logWindow.Visible;
			}
			host.GetWindowSettings().SortColumn = host.GetListView().GetSortColumn();
			host.GetWindowSettings().SortOrder = host.GetListView().GetSortOrder();
		}

		/// <summary>
		/// Saves window settings, scheduler and options, then saves every download item. It writes
		/// the IDs of the active items, and then those of the completed items, as space-separated
		/// registry values.
		/// </summary>
		public void SaveDiagnostics()
		{
			host.GetWindowSettings().Save();
			host.GetScheduler().Save();
			host.GetOptions().Save();
			ArrayList items = host.GetDownloads().GetItems();
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			IEnumerator enumerator;
			// When the item list is null, no item is saved and the active-ID value is not written
			// at all.
			if (items != null)
			{
				enumerator = SettingsStore.GetItemEnumerator(items, 785, 780);
				try
				{
					while (enumerator.MoveNext())
					{
						DownloadItem item = (DownloadItem)enumerator.Current;
						item.Save();
						if (item.IsActive)
						{
							// Each ID is followed by a space, so active items with IDs 4 and 9
							// build "4 9 ", which is trimmed before it is stored.
							TextHelpers.Forwarder.AppendText(stringBuilder, item.Id, 450, 418);
							TreeViewHelper.AppendChar(stringBuilder, ' ', 251, 215);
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
				WinFormsHelper.SetRegistryValue(AppContext.SettingsKey, ValueReader.Get(1583522093, 0), TreeViewHelper.TrimEndChars(SettingsStore2.BuilderToString(stringBuilder, 682, 661), new char[0], 646, 679), 892, 880);
			}
			stringBuilder = new System.Text.StringBuilder();
			// Unlike the item list above, CompletedItems is enumerated with no null check.
			enumerator = SettingsStore.GetItemEnumerator(host.GetDownloads().CompletedItems, 279, 266);
			try
			{
				while (enumerator.MoveNext())
				{
					DownloadItem item = (DownloadItem)enumerator.Current;
					TextHelpers.Forwarder.AppendText(stringBuilder, item.Id, 1000, 904);
					TreeViewHelper.AppendChar(stringBuilder, ' ', 854, 890);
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
			// TrimEnd with an empty array trims trailing whitespace, which drops the final
			// separator space.
			AppContext.SettingsKey.SetValue(FileUtil.GetString(534150449, 2), (object)stringBuilder.ToString().TrimEnd(new char[0]));
		}

		internal static int GetMinorVersion(Version version, int key1, int key2)
		{
			return version.Minor;
		}

		internal static int HandleToInt(ref IntPtr handle, int key1, int key2)
		{
			// On a 64-bit process, ToInt32 throws OverflowException if the handle value does not
			// fit in 32 bits.
			return handle.ToInt32();
		}

		internal static void SetNodeTag(TreeNode node, object tag, int key1, int key2)
		{
			node.Tag = tag;
		}

		internal static Menu.MenuItemCollection GetMenuItems(Menu menu, int key1, int key2)
		{
			return menu.MenuItems;
		}

		internal static Graphics GraphicsFromHandle(IntPtr handle, int key1, int key2)
		{
			// The returned Graphics belongs to the caller, who must dispose it.
			return Graphics.FromHwnd(handle);
		}

		internal static void HideControl(Control control, int key1, int key2)
		{
			control.Hide();
		}

		internal static string ReadAllText(TextReader reader, int key1, int key2)
		{
			// Reads from the reader's current position to the end of the stream.
			return reader.ReadToEnd();
		}

		internal static void SetTopMost(Form form, bool topMost, int key1, int key2)
		{
			form.TopMost = topMost;
		}
	}
}
