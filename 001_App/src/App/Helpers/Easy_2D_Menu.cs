/*
 * Stores a set of view flags under a configuration registry key and applies menu choices to the
 * main window's panel, toolbar, tree view and file list view. ViewSettings holds the flags, fills
 * them in LoadSettings and writes them back in SaveSettings, keeping each flag as an integer that
 * is converted to and from bool. ViewMenuHandler routes a menu click by comparing the sender with
 * the owner's menu items, flips that item's check mark, then shows or hides the matching control
 * from the check state. The remaining static helpers each wrap a single property access or call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using j;

namespace App.Helpers
{
    public class ViewSettings
    {
        /// <summary>
        /// Every flag starts true, so any flag a failed or partial load never reaches stays showing
        /// its element.
        /// </summary>
        public bool ShowToolbar = true, ShowStatusBar = true, ShowTreeView = true, ShowGridLines = true, ShowSmallIcons = true, ShowDetails = true, ShowPreview = true, ShowLargeIcons = true, AutoArrange = true;
        public ViewSettings()
        {
        }
        /// <summary>
        /// Reads the flags in declaration order, passing 1 (true) as the default for a missing
        /// value. Any exception, such as a stored value that fails the int cast, is swallowed and
        /// ends reading at that point: flags already read keep their new values and the rest keep
        /// what they held before.
        /// </summary>
        public void LoadSettings()
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Locations.ConfigKey;
                ShowToolbar = RegistryValueHelper.ToBool((int)RegistryHelper.GetValue(key, StringResources.Get(1094072113, 5), 1, 569, 561));
                ShowStatusBar = RegistryValueHelper.ToBool((int)RegistryHelper.GetValue(key, ResourceCatalog.GetName(1414599917, 5), 1, 122, 114));
                ShowTreeView = RegistryValueHelper.ToBool((int)RegistryHelper.GetValue(key, AsyncWebOperation.LookupSecondaryString(716927189, 8), 1, 169, 161));
                // The name lookup here uses the same arguments as the grid-line write in
                // SaveSettings, so both calls address the same value name.
                ShowGridLines = RegistryValueHelper.ToBool((int)RegistryHelper.GetValue(key, ResourceLookup2.GetString(908628857, 8), 1, 129, 137));
                ShowDetails = RegistryValueHelper.ToBool((int)RegistryHelper.GetValue(key, ResourceCatalog.GetText(787711459, 2), 1, 347, 339));
                ShowSmallIcons = RegistryValueHelper.ToBool((int)RegistryHelper.GetValue(key, StringResources.Get(1094072100, 1), 1, 191, 183));
                ShowPreview = RegistryValueHelper.ToBool((int)RegistryHelper.GetValue(key, ResourceCatalog.GetName(1414599929, 2), 1, 539, 531));
                // These last two flags are read with the key's own GetValue instead of
                // RegistryHelper, still with 1 as the default.
                ShowLargeIcons = RegistryValueHelper.ToBool((int)key.GetValue(AsyncWebOperation.LookupSecondaryString(716928812, 6), 1));
                AutoArrange = RegistryValueHelper.ToBool((int)key.GetValue(ResourceLookup2.GetString(908628838, 5), 1));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes each flag in turn. If one write throws, the later ones are skipped and a message
        /// box shows the exception message and stack trace; nothing is rethrown to the caller.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                RegistryWriter.SetValue(Locations.ConfigKey, StringResources.Get(1094072112, 4), RegistryValueHelper.FromBool(ShowToolbar), 122, 76);
                RegistryWriter.SetValue(Locations.ConfigKey, ResourceCatalog.GetName(1414599904, 8), RegistryValueHelper.FromBool(ShowStatusBar), 273, 295);
                RegistryWriter.SetValue(Locations.ConfigKey, AsyncWebOperation.LookupSecondaryString(716927193, 4), RegistryValueHelper.FromBool(ShowTreeView), 266, 316);
                RegistryWriter.SetValue(Locations.ConfigKey, ResourceLookup2.GetString(908628857, 8), RegistryValueHelper.FromBool(ShowGridLines), 678, 656);
                RegistryWriter.SetValue(Locations.ConfigKey, ResourceCatalog.GetText(787711456, 1), RegistryValueHelper.FromBool(ShowDetails), 261, 307);
                RegistryWriter.SetValue(Locations.ConfigKey, StringResources.Get(1094072102, 3), RegistryValueHelper.FromBool(ShowSmallIcons), 380, 330);
                RegistryWriter.SetValue(Locations.ConfigKey, ResourceCatalog.GetName(1414599923, 8), RegistryValueHelper.FromBool(ShowPreview), 880, 838);
                RegistryWriter.SetValue(Locations.ConfigKey, AsyncWebOperation.LookupSecondaryString(716928802, 8), RegistryValueHelper.FromBool(ShowLargeIcons), 687, 665);
                Locations.ConfigKey.SetValue(ResourceLookup2.GetString(908628833, 2), RegistryValueHelper.FromBool(AutoArrange));
            }
            catch (Exception EVT) { System.Windows.Forms.MessageBox.Show(DialogStrings.Get(601237272, 8) + EVT.Message + AsyncWebOperation.LookupSecondaryString(716929869, 8) + EVT.StackTrace); }
        }
        /// <summary>
        /// Both switch branches make the same call, so num1 and num2 never change the outcome. The
        /// result is the index that TreeNodeCollection.Add returns for the new node.
        /// </summary>
        internal static int AddTreeNode(TreeNodeCollection seq, TreeNode item, int num1, int num2)
        {
            switch (num2 ^ num1)
            {
                case 87:
                    return seq.Add(item);
                default:
                    return seq.Add(item);
            }
        }

        /// <summary>
        /// As in AddTreeNode, both branches only set seq.View, so the two numbers have no effect.
        /// </summary>
        internal static void SetListViewMode(ListView seq, View item, int num1, int num2)
        {
            switch (num2 ^ num1)
            {
                case 117:
                    seq.View = item;
                    return;
                default:
                    seq.View = item;
                    return;
            }
        }

        /// <summary>
        /// Either branch assigns the streamer to seq.ImageStream.
        /// </summary>
        internal static void SetImageStream(ImageList seq, ImageListStreamer item, int num1, int num2)
        {
            switch (num2 ^ num1)
            {
                case 125:
                    seq.ImageStream = item;
                    return;
                default:
                    seq.ImageStream = item;
                    return;
            }
        }

        /// <summary>
        /// Either branch assigns the icon to seq.Icon.
        /// </summary>
        internal static void SetTrayIcon(NotifyIcon seq, Icon item, int num1, int num2)
        {
            switch (num2 ^ num1)
            {
                case 28:
                    seq.Icon = item;
                    return;
                default:
                    seq.Icon = item;
                    return;
            }
        }

        /// <summary>
        /// Returns seq.GetBytes(item) whichever branch runs, so the encoding alone decides the
        /// bytes.
        /// </summary>
        internal static byte[] GetEncodedBytes(System.Text.Encoding seq, string item, int num1, int num2)
        {
            switch (num2 ^ num1)
            {
                case 86:
                    return seq.GetBytes(item);
                default:
                    return seq.GetBytes(item);
            }
        }
    }
    /// <summary>
    /// Keeps no state except the owner reference. Visibility lives in the menu check marks and in
    /// the owner's controls.
    /// </summary>
    public class ViewMenuHandler : MenuHandlerBase
    {
        protected MainWindow owner;
        public ViewMenuHandler(MainWindow mainWindow)
        {
            owner = mainWindow;
        }
        /// <summary>
        /// Matches the sender by reference. Any sender other than the three toggle items is treated
        /// as a view-mode item, so it must be a MenuItem or the cast in ClearMenuItems throws.
        /// </summary>
        public void OnMenuItemClick(object sender, EventArgs e)
        {
            if (sender == (object)owner.panelMenuItem) { ApplyPanelVisibility(true); }
            else if (sender == (object)owner.toolbarMenuItem) { ApplyToolbarVisibility(true); }
            else if (sender == (object)owner.treeMenuItem) { ApplyTreeVisibility(true); }
            else { ClearMenuItems(sender); }
        }
        /// <summary>
        /// With toggle true the check mark is flipped first; with false the current check state is
        /// only applied. The panel window is created on the first show, placed at a default
        /// location or at the saved panel location, and then reused, since hiding keeps the
        /// instance.
        /// </summary>
        public void ApplyPanelVisibility(bool toggle)
        {
            System.Windows.Forms.MenuItem menuItem = owner.panelMenuItem;
            if (toggle) { MenuHelper.SetChecked(menuItem, !NativeHelper.GetChecked(menuItem, 830, 778), 61, 110); }
            if (NativeHelper.GetChecked(menuItem, 196, 240)) { if (owner.panelWindow == null) { owner.panelWindow = new ResourceCatalog(owner); PanelLayout.SetLocation(owner.panelWindow, owner.UseDefaultLocation() ? ControlHelper.GetDefaultLocation(owner.panelWindow) : owner.GetLayoutSettings().PanelLocation, 292, 312); } owner.panelWindow.Show(); }
            else if (owner.panelWindow != null) { owner.panelWindow.Hide(); }
        }
        /// <summary>
        /// Works like a radio group: every item in the view-mode menu is unchecked, then only the
        /// clicked one is checked. The file list view then gets the mode the owner reports as
        /// selected.
        /// </summary>
        public void ClearMenuItems(object selectedItem)
        {
            foreach (System.Windows.Forms.MenuItem menuItem in SoundPlayer.GetMenuItems(owner.viewModeMenu, 756, 763)) { MenuHelper.SetChecked(menuItem, false, 99, 48); }
            MenuHelper.SetChecked((System.Windows.Forms.MenuItem)selectedItem, true, 683, 760);
            owner.GetFileListView().SetViewMode(owner.GetSelectedViewMode());
        }
        public void ApplyToolbarVisibility(bool toggle)
        {
            System.Windows.Forms.MenuItem menuItem = owner.toolbarMenuItem;
            if (toggle) { MenuHelper.SetChecked(menuItem, !NativeHelper.GetChecked(menuItem, 314, 270), 815, 892); }
            // Reads Checked directly, so the toolbar follows the item's state after any flip.
            owner.toolBar.Visible = menuItem.Checked;
        }
        public void ApplyTreeVisibility(bool toggle)
        {
            System.Windows.Forms.MenuItem menuItem = owner.treeMenuItem;
            if (toggle) { MenuHelper.SetChecked(menuItem, !NativeHelper.GetChecked(menuItem, 433, 389), 644, 727); }
            owner.GetTreeView().Visible = NativeHelper.GetChecked(menuItem, 772, 816);
            // The layout manager is asked to update only after the tree's visibility has been set.
            owner.GetLayoutManager().UpdateLayout();
        }
        /// <summary>
        /// Both branches return seq.Location, whatever num1 and num2 are.
        /// </summary>
        internal static System.Drawing.Point GetControlLocation(System.Windows.Forms.Control seq, int num1, int num2)
        {
            switch (num1 ^ num2)
            {
                case 111:
                    return seq.Location;
                default:
                    return seq.Location;
            }
        }

        /// <summary>
        /// Returns seq.UserName on either branch.
        /// </summary>
        internal static string GetUserName(System.Net.NetworkCredential seq, int num1, int num2)
        {
            switch (num1 ^ num2)
            {
                case 111:
                    return seq.UserName;
                default:
                    return seq.UserName;
            }
        }
    }
}
