/*
 * Sends menu clicks from the main form to a browser launch or to a view of one child form. That
 * child form is created on first use and then kept for reuse.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace App.ControlStyling
{
    public class WindowController
    {
        private MainForm mainForm;
        private ChildForm childForm = null;

        public WindowController(MainForm form)
        {
            mainForm = form;
        }

        public void HandleClick(object sender, EventArgs e)
        {
            // The sender is compared by reference with the three menu items. Any other sender is
            // ignored.
            if (sender == (object)mainForm.WebsiteItem)
                OpenInBrowser();
            else if (sender == (object)mainForm.StartItem)
                this.ShowStartView();
            else if (sender == (object)mainForm.SettingsItem)
                this.ShowSettingsView();
        }

        public static void OpenInBrowser()
        {
            try
            {
                // Any exception from Process.Start is swallowed, so a failed launch has no effect
                // on the caller.
                System.Diagnostics.Process.Start(PathJoiner.Join(ConfigNames.GetString(191, 215), ButtonCodes.GetString(620427360, 6), 975, 927));
            }
            catch
            {
            }
        }

        public void ShowStartView()
        {
            this.ShowView(ChildForm.ViewKind.Start);
        }

        public void ShowSettingsView()
        {
            this.ShowView(ChildForm.ViewKind.Settings);
        }

        public void ShowView(ChildForm.ViewKind kind)
        {
            // The flag marks that the child form was created in this call. Only a newly created
            // form can take the bound path below.
            bool flag = false;
            if (this.childForm == null)
            {
                this.childForm = new ChildForm(this.mainForm.GetContext(), this.mainForm);
                flag = true;
            }
            // Prepare and SelectView run on every call, on the new form or on the reused one.
            this.childForm.Prepare();
            this.childForm.SelectView(kind);
            // The bound path runs only if the check passes and the main form is not minimized.
            // That path returns without calling Show. In every other case the child form is
            // centered and shown on its own.
            if (flag && ConditionChecker.Check(this.mainForm, 747, 720) && PathJoiner.GetWindowState(this.mainForm, 405, 507) != FormWindowState.Minimized)
            {
                FormBinder.Bind(this.childForm, this.mainForm, 1021, 1004);
                FormSetup.Apply(this.mainForm, 1000, 1009);
                ViewDisposer.Release(this.mainForm, 948, 934);
                return;
            }
            this.childForm.StartPosition = FormStartPosition.CenterScreen;
            this.childForm.Show();
            this.childForm.Activate();
            this.childForm.BringToFront();
        }

        internal static bool QueueWork(WaitCallback callback, object state, int check1, int check2)
        {
            return ThreadPool.QueueUserWorkItem(callback, state);
        }

        internal static StreamWriter CreateTextWriter(string path, int check1, int check2)
        {
            // File.CreateText creates the file or overwrites an existing one, and writes UTF-8.
            return File.CreateText(path);
        }

        internal static ToolBarButtonStyle GetButtonStyle(ToolBarButton button, int check1, int check2)
        {
            return button.Style;
        }
    }
}
