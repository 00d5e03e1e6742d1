/*
 * Routes events from the download window's context menu, its items and the task list to actions on
 * the main form. OnChanged sorts each event by sender type. When the context menu opens,
 * UpdateMenuItems copies state from the main form's menu items onto the context menu. A clicked
 * item is matched against the menu's fields to choose a ProgressPresenter action, and a list view
 * event goes to OnSelectionChanged. The static helpers at the end return framework values
 * directly.
 */
using System;
using System.IO;
using Velrinia.Application.DownloadAcceleratorManager;
using System.Windows.Forms;
using System.Management;

namespace App.Settings
{
    public class MenuController2 : IChangeNotifier
    {
		private MainForm2 mainForm;
		private GroupStyler menu;
		/// <summary>
		/// Both references are stored unchecked, so a null argument only shows up when the first
		/// event arrives.
		/// </summary>
		public MenuController2(MainForm2 mainForm, GroupStyler menu)
		{
			this.mainForm = mainForm;
			this.menu = menu;
		}

		public void OnChanged(object sender, EventArgs e)
		{
			if (sender is ContextMenu) {
				this.UpdateMenuItems();
			}
			else if (sender is MenuItem) {
				// Matching is by reference, so only the exact item instances held by the menu
				// trigger an action; any other item is ignored. OnStatusBar is reached from two
				// items, with and without the true argument.
				if (sender == menu.nw)
					mainForm.ProgressPresenter.OnToolbar();
				else if (sender == menu.nx)
					mainForm.ProgressPresenter.OnStatusBar();
				else if (sender == menu.ny)
					mainForm.ProgressPresenter.OpenSelected();
				else if (sender == menu.nz)
					mainForm.ProgressPresenter.OpenSelectedFolder();
				else if (sender == menu.ႣႥ)
					mainForm.ProgressPresenter.MoveToTop();
				else if (sender == menu.ႣႭ)
					mainForm.ProgressPresenter.MoveToBottom();
				else if (sender == menu.oa)
					mainForm.ProgressPresenter.OnViewDetails();
				else if (sender == menu.ႣႰ)
					mainForm.ProgressPresenter.OnStatusBar(true);
				else if (sender == menu.ob)
					mainForm.ProgressPresenter.OnPanel(false);
				else if (sender == menu.oc)
					mainForm.ProgressPresenter.CheckFile();
				else if (sender == menu.ႣႠ)
					mainForm.ProgressPresenter.ToggleScheduled();
				else if (sender == menu.ႣႣ)
					mainForm.ProgressPresenter.ShowProperties();
			}
			else if (sender is ListView)
			{
				this.OnSelectionChanged(sender, e);
			}
		}

		public void UpdateMenuItems()
		{
			GraphicsFactory.ႭႭ(menu.nw, ProgressBar2.ReadMenuItemFlag(mainForm.ToolbarMenuItem, 927, 981), 656, 711);
			GraphicsFactory.ႭႭ(menu.nx, ProgressBar2.ReadMenuItemFlag(mainForm.StatusBarMenuItem, 927, 981), 537, 590);
			GraphicsFactory.ႭႭ(menu.ny, ProgressBar2.ReadMenuItemFlag(mainForm.SidebarMenuItem, 807, 877), 773, 850);
			GraphicsFactory.ႭႭ(menu.nz, ProgressBar2.ReadMenuItemFlag(mainForm.ViewCategoriesMenuItem, 770, 840), 954, 1005);
			GraphicsFactory.ႭႭ(menu.ႣႥ, ProgressBar2.ReadMenuItemFlag(mainForm.AboutMenuItem, 527, 581), 550, 625);
			GraphicsFactory.ႭႭ(menu.ႣႭ, ProgressBar2.ReadMenuItemFlag(mainForm.HelpRootMenuItem, 464, 410), 925, 970);
			GraphicsFactory.ႭႭ(menu.oa, ProgressBar2.ReadMenuItemFlag(mainForm.ViewDetailsMenuItem, 1006, 932), 398, 473);
			GraphicsFactory.ႭႭ(menu.ႣႰ, ProgressBar2.ReadMenuItemFlag(mainForm.DownloadsRootMenuItem, 306, 376), 284, 331);
			// From here on, items take only Enabled from their main form counterparts, except ႣႠ,
			// which also copies Checked.
			menu.ob.Enabled = mainForm.ViewGridMenuItem.Enabled;
			menu.oc.Enabled = mainForm.ViewIconsMenuItem.Enabled;
			menu.ႣႠ.Enabled = mainForm.ViewSortMenuItem.Enabled;
			menu.ႣႠ.Checked = mainForm.ViewSortMenuItem.Checked;
			menu.ႣႣ.Enabled = mainForm.ViewRefreshMenuItem.Enabled;
			// The task-specific step runs only when a task is selected; otherwise the item keeps
			// the state set above.
			DownloadTask task = mainForm.GetSelectedItem();
			if (task != null)
				ControlLayout.Ⴃ((object)menu.ny, (CheckBox)null, task);
		}

		public void OnSelectionChanged(object sender, System.EventArgs e)
		{
			if (sender is ListView)
			{
				System.Windows.Forms.ListView.SelectedListViewItemCollection selected = UserSettings.GetSelectedItems((ListView)sender, 611, 557);
				// An empty selection does nothing.
				if (selected.Count == 0)
					return;
				// Only the first selected row counts, and its tag must hold a DownloadTask for the
				// cast to succeed.
				DownloadTask task = (DownloadTask)TunnelResponse.GetItemTag(selected[0], 232, 193);
				// A completed task opens its file using the task's cookie and path; every other
				// state goes to ControlLayout.Ⴅ instead.
				if (task.State == DownloadTask.TaskState.Completed)
				{
					MessageBoxHelper.OpenFile(mainForm, task.Cookie, task.FilePath);
					return;
				}
				ControlLayout.Ⴅ(task, mainForm);
			}
		}

		internal static void ExitApplication(int key1, int key2)
		{
			// Closes the windows without their Closing event, which .NET's Application.Exit does
			// not raise either; Mono's does, and MainForm2.OnClosing then cancels the exit.
			Application.ExitThread();
		}

		/// <summary>
		/// Directory.GetFiles lists files only, not subfolders, and throws if the path does not
		/// exist.
		/// </summary>
		internal static string[] GetFileList(string path, int key1, int key2)
		{
			return Directory.GetFiles(path);
		}

		internal static TreeNodeCollection GetChildNodes(TreeNode node, int key1, int key2)
		{
			return node.Nodes;
		}

		internal static IntPtr GetMessageParam(ref Message message, int key1, int key2)
		{
			return message.LParam;
		}
    }
}
