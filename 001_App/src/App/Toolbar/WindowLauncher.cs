/*
 * Starts an external process and shows or hides a single child window for the host.
 * OnLaunchButtonClick matches the sender against host.yw, yz and yy. ShowChildWindow and
 * HideChildWindow both go through SetChildWindowMode, which creates the ChildWindow on first use
 * and reuses it on every later call.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Diagnostics;

namespace App.Toolbar
{
    public class WindowLauncher
    {
        private ApplicationHost host;
        private ChildWindow childWindow = null;

        public WindowLauncher(ApplicationHost host)
        {
            this.host = host;
        }

        public void OnLaunchButtonClick(Object sender, EventArgs e)
        {
            if (sender == this.host.yw)
            {
                OpenLink();
            }
            else if (sender == this.host.yz)
            {
                this.ShowChildWindow();
            }
            else if (sender == this.host.yy)
            {
                this.HideChildWindow();
            }
        }

        public static void OpenLink()
        {
            try
            {
                // Any exception thrown while building the target or starting the process is
                // swallowed, so the caller never sees a failed launch.
                Process.Start(PathBuilder.Ⴐ(ResourceLookup.Ⴈ(746, 678), TextLookup.Ⴅ(428950891, 3), 440, 488));
            }
            catch
            {
            }
        }

        public void ShowChildWindow()
        {
            this.SetChildWindowMode(ChildWindow.ChildWindowMode.Ⴗ);
        }

        public void HideChildWindow()
        {
            this.SetChildWindowMode(ChildWindow.ChildWindowMode.Ⴐ);
        }

        public void SetChildWindowMode(ChildWindow.ChildWindowMode mode)
        {
            bool created = false;
            if (childWindow == null)
            {
                childWindow = new ChildWindow(this.host.ႰႰ(), this.host);
                created = true;
            }

            // Ⴍ runs before the mode is applied on every call, whether the window was just created
            // or reused.
            childWindow.Ⴍ();
            childWindow.Ⴄ(mode);

            // This branch applies only on the call that creates the window, and only when
            // ReadControlState returns true and the host is not minimized. The window then goes to
            // the helper calls and the method returns without calling Show. A reused window or a
            // minimized host takes the centered Show path below.
            if (created && MainForm.ReadControlState(this.host, 1015, 926) && this.host.WindowState != FormWindowState.Minimized)
            {
                FormHelper.ႠႭ(childWindow, this.host, 731, 695);
                WindowLayout.Ⴜ(this.host, 729, 655);
                ControlHelper.ႳႳ(this.host, 695, 668);
                return;
            }

            childWindow.StartPosition = FormStartPosition.CenterParent;
            childWindow.Show();
            childWindow.Activate();
            childWindow.BringToFront();
        }
    }
}
