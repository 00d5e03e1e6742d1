/*
 * Handles the main window's menu commands for downloads: adding one URL, importing a pasted list,
 * saving and loading plain-text URL lists, and exiting. Every instance method works through the
 * AppContext given to the constructor, reading its download list, list view, options and settings
 * objects. Exit goes through StartUp, which calls TryInitialize. That refuses while downloads run;
 * otherwise it captures the window layout, saves settings and the unfinished and recent URLs, and
 * hides the notify icon before ExitHelper.Exit is called. All static helpers but JoinPair run
 * their operation only when key2 XOR key1 matches a fixed value, and otherwise return a default or
 * do nothing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Configuration;
using System.Runtime.Remoting;
using Microsoft.Win32;



namespace App
{
    public class MainWindowController: ControllerBase
    {
		
		
        internal readonly string titleText = ConstantTable.GetText(1716707127, 6);
        internal readonly String captionText = NetworkSource.GetText(1598712102, 7);
        public const String UrlErrorContinuePrompt = "This URL is incorrect.  Would you like to keep reading the remaining data?";
        public const String DownloadsRunningWarning = "At least one download is still running; program exit aborted.";
		
        /// <summary>
        /// Set once by the constructor, with no null check, and read by the instance methods for
        /// every control, list and settings object they touch.
        /// </summary>
        protected AppContext mainForm;

        public MainWindowController(AppContext form)
        {
            mainForm = form;
        }
		
		    /// <summary>
		    /// Picks the action by comparing sender by reference with the form's menu items. A
		    /// sender matching none of them is ignored, and the exit item goes through StartUp so
		    /// the running-download check and the saving of settings both apply.
		    /// </summary>
		    public void HandleCommand(Object sender, System.EventArgs e)
            {
                           if (sender == mainForm.addMenuItem) {
                this.AddUrlDialog ();
            } else if (sender == mainForm.importMenuItem) {
                this.ImportUrlList ();
            } else if (sender == mainForm.saveListMenuItem) {
                this.SaveListToFile ();
            } else if (sender == mainForm.loadListMenuItem) {
                this.LoadListFromFile ();
            } else if (sender == mainForm.exitMenuItem) {
                this.StartUp ();  // Exit
            }
            }
			
			public void AddUrlDialog ()
        {
            AddUrlDialog dialog = new AddUrlDialog (mainForm);
            // The item is added only on OK. Any other result just drops the dialog, which is
            // disposed on both paths.
            if (DialogResult.OK == WinFormsHelpers.ShowDialogResult(dialog, mainForm, 288, 308)) {
                mainForm.AddDownload(dialog.GetItem());
            }
            dialog.Dispose();
        }

        public void ImportUrlList ()
        {
            UrlListDialog dialog = new UrlListDialog(mainForm);
            if (DialogResult.OK == WinFormsHelpers.ShowDialogResult(dialog, mainForm, 706, 726)) {
                
				String[] urls = dialog.GetUrls();
                ArrayList urlList = new ArrayList();
                // Each line from the dialog becomes a UrlItem with a null second argument. The
                // whole batch then goes to AddUrls in one call, marked as a manual import.
                for( int index = 0; index < urls.Length; index++)  {
                    StringSubstring.AddItem(urlList, new UrlItem(urls[index], null), 221, 183);
                }
                ConstantTable.AddUrls(ImportSource.Manual, null, null, null, urlList, mainForm);
			}
			dialog.Close();
            dialog.Dispose();
        }

        /// <summary>
        /// Asks for a file to write to.
        /// Then writes the selected URLs, or all URLs in the main list
        /// when none are selected, one per line.
        /// </summary>
        public void SaveListToFile ()
        {
            // Get export file name from user
            SaveFileDialog dialog = new SaveFileDialog();
            ResourceStrings.SetRestoreDirectory(dialog, true, 414, 435);
            NativeUiHelper.SetCreatePrompt(dialog, false, 17, 39);
            DialogHelpers.SetTitle(dialog, ButtonBounds.ResourceStrings.GetText(482141585, 5), 922, 1007);
            DialogDefaults.SetDefaultExt(dialog, ResourceStrings.GetText(32863990, 2), 793, 799);
            ControlHelpers.SetFilterIndex(dialog, 0, 944, 921);
            DialogFilters.SetFilter(dialog,
                ReportSource.PathResolver.Concat(ReportSource.Captions.GetText(400602199, 1), FileListPanel.GetDefaultExtension(dialog, 584, 623), 731, 753), 
                410, 385);
            NativeIconHelpers.BitmapHandles.SetFileName(dialog, ResourceStrings.GetText(32863911, 0), 544, 600);
            DialogResult result = WindowsSupport.StringResources.ShowDialogOwned(dialog, mainForm, 518, 512);

            // No export file, return
            if( result != DialogResult.OK)
                return;

            // Passing false for append makes the chosen file be overwritten rather than extended.
            StreamWriter writer = new StreamWriter(FileDialogReader.GetFileName(dialog, 82, 13), false);

            ControlBounds[] selected = mainForm.GetSelectedItems();

            // No selection: export all links
            if( selected == null ) {
                ArrayList items = mainForm.GetDownloadList().GetItems();
                foreach (ControlBounds item in items) {
                    WmiEnumerator.WriteLine(writer, item.Url, 68, 84);
                }

                writer.Close();
                return;
            }

            // Export specific links
            foreach (ControlBounds item in selected) {
                writer.WriteLine(item.Url);
            }
            
            writer.Close();
        }

        /// <summary>
        /// Asks for a file to read from.
        /// Then adds every URL in the file, one per line, to the main list
        /// and starts the queued downloads.
        /// </summary>
        public void LoadListFromFile ()
        {
            // Get file name from user
            OpenFileDialog dialog = new OpenFileDialog();
            ResourceStrings.SetRestoreDirectory(dialog, true, 97, 76);
            ControlBounds.SetCheckFileExists(dialog, true, 628, 519);
            NativeIconHelpers.BitmapHandles.SetCheckPathExists(dialog, true, 765, 753);
            DialogHelpers.SetTitle(dialog, ButtonBounds.ResourceStrings.GetText(482141585, 5), 189, 200);
            DialogDefaults.SetDefaultExt(dialog, ResourceStrings.GetText(32863989, 1), 859, 861);
            ControlHelpers.SetFilterIndex(dialog, 0, 152, 177);
            NativeIconHelpers.BitmapHandles.SetFileName(dialog, NetworkSource.GetText(1598712241, 4), 429, 469);
            DialogResult result = WindowsSupport.StringResources.ShowDialogOwned(dialog, mainForm, 251, 253);

            // No file, return
            if( result != DialogResult.OK) {
                return;
            }

            DownloadList downloads = mainForm.GetDownloadList();
            StreamReader reader = new StreamReader(FileDialogReader.GetFileName(dialog, 667, 708));
            String line = null;

            while ((line = reader.ReadLine()) != null)
            {
                try {
                    // The Uri constructor is used only as a check, and its result is discarded. A
                    // line it rejects, such as a relative path, lands in the catch.
                    new Uri(line);
                }
                catch (Exception) {
                    // Answering No stops reading the rest of the file, though the lines already
                    // added stay and the reader is still closed below. Yes skips only the bad
                    // line.
                    if (DialogResult.No == ShellSettings.ShowMessage(mainForm, ReportSource.PathResolver.Concat(line, ReportSource.Captions.GetText(400602207, 4), 618, 576), NetworkSource.GetText(1598710106, 6), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, 34, 42)) {
                        break;
                    }
                    continue;
                }
                // These defaults go by ref to ConfirmNewItem, which may change them. Returning
                // false or clearing keep drops the line, and startNow then picks an immediate or a
                // queued start.
                bool startNow = true, keep = true, overwrite = false;

                ControlBounds item = new ControlBounds();
                item.Url = line;

                if (!ButtonBounds.ConfirmNewItem(mainForm, mainForm, ref item, ref startNow, ref keep, ref overwrite))
                {
                    continue;
                }

                if (!keep) {
                    continue;
                }

                downloads.Add(startNow == true ? ControlBounds.StartMode.Immediate : ControlBounds.StartMode.Queued, item);
                item.UpdateState();
            }
            reader.Close();

            // Sorting and starting the queue run once after the whole file is read, not once per
            // line.
            mainForm.GetListView().Sort(ListSorter.Column.Name, -1);

            mainForm.StartQueuedDownloads();
        }

        #region Program exit logic
        /// <summary>
        /// Saves the program state back to the settings when no download
        /// is running; otherwise tells the user and returns false.
        /// </summary>
        public bool TryInitialize ()
        {
            // When this check fails, nothing is saved, and the false return keeps StartUp from
            // exiting.
            if( !mainForm.downloadQueue.CanExit()) {
                ShellSettings.ShowMessage(mainForm, ReportSource.Captions.GetText(400601994, 0), NetworkSource.GetText(1598710107, 7), MessageBoxButtons.OK, MessageBoxIcon.Information, 982, 990);
                return false;
            }

            // CaptureWindowState fills the object returned by GetWindowSettings, and
            // SaveListSettings then saves it. Keeping this order lets the captured layout reach
            // the save.
            CaptureWindowState();
            SaveListSettings();
            SaveToolbarState();
            CharConverter.SetVisible(mainForm.notifyIcon, false, 25, 83);
            AppContext.ReleaseResources();

            return true;
        }

        /// <summary>
        /// Closes the program once its state could be saved.
        /// </summary>
        public void StartUp ()
        {
            if (TryInitialize())
            {
                // Runs only after TryInitialize has saved state and released resources.
                ExitHelper.Exit(786, 775);
            }
        }
		
		 internal void SaveToolbarState()
        {
            bool useUserFolder = mainForm.GetOptions().Storage.UseUserFolder;
            // With UseUserFolder set, the file path is the user data folder joined with a name.
            // Otherwise a fixed text is used, and the flag itself is passed on as well.
            RectangleValues.Save(ResourceStrings.GetKey(1495122350, 7), useUserFolder ? ReportSource.PathResolver.Concat(AppContext.GetUserDataFolder(), ArrayJoiner.GetText(747792590, 3), 668, 694) : ButtonBounds.ResourceStrings.GetText(482143922, 6), useUserFolder);
        }
		
		
		
		 internal void CaptureWindowState()
        {
            WindowSettings settings = mainForm.GetWindowSettings();

            // Program state
            if (ControlBounds.GetWindowState(mainForm, 909, 999) != FormWindowState.Minimized) {
                settings.WindowBounds = BoundsReader.GetBounds(mainForm, 36, 94);
                settings.Location = StringSlicer2.GetLocation(mainForm, 366, 352);
            }
            settings.WindowState = ControlBounds.GetWindowState(mainForm, 939, 961);
            settings.SplitterPosition = mainForm.GetSplitterPosition();
            settings.ViewMode = mainForm.GetViewMode();
            settings.CategoryState = mainForm.GetCategoryTree().GetState();
            settings.ToolbarVisible = mainForm.IsToolbarVisible();

            // The search box may not exist, in which case its saved bounds and visibility keep
            // their old values.
            if (mainForm.searchBox != null) {
                settings.SearchBoxBounds = BoundsReader.GetBounds(mainForm.searchBox, 959, 965);
                settings.SearchBoxVisible = mainForm.searchBox.Visible;
            }

            settings.ColumnOrder = mainForm.GetListView().GetColumnOrder();
            settings.ColumnWidths = mainForm.GetListView().GetColumnWidths();
        }
		
		
		
		 public void SaveListSettings()
        {
            mainForm.GetWindowSettings().Save();
            mainForm.GetHistory().Save();
            mainForm.GetOptions().Save();

            ArrayList items = mainForm.GetDownloadList().GetItems();
            StringBuilder text = new StringBuilder();

            if (items != null)
            {
                foreach (ControlBounds item in items) {
                    // UpdateState runs first so that IsUnfinished reflects the item's current
                    // state before it is tested.
                    item.UpdateState();

                    if (item.IsUnfinished) {
                        // The URLs are joined with spaces. For example, A unfinished, B finished
                        // and C unfinished give "A C " before trimming.
                        StorageHelpers.AppendText(text, item.DisplayUrl, 928, 957);
                        BuilderExtensions.AppendChar(text, ' ', 329, 381);
                    }
                }
                // If the download list returns null, this value is not written at all, and
                // whatever was stored earlier stays.
                StorageHelpers.WriteValue(AppContext.SettingsKey, HardwareSource.GetText(109792638, 2), WindowsSupport.StringResources.TrimEndChars(StringBuilderHelpers.ToText(text, 786, 880), new char[0], 377, 324), 477, 402);
            }

            // A fresh builder keeps the unfinished URLs out of the recent list.
            text = new StringBuilder();

            // Recent urls
            if (mainForm.GetDownloadList().RecentItems != null)
            {
                foreach (ControlBounds item in mainForm.GetDownloadList().RecentItems) {
                    StorageHelpers.AppendText(text, item.DisplayUrl, 579, 606);
                    BuilderExtensions.AppendChar(text, ' ', 341, 353);
                }
            }

            // Unlike the unfinished list, this value is always written. With no recent items it is
            // an empty string, and TrimEnd drops the trailing space after the last URL.
            AppContext.SettingsKey.SetValue(ReportSource.Captions.GetText(400603373, 0), text.ToString().TrimEnd());
        }

        #endregion

        internal static String JoinPair(Object first, Object second, Int32 key1, Int32 key2)
        {
            // Both branches return the same expression, so key1 and key2 never change the result.
            switch (key2 ^ key1) {
            case 99:
                break;
            default:
                return first + second;
            }
            return first + second;
        }

        internal static void CollectGarbage(Int32 key1, Int32 key2)
        {
            // The collection is forced only when key2 XOR key1 is 99. Any other pair, say 1 and 3
            // (XOR 2), returns without collecting.
            switch (key2 ^ key1) {
            case 99:
                break;
            default:
                return ;
            }
            System.GC.Collect();
        }

        internal static long GetContentLength(System.Net.WebResponse response, Int32 key1, Int32 key2)
        {
            // Returns ContentLength only when the keys XOR to 12, for example 5 and 9. Any other
            // pair gives 0, without touching the response.
            switch (key2 ^ key1) {
            case 12:
                break;
            default:
                return 0;
            }
            return response.ContentLength;
        }

        internal static int GetColumnWidth(System.Windows.Forms.ColumnHeader column, Int32 key1, Int32 key2)
        {
            // A key pair that does not XOR to 67 yields 0 instead of the column's width.
            switch (key2 ^ key1) {
            case 67:
                break;
            default:
                return 0;
            }
            return column.Width;
        }

        internal static Version GetRuntimeVersion(int key1, int key2)
        {
            // Any key pair not XORing to 12 returns null rather than the runtime version.
            switch (key2 ^ key1) {
            case 12:
                break;
            default:
                return null;
            }
            return Environment.Version;
        }

        internal static IEnumerator GetItemEnumerator(System.Collections.CollectionBase collection, Int32 key1, Int32 key2)
        {
            // Returns null unless the keys XOR to 8, for example 2 and 10. Callers must allow for
            // that before iterating.
            switch (key2 ^ key1) {
            case 8:
                break;
            default:
                return default;
            }
            return collection.GetEnumerator();
        }

        internal static Type GetTypeByName(string typeName, Int32 key1, Int32 key2)
        {
            // Returns null unless the keys XOR to 17. When they match, the result is whatever
            // Type.GetType gives for the name.
            switch (key2 ^ key1) {
            case 17:
                break;
            default:
                return null;
            }
            return Type.GetType(typeName);
        }
    }
}
