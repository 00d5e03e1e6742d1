using System.Windows.Forms;

namespace App.Settings
{
    /// <summary>
    /// Routes toolbar clicks to the presenter or controller that owns each action, and keeps the
    /// icon mode in step with the icons button.
    /// </summary>
    public class ToolbarClickHandler
    {
        private MainForm2 mainForm;
        public ToolbarClickHandler(MainForm2 mainForm)
        {
            this.mainForm = mainForm;
        }

        /// <summary>
        /// The incoming sender is replaced by the resolved button, so each comparison below is
        /// against the button that was clicked. A click matching no button does nothing.
        /// </summary>
        public void OnToolbarButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            sender = UserSettings2.GetClickedButton(e, 498, 464);
            if (sender == this.mainForm.ToolBarControl.NewDownloadButton)
            {
                this.mainForm.ItemPresenter.OnNewDownload();
            }
            else if (sender == this.mainForm.ToolBarControl.StatusBarButton)
            {
                this.mainForm.ProgressPresenter.OnStatusBar();
            }
            else if (sender == this.mainForm.ToolBarControl.ToolbarButton)
            {
                this.mainForm.ProgressPresenter.OnToolbar();
            }
            else if (sender == this.mainForm.ToolBarControl.FilterActiveButton)
            {
                this.mainForm.ScheduleController.OnFilterActive();
            }
            else if (sender == this.mainForm.ToolBarControl.FilterAllButton)
            {
                this.mainForm.ScheduleController.OnFilterAll();
            }
            else if (sender == this.mainForm.ToolBarControl.ViewDetailsButton)
            {
                this.mainForm.ProgressPresenter.OnViewDetails();
            }
            else if (sender == this.mainForm.ToolBarControl.FilterDoneButton)
            {
                // The false argument is passed through as it stands; the matching menu path may
                // pass a different value.
                this.mainForm.ScheduleController.OnFilterDone(false);
            }
            else if (sender == this.mainForm.ToolBarControl.ToolsFourButton)
            {
                this.mainForm.StatusController.OnToolsFour();
            }
            else if (sender == this.mainForm.ToolBarControl.ToolsFiveButton)
            {
                this.mainForm.StatusController.OnToolsFive();
            }
            else if (sender == this.mainForm.ToolBarControl.IconsButton)
            {
                this.RefreshToolbar();
            }
            else if (sender == this.mainForm.ToolBarControl.QueueButton)
            {
                this.mainForm.QueueController.OnQueue();
            }
            else if (sender == this.mainForm.ToolBarControl.AltStatusBarButton)
            {
                // The alternate status bar and panel buttons reuse the same presenter actions with
                // false, so they share behaviour with the primary buttons.
                this.mainForm.ProgressPresenter.OnStatusBar(false);
            }
            else if (sender == this.mainForm.ToolBarControl.AltPanelButton)
            {
                this.mainForm.ProgressPresenter.OnPanel(false);
            }
        }
        /// <summary>
        /// Swaps the icon images first, then sets the icons mode from the button's current active
        /// state, so the mode follows the state the click left behind.
        /// </summary>
        public void RefreshToolbar()
        {
            this.mainForm.SwapImageIcons();
            this.mainForm.ToolBarControl.SetIconsMode(IntervalScheduler.IsToolButtonActive(this.mainForm.ToolBarControl.IconsButton, 798, 890));
        }
        /// <summary>
        /// Every guarded helper here acts only when key2 XOR key1 equals its expected value. Any
        /// other pair spins forever and never returns, so callers must pass a matching pair.
        /// </summary>
        internal static void SetAllowAutoRedirect(System.Net.HttpWebRequest request, bool allow, int key1, int key2)
        {
            if ((key2 ^ key1) == 33)
            {
                request.AllowAutoRedirect = allow;
                return;
            }
            while (true)
            {
            }
        }

        internal static System.Drawing.Point GetControlLocation(System.Windows.Forms.Control control, int key1, int key2)
        {
            if ((key2 ^ key1) == 64)
            {
                return control.Location;
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// The key pair selects the action. For example, 994 XOR 943 = 77 brings the control to the
        /// front, and a result of 78 hides it.
        /// </summary>
        internal static void SetControlVisible(System.Windows.Forms.Control control, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 77:
                    control.BringToFront();
                    return;
                case 78:
                    control.Hide();
                    return;
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Returns the shared system red pen, which callers must not dispose.
        /// </summary>
        internal static System.Drawing.Pen GetRedPen(int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 12:
                    return System.Drawing.Pens.Red;
            }
            while (true)
            {
            }
        }

        internal static void SetTreeImageList(System.Windows.Forms.TreeView tree, System.Windows.Forms.ImageList images, int key1, int key2)
        {
            if ((key2 ^ key1) == 84)
            {
                tree.ImageList = images;
                return;
            }
            while (true)
            {
            }
        }

        internal static void SetTreeScrollable(System.Windows.Forms.TreeView tree, bool scrollable, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 53:
                    tree.Scrollable = scrollable;
                    return;
            }
            while (true)
            {
            }
        }

        internal static void SetCreateNoWindow(System.Diagnostics.ProcessStartInfo startInfo, bool createNoWindow, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 38:
                    startInfo.CreateNoWindow = createNoWindow;
                    return;
            }
            while (true)
            {
            }
        }

    }
}
