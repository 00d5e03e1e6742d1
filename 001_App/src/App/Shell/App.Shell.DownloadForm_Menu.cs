/*
 * Handles the download window's menu commands. Clicks are routed by which of the owner's menu
 * items was the sender. They open the options dialog, queue typed URLs, export URLs to a text file
 * or import them one per line, or shut the program down. Shutdown runs only once every download
 * has stopped. It then saves window layout, column settings, options and queue state to the
 * settings registry key before cleanup and exit. All state lives in the shared AppContext held in
 * owner.
 */
namespace App.Shell
{
	using System;
	using System.IO;
	using System.Text;
	using System.Net;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;

	public class DownloadForm : FormBase
	{
		public const string UrlErrorMessage = "This URL is incorrect.  Would you like to keep reading the remaining data?";
		public const string DownloadRunningMessage = "At least one download is still running; program exit aborted.";
		/// <summary>
		/// Every handler reaches menu items, queue, list view and options through this, with no
		/// null check, so the constructor must be given a live context.
		/// </summary>
		protected AppContext owner;

		internal readonly string StatusLabelText	= ControlLayout.DecodeString(1065750494, 8);
		internal readonly string ExitPromptText		= StringResolver2.DecodeString(1001342749, 4);

		public DownloadForm(AppContext context)
		{
			owner	= context;
		}

		public void OnButtonClick(object sender, System.EventArgs e)
		{
			    // Senders are compared by reference, and a sender matching no menu item does
			    // nothing.
			    if (sender == owner.optionsMenuItem)
				{
					this.ConfigureSettings();
				}
				else
				if (sender == owner.addUrlsMenuItem)
				{
					this.QueueDownloads();
				}
			    else
				if (sender == owner.exportMenuItem)
				{
					this.ExportUrlList();
				}
			    else
				if (sender == owner.importMenuItem)
				{
					this.ImportUrlList();
				}
			    else
				if (sender == owner.exitMenuItem)
				{
					this.ExitApplication();
				};
		}

		public void ConfigureSettings()
		{
				using (OptionsDialog dialog = new OptionsDialog(owner))
				{

					// Options are applied only on OK, so Cancel leaves current settings untouched.
					if (DialogResult.OK == dialog.ShowDialog(owner))
					
					    owner.ApplyOptions(dialog.GetOptions());

				}
		}

		public void QueueDownloads()
		{
				using (UrlListDialog dialog = new UrlListDialog(owner))
				{
					
					if (DialogResult.OK == dialog.ShowDialog(owner))
					{
						string[]	urls	= dialog.GetUrls();
						ArrayList			entries	= new ArrayList();

						for (int i = 0; i < urls.Length; i++)

							entries.Add(new ColumnHelper.UrlEntry(urls[i], null));

						// Each URL is wrapped with a null second value before the whole batch is
						// handed over in one call.
						ColumnHelper.AddUrls(ColumnHelper.AddMode.Default, null, null, null, entries, owner);

					};

					dialog.Close();
				}
		}
		
		public void ExportUrlList()
		{
				using (SaveFileDialog dialog = new SaveFileDialog())
				{
					
					dialog.OverwritePrompt		= true;
					dialog.RestoreDirectory		= false;
					dialog.Title					= LocalizedText.DecodeString(1956219826, 2);
					dialog.Filter				= FlatStyler.DecodeString(45370092, 0);
					dialog.FilterIndex			= 0;

					ClickBinder.SetDialogText(dialog, string.Concat(MessageText.DecodeString(1856129915, 3), StringUtils.GetDialogText(dialog, 936, 966)), 182, 238);
					TypeResolver.SetDialogValue(dialog, FlatStyler.DecodeString(45370139, 0), 526, 599);

					if (DialogResult.OK == dialog.ShowDialog(owner))
					{
						// The false argument truncates an existing file instead of appending.
						StreamWriter	writer		= new StreamWriter(dialog.FileName, false);
						DownloadItem[]			selected		= owner.GetSelectedItems();
						DownloadItem			item		= null;
						int				i;

						// With no selection the whole queue is written, one URL per line, which is
						// the format ImportUrlList reads back.
						if (selected == null)
						{
							foreach (DownloadItem entry in owner.GetDownloadQueue().GetItems())
							{
								item	= entry;
								writer.WriteLine(item.Url);
							};
						}
						else
						{
							for (i = 0; i < selected.Length; i++)
							{
								item	= selected[i];
								writer.WriteLine(item.Url);
							};
						};

						writer.Close();
					};

				}
		}


