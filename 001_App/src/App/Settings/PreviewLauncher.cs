/*
 * Routes main-form menu clicks to one of two actions: launching a help target, or opening the
 * preferences window on a chosen page. A single PreferencesForm is created on first use and kept
 * in a field. Later calls reselect a page on that same window instead of building a new one. The
 * static helpers below each perform one framework operation, picked by XOR-ing their last two
 * arguments. A result that matches no case leaves the call in an empty loop that never returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace App.Settings
{
    public class PreviewLauncher
    {
        private MainForm2 mainForm;
        private PreferencesForm preferencesForm = null;
        public PreviewLauncher(MainForm2 mainForm)
        {
            this.mainForm = mainForm;
        }


        /// <summary>
        /// Senders are matched by reference against three menu items of the main form. A click from
        /// any other sender does nothing.
        /// </summary>
        public void HandleItemClick(object sender, EventArgs e)
        {
            if (sender == this.mainForm.ToolsOneMenuItem)
            {
                OpenHelpUrl();
            }
            else if (sender == this.mainForm.ToolsFiveMenuItem)
            {
                this.ShowPreview();
            }
            else if (sender == this.mainForm.ToolsFourMenuItem)
            {
                this.HidePreview();
            }
        }
        /// <summary>
        /// The target is assembled from the results of helper calls and handed to Process.Start.
        /// Any exception from the launch is caught and discarded, so a failed launch shows nothing
        /// to the user.
        /// </summary>
        public static void OpenHelpUrl()
        {
            try
            {
                Process.Start(TunnelResponse.ConcatenatePair(DragDropOverlayForm.GetStartupPath(238, 226), SettingsPanel.DecodeString(459484107, 5), 145, 188));
            }
            catch
            {
            }
        }
        /// <summary>
        /// ShowPreview and HidePreview differ only in the page they ask ApplyPreviewMode to select.
        /// </summary>
        public void ShowPreview()
        {
            this.ApplyPreviewMode(PreferencesForm.PageKind.Section6);
        }

        public void HidePreview()
        {
            this.ApplyPreviewMode(PreferencesForm.PageKind.Section1);
        }
        /// <summary>
        /// Every call saves all pages and then selects the requested one. The extra branch runs
        /// only on the call that created the form, and only while the main form passes the enabled
        /// check and is not minimized. In that case the form goes through
        /// ProxyOptionsPanel.ShowFormDialog with the main form. The main form is then activated and
        /// raised, and the method returns early. Every other call shows the existing form centered
        /// on screen and brings it forward.
        /// </summary>
        public void ApplyPreviewMode(PreferencesForm.PageKind page)
        {
            bool created = false;
            if (preferencesForm == null)
            {
                preferencesForm = new PreferencesForm(this.mainForm.GetAppModel(), this.mainForm);
                created = true;
            }
            preferencesForm.SaveAllPages();
            preferencesForm.SelectPage(page);
            if (created && EditorForm.Result.IsControlEnabled(this.mainForm, 811, 847)
                && ControlLayout.GetWindowState(this.mainForm, 427, 499) != FormWindowState.Minimized)
            {
                ProxyOptionsPanel.ShowFormDialog(preferencesForm, this.mainForm, 333, 278);
                FolderSelectionPresenter.ActivateForm(this.mainForm, 16, 48);
                // 994 XOR 943 is 77, which selects the BringToFront branch of SetControlVisible,
                // so the main form ends up in front.
                ToolbarClickHandler.SetControlVisible(this.mainForm, 994, 943);
                return;
            }
            preferencesForm.StartPosition = FormStartPosition.CenterScreen;
            preferencesForm.Show();
            preferencesForm.Activate();
            preferencesForm.BringToFront();
        }
        /// <summary>
        /// A key XOR of 95 sets the stream length, and 96 moves the position instead. For example,
        /// keys 80 and 15 give 95.
        /// </summary>
        internal static void SetStreamLength(System.IO.Stream stream, long value, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 95:
                    stream.SetLength(value);
                    return;
                case 96:
                    stream.Position = value;
                    return;
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Appends only when the key XOR is 9. It returns the same builder so calls can be chained.
        /// </summary>
        internal static System.Text.StringBuilder AppendText(System.Text.StringBuilder builder, string text, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 9:
                    return builder.Append(text);
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// A key XOR of 4 trims the given characters from the end only, and 5 trims them from both
        /// ends.
        /// </summary>
        internal static string TrimText(string text, char[] trimChars, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 4:
                    return text.TrimEnd(trimChars);
                case 5:
                    return text.Trim(trimChars);
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Loads the image only for key XOR 114. The file-loading rules of Image.FromFile apply to
        /// the path.
        /// </summary>
        internal static System.Drawing.Image LoadImageFile(string path, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 114:
                    return System.Drawing.Image.FromFile(path);
            }
            while (true)
            {
            }
        }

        internal static void SetPickerValue(System.Windows.Forms.DateTimePicker picker, System.DateTime value, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 45:
                    picker.Value = value;
                    return;
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Subscribes the handler to the menu's Popup event for key XOR 108. Repeated calls add the
        /// handler again.
        /// </summary>
        internal static void AddPopupHandler(System.Windows.Forms.ContextMenu menu, System.EventHandler handler, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 108:
                    menu.Popup += handler;
                    return;
            }
            while (true)
            {
            }
        }

        internal static System.Windows.Forms.DialogResult GetDialogResult(System.Windows.Forms.Form form, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 2:
                    return form.DialogResult;
            }
            while (true)
            {
            }
        }

    }
}
