/*
 * Keeps nine on/off view and startup flags that it reads from and writes to the registry key in
 * MainForm.SettingsKey as integer values, and it handles View menu clicks that show or hide panels
 * on the main form. LoadSettings and SaveSettings use BoolConverter to map between the stored ints
 * and the bool fields, and DecodeString calls on several helper classes supply the value names.
 * MenuController keeps the host form. For each toggle item it can flip the item's check mark and
 * then makes the matching panel follow that mark. Any other clicked item becomes the checked view
 * choice. Small static wrappers each pass one property or call through to a framework object.
 */
using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Links
{
    public class RegistrySettings
    {
        /// <summary>
        /// Every flag starts true, so a new instance, or a flag that a failed load never reached,
        /// reads as true.
        /// </summary>
        public bool ShowToolbar = true;
        public bool ShowStatusBar = true;
        public bool ShowSidePanel = true;
        public bool ShowLog = true;
        public bool ShowHistory = true;
        public bool ShowPreview = true;
        public bool ShowHelp = true;
        public bool CheckForUpdates = true;
        public bool StartMinimized = true;

        public RegistrySettings()
        {
        }

        /// <summary>
        /// A value missing from the key falls back to 1 before conversion.
        /// </summary>
        public void LoadSettings()
        {
            // Any exception, such as a stored value that is not an int failing the cast, stops
            // loading silently. Flags read before the failure keep their new values and the rest
            // keep their current ones.
            try
            {
                RegistryKey key = MainForm.SettingsKey;
                // GetValue returns object, so the cast succeeds only when the value is stored as a
                // 32-bit integer.
                ShowToolbar = BoolConverter.ToBoolean((int)key.GetValue(BitValues.DecodeString(45590338, 4), 1));
                ShowStatusBar = BoolConverter.ToBoolean((int)key.GetValue(RegionHelper.DecodeString(1257373336, 0), 1));
                ShowSidePanel = BoolConverter.ToBoolean((int)key.GetValue(ConfigStrings.DecodeString(822183368, 5), 1));
                ShowLog = BoolConverter.ToBoolean((int)key.GetValue(KeyDecoder.DecodeString(1158473576, 1), 1));
                ShowPreview = BoolConverter.ToBoolean((int)key.GetValue(FlagNameTable.DecodeString(791389544, 7), 1));
                ShowHistory = BoolConverter.ToBoolean((int)key.GetValue(BitValues.DecodeString(45589682, 5), 1));
                ShowHelp = BoolConverter.ToBoolean((int)key.GetValue(RegionHelper.DecodeString(1257373292, 3), 1));
                CheckForUpdates = BoolConverter.ToBoolean((int)key.GetValue(ConfigStrings.DecodeString(822182966, 8), 1));
                StartMinimized = BoolConverter.ToBoolean((int)key.GetValue(KeyDecoder.DecodeString(1158473598, 5), 1));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each flag is written through BoolConverter.ToInt32, which gives the same int form that
        /// LoadSettings casts back.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                RegistryKey key = MainForm.SettingsKey;
                key.SetValue(BitValues.DecodeString(45590336, 6), BoolConverter.ToInt32(ShowToolbar));
                key.SetValue(RegionHelper.DecodeString(1257373339, 3), BoolConverter.ToInt32(ShowStatusBar));
                key.SetValue(ConfigStrings.DecodeString(822183373, 0), BoolConverter.ToInt32(ShowSidePanel));
                key.SetValue(KeyDecoder.DecodeString(1158473579, 2), BoolConverter.ToInt32(ShowLog));
                key.SetValue(FlagNameTable.DecodeString(791389548, 3), BoolConverter.ToInt32(ShowPreview));
                key.SetValue(BitValues.DecodeString(45589685, 2), BoolConverter.ToInt32(ShowHistory));
                key.SetValue(RegionHelper.DecodeString(1257373295, 0), BoolConverter.ToInt32(ShowHelp));
                key.SetValue(ConfigStrings.DecodeString(822182970, 4), BoolConverter.ToInt32(CheckForUpdates));
                key.SetValue(KeyDecoder.DecodeString(1158473594, 1), BoolConverter.ToInt32(StartMinimized));
            }
            catch (Exception ex)
            {
                // The message box shows a prefix, the exception message, a separator and the stack
                // trace. Values written before the failure stay in the registry.
                MessageBox.Show(ErrorTextTable.DecodeString(1501825198, 5) + ex.Message + RegionHelper.DecodeString(1257370976, 1) + ex.StackTrace);
            }
        }

        internal static string JoinStrings(string first, string second, int key1, int key2)
        {
            return string.Concat(first, second);
        }

        internal static OperatingSystem GetOsVersion(int key1, int key2)
        {
            return Environment.OSVersion;
        }

        internal static TreeNode GetSelectedNode(TreeView treeView, int key1, int key2)
        {
            return treeView.SelectedNode;
        }

        internal static Encoding GetEncoding(int codePage, int key1, int key2)
        {
            return Encoding.GetEncoding(codePage);
        }

        internal static int GetMessageCode(ref Message message, int key1, int key2)
        {
            return message.Msg;
        }
    }

    public class MenuController : ControllerBase
    {
        protected MainForm Host;

        public MenuController(MainForm host)
        {
            this.Host = host;
        }

        public void OnItemClicked(object sender, EventArgs e)
        {
            // The sender is matched by reference. The three toggle items pass true so the click
            // flips their check mark, and any other sender is treated as a view item.
            if (sender == Host.ShellMenuItem)
            {
                TogglePanel(true);
                return;
            }
            if (sender == Host.PanelMenuItem)
            {
                SyncPanelVisibility(true);
                return;
            }
            if (sender == Host.SidePanelMenuItem)
            {
                SetSidePanel(true);
                return;
            }
            RefreshItems(sender);
        }

        /// <summary>
        /// With toggle false, nothing is flipped and the panel is only brought in line with the
        /// current check mark.
        /// </summary>
        public void TogglePanel(bool toggle)
        {
            MenuItem item = Host.ShellMenuItem;
            if (toggle)
            {
                item.Checked = !item.Checked;
            }
            if (item.Checked)
            {
                // The panel is created once and reused. Its location is set only here:
                // ControlHelper's docked position when the host is docked, otherwise the panel
                // location from the saved layout.
                if (Host.ShellPanelWindow == null)
                {
                    Host.ShellPanelWindow = new ShellPanel(Host);
                    Host.ShellPanelWindow.Location = Host.IsDocked()
                        ? ControlHelper.GetDockedLocation(Host.ShellPanelWindow)
                        : Host.GetLayoutSettings().PanelLocation;
                }
                Host.ShellPanelWindow.Show();
                return;
            }
            // Hiding is skipped when the panel was never created, as when unchecking before any
            // show.
            if (Host.ShellPanelWindow != null)
            {
                Host.ShellPanelWindow.Hide();
            }
        }

        /// <summary>
        /// Clears every View menu check and then checks the selected item, so it stays the only
        /// checked one among them. The cast throws if the sender is not a MenuItem. The checks are
        /// set before the viewer receives the host's selected view.
        /// </summary>
        public void RefreshItems(object selected)
        {
            foreach (MenuItem item in Host.ViewMenu.MenuItems)
            {
                item.Checked = false;
            }
            ((MenuItem)selected).Checked = true;
            Host.GetViewer().SetView(Host.GetSelectedView());
        }

        public void SyncPanelVisibility(bool toggle)
        {
            MenuItem item = Host.PanelMenuItem;
            if (toggle)
            {
                item.Checked = !item.Checked;
            }
            // The info panel's visibility always follows the check mark, whether or not it was
            // flipped.
            Host.InfoPanel.Visible = item.Checked;
        }

        public void SetSidePanel(bool toggle)
        {
            MenuItem item = Host.SidePanelMenuItem;
            if (toggle)
            {
                item.Checked = !item.Checked;
            }
            Host.GetSidePanel().Visible = item.Checked;
            // Arrange runs after the visibility change so the layout takes the new state into
            // account.
            Host.GetLayout().Arrange();
        }

        internal static int GetSelectedIndex(ListControl control, int key1, int key2)
        {
            return control.SelectedIndex;
        }

        internal static void SetTimeout(WebRequest request, int timeout, int key1, int key2)
        {
            request.Timeout = timeout;
        }

        internal static void SetOpacity(Form form, double opacity, int key1, int key2)
        {
            form.Opacity = opacity;
        }
    }
}
