using System;
using System.IO;
using System.Windows.Forms;
using App.Settings;
using Xunit;

namespace Tests
{
	// Each option group is filled, shown in the options dialog (its page loads the values into
	// its controls), confirmed with OK (the page reads them back), saved to the registry with the
	// store's own Save, and read back by a fresh FormBuilder.Build. Every test ends by saving the
	// default options again, so later tests and runs start from them.
	public class OptionsTests
	{
		static FormBuilder SaveThroughOptionsDialog(MainForm2 main)
		{
			using (PreferencesForm dialog = new PreferencesForm(main.GetAppModel(), main))
			{
				dialog.Show();
				dialog.AcceptButton.PerformClick();
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
			}
			main.GetAppModel().Save();
			return FormBuilder.Build();
		}

		[Fact]
		public void ConnectionOptionsSurviveSaveAndLoad()
		{
			using (MainForm2 main = new MainForm2(false))
			try
			{
				UserSettings connection = main.GetAppModel().StatusBar;
				connection.Flags = 128000;
				connection.Timeout = 45;
				connection.Mode = 4;
				connection.Retries = 9;
				connection.Version = 6;
				// The unregistered edition allows at most 3 connections per download.
				connection.Level = 2;
				UserSettings loaded = SaveThroughOptionsDialog(main).StatusBar;
				Assert.Equal(128000u, loaded.Flags);
				Assert.Equal((ushort)45, loaded.Timeout);
				Assert.Equal((ushort)4, loaded.Mode);
				Assert.Equal((ushort)9, loaded.Retries);
				Assert.Equal((ushort)6, loaded.Version);
				Assert.Equal((ushort)2, loaded.Level);
			}
			finally
			{
				new FormBuilder().Save();
			}
		}

		[Fact]
		public void DownloadFolderOptionsSurviveSaveAndLoad()
		{
			string folder = Path.Combine(Path.GetTempPath(), "options-test-downloads");
			string partFolder = Path.Combine(Path.GetTempPath(), "options-test-parts");
			using (MainForm2 main = new MainForm2(false))
			try
			{
				UserSettings3 downloadTo = main.GetAppModel().NavigationBar;
				downloadTo.FilePath = folder;
				downloadTo.IsEnabled = false;
				downloadTo.SetProfileName(partFolder);
				UserSettings3 loaded = SaveThroughOptionsDialog(main).NavigationBar;
				Assert.Equal(folder, loaded.FilePath);
				Assert.False(loaded.IsEnabled);
				Assert.False(loaded.IsProfileSet());
				Assert.Equal(partFolder, loaded.ResolvePath(null));
			}
			finally
			{
				new FormBuilder().Save();
			}
		}

		[Fact]
		public void AfterDownloadOptionsSurviveSaveAndLoad()
		{
			using (MainForm2 main = new MainForm2(false))
			try
			{
				SettingsStore2 automation = main.GetAppModel().TitleLabel;
				automation.IsEnabled = false;
				automation.ShowNotifications = true;
				automation.UseCache = true;
				automation.AutoStart = true;
				automation.Mode = SettingsStore2.StartupMode.Minimized;
				automation.MinimizeToTray = true;
				automation.StartWithWindows = true;
				automation.StartHidden = true;
				automation.DefaultPath = "/usr/bin/scanner";
				automation.LastPath = "--scan " + SettingsStore2.VirusScannerParamReplacedString;
				SettingsStore2 loaded = SaveThroughOptionsDialog(main).TitleLabel;
				Assert.False(loaded.IsEnabled);
				Assert.True(loaded.ShowNotifications);
				Assert.True(loaded.UseCache);
				Assert.True(loaded.AutoStart);
				Assert.Equal(SettingsStore2.StartupMode.Minimized, loaded.Mode);
				Assert.True(loaded.MinimizeToTray);
				Assert.True(loaded.StartWithWindows);
				Assert.True(loaded.StartHidden);
				Assert.Equal("/usr/bin/scanner", loaded.DefaultPath);
				Assert.Equal("--scan FILEPATH", loaded.LastPath);
			}
			finally
			{
				new FormBuilder().Save();
			}
		}

