/*
 * Dispatches toolbar clicks to the main form's command objects by comparing the clicked button, in
 * a fixed order, with each known toolbar button. Several buttons share one command and differ only
 * by an argument: QuickOpen calls Open(false), StartQuiet calls Start(false) and Restart is called
 * with false. The side panel button toggles the panel and then passes the button's pushed state to
 * the toolbar. The static helpers wrap the string calls ToLower, Concat and Format.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
namespace App.Links
{
	public class ToolBarController
	{
		private MainForm mainForm;

		public ToolBarController(MainForm mainForm)
		{
			this.mainForm = mainForm;
		}

		public void OnToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// The event's sender is not the clicked button, so it is replaced with e.Button before
			// the reference comparisons; a button that matches nothing is ignored.
			sender = e.Button;
			if (sender == this.mainForm.ToolBar.AddButton)
			{
				this.mainForm.EntryCommands.Add();
				return;
			}
			if (sender == this.mainForm.ToolBar.StartButton)
			{
				this.mainForm.TaskCommands.Start();
				return;
			}
			if (sender == this.mainForm.ToolBar.StopButton)
			{
				this.mainForm.TaskCommands.Stop();
				return;
			}
			if (sender == this.mainForm.ToolBar.OpenButton)
			{
				this.mainForm.ItemCommands.Open();
				return;
			}
			if (sender == this.mainForm.ToolBar.OpenFolderButton)
			{
				this.mainForm.ItemCommands.OpenFolder();
				return;
			}
			if (sender == this.mainForm.ToolBar.DeleteButton)
			{
				this.mainForm.TaskCommands.Delete();
				return;
			}
			if (sender == this.mainForm.ToolBar.QuickOpenButton)
			{
				// This is the same Open command as the Open button, called with false.
				this.mainForm.ItemCommands.Open(false);
				return;
			}
			if (sender == this.mainForm.ToolBar.SettingsButton)
			{
				this.mainForm.Menus.ShowSettingsPage();
				return;
			}
			if (sender == this.mainForm.ToolBar.MainPageButton)
			{
				this.mainForm.Menus.ShowMainPage();
				return;
			}
			if (sender == this.mainForm.ToolBar.SidePanelButton)
			{
				this.RefreshToolBar();
				return;
			}
			if (sender == this.mainForm.ToolBar.ToolsButton)
			{
				this.mainForm.ToolCommands.Run();
				return;
			}
			if (sender == this.mainForm.ToolBar.RestartButton)
			{
				this.mainForm.TaskCommands.Restart(false);
				return;
			}
			if (sender == this.mainForm.ToolBar.StartQuietButton)
			{
				// This is the same Start command as the Start button, called with false. It is the
				// last check, so no return follows.
				this.mainForm.TaskCommands.Start(false);
			}
		}

		public void RefreshToolBar()
		{
			// The panel is toggled first, and the toolbar is then given the value that IsPushed
			// reports for the side panel button.
			this.mainForm.ToggleSidePanel();
			this.mainForm.ToolBar.SetSidePanelVisible(AsyncWebRequestState.IsPushed(this.mainForm.ToolBar.SidePanelButton, 368, 331));
		}

		internal static string ToLowerText(string text, int key1, int key2)
		{
			// This uses the current culture, and a null text throws NullReferenceException.
			return text.ToLower();
		}

		internal static string ConcatText(object first, object second, object third, int key1, int key2)
		{
			// string.Concat treats null arguments as empty strings.
			return string.Concat(first, second, third);
		}

		internal static string FormatText(string format, object[] args, int key1, int key2)
		{
			// Throws FormatException when a placeholder index is not less than the length of args.
			return string.Format(format, args);
		}
	}
}
