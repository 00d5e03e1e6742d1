/*
 * Routes toolbar clicks from the main window either to launching an external process or to showing
 * a child form in one of two view kinds. A single child form is created on the first show request
 * and kept in a field, so later requests reuse it and only switch its view. On the first creation,
 * if two checks on the main window pass and its state is not minimized, the form goes through
 * NavigationToolBar.ShowModalForm and the main window is then laid out and refreshed. Otherwise
 * the form is shown with Show, centered on its parent and brought to the front.
 */
using System;
using System.Windows.Forms;
using DamLinkHandler;

namespace App.Helpers
{
	public class ShellController
	{

			public ShellController(MainWindow mainWindow)
			{
					this.mainWindow = mainWindow;
			}

			public void OnToolbarClick(object sender, System.EventArgs e)
			{
					// The sender is compared by reference with three main-window members, and a
					// click from any other sender does nothing.
					if (sender == this.mainWindow.yu)
					{
							OpenUrl();
					}
					else if (sender == this.mainWindow.yx)
					{
							this.ShowPrimaryView();
					}
					else if (sender == this.mainWindow.yw)
					{
							this.ShowSecondaryView();
					}
			}
			public static void OpenUrl() {
					// Any exception from building the argument or starting the process is caught
					// and discarded, so a failed launch returns normally.
					try {
				    System.Diagnostics.Process.Start(Concatenator.Ⴐ(SettingsStore.SettingEntry.GetStartupPath(842, 829),
						AsyncWebOperation.LookupSecondaryString(716927123, 7),
						37,
						102));
					}
					catch {}
			}



        public void ShowPrimaryView()
        {
            this.ShowView(ChildForm.ViewKind.Ⴍ);

        }



        public void ShowSecondaryView()
        {
            this.ShowView(ChildForm.ViewKind.Ⴓ);

        }



        public void ShowView(ChildForm.ViewKind kind)
        {
            // Records whether this call built the form, because the ShowModalForm branch is only
            // taken on the first display.
            bool isNew = false;
            if (this.childForm == null)
            {
                this.childForm = new ChildForm(this.mainWindow.ႰႰ(), this.mainWindow);
                isNew = true;
            }
            this.childForm.Ⴈ();
            this.childForm.Ⴃ(kind);
            // All three conditions must hold, and they are checked in order, so the window-state
            // call runs only when the earlier checks pass.
            if (isNew
                && ConfigChecker.Ⴄ(this.mainWindow, 792, 882)
                && j.NativeHelper.ႠႥ(this.mainWindow, 736, 727) != FormWindowState.Minimized)
            {
                NavigationToolBar.ShowModalForm(this.childForm, this.mainWindow, 921, 955);
                WindowLayout.Ⴄ(this.mainWindow, 404, 506);
                WindowRefresher.Ⴐ(this.mainWindow, 547, 625);
                // Returning here skips the Show, Activate and BringToFront calls below.
                return;
            }
            // Later calls, and a first call whose checks fail, reach this point and show the same
            // instance with Show.
            this.childForm.StartPosition = FormStartPosition.CenterParent;
            this.childForm.Show();
            this.childForm.Activate();
            this.childForm.BringToFront();

        }

        internal static string GetAbsoluteUriText(Uri uri, int key1, int key2)
        {
            return uri.AbsoluteUri;
        }

        internal static IntPtr AllocateAnsiString(string text, int key1, int key2)
        {
            return System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(text);
        }

        private MainWindow mainWindow;



        /// <summary>
        /// Nothing in this class sets it back to null, so one instance serves every later ShowView
        /// call.
        /// </summary>
        private ChildForm childForm = null;
    }
}