		[Fact]
		public void SchedulerOptionsSurviveSaveAndLoad()
		{
			using (MainForm2 main = new MainForm2(false))
			try
			{
				OptionsState scheduler = main.GetAppModel().ButtonRow;
				scheduler.StartEnabled = true;
				scheduler.StartOnDate = true;
				scheduler.StartDate = new DateTime(2031, 5, 6);
				scheduler.StartTime = new DateTime(2030, 1, 1, 7, 8, 9);
				scheduler.Weekdays = OptionsState.EncodeWeekdays(false, true, false, false, false, true, false);
				scheduler.StopEnabled = true;
				scheduler.StopTime = new DateTime(2030, 1, 1, 22, 30, 0);
				OptionsState loaded = SaveThroughOptionsDialog(main).ButtonRow;
				Assert.True(loaded.StartEnabled);
				Assert.True(loaded.StartOnDate);
				Assert.Equal(new DateTime(2031, 5, 6), loaded.StartDate.Date);
				Assert.Equal(new TimeSpan(7, 8, 9), loaded.StartTime.TimeOfDay);
				Assert.Equal(new bool[] { false, true, false, false, false, true, false }, loaded.GetWeekdays());
				Assert.True(loaded.StopEnabled);
				Assert.Equal(new TimeSpan(22, 30, 0), loaded.StopTime.TimeOfDay);
			}
			finally
			{
				new FormBuilder().Save();
			}
		}

		[Fact]
		public void SoundOptionsSurviveSaveAndLoad()
		{
			using (MainForm2 main = new MainForm2(false))
			try
			{
				SettingsStore sounds = main.GetAppModel().SearchBox;
				sounds.SetEntry(SettingsStore.Slot.Primary, new SettingsStore.Entry(SettingsStore.Slot.Primary, true, "/sounds/done.wav"));
				sounds.SetEntry(SettingsStore.Slot.Secondary, new SettingsStore.Entry(SettingsStore.Slot.Secondary, false, "/sounds/error.wav"));
				SettingsStore loaded = SaveThroughOptionsDialog(main).SearchBox;
				Assert.True(loaded.CompleteSound.Enabled);
				Assert.Equal("/sounds/done.wav", loaded.CompleteSound.FileName);
				Assert.False(loaded.ErrorSound.Enabled);
				Assert.Equal("/sounds/error.wav", loaded.ErrorSound.FileName);
			}
			finally
			{
				new FormBuilder().Save();
			}
		}

		[Fact]
		public void SiteOptionsSurviveSaveAndLoad()
		{
			using (MainForm2 main = new MainForm2(false))
			try
			{
				CookieStore sites = main.GetAppModel().TextEntry;
				sites.Entries.Clear();
				sites.Entries.Add(new CookieStore.CookieEntry("http://127.0.0.1:8000/private/", "user", "secret", "/tmp/private"));
				CookieStore loaded = SaveThroughOptionsDialog(main).TextEntry;
				CookieStore.CookieEntry site = loaded.FindMatch("http://127.0.0.1:8000/private/file.zip");
				Assert.NotNull(site);
				Assert.Equal("user", site.UserName);
				Assert.Equal("secret", site.Password);
				Assert.Equal("/tmp/private", site.TargetFolder);
				Assert.Null(loaded.FindMatch("http://127.0.0.1:8000/public/file.zip"));
			}
			finally
			{
				new FormBuilder().Save();
			}
		}

		[Fact]
		public void CookieOptionsSurviveSaveAndLoad()
		{
			using (MainForm2 main = new MainForm2(false))
			try
			{
				RegistrySnapshot cookies = main.GetAppModel().Splitter;
				cookies.AutoStart = false;
				cookies.ShowHidden = false;
				cookies.RunOnce = true;
				cookies.Entries = new RegistrySnapshot.Entry[] { new RegistrySnapshot.Entry("session", "abc", "127.0.0.1", "/") };
				RegistrySnapshot loaded = SaveThroughOptionsDialog(main).Splitter;
				Assert.False(loaded.AutoStart);
				Assert.False(loaded.ShowHidden);
				Assert.True(loaded.RunOnce);
				Assert.Single(loaded.Entries);
				Assert.Equal("session", loaded.Entries[0].Name);
				Assert.Equal("abc", loaded.Entries[0].Command);
				Assert.Equal("127.0.0.1", loaded.Entries[0].Location);
				Assert.Equal("/", loaded.Entries[0].Arguments);
			}
			finally
			{
				new FormBuilder().Save();
			}
		}
	}
}
