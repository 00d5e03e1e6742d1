using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Settings;
using Microsoft.Win32;
using Xunit;
using static Tests.Shared;

namespace Tests
{
	// The download job from the main window: add, segments, stop, resume after a restart, the
	// progress window, the per-download and Downloads menu commands and the after-download
	// options, against a local server answering Range with 206. Dialogs are answered from a
	// WinForms timer (it keeps ticking inside their loops); each window and its download
	// records are removed at the end.
	public class DownloadTests
	{
		// Serves one file; answers "bytes=N-" and "bytes=N-M" with 206, counts the bytes sent
		// and the most requests open at once.
		sealed class RangeServer : IDisposable
		{
			public readonly byte[] Data;
			public readonly string Url;
			public int Requests, MostOpen;
			public long Sent;
			int open;
			readonly HttpListener listener = new HttpListener();

			public RangeServer(int size, int delayMs)
			{
				Data = new byte[size];
				new Random(size).NextBytes(Data);
				string prefix = "http://127.0.0.1:" + FreePort() + "/";
				Url = prefix + "data" + size + ".bin";
				listener.Prefixes.Add(prefix);
				listener.Start();
				Thread accept = new Thread(() =>
				{
					try
					{
						while (true)
						{
							HttpListenerContext context = listener.GetContext();
							new Thread(() => Serve(context, delayMs)) { IsBackground = true }.Start();
						}
					}
					catch (Exception) { }
				});
				accept.IsBackground = true;
				accept.Start();
			}

			void Serve(HttpListenerContext context, int delayMs)
			{
				lock (this) { Requests++; MostOpen = Math.Max(MostOpen, ++open); }
				try
				{
					long from = 0, to = Data.Length - 1;
					string range = context.Request.Headers["Range"];
					if (range != null)
					{
						string[] ends = range.Substring(6).Split('-');
						from = long.Parse(ends[0]);
						if (ends[1].Length > 0)
							to = long.Parse(ends[1]);
						context.Response.StatusCode = 206;
						context.Response.AddHeader("Content-Range", "bytes " + from + "-" + to + "/" + Data.Length);
					}
					context.Response.ContentLength64 = to - from + 1;
					for (long at = from; at <= to; at += 32768)
					{
						int count = (int)Math.Min(32768, to - at + 1);
						context.Response.OutputStream.Write(Data, (int)at, count);
						lock (this) Sent += count;
						if (delayMs > 0)
							Thread.Sleep(delayMs);
					}
					context.Response.Close();
				}
				catch (Exception) { }
				finally { lock (this) open--; }
			}

			public void Dispose()
			{
				listener.Close();
			}
		}

		// The main window as Main builds it; registry values and download records it adds are
		// dropped on Dispose, with the files it wrote.
		sealed class Window : IDisposable
		{
			public MainForm2 Main;
			readonly string[] taskKeys = MainForm2.AppSettingsKey.GetSubKeyNames();
			readonly Dictionary<string, object> values = new Dictionary<string, object>();
			readonly List<string> files = new List<string>();
			System.Windows.Forms.Timer answer;

			public Window()
			{
				foreach (string name in MainForm2.AppRegistryKey.GetValueNames())
					values[name] = MainForm2.AppRegistryKey.GetValue(name);
				Open();
			}

			public void Open()
			{
				Main = new MainForm2(false);
				Main.Show();
			}

			// Answers the dialogs that open: each visible form other than the main window is
			// handed to the handler (one click per tick, made outside the tick).
			public void Answer(Func<Form, MethodInvoker> handler)
			{
				answer = new System.Windows.Forms.Timer();
				answer.Interval = 300;
				answer.Tick += (s, e) =>
				{
					foreach (Form form in new ArrayList(Application.OpenForms))
					{
						if (form == Main || !form.Visible)
							continue;
						MethodInvoker click = handler(form);
						if (click != null)
						{
							form.BeginInvoke(click);
							return;
						}
					}
				};
				answer.Start();
			}

			public void Click(MenuItem item)
			{
				Main.BeginInvoke((MethodInvoker)item.PerformClick);
			}

			public void Select(DownloadTask task)
			{
				foreach (ListViewItem item in Field<ListView>(Main.GetNavigator(), "listView").Items)
					item.Selected = item.Tag == task;
				Main.UpdateDownloadState();
			}

			public void Until(Func<bool> done, int seconds, string what)
			{
				DateTime end = DateTime.Now.AddSeconds(seconds);
				while (!done())
				{
					Assert.True(DateTime.Now < end, "timed out waiting for " + what);
					Application.DoEvents();
					Thread.Sleep(50);
				}
			}

			public void Keep(DownloadTask task)
			{
				files.Add(task.Cookie);
				files.Add(task.FilePath);
			}

