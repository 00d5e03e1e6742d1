using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Settings;
using Microsoft.Win32;
using Xunit;
using static Tests.Shared;

namespace Tests
{
	public class StartTests
	{
		static bool HasHandler(Component component, Type type, string eventKey)
		{
			object key = type.GetField(eventKey, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(component, null);
			return events[key] != null;
		}

		static void CollectUnwired(Menu.MenuItemCollection items, List<string> unwired, ref int wired)
		{
			foreach (MenuItem item in items)
			{
				if (HasHandler(item, typeof(MenuItem), "ClickEvent"))
					wired++;
				else
					unwired.Add(item.Text);
				CollectUnwired(item.MenuItems, unwired, ref wired);
			}
		}

		// Start: the window Main builds has its menus wired to their controllers (only the
		// separators, which share one text, are left without a handler), a toolbar with buttons
		// and a click handler, the category tree and download list in the window, a tray icon
		// with its menu; View > toolbar hides and shows the toolbar.
		[Fact]
		public void MainWindowIsBuiltWithItsPartsWired()
		{
			MainForm2 form = new MainForm2(false);
			try
			{
				form.Show();
				List<string> unwired = new List<string>();
				int wired = 0;
				CollectUnwired(form.Menu.MenuItems, unwired, ref wired);
				foreach (MenuItem root in form.Menu.MenuItems)
					unwired.Remove(root.Text);

				Assert.True(wired > 40, "wired menu items: " + wired);
				Assert.True(unwired.Distinct().Count() <= 1, string.Join(", ", unwired.Distinct()));
				Assert.True(form.ToolBarControl.Buttons.Count > 0);
				Assert.True(HasHandler(form.ToolBarControl, typeof(ToolBar), "ButtonClickEvent"));
				Assert.True(form.Contains(form.GetDownloadList()));
				Assert.True(form.Contains(form.GetNavigator()));
				Assert.NotNull(form.TrayIcon.Icon);
				Assert.True(form.TrayIcon.ContextMenu.MenuItems.Count > 0);

				bool visible = form.ToolBarControl.Visible;
				form.FirstCheckedMenuItem.PerformClick();
				Assert.Equal(!visible, form.ToolBarControl.Visible);
				form.FirstCheckedMenuItem.PerformClick();
				Assert.Equal(visible, form.ToolBarControl.Visible);
			}
			finally
			{
				CloseAllForms();
			}
		}

		// Start-hidden switch, after the first run (the first run maximizes whatever the switch):
		// the window stays out of the taskbar, minimized, and the tray icon shows.
		[Fact]
		public void StartHiddenLeavesOnlyTheTrayIcon()
		{
			object firstRun = MainForm2.AppRegistryKey.GetValue("fq");
			MainForm2.AppRegistryKey.SetValue("fq", 0);
			try
			{
				MainForm2 form = new MainForm2(true);
				Assert.True(form.TrayIcon.Visible);
				Assert.False(form.ShowInTaskbar);
				Assert.Equal(FormWindowState.Minimized, form.WindowState);
				form.Dispose();
			}
			finally
			{
				if (firstRun == null)
					MainForm2.AppRegistryKey.DeleteValue("fq", false);
				else
					MainForm2.AppRegistryKey.SetValue("fq", firstRun);
				CloseAllForms();
			}
		}

		// Component switch: Main sets the named browser component's switch under the machine's
		// key (1 is the second component), on for any value but the off one, and returns
		// without building a window.
		[Fact]
		public void ComponentSwitchSetsTheNamedComponentWithoutAWindow()
		{
			string key = Token(1952355583, 4) + Token(1575953207, 1), value = Token(299654460, 6);

			MainForm2.Main(new[] { Token(1343916039, 6), "1", "on" });
			using (RegistryKey written = Registry.LocalMachine.OpenSubKey(key))
				Assert.Equal(1, written.GetValue(value));
			MainForm2.Main(new[] { Token(1343916039, 6), "1", Token(1343917140, 5) });
			using (RegistryKey written = Registry.LocalMachine.OpenSubKey(key))
				Assert.Equal(0, written.GetValue(value));
			Assert.Empty(Application.OpenForms);
		}

		// Second start (driven in one process, as Mono shares no named mutex between processes):
		// Main's SendNativeMessage finds the running window by its title and hands it the link
		// file through WM_COPYDATA; the window's link capture reads and consumes the file.
		[Fact]
		public void SecondStartHandsItsLinkToTheRunningWindow()
		{
			string linkFile = Path.GetTempFileName();
			File.WriteAllText(linkFile, "0\n");
			MainForm2 form = new MainForm2(false);
			try
			{
				form.Show();

				MainForm2.SendNativeMessage(MainForm2.WindowMessage.CopyData, IntPtr.Zero, linkFile);

				Assert.False(File.Exists(linkFile));
			}
			finally
			{
				File.Delete(linkFile);
				CloseAllForms();
			}
		}

		// An error in a window's event reaches Application.ThreadException, which Main points at
		// the crash dialog: it shows the error, Copy puts the details on the clipboard and Ignore
		// closes it while the program goes on.
		[Fact]
		public void UnhandledErrorShowsTheCrashDialogWhoseButtonsCopyAndIgnore()
		{
			ThreadExceptionEventHandler handler = new ThreadExceptionEventHandler(CrashReportForm.OnThreadException);
			Application.ThreadException += handler;
			Form main = new Form();
			Form broken = new Form();
			bool thrown = false;
			broken.Paint += (s, e) => { if (thrown) return; thrown = true; throw new InvalidOperationException("broken paint"); };
			string details = null, copied = null;
			bool ignored = false;
			int ticks = 0;
			System.Windows.Forms.Timer driver = new System.Windows.Forms.Timer();
			driver.Interval = 300;
			driver.Tick += (s, e) =>
			{
				CrashReportForm dialog = Application.OpenForms.OfType<CrashReportForm>().FirstOrDefault();
				if (dialog != null)
				{
					details = dialog.DetailsTextBox.Text;
					dialog.PrimaryButton.PerformClick();
					copied = Clipboard.GetText();
					dialog.CancelOptionButton.PerformClick();
					ignored = dialog.IsDisposed || !dialog.Visible;
				}
				else if (thrown || ++ticks > 30)
				{
					driver.Stop();
					main.Close();
				}
			};
			main.Shown += (s, e) => { broken.Show(); driver.Start(); };
			try
			{
				Application.Run(main);
			}
			finally
			{
				Application.ThreadException -= handler;
				driver.Dispose();
				CloseAllForms();
			}

			Assert.StartsWith("System.InvalidOperationException: broken paint", details);
			Assert.Equal(details, copied);
			Assert.True(ignored);
			Assert.False(CrashReportForm.DetailsChecked);
		}
	}
}
