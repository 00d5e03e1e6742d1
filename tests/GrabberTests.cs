using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using App.Settings;
using Downloader;
using Velrinia.Application.DownloadAcceleratorManager;
using Xunit;
using MainForm = Downloader.MainForm;
using SettingsPanel = Downloader.SettingsPanel;
using static Tests.Shared;

namespace Tests
{
	// The media grabber: a captured request becomes a listed link, and links are handed to the
	// main program through the link files its link monitor (ThreadHelper) reads.
	public class GrabberTests
	{
		// Header names are hidden strings; the stand-in gives each the token "s" + hex(id ^ salt),
		// so a captured request is written with those tokens where the real header names stand.

		static string Request(string path)
		{
			return "GET " + path + " HTTP/1.1\r\n" + Token(1607455667, 4).Substring(0, 4) + ": 127.0.0.1:8000\r\n" + Token(137165806, 6) + ": TestAgent/1.0\r\n\r\n";
		}

		static ArrayList Bytes(string message)
		{
			return new ArrayList(Encoding.ASCII.GetBytes(message));
		}

		[Fact]
		public void CapturedGetRequestBecomesAVideoLink()
		{
			MediaLink link = new MediaLink(Bytes(Request("/media/clip.flv")));

			Assert.Equal(MediaLink.LinkState.Found, link.State);
			Assert.EndsWith("127.0.0.1:8000/media/clip.flv", link.Details.Root);
			Assert.EndsWith("TestAgent/1.0", link.Header);
			Assert.Equal(LoadState.Loading, link.Item.Kind);
			Assert.StartsWith("clip.flv", link.Item.Source);
		}

		static ArrayList HandOverAndRead(Func<bool> handOver, ref ThreadHelper.LinkType type)
		{
			// The reader's owner is only asked for its edition state, which an unbuilt window
			// leaves at zero.
			ThreadHelper reader = new ThreadHelper((MainForm2)FormatterServices.GetUninitializedObject(typeof(MainForm2)));
			Directory.CreateDirectory(reader.INPUT_FOLDER);
			string[] before = Directory.GetFiles(reader.INPUT_FOLDER, "dam*.in");
			Assert.True(handOver());
			string file = Directory.GetFiles(reader.INPUT_FOLDER, "dam*.in").Except(before).Single();
			string referer = null, cookie = null, ext = null;
			using(FileStream stream = reader.getFileStream(file))
			{
				ArrayList links = reader.read(stream, ref type, ref referer, ref cookie, ref ext);
				stream.Close();
				File.Delete(file);
				return links;
			}
		}

