using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Settings;
using Xunit;
using static Tests.Shared;

namespace Tests
{
	// Tools, Help and Register menus, after-download actions and dial-up, driven from a built
	// main window. Dialogs the code opens modally are answered from a UI timer; the clicks that
	// open further dialogs are posted, so the timer never waits inside one.
	public class ToolsTests
	{
		static System.Windows.Forms.Timer Answer(Func<Form, bool> match, Action<Form> act)
		{
			List<Form> seen = new List<Form>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (form.Visible && !seen.Contains(form) && match(form))
					{
						seen.Add(form);
						Form found = form;
						found.BeginInvoke((MethodInvoker)(() => act(found)));
					}
				}
			};
			timer.Start();
			return timer;
		}

		static bool Pump(Func<bool> done, int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			return done();
		}

		// Starts a stand-in server from stubs/ on a free port of 127.0.0.1.
		static Process StartStub(string script, string arguments, out int port)
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(folder, "stubs", script)))
				folder = Path.GetDirectoryName(folder.TrimEnd('/'));
			ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + Path.Combine(folder, "stubs", script) + "\" 0 " + arguments);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			Process server = Process.Start(start);
			port = int.Parse(server.StandardOutput.ReadLine().Split(' ')[1]);
			return server;
		}

		static void Close(MainForm2 main)
		{
			main.ItemListController.stopMonitoring();
			main.RefreshTimer.Stop();
			main.Dispose();
		}

		// Tools > Options: the pages OptionsTests does not cover (browser integration, general,
		// dial-up, proxy) are changed in the dialog and saved with the options store, and a
		// newly started window's Options dialog shows the saved values.
		[Fact]
		public void OptionsPagesShowTheSavedValuesWhenOpenedAgain()
		{
			MainForm2 main = new MainForm2(false);
			MainForm2 again = null;
			System.Windows.Forms.Timer answer = null;
			try
			{
				main.Show();
				bool history = !main.GetAppModel().HeaderPanel.WriteEnabled;
				answer = Answer(f => f is PreferencesForm, f =>
				{
					Control[] pages = Field<Control[]>(f, "pages");
					Field<CheckBox>(pages[0], "historyCheckBox").Checked = history;
					Field<CheckBox>(pages[3], "autoSaveCheckBox").Checked = true;
					Field<CheckBox>(pages[3], "hideStatusBarCheckBox").Checked = true;
					Field<CheckBox>(pages[3], "gridVisibleCheckBox").Checked = false;
					Field<CheckBox>(pages[6], "useDialUpCheckBox").Checked = true;
					Field<TextBox>(pages[6], "userNameTextBox").Text = "dialer";
					Field<TextBox>(pages[6], "zoomLevelTextBox").Text = "4";
					Field<TextBox>(pages[6], "refreshIntervalTextBox").Text = "30";
					Field<CheckBox>(pages[10], "useProxyCheckBox").Checked = true;
					Field<TextBox>(pages[10], "proxyServer").Text = "127.0.0.1";
					Field<TextBox>(pages[10], "proxyPort").Text = "3128";
					Field<TextBox>(pages[10], "username").Text = "proxyuser";
					f.AcceptButton.PerformClick();
				});
				main.ToolsFourMenuItem.PerformClick();
				answer.Dispose();
				main.GetAppModel().Save();

				again = new MainForm2(false);
				again.Show();
				Control[] shown = null;
				answer = Answer(f => f is PreferencesForm, f =>
				{
					shown = Field<Control[]>(f, "pages");
					Field<Button>(f, "cancelButton").PerformClick();
				});
				again.ToolsFourMenuItem.PerformClick();

				Assert.Equal(history, Field<CheckBox>(shown[0], "historyCheckBox").Checked);
				Assert.True(Field<CheckBox>(shown[3], "autoSaveCheckBox").Checked);
				Assert.True(Field<CheckBox>(shown[3], "hideStatusBarCheckBox").Checked);
				Assert.False(Field<CheckBox>(shown[3], "gridVisibleCheckBox").Checked);
				Assert.True(Field<CheckBox>(shown[6], "useDialUpCheckBox").Checked);
				// This machine has no phonebook: there is no entry to pick.
				Assert.Empty(Field<ComboBox>(shown[6], "entryComboBox").Items);
				Assert.Equal("dialer", Field<TextBox>(shown[6], "userNameTextBox").Text);
				Assert.Equal("4", Field<TextBox>(shown[6], "zoomLevelTextBox").Text);
				Assert.Equal("30", Field<TextBox>(shown[6], "refreshIntervalTextBox").Text);
				Assert.True(Field<CheckBox>(shown[10], "useProxyCheckBox").Checked);
				Assert.Equal("127.0.0.1", Field<TextBox>(shown[10], "proxyServer").Text);
				Assert.Equal("3128", Field<TextBox>(shown[10], "proxyPort").Text);
				Assert.Equal("proxyuser", Field<TextBox>(shown[10], "username").Text);
			}
			finally
			{
				if (answer != null) answer.Dispose();
				new FormBuilder().Save();
				Close(main);
				if (again != null) Close(again);
			}
		}

		// Tools > Scheduler: the page opens on the scheduler, today's weekday is ticked with a start
		// and a stop a few seconds ahead, and the scheduler then starts the paused download (it
		// queues, as the one slot is taken) and stops it again.
		[Fact]
		public void SchedulerPageStartsAndStopsDownloadsOnTheSetWeekday()
		{
			MainForm2 main = new MainForm2(false);
			System.Windows.Forms.Timer answer = null;
			try
			{
				main.Show();
				// One download at a time, and one is running: a started download waits in the queue.
				main.GetAppModel().StatusBar.Version = 1;
				main.GetCatalog().MoveToState(DownloadTask.TaskState.Downloading, new DownloadTask());
				DownloadTask task = new DownloadTask();
				task.Url = "http://127.0.0.1:9/night.bin";
				main.GetCatalog().MoveToState(DownloadTask.TaskState.Paused, task);
				DateTime now = DateTime.Now;
				string[] days = { "sundayCheckBox", "mondayCheckBox", "tuesdayCheckBox", "wednesdayCheckBox", "thursdayCheckBox", "fridayCheckBox", "saturdayCheckBox" };
				Control page = null;
				answer = Answer(f => f is PreferencesForm, f =>
				{
					page = Field<Control[]>(f, "pages").First(p => p.Visible);
					Field<CheckBox>(page, "startCheckBox").Checked = true;
					Field<RadioButton>(page, "weekdaysRadio").Checked = true;
					for (int day = 0; day < 7; day++)
						Field<CheckBox>(page, days[day]).Checked = day == (int)now.DayOfWeek;
					Field<DateTimePicker>(page, "startTimePicker").Value = now.AddSeconds(2);
					Field<CheckBox>(page, "stopCheckBox").Checked = true;
					Field<DateTimePicker>(page, "stopTimePicker").Value = now.AddSeconds(7);
					f.AcceptButton.PerformClick();
				});
				main.ToolsFiveMenuItem.PerformClick();

				Assert.IsType<SettingsPanel>(page);
				Assert.True(Pump(() => task.State == DownloadTask.TaskState.Queued, 8000));
				// Stopping takes it out of the queue.
				Assert.True(Pump(() => task.State != DownloadTask.TaskState.Queued, 9000));
				Assert.NotEqual(DownloadTask.TaskState.Downloading, task.State);
			}
			finally
			{
				if (answer != null) answer.Dispose();
				new FormBuilder().Save();
				Close(main);
			}
		}

		// The weekday rule: the next start is today while today's time is ahead, else the next
		// ticked day (a week on when only today is ticked); no ticked day means never. On a set
		// date, the start is that date at the set time. Its times are the first and last second
		// of a day, so they are passed or ahead on any clock (the last seconds of a day are
		// waited out). The stop rule follows.
		[Fact]
		public void SchedulerStartIsTheNextTickedWeekday()
		{
			OptionsState options = new OptionsState();
			options.StartEnabled = true;
			options.StartOnDate = false;
			if (DateTime.Now.TimeOfDay > new TimeSpan(23, 59, 50))
				Thread.Sleep(11000);
			DateTime date = DateTime.Today;
			int today = (int)date.DayOfWeek;
			Func<IntervalScheduler> built = () =>
			{
				IntervalScheduler scheduler = new IntervalScheduler(options, null, null, null);
				scheduler.stopMonitoring();
				return scheduler;
			};
			Func<DateTime, int[], DateTime> next = (time, ticked) =>
			{
				options.StartTime = time;
				options.Weekdays = 0;
				foreach (int day in ticked)
					options.Weekdays |= (byte)(1 << day);
				return built().computeStartDateTime();
			};
			DateTime later = date.AddSeconds(86399), earlier = date;

			Assert.Equal(later, next(later, new[] { today }));
			Assert.Equal(date.AddDays(7), next(earlier, new[] { today }));
			Assert.Equal(date.AddDays(1), next(earlier, new[] { today, (today + 1) % 7 }));
			Assert.Equal(later.AddDays(6), next(later, new[] { (today + 6) % 7 }));
			Assert.Equal(DateTime.MinValue, next(later, new int[0]));
			options.StartOnDate = true;
			options.StartDate = new DateTime(2031, 5, 6);
			Assert.Equal(new DateTime(2031, 5, 6, 7, 8, 9), next(new DateTime(2030, 1, 1, 7, 8, 9), new int[0]));

			// With the start off, the stop is today's stop time, or tomorrow's once it has passed.
			options.StartEnabled = false;
			options.StopEnabled = true;
			options.StopTime = later;
			Assert.Equal(later, built().computeStopDateTime());
			options.StopTime = earlier;
			Assert.Equal(date.AddDays(1), built().computeStopDateTime());

			// A tick that comes after the start's three-second window (a busy window, a sleep)
			// moves the start on to the next ticked day, which the stop follows.
			options.StartEnabled = true;
			options.StartOnDate = false;
			options.Weekdays = 127;
			options.StartTime = DateTime.Now.AddSeconds(1);
			options.StopTime = later;
			IntervalScheduler late = built();
			Thread.Sleep(4500);
			typeof(IntervalScheduler).GetMethod("monitorEvent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(late, new object[] { null, null });
			Assert.Equal(later.AddDays(1), late.computeStopDateTime());
		}

		// Help > About shows the program's name and version.
		[Fact]
		public void AboutShowsNameAndVersion()
		{
			MainForm2 main = new MainForm2(false);
			string title = null, name = null, version = null;
			System.Windows.Forms.Timer answer = Answer(f => f is AboutForm, f =>
			{
				title = f.Text;
				name = Field<Label>(f, "MessageLabel").Text;
				version = Field<Label>(f, "DetailLabel").Text;
				f.Close();
			});
			try
			{
				main.Show();
				main.WindowCascadeMenuItem.PerformClick();
				Assert.NotEmpty(name);
				Assert.Equal("About " + name, title);
				Assert.StartsWith("Version ", version);
			}
			finally
			{
				answer.Dispose();
				Close(main);
			}
		}

		// Help > Check for update asks the stand-in update server (APP_UPDATE_URL) for this
		// product, version and edition, and shows the newer release it announces.
		[Fact]
		public void UpdateCheckAsksTheServerAndShowsTheAnnouncedUpdate()
		{
			string log = Path.GetTempFileName();
			int port;
			Process server = StartStub("update_server.py", "Tester 999.0 \"Faster segments\" \"" + log + "\"", out port);
			string previous = Environment.GetEnvironmentVariable("APP_UPDATE_URL");
			Environment.SetEnvironmentVariable("APP_UPDATE_URL", "http://127.0.0.1:" + port + "/?");
			MainForm2 main = new MainForm2(false);
			string caption = null;
			System.Windows.Forms.Timer answer = Answer(f => f.GetType().Name == "MessageBoxForm", f =>
			{
				caption = f.Text;
				f.Close();
			});
			try
			{
				main.WindowMenuItemD.PerformClick();
				Assert.True(Pump(() => caption != null, 15000));
				Assert.Equal("Tester " + main.ProductVersion, caption);
				string request = File.ReadAllText(log);
				Assert.StartsWith("/?pid=", request);
				Assert.Contains("&v=" + main.ProductVersion + "&e=", request);
			}
			finally
			{
				answer.Dispose();
				Environment.SetEnvironmentVariable("APP_UPDATE_URL", previous);
				server.Kill();
				File.Delete(log);
				Close(main);
			}
		}

		// The reply's first line is the availability (0 to 3); the lines after it are name=value
		// pairs, whose value may hold '='; anything else is an error the check reports.
		[Fact]
		public void UpdateRepliesAreReadLineByLine()
		{
			UpdateInfo none = UpdateInfo.parse("0\nname=Ignored\n");
			Assert.Equal(UpdateInfo.Availability.NotAvailable, none.availability);
			Assert.Null(none.name);
			UpdateInfo update = UpdateInfo.parse("1\r\nname=Tool\r\nversion=2.5\r\nmsg=a=b\r\nextra=1\r\n");
			Assert.Equal(UpdateInfo.Availability.Available, update.availability);
			Assert.Equal("Tool", update.name);
			Assert.Equal("2.5", update.version);
			Assert.Equal("a=b", update.msg);
			Assert.Equal(UpdateInfo.Availability.OtherEditionAvailable, UpdateInfo.parse("2\nedition=Pro").availability);
			Assert.Equal(UpdateInfo.Availability.OtherProductAvailable, UpdateInfo.parse("3\nname=Other").availability);
			Assert.Throws<Exception>(() => UpdateInfo.parse("7\nname=Broken"));
		}

		// Register > Enter code: the dialog refuses an address without '@' itself, asking no
		// server; a well-formed address and a code go to the activation server, whose refusal
		// the dialog shows. Nothing is stored: a new start is the unregistered edition with its
		// Register menu. (OK then restarts the program: here the test host, which exits at once
		// without its arguments.)
		[Fact]
		public void EnterCodeIsRefusedByTheActivationServerAndStoresNothing()
		{
			string log = Path.GetTempFileName();
			int port;
			Process server = StartStub("activation_server.py", "\"" + log + "\"", out port);
			string previous = Environment.GetEnvironmentVariable("APP_REGISTRATION_URL");
			Environment.SetEnvironmentVariable("APP_REGISTRATION_URL", "http://127.0.0.1:" + port + "/");
			MainForm2 main = new MainForm2(false), again = null;
			string askedBefore = null;
			List<string> shown = new List<string>();
			List<System.Windows.Forms.Timer> answers = new List<System.Windows.Forms.Timer>();
			try
			{
				main.Show();
				answers.Add(Answer(f => f is FeedbackForm, f =>
				{
					Field<TextBox>(f, "textBoxMessage").Text = "ABCD-EFGH-1234";
					Field<TextBox>(f, "textBoxEmail").Text = "user.example.org";
					Field<Button>(f, "buttonApply").PerformClick();
					askedBefore = File.ReadAllText(log);
					Field<TextBox>(f, "textBoxEmail").Text = "user@example.org";
					Field<Button>(f, "buttonApply").PerformClick();
				}));
				answers.Add(Answer(f => f.GetType().Name == "MessageBoxForm", f =>
				{
					shown.Add(Field<string>(f, "msgbox_text"));
					f.Close();
				}));
				Field<MenuItem>(main, "ExitMenuItem").PerformClick();

				Assert.Equal("", askedBefore);
				Assert.Contains("user@example.org", File.ReadAllText(log));
				Assert.Contains("Registration refused by the local stand-in server.", shown);
				Assert.Null(MainForm2.AppRegistryKey.GetValue(Token(299651622, 6)));
				Assert.Null(MainForm2.AppRegistryKey.GetValue(Token(604083335, 0)));
				again = new MainForm2(false);
				Assert.Equal((MainForm2.EditionKind)18, Field<MainForm2.EditionKind>(again, "CurrentState"));
				Assert.Contains(again.ListOptionsMenuItem, again.Menu.MenuItems.Cast<MenuItem>());
			}
			finally
			{
				answers.ForEach(a => a.Dispose());
				Environment.SetEnvironmentVariable("APP_REGISTRATION_URL", previous);
				server.Kill();
				File.Delete(log);
				Close(main);
				if (again != null) Close(again);
			}
		}

		// When a download finishes: the set program runs with the file, then the computer action
		// asks in a 25 s confirmation; confirmed, hang up / stand by / hibernate are refused
		// calls (FontHelper) and the program goes on running.
		[Fact]
		public void AfterDownloadRunsTheProgramAndConfirmsTheRefusedAction()
		{
			string file = Path.Combine(Path.GetTempPath(), "after-" + Guid.NewGuid().ToString("N") + ".bin");
			MainForm2 main = new MainForm2(false);
			System.Windows.Forms.Timer answer = null;
			try
			{
				SettingsStore2 after = main.GetAppModel().TitleLabel;
				main.GetAppModel().ListPanel.StatusBarVisible = false;
				after.StartHidden = true;
				after.DefaultPath = "/usr/bin/touch";
				after.LastPath = SettingsStore2.VirusScannerParamReplacedString;
				after.AutoStart = true;
				DownloadTask task = new DownloadTask();
				task.Cookie = file;
				DownloadWorker worker = new DownloadWorker(task, main);
				MethodInfo finish = typeof(DownloadWorker).GetMethod("ExecuteDownload", BindingFlags.Instance | BindingFlags.NonPublic);
				foreach (SettingsStore2.StartupMode mode in new[] { SettingsStore2.StartupMode.Hidden, SettingsStore2.StartupMode.Manual, SettingsStore2.StartupMode.Automatic })
				{
					after.Mode = mode;
					string caption = null;
					int seconds = 0;
					answer = Answer(f => f is MessageDialog, f =>
					{
						caption = f.Text;
						seconds = Field<int>(f, "countdownSeconds");
						((MessageDialog)f).CancelButton.PerformClick();
					});
					finish.Invoke(worker, null);
					answer.Dispose();

					Assert.StartsWith(SettingsStore2.DescribeMode(mode), caption);
					Assert.Equal(25, seconds);
					Assert.False(main.IsDisposed);
				}
				Assert.True(Pump(() => File.Exists(file), 5000));
			}
			finally
			{
				if (answer != null) answer.Dispose();
				new FormBuilder().Save();
				File.Delete(file);
				Close(main);
			}
		}
	}
}