			public void Close()
			{
				// The download threads' last calls on the window (next queued download) and the
				// finished popup, which fades out by itself.
				DateTime settle = DateTime.Now.AddSeconds(1.5);
				while (DateTime.Now < settle || (ProgressDialog.isRunning && DateTime.Now < settle.AddSeconds(20)))
				{
					Application.DoEvents();
					Thread.Sleep(50);
				}
				if (answer != null)
					answer.Dispose();
				answer = null;
				foreach (Form form in new ArrayList(Application.OpenForms))
					if (form != Main)
						form.Dispose();
				Main.Dispose();
			}

			public void Dispose()
			{
				Close();
				foreach (string name in MainForm2.AppRegistryKey.GetValueNames())
					if (!values.ContainsKey(name))
						MainForm2.AppRegistryKey.DeleteValue(name);
				foreach (KeyValuePair<string, object> pair in values)
					MainForm2.AppRegistryKey.SetValue(pair.Key, pair.Value);
				foreach (string name in MainForm2.AppSettingsKey.GetSubKeyNames())
					if (Array.IndexOf(taskKeys, name) < 0)
						MainForm2.AppSettingsKey.DeleteSubKeyTree(name);
				foreach (string file in files)
					if (file != null && File.Exists(file))
						File.Delete(file);
			}
		}

		static List<DownloadTask> Tasks(MainForm2 main)
		{
			List<DownloadTask> tasks = new List<DownloadTask>();
			foreach (DownloadTask task in main.GetCatalog().Items)
				tasks.Add(task);
			foreach (DownloadTask task in main.GetCatalog().GetByState(DownloadTask.TaskState.Completed))
				tasks.Add(task);
			return tasks;
		}

		static DownloadTask Find(MainForm2 main, string url)
		{
			foreach (DownloadTask task in Tasks(main))
				if (task.Url == url)
					return task;
			return null;
		}

		static MethodInvoker Press(Form form, string field)
		{
			return Field<Button>(form, field).PerformClick;
		}

		// Mono's message box: its OK button.
		static MethodInvoker PressOk(Form form)
		{
			return PressButton(form, "OK");
		}

		// Mono's message box: the button with that text.
		static MethodInvoker PressButton(Form form, string text)
		{
			foreach (Control control in form.Controls)
				if (control is Button && control.Text == text)
					return ((Button)control).PerformClick;
			return null;
		}

		// A paused download in the list, as the download-later button leaves one.
		static DownloadTask AddPaused(Window window, string url)
		{
			DownloadTask task = new DownloadTask();
			task.Url = url;
			task.Referrer = url.Substring(url.LastIndexOf('/') + 1);
			task.Cookie = Path.Combine(Path.GetTempPath(), "downloads-" + Guid.NewGuid().ToString("N") + ".bin");
			window.Main.GetCatalog().MoveToState(DownloadTask.TaskState.Paused, task);
			window.Main.GetNavigator().AddTask(task);
			task.Save();
			return task;
		}
		// Stop from the download menu keeps the segments in the registry; after the program
		// starts again, the list's double click opens the progress window, whose resume button
		// fetches only what was missing.
		[Fact]
		public void StoppedDownloadResumesAfterARestartFromItsProgressWindow()
		{
			using (RangeServer server = new RangeServer(4000000, 100))
			using (Window window = new Window())
			{
				int urlDialogs = 0;
				bool started = false;
				window.Answer(form =>
				{
					if (form is ListHelper && urlDialogs++ == 0)
					{
						Field<ComboBox>(form, "comboBoxUrl").Text = server.Url;
						return Press(form, "buttonOk");
					}
					if (form is ListHelper)
						return Press(form, "buttonCancel");
					if (form is EditorForm && !started && urlDialogs > 1)
					{
						started = true;
						return Press(form, "buttonStartDownload");
					}
					return null;
				});
				window.Click(window.Main.NewDownloadMenuItem);
				window.Until(() => Find(window.Main, server.Url) != null, 30, "the download in the list");
				DownloadTask task = Find(window.Main, server.Url);
				window.Keep(task);
				window.Until(() => task.DownloadedBytes > 1500000, 60, "a third of the file");
				window.Select(task);
				window.Click(window.Main.ToolbarMenuItem);
				window.Until(() => task.State == DownloadTask.TaskState.Paused, 30, "the stop");
				long kept = task.DownloadedBytes;
				Assert.True(task.Segments.Count >= 2);
				window.Close();

				window.Open();
				DownloadTask loaded = Find(window.Main, server.Url);
				Assert.Equal(DownloadTask.TaskState.Paused, loaded.State);
				Assert.Equal(kept, loaded.DownloadedBytes);
				window.Select(loaded);
				ListView list = Field<ListView>(window.Main.GetNavigator(), "listView");
				typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
				ControlLayout progress = loaded.Queue;
				Assert.NotNull(progress);
				long sentBefore = server.Sent;
				progress.StopButton.PerformClick();
				window.Until(() => loaded.State == DownloadTask.TaskState.Completed, 60, "the resumed download to finish");

				Assert.Equal(server.Data, File.ReadAllBytes(loaded.Cookie));
				Assert.InRange(server.Sent - sentBefore, server.Data.Length - kept, server.Data.Length - kept + 400000);
			}
		}

