using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Settings;
using Xunit;
using static Tests.Shared;

namespace Tests
{
	// Jobs that reach a Windows call through stubs/winapi.c (gdi32, winmm).
	public class WindowsCallsTests
	{
		// The drop area's menu item shows its window, cut to the region CreateRoundRectRgn
		// makes: the rectangle of the window's size.
		[Fact]
		public void DropAreaMenuItemOpensItsWindowWithARegion()
		{
			MainForm2 form = new MainForm2(false);
			bool wasChecked = form.LanguageEnglishMenuItem.Checked;
			try
			{
				form.Show();
				if (wasChecked)
					form.LanguageEnglishMenuItem.PerformClick();

				form.LanguageEnglishMenuItem.PerformClick();

				DragDropOverlayForm dropArea = form.SearchPanelControl;
				Assert.True(dropArea.Visible);
				Assert.NotNull(dropArea.Region);
				using (Graphics graphics = dropArea.CreateGraphics())
					Assert.Equal(new RectangleF(0, 0, dropArea.ClientSize.Width, dropArea.ClientSize.Height), dropArea.Region.GetBounds(graphics));
			}
			finally
			{
				if (form.LanguageEnglishMenuItem.Checked != wasChecked)
					form.LanguageEnglishMenuItem.PerformClick();
				CloseAllForms();
			}
		}

		// Options, sounds page: Play hands the selected file to the machine's player through the
		// PlaySound stand-in (here an aplay on PATH that notes its arguments); a missing file is
		// not handed over, and nothing escapes. A row ticked with none selected asks for its file.
		[Fact]
		public void SoundsPagePlayHandsTheFileToThePlayer()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			string sound = Path.Combine(folder, "done.wav"), missing = Path.Combine(folder, "error.wav"), played = Path.Combine(folder, "played");
			Directory.CreateDirectory(folder);
			File.WriteAllBytes(sound, new byte[44]);
			File.WriteAllText(Path.Combine(folder, "aplay"), "#!/bin/sh\necho \"$@\" >> '" + played + "'\n");
			System.Diagnostics.Process.Start("chmod", "+x '" + Path.Combine(folder, "aplay") + "'").WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
			SettingsStore store = new SettingsStore();
			store.SetEntry(SettingsStore.Slot.Primary, new SettingsStore.Entry(SettingsStore.Slot.Primary, true, sound));
			store.SetEntry(SettingsStore.Slot.Secondary, new SettingsStore.Entry(SettingsStore.Slot.Secondary, true, missing));
			FileSelectorPanel page = new FileSelectorPanel(store);
			Form form = new Form();
			form.Controls.Add(page);
			object escaped = null;
			UnhandledExceptionEventHandler watch = (s, e) => escaped = e.ExceptionObject;
			AppDomain.CurrentDomain.UnhandledException += watch;
			try
			{
				form.Show();
				ListView list = Field<ListView>(page, "listView");
				foreach (int row in new[] { 0, 1 })
				{
					list.SelectedItems.Clear();
					list.Items[row].Selected = true;
					Field<Button>(page, "playButton").PerformClick();
				}
				Thread.Sleep(1000);
				Application.DoEvents();

				Assert.Null(escaped);
				Assert.Equal("-q " + sound + "\n", File.ReadAllText(played));

				// A row ticked while no row is selected asks for its file. (Mono keeps the tick
				// whatever the handler answers, so the untick after Cancel is not seen here.)
				bool asked = false;
				System.Windows.Forms.Timer cancel = new System.Windows.Forms.Timer();
				cancel.Interval = 300;
				cancel.Tick += (s, e) =>
				{
					foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
						if (open != form && open.Visible)
						{
							asked = true;
							open.DialogResult = DialogResult.Cancel;
						}
				};
				cancel.Start();
				list.SelectedItems.Clear();
				list.Items[2].Checked = true;
				cancel.Dispose();
				Assert.True(asked);
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
				AppDomain.CurrentDomain.UnhandledException -= watch;
				CloseAllForms();
				Directory.Delete(folder, true);
			}
		}
	}
}