		// A link handed over as the media grabber's Download does it (002's LinkHandler writes a
		// link file) is taken by the running main program on its timer: the file is gone and the
		// new-download dialog opens with the link; a cookie value that holds '=' is kept whole.
		[Fact]
		public void HandedLinkOpensTheNewDownloadDialogOfTheRunningMainProgram()
		{
			Assert.True(LinkHandler.handleLinkForMediaGrabber("http://127.0.0.1:9/media/clip.flv", "Clip", "http://127.0.0.1:9/page.html", "k=v", "1048576", null));
			string file = Directory.GetFiles(LinkHandler.LinkFolder, "dam*.in").Single();
			MainForm2 main = new MainForm2(false);
			try
			{
				main.Show();
				Form editor = null;
				WaitFor(() => (editor = Application.OpenForms.OfType<EditorForm>().FirstOrDefault()) != null && Field<TextBox>(editor, "textBoxUrl").Text != "");

				Assert.False(File.Exists(file));
				Assert.Equal("http://127.0.0.1:9/media/clip.flv", Field<TextBox>(editor, "textBoxUrl").Text);
				Assert.Equal("Clip", Field<TextBox>(editor, "textBoxFileInfo").Text);
				Assert.Equal("k=v", Field<DownloadTask>(editor, "download").Identifier);
				// The dialog's fill thread is waited out by polling: Thread.Join on it can crash Mono.
				Thread worker = Field<DownloadTask>(editor, "download").Worker;
				WaitFor(() => worker == null || !worker.IsAlive);

				// A web page's link file (type 1) with one link: the page's referer and cookie
				// reach that download too.
				string page = Path.Combine(LinkHandler.LinkFolder, "page.tmp");
				File.WriteAllText(page, "1\r\nUrl=http://127.0.0.1:9/media/page.bin\r\nReferer=http://127.0.0.1:9/page.html\r\nCookie=a=b\r\n\r\n");
				File.Move(page, Path.Combine(LinkHandler.LinkFolder, "dampage.in"));
				WaitFor(() => (editor = Application.OpenForms.OfType<EditorForm>().FirstOrDefault(f => Field<TextBox>(f, "textBoxUrl").Text.EndsWith("page.bin"))) != null);
				DownloadTask fromPage = Field<DownloadTask>(editor, "download");
				Assert.Equal("http://127.0.0.1:9/page.html", fromPage.Proxy);
				Assert.Equal("a=b", fromPage.Identifier);
				worker = fromPage.Worker;
				WaitFor(() => worker == null || !worker.IsAlive);
			}
			finally
			{
				main.ItemListController.stopMonitoring();
				main.RefreshTimer.Stop();
				CloseAllForms();
			}
		}

		// A response is parsed for its status and never becomes a link; response headers that
		// follow a request give the link its length and type.
		[Fact]
		public void ResponsesAreNeverLinksButGiveARequestItsLengthAndType()
		{
			MediaLink missing = new MediaLink(Bytes("HTTP/1.1 404 Not Found\r\n\r\n"));
			MediaLink found = new MediaLink(Bytes("HTTP/1.1 200 OK\r\n\r\n"));
			MediaLink answered = new MediaLink(Bytes(Request("/media/clip") + "HTTP/1.1 200 OK\r\n" + Token(1607455329, 8) + ": 300000\r\n" + Token(1607455323, 3) + ": video/mp4\r\n\r\n"));

			Assert.True(missing.IsFlagOneSet());
			Assert.Null(missing.Details);
			Assert.Equal(MediaLink.LinkState.Missing, missing.State);
			Assert.False(found.IsFlagOneSet());
			Assert.Equal(MediaLink.LinkState.Missing, found.State);
			Assert.Equal(MediaLink.LinkState.Found, answered.State);
			// Header values start with the token of an empty hidden string.
			Assert.EndsWith("300000", answered.Details.Label);
			Assert.EndsWith("video/mp4", answered.Details.Path);
			Assert.Equal("E:mp4", answered.Details.BuildText(new MediaLink()));
		}

