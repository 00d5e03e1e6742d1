using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
	// URL, View, category, tray and options-page jobs, each driven from a MainForm2 built and
	// shown as Main does it. A click that opens a modal dialog is made through Run: its steps run
	// one per tick of a WinForms timer, which keeps ticking inside the dialog's loop, and any
	// dialog still open after the last step is cancelled, so no test waits on one.
	public class MenuTests
	{
		sealed class Window : IDisposable
		{
			public readonly MainForm2 Main;
			readonly Dictionary<string, object> values = new Dictionary<string, object>();
			readonly string[] taskKeys;

			public Window()
			{
				// Registry values and download records are restored on Dispose.
				foreach (string name in MainForm2.AppRegistryKey.GetValueNames())
					values["r" + name] = MainForm2.AppRegistryKey.GetValue(name);
				foreach (string name in MainForm2.AppSettingsKey.GetValueNames())
					values["s" + name] = MainForm2.AppSettingsKey.GetValue(name);
				taskKeys = MainForm2.AppSettingsKey.GetSubKeyNames();
				Main = new MainForm2(false);
				Main.RefreshTimer.Stop();
				Main.Show();
			}

			public void Run(Action click, params Action[] steps)
			{
				int next = 0, idle = 0;
				Exception failure = null;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 300;
				timer.Tick += (s, e) =>
				{
					if (next < steps.Length)
					{
						Action step = steps[next++];
						Main.BeginInvoke((MethodInvoker)delegate
						{
							try { step(); }
							catch (Exception ex) { if (failure == null) failure = ex; }
						});
					}
					else if (++idle > 3)
						CloseDialogs(DialogResult.Cancel);
				};
				timer.Start();
				try
				{
					click();
				}
				finally
				{
					timer.Stop();
					timer.Dispose();
				}
				if (failure != null)
					throw failure;
				Assert.Equal(steps.Length, next);
			}

			// The windows are hidden, not disposed: a download thread may still post to the main
			// window (a retry is posted after a delay), which throws once it is disposed.
			public void Dispose()
			{
				foreach (Form form in new ArrayList(Application.OpenForms))
					form.Hide();
				Restore(MainForm2.AppRegistryKey, "r");
				Restore(MainForm2.AppSettingsKey, "s");
				foreach (string name in MainForm2.AppSettingsKey.GetSubKeyNames())
					if (Array.IndexOf(taskKeys, name) < 0)
						MainForm2.AppSettingsKey.DeleteSubKeyTree(name);
			}

			void Restore(RegistryKey key, string prefix)
			{
				foreach (string name in key.GetValueNames())
					if (!values.ContainsKey(prefix + name))
						key.DeleteValue(name);
				foreach (KeyValuePair<string, object> pair in values)
					if (pair.Key.StartsWith(prefix))
						key.SetValue(pair.Key.Substring(1), pair.Value);
			}
		}

		static void CloseDialogs(DialogResult result)
		{
			foreach (Form form in new ArrayList(Application.OpenForms))
				if (form.Modal)
					form.DialogResult = result;
		}

		static Form OpenForm(string typeName)
		{
			foreach (Form form in Application.OpenForms)
				if (form.GetType().Name == typeName)
					return form;
			throw new Exception(typeName + " is not open");
		}

		static DownloadTask AddTask(MainForm2 main, string name, long size)
		{
			DownloadTask task = new DownloadTask();
			task.Url = "http://127.0.0.1:9/files/" + name;
			task.Referrer = name;
			task.Cookie = Path.GetTempPath() + "menus\\" + name;
			task.TotalBytes = size;
			main.GetCatalog().MoveToState(DownloadTask.TaskState.Paused, task);
			main.GetNavigator().AddTask(task);
			return task;
		}

		// The listed names of the downloads the test added (their names have 5 characters).
		static string ListedNames(MainForm2 main, bool sorted)
		{
			List<string> names = new List<string>();
			foreach (ListViewItem item in Field<ListView>(main.GetNavigator(), "listView").Items)
				if (item.Text.Length == 5)
					names.Add(item.Text);
			if (sorted)
				names.Sort(StringComparer.Ordinal);
			return string.Join(" ", names.ToArray());
		}

		// URL menu, batch URLs: the range dialog expands the address into the links window,
		// whose type and host filters check the rows, Browse sets their folder, and Add puts
		// the checked links into the download list.
		[Fact]
		public void BatchUrlsGoThroughTheLinksWindowIntoTheList()
		{
			string folder = Path.Combine(Path.GetTempPath(), "menus-batch");
			using (Window window = new Window())
			{
				ArrayList list = window.Main.GetCatalog().Items;
				int before = list.Count;
				// The links window looks each link up, and Download stops that lookup. Without
				// retries it never sleeps between tries: a lookup stopped asleep can crash Mono.
				window.Main.GetAppModel().StatusBar.Mode = 0;
				window.Run(() => window.Main.ImportListMenuItem.PerformClick(), () =>
				{
					Form range = OpenForm("UrlRangeForm");
					Field<TextBox>(range, "urlTextBox").Text = "http://127.0.0.1:9/pics/img*.jpg";
					Field<RadioButton>(range, "lettersRadioButton").Checked = true;
					Field<TextBox>(range, "fromLetterTextBox").Text = "d";
					Field<TextBox>(range, "toLetterTextBox").Text = "b";
					Field<Button>(range, "okButton").PerformClick();
				});
				Form links = OpenForm("ProfileManagerForm");
				ListView rows = Field<ListView>(links, "firelinks");
				Assert.Equal(3, rows.Items.Count);
				Assert.Equal("http://127.0.0.1:9/pics/imgd.jpg", rows.Items[0].SubItems[3].Text);

				foreach (string filter in new string[] { "prvLinksView", "prvPathsView" })
				{
					Field<ListView>(links, filter).Items[0].Checked = false;
					foreach (ListViewItem row in rows.Items)
						Assert.False(row.Checked);
					Field<ListView>(links, filter).Items[0].Checked = true;
					foreach (ListViewItem row in rows.Items)
						Assert.True(row.Checked);
				}

				Field<RadioButton>(links, "authSecure").Checked = true;
				Field<TextBox>(links, "textDestination").Text = folder;
				window.Run(() => Field<Button>(links, "buttonBrowse").PerformClick(), () => CloseDialogs(DialogResult.OK));
				Assert.StartsWith(folder, rows.Items[2].SubItems[4].Text);
				Field<Button>(links, "buttonDownload").PerformClick();

				Assert.Equal(before + 3, list.Count);
				DownloadTask last = (DownloadTask)list[before + 2];
				Assert.Equal("http://127.0.0.1:9/pics/imgb.jpg", last.Url);
				Assert.StartsWith(folder, last.Cookie);
				Assert.EndsWith("imgb.jpg", last.Cookie);
				Assert.False(links.Visible);
			}
		}

		// URL menu, export list and import list: both dialogs take their Filter from a hidden
		// string, whose token has no '|', so FileDialog refuses it and the job stops there.
		[Fact]
		public void ExportAndImportListStopAtTheHiddenFileFilter()
		{
			using (Window window = new Window())
			{
				Assert.Throws<ArgumentException>(() => window.Main.PauseAllMenuItem.PerformClick());
				Assert.Throws<ArgumentException>(() => window.Main.ResumeAllMenuItem.PerformClick());
			}
		}

		// URL menu and tray Exit while a download that cannot resume is running: answering No to
		// stopping it refuses the exit with a message, and the window and download stay.
		[Fact]
		public void ExitIsRefusedWhileADownloadRuns()
		{
			string prefix = "http://127.0.0.1:" + FreePort() + "/";
			HttpListener server = new HttpListener();
			server.Prefixes.Add(prefix);
			server.Start();
			Thread serve = new Thread(() =>
			{
				try
				{
					HttpListenerContext context = server.GetContext();
					context.Response.ContentLength64 = 10000000;
					byte[] block = new byte[1000];
					for (int i = 0; i < 10000; i++)
					{
						context.Response.OutputStream.Write(block, 0, block.Length);
						Thread.Sleep(50);
					}
				}
				catch (Exception) { }
			});
			serve.IsBackground = true;
			serve.Start();
			string folder = Path.Combine(Path.GetTempPath(), "menus-exit");
			Directory.CreateDirectory(folder);
			try
			{
				using (Window window = new Window())
				{
					DownloadTask task = AddTask(window.Main, "big.bin", -1);
					task.Url = prefix + "big.bin";
					task.Cookie = folder + "\\big.bin";
					MessageBoxHelper.StartTask(task, window.Main);
					for (int i = 0; i < 100 && task.State != DownloadTask.TaskState.Downloading; i++)
					{
						Application.DoEvents();
						Thread.Sleep(100);
					}
					Assert.Equal(DownloadTask.TaskState.Downloading, task.State);
					Assert.False(task.IsResumable);

					foreach (MenuItem exit in new MenuItem[] { window.Main.RemoveCompletedMenuItem, window.Main.TrayExitMenuItem })
					{
						window.Run(() => exit.PerformClick(), () => CloseDialogs(DialogResult.No), () => CloseDialogs(DialogResult.OK));
						Assert.False(window.Main.IsDisposed);
						Assert.Equal(DownloadTask.TaskState.Downloading, task.State);
					}

					window.Run(() => MessageBoxHelper.StopTask(task, window.Main), () => CloseDialogs(DialogResult.Yes));
					Assert.NotEqual(DownloadTask.TaskState.Downloading, task.State);
					// The stopped download's threads save its record as they end: let them end
					// before the record is removed.
					for (DateTime settle = DateTime.Now.AddSeconds(2); DateTime.Now < settle; Thread.Sleep(50))
						Application.DoEvents();
					// A download that cannot resume has no downloader for the stop to end: its
					// connection goes on until the server stops. That happens while the window still
					// answers, and the download that then fails is left paused, so no retry starts it
					// once the window is gone.
					server.Stop();
					for (DateTime settle = DateTime.Now.AddSeconds(10); DateTime.Now < settle && task.State != DownloadTask.TaskState.Failed; Thread.Sleep(50))
						Application.DoEvents();
					task.State = DownloadTask.TaskState.Paused;
					task.Cleanup();
				}
			}
			finally
			{
				server.Stop();
				Directory.Delete(folder, true);
			}
		}

		// View menu: the toolbar, category panel and drop area go off and on again, and each
		// of the 8 "arrange by" items becomes the one checked item and sorts the list by its
		// column; choosing the same column again reverses the order.
		[Fact]
		public void ViewMenuTogglesPanelsAndArrangesByEachColumn()
		{
			using (Window window = new Window())
			{
				MainForm2 main = window.Main;
				bool toolbar = main.ToolBarControl.Visible, panel = main.GetLeftPanel().Visible, dropArea = main.LanguageEnglishMenuItem.Checked;
				for (int i = 0; i < 2; i++)
				{
					main.FirstCheckedMenuItem.PerformClick();
					main.SecondCheckedMenuItem.PerformClick();
					main.LanguageEnglishMenuItem.PerformClick();
					Assert.Equal(toolbar == (i == 1), main.ToolBarControl.Visible);
					Assert.Equal(panel == (i == 1), main.GetLeftPanel().Visible);
					Assert.Equal(dropArea == (i == 1), main.SearchPanelControl.Visible);
				}

				AddTask(main, "b.zip", 300);
				AddTask(main, "c.zip", 100);
				AddTask(main, "a.zip", 200);
				for (int slot = 7; slot >= 0; slot--)
				{
					main.DownloadsListMenuItem.MenuItems[slot].PerformClick();
					Assert.Equal((MainForm2.MenuSlot)slot, main.FindEnabledMenuSlot());
					foreach (MenuItem item in main.DownloadsListMenuItem.MenuItems)
						Assert.Equal(item.Index == slot, item.Checked);
				}
				string byName = ListedNames(main, false);
				Assert.True(byName == "a.zip b.zip c.zip" || byName == "c.zip b.zip a.zip", byName);
				main.DownloadsListMenuItem.MenuItems[1].PerformClick();
				string bySize = ListedNames(main, false);
				Assert.True(bySize == "c.zip a.zip b.zip" || bySize == "b.zip a.zip c.zip", bySize);
				main.DownloadsListMenuItem.MenuItems[1].PerformClick();
				Assert.NotEqual(bySize, ListedNames(main, false));
			}
		}

		// View menu, drop area: a URL text with a title line dropped on it opens the new-download
		// dialog with that address and title.
		[Fact]
		public void UrlDroppedOnTheDropAreaOpensTheNewDownloadDialog()
		{
			using (Window window = new Window())
			{
				if (window.Main.SearchPanelControl == null)
					window.Main.LanguageEnglishMenuItem.PerformClick();
				DataObject data = new DataObject();
				data.SetData(DataFormats.Text, "http://127.0.0.1:9/files/dropped.zip\nDropped file");
				DragEventArgs drag = new DragEventArgs(data, 0, 10, 10, DragDropEffects.Copy, DragDropEffects.None);

				window.Main.SearchPanelControl.OnDragEnter(null, drag);
				Assert.Equal(DragDropEffects.Copy, drag.Effect);
				window.Main.SearchPanelControl.OnDragDrop(null, drag);

				// The dialog fills its fields from a background thread.
				Form editor = OpenForm("EditorForm");
				for (int i = 0; i < 50 && Field<TextBox>(editor, "textBoxUrl").Text == ""; i++)
				{
					Application.DoEvents();
					Thread.Sleep(100);
				}
				Assert.Equal("http://127.0.0.1:9/files/dropped.zip", Field<TextBox>(editor, "textBoxUrl").Text);
				Assert.Equal("Dropped file", Field<TextBox>(editor, "textBoxFileInfo").Text);
				Thread worker = Field<DownloadTask>(editor, "download").Worker;
				while (worker != null && !worker.Join(100))
					Application.DoEvents();
			}
		}

		// Categories: Add from the tree's menu makes a category under each root, selecting it
		// shows only the downloads of its file types, Edit changes them (kept at the next start),
		// Remove drops it again.
		[Fact]
		public void CategoriesAreAddedEditedRemovedAndFilterTheList()
		{
			using (Window window = new Window())
			{
				MainForm2 main = window.Main;
				NavigatorPanel tree = main.GetDownloadList();
				Menu.MenuItemCollection menu = tree.GetPageTree().ContextMenu.MenuItems;
				AddTask(main, "a.jpg", 1);
				AddTask(main, "b.zip", 1);
				AddTask(main, "c.PNG", 1);
				int count = main.GetScheduler().Entries.Count;

				window.Run(() => menu[4].PerformClick(), () =>
				{
					Form form = OpenForm("CategoryForm");
					Field<TextBox>(form, "nameTextBox").Text = "Pictures";
					Field<TextBox>(form, "extensionsTextBox").Text = "jpg png";
					Field<TextBox>(form, "folderTextBox").Text = Path.GetTempPath();
					Field<Button>(form, "okButton").PerformClick();
				});
				Assert.Equal(count + 1, main.GetScheduler().Entries.Count);
				Assert.Equal("Pictures", tree.GetPageTree().Nodes[0].Nodes[count].Text);
				tree.SelectNode(NavigatorPanel.NodeKind.General, (short)count);
				Assert.Equal("a.jpg c.PNG", ListedNames(main, true));

				window.Run(() => menu[2].PerformClick(), () =>
				{
					Form form = OpenForm("CategoryForm");
					Assert.Equal("jpg png", Field<TextBox>(form, "extensionsTextBox").Text);
					Field<TextBox>(form, "nameTextBox").Text = "Archives";
					Field<TextBox>(form, "extensionsTextBox").Text = "zip";
					Field<Button>(form, "okButton").PerformClick();
				});
				Assert.Equal("Archives", tree.GetPageTree().Nodes[1].Nodes[count].Text);
				tree.SelectNode(NavigatorPanel.NodeKind.General, -1);
				tree.SelectNode(NavigatorPanel.NodeKind.General, (short)count);
				Assert.Equal("b.zip", ListedNames(main, true));
				// Saved as the program saves at exit, the edited category is there at the next start.
				main.GetScheduler().SaveEntries();
				Assert.Contains(EntryList.LoadFromRegistry().Entries.Cast<Category>(), c => c.Name == "Archives");

				Action confirm = () => CloseDialogs(DialogResult.Yes);
				window.Run(() => menu[5].PerformClick(), main.GetAppModel().ListPanel.RulerVisible ? new Action[] { confirm } : new Action[0]);
				Assert.Equal(count, main.GetScheduler().Entries.Count);
				Assert.Equal(count, tree.GetPageTree().Nodes[0].Nodes.Count);
				main.GetScheduler().SaveEntries();
			}
		}

		// Tray menu: Help, About, Register, order page, drop area, Options, media grabber, Add
		// URL and Restore. Help, the order page and the media grabber start a program whose name
		// is a hidden string, so nothing starts; their failure is swallowed as the code does.
		[Fact]
		public void TrayMenuItemsOpenTheirWindows()
		{
			using (Window window = new Window())
			{
				MainForm2 main = window.Main;
				Menu.MenuItemCollection tray = main.TrayContextMenu.MenuItems;
				string[] opens = { null, "AboutForm", null, "FeedbackForm", null, null, null, null, "PreferencesForm", null, null, "ListHelper" };
				for (int i = 0; i < opens.Length; i++)
				{
					if (i == 2 || i == 5 || i == 7 || i == 9)
						continue;
					MenuItem item = tray[i];
					if (opens[i] == null)
					{
						window.Run(() => item.PerformClick());
						continue;
					}
					string name = opens[i];
					window.Run(() => item.PerformClick(), () =>
					{
						Assert.True(OpenForm(name).Modal);
						CloseDialogs(DialogResult.Cancel);
					});
				}
				bool dropArea = main.SearchPanelControl != null && main.SearchPanelControl.Visible;
				tray[6].PerformClick();
				Assert.Equal(!dropArea, main.SearchPanelControl.Visible);

				main.Hide();
				tray[12].PerformClick();
				Assert.True(main.Visible);
			}
		}

		// Options, Sites, Cookies and Sounds pages: a site with login and folder, a custom
		// cookie and a sound file chosen in the file dialog reach the options on OK.
		[Fact]
		public void SitesCookiesAndSoundsPagesFillTheOptions()
		{
			string sound = Path.Combine(Path.GetTempPath(), "menus-ding.wav");
			File.WriteAllBytes(sound, new byte[44]);
			using (Window window = new Window())
			{
				PreferencesForm options = null;
				Func<int, Control> page = index => ((Control[])Field<Control[]>(options, "pages"))[index];
				window.Run(() => window.Main.TrayMenuItemC.PerformClick(),
					() =>
					{
						options = (PreferencesForm)OpenForm("PreferencesForm");
						options.SelectPage(PreferencesForm.PageKind.Section8);
						Field<Button>(page(7), "addButton").PerformClick();
					},
					() =>
					{
						Form site = OpenForm("SiteEditForm");
						Field<TextBox>(site, "urlTextBox").Text = "http://127.0.0.1:9/files/";
						Field<TextBox>(site, "userNameTextBox").Text = "me";
						Field<TextBox>(site, "passwordTextBox").Text = "secret";
						Field<RadioButton>(site, "customRadioButton").Checked = true;
						Field<TextBox>(site, "customValueTextBox").Text = "/tmp/site";
						Field<Button>(site, "okButton").PerformClick();
					},
					() =>
					{
						options.SelectPage(PreferencesForm.PageKind.Section10);
						Field<CheckBox>(page(9), "customCheckBox").Checked = true;
						Field<Button>(page(9), "addButton").PerformClick();
					},
					() =>
					{
						Form cookie = OpenForm("CookieEditForm");
						Field<TextBox>(cookie, "nameTextBox").Text = "sid";
						Field<TextBox>(cookie, "valueTextBox").Text = "42";
						Field<TextBox>(cookie, "domainTextBox").Text = "127.0.0.1";
						Field<TextBox>(cookie, "pathTextBox").Text = "files";
						Field<Button>(cookie, "okButton").PerformClick();
					},
					() =>
					{
						options.SelectPage(PreferencesForm.PageKind.Section9);
						Field<ListView>(page(8), "listView").Items[0].Selected = true;
						Field<Button>(page(8), "browseButton").PerformClick();
					},
					() =>
					{
						// Mono's file dialog: the name typed in its combo box, then Open.
						foreach (Control control in OpenForm("DialogForm").Controls)
						{
							if (control is ComboBox)
								control.Text = sound;
						}
						foreach (Control control in OpenForm("DialogForm").Controls)
						{
							if (control is Button && control.Text == "Open")
								((Button)control).PerformClick();
						}
					},
					() => options.AcceptButton.PerformClick());

				Assert.Equal(DialogResult.OK, options.DialogResult);
				FormBuilder model = window.Main.GetAppModel();
				CookieStore.CookieEntry site = model.TextEntry.FindMatch("http://127.0.0.1:9/files/a.zip");
				Assert.Equal("me", site.UserName);
				Assert.Equal("/tmp/site", site.TargetFolder);
				Assert.Equal("sid", model.Splitter.Entries[model.Splitter.Entries.Length - 1].Name);
				Assert.Equal("/files", model.Splitter.Entries[model.Splitter.Entries.Length - 1].Arguments);
				Assert.Equal(sound, model.SearchBox.GetEntry((SettingsStore.Slot)0).FileName);
			}
			File.Delete(sound);
		}

		// Batch URL number expansion: a reversed range keeps all its numbers, in the order
		// typed; the dialog's preview gets the first two and the last one; an address without
		// '*' gives nothing. Number padding starts from a hidden (empty) string, whose token
		// stays in front of each number.
		[Fact]
		public void BatchUrlNumberExpansion()
		{
			string[] numbers = UrlRangeForm.ExpandPattern("http://h/*.jpg", '*', true, 12, 9, 2, 'a', 'a', false);
			Assert.Equal(4, numbers.Length);
			Assert.EndsWith("12.jpg", numbers[0]);
			Assert.EndsWith("11.jpg", numbers[1]);
			Assert.EndsWith("9.jpg", numbers[3]);

			string[] preview = UrlRangeForm.ExpandPattern("http://h/*.jpg", '*', true, 1, 20, 2, 'a', 'a', true);
			Assert.Equal(4, preview.Length);
			Assert.EndsWith("1.jpg", preview[0]);
			Assert.EndsWith("2.jpg", preview[1]);
			Assert.EndsWith("20.jpg", preview[3]);

			Assert.Null(UrlRangeForm.ExpandPattern("http://h/a.jpg", '*', true, 1, 3, 1, 'a', 'a', false));
		}

		// Batch URL letter expansion: each letter of the range goes through the pattern builder
		// (the MiscHelpers.ReplaceText proxy); a reversed range comes back in reversed order. In
		// the dialog, a letter box left empty while the address or the mode changes only skips
		// the preview, which follows again once the box holds a letter.
		[Fact]
		public void BatchUrlLetterExpansion()
		{
			string[] urls = UrlRangeForm.ExpandPattern("http://127.0.0.1/file-*.zip", '*', false, 0, 0, 0, 'c', 'a', false);

			Assert.Equal(new[] { "http://127.0.0.1/file-c.zip", "http://127.0.0.1/file-b.zip", "http://127.0.0.1/file-a.zip" }, urls);

			using (UrlRangeForm dialog = new UrlRangeForm(null))
			{
				Field<TextBox>(dialog, "fromLetterTextBox").Text = "";
				Field<TextBox>(dialog, "urlTextBox").Text = "http://127.0.0.1/file-*.zip";
				Field<RadioButton>(dialog, "lettersRadioButton").Checked = true;
				Field<TextBox>(dialog, "fromLetterTextBox").Text = "b";
				Assert.Equal("http://127.0.0.1/file-b.zip", Field<TextBox>(dialog, "firstTextBox").Text);
			}
		}

		// Category matching by file type: the extension is taken lowercased without the query,
		// and the category's entries are trimmed and lowercased before comparing.
		[Fact]
		public void CategoryMatchesByFileType()
		{
			Category category = new Category();
			category.Extensions = new string[] { " JPG", "png" };
			Assert.True(EntryList.MatchesExtension("http://h/dir/photo.Jpg?size=2", category));
			Assert.True(EntryList.MatchesExtension("photo.png", category));
			Assert.False(EntryList.MatchesExtension("photo.jpeg", category));
			Assert.False(EntryList.MatchesExtension("jpg", category));

			// A category whose key has no extensions value matches nothing, and opens for editing.
			RegistryKey key = MainForm2.AppRegistryKey.CreateSubKey("CategoryBare");
			key.SetValue("Namingkey", "Bare");
			Category bare = new Category();
			bare.LoadFromRegistry("9", key);
			MainForm2.AppRegistryKey.DeleteSubKey("CategoryBare");
			Assert.False(EntryList.MatchesExtension("photo.png", bare));
			using (CategoryForm form = new CategoryForm(bare))
				Assert.Equal("", Field<TextBox>(form, "extensionsTextBox").Text);
		}

		// Categories: Add with the name left empty shows the message and keeps the dialog open,
		// so Cancel leaves no category.
		[Fact]
		public void CategoryWithAnEmptyNameIsNotAdded()
		{
			using (Window window = new Window())
			{
				MainForm2 main = window.Main;
				int count = main.GetScheduler().Entries.Count;
				window.Run(() => main.GetDownloadList().GetPageTree().ContextMenu.MenuItems[4].PerformClick(), () =>
				{
					Form form = OpenForm("CategoryForm");
					Field<TextBox>(form, "extensionsTextBox").Text = "jpg";
					Field<TextBox>(form, "folderTextBox").Text = Path.GetTempPath();
					Field<Button>(form, "okButton").PerformClick();
				});
				Assert.Equal(count, main.GetScheduler().Entries.Count);
			}
		}

		// Tools menu, Options opened a second time (the kept form, shown modeless): Cancel hides it.
		[Fact]
		public void OptionsOpenedAgainIsHiddenByCancel()
		{
			using (Window window = new Window())
			{
				Func<Button> cancel = () => Field<Button>(OpenForm("PreferencesForm"), "cancelButton");
				window.Run(() => window.Main.ToolsFourMenuItem.PerformClick(), () => cancel().PerformClick());
				window.Main.ToolsFourMenuItem.PerformClick();
				Assert.True(OpenForm("PreferencesForm").Visible);
				cancel().PerformClick();
				Assert.False(OpenForm("PreferencesForm").Visible);
				OpenForm("PreferencesForm").Dispose();
			}
		}
	}
}
