using System;
using System.Net;
using System.Management;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace App.Settings
{
    /// <summary>
    /// Routes tray and tools menu clicks to form actions; one instance is bound to one MainForm2,
    /// whose menu items are compared by reference.
    /// </summary>
    public class MenuCommandHandler : IChangeNotifier
    {
        private MainForm2 mainForm;

        public MenuCommandHandler(MainForm2 form)
        {
            this.mainForm = form;
        }

        public void OnChanged(object sender, EventArgs e)
        {
            // Senders that are not MenuItem instances are ignored, so a Button or toolbar event
            // wired here does nothing.
            if (sender is System.Windows.Forms.MenuItem)
            {
                // The chain stops at the first reference match; a sender matching no item does
                // nothing.
                if (sender == mainForm.ToolsNineMenuItem)			mainForm.ItemPresenter.ApplyDialogResult();
                else if (sender == mainForm.ToolsEightMenuItem)		PreviewLauncher.OpenHelpUrl();
                else if (sender == mainForm.TrayMenuItemC)		mainForm.StatusController.HidePreview();
                else if (sender == mainForm.TrayMenuItemE)		mainForm.ToolbarController.ToggleToolbar(true);
                else if (sender == mainForm.TrayMenuItemF)		mainForm.RestoreWindow();
                else if (sender == mainForm.TrayExitMenuItem)		mainForm.ItemPresenter.TryExit();
                else if (sender == mainForm.TrayOptionMenuItem)		mainForm.QueueController.OpenDataFolder();
                else if (sender == mainForm.TrayStartMenuItem)		mainForm.QueueController.ShowAboutBox();
                else if (sender == mainForm.TrayCloseMenuItem)		mainForm.QueueController.ShowFeedbackForm();
                else if (sender == mainForm.TrayMenuSeparatorB)		ActionHandler.OpenWebsite();
            }
        }

        internal static void UpdateChecked(MainForm2 form)
        {
            // Unchecked whenever the search panel is null, so the check never throws before the
            // panel exists.
            form.TrayMenuItemE.Checked = (form.SearchPanelControl != null && EditorForm.Result.IsControlEnabled(form.SearchPanelControl,492,392)) ? true : false;
        }

        /// <summary>
        /// ToInt32 throws OverflowException on a 64-bit handle beyond Int32 range; unchecked does
        /// not suppress that.
        /// </summary>
        internal static int HandleToInt(ref IntPtr handle, int key1, int key2)
        {
            unchecked
            {
                return handle.ToInt32();
            }
        }

        internal static long GetStreamLength(Stream stream, int key1, int key2)
        {
            unchecked
            {
                return stream.Length;
            }
        }

        internal static IEnumerator GetItemEnumerator(ArrayList list, int key1, int key2)
        {
            unchecked
            {
                return list.GetEnumerator();
            }
        }

        internal static long GetContentLength(WebRequest request, int key1, int key2)
        {
            unchecked
            {
                return request.ContentLength;
            }
        }

        internal static bool FileExists(FileSystemInfo info, int key1, int key2)
        {
            unchecked
            {
                return info.Exists;
            }
        }

        /// <summary>
        /// Clicks only when key1 XOR key2 equals 123, e.g. 100 and 31; any other pair leaves the
        /// button untouched.
        /// </summary>
        internal static void ClickButton(Button button, int key1, int key2)
        {
            unchecked
            {
                if ((key2 ^ key1) == 123)
                {
                    button.PerformClick();
                }
            }
        }
    }
}