		// The download menu follows the selection: a paused download can be resumed and removed
		// but not opened, a finished one opened and downloaded again; the Downloads menu's
		// resume all and remove finished follow what the list holds, and remove finished and
		// remove (both confirmed) take the downloads out of the list.
		[Fact]
		public void CommandsFollowTheSelectionAndRemoveDownloads()
		{
			using (Window window = new Window())
			{
				MainForm2 main = window.Main;
				DownloadTask paused = AddPaused(window, "http://127.0.0.1:9/paused.bin");
				DownloadTask done = AddPaused(window, "http://127.0.0.1:9/done.bin");
				File.WriteAllText(done.Cookie, "done");
				window.Keep(done);
				main.GetCatalog().Transition(done, DownloadTask.TaskState.Completed);
				main.GetNavigator().RefreshTask(done);

				window.Select(paused);
				Assert.True(main.StatusBarMenuItem.Enabled);
				Assert.False(main.ToolbarMenuItem.Enabled);
				Assert.False(main.SidebarMenuItem.Enabled);
				Assert.True(main.ViewDetailsMenuItem.Enabled);
				window.Select(done);
				Assert.False(main.StatusBarMenuItem.Enabled);
				Assert.True(main.SidebarMenuItem.Enabled);
				Assert.True(main.ViewGridMenuItem.Enabled);
				window.Select(null);
				Assert.False(main.ViewDetailsMenuItem.Enabled);
				Assert.True(main.FilterActiveMenuItem.Enabled);
				Assert.True(main.FilterDoneMenuItem.Enabled);

				window.Answer(PressOk);
				window.Click(main.FilterDoneMenuItem);
				window.Until(() => Find(main, done.Url) == null, 20, "remove finished");
				window.Select(paused);
				window.Click(main.ViewDetailsMenuItem);
				window.Until(() => Find(main, paused.Url) == null, 20, "remove");
				Assert.True(File.Exists(done.Cookie));
			}
		}

		// A paused download whose one range is all fetched: its data "0123456789" waits beside
		// the target.
		static DownloadTask AddFetched(Window window, string url)
		{
			DownloadTask task = AddPaused(window, url);
			task.FilePath = task.Cookie + ".part";
			File.WriteAllText(task.FilePath, "0123456789");
			window.Keep(task);
			task.TotalBytes = 10;
			task.DownloadedBytes = 10;
			task.IsResumable = true;
			DownloadProgress range = new DownloadProgress();
			range.TotalBytes = 9;
			range.SkippedBytes = 10;
			task.AddSegment(range);
			window.Select(task);
			return task;
		}

		// Resume rule: a download whose ranges are all finished is not fetched again; resume
		// moves its data to the target and finishes it.
		[Fact]
		public void ResumeOfAFullyFetchedDownloadOnlyFinishesIt()
		{
			using (Window window = new Window())
			{
				DownloadTask task = AddFetched(window, "http://127.0.0.1:9/whole.bin");

				window.Main.StatusBarMenuItem.PerformClick();

				Assert.Equal(DownloadTask.TaskState.Completed, task.State);
				Assert.Equal("0123456789", File.ReadAllText(task.Cookie));
				Assert.False(File.Exists(task.FilePath));
			}
		}

		// The new-download dialog for an address the list already holds: Cancel leaves that
		// download's data and record as they were.
		[Fact]
		public void CancelledDialogForAListedAddressKeepsItsDownload()
		{
			using (Window window = new Window())
			{
				DownloadTask task = AddFetched(window, "http://127.0.0.1:9/listed.bin");
				task.Save();
				DownloadTask again = new DownloadTask();
				again.Url = task.Url;
				again.TotalBytes = 10;
				bool cancelled = false;
				window.Answer(form => form is EditorForm && Field<DownloadTask>(form, "download") == task && !cancelled ? (MethodInvoker)delegate { cancelled = true; Press(form, "buttonCancel")(); } : null);

				window.Main.OpenItemDialog(again);
				window.Until(() => cancelled, 30, "the dialog's Cancel");
				// The dialog's clean-up runs on a thread of its own.
				Thread.Sleep(1000);
				Application.DoEvents();

				Assert.True(File.Exists(task.FilePath));
				Assert.NotNull(MainForm2.AppSettingsKey.OpenSubKey(task.StorageKey));
				Assert.Same(task, Find(window.Main, task.Url));
			}
		}

