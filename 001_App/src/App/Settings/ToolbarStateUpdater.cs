/*
 * Copies the enabled state of main-form menu items onto the matching toolbar buttons, so the
 * toolbar offers the actions the menus currently allow. It runs through the IRunnable Run method.
 * The first six buttons are set through BrowserDetector.SetToolBarButtonEnabled with flags read by
 * ProgressBar2.ReadMenuItemFlag. The seventh takes such a flag directly, and the eighth to tenth
 * copy their menu items' Enabled property. The static helpers wrap single framework calls, each
 * guarded by the XOR of two key arguments.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace App.Settings
{
    public class ToolbarStateUpdater : IRunnable
    {
        private MainForm2 mainForm;
        public ToolbarStateUpdater(MainForm2 mainForm)
        {
            this.mainForm = mainForm;
        }

        /// <summary>
        /// The eighth and ninth buttons mirror ToolsFourMenuItem and ToolsFiveMenuItem.
        /// PreviewLauncher.HandleItemClick maps those same items to hiding and showing the preview,
        /// so menu and toolbar agree for those actions. The final step takes the tooltip state from
        /// the model's TitleLabel.AutoStart. RefreshToolbar instead takes it from the thirteenth
        /// button.
        /// </summary>
        public void Run()
        {
            BrowserDetector.SetToolBarButtonEnabled(this.mainForm.ToolBarControl.FirstButton, ProgressBar2.ReadMenuItemFlag(this.mainForm.NewDownloadMenuItem, 616, 546), 961, 926);
            BrowserDetector.SetToolBarButtonEnabled(this.mainForm.ToolBarControl.SecondButton, ProgressBar2.ReadMenuItemFlag(this.mainForm.StatusBarMenuItem, 194, 136), 904, 983);
            BrowserDetector.SetToolBarButtonEnabled(this.mainForm.ToolBarControl.ThirdButton, ProgressBar2.ReadMenuItemFlag(this.mainForm.ToolbarMenuItem, 817, 891), 467, 396);
            BrowserDetector.SetToolBarButtonEnabled(this.mainForm.ToolBarControl.FourthButton, ProgressBar2.ReadMenuItemFlag(this.mainForm.FilterActiveMenuItem, 646, 716), 973, 914);
            BrowserDetector.SetToolBarButtonEnabled(this.mainForm.ToolBarControl.FifthButton, ProgressBar2.ReadMenuItemFlag(this.mainForm.FilterAllMenuItem, 893, 823), 772, 859);
            BrowserDetector.SetToolBarButtonEnabled(this.mainForm.ToolBarControl.SixthButton, ProgressBar2.ReadMenuItemFlag(this.mainForm.ViewDetailsMenuItem, 262, 332), 607, 512);
            this.mainForm.ToolBarControl.SeventhButton.Enabled = ProgressBar2.ReadMenuItemFlag(this.mainForm.FilterDoneMenuItem, 261, 335);
            this.mainForm.ToolBarControl.EighthButton.Enabled = this.mainForm.ToolsFourMenuItem.Enabled;
            this.mainForm.ToolBarControl.NinthButton.Enabled = this.mainForm.ToolsFiveMenuItem.Enabled;
            this.mainForm.ToolBarControl.TenthButton.Enabled = this.mainForm.WindowMenuItemA.Enabled;
            this.mainForm.ToolBarControl.SetTooltipState(this.mainForm.GetAppModel().TitleLabel.AutoStart);
        }
        /// <summary>
        /// Invokes the named member through reflection only for key XOR 78. An exception thrown by
        /// the invoked member reaches the caller wrapped in a TargetInvocationException.
        /// </summary>
        internal static object InvokeTypeMember(System.Type type, string name, System.Reflection.BindingFlags flags, System.Reflection.Binder binder, object target, object[] args, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 78:
                    return type.InvokeMember(name, flags, binder, target, args);
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Opens the request's upload stream for key XOR 35. Request headers and method must be set
        /// before this call.
        /// </summary>
        internal static System.IO.Stream GetWebRequestStream(System.Net.WebRequest request, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 35:
                    return request.GetRequestStream();
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Returns the owning form for key XOR 62. The result is null when no owner is set.
        /// </summary>
        internal static System.Windows.Forms.Form GetFormOwner(System.Windows.Forms.Form form, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 62:
                    return form.Owner;
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Deletes the subkey for key XOR 40. If throwOnMissing is true, a missing subkey raises
        /// ArgumentException; if false, the call returns quietly.
        /// </summary>
        internal static void DeleteRegistrySubKey(Microsoft.Win32.RegistryKey key, string subKey, bool throwOnMissing, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 40:
                    key.DeleteSubKey(subKey, throwOnMissing);
                    return;
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Enumerates only the direct child nodes for key XOR 126, not deeper levels.
        /// </summary>
        internal static System.Collections.IEnumerator GetTreeNodeEnumerator(System.Windows.Forms.TreeNodeCollection nodes, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 126:
                    return nodes.GetEnumerator();
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Returns the form's window state for key XOR 125.
        /// </summary>
        internal static System.Windows.Forms.FormWindowState GetFormWindowState(System.Windows.Forms.Form form, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 125:
                    return form.WindowState;
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Returns the dragged data for key XOR 87, so callers can query its formats.
        /// </summary>
        internal static System.Windows.Forms.IDataObject GetDragData(System.Windows.Forms.DragEventArgs e, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 87:
                    return e.Data;
            }
            while (true)
            {
            }
        }
    }
}
