/*
 * Routes clicks from the main form's menu items and buttons to static actions that read the
 * checked rows of ItemsView and pass their MediaLink details to LinkHandler, either one row at a
 * time or as a flat array of six strings per row. Both send paths lock ItemsView while they
 * inspect and uncheck rows, then call GC.Collect after releasing the lock. The batch path first
 * opens a registry key under the current user. It sends and unchecks the checked links only when
 * that key and two of its values exist; otherwise it sends an array of six nulls. Other actions
 * restore the window, stop the download queue and clear the stored items, show a dialog, or close
 * the application. The internal helpers at the end each wrap a single property or method call, and
 * two of them pick which property to set from the XOR of their two integer arguments.
 */
using System;
using Microsoft.Win32;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using Velrinia.Application.DownloadAcceleratorManager;

namespace Downloader {
    public class MainFormCommands  {
        public const string ComponentMissingMessage = "A required component, Download Accelerator Manager, is missing. Please install the component at first.\n\nDo you want to learn more about Download Accelerator Manager?";
		public const string SelectFileMessage = "Please select at least one file to download at first.";

		/// <summary>
		/// Set once by the constructor; HandleCommand compares senders against this form's
		/// controls.
		/// </summary>
		private MainForm _mainForm;

        public MainFormCommands(MainForm mainForm) {
            _mainForm = mainForm;
        }

        /// <summary>
        /// Dispatches by reference equality of the sender, and any sender matching none of these
        /// controls is ignored. helpMenuItem and cancelButton both run the single-row send, while
        /// settingsMenuItem and addButton both run the batch send.
        /// </summary>
        public void HandleCommand(Object sender, EventArgs e) {

            if(sender == _mainForm.helpMenuItem || sender == _mainForm.cancelButton) {
                HandleSelectedLinks(_mainForm);
            }else if(sender == _mainForm.settingsMenuItem || sender == _mainForm.addButton) {
                IsComponentInstalled(_mainForm);
            }else if (sender == _mainForm.copyMenuItem) {
                RefreshDisplay(_mainForm);
            }else if (sender == _mainForm.resumeMenuItem) {
                ClearSelection(_mainForm);
            }else if (sender == _mainForm.showMenuItem) {
                ShowComponentDialog(_mainForm);
            }else if (sender == _mainForm.exitMenuItem) {
                ExitApplication(_mainForm);
            }
        }

        /// <summary>
        /// The index must be a valid position in ItemsView.Items, otherwise the indexer throws.
        /// </summary>
        public static void UncheckItem(MainForm mainForm, int selectedIndex) {
            ((ListViewItem)mainForm.ItemsView.Items[selectedIndex]).Checked = false;
        }