		static void WaitFor(Func<bool> done)
		{
			for(int i = 0; i < 200 && !done(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		// Built as Main builds it. From the second start on, LoadLayout shows a message box (the
		// column widths are saved joined by a hidden-string separator and split at ' '); a timer
		// closes it.
		static MainForm Build()
		{
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 100;
			closer.Tick += delegate {
				foreach(Form open in Application.OpenForms.Cast<Form>().ToArray())
					if(!(open is MainForm))
						open.Close();
			};
			closer.Start();
			try
			{
				return new MainForm();
			}
			finally
			{
				closer.Dispose();
			}
		}

		// The grabber's settings (window layout saved at close) and its capture port are put back
		// after the job.
		static void WithSettingsRestored(Action job)
		{
			Microsoft.Win32.RegistryKey key = MainForm.SettingsKey;
			Hashtable saved = new Hashtable();
			foreach(string name in key.GetValueNames())
				saved[name] = key.GetValue(name);
			int port = MainForm.CapturePort;
			MainForm.CapturePort = FreePort();
			try
			{
				job();
			}
			finally
			{
				MainForm.CapturePort = port;
				foreach(string name in key.GetValueNames())
					if(!saved.Contains(name))
						key.DeleteValue(name);
				foreach(DictionaryEntry value in saved)
					key.SetValue((string)value.Key, value.Value);
			}
		}

		static void WithGrabber(Action<MainForm> job)
		{
			WithSettingsRestored(() => {
				MainForm form = Build();
				try
				{
					form.Show();
					job(form);
				}
				finally
				{
					WaitForProbes(form);
					foreach(Form open in Application.OpenForms.Cast<Form>().ToArray())
						open.Close();
				}
			});
		}

		// The probes of the listed links are waited out before the window stops them (Clear
		// list, close): a probe stopped midway is aborted inside its web request, which can
		// crash Mono.
		static void WaitForProbes(MainForm form)
		{
			ArrayList workers = Field<ArrayList>(form.downloadQueue, "workers");
			WaitFor(() => workers.Count == 0);
		}

		static System.Collections.Generic.IEnumerable<Control> All(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(child => All(child).Concat(new Control[] { child }));
		}

		static MediaLink Listed(MainForm form, string url)
		{
			MediaLink link = MediaLink.Create(url, null, null, null, null, null);
			form.AddLink(link);
			return link;
		}

		[Fact]
		public void CaptureSocketListsCapturedMediaButNotWebPages()
		{
			WithGrabber(form => {
				foreach(string path in new string[] { "/page.html", "/media/clip.flv" })
					using(TcpClient capture = new TcpClient("127.0.0.1", MainForm.CapturePort))
						capture.GetStream().Write(Encoding.ASCII.GetBytes(Request(path)), 0, Request(path).Length);

				WaitFor(() => form.Store.GetCount() == 2);

				Assert.Equal(2, form.Store.GetCount());
				Assert.Single(form.ItemsView.Items);
				Assert.EndsWith("127.0.0.1:8000/media/clip.flv", ((MediaLink)form.ItemsView.Items[0].Tag).Details.Root);
			});
		}

		// The probe asks the server for each listed link: a found one gets its size and type, one
		// the server redirects (redirects are not followed; a status above 299) or does not find
		// is dropped.
		[Fact]
		public void ProbeTakesSizeAndTypeFromTheServerAndDropsMissingLinks()
		{
			HttpListener server = new HttpListener();
			string prefix = "http://127.0.0.1:" + FreePort() + "/";
			server.Prefixes.Add(prefix);
			server.Start();
			new Thread(() => {
				try
				{
					while(true)
					{
						HttpListenerContext call = server.GetContext();
						if(call.Request.Url.AbsolutePath == "/clip.mp4")
						{
							call.Response.ContentType = "video/mp4";
							call.Response.ContentLength64 = 300000;
							try { call.Response.OutputStream.Write(new byte[300000], 0, 300000); } catch(Exception) { }
						}
						else if(call.Request.Url.AbsolutePath == "/gone.flv")
							call.Response.StatusCode = 404;
						else
							call.Response.Redirect(prefix + "clip.mp4");
						try { call.Response.Close(); } catch(Exception) { }
					}
				}
				catch(Exception)
				{
				}
			}) { IsBackground = true }.Start();
			try
			{
				WithGrabber(form => {
					MediaLink clip = Listed(form, prefix + "clip.mp4");
					MediaLink moved = Listed(form, prefix + "moved.flv");
					MediaLink gone = Listed(form, prefix + "gone.flv");

					WaitFor(() => form.ItemsView.Items.Count == 1 && form.ItemsView.Items[0].SubItems[2].Text == "video/mp4");

					Assert.Same(clip, form.ItemsView.Items[0].Tag);
					Assert.Equal("300000", clip.Details.Label);
					Assert.StartsWith("0.29", form.ItemsView.Items[0].SubItems[1].Text);
					Assert.Equal(-1, form.Store.IndexOf(moved));
					Assert.Equal(-1, form.Store.IndexOf(gone));
				});
			}
			finally
			{
				server.Close();
			}
		}

		[Fact]
		public void OptionsMenuItemOpensTheOptionsWhoseOkAppliesThePages()
		{
			WithGrabber(form => {
				bool rename = form.Options.Options.bv;

				form.showMenuItem.PerformClick();
				ComponentMissingDialog dialog = Application.OpenForms.OfType<ComponentMissingDialog>().Single();
				All(All(dialog).OfType<SettingsPanel>().Single()).OfType<CheckBox>().Single().Checked = !rename;
				dialog.AcceptButton.PerformClick();

				Assert.Equal(!rename, form.Options.Options.bv);
				Assert.False(dialog.Visible);
			});
		}

		[Fact]
		public void ClearListMenuItemEmptiesTheList()
		{
			WithGrabber(form => {
				Listed(form, "http://127.0.0.1:1/a.flv");
				Listed(form, "http://127.0.0.1:1/b.flv");
				WaitForProbes(form);

				form.resumeMenuItem.PerformClick();

				Assert.Empty(form.ItemsView.Items);
				Assert.Equal(0, form.Store.GetCount());
			});
		}

		// Exit closes the window (saving its layout, closing the capture socket) and ends the
		// program's message loop, which runs here as Main runs it.
		[Fact]
		public void ExitMenuItemClosesTheWindowAndEndsTheProgram()
		{
			WithSettingsRestored(() => {
				MainForm form = Build();
				System.Windows.Forms.Timer click = new System.Windows.Forms.Timer();
				click.Interval = 100;
				click.Tick += (sender, e) => {
					try { new TcpClient("127.0.0.1", MainForm.CapturePort).Close(); }
					catch(SocketException) { return; }
					click.Stop();
					form.exitMenuItem.PerformClick();
				};
				click.Start();
				Application.Run(form);
				click.Dispose();

				Assert.True(form.IsDisposed);
				Assert.Equal(form.Width, (int)MainForm.SettingsKey.GetValue(Token(1607455874, 7)));
				Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", MainForm.CapturePort));
			});
		}

		// Download hands the last ticked link to the main program as one link (its new-download
		// dialog) and unticks it.
		[Fact]
		public void DownloadButtonHandsTheLastTickedLinkToTheMainProgram()
		{
			WithGrabber(form => {
				Listed(form, "http://127.0.0.1:1/a.flv");
				Listed(form, "http://127.0.0.1:1/b.mp4");
				foreach(ListViewItem row in form.ItemsView.Items)
					row.Checked = true;
				ThreadHelper.LinkType type = ThreadHelper.LinkType.Unknown;

				ArrayList read = HandOverAndRead(() => { form.cancelButton.PerformClick(); return true; }, ref type);

				Assert.Equal(ThreadHelper.LinkType.Single, type);
				Assert.Equal("http://127.0.0.1:1/b.mp4", ((ProfileManagerForm.ProfileRecord)Assert.Single(read)).Path);
				Assert.True(form.ItemsView.Items[0].Checked);
				Assert.False(form.ItemsView.Items[1].Checked);
			});
		}

		// Download all hands the ticked links over only when the main program's registration
		// values are present; the unregistered edition is handed the empty list.
		[Fact]
		public void DownloadAllButtonOfTheUnregisteredEditionHandsAnEmptyList()
		{
			WithGrabber(form => {
				Listed(form, "http://127.0.0.1:1/a.flv");
				form.ItemsView.Items[0].Checked = true;
				ThreadHelper.LinkType type = ThreadHelper.LinkType.Unknown;

				ArrayList read = HandOverAndRead(() => { form.addButton.PerformClick(); return true; }, ref type);

				Assert.Equal(ThreadHelper.LinkType.MultipleFromMediaGrabber, type);
				Assert.Empty(read);
				Assert.True(form.ItemsView.Items[0].Checked);
			});
		}
	}
}
