namespace App.FileLists
{
    using Microsoft.Win32;
    using System;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Routes toolbar clicks to command objects owned by the main application and keeps the toggle
    /// button's pushed state in step with the view.
    /// </summary>
    public class ToolbarRouter
    {
        private MainApp main;

        public ToolbarRouter(MainApp main)
        {
            this.main = main;
        }

        /// <summary>
        /// Buttons are matched by reference, so a button not listed here is ignored and nothing
        /// happens.
        /// </summary>
        public void OnToolbarClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The incoming sender is replaced by the button resolved from the event arguments, so
            // only the clicked button decides the branch.
            sender = PathJoiner.GetButton(e, 818, 867);
            if (sender == this.main.Toolbar.OpenButton)
            {
                this.main.FileCommands.Open();
            }
            else if (sender == this.main.Toolbar.StartButton)
            {
                this.main.QueueCommands.Start();
            }
            else if (sender == this.main.Toolbar.StopButton)
            {
                this.main.QueueCommands.Stop();
            }
            else if (sender == this.main.Toolbar.AddButton)
            {
                this.main.ItemCommands.Add();
            }
            else if (sender == this.main.Toolbar.EditButton)
            {
                this.main.ItemCommands.Edit();
            }
            else if (sender == this.main.Toolbar.RemoveButton)
            {
                this.main.QueueCommands.Remove();
            }
            else if (sender == this.main.Toolbar.PropertiesButton)
            {
                // Passes false to ShowProperties, the same argument every toolbar click sends
                // here.
                this.main.ItemCommands.ShowProperties(false);
            }
            else if (sender == this.main.Toolbar.SecondaryViewButton)
            {
                this.main.Windows.ShowSecondary();
            }
            else if (sender == this.main.Toolbar.PrimaryViewButton)
            {
                this.main.Windows.ShowPrimary();
            }
            else if (sender == this.main.Toolbar.ToggleButton)
            {
                this.ResetToolbar();
            }
            else if (sender == this.main.Toolbar.SearchButton)
            {
                this.main.SearchCommands.Find();
            }
            else if (sender == this.main.Toolbar.MoveUpButton)
            {
                // MoveUp and MoveDown also take false from the toolbar.
                this.main.QueueCommands.MoveUp(false);
            }
            else if (sender == this.main.Toolbar.MoveDownButton)
            {
                this.main.QueueCommands.MoveDown(false);
            }
        }

        /// <summary>
        /// Order matters: the view is toggled first, then the pushed state is read back from the
        /// button and reapplied through SetTogglePushed.
        /// </summary>
        public void ResetToolbar()
        {
            this.main.ToggleView();
            this.main.Toolbar.SetTogglePushed(ToolbarStateUpdater.IsPushed(this.main.Toolbar.ToggleButton, 826, 869));
        }

        /// <summary>
        /// The int pairs on these static helpers are unused; each call only forwards to the
        /// framework member.
        /// </summary>
        internal static RegistryKey OpenKey(RegistryKey key, string name, int code1, int code2) => 
            key.OpenSubKey(name);

        internal static object GetTag(ListViewItem item, int code1, int code2) => 
            item.Tag;

        internal static void ExitApplication(int code1, int code2)
        {
            Application.Exit();
        }

        internal static void RaiseEvent(EventHandler handler, object sender, EventArgs e, int code1, int code2)
        {
            handler(sender, e);
        }

        internal static string[] ListFiles(string path, string pattern, int code1, int code2) => 
            Directory.GetFiles(path, pattern);
    }
}