		// A finished download whose target file already exists asks first; No opens the save
		// dialog, and cancelling it keeps the existing target as it was.
		[Fact]
		public void NoThenCancelKeepsTheExistingTarget()
		{
			using (Window window = new Window())
			{
				DownloadTask task = AddFetched(window, "http://127.0.0.1:9/kept.bin");
				File.WriteAllText(task.Cookie, "kept");
				window.Answer(form => PressButton(form, form.GetType().Name == "MessageBoxForm" ? "No" : "Cancel"));

				window.Main.StatusBarMenuItem.PerformClick();

				Assert.Equal("kept", File.ReadAllText(task.Cookie));
			}
		}

		// FTP, against an anonymous server (Debian's python3-pyftpdlib): the server refuses SIZE
		// before the transfer, so the size is unknown and the download runs as one segment from
		// the first answer; the file comes out whole.
		[Fact]
		public void FtpDownloadRunsAsOneSegmentFromTheFirstAnswer()
		{
			string folder = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			byte[] data = new byte[3000000];
			new Random(3).NextBytes(data);
			File.WriteAllBytes(Path.Combine(folder, "served.bin"), data);
			int port = FreePort();
			ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -d " + folder);
			start.UseShellExecute = false;
			start.RedirectStandardError = true;
			Process server = Process.Start(start);
			try
			{
				using (Window window = new Window())
				{
					window.Until(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } }, 20, "the FTP server");
					DownloadTask task = AddPaused(window, "ftp://127.0.0.1:" + port + "/served.bin");
					// The target as the new-download dialog builds it: folder, backslash, name.
					task.Cookie = folder + "\\fetched.bin";
					window.Keep(task);
					window.Select(task);

					window.Main.StatusBarMenuItem.PerformClick();

					window.Until(() => task.State == DownloadTask.TaskState.Completed, 60, "the FTP download to finish");
					Assert.Equal(data, File.ReadAllBytes(task.Cookie));
					Assert.Equal(data.Length, task.TotalBytes);
				}
			}
			finally
			{
				server.Kill();
				Directory.Delete(folder, true);
			}
		}

		// The status column orders by what each state means: moving, running, queued, paused,
		// scheduled, failed, finished.
		[Fact]
		public void StatusColumnOrdersByWhatEachStateMeans()
		{
			using (Window window = new Window())
			{
				string[] names = { "failed", "done", "scheduled", "paused", "queued", "running", "moving" };
				DownloadTask.TaskState[] states = { DownloadTask.TaskState.Failed, DownloadTask.TaskState.Completed, DownloadTask.TaskState.Paused,
					DownloadTask.TaskState.Paused, DownloadTask.TaskState.Queued, DownloadTask.TaskState.Downloading, DownloadTask.TaskState.Assembling };
				for (int i = 0; i < names.Length; i++)
				{
					DownloadTask task = AddPaused(window, "http://127.0.0.1:9/" + names[i]);
					task.IsScheduled = names[i] == "scheduled";
					task.State = states[i];
				}

				window.Main.GetNavigator().Ⴓ((MainForm2.MenuSlot)GroupStyler.Column.Status);

				List<string> order = new List<string>();
				foreach (ListViewItem item in Field<ListView>(window.Main.GetNavigator(), "listView").Items)
					if (Array.IndexOf(names, ((DownloadTask)item.Tag).Referrer) >= 0)
						order.Add(((DownloadTask)item.Tag).Referrer);
				Assert.Equal("moving running queued paused scheduled failed done", string.Join(" ", order.ToArray()));
			}
		}

		// Downloads menu, start scheduled: of two stopped downloads, only the one marked
		// scheduled from the download menu starts.
		[Fact]
		public void StartScheduledStartsOnlyTheScheduledDownload()
		{
			using (RangeServer server = new RangeServer(100000, 0))
			using (Window window = new Window())
			{
				DownloadTask scheduled = AddPaused(window, server.Url);
				DownloadTask other = AddPaused(window, server.Url + "?other");
				scheduled.Cookie = Path.GetTempPath() + "\\scheduled.bin";
				window.Keep(scheduled);
				window.Keep(other);
				window.Select(scheduled);
				window.Main.ViewSortMenuItem.PerformClick();

				window.Main.ToolsRootMenuItem.PerformClick();

				window.Until(() => scheduled.State == DownloadTask.TaskState.Completed, 30, "the scheduled download to finish");
				Assert.Equal(DownloadTask.TaskState.Paused, other.State);
			}
		}
	}
}
