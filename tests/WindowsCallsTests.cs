using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Settings;
using Xunit;
using static Tests.Shared;

namespace Tests
{
	// Jobs that reach a Windows call: through stubs/winapi.c (gdi32) or the managed code that
	// stands for it (System.Media for the sounds).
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

		// Options, sounds page: Play on a sound whose file is missing is skipped (Mono reads the
		// file on a pool thread during Play, where the error would escape unhandled).
		[Fact]
		public void SoundsPagePlaySkipsAMissingFile()
		{
			string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "done.wav");
			SettingsStore store = new SettingsStore();
			store.SetEntry(SettingsStore.Slot.Primary, new SettingsStore.Entry(SettingsStore.Slot.Primary, true, missing));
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
				list.Items[0].Selected = true;

				Field<Button>(page, "playButton").PerformClick();
				Thread.Sleep(1000);
				Application.DoEvents();

				Assert.Null(escaped);
				Assert.Equal(missing, list.Items[0].SubItems[1].Text);
			}
			finally
			{
				AppDomain.CurrentDomain.UnhandledException -= watch;
				CloseAllForms();
			}
		}
	}
}
