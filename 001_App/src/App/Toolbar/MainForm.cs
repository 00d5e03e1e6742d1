/*
 * Runs the tray menu commands of an ApplicationHost window: adding one entry through a settings
 * dialog, passing URLs picked in an item picker to Exporter as a URL list, writing entry URLs to a
 * text file, and reading a text file of URLs into the entry list. Exit goes from Start to
 * Initialize, which only when the transfer manager is idle saves window state, settings and entry
 * keys, updates startup registration, hides the tray icon and cleans up before Application.Exit
 * runs. Every instance method works through the one appHost reference set in the constructor. A
 * group of static helpers return a control, rectangle, form or platform property only when two
 * integer keys XOR to a fixed value.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Management;

namespace App.Toolbar
{
    /// <summary>
    /// Handles the commands of the system tray menu
    /// and saves the program state on exit.
    /// </summary>
    public class MainForm : BaseForm
    {
        public const string ContinueReadingPrompt = "This URL is incorrect.  Would you like to keep reading the remaining data?";
        public const string ExitBlockedMessage = "At least one download is still running; program exit aborted.";

        /// <summary>
        /// Host form that supplies the menu items, entry list, sorter, settings objects and tray
        /// icon; if it is null, every instance method throws.
        /// </summary>
        protected ApplicationHost appHost;
        internal readonly string LocalizedCaption = CaptionText.Get(1506200614, 8);
        internal readonly string LocalizedHint = StringResources.Get(1078310311, 4);

        public MainForm(ApplicationHost pg)
        {
            appHost = pg;
        }

        #region Public Methods

        /// <summary>
        /// dispatches the tray menu commands
        /// </summary>
        public void OnMenuItemClick(object sender, System.EventArgs e)
        {
            // Senders are compared by reference with the host's menu items, and a sender matching
            // none of them does nothing; the import item runs ExportList and the exit item runs
            // Start.
            if (sender == this.appHost.addLinkMenuItem)
            {
                this.ShowSettings();
            }
            else if (sender == appHost.importMenuItem)
            {
                ExportList();
            }
            else if (sender == appHost.exportMenuItem)
            {
                this.SaveFile();
            }
            else if (sender == this.appHost.openListMenuItem)
            {
                OpenFile();
            }
            else if (sender == appHost.exitMenuItem)
            {
                this.Start();
            }
        }

        /// <summary>
        /// Add link dialog
        /// </summary>
        public void ShowSettings()
        {
            using (SettingsDialog _ad = new SettingsDialog(this.appHost))
            {
                // An entry is added only when the dialog returns OK; the using block disposes the
                // dialog on every path.
                if (DialogResult.OK == _ad.ShowDialog(appHost))
                {
                    this.appHost.AddEntry(_ad.GetEntry());
                }
            }
        }

        /// <summary>
        /// import dialog
        /// </summary>
        public void ExportList()
        {
            using (ItemPicker _id = new ItemPicker(this.appHost))
            {
                if (DialogResult.OK == _id.ShowDialog(appHost))
                {
                    // Each picked URL becomes an ExportRecord with a null second argument, and the
                    // whole list goes to Exporter.Run in UrlList format with the host as owner.
                    ArrayList _records = new ArrayList();
                    foreach (string _u in _id.GetUrls())
                    {
                        _records.Add(new Exporter.ExportRecord(_u, null));
                    }
                    Exporter.Run(Exporter.ExportFormat.UrlList, null, null, null, _records, appHost);
                }
                _id.Close();
            }
        }

        /// <summary>
        /// Export the current link list
        /// </summary>
        public void SaveFile()
        {
            using (SaveFileDialog _sd = new SaveFileDialog())
            {
                _sd.RestoreDirectory = true;
                _sd.CheckFileExists = false;
                _sd.Filter = "Text (*.txt)|*.txt|All files (*.*)|*.*";
                _sd.DefaultExt = UiText.Get(1024286, 0);
                _sd.FilterIndex = 0;
                // The suggested file name is a looked-up prefix joined to the default extension.
                _sd.FileName = MessageText.Get(1480327034, 7) + _sd.DefaultExt;
                _sd.Title = "Select list export file ...";

                if (DialogResult.OK == _sd.ShowDialog(appHost))
                {
                    // The false argument overwrites an existing file instead of appending to it.
                    using (StreamWriter _sw = new StreamWriter(_sd.FileName, false))
                    {
                        FileEntry[] _copy = appHost.GetSelectedEntries();
                        // A null selection writes every entry in the list; a non-null array writes
                        // only those entries, so an empty array produces an empty file.
                        if (_copy == null)
                        {
                            foreach (FileEntry t in appHost.GetEntryList().GetItems())
                                _sw.WriteLine(t.Url);
                        }
                        else
                        {
                            foreach (FileEntry c in _copy)
                                _sw.WriteLine(c.Url);
                        }
                        _sw.Close();
                    }
                }
            }
        }

        /// <summary>
        /// open url list
        /// </summary>
        public void OpenFile()
        {
            using (OpenFileDialog _od = new OpenFileDialog())
            {
                _od.RestoreDirectory = true;
                _od.CheckFileExists = true;
                _od.CheckPathExists = true;
                _od.Filter = "Text (*.txt)|*.txt|All files (*.*)|*.*";
                _od.DefaultExt = UiText.Get(1024284, 2);
                _od.FilterIndex = 0;
                _od.Title = "Select list file to open ...";

                if (DialogResult.OK == _od.ShowDialog(appHost))
                {
                    EntryList _list = this.appHost.GetEntryList();
                    using (StreamReader _sr = new StreamReader(_od.FileName))
                    {
                        string line;
                        // Lines are handled one at a time until ReadLine returns null at end of
                        // file.
                        while ((line = _sr.ReadLine()) != null)
                        {
                            String newValue;
                            try
                            {
                                newValue = line;
                                // The Uri is built only as a check: text it cannot parse, such as
                                // an empty line, throws and sends control to the prompt below.
                                new Uri(newValue);
                            }
                            catch (Exception)
                            {
                                // Answering No stops reading, but entries added from earlier lines
                                // stay; Yes skips only this line.
                                if (DialogResult.No == MessageBox.Show(this.appHost, line + Environment.NewLine + "This URL is incorrect.  Would you like to keep reading the remaining data?", "Import failed", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                                    break;
                                continue;
                            }
                            // Confirm may change the entry and all three flags by ref; the second
                            // flag decides whether the entry is added and the first picks its
                            // state.
                            bool _so = true, _em = true, _ms = false;

                            var _ndr = new FileEntry { Url = line };
                            // For example, if Confirm returns true with _so false and _em true,
                            // the entry is added as Paused.
                            if (EntryPrompt.Confirm(this.appHost, this.appHost, ref _ndr, ref _so, ref _em, ref _ms)
                                && _em)
                            {
                                _list.Add(_so ? FileEntry.EntryState.Started : FileEntry.EntryState.Paused,
                                    _ndr);
                                _ndr.Refresh();
                            }
                        }
                        _sr.Close();
                        // Sorting by Name with order -1 and the list refresh run after the loop
                        // ends, whether it reached end of file or was stopped by a No answer.
                        this.appHost.GetSorter().Sort(ListSorter.Column.Name, -1);
                        this.appHost.RefreshList();
                    }
                }
            }
        }
        #endregion Public Methods

        /// <summary>
        /// saves the state and returns true unless downloads are still running
        /// </summary>
        public bool Initialize()
        {
            // State is saved only when the transfer manager is idle; otherwise the user sees a
            // message and false is returned, so Start does not exit.
            if (appHost.transferManager.IsIdle())
            {
                // SaveWindowState sets its fields before SaveListItems calls Save on the window
                // settings, so the saved values are the current ones.
                this.SaveWindowState();
                this.SaveListItems();
                this.RefreshStatus();
                appHost.trayIcon.Visible = false;
                ApplicationHost.Cleanup();
                return true;
            }

            MessageBox.Show(this.appHost, "At least one download is still running; program exit aborted.", "Wait until transfers are complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        /// <summary>
        /// Exit
        /// </summary>
        public void Start()
        {
            if (this.Initialize())
            {
                Application.Exit();
            }
        }
        internal void RefreshStatus()
        {
            // When RunAtStartup is true, the stored value is the executable path plus a looked-up
            // suffix; when false, another looked-up string is passed along with the flag.
            var l = this.appHost.GetOptionsPage().Options.RunAtStartup;
            StartupRegistration.Update(RegistryNames.Get(1568915925, 2), l ? ApplicationHost.GetExecutablePath() + RegistryNames.Get(1568915762, 4) : StringResources.Get(1078309994, 6), l);
        }
        internal void SaveWindowState()
        {
            WindowSettings _state = appHost.GetWindowSettings();

            // Location and size are copied only when the window is not minimized, so the minimized
            // bounds are never stored; WindowState itself is copied in every case.
            if (appHost.WindowState != FormWindowState.Minimized)
            {
                _state.Location = appHost.Location;
                _state.ClientSize = appHost.ClientSize;
            }

            _state.WindowState = appHost.WindowState;
            _state.ClipboardScan = appHost.IsClipboardScanEnabled();
            _state.ListScan = appHost.IsListScanEnabled();
            _state.Shutdown = appHost.IsShutdownEnabled();
            _state.VisualStyle = appHost.GetStyleMenu().GetSelectedStyle();

            // With no details panel, the panel fields keep whatever values they already held.
            if (appHost.detailsPanel != null)
            {
                _state.PanelLocation = appHost.detailsPanel.Location;
                _state.PanelVisible = appHost.detailsPanel.Visible;
            }

            _state.SortColumn = appHost.GetSorter().GetSortColumn();
            _state.SortOrder = appHost.GetSorter().GetSortOrder();

        }

        public void SaveListItems()
        {
            appHost.GetWindowSettings().Save();
            appHost.GetColumnSettings().Save();
            appHost.GetOptionsPage().Save();

            // The three settings objects are saved before the entry keys are written to the
            // registry.
            ArrayList _items = appHost.GetEntryList().GetItems();

            StringBuilder _sb = new StringBuilder();

            // A null item list skips writing this registry value, but the pending keys below are
            // still written.
            if (_items != null)
            {
                foreach (FileEntry _a in _items)
                {
                    // Each entry is refreshed before IsPersistent is read, and non-persistent
                    // entries are left out. Keys are joined by single spaces with the trailing
                    // space trimmed, so keys A and B give "A B".
                    _a.Refresh();
                    if (!_a.IsPersistent) continue;
                    _sb.Append(_a.Key);
                    _sb.Append(" ");
                }

                ApplicationHost.SettingsKey.SetValue(RegistryNames.Get(1568915762, 2), _sb.ToString().TrimEnd());
            }

            _sb = new StringBuilder();

            // Pending items are stored in a second registry value in the same space-separated
            // form; with no pending items, an empty string is stored.
            foreach (FileEntry _a in appHost.GetEntryList().PendingItems)
            {
                _sb.Append(_a.Key);
                _sb.Append(" ");
            }
            ApplicationHost.SettingsKey.SetValue(RegistryNames.Get(1568915719, 3), _sb.ToString().TrimEnd());
        }
        internal static bool ReadControlState(Control control, int key1, int key2)
        {

            // The two keys are XORed to pick the property. For example, key1 = 1 and key2 = 104
            // give 105, which returns Visible; 106 returns Enabled, and any other result returns
            // false.
            switch (key2 ^ key1)
            {
                case 105:
                    return control.Visible;
                case 106:
                    return control.Enabled;
                default:
                    return false;
            }
        }
        internal static int GetRectangleHeight(ref Rectangle rectangle, int key1, int key2)
        {

            // Only an XOR of 22 returns the height; any other pair returns 0.
            switch (key2 ^ key1)
            {
                case 22:
                    return rectangle.Height;
                default:
                    return default(int);
            }
        }
        internal static void SetListSorter(ListView listView, IComparer comparer, int key1, int key2)
        {
            // The sorter is set only when the keys XOR to 8; any other pair leaves the ListView
            // unchanged.
            switch (key2 ^ key1)
            {
                case 8:
                    listView.ListViewItemSorter = comparer;
                    break;
            }
        }
        internal static Brush GetBlueBrush(int key1, int key2)
        {
            // An XOR of 94 returns the shared blue brush; any other pair returns null.
            switch (key2 ^ key1)
            {
                case 94:
                    return Brushes.Blue;
                default:
                    return default(Brush);
            }
        }
        internal static FileStream CreateFileStream(string path, int key1, int key2)
        {

            // Only an XOR of 25 calls File.Create, which creates or truncates the file; any other
            // pair returns null without touching the file.
            switch (key2 ^ key1)
            {
                case 25:
                    return File.Create(path);
                default:
                    return default(FileStream);
            }
        }
        internal static PlatformID GetPlatform(OperatingSystem system, int key1, int key2)
        {

            // Only an XOR of 92 reads Platform; any other pair returns the enum's zero value,
            // Win32S.
            switch (key2 ^ key1)
            {
                case 92:
                    return system.Platform;
                default:
                    return default(PlatformID);
            }
        }
        internal static double GetFormOpacity(Form form, int key1, int key2)
        {

            // Only an XOR of 63 returns the form's opacity; any other pair returns 0.0.
            switch (key2 ^ key1)
            {
                case 63:
                    return form.Opacity;
                default:
                    return default(double);
            }
        }
    }
}
