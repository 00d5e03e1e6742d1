/*
 * Routes the main window's toolbar clicks to dialog-driven actions: editing options, queuing URLs
 * for download, writing URLs to a text file, importing URLs from one, and exiting. Every action
 * reads or changes state through the Host form given to the constructor, such as its download
 * queue, list view, layout and configuration. Exit goes through ConfirmExit, which acts only when
 * the transfer manager reports idle. It then fills the object Host.GetLayout returns with the
 * current window state, saves that object together with options, configuration and the queue
 * lists, and updates the status before shutting down. A few static helpers wrap reflection lookup,
 * parsing and list view setters.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace App.Ui
{
    public class MainForm2 : FormBase
    {
        public const string UrlErrorPrompt = "This URL is incorrect.  Would you like to keep reading the remaining data?";
        public const string ExitBlockedMessage = "At least one download is still running; program exit aborted.";
        /// <summary>
        /// Main form whose buttons, queue and settings every action below uses; it is set once by
        /// the constructor and is not checked for null here.
        /// </summary>
        protected MainForm Host;
        internal readonly string CaptionText = ResourceLookup.GetString(819232525, 2);
        internal readonly string FooterText = LiteralPool.Get(2007120598, 2);

        public MainForm2(MainForm     host)
        {
             Host = host;
        }

        public void OnToolbarClick(object sender, EventArgs e) // dispatches the toolbar buttons to their actions
        {
            // Compares the sender by reference against each Host button, so a sender that matches
            // none of them is ignored.
            if (sender == Host.optionsButton)
            {
                ShowOptions();
            }
            else if (sender == Host.downloadButton)
            {
                RunDownloads();
            }
            else if (sender == Host.saveButton)
            {
                SaveResults();
            }
            else if (sender == Host.loadButton)
            {
                LoadUrlList();
            }
            else if (sender == Host.exitButton)
            {
                TryExit();
            }
        }

        public void ShowOptions() // shows the options dialog and applies the chosen settings
        {
            OptionsDialog dialog = new OptionsDialog(Host);

            // Settings are applied only on OK; any other result leaves Host unchanged, and the
            // dialog is disposed in either case.
            if (DialogResult.OK == RectangleCalc.ShowDialog(dialog, Host, 134, 220))
            {
                Host.ApplyOptions(dialog.GetSettings());
            }

            dialog.Dispose();
        }

        // asks for URLs and starts downloading them
        public void RunDownloads()
        {
            UrlInputDialog dialog = new UrlInputDialog(Host);

            if (DialogResult.OK == RectangleCalc.ShowDialog(dialog, Host, 646, 732))
            {
                string[] urls = dialog.GetUrls();
                ArrayList requests = new ArrayList();

                // Each URL becomes a request with a null second argument, and the whole list goes
                // to StartDownloads in one call, which is made even when the array is empty.
                for (int i = 0; i < urls.Length; i++)
                    TrayMenuHandler.AddItem(requests, new ResourceLookup.Request(urls[i], null), 396, 458);

                ResourceLookup.StartDownloads(ResourceLookup.Mode.Default, null, null, null, requests, Host);
            }

            // Close and Dispose run whether or not the user confirmed the dialog.
            dialog.Close();
            dialog.Dispose();
        }

        // launches a dialog box allowing the user to save the URLs of the successful downloads (or of the whole list when there are none) to a text file
        public void SaveResults()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            DialogSwitch.Set(dialog, true, 356, 324);
            ResourceStrings.DialogFlags.Set(dialog, false, 906, 924);
            DialogAccess.SetTitle(dialog, Layout.GetString(1171164982, 4), 387, 464);
            TextProxy.SetFilter(dialog, Resources.Get(742034609, 6), 61, 16);
            IndexProxy.SetFilterIndex(dialog, 0, 766, 694);
            Layout.SetPath(dialog, StringHelper.Concat(MessageText.Get(396600570, 3), ResourceStrings.GetDialogText(dialog, 487, 507), 844, 893), 110, 81);
            Layout.SetPath(dialog, Resources.Get(742034765, 5), 732, 668);
            DialogResult result = FileDialogRunner.ShowDialog(dialog, Host, 1001, 969);

            if (DialogResult.OK == result)
            {
                // create sw
                StreamWriter writer = new StreamWriter(DialogAccess.GetFileName(dialog, 282, 315), false);
                // The writer above opens with append set to false, so an existing file is
                // overwritten. Only a null result from GetSucceeded switches to writing the whole
                // queue; an empty array passes the null check and writes nothing.
                UrlItem[] succeeded = Host.GetSucceeded();

                if (succeeded == null) // there are no success targets
                {
                    // Falls back to every queued item's Url, one per line.
                    foreach (UrlItem item in Host.GetQueue().GetItems())
                    {
                        WriterProxy.WriteLine(writer, item.Url, 764, 722);
                    }
                }
                else // there actually are successful targets
                {
                    for (int i = 0; i < succeeded.Length; i++)
                    {
                        writer.WriteLine(succeeded[i].Url);
                    }
                }

                // flush and close
                writer.Close();
            }
        }

        public void LoadUrlList() // launches a dialog box allowing the user to select a file to import URLs from
        {
            OpenFileDialog dialog = new OpenFileDialog();
            DialogSwitch.Set(dialog, true, 322, 354);
            VisibilityHelper.SetOption(dialog, true, 676, 720);
            DialogSwitch.Set(dialog, true, 818, 787);
            DialogAccess.SetTitle(dialog, Layout.GetString(1171164976, 2), 470, 389);
            TextProxy.SetFilter(dialog, Resources.Get(742034623, 8), 351, 370);
            IndexProxy.SetFilterIndex(dialog, 0, 249, 177);
            Layout.SetPath(dialog, LiteralPool.Get(2007120712, 8), 793, 857);
            DialogResult result = FileDialogRunner.ShowDialog(dialog, Host, 536, 568);

            if (DialogResult.OK == result)
            {
                DownloadQueue queue = Host.GetQueue();
                StreamReader reader = new StreamReader(DialogAccess.GetFileName(dialog, 702, 671));

                // one URL per line; invalid lines are skipped unless the user stops reading
                for (string line = null; (line = reader.ReadLine()) != null; )
                {
                    try
                    {
                        // The Uri is built only to validate the line: malformed or relative text
                        // throws UriFormatException, and an empty line throws too, so it also
                        // prompts the user.
                        new Uri(line);
                    }
                    catch (Exception)
                    {
                        // Answering No stops reading the file, but the reader is still closed and
                        // the view refreshed below; Yes skips only this line.
                        if (DialogResult.No == MessageBoxProxy.Show(Host, StringHelper.Concat(line, MessageText.Get(396600545, 5), 966, 1015), MessageText.Get(396600656, 5), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, 963, 902))
                            break;

                        continue;
                    }

                    // Defaults passed by reference to Prepare, which may change them and the item:
                    // isActive picks Active or Inactive status, and accepted decides whether the
                    // item is queued at all.
                    bool isActive = true;
                    bool accepted = true;
                    bool flag = false;

                    UrlItem item = new UrlItem();
                    item.Url = line;

                    // The item is queued only when Prepare returns true and accepted is still
                    // true; Update runs after Add.
                    if (ImportHelper.Prepare(Host, Host, ref item, ref isActive, ref accepted, ref flag))
                    {
                        if (accepted)
                        {
                            queue.Add(isActive ? UrlItem.Status.Active : UrlItem.Status.Inactive, item);
                            item.Update();
                        }
                    }
                }

                reader.Close();
                // The list view refresh and UpdateView run once after the whole file, not once per
                // line.
                Host.GetListView().Refresh(ReflectionSetter.Target.Default, -1);
                Host.UpdateView();
            }
        }

        // exits only when no download is running; stores the UI state and the lists first
        public bool ConfirmExit()
        {
            // While any transfer runs, nothing is saved and the method returns false after the
            // notice, so TryExit does not exit.
            if (Host.transfers.IsIdle())
            {
                // CaptureLayout must come before WriteLog so that the layout saved there holds the
                // current window values.
                CaptureLayout();
                WriteLog();
                RefreshStatus();

                EventBinder.SetEnabled(Host.trayIcon, false, 621, 534);
                MainForm.Shutdown();
                return true;
            }

            MessageBoxProxy.Show(Host, MessageText.Get(396600662, 5), MessageText.Get(396600658, 7), MessageBoxButtons.OK, MessageBoxIcon.Information, 872, 813);

            return false;
        }

        public void TryExit()
        {
            // Exit is reached only when ConfirmExit returned true, after state has been saved.
            if (ConfirmExit())
                ApplicationProxy.Exit(978, 930);
        }

        internal void RefreshStatus()
        {
            bool autosaveState = Host.GetConfig().General.AutoSave;
            // With autosave on, the status text is the data path joined with a stored suffix; with
            // it off, it is a fixed resource string. The flag itself is passed on as well.
            StatusWriter.Set(Lookup.Lookup.Get(1804449018, 4), autosaveState ? StringHelper.Concat(MainForm.GetDataPath(), SystemReport.DecryptString(1321210887, 0), 65, 112) : Layout.GetString(1171164845, 4), autosaveState);
        }

        internal void CaptureLayout()
        {
            ByteParser layout = Host.GetLayout();

            // Width and height are taken only when the window is not minimized, so a minimized
            // window keeps the last normal size in the layout; the window state itself is always
            // stored.
            if (MouseHelper.GetWindowState(Host, 792, 887) != FormWindowState.Minimized)
            {
                layout.Width = EventBinder.GetWidth(Host, 472, 416);
                layout.Height = BoundsProxy.GetHeight(Host, 37, 55);
            }

            layout.WindowState = MouseHelper.GetWindowState(Host, 703, 720);
            layout.ViewMode = Host.GetViewMode();
            layout.ToolbarVisible = Host.IsToolbarVisible();
            layout.ColumnWidths = Host.GetColumns().GetWidths();
            layout.StatusBarVisible = Host.IsStatusBarVisible();

            // Panel width and visibility are stored only when the side panel exists; otherwise the
            // earlier layout values remain.
            if (Host.sidePanel != null)
            {
                layout.PanelWidth = EventBinder.GetWidth(Host.sidePanel, 55, 79);
                layout.PanelVisible = Host.sidePanel.Visible;
            }

            layout.SortColumn = Host.GetListView().GetSortColumn();
            layout.SortOrder = Host.GetListView().GetSortOrder();
        }

        public void WriteLog() // saves the settings, the open downloads and the session history
        {
            Host.GetLayout().Save();
            Host.GetOptions().Save();
            Host.GetConfig().Save();

            ArrayList items = Host.GetQueue().GetItems();
            StringBuilder text = new StringBuilder();

            // A null item list skips both the per-item Update and the write of open downloads, but
            // the history below is still written.
            if (null != items)
            {
                foreach (UrlItem item in items)
                {
                    // Update runs on every item, kept or not, before Keep is read.
                    item.Update();

                    // Only items marked Keep are stored. Each Line is followed by a space, and
                    // TrimEnd with an empty char array strips trailing whitespace, so for lines a
                    // and b the stored value is "a b".
                    if (item.Keep)
                    {
                        ToolBarHandler.AppendText(text, item.Line, 268, 349);
                        ResourceStrings.TextBuilder.AppendChar(text, ' ', 899, 965);
                    }
                }

                // set to the registry
                ReflectionSetter.SetValue(MainForm.SettingsKey, SystemReport.DecryptString(1321210910, 3), TrimProxy.TrimEnd(TextProxy.BuilderToString(text, 2, 87), new char[0], 802, 859), 875, 825);
            }

            // reset string builder
            text = new StringBuilder();

            // session file history
            foreach (UrlItem item in Host.GetQueue().History)
            {
                // History entries are joined the same way, without the Keep filter, and stored
                // under another value name of the same settings key.
                ToolBarHandler.AppendText(text, item.Line, 924, 973);
                ResourceStrings.TextBuilder.AppendChar(text, ' ', 895, 825);
            }

            MainForm.SettingsKey.SetValue(SystemReport.DecryptString(1321210903, 6), text.ToString().TrimEnd(new char[0]));
        }

        internal static MethodInfo TextHelper(Type type, string name, BindingFlags flags, int key, int check)
        {
            while ((check ^ key) != 118)
            {
            }

            // GetMethod returns null when no method matches the name and flags, and throws
            // AmbiguousMatchException when more than one does.
            return type.GetMethod(name, flags);
        }

        internal static byte ParseByte(string value, int key, int check)
        {
            while ((check ^ key) != 86)
            {
            }

            // byte.Parse accepts only 0 to 255: "300" throws OverflowException, non-numeric text
            // FormatException, and null ArgumentNullException.
            return byte.Parse(value);
        }

        internal static void SetItemTag(ListViewItem item, object tag, int key, int check)
        {
            while ((check ^ key) != 18)
            {
            }

            // Any object, null included, can be stored as the tag.
            item.Tag = tag;
        }

        internal static void SetGridLines(ListView view, bool gridLines, int key, int check)
        {
            while ((check ^ key) != 46)
            {
            }

            view.GridLines = gridLines;
        }

        internal static char ParseChar(string value, int key, int check)
        {
            while ((check ^ key) != 52)
            {
            }

            // char.Parse needs exactly one character: "a" gives 'a', while "ab" or an empty string
            // throws FormatException.
            return char.Parse(value);
        }
    }
}