		public void ImportUrlList()
		{
				using (OpenFileDialog dialog = new OpenFileDialog())
				{

					dialog.RestoreDirectory		= true;
					dialog.Multiselect			= true;
					dialog.CheckFileExists		= true;
					dialog.Title					= LocalizedText.DecodeString(1956219832, 8);
					dialog.Filter				= FlatStyler.DecodeString(45370089, 5);
					dialog.FilterIndex			= 0;

					TypeResolver.SetDialogValue(dialog, StringResolver2.DecodeString(1001342966, 3), 257, 344);

					if (DialogResult.OK == dialog.ShowDialog(owner))
					{
						DownloadQueue				queue		= owner.GetDownloadQueue();
						string				line		= null;
						StreamReader		reader		= null;
						
						bool			startNow,
										accept,
										applyToAll; 
						DownloadItem			item;

						foreach (string fileName in dialog.FileNames)
						{
						reader		= new StreamReader(fileName);

						while (null != (line = reader.ReadLine()))
						{

							// The Uri is built only to test the line and is discarded. On a
							// malformed line, No stops reading the current file, and the loop
							// moves on to the next selected file. Yes skips just that line.
							try
							{

								new Uri(line);

							}
							catch (Exception)
							{

								if (DialogResult.No == MessageBox.Show(owner, string.Concat(line, MessageText.DecodeString(1856129899, 8)), MessageText.DecodeString(1856129700, 8), MessageBoxButtons.YesNo, MessageBoxIcon.Warning))

									break;

								continue;

							};

							// The flags are reset for every line, so applyToAll is false each time
							// ConfirmDownload is called.
							startNow	= true;
							accept		= true;
							applyToAll	= false;
							item		= new DownloadItem();

							item.Url	= line;

							// ConfirmDownload may replace item and set the flags through ref. A
							// false result or accept set to false drops the line. startNow then
							// chooses Immediate or Queued.
							if (!HttpRequestExtensions.ConfirmDownload(owner, owner, ref item, ref startNow, ref accept, ref applyToAll))

								continue;

							if (!accept)

								continue;

							queue.Add((startNow ? DownloadItem.StartMode.Immediate : DownloadItem.StartMode.Queued), item);

							item.Update();

						};

						reader.Close();
						};

						owner.GetListView().SetSort(DownloadListView.SortField.None, -1);
						owner.UpdateStatus();
					};

				}
		}

		/// <summary>
		/// Returns false and shows a notice when TryStopAll fails. SaveWindowState must run before
		/// PersistDownloadList, since the latter saves the WindowState object the former fills.
		/// </summary>
		public bool PrepareExit()
		{
			if (owner.downloadEngine.TryStopAll())
			{
				this.SaveWindowState();
				this.PersistDownloadList();
				this.RefreshStatusBar();
				TypeResolver.SetVisible(owner.trayIcon, false, 707, 762);
				
				AppContext.Cleanup();


				return true;
			}
			else
				MessageBox.Show(owner, MessageText.DecodeString(1856129746, 4), MessageText.DecodeString(1856129706, 6), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);

			return false;
		}

		public void ExitApplication()
		{
			if (this.PrepareExit())

				MemberFinder.Exit(752, 683);
		}

