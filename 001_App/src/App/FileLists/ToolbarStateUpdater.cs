namespace App.FileLists
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Mirrors menu item state onto the toolbar so a button is enabled exactly when its menu item
    /// is.
    /// </summary>
    public class ToolbarStateUpdater : ToolbarUpdateBase
    {
        private MainApp main;

        public ToolbarStateUpdater(MainApp main)
        {
            this.main = main;
        }

        /// <summary>
        /// Call after menu items change; buttons are not updated on their own.
        /// </summary>
        public void UpdateButtonStates()
        {
            // The first six buttons go through ButtonTextWriter.SetEnabled, while the rest set
            // Enabled directly.
            ButtonTextWriter.SetEnabled(this.main.Toolbar.OpenButton, MenuItemState.IsEnabled(this.main.OpenMenuItem, 870, 840), 905, 999);
            ButtonTextWriter.SetEnabled(this.main.Toolbar.StartButton, MenuItemState.IsEnabled(this.main.StartMenuItem, 397, 419), 715, 0x2a5);
            ButtonTextWriter.SetEnabled(this.main.Toolbar.StopButton, MenuItemState.IsEnabled(this.main.StopMenuItem, 980, 1018), 0x2b, 0x45);
            ButtonTextWriter.SetEnabled(this.main.Toolbar.AddButton, MenuItemState.IsEnabled(this.main.AddMenuItem, 0xf8, 0xd6), 0x298, 0x2f6);
            ButtonTextWriter.SetEnabled(this.main.Toolbar.EditButton, MenuItemState.IsEnabled(this.main.EditMenuItem, 0x3f6, 0x3d8), 0x2e2, 0x284);
            ButtonTextWriter.SetEnabled(this.main.Toolbar.RemoveButton, MenuItemState.IsEnabled(this.main.RemoveMenuItem, 0x300, 0x32e), 550, 0x248);
            this.main.Toolbar.PropertiesButton.Enabled = MenuItemState.IsEnabled(this.main.PropertiesMenuItem, 0x14b, 0x165);
            this.main.Toolbar.SecondaryViewButton.Enabled = this.main.SecondaryViewMenuItem.Enabled;
            this.main.Toolbar.PrimaryViewButton.Enabled = this.main.PrimaryViewMenuItem.Enabled;
            this.main.Toolbar.SearchButton.Enabled = this.main.SearchMenuItem.Enabled;
            // The toggle's pushed state comes from the document options rather than from a menu
            // item.
            this.main.Toolbar.SetTogglePushed(this.main.GetDocument().Options.ToggleChecked);
        }

        internal static Type GetObjectType(object value, int code1, int code2) => 
            value.GetType();

        internal static FileStream CreateFile(string path, int code1, int code2) => 
            File.Create(path);

        internal static long GetStreamLength(Stream stream, int code1, int code2) => 
            stream.Length;

        /// <summary>
        /// Used by ResetToolbar to read the toggle's state after the view changes.
        /// </summary>
        internal static bool IsPushed(ToolBarButton button, int code1, int code2) => 
            button.Pushed;
    }
}
