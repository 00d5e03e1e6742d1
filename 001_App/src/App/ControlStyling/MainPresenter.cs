/*
 * Routes command events from the host form to either starting a process or showing a settings
 * window on a chosen page. The settings window is created on first use and then reused. Only the
 * call that creates it may place it through the host-relative path; every other call centers it on
 * the screen and brings it forward. The static helpers each forward one framework call and ignore
 * both int keys.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Net;

namespace App.ControlStyling
{
    public class MainPresenter
    {
        #region Construction

        private HostForm host;
        /// <summary>
        /// Stays null until the first Navigate call, then holds the same instance for later calls.
        /// </summary>
        private SettingsForm settingsForm = null;

        public MainPresenter(HostForm form)
        {
            host = form;
        }
        #endregion

        /// <summary>
        /// Senders are matched by reference to host members, and a sender that matches none of them
        /// is ignored.
        /// </summary>
        public void HandleCommand(object sender, EventArgs e)
        {
            if (sender == host.ႳႷ)
            {
                OpenLink();
                return;
            }
            if (sender == host.ႳႣ)
            {
                NavigateForward();
                return;
            }
            if (sender == host.ႳႭ)
            {
                NavigateBack();
                return;
            }
        }

        public static void OpenLink()
        {
            try
            {
                // Any exception from starting the process is swallowed, so a failure has no
                // visible effect.
                Process.Start(ControlsHelper.ႭႨ(StringSlicer.Ⴀ(997, 964), ResourceStringsC.Ⴅ(259492322, 6), 388, 478));
            }
            catch { }
        }

        public void NavigateForward()
        {
            Navigate(SettingsForm.PageTarget.Ⴐ);
        }

        public void NavigateBack()
        {
            Navigate(SettingsForm.PageTarget.Ⴃ);
        }

        public void Navigate(SettingsForm.PageTarget target)
        {
            // Records whether this call built the form, so the host-relative placement can only
            // happen on the first call.
            bool created = false;
            if (settingsForm == null)
            {
                created = true;
                settingsForm = new SettingsForm(host.ႭႭ(), host);
            }
            settingsForm.Ⴗ();
            settingsForm.Ⴃ(target);

            // Placement through ႤႠ.Ⴍ happens only on creation, when ႨႭ.ႰႷ returns true and the
            // host is not minimized. In every other case the method falls through to the centered
            // Show below.
            if (created && ႨႭ.ႰႷ(host, 39, 96))
            {
                if (ႳႥ.ႨႣ(host, 308, 352) != FormWindowState.Minimized)
                {
                    ႤႠ.Ⴍ(settingsForm, host, 280, 317);
                    ႠႷ.Ⴗ(host, 605, 560);
                    ControlRefresher.Ⴍ(host, 470, 454);
                    return;
                }
            }
            settingsForm.StartPosition = FormStartPosition.CenterScreen;
            settingsForm.Show();
            settingsForm.Activate();
            settingsForm.BringToFront();
        }

        /// <summary>
        /// Like the helpers below, this forwards one call and never reads key1 or key2.
        /// </summary>
        internal static void AbortRequest(WebRequest request, int key1, int key2)
        {
            request.Abort();
        }

        internal static void SortListView(ListView view, int key1, int key2)
        {
            view.Sort();
        }

        internal static void SetImageSize(ImageList images, Size size, int key1, int key2)
        {
            images.ImageSize = size;
        }

        internal static Icon GetIcon(Form form, int key1, int key2)
        {
            return form.Icon;
        }

        internal static void SetWorkingDirectory(ProcessStartInfo startInfo, string directory, int key1, int key2)
        {
            startInfo.WorkingDirectory = directory;
        }
    }
}
