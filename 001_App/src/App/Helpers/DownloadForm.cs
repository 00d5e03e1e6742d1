/*
 * Handles the main window's toolbar commands. It adds pasted or listed URLs, saves download URLs
 * to a text file and loads them back, and shuts the program down. Every handler works through the
 * MainWindow passed to the constructor, reading and changing its download list, list view,
 * preferences and settings. Exiting goes through PrepareExit, which refuses while downloads are
 * running. Otherwise it saves layout, preferences, history, settings and the IDs of queued
 * downloads before calling shutdown. The two static helpers at the end attach a mouse handler and
 * set a request's Accept header.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Text;
using System.Net;

namespace App.Helpers
{
    /// <summary>
    /// Provides the handlers for the commands raised by the main window.
    /// </summary>
    public class DownloadForm : DownloadFormBase
    {
        public const string InvalidUrlPrompt = "This URL is incorrect.  Would you like to keep reading the remaining data?";
        public const string RunningDownloadsMessage = "At least one download is still running; program exit aborted.";
        /// <summary>
        /// Shared by every handler and never checked for null, so the constructor must receive a
        /// live main window before any command arrives.
        /// </summary>
        protected MainWindow mainWindow;
        internal readonly string localizedCaption = ControlLayout.GetString(908628188, 1);
        internal readonly string localizedMessage = MenuStateController.DecodeString(1939328490, 5);

        /// <summary>
        /// Keeps the main window reference; base construction runs first.
        /// </summary>
        public DownloadForm(MainWindow ref_that) : base()
        {
            this.mainWindow = ref_that;
        }

        /// <summary>
        /// Event handler that is called when any toolbar button is clicked.
        /// </summary>
        /// <param name="a_sender">Sender object.</param>
        /// <param name="a_evt">Event arguments.</param>
        public void HandleCommand(object a_sender, System.EventArgs a_evt)
        {
            // Dispatches on the identity of the sender. Each of the five toolbar buttons maps to
            // one method, and a sender that matches none of them is ignored without error.
            if (a_sender == mainWindow.addUrlsButton)
                this.RunDownloads();
            else
                if (a_sender == mainWindow.importUrlsButton)
                    this.ShowSummary();
                else
                    if (a_sender == mainWindow.saveUrlsButton)
                        this.SaveUrlsToFile();
                    else
                        if (a_sender == mainWindow.loadUrlsButton)
                            this.LoadUrlsFromFile();
                        else
                            if (a_sender == mainWindow.exitButton)
                                this.ExitApplication();
        }

        /// <summary>
        /// Implements a top-level function that allows the user to paste URL(s).
        /// </summary>
        public void RunDownloads()
        {
            // Starts as null but is always assigned inside the loop before any break, so the
            // Dispose after the loop always has an object.
            ProgressDialog prefpromptlink = null;

            // A single-pass loop: cancelling breaks out early, and both the cancel path and the
            // success path reach the one Dispose call below.
            for (;;)
            {
                // show prompt
                prefpromptlink = new ProgressDialog(this.mainWindow);
                // Any result other than OK, such as the user cancelling, skips adding files.
                if (NavigationToolBar.ShowModalForm(prefpromptlink, this.mainWindow, 174, 140) != DialogResult.OK)
                   break;

                // add new file(s)
                this.mainWindow.AddNewFiles(prefpromptlink.GetFiles());
                // Leaves the loop after one pass.
                break;
            }

            // Releases the dialog whichever way the loop ended.
            prefpromptlink.Dispose();
        }

        /// <summary>
        /// Shows the URL list dialog and passes every URL entered there on for processing.
        /// </summary>
        public void ShowSummary()
        {
            UrlListDialog w_alff;
            string[] lsURLs;
            ArrayList liFiles;
            int i;

            // Same single-pass pattern as RunDownloads, so cancel and success both reach the Close
            // and Dispose below.
            for (;;)
            {
                w_alff = new UrlListDialog(this.mainWindow);
                if (NavigationToolBar.ShowModalForm(w_alff, this.mainWindow, 235, 201) != DialogResult.OK)
                    break;

                lsURLs = w_alff.GetUrls();
                liFiles = new ArrayList();

                // Wraps each entered URL as a link item with a null second argument. For example,
                // three URLs yield a three-item list handed over in one AddLinks call.
                for (i = 0; i < lsURLs.Length; i++)
                    liFiles.Add(new ButtonPainter.LinkItem(lsURLs[i], null));

                // Passes the whole batch in Default mode with the main window as owner; the three
                // null arguments are passed as they stand.
                ButtonPainter.AddLinks(ButtonPainter.LinkMode.Default, null, null, null, liFiles, this.mainWindow);

                break;
            }

            // Runs on both paths, because the dialog is created before the OK check.
            w_alff.Close();
            w_alff.Dispose();
        }

        /// <summary>
        /// Shows a save file dialog, allowing the user to specify a text file that the list of
        /// current download URLs is saved to.
        /// </summary>
        public void SaveUrlsToFile()
        {
            SaveFileDialog w_sfdialog;
            StreamWriter w_sw;
            ForwardSearch[] w_allfiles;
            DialogResult w_dr;
            IEnumerator w_iter;
            ForwardSearch w_fdata;
            IDisposable w_disp;
            int i;

            // Single-pass loop; cancelling the save dialog breaks out before any file is opened.
            for (;;)
            {
                w_sfdialog = new SaveFileDialog();
                w_sfdialog.AddExtension = true;
                w_sfdialog.CreatePrompt = false;
                w_sfdialog.DefaultExt = ResourceCatalog.GetString(787711459, 5);
                w_sfdialog.Filter = ResourceHelpers.ResourceStrings.GetString(109600065, 6);
                w_sfdialog.FilterIndex = 0;
                w_sfdialog.FileName = ArrayJoiner.GetString(601235586, 6) + w_sfdialog.DefaultExt;
                w_sfdialog.Title = ResourceHelpers.ResourceStrings.GetString(109600017, 5);
                
                w_dr = w_sfdialog.ShowDialog(this.mainWindow);
                if (w_dr != DialogResult.OK)
                    break;

                // Append is false, so an existing file at the chosen path is overwritten, not
                // extended.
                w_sw = new StreamWriter(w_sfdialog.FileName, false);
                w_allfiles = this.mainWindow.GetSelectedDownloads();
                // A null selection means everything is written; a non-null array, even an empty
                // one, writes only the selected downloads.
                if (w_allfiles == null)
                {
                    // Walks the full download list by hand and writes one URL per line.
                    w_iter = this.mainWindow.GetDownloadList().GetDownloads().GetEnumerator();
                    try
                    {
                        while (w_iter.MoveNext())
                        {
                            w_fdata = (ForwardSearch)w_iter.Current;
                            w_sw.WriteLine(w_fdata.Url);
                        }
                    }
                    finally
                    {
                        // Disposes the enumerator if it supports it, the same cleanup a foreach
                        // loop performs, and does so even when a write throws.
                        w_disp = w_iter as IDisposable;
                        if (w_disp != null)
                            w_disp.Dispose();
                    }
                }
                else
                {
                    // Writes only the selected entries, in array order, one URL per line.
                    for (i = 0; i < w_allfiles.Length; i++)
                    {
                        w_fdata = w_allfiles[i];
                        w_sw.WriteLine(w_fdata.Url);
                    }
                }

                w_sw.Close();
                break;
            }
        }

        /// <summary>
        /// Gets the URLs from the text file, and adds respective entries into the download list.
        /// </summary>
        public void LoadUrlsFromFile()
        {
            OpenFileDialog w_dlg;
            DialogResult w_dr;
            DownloadList w_list;
            StreamReader w_sr;
            string w_url;
            ForwardSearch w_fdata;
            bool w_parseLinks, w_dwForce, w_silent;

            for (;;)
            {
                w_dlg = new OpenFileDialog();

                w_dlg.AddExtension = true;
                w_dlg.CheckFileExists = true;
                w_dlg.RestoreDirectory = true;
                w_dlg.DefaultExt = ResourceCatalog.GetString(787711456, 6);
                w_dlg.Filter = ResourceHelpers.ResourceStrings.GetString(109600071, 0);
                w_dlg.FilterIndex = 0;
                w_dlg.Title = MenuStateController.DecodeString(1939328372, 7);

                w_dr = w_dlg.ShowDialog(this.mainWindow);
                if (w_dr != DialogResult.OK)
                    break;

                // Fetches the target list once, before reading, so every accepted line goes into
                // the same list.
                w_list = this.mainWindow.GetDownloadList();
                w_sr = new StreamReader(w_dlg.FileName);

                // Reads until end of file; each line is treated as one candidate URL.
                while ((w_url = w_sr.ReadLine()) != null)
                {
                    // error check
                    try
                    {
                        // Builds a Uri only to validate the line. A relative or malformed string
                        // throws and is handled below.
                        new Uri(w_url);
                    }
                    catch (Exception)
                    {
                        // Asks whether to keep reading after an invalid line. No stops the while
                        // loop, but the code still reaches the reader Close and the view refresh
                        // after it.
                        if (MessageBox.Show(this.mainWindow, w_url + ArrayJoiner.GetString(601235615, 0),
                            MenuStateController.DecodeString(1939325722, 1), MessageBoxButtons.YesNo,
                            MessageBoxIcon.Exclamation) == DialogResult.No)
                        {
                            // Leaves only the reading loop, not the outer one.
                            break;
                        }

                        // Yes skips just this line and moves on to the next.
                        continue;
                    }

                    // Defaults for ConfirmAdd: parse links and add, not silent. ConfirmAdd
                    // receives these and the new entry by ref and may change any of them.
                    w_parseLinks = w_dwForce = true;
                    w_silent = false;

                    // A fresh entry for each line, carrying only the URL until ConfirmAdd fills in
                    // the rest.
                    w_fdata = new ForwardSearch();
                    w_fdata.Url = w_url;

                    // func add
                    if (!ListExtensions.ConfirmAdd(this.mainWindow, this.mainWindow, ref w_fdata, ref w_parseLinks,
                        ref w_dwForce, ref w_silent))
                    {
                        continue;
                    }

                    // A false return or a cleared add flag both drop the line without adding it.
                    if (!w_dwForce)
                        continue;

                    // The parse flag left by ConfirmAdd picks the add mode; the entry is updated
                    // only after it is in the list.
                    w_list.Add(w_parseLinks ? ForwardSearch.AddMode.ParseLinks : ForwardSearch.AddMode.Direct, w_fdata);
                    w_fdata.Update();
                }

                // Closes the file, clears the list view selection with None and -1, then redraws,
                // so the new entries show with nothing selected.
                w_sr.Close();
                this.mainWindow.GetListView().Select(DownloadListView.SelectionMode.None, (short)-1);
                this.mainWindow.RefreshView();
                break;
            }
        }

        /// <summary>
        /// Exits the program once it is okay to do so.
        /// </summary>
        public void ExitApplication()
        {
            // Exit is reached only after PrepareExit has saved everything and returned true.
            if (this.PrepareExit())
                MenuHelper.Exit(795, 875);
        }
        
        /// <summary>
        /// Checks whether it is okay to exit the program and, if so, saves the layout and settings.
        /// </summary>
        /// <returns>True if the program may exit; false otherwise.</returns>
        public bool PrepareExit()
        {
            // stop if at least one download is still running
            if (!mainWindow.downloadManager.CanExit()) 
            {
                MessageBox.Show(this.mainWindow, ArrayJoiner.GetString(601237334, 6), MenuStateController.DecodeString(1939325721, 2), MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                return false;
            }

            // Reached only when no download blocks exit. The order is layout, then stored data,
            // then the startup entry, then hiding the tray icon and shutting down.
            this.SaveLayout();
            this.SaveUrlSettings();
            this.RefreshStatus();
            ComponentHelper.SetVisible(this.mainWindow.trayIcon, false, 617, 524);
            MainWindow.Shutdown();
            return true;
        }

        #region Settings and layout saving
        /// <summary>
        /// Applies the startup setting.
        /// </summary>
        internal void RefreshStatus()
        {
            bool w_setting = this.mainWindow.GetSettings().startup.enabled;
            // Writes the startup entry from the current setting. When enabled, the value is the
            // executable path plus a fixed suffix; when disabled, another fixed string is used,
            // and the flag itself goes along too.
            StartupEntry.Apply(ResourceLookup.GetString(1094073811, 1), w_setting ? MainWindow.GetExecutablePath() + StringResources.GetString(278553525, 2)
                : ControlLayout.GetString(908630371, 1), w_setting);
        }

        /// <summary>
        /// Stores the window layout in the user preferences.
        /// </summary>
        internal void SaveLayout()
        {
            UserPrefs w_up;

            w_up = this.mainWindow.GetUserPrefs();

            // Skipped while minimized, so the stored location and size keep their last
            // non-minimized values.
            if (this.mainWindow.WindowState != FormWindowState.Minimized)
            {
                w_up.WindowLocation = ViewMenuHandler.GetControlLocation(this.mainWindow, 659, 764);
                w_up.WindowSize = ChildForm.GetFormSize(this.mainWindow, 303, 319);
            }

            // The state itself is always saved, minimized included.
            w_up.WindowState = this.mainWindow.WindowState;
            w_up.SplitterDistance = this.mainWindow.GetSplitterDistance();
            w_up.PanelSplitterDistance = this.mainWindow.GetPanelSplitterDistance();
            w_up.ToolBarLayout = this.mainWindow.GetToolBar().GetLayout();
            w_up.ColumnWidths = this.mainWindow.GetColumnWidths();

            // only update pref if status window is created
            if (this.mainWindow.statusWindow != null)
            {
                // Saved only once the status window exists; otherwise the earlier stored values
                // stay.
                w_up.StatusWindowLocation = ViewMenuHandler.GetControlLocation(this.mainWindow.statusWindow, 205, 162);
                w_up.StatusWindowVisible = this.mainWindow.statusWindow.Visible;
            }

            w_up.SortColumn = this.mainWindow.GetListView().GetSortColumn();
            w_up.SortOrder = this.mainWindow.GetListView().GetSortOrder();
        }
        #endregion

        #region Current downloads saving code
        public void SaveUrlSettings()
        {
            ArrayList w_library1;
            StringBuilder w_sb;
            ForwardSearch w_fdata;

            // Saves preferences first, so SaveLayout must run before this for the layout to be
            // persisted.
            this.mainWindow.GetUserPrefs().Save();
            this.mainWindow.GetHistory().Save();
            this.mainWindow.GetSettings().Save();

            w_library1 = this.mainWindow.GetDownloadList().GetDownloads();
            w_sb = new StringBuilder();

            if (w_library1 != null)
            {
                // Refreshes each entry with Update before testing IsPending, so the filter sees
                // current state. Only pending entries have their Id recorded.
                foreach (object w_w_fdata in w_library1)
                {
                    w_fdata = (ForwardSearch)w_w_fdata;
                    w_fdata.Update();
                    // Non-pending downloads are left out of this first stored value.
                    if (!w_fdata.IsPending)
                        continue;
                    
                    WindowsChecks.ShellNative.AppendText(w_sb, w_fdata.Id, 766, 666);
                    w_sb.Append(' ');
                }

                // An empty char array makes TrimEnd strip trailing whitespace, removing the space
                // left after the last Id.
                MainWindow.settingsKey.SetValue(AsyncWebOperation.LookupString(294262289, 3), w_sb.ToString().TrimEnd(new char[0]));
                
                // A fresh builder keeps the pending Ids out of the second value. When the list is
                // null, the builder created above is still empty.
                w_sb = new StringBuilder();
            }

            // Records the Id of every entry in the list's entries collection, with no pending
            // filter.
            foreach (object w_w_fdata in mainWindow.GetDownloadList().entries)
            {
                w_fdata = (ForwardSearch)w_w_fdata;
                WindowsChecks.ShellNative.AppendText(w_sb, w_fdata.Id, 707, 679);
                w_sb.Append(' ');
            }

            // Stored under a second name, trimmed the same way.
            MainWindow.settingsKey.SetValue(ArrayJoiner.GetString(601238549, 8), w_sb.ToString().TrimEnd(new char[0]));
        }
        #endregion

        #region Mouse handler registration
        /// <summary>
        /// Adds a mouse-down event handler to a control.
        /// </summary>
        /// <param name="a_ctl">The control to add event handler to.</param>
        /// <param name="a_evt">Handler to add.</param>
        /// <param name="a_tokenA">Unused.</param>
        /// <param name="a_tokenB">Unused.</param>
        internal static void AddMouseDownHandler(Control a_ctl, MouseEventHandler a_evt, int a_tokenA, int a_tokenB)
        {
            // Subscribes the handler; adding the same delegate twice means it runs twice per
            // mouse-down.
            a_ctl.MouseDown += a_evt;
        }
        #endregion

        #region HTTP request accepted file type
        /// <summary>
        /// Sets an HttpWebRequest's accepted download content type.
        /// </summary>
        /// <param name="a_req">Request to set content type for.</param>
        /// <param name="a_type">Content type to accept for this request.</param>
        /// <param name="a_tokenA">Unused.</param>
        /// <param name="a_tokenB">Unused.</param>
        internal static void SetHttpAccept(HttpWebRequest a_req, string a_type, int a_tokenA, int a_tokenB)
        {
            // Replaces any Accept header value the request already had.
            a_req.Accept = a_type;
        }
        #endregion
    }
}
