/*
 * Carries out the main window's menu commands for a download-manager host: adding downloads
 * through a repeating dialog, building downloads from URL patterns, writing download URLs to a
 * text file, importing URLs from a text file, and exiting. Every action works through the host
 * form given to the constructor, which owns the catalog, the settings model and the registry key
 * that the methods read and write. Exiting runs TryExit, then ConfirmExit, which saves layout,
 * settings and item keys only when the scheduler reports it is finished.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// Holds no state of its own apart from the host reference and two decoded strings, so one
	/// instance can serve every menu item wired to OnChanged.
	/// </summary>
	public class MainForm : IChangeNotifier
	{
		public const string UrlErrorMessage = "This URL is incorrect.  Would you like to keep reading the remaining data?";

		public const string DownloadRunningMessage = "At least one download is still running; program exit aborted.";

		protected MainForm2 host;

		internal readonly string titleText = AboutForm.DecodeString(2059391387, 5);

		internal readonly string filterText = MessageDialog.DecryptString(299654109, 5);

		public MainForm(MainForm2 owner)
		{
			host = owner;
		}

		/// <summary>
		/// Chooses an action by comparing the sender with five host menu items. Any other sender
		/// does nothing.
		/// </summary>
		public void OnChanged(object sender, EventArgs e)
		{
			if (sender == host.NewDownloadMenuItem)
			{
				ApplyDialogResult();
				return;
			}
			if (sender == host.ImportListMenuItem)
			{
				ExportItems();
				return;
			}
			if (sender == host.PauseAllMenuItem)
			{
				SaveReport();
				return;
			}
			if (sender == host.ResumeAllMenuItem)
			{
				LoadFile();
				return;
			}
			if (sender == host.RemoveCompletedMenuItem)
			{
				TryExit();
			}
		}

		/// <summary>
		/// Shows the same dialog again after each OK and opens an item dialog for the task it
		/// produced, so several downloads can be added in a row. The dialog object is reused across
		/// the loop and disposed once, after the user stops with any result other than OK.
		/// </summary>
		public void ApplyDialogResult()
		{
			ListHelper listHelper = new ListHelper(host);
			while (DialogResult.OK == ProxyOptionsPanel.ShowFormDialog(listHelper, host, 750, 693))
			{
				host.OpenItemDialog(listHelper.GetTask());
			}
			listHelper.Dispose();
		}

		public void ExportItems()
		{
			// The range form is closed and disposed after either result.
			UrlRangeForm rangeForm = new UrlRangeForm(host);
			if (DialogResult.OK == ProxyOptionsPanel.ShowFormDialog(rangeForm, host, 397, 470))
			{
				// Each pattern string becomes one profile record with a null second argument, and
				// the whole list goes into a single profile dialog. If no patterns are returned,
				// that dialog gets an empty list.
				string[] array = rangeForm.BuildPatterns();
				ArrayList list = new ArrayList();
				for (int i = 0; i < array.Length; i++)
				{
					ListHelper.AddToList(list, new ProfileManagerForm.ProfileRecord(array[i], null), 437, 446);
				}
				ProfileManagerForm.OpenProfileDialog(ProfileManagerForm.ViewMode.Standard, null, null, null, list, host);
			}
			rangeForm.Close();
			rangeForm.Dispose();
		}

		public void SaveReport()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			WindowInfo.ConfigureFileDialog(saveFileDialog, true, 521, 612);
			RasApi.SetCreatePrompt(saveFileDialog, false, 177, 159);
			DialogOptions.SetDefaultExtension(saveFileDialog, MenuController.GetPooledString(1057607805, 4), 610, 566);
			MessageBoxHelper.SetDialogProperty(saveFileDialog, EditorForm.GetText(1575953818, 1), 259, 325);
			DownloadController.SetFilterIndex(saveFileDialog, 0, 742, 740);
			MessageBoxHelper.SetDialogProperty(saveFileDialog, TunnelResponse.ConcatenatePair(IconHelper.DecodeStringA(523396727, 7), ControlUtilities.GetDefaultExtension(saveFileDialog, 307, 299), 312, 277), 496, 439);
			MessageBoxHelper.SetDialogProperty(saveFileDialog, EditorForm.GetText(1575953837, 7), 949, 1021);
			DialogResult dialogResult = UpdateInfo.ShowDialogOwner(saveFileDialog, host, 812, 827);
			if (dialogResult != DialogResult.OK)
			{
				return;
			}
			// append: false means an existing file is overwritten. Each URL is written on its own
			// line.
			StreamWriter streamWriter = new StreamWriter(MainMenuView.GetFileName(saveFileDialog, 564, 530), append: false);
			DownloadTask[] array = host.GetAllItems();
			// When the host gives no item array, the catalog's changed items are written instead.
			if (array == null)
			{
				foreach (DownloadTask item in host.GetCatalog().GetChanged())
				{
					DragDropOverlayForm.WriteLineTo(streamWriter, item.Url, 523, 589);
				}
			}
			else
			{
				DownloadTask[] array2 = array;
				foreach (DownloadTask task in array2)
				{
					streamWriter.WriteLine(task.Url);
				}
			}
			streamWriter.Close();
		}

		public void LoadFile()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			WindowInfo.ConfigureFileDialog(openFileDialog, true, 822, 859);
			WindowInfo.ConfigureFileDialog(openFileDialog, true, 311, 345);
			FeedbackForm.SetCheckPathExists(openFileDialog, true, 524, 515);
			DialogOptions.SetDefaultExtension(openFileDialog, MenuController.GetPooledString(1057607803, 2), 13, 89);
			MessageBoxHelper.SetDialogProperty(openFileDialog, EditorForm.GetText(1575953821, 6), 375, 305);
			DownloadController.SetFilterIndex(openFileDialog, 0, 617, 619);
			MessageBoxHelper.SetDialogProperty(openFileDialog, MessageDialog.DecryptString(299653239, 3), 785, 857);
			DialogResult dialogResult = UpdateInfo.ShowDialogOwner(openFileDialog, host, 230, 241);
			if (dialogResult != DialogResult.OK)
			{
				return;
			}
			ItemTracker tracker = host.GetCatalog();
			StreamReader streamReader = new StreamReader(MainMenuView.GetFileName(openFileDialog, 571, 541));
			// Every line is checked by building a Uri from it. For a bad line, answering No stops
			// the import and ignores the rest of the file, while Yes skips only that line.
			for (string text = streamReader.ReadLine(); text != null; text = streamReader.ReadLine())
			{
				try
				{
					new Uri(text);
				}
				catch (Exception)
				{
					if (DialogResult.No == AboutForm.ShowMessage(host, TunnelResponse.ConcatenatePair(text, IconHelper.DecodeStringA(523396735, 2), 209, 252), IconHelper.DecodeStringA(523396620, 0), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, 252, 182))
					{
						break;
					}
					continue;
				}
				bool isActive = true;
				bool isAccepted = true;
				bool isOptional = false;
				DownloadTask task = new DownloadTask();
				task.Url = text;
				// ValidateAndSave can change the task and the three flags through ref. A task is
				// stored only if the call returns true and isAccepted is still set.
				if (EditorForm.ValidateAndSave(host, host, ref task, ref isActive, ref isAccepted, ref isOptional))
				{
					if (isAccepted)
					{
						// The isActive flag picks the initial state: true gives Paused, false
						// gives Failed.
						tracker.MoveToState((isActive ? DownloadTask.TaskState.Paused : DownloadTask.TaskState.Failed), task);
						task.Save();
					}
				}
			}
			streamReader.Close();
			// Runs after the file is fully read, so the list and state are refreshed once per
			// import rather than once per line.
			host.GetDownloadList().SelectNode(NavigatorPanel.NodeKind.General, -1);
			host.UpdateDownloadState();
		}

		/// <summary>
		/// Returns false and shows a message, with nothing saved, while FilterFinished is false.
		/// The save steps run in this order so that SaveLayout has filled the settings model before
		/// SaveItemsText calls SaveSettings, and the registry keys are closed only after the writes
		/// that use AppSettingsKey.
		/// </summary>
		public bool ConfirmExit()
		{
			bool flag = host.ScheduleController.FilterFinished();
			if (flag)
			{
				SaveLayout();
				SaveItemsText();
				RefreshTitle();
				CookieListControl.SetTrayIconVisible(host.TrayIcon, false, 822, 779);
				MainForm2.CloseRegistryKeys();
				return true;
			}
			AboutForm.ShowMessage(host, IconHelper.DecodeStringA(523396617, 3), IconHelper.DecodeStringA(523396619, 7), MessageBoxButtons.OK, MessageBoxIcon.Information, 400, 474);
			return false;
		}

		public void TryExit()
		{
			if (ConfirmExit())
			{
				MenuController2.ExitApplication(489, 432);
			}
		}

		internal void RefreshTitle()
		{
			bool autoStart = host.GetAppModel().TitleLabel.IsEnabled;
			// When the title label is enabled, the stored value is the app-data path joined with a
			// suffix. Otherwise a different fixed string is passed. The enabled flag itself is
			// passed as the last argument.
			MiscHelpers.TryWriteRegistryValue(FontHelper.ColumnWidthSetter.GetString(703789842, 2), autoStart ? TunnelResponse.ConcatenatePair(MainForm2.GetAppDataPath(), FontHelper.ColumnWidthSetter.GetString(703790073, 8), 745, 708) : MessageDialog.DecryptString(299653652, 3), autoStart);
		}

		internal void SaveLayout()
		{
			WindowSettings settings = host.GetSettingsModel();
			// Position and size are captured only when the window is not minimized, so the last
			// normal bounds are kept. The window state is still recorded when it is minimized.
			if (ControlLayout.GetWindowState(host, 578, 538) != FormWindowState.Minimized)
			{
				settings.Location = ToolbarClickHandler.GetControlLocation(host, 179, 243);
				settings.WindowSize = UpdateChecker.GetClientSize(host, 59, 2);
			}
			settings.WindowState = ControlLayout.GetWindowState(host, 142, 214);
			settings.IsToolbarVisible = host.IsFirstMenuChecked();
			settings.IsStatusBarVisible = host.IsSecondMenuChecked();
			settings.ColumnWidths = host.GetNavigator().GetColumnWidths();
			settings.Docking = host.FindEnabledMenuSlot();
			// Without a search panel, the restore location and taskbar fields keep their earlier
			// values.
			if (host.SearchPanelControl != null)
			{
				settings.RestoreLocation = ToolbarClickHandler.GetControlLocation(host.SearchPanelControl, 175, 239);
				settings.ShowInTaskbar = host.SearchPanelControl.Visible;
			}
			settings.Alignment = host.GetDownloadList().GetSelectedKind();
			settings.SplitterDistance = host.GetDownloadList().GetSelectedIndex();
		}

		public void SaveItemsText()
		{
			host.GetSettingsModel().SaveSettings();
			host.GetScheduler().SaveEntries();
			host.GetAppModel().Save();
			ArrayList changedItems = host.GetCatalog().GetChanged();
			StringBuilder sb = new StringBuilder();
			if (changedItems != null)
			{
				foreach (DownloadTask item in changedItems)
				{
					item.Save();
					if (item.IsScheduled)
					{
						PreviewLauncher.AppendText(sb, item.StorageKey, 1017, 1008);
						UpdateChecker2.AppendChar(sb, ' ', 596, 613);
					}
				}
				// Scheduled items are written as one space-separated list of storage keys, with the
				// trailing space trimmed, so keys "a" and "b" give "a b". If GetChanged returns
				// null, this value is not written at all.
				RegistryHelper.SetRegistryValue(MainForm2.AppSettingsKey, FontHelper.ColumnWidthSetter.GetString(703790070, 1), PreviewLauncher.TrimText(MenuController.FinishStringBuilder(sb, 909, 1020), new char[0], 1023, 1019), 233, 135);
				sb = new StringBuilder();
			}
			// Every catalog item's key is written as one space-separated list, trimmed at the end,
			// so keys "x", "y", "z" give "x y z". When GetChanged returns null, the builder is
			// still empty here, so this list is not mixed with the scheduled-key list.
			foreach (DownloadTask item2 in host.GetCatalog().Items)
			{
				PreviewLauncher.AppendText(sb, item2.StorageKey, 931, 938);
				UpdateChecker2.AppendChar(sb, ' ', 795, 810);
			}
			MainForm2.AppSettingsKey.SetValue(FontHelper.ColumnWidthSetter.GetString(703790016, 3), sb.ToString().TrimEnd());
		}

		internal static void BeginListUpdate(System.Windows.Forms.ListView listView, int key1, int key2)
		{
			// BeginUpdate is called only when key2 XOR key1 equals 37. Any other pair returns
			// without touching the list view.
			if ((key2 ^ key1) != 37)
			{
				return;
			}
			listView.BeginUpdate();
		}

		internal static DayOfWeek GetDayOfWeek(ref DateTime date, int key1, int key2)
		{
			// Both branches return date.DayOfWeek, so the key arguments do not change the result.
			switch (key2 ^ key1)
			{
			case 76:
				return date.DayOfWeek;
			default:
				return date.DayOfWeek;
			}
		}

		internal static byte[] EncodeText(Encoding encoding, char[] chars, int key1, int key2)
		{
			// Both paths encode the whole char array with the given encoding, whatever the keys
			// are.
			if (key2 == key1)
			{
				return encoding.GetBytes(chars);
			}
			return encoding.GetBytes(chars);
		}
	}
}