		/// <summary>
		/// Sends only the last entry from GetCheckedItems, which is the highest checked index. For
		/// example, with rows 1, 4 and 7 checked, row 7 is sent and unchecked and rows 1 and 4 stay
		/// checked, so repeated calls work upward from the bottom of the list. It returns false
		/// after an information message when nothing is checked.
		/// </summary>
		public static bool HandleSelectedLinks(MainForm mainForm) {
            int selectedIndex;
            // Keeps the check test, index lookup and uncheck together with respect to other code
            // that locks the same ItemsView object.
            lock(mainForm.ItemsView) {
                if(!HasCheckedItems(mainForm)) {
                    MessageBox.Show(SelectFileMessage,"Download Accelerator Media Grabber", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                ArrayList indexOfCheckedItems = GetCheckedItems(mainForm);
                selectedIndex = (int)indexOfCheckedItems[indexOfCheckedItems.Count - 1];
                // The row's Tag must hold a MediaLink, or the cast throws.
                MediaLink media = (MediaLink)mainForm.ItemsView.Items[selectedIndex].Tag;
                LinkHandler.handleLinkForMediaGrabber(media.Details.Root, media.Details.Title, media.Details.Address, media.Details.Token, media.Details.Label, media.Details.BuildText(media));
                UncheckItem(mainForm, selectedIndex);
            }
			//force an expired grbage collector, after an intensive task
            GC.Collect();
            return true;
        }

        /// <summary>
        /// Flattens the checked rows into six strings each, in the order root, title, address,
        /// token, label and built text. Two checked rows give 12 entries, and the second row's
        /// title is at index 7. Returns null rather than an empty array when nothing is checked.
        /// </summary>
        public static string[] GetSelectedLinks(MainForm mainForm) {
            ArrayList indexOfCheckedItems = GetCheckedItems(mainForm);
            int selectedItemCount = indexOfCheckedItems.Count;
            if(selectedItemCount == 0) {
                return null;
            }
            // The checked multiplication throws OverflowException instead of wrapping if the count
            // times six exceeds the int range.
            string[] downloadParams = new string[checked(6 * selectedItemCount)];
            for(int i = 0; i < selectedItemCount; i++) {
                MediaLink media = (MediaLink) mainForm.ItemsView.Items[((int)indexOfCheckedItems[i])].Tag;
                downloadParams[(i * 6) + 0] = media.Details.Root;
                downloadParams[(i * 6) + 1] = media.Details.Title;
                downloadParams[(i * 6) + 2] = media.Details.Address;
                downloadParams[(i * 6) + 3] = media.Details.Token;
                downloadParams[(i * 6) + 4] = media.Details.Label;
                downloadParams[(i * 6) + 5] = media.Details.BuildText(media);
            }
            return downloadParams;
        }

        /// <summary>
        /// Stops at the first checked row, so it does not build the index list that GetCheckedItems
        /// returns.
        /// </summary>
        public static bool HasCheckedItems(MainForm mainForm) {
            foreach(ListViewItem streamMedia in mainForm.ItemsView.Items) {
                if(streamMedia.Checked) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Holds boxed int indexes in ascending list order, and callers cast each one back to int.
        /// </summary>
        public static ArrayList GetCheckedItems(MainForm mainForm) {
            ArrayList indexOfCheckedItems = new ArrayList();
            foreach(ListViewItem streamMedia in mainForm.ItemsView.Items) {
                if(streamMedia.Checked) {
                    indexOfCheckedItems.Add(streamMedia.Index);
                }
            }
            return indexOfCheckedItems;
        }

        public static bool IsComponentInstalled(MainForm mainForm) {
            lock(mainForm.ItemsView) {
                if(!HasCheckedItems(mainForm)) {
                    MessageBox.Show(SelectFileMessage,"Download Accelerator Media Grabber", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // The key is opened read-only, and a missing key gives null, which leads to the
                // else branch.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(TrayController.LookupString(1607458033, 0), false);
                if(key != null
                    && key.GetValue(TrayController.LookupString(1607457993, 8), null) != null
                    && key.GetValue(TrayController.LookupString(1607457988, 8), null) != null) {
                    // GetSelectedLinks cannot return null here, because HasCheckedItems was true
                    // under the same lock.
                    LinkHandler.handleLinksStringArrayForMediaGrabber(GetSelectedLinks(mainForm));
                    ArrayList indexOfCheckedItems = GetCheckedItems(mainForm);
                    // BeginUpdate and EndUpdate hold off redrawing until every row is unchecked,
                    // and Update then repaints once.
                    mainForm.ItemsView.BeginUpdate();
                    for(int i = (indexOfCheckedItems.Count - 1); i > -1; i--) {
                        int index = (int)indexOfCheckedItems[i];
                        UncheckItem(mainForm, index);
                    }
                    mainForm.ItemsView.EndUpdate();
                    mainForm.ItemsView.Update();
                } else {
                    // A fresh six-element array, so LinkHandler receives one record whose fields
                    // are all null.
                    string[] downloadParams = new string[6];
                    LinkHandler.handleLinksStringArrayForMediaGrabber(downloadParams);
                }
                // The key stays open through the send and is closed only if it was opened.
                if(key != null) {
                    key.Close();
                }
            }
            GC.Collect();
            return true;
        }

        public static void RefreshDisplay(MainForm mainForm)
        {
            mainForm.RestoreWindow();
        }

        public static void ClearSelection(MainForm mainForm)
        {
            // Downloads are stopped first, then the backing Store and the visible rows are both
            // cleared.
            mainForm.downloadQueue.StopAll();
			mainForm.Store.Clear();
            mainForm.ItemsView.Items.Clear();
        }

        public static void ShowComponentDialog(MainForm mainForm) {
            // Creates a new non-modal dialog on each call; Show returns at once and Activate
            // brings the dialog to the front.
            ComponentMissingDialog dialog = new ComponentMissingDialog(mainForm);
            dialog.Show();
            dialog.Activate();
        }

        public static void ExitApplication(MainForm mainForm)
        {
            mainForm.Close();
            // After the main form closes, Application.Exit ends the message loop for any remaining
            // forms.
            Application.Exit();
        }

        /// <summary>
        /// In this and the following wrappers key1 and key2 are ignored, except in
        /// SetRequestHeaders and ConfigureWindow.
        /// </summary>
        internal static Size GetClientSize(Control control, int key1, int key2) {
            return control.ClientSize;
        }

        internal static bool IsChecked(CheckBox checkBox, int key1, int key2) {
            return checkBox.Checked;
        }

        internal static char[] SplitToChars(string text, int key1, int key2) {
            return text.ToCharArray();
        }

        internal static void SetSelectedIndex(ListControl listControl, int index, int key1, int key2) {
            listControl.SelectedIndex = index;
        }

        internal static void BindSocket(Socket socket, EndPoint endPoint, int key1, int key2) {
            socket.Bind(endPoint);
        }

        internal static void DisposeContainer(Container container, int key1, int key2) {
            container.Dispose();
        }

        internal static void SetControlName(Control control, string name, int key1, int key2) {
            control.Name = name;
        }

        internal static object GetFieldValue(FieldInfo field, object target, int key1, int key2) {
            return field.GetValue(target);
        }

        internal static void SetRequestHeaders(HttpWebRequest request, string value, int key1, int key2) {
            // For example, key1 = 3 and key2 = 117 give 118, which sets UserAgent, and 119 sets
            // Accept. Any other result leaves the request unchanged.
            switch(key1 ^ key2) {
                case 118:
                    request.UserAgent = value;
                    break;
                case 119:
                    request.Accept = value;
                    break;
            }
        }

        internal static void SetCheckState(CheckBox checkBox, CheckState state, int key1, int key2) {
            checkBox.CheckState = state;
        }

        internal static void SetView(ListView listView, View view, int key1, int key2) {
            listView.View = view;
        }

        internal static Point GetLocation(Control control, int key1, int key2) {
            return control.Location;
        }

        internal static void ConfigureWindow(Form form, bool value, int key1, int key2) {
            // For example, key1 = 5 and key2 = 67 give 70, which sets TopMost, 71 sets
            // ShowInTaskbar and 72 sets AutoScale. Any other result does nothing.
            switch(key1 ^ key2) {
                case 70:
                    form.TopMost = value;
                    break;
                case 71:
                    form.ShowInTaskbar = value;
                    break;
                case 72:
                    form.AutoScale = value;
                    break;
            }
        }

        /// <summary>
        /// Gives the position of the row whose check state is changing.
        /// </summary>
        internal static int GetItemIndex(ItemCheckEventArgs e, int key1, int key2) {
            return e.Index;
        }
	}
}
