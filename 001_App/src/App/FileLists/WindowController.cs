namespace App.FileLists
{
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Drawing;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Owns at most one viewer window, created on first request and reused for every later request
    /// in either mode.
    /// </summary>
    public class WindowController
    {
        private MainApp main;
        private ViewerForm viewer = null;

        public WindowController(MainApp main)
        {
            this.main = main;
        }

        /// <summary>
        /// Menu items are compared by reference; a sender matching none of them does nothing.
        /// </summary>
        public void OnButtonClick(object sender, EventArgs e)
        {
            if (sender == this.main.LaunchMenuItem)
            {
                LaunchExternal();
            }
            else if (sender == this.main.PrimaryViewMenuItem)
            {
                this.ShowPrimary();
            }
            else if (sender == this.main.SecondaryViewMenuItem)
            {
                this.ShowSecondary();
            }
        }

        /// <summary>
        /// Any exception from starting the process is swallowed, so a failed launch leaves no error
        /// and no message.
        /// </summary>
        public static void LaunchExternal()
        {
            try
            {
                Process.Start(PathJoiner.Combine(StringTable.Get(0x1d5, 0x193), StringMatcher.GetString(0x78448a5, 5), 0x15c, 0x12d));
            }
            catch
            {
            }
        }

        public void ShowPrimary()
        {
            this.ShowWindow(ViewerForm.ViewerMode.Primary);
        }

        public void ShowSecondary()
        {
            this.ShowWindow(ViewerForm.ViewerMode.Secondary);
        }

        /// <summary>
        /// Content is refreshed and the mode set on every call, so a reused window shows current
        /// data in the requested mode.
        /// </summary>
        public void ShowWindow(ViewerForm.ViewerMode mode)
        {
            bool created = false;
            if (this.viewer == null)
            {
                this.viewer = new ViewerForm(this.main.GetDocument(), this.main);
                created = true;
            }
            this.viewer.RefreshContent();
            this.viewer.SetMode(mode);
            // Only a newly created viewer is shown with the main form as owner, and only while the
            // main form is visible and not minimized.
            if (created && FormCheckHelper.IsVisible(this.main, 207, 252) && FormStateHelper.GetWindowState(this.main, 761, 672) != FormWindowState.Minimized)
            {
                FormOwnerHelper.ShowWithOwner(this.viewer, this.main, 4, 76);
                ControlInspector.Inspect(this.main, 0x14d, 0x153);
                ImportOptions.Apply(this.main, 0x38, 50);
                // Returning here skips the centering and activation below.
                return;
            }
            // A reused viewer, or one created while the main form is hidden or minimized, is
            // centered on screen, then activated and brought to the front.
            this.viewer.StartPosition = FormStartPosition.CenterScreen;
            this.viewer.Show();
            this.viewer.Activate();
            this.viewer.BringToFront();
        }

        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle, int code1, int code2) => 
            Type.GetTypeFromHandle(handle);

        internal static void SetRegistryValue(RegistryKey key, string name, object value, int code1, int code2)
        {
            key.SetValue(name, value);
        }

        internal static void BringControlToFront(Control control, int code1, int code2)
        {
            control.BringToFront();
        }

        internal static int GetControlHeight(Control control, int code1, int code2) => 
            control.Height;

        internal static void ResumeThread(Thread thread, int code1, int code2)
        {
            thread.Resume();
        }

        internal static void SetTextAlignment(TextBox textBox, HorizontalAlignment alignment, int code1, int code2)
        {
            textBox.TextAlign = alignment;
        }

        internal static bool FocusControl(Control control, int code1, int code2) => 
            control.Focus();

        internal static void SetTransparentColor(ImageList imageList, Color color, int code1, int code2)
        {
            imageList.TransparentColor = color;
        }

        internal static MethodInfo FindMethod(Type type, string name, BindingFlags flags, int code1, int code2) => 
            type.GetMethod(name, flags);

        internal static void ApplicationHost(ToolBarButton button, ToolBarButtonStyle style, int code1, int code2)
        {
            button.Style = style;
        }

        internal static IComparer GetListViewSorter(ListView listView, int code1, int code2) => 
            listView.ListViewItemSorter;
    }
}
