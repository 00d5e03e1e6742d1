using System;
using System.IO;
using System.Windows.Forms;
using App.Settings;
using Xunit;

namespace Tests
{
	// Each option group is filled, shown in the options dialog (its page loads the values into
	// its controls), confirmed with OK (the page reads them back), saved to the registry with the
	// store's own Save, and read back by a fresh FormBuilder.Build. The test ends by saving the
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
		public void EachOptionsPageSurvivesSaveAndLoad()
		{
			string folder = Path.Combine(Path.GetTempPath(), "options-test-downloads");
			string partFolder = Path.Combine(Path.GetTempPath(), "options-test-parts");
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
				UserSettings3 downloadTo = main.GetAppModel().NavigationBar;
				downloadTo.FilePath = folder;
				downloadTo.IsEnabled = false;
				downloadTo.SetProfileName(partFolder);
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
				OptionsState scheduler = main.GetAppModel().ButtonRow;
				scheduler.StartEnabled = true;
				scheduler.StartOnDate = true;
				scheduler.StartDate = new DateTime(2031, 5, 6);
				scheduler.StartTime = new DateTime(2030, 1, 1, 7, 8, 9);
				scheduler.Weekdays = OptionsState.EncodeWeekdays(false, true, false, false, false, true, false);
				scheduler.StopEnabled = true;
				scheduler.StopTime = new DateTime(2030, 1, 1, 22, 30, 0);
				SettingsStore sounds = main.GetAppModel().SearchBox;
				sounds.SetEntry(SettingsStore.Slot.Primary, new SettingsStore.Entry(SettingsStore.Slot.Primary, true, "/sounds/done.wav"));
				sounds.SetEntry(SettingsStore.Slot.Secondary, new SettingsStore.Entry(SettingsStore.Slot.Secondary, false, "/sounds/error.wav"));
				CookieStore sites = main.GetAppModel().TextEntry;
				sites.Entries.Clear();
				sites.Entries.Add(new CookieStore.CookieEntry("http://127.0.0.1:8000/private/", "user", "secret", "/tmp/private"));
				RegistrySnapshot cookies = main.GetAppModel().Splitter;
				cookies.AutoStart = false;
				cookies.ShowHidden = false;
				cookies.RunOnce = true;
				cookies.Entries = new RegistrySnapshot.Entry[] { new RegistrySnapshot.Entry("session", "abc", "127.0.0.1", "/") };

				FormBuilder loaded = SaveThroughOptionsDialog(main);

				Assert.Equal(128000u, loaded.StatusBar.Flags);
				Assert.Equal((ushort)45, loaded.StatusBar.Timeout);
				Assert.Equal((ushort)4, loaded.StatusBar.Mode);
				Assert.Equal((ushort)9, loaded.StatusBar.Retries);
				Assert.Equal((ushort)6, loaded.StatusBar.Version);
				Assert.Equal((ushort)2, loaded.StatusBar.Level);

				Assert.Equal(folder, loaded.NavigationBar.FilePath);
				Assert.False(loaded.NavigationBar.IsEnabled);
				Assert.False(loaded.NavigationBar.IsProfileSet());
				Assert.Equal(partFolder, loaded.NavigationBar.ResolvePath(null));

				Assert.False(loaded.TitleLabel.IsEnabled);
				Assert.True(loaded.TitleLabel.ShowNotifications);
				Assert.True(loaded.TitleLabel.UseCache);
				Assert.True(loaded.TitleLabel.AutoStart);
				Assert.Equal(SettingsStore2.StartupMode.Minimized, loaded.TitleLabel.Mode);
				Assert.True(loaded.TitleLabel.MinimizeToTray);
				Assert.True(loaded.TitleLabel.StartWithWindows);
				Assert.True(loaded.TitleLabel.StartHidden);
				Assert.Equal("/usr/bin/scanner", loaded.TitleLabel.DefaultPath);
				Assert.Equal("--scan FILEPATH", loaded.TitleLabel.LastPath);

				Assert.True(loaded.ButtonRow.StartEnabled);
				Assert.True(loaded.ButtonRow.StartOnDate);
				Assert.Equal(new DateTime(2031, 5, 6), loaded.ButtonRow.StartDate.Date);
				Assert.Equal(new TimeSpan(7, 8, 9), loaded.ButtonRow.StartTime.TimeOfDay);
				Assert.Equal(new bool[] { false, true, false, false, false, true, false }, loaded.ButtonRow.GetWeekdays());
				Assert.True(loaded.ButtonRow.StopEnabled);
				Assert.Equal(new TimeSpan(22, 30, 0), loaded.ButtonRow.StopTime.TimeOfDay);

				Assert.True(loaded.SearchBox.CompleteSound.Enabled);
				Assert.Equal("/sounds/done.wav", loaded.SearchBox.CompleteSound.FileName);
				Assert.False(loaded.SearchBox.ErrorSound.Enabled);
				Assert.Equal("/sounds/error.wav", loaded.SearchBox.ErrorSound.FileName);

				CookieStore.CookieEntry site = loaded.TextEntry.FindMatch("http://127.0.0.1:8000/private/file.zip");
				Assert.NotNull(site);
				Assert.Equal("user", site.UserName);
				Assert.Equal("secret", site.Password);
				Assert.Equal("/tmp/private", site.TargetFolder);
				Assert.Null(loaded.TextEntry.FindMatch("http://127.0.0.1:8000/public/file.zip"));

				Assert.False(loaded.Splitter.AutoStart);
				Assert.False(loaded.Splitter.ShowHidden);
				Assert.True(loaded.Splitter.RunOnce);
				Assert.Single(loaded.Splitter.Entries);
				Assert.Equal("session", loaded.Splitter.Entries[0].Name);
				Assert.Equal("abc", loaded.Splitter.Entries[0].Command);
				Assert.Equal("127.0.0.1", loaded.Splitter.Entries[0].Location);
				Assert.Equal("/", loaded.Splitter.Entries[0].Arguments);
			}
			finally
			{
				new FormBuilder().Save();
			}
		}
	}
}
