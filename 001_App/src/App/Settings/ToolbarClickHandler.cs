/*
 * Translates toolbar button clicks into actions on the main form's presenters and controllers. It
 * also re-syncs icons and tooltip state when the thirteenth button is clicked. The handler keeps a
 * reference to the main form and reaches every button and collaborator through it. Each static
 * helper performs one framework call only when the XOR of its last two arguments matches a fixed
 * value. Any other combination loops forever. SetControlVisible is also used by
 * PreviewLauncher.ApplyPreviewMode.
 */
using System.Windows.Forms;

namespace App.Settings
{
    public class ToolbarClickHandler
    {
        private MainForm2 mainForm;
        public ToolbarClickHandler(MainForm2 mainForm)
        {
            this.mainForm = mainForm;
        }

        /// <summary>
        /// The incoming sender is overwritten with the button taken from the event arguments, so
        /// the object that raised the event does not matter. Buttons are compared by reference. A
        /// click on a button not listed here falls through every branch and does nothing.
        /// </summary>
        public void OnToolbarButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            sender = UserSettings2.GetClickedButton(e, 498, 464);
            if (sender == this.mainForm.ToolBarControl.FirstButton)
            {
                this.mainForm.ItemPresenter.ApplyDialogResult();
            }
            else if (sender == this.mainForm.ToolBarControl.SecondButton)
            {
                this.mainForm.ProgressPresenter.OnStatusBar();
            }
            else if (sender == this.mainForm.ToolBarControl.ThirdButton)
            {
                this.mainForm.ProgressPresenter.OnToolbar();
            }
            else if (sender == this.mainForm.ToolBarControl.FourthButton)
            {
                this.mainForm.ScheduleController.RemoveCompleted();
            }
            else if (sender == this.mainForm.ToolBarControl.FifthButton)
            {
                this.mainForm.ScheduleController.FilterFinished();
            }
            else if (sender == this.mainForm.ToolBarControl.SixthButton)
            {
                this.mainForm.ProgressPresenter.OnViewDetails();
            }
            else if (sender == this.mainForm.ToolBarControl.SeventhButton)
            {
                this.mainForm.ScheduleController.ClearFinished(false);
            }
            else if (sender == this.mainForm.ToolBarControl.EighthButton)
            {
                // The eighth and ninth buttons call HidePreview and ShowPreview.
                // ToolbarStateUpdater enables them from the same menu items that PreviewLauncher
                // maps to those actions.
                this.mainForm.StatusController.HidePreview();
            }
            else if (sender == this.mainForm.ToolBarControl.NinthButton)
            {
                this.mainForm.StatusController.ShowPreview();
            }
            else if (sender == this.mainForm.ToolBarControl.ThirteenthButton)
            {
                // The thirteenth button is handled locally rather than by another controller.
                this.RefreshToolbar();
            }
            else if (sender == this.mainForm.ToolBarControl.TenthButton)
            {
                this.mainForm.QueueController.OpenDataFolder();
            }
            else if (sender == this.mainForm.ToolBarControl.EleventhButton)
            {
                // The move buttons, enabled only in the download order view, move the selection
                // one place.
                this.mainForm.ProgressPresenter.MoveUp(false);
            }
            else if (sender == this.mainForm.ToolBarControl.TwelfthButton)
            {
                this.mainForm.ProgressPresenter.MoveDown(false);
            }
        }
        /// <summary>
        /// Icons are swapped first. The tooltip state is then taken from whether the thirteenth
        /// button currently reads as active, so it reflects the button right after each click.
        /// </summary>
        public void RefreshToolbar()
        {
            this.mainForm.SwapImageIcons();
            this.mainForm.ToolBarControl.SetTooltipState(IntervalScheduler.IsToolButtonActive(this.mainForm.ToolBarControl.ThirteenthButton, 798, 890));
        }
        /// <summary>
        /// Sets the redirect flag only when the key XOR is 33, for example with keys 32 and 1.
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

        /// <summary>
        /// Returns the control's location only for key XOR 64. Point is a struct, so the caller
        /// gets a copy.
        /// </summary>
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
        /// A key XOR of 77 brings the control to front, and 78 hides it. ApplyPreviewMode passes
        /// 994 and 943, whose XOR is 77.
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
        /// Returns the framework's shared red pen for key XOR 12. The caller does not own it and
        /// must not dispose it.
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

        /// <summary>
        /// Assigns the image list for key XOR 84. Each node's image indexes refer into this list.
        /// </summary>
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

        /// <summary>
        /// Sets whether the started process gets a window, for key XOR 38.
        /// </summary>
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