		internal void RefreshStatusBar()
		{
			// When RunAtStartup is on, the executable path plus a suffix is registered. Otherwise
			// different text is passed with enabled false.
			bool	enabled = owner.GetOptions().General.RunAtStartup;

			ListViewSettings.SetAutoRun(ResourceLookup.DecodeString(1529837330, 5), enabled ? string.Concat(AppContext.GetExecutablePath(), ConstantLookup.DecodeString(348028527, 6)) : LocalizedText.DecodeString(1956219637, 6), enabled);
		}

		internal void SaveWindowState()
		{
			WindowState			state	= owner.GetWindowState();

			// While minimized, Left and Top are left as last saved, so the minimized coordinates
			// never overwrite the real position.
			if (this.owner.WindowState != FormWindowState.Minimized)
			{
				state.Left	= this.owner.Left;
				state.Top	= this.owner.Top;
			};

			state.Width			= this.owner.Width;
			// Height comes from GetRestoredHeight rather than the current Height, unlike Width.
			state.Height			= owner.GetRestoredHeight();
			state.Maximized			= owner.IsMaximized();
			state.ToolBarStyle			= owner.GetToolBar().GetStyle();
			state.TopMost			= owner.IsTopMost();

			// The details panel may not exist, and then its saved values stay unchanged.
			if (owner.detailsPanel != null)
			{
				state.DetailsHeight		= this.owner.detailsPanel.Height;
				state.DetailsVisible		= this.owner.detailsPanel.Visible;
			};

			state.SortField			= owner.GetListView().GetSortField();
			state.SortDirection			= owner.GetListView().GetSortDirection();
		}

		public void PersistDownloadList()
		{
			owner.GetWindowState().Save();
			owner.GetColumnSettings().Save();
			owner.GetOptions().Save();

			ArrayList		items		= owner.GetDownloadQueue().GetItems();
			StringBuilder	builder		= new StringBuilder();

			// If the queue returns null, the active-list value is not written at all, while
			// history below is always written.
			if (items != null)
			{
				foreach (DownloadItem item in items)
				{
					item.Update();

					// Only resumable items are kept, joined by single spaces. For example, "a" and
					// "b" give "a b" once TrimEnd drops the trailing space.
					if (item.Resumable)
					{
						builder.Append(item.StateText);
						builder.Append(' ');
					};
				};

				AppContext.SettingsKey.SetValue(ConstantLookup.DecodeString(348028523, 8), builder.ToString().TrimEnd());
			};

			builder		= new StringBuilder();

			foreach (DownloadItem item in owner.GetDownloadQueue().History)
			{
				builder.Append(item.StateText);
				builder.Append(' ');
			};

			AppContext.SettingsKey.SetValue(ConstantLookup.DecodeString(348028535, 8), builder.ToString().TrimEnd());
		}

		/// <summary>
		/// This and the three helpers below act only when key1 XOR key2 equals their fixed
		/// constant, otherwise returning 0, null or nothing. For example, key1 0 and key2 75
		/// returns the width.
		/// </summary>
		internal static int GetImageWidth(Image image, int key1, int key2)
		{

			if ((key2 ^ key1) == 75)

				return image.Width;

			else

				return 0;

		}

		internal static Microsoft.Win32.RegistryKey OpenRegistrySubKey(Microsoft.Win32.RegistryKey key, string name, bool writable, int key1, int key2)
		{

			if ((key2 ^ key1) == 79)

				return key.OpenSubKey(name, writable);

			else

				return null;

		}

		internal static Uri GetRequestUri(WebRequest request, int key1, int key2)
		{


			if ((key2 ^ key1) == 90)

				return request.RequestUri;

			else

				return null;

		}

		internal static void SetAcceptButton(Form form, IButtonControl button, int key1, int key2)
		{

			if ((key2 ^ key1) == 101)

			{

				form.AcceptButton = button;
				
				return;

			};

		}
	}
}
