/*
 * Menu commands for the host form: editing settings, queueing typed URLs, saving and loading URL
 * lists as text files, and an exit path that persists state before closing. Every command works
 * through the ApplicationForm passed to the constructor, which owns the menu items, download list,
 * views and options. On exit, TryInitialize checks that downloads can stop, then runs
 * SaveWindowState, SaveDownloadList and UpdateStatusLabel in that order before shutting down. The
 * static helpers at the end act only when their two int arguments XOR to one fixed value.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace App.Styling
{
    public class MainForm : FormBase
    {
        public const string IncorrectUrlMessage = "This URL is incorrect.  Would you like to keep reading the remaining data?";
        public const string DownloadRunningMessage = "At least one download is still running; program exit aborted.";

        /// <summary>
        /// Shared by every method here; the constructor does not check it for null, so a null host
        /// fails on first use.
        /// </summary>
        protected ApplicationForm Host;
        internal readonly string ResourceTextOne = LabelNames.GetText(1326883512, 4);
        internal readonly string ResourceTextTwo = ResourceLookupB.GetText(986877647, 5);

        public MainForm(ApplicationForm host)
        {
            this.Host = host;
        }

        /// <summary>
        /// The sender is matched by reference against the host's menu items. A sender that matches
        /// none of them is ignored, and the exit item goes through Initialize, which may end the
        /// process.
        /// </summary>
        public void HandleMenuClick(object sender, System.EventArgs e)
        {
            if (sender == this.Host.SettingsMenuItem)
            {
                this.ShowSettingsDialog();
            }
            else if (sender == this.Host.AddUrlsMenuItem)
            {
                this.QueueUrls();
            }
            else if (sender == this.Host.SaveListMenuItem)
            {
                this.SaveUrlList();
            }
            else if (sender == this.Host.LoadListMenuItem)
            {
                this.LoadUrlList();
            }
            else if (sender == this.Host.ExitMenuItem)
            {
                this.Initialize();
            }
        }

        public void ShowSettingsDialog()
        {
            using (SettingsDialog dialog = new SettingsDialog(this.Host))
            {
                // Settings are applied only on OK; Cancel leaves the host unchanged.
                if (dialog.ShowDialog(this.Host) == DialogResult.OK)
                {
                    this.Host.ApplySettings(dialog.GetSettings());
                }
            }
        }

        public void QueueUrls()
        {
            using (UrlInputDialog dialog = new UrlInputDialog(this.Host))
            {
                if (dialog.ShowDialog(this.Host) == DialogResult.OK)
                {
                    string[] urls = dialog.GetUrls();
                    ArrayList outputList = new ArrayList();
                    for (int i = 0; i < urls.Length; i++)
                    {
                        // Each URL is wrapped with a null second argument, and the whole batch is
                        // handed to DownloadManager.Start in one call rather than one per URL.
                        outputList.Add(new DownloadManager.UrlItem(urls[i], null));
                    }
                    DownloadManager.Start(DownloadManager.ExportFormat.Default, null, null, null, outputList, this.Host);
                }
                dialog.Close();
            }
        }

        public void SaveUrlList()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.AddExtension = true;
                dialog.CreatePrompt = false;
                dialog.DefaultExt = ConfigNames.GetText(176507358, 1);
                dialog.Filter = MessagePrefix.GetText(1262030922, 4);
                dialog.FilterIndex = 0;
                // This prepends a second filter string to the one set two lines above, so both
                // appear in the combined filter.
                dialog.Filter = MessageCaption.GetText(369736262, 5) + dialog.Filter;
                dialog.Title = MessagePrefix.GetText(1262030944, 1);
                DialogResult result = dialog.ShowDialog(this.Host);
                if (result == DialogResult.OK)
                {
                    // Passing false to the StreamWriter overwrites any existing file rather than
                    // appending.
                    using (StreamWriter writer = new StreamWriter(dialog.FileName, false))
                    {
                        UrlEntry[] selectedEntries = this.Host.GetSelectedEntries();
                        // A null selection means the whole download list is written. Otherwise
                        // only the selected entries are written, one URL per line.
                        if (selectedEntries == null)
                        {
                            ArrayList entries = this.Host.GetDownloadList().GetAllEntries();
                            foreach (UrlEntry entry in entries)
                            {
                                writer.WriteLine(entry.Url);
                            }
                        }
                        else
                        {
                            foreach (UrlEntry entry in selectedEntries)
                            {
                                writer.WriteLine(entry.Url);
                            }
                        }
                        writer.Close();
                    }
                }
            }
        }

        public void LoadUrlList()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.AddExtension = true;
                dialog.CheckPathExists = true;
                dialog.CheckFileExists = true;
                dialog.DefaultExt = ConfigNames.GetText(176507358, 1);
                dialog.Filter = MessagePrefix.GetText(1262030925, 3);
                dialog.FilterIndex = 0;
                dialog.Title = ResourceLookupB.GetText(986877264, 6);
                DialogResult result = dialog.ShowDialog(this.Host);
                if (result == DialogResult.OK)
                {
                    DownloadList downloadList = this.Host.GetDownloadList();
                    using (StreamReader reader = new StreamReader(dialog.FileName))
                    {
                        string line = null;
                        // Each line is handled on its own, so a failure or skip on one line does
                        // not stop the lines after it unless the user chooses to stop.
                        while ((line = reader.ReadLine()) != null)
                        {
                            try
                            {
                                // The Uri is built only as a check; an exception from the
                                // constructor marks the line as invalid.
                                new Uri(line);
                            }
                            catch (Exception)
                            {
                                // Answering No stops reading the file, and entries already added
                                // stay in the list. Answering Yes skips only this line.
                                if (MessageBox.Show(this.Host, line + MessageCaption.GetText(369736266, 2), ResourceLookupB.GetText(986877811, 6), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                {
                                    break;
                                }
                                continue;
                            }
                            bool startImmediately = true;
                            bool addToQueue = true;
                            bool applyToAll = false;
                            UrlEntry entry = new UrlEntry();
                            entry.Url = line;
                            // The prompt may change the entry and the flags through ref. A false
                            // return, or addToQueue cleared, skips the line without adding it.
                            if (!ReportFormatter.PromptForEntry(this.Host, this.Host, ref entry, ref startImmediately, ref addToQueue, ref applyToAll))
                            {
                                continue;
                            }
                            if (!addToQueue)
                            {
                                continue;
                            }
                            // startImmediately picks between immediate and queued add modes, and
                            // Refresh runs only after the entry has been added.
                            downloadList.Add(startImmediately ? UrlEntry.AddMode.Immediate : UrlEntry.AddMode.Queued, entry);
                            entry.Refresh();
                        }
                        reader.Close();
                        // The view is re-sorted and refreshed once after the whole file is read,
                        // not after each line.
                        this.Host.GetDownloadView().Sort(Common.SortingType.None, (short)-1);
                    }
                    this.Host.RefreshView();
                }
            }
        }

        /// <summary>
        /// Returns false and shows a message when downloads cannot be shut down, and in that case
        /// nothing is saved. Otherwise it saves state, hides the tray icon and shuts down before
        /// returning true. SaveWindowState must run before SaveDownloadList, which calls Save on
        /// the window state.
        /// </summary>
        public bool TryInitialize()
        {
            if (this.Host.Downloads.CanShutDown())
            {
                this.SaveWindowState();
                this.SaveDownloadList();
                this.UpdateStatusLabel();
                Tools.SetVisible(this.Host.TrayIcon, false, 537, 513);
                ApplicationForm.Shutdown();
                return true;
            }
            MessageBox.Show(this.Host, MessageCaption.GetText(369736441, 6), ResourceLookupB.GetText(986877821, 8), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        /// <summary>
        /// The exit step runs only if TryInitialize succeeded, so a refused shutdown leaves the
        /// program running.
        /// </summary>
        public void Initialize()
        {
            if (this.TryInitialize())
            {
                Tools.ExitApplication(531, 568);
            }
        }

        internal void UpdateStatusLabel()
        {
            bool enabled = this.Host.GetOptions().Startup.Enabled;
            // When startup is enabled, the value passed is the executable path with a decoded
            // suffix appended. When it is disabled, a fixed text is passed instead, and the flag
            // tells NotifyUtils which case applies.
            NotifyUtils.Update(MessagePrefix.GetLabel(535178561, 6), enabled ? ApplicationForm.GetExecutablePath() + SoundPlayer.DecodeString(1705263082, 8) : ConfigNames.GetText(176508023, 0), enabled);
        }

        internal void SaveWindowState()
        {
            WindowState state = this.Host.GetWindowState();
            // The stored location and size are updated only while the window is not minimized, so
            // a minimized window keeps the bounds saved from its last normal or maximized state.
            if (this.Host.WindowState != FormWindowState.Minimized)
            {
                state.Location = this.Host.Location;
                state.Size = this.Host.Size;
            }
            state.State = this.Host.WindowState;
            state.SplitterDistance = this.Host.GetSplitterDistance();
            state.DetailsHeight = this.Host.GetDetailsHeight();
            state.ToolbarLayout = this.Host.GetToolbar().GetLayout();
            state.SelectedCategory = this.Host.GetSelectedCategory();
            // Floating-window fields are left unchanged when there is no floating window.
            if (this.Host.FloatingWindow != null)
            {
                state.FloatingLocation = this.Host.FloatingWindow.Location;
                state.FloatingVisible = this.Host.FloatingWindow.Visible;
            }
            state.SortType = this.Host.GetDownloadView().GetSortType();
            state.SortColumn = this.Host.GetDownloadView().GetSortColumn();
        }

        public void SaveDownloadList()
        {
            this.Host.GetWindowState().Save();
            this.Host.GetColumnSettings().Save();
            this.Host.GetOptions().Save();
            StringBuilder builder = new StringBuilder();
            ArrayList entries = this.Host.GetDownloadList().GetAllEntries();
            // When GetAllEntries returns null, the active-entry value is not written at all. The
            // queued value below is still written.
            if (entries != null)
            {
                builder = new StringBuilder();
                foreach (UrlEntry entry in entries)
                {
                    // Refresh is called before IsActive is read, so the check uses current state.
                    entry.Refresh();
                    if (entry.IsActive)
                    {
                        builder.Append(entry.Location);
                        builder.Append(' ');
                    }
                }
                // TrimEnd with an empty array trims whitespace, so it removes the separator after
                // the last location. For example, locations a and b build "a b " and are stored as
                // "a b". An empty list stores an empty string.
                ApplicationForm.SettingsKey.SetValue(SoundPlayer.DecodeString(1705263087, 3), builder.ToString().TrimEnd(new char[0]));
            }
            builder = new StringBuilder();
            foreach (UrlEntry entry in this.Host.GetDownloadList().QueuedEntries)
            {
                builder.Append(entry.Location);
                builder.Append(' ');
            }
            // Queued entries are saved under a separate value in the same space-separated form,
            // without a Refresh call.
            ApplicationForm.SettingsKey.SetValue(SoundPlayer.DecodeString(1705263095, 7), builder.ToString().TrimEnd(new char[0]));
        }

        internal static void FileDialogHelper(Control control, int key, int check)
        {
            // For example, key 0x10 and check 0x05 give 0x15, which brings the control to the
            // front. 0x16 hides it, and any other result does nothing.
            switch (check ^ key)
            {
                case 0x15:
                    control.BringToFront();
                    return;

                case 0x16:
                    control.Hide();
                    return;
            }
        }

        internal static void BeginComboUpdate(ComboBox comboBox, int key, int check)
        {
            // BeginUpdate is called only when the XOR is 3. Nothing here calls EndUpdate, so the
            // caller must do it.
            if ((check ^ key) == 3)
            {
                comboBox.BeginUpdate();
            }
        }

        internal static long GetStreamLength(Stream stream, int key, int check)
        {
            // Returns the stream's Length only when the XOR is 0x25, and 0 otherwise, so a 0
            // result does not show that the stream is empty.
            switch (check ^ key)
            {
                case 0x25:
                    return stream.Length;
            }
            return 0L;
        }

        internal static Encoding GetEncodingByCodePage(int codePage, int key, int check)
        {
            // Returns null unless the XOR is 0x7d, so callers must handle null as well as any
            // error GetEncoding raises for an unknown code page.
            switch (check ^ key)
            {
                case 0x7d:
                    return Encoding.GetEncoding(codePage);
            }
            return null;
        }

        internal static void SetListAlignment(ListView listView, ListViewAlignment alignment, int key, int check)
        {
            // The alignment is set only when the XOR is 0x17; any other value leaves the list view
            // as it is.
            switch (check ^ key)
            {
                case 0x17:
                    listView.Alignment = alignment;
                    return;
            }
        }

        internal static void SetControlTag(Control control, object tag, int key, int check)
        {
            // The tag is replaced only when the XOR is 0x12.
            if ((check ^ key) == 0x12)
            {
                control.Tag = tag;
            }
        }
    }
}
