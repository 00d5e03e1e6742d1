/*
 * Shows a batch of link records as checkable rows, lets the user narrow the selection by host,
 * file type, two extension groups and manual edits, and turns each checked row into a DownloadTask
 * for the main form's catalog and navigator. The constructor fills the list through
 * AddExistingLinks, AddItem and SetItem, which also collect hosts and type names that
 * FillPathsView and FillLinksView then show as filter lists. Outside ReadOnly mode, a background
 * STA thread runs ResolveLinks, which fetches details for rows that have no DownloadTask tag and
 * writes the results back on the UI thread. The checkedLinks table holds the row names in use and
 * is shared by SetItem and ResolveLinks. The destination mode and folder are read from the
 * registry at start and written back after DownloadLinks.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
	public partial class ProfileManagerForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// One incoming link. Path is the URL that goes into column 3 and is used for host
		/// grouping, Password goes into column 5, SizeText is read by ParseSize and EncodedValue by
		/// ParseProfileValue.
		/// </summary>
		public struct ProfileRecord
		{
			public string Path;
			public string Password;
			public string ProxyAddress;
			public string UserName;
			public string SizeText;
			public string EncodedValue;

			/// <summary>
			/// Leaves every optional field null, so SetItem attaches no DownloadTask for a record
			/// built this way.
			/// </summary>
			public ProfileRecord(string path, string password)
			{
				this.Path			= path;
				this.Password		= password;
				this.ProxyAddress	= null;
				this.UserName		= null;
				this.SizeText		= null;
				this.EncodedValue	= null;
			}

			public ProfileRecord(string path, string password, string proxyAddress, string userName, string sizeText, string encodedValue)
			{
				this.Path			= path;
				this.Password		= password;
				this.ProxyAddress	= proxyAddress;
				this.UserName		= userName;
				this.SizeText		= sizeText;
				this.EncodedValue	= encodedValue;
			}

			/// <summary>
			/// Any parse failure returns -1, which SetItem and ColumnSorter treat as an unknown
			/// size: "1024" gives 1024, while null, "abc" or an overflowing number give -1.
			/// </summary>
			public static long ParseSize(string text)
			{
				try
				{
					return long.Parse(text);
				}
				catch
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// In SetMode, Compact keeps the filter options and only disables the cookie button,
		/// Standard hides the options, and ReadOnly hides both the options and the authentication
		/// group. ReadOnly also starts no resolver thread.
		/// </summary>
		public enum ViewMode : byte
		{
			Standard	= 0,
			Compact		= 1,
			ReadOnly	= 2
		}

		/// <summary>
		/// In DownloadLinks, Connect queues tasks and starts as many as the limit allows, Export
		/// marks tasks as scheduled, and Apply and Export leave tasks paused.
		/// </summary>
		public enum ProfileAction : byte
		{
			Apply	= 0,
			Connect	= 1,
			Export	= 2
		}

		// controls
		private System.Windows.Forms.ListView firelinks;
		private System.Windows.Forms.ColumnHeader fl_path;
		private System.Windows.Forms.ColumnHeader fl_filename;
		private System.Windows.Forms.ColumnHeader fl_url;
		private System.Windows.Forms.ColumnHeader fl_user;
		private System.Windows.Forms.ColumnHeader fl_size;
		private System.Windows.Forms.ColumnHeader fl_sfv;
		private System.Windows.Forms.GroupBox groupOptions;
		private System.Windows.Forms.GroupBox groupDownload;
		private System.Windows.Forms.GroupBox groupAuthenticate;
		private System.Windows.Forms.RadioButton authAccess;
		private System.Windows.Forms.RadioButton authSecure;
		private System.Windows.Forms.CheckBox prvChecked;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label labelDestWarn;
		private System.Windows.Forms.Button buttonDLAdd;
		private System.Windows.Forms.Button buttonDLEdit;
		private System.Windows.Forms.Button buttonDLRemove;
		private System.Windows.Forms.CheckBox prvAutocloak;
		private System.Windows.Forms.CheckBox plsPlusDnl;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.TextBox textDestination;
		private System.Windows.Forms.TextBox textURL;
		private System.Windows.Forms.TextBox textPassword;
		private System.Windows.Forms.TextBox textUsername;
		private System.Windows.Forms.Button buttonDownload;
		private System.Windows.Forms.Button buttonReset;
		private System.Windows.Forms.Button buttonExport;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelPath;
		private System.Windows.Forms.ListView prvLinksView;
		private System.Windows.Forms.ListView prvPathsView;
		private System.Windows.Forms.CheckBox dialFinishCheckBox;
		private System.Windows.Forms.Label plsMaskLabel;
		private System.Windows.Forms.TextBox plsPathMask;
		private System.Windows.Forms.Button buttonCookies;
		private System.Windows.Forms.Label labelSIZE;
		private System.ComponentModel.Container components = null;

		// state
		private ViewMode mode;
		private string referURL;
		/// <summary>
		/// Seeds plsPathMask, and in Standard mode it is registered with FileDownloader for the
		/// first row's URL.
		/// </summary>
		private string cookies;
		private string loadURL;
		private MainForm2 main;
		/// <summary>
		/// Runs ResolveLinks. It is null in ReadOnly mode because OpenProfileDialog never starts it
		/// there.
		/// </summary>
		private Thread hiliter;
		/// <summary>
		/// Used as a set of hosts, with every value null; read by FillPathsView.
		/// </summary>
		private Hashtable addedPaths = new Hashtable();
		/// <summary>
		/// Used as a set of file type names, with every value null; read by FillLinksView.
		/// </summary>
		private Hashtable addedLinks = new Hashtable();
		/// <summary>
		/// Set of the row names in use. SetItem adds to it, and ResolveLinks removes a row's name
		/// before renaming that row.
		/// </summary>
		private Hashtable checkedLinks = new Hashtable();

		#region Methods

		/// <summary>
		/// The order matters here. Mode comes first, rows are added before the filter views read
		/// the collected tables, registry settings may replace the folder, and a matching cookie
		/// entry for the first link overrides folder and credentials last. Any exception is shown
		/// in a warning box, and flat styling is applied in every case.
		/// </summary>
		private ProfileManagerForm(ViewMode mode, string referURL, string cookies, string loadURL, ArrayList links, MainForm2 main)
		{
			this.mode		= mode;
			this.referURL	= referURL;
			this.cookies	= cookies;
			this.loadURL	= loadURL;
			this.main		= main;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Text = FontHelper.ColumnWidthSetter.DecodeString(703789366, 5);
			labelSIZE.Text = EditorForm.GetText(1575954197, 7);

			try
			{
				this.Icon = main.Icon;

				// setup icons
				firelinks.SmallImageList = new ImageList();

				//
				// setup the mode form
				//
				this.SetMode(mode);

				//
				// load passed links
				//
				if (links != null && links.Count > 0)
				{
					// load hinted information
					AddExistingLinks(links);
					FillPathsView();
					FillLinksView();
					// setup download path/auth if possible
					LoadRegistrySettings();

					// When the registry gave no folder, or the folder equals this stored string,
					// the navigation bar's path is used instead.
					if (textDestination.Text == null || textDestination.Text == MessageDialog.DecryptString(299653663, 8))
						textDestination.Text = main.GetAppModel().NavigationBar.FilePath;

					textURL.Text = referURL;
					plsPathMask.Text = cookies;

					// Uses links[0] even when AddExistingLinks skipped that record.
					CookieStore.CookieEntry entry = main.GetAppModel().TextEntry.FindMatch(((ProfileRecord) links[0]).Path);

					if (entry != null)
					{
						if (entry.TargetFolder != null && entry.TargetFolder != MessageDialog.DecryptString(299653663, 8))
						{
							textDestination.Text = entry.TargetFolder;
							authSecure.Checked = true;
						}

						if (entry.UserName != null && !entry.UserName.Equals(MessageDialog.DecryptString(299653651, 4)))
						{
							prvChecked.Checked = true;
							textUsername.Text = entry.UserName;
							textPassword.Text = entry.Password;
						}
					}

					// Rows were added before the registry and cookie-entry settings were applied,
					// so column 4 of every row is recomputed here. The enabled states of the
					// controls are synced as well.
					authAccess_CheckedChanged(null, null);
					prvChecked_CheckedChanged(null, null);
					LinkChanged_SelectedIndexChanged(null, null);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, IconHelper.DecodeStringB(604082263, 5) + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			FlatStyler.ApplyFlatStyleToControls(base.Controls);
		}

		/// <summary>
		/// Creates the form and applies four layout helpers. Outside ReadOnly mode it starts the
		/// resolver thread and returns. In ReadOnly mode, an expired edition shows a Notice owned
		/// by the form and then closes the form.
		/// </summary>
		public static void OpenProfileDialog(ViewMode mode, string referURL, string cookies, string loadURL, ArrayList links, MainForm2 main)
		{
			ProfileManagerForm form = new ProfileManagerForm(mode, referURL, cookies, loadURL, links, main);

			MainMenuView.ApplyLayoutState(form, 804, 778);
			ErrorDialogForm.FocusControl(form, 572, 620);
			FolderSelectionPresenter.ActivateForm(form, 419, 387);
			ToolbarClickHandler.SetControlVisible(form, 682, 743);

			if (mode != ViewMode.ReadOnly)
			{
				// start the resolving thread
				form.StartHiliter();
				return;
			}

			if (main.CurrentState == MainForm2.EditionKind.Expired)
			{
				new Notice(Notice.NoticeKind.Expired).ShowDialog(form);
				form.Close();
			}
		}

		/// <summary>
		/// Reads an int flag, defaulting to 0, and then a folder string. If the flag is not an int,
		/// the cast throws before the folder is read, and the exception is swallowed, leaving both
		/// controls unchanged. A positive flag selects authSecure.
		/// </summary>
		public void LoadRegistrySettings()
		{
			try
			{
				RegistryKey favoriteKey = MainForm2.AppRegistryKey;
				int auth = (int) favoriteKey.GetValue(FlatStyler.DecodeString(1343917417, 1), 0);

				textDestination.Text = (string) favoriteKey.GetValue(FlatStyler.DecodeString(1343917426, 8), null);

				if (auth > 0)
					authSecure.Checked = true;
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Writes 1 or 0 for authSecure and the folder text. A null folder, or one equal to the
		/// stored string, is written as null. Errors are ignored.
		/// </summary>
		public void SaveRegistrySettings()
		{
			try
			{
				int auth = authSecure.Checked ? 1 : 0;
				MainForm2.AppRegistryKey.SetValue(FlatStyler.DecodeString(1343917421, 5), auth);
				Helpers.SetRegistryValue(MainForm2.AppRegistryKey, FlatStyler.DecodeString(1343917434, 0), textDestination.Text == null || textDestination.Text.Equals(MessageDialog.DecryptString(299653651, 4)) ? null : textDestination.Text);
			}
			catch (Exception) { }
		}

		private void HideOptions()
		{
			// Three option-checkbox heights plus 10. With the 24-pixel designer height, delta is
			// 82.
			int delta = prvAutocloak.Height * 3 + 10;

			// The form shrinks by delta, the three row buttons move down by delta and the list
			// grows by delta, covering the rows the hidden checkboxes used.
			Height -= delta;

			buttonDLAdd.Location = new Point(buttonDLAdd.Location.X, buttonDLAdd.Location.Y + delta);
			buttonDLEdit.Location = new Point(buttonDLEdit.Location.X, buttonDLEdit.Location.Y + delta);
			buttonDLRemove.Location = new Point(buttonDLRemove.Location.X, buttonDLRemove.Location.Y + delta);

			firelinks.Height += delta;

			prvAutocloak.Visible = false;
			plsPlusDnl.Visible = false;
			dialFinishCheckBox.Visible = false;
			groupOptions.Visible = false;
		}

		private void SetMode(ViewMode mode)
		{
			if (mode == ViewMode.Compact)
			{
				buttonCookies.Enabled = false;
				return;
			}

			if (mode == ViewMode.ReadOnly)
			{
				HideOptions();
				groupAuthenticate.Hide();
				// With the designer sizes, the download group grows from 382 to 764 pixels and
				// takes the hidden group's width.
				groupDownload.Width = groupDownload.Width + groupAuthenticate.Width;
				return;
			}

			if (mode == ViewMode.Standard)
				HideOptions();
		}

		/// <summary>
		/// Name is passed by reference so ResolveFileNames can rename the file, and SetItem stores
		/// that name in column 0. In access mode the folder starts null and is resolved entirely by
		/// main. In secure mode it starts as textDestination plus a separator string. With neither
		/// radio button checked, this throws.
		/// </summary>
		private string GetDestination(string path, ref string name)
		{
			if (authAccess.Checked)
			{
				string folder = null;
				main.ResolveFileNames(path, ref name, ref folder);
				return folder;
			}

			if (!authSecure.Checked)
				throw new Exception(FontHelper.ColumnWidthSetter.DecodeString(703789540, 5));

			string destination = textDestination.Text + MessageDialog.DecryptString(299653530, 4);
			main.ResolveFileNames(path, ref name, ref destination);
			return destination;
		}

		private void AddItem(int index, ProfileRecord record, bool update)
		{
			this.SetItem(index, record, update, null);
		}

		/// <summary>
		/// Splits on single spaces, parses each part as a byte (0–255) and decodes the bytes as
		/// UTF-16 little-endian, so "65 0 66 0" gives "AB". A doubled space or a value over 255
		/// throws.
		/// </summary>
		public static string DecodeSpaceSeparatedBytes(string text)
		{
			string[] parts = text.Split(new char[] { ' ' });
			byte[] bytes = new byte[parts.Length];

			for (int i = 0; i < parts.Length; i++)
				bytes[i] = byte.Parse(parts[i]);

			return new UnicodeEncoding().GetString(bytes);
		}

		/// <summary>
		/// Splits on BEL characters. Each part is matched by a prefix and its first two characters
		/// are dropped. Two prefixes set the result name, one sets hash and one sets data, and a
		/// later part overwrites an earlier one of the same kind. An unknown prefix throws. With
		/// null input the sanitized name is returned.
		/// </summary>
		public static string ParseProfileValue(string name, string encoded, ref string hash, ref byte[] data)
		{
			string result = null;

			if (encoded != null)
			{
				string[] parts = encoded.Split(new char[] { '\u0007' });

				for (int i = 0; i < parts.Length; i++)
				{
					string part = parts[i];

					if (part.StartsWith(IconHelper.DecodeStringA(523395204, 0)))
						result = DecodeSpaceSeparatedBytes(part.Substring(2));
					else if (part.StartsWith(MessageDialog.DecryptString(299653522, 8)))
						result = name + MenuController.GetPooledString(1057607961, 0) + part.Substring(2);
					else if (part.StartsWith(EditorForm.GetText(1575954420, 7)))
						hash = part.Substring(2);
					else if (part.StartsWith(FontHelper.ColumnWidthSetter.DecodeString(703789515, 3)))
						data = CookieStore.GetEncoding(702, 731).GetBytes(DecodeSpaceSeparatedBytes(part.Substring(2)));
					else
						throw new Exception(IconHelper.DecodeStringB(604082300, 0));
				}
			}

			// Invalid file-name characters become '-'.
			return PathHelper.ReplaceInvalidChars(result != null ? result : name, '-');
		}

		/// <summary>
		/// The name is made unique across every row added so far, including rows updated later. It
		/// is then recorded in checkedLinks, so no two rows share a name. A row being resolved
		/// gives up its old name first.
		/// </summary>
		private void SetItem(int index, ProfileRecord record, bool update, string name)
		{
			// By default the name is derived from the path, split at '/'.
			if (name == null)
				name = PathHelper.SanitizeFileName(record.Path, '/');

			string hash = null;
			byte[] data = null;

			// EncodedValue is applied only on first insertion, and updates keep the name the
			// caller passes.
			if (!update && record.EncodedValue != null)
				name = ParseProfileValue(name, record.EncodedValue, ref hash, ref data);

			// The type name is taken before any numbering, so renamed duplicates still fall under
			// the same type filter.
			string typeName = ShellIcons.GetFileTypeName(name);

			// make the file name unique
			if (checkedLinks.ContainsKey(name))
			{
				int dot = FontHelper.ColumnWidthSetter.FindChar(name, '.', 233, 138);
				string baseName = dot != -1 ? name.Substring(0, dot) : name;
				string extension = dot != -1 ? name.Substring(dot) : MessageDialog.DecryptString(299653655, 0);
				int number = 2;

				do
				{
					name = baseName + IconHelper.DecodeStringA(523395209, 8) + (number++).ToString() + extension;
				}
				while (checkedLinks.ContainsKey(name));
			}

			while (checkedLinks.ContainsKey(name))
				name = main.BuildItemPath(name);

			// Hashtable.Add throws on a duplicate key, so the name must be free at this point.
			checkedLinks.Add(name, null);
			long size = ProfileRecord.ParseSize(record.SizeText);

			ListViewItem item;

			// A new row gets six columns. These are 0 name, 1 type, 2 formatted size, 3 URL, 4
			// destination and 5 password, and every other method relies on these indices.
			if (update)
				item = firelinks.Items[index];
			else
			{
				string destination = GetDestination(record.Path, ref name);
				item = new ListViewItem(new string[] { name, typeName, DownloadTask.FormatBytes(size), record.Path, destination, record.Password });
			}

			if (!update)
			{
				// A task is attached only when the record carries extra data. Rows left without
				// one are the rows ResolveLinks fetches.
				if (size != -1 || record.ProxyAddress != null || record.UserName != null || hash != null || data != null)
				{
					DownloadTask task = new DownloadTask();
					task.TotalBytes = size;
					task.Proxy = record.ProxyAddress;
					task.Identifier = record.UserName;
					task.Hash = hash;
					task.Data = data;
					item.Tag = task;
				}

				item.Checked = true;
			}

			// Icon failures are swallowed. On an update, a failure here also skips the column
			// refresh below.
			try
			{
				Bitmap icon = ShellIcons.GetFileIcon(name, true);

				if (!update)
				{
					firelinks.SmallImageList.Images.Add(icon);
					item.ImageIndex = firelinks.SmallImageList.Images.Count - 1;
				}
				else
				{
					// An update overwrites the row's existing image slot, so the image list does
					// not grow.
					firelinks.SmallImageList.Images[item.ImageIndex] = icon;

					string destination = GetDestination(record.Path, ref name);
					item.SubItems[0].Text = name;
					item.SubItems[1].Text = typeName;
					item.SubItems[3].Text = record.Path;
					item.SubItems[4].Text = destination;
				}
			}
			catch (Exception) { }

			if (!update)
				firelinks.Items.Add(item);

			string host = PathHelper.GetUrlHost(record.Path);

			// On first load only the tables are filled, because FillPathsView and FillLinksView
			// run afterwards. On an update those views are already filled, so a new host or type
			// is added to them directly.
			if (!addedPaths.ContainsKey(host))
			{
				if (update)
					prvPathsView.Items.Add(host);

				addedPaths.Add(host, null);
			}

			if (!addedLinks.ContainsKey(typeName))
			{
				if (update)
					prvLinksView.Items.Add(typeName);

				addedLinks.Add(typeName, null);
			}
		}

		/// <summary>
		/// Skips paths that match the blank marker or either excluded prefix, and exact duplicate
		/// paths, compared case-sensitively. If AddItem throws, EndUpdate is skipped and the
		/// exception reaches the constructor's handler.
		/// </summary>
		private void AddExistingLinks(ArrayList links)
		{
			Hashtable seen = new Hashtable();
			int index = 0;

			firelinks.BeginUpdate();

			for (int i = 0; i < links.Count; i++)
			{
				ProfileRecord record = (ProfileRecord) links[i];

				if (record.Path.Trim() == MessageDialog.DecryptString(299653655, 0))
					continue;

				if (record.Path.StartsWith(CategoryController.DecodeString(1952354428, 3)))
					continue;

				if (record.Path.StartsWith(MessageDialog.DecryptString(299653510, 3)))
					continue;

				if (seen.ContainsKey(record.Path))
					continue;

				seen.Add(record.Path, null);
				this.AddItem(index, record, false);
				index++;
			}

			firelinks.EndUpdate();
		}

		private void StartHiliter()
		{
			hiliter = new Thread(new ThreadStart(this.ResolveLinks));
			hiliter.IsBackground = true;
			// The apartment state must be set before Start. Because the thread is a background
			// thread, it does not keep the process alive.
			hiliter.SetApartmentState(ApartmentState.STA);
			hiliter.Start();
		}

		/// <summary>
		/// Fetching runs on this worker thread, while every read or write of the list goes through
		/// Invoke. Rows that already have a DownloadTask tag are skipped both in the snapshot and
		/// again when results are applied, because the user may have edited a row in between. All
		/// exceptions end the thread quietly.
		/// </summary>
		private void ResolveLinks()
		{
			try
			{
				ArrayList rows = new ArrayList();
				ArrayList urls = new ArrayList();
				string firstUrl = null;

				// The rows are read on the UI thread, which owns the list view.
				this.Invoke(new MethodInvoker(delegate
				{
					if (firelinks.Items.Count != 0)
						firstUrl = firelinks.Items[0].SubItems[3].Text;

					foreach (ListViewItem row in firelinks.Items)
					{
						if (row.Tag is DownloadTask)
							continue;

						rows.Add(row);
						urls.Add(row.SubItems[3].Text);
					}
				}));

				// Cookies are registered, only in Standard mode, for the first URL's text up to
				// its first '/'.
				if (mode == ViewMode.Standard && firstUrl != null && cookies != null)
					FileDownloader.SetCookies(PathHelper.TakeUntilChar(firstUrl, '/'), cookies);

				for (int i = 0; i < rows.Count; i++)
				{
					ListViewItem item = (ListViewItem) rows[i];
					DownloadTask task = new DownloadTask();
					task.Url = (string) urls[i];

					bool changed = false;

					// If fetching fails, the row keeps its original data.
					if (!FileDownloader.FetchTaskInfo(task, main, false, ref changed))
						continue;

					this.Invoke(new MethodInvoker(delegate
					{
						if (item.Tag is DownloadTask)
							return;

						// The row's current name is freed so the row may keep it.
						checkedLinks.Remove(item.Text);
						item.Text = task.Referrer;

						// The size column changes only when the fetched size is known.
						if (task.TotalBytes != -1)
							item.SubItems[2].Text = DownloadTask.FormatBytes(task.TotalBytes);

						// SetItem runs in update mode, so it may number the new name if another
						// row holds it and keeps the row's password from column 5. The tag is set
						// afterwards, so the row is never resolved again and the sorter reads its
						// size from the task.
						this.SetItem(item.Index, new ProfileRecord(task.Url, item.SubItems[5].Text), true, task.Referrer);
						item.Tag = task;
					}));
				}

				this.Invoke(new MethodInvoker(delegate { firelinks.Refresh(); }));
			}
			catch (Exception) { }
		}

		/// <summary>
		/// In ReadOnly mode hiliter is null, so both calls throw and both exceptions are swallowed.
		/// </summary>
		private void StopHiliter()
		{
			try
			{
				if ((hiliter.ThreadState & ThreadState.WaitSleepJoin) != 0)
					hiliter.Interrupt();
			}
			catch (Exception) { }

			try
			{
				hiliter.Abort();
			}
			catch (Exception) { }
		}

		private void FillPathsView()
		{
			prvPathsView.BeginUpdate();

			foreach (string path in addedPaths.Keys)
			{
				ListViewItem item = new ListViewItem(path);
				item.Checked = true;
				prvPathsView.Items.Add(item);
			}

			prvPathsView.EndUpdate();
		}

		private void FillLinksView()
		{
			prvLinksView.BeginUpdate();

			foreach (string link in addedLinks.Keys)
			{
				ListViewItem item = new ListViewItem(link);
				item.Checked = true;
				prvLinksView.Items.Add(item);
			}

			prvLinksView.EndUpdate();
		}

		/// <summary>
		/// Duplicate extensions collapse into the set. Each row's URL extension is lowercased, and
		/// the set lookup is case-sensitive, so it matches only lowercase entries.
		/// </summary>
		private void CheckByExtensions(string[] extensions, bool value)
		{
			Hashtable set = new Hashtable();

			foreach (string extension in extensions)
			{
				if (!set.ContainsKey(extension))
					set.Add(extension, null);
			}

			foreach (ListViewItem item in firelinks.Items)
			{
				if (set.ContainsKey(PathHelper.GetLowerExtension(item.SubItems[3].Text, '/').ToLower()))
					item.Checked = value;
			}
		}

		/// <summary>
		/// Rows with these 21 extensions are unchecked while prvAutocloak is checked, and checked
		/// again when it is cleared.
		/// </summary>
		private void ApplyFirstFilter()
		{
			string[] extensions = new string[21];
			extensions[0] = MessageDialog.DecryptString(299653648, 7);
			extensions[1] = SettingsPanel.DecodeString(459483287, 3);
			extensions[2] = MenuController.GetPooledString(1057607940, 1);
			extensions[3] = CategoryController.DecodeString(1952354403, 5);
			extensions[4] = AboutForm.DecodeString(2059391770, 6);
			extensions[5] = FlatStyler.DecodeString(1343917382, 7);
			extensions[6] = SettingsPanel.DecodeString(459483274, 4);
			extensions[7] = MenuController.GetPooledString(1057607941, 5);
			extensions[8] = CategoryController.DecodeString(1952354412, 5);
			extensions[9] = MessageDialog.DecryptString(299653517, 3);
			extensions[10] = AboutForm.DecodeString(2059391760, 5);
			extensions[11] = FontHelper.ColumnWidthSetter.DecodeString(703789519, 0);
			extensions[12] = FlatStyler.DecodeString(1343917382, 1);
			extensions[13] = IconHelper.DecodeStringB(604082224, 0);
			extensions[14] = SettingsPanel.DecodeString(459483273, 8);
			extensions[15] = EditorForm.GetText(1575954410, 2);
			extensions[16] = MenuController.GetPooledString(1057607948, 2);
			extensions[17] = IconHelper.DecodeStringA(523395211, 6);
			extensions[18] = CategoryController.DecodeString(1952355216, 1);
			extensions[19] = MessageDialog.DecryptString(299653504, 8);
			extensions[20] = AboutForm.DecodeString(2059391753, 2);

			this.CheckByExtensions(extensions, !prvAutocloak.Checked);
		}

		/// <summary>
		/// Does the same for 18 extensions, following plsPlusDnl.
		/// </summary>
		private void ApplySecondFilter()
		{
			string[] extensions = new string[18];
			extensions[0] = FontHelper.ColumnWidthSetter.DecodeString(703789511, 2);
			extensions[1] = IconHelper.DecodeStringB(604082225, 7);
			extensions[2] = EditorForm.GetText(1575954400, 5);
			extensions[3] = IconHelper.DecodeStringA(523395210, 1);
			extensions[4] = MessageDialog.DecryptString(299653555, 3);
			extensions[5] = FontHelper.ColumnWidthSetter.DecodeString(703789530, 1);
			extensions[6] = IconHelper.DecodeStringB(604082220, 0);
			extensions[7] = EditorForm.GetText(1575954401, 2);
			extensions[8] = IconHelper.DecodeStringA(523395222, 4);
			extensions[9] = CategoryController.DecodeString(1952355229, 6);
			extensions[10] = MessageDialog.DecryptString(299653567, 5);
			extensions[11] = AboutForm.DecodeString(2059391746, 3);
			extensions[12] = FontHelper.ColumnWidthSetter.DecodeString(703789525, 4);
			extensions[13] = FlatStyler.DecodeString(1343917405, 0);
			extensions[14] = IconHelper.DecodeStringB(604082211, 1);
			extensions[15] = SettingsPanel.DecodeString(459483327, 4);
			extensions[16] = EditorForm.GetText(1575954332, 5);
			extensions[17] = MenuController.GetPooledString(1057607990, 2);

			this.CheckByExtensions(extensions, !plsPlusDnl.Checked);
		}

		/// <summary>
		/// Matches on exact equality between the given host and the host of the row's URL in column
		/// 3.
		/// </summary>
		private void CheckByHost(string host, bool value)
		{
			foreach (ListViewItem item in firelinks.Items)
			{
				if (host == PathHelper.GetUrlHost(item.SubItems[3].Text))
					item.Checked = value;
			}
		}

		private void CheckByType(string typeName, bool value)
		{
			foreach (ListViewItem item in firelinks.Items)
			{
				if (typeName == item.SubItems[1].Text)
					item.Checked = value;
			}
		}

		/// <summary>
		/// Adds the separator only when it is missing, then sets column 4 of every row to folder
		/// plus row name.
		/// </summary>
		private void ApplyFolder(string folder)
		{
			if (!folder.EndsWith(MessageDialog.DecryptString(299653528, 6)))
				folder = folder + MessageDialog.DecryptString(299653531, 5);

			foreach (ListViewItem item in firelinks.Items)
			{
				item.SubItems[4].Text = folder + item.Text;
			}
		}

		/// <summary>
		/// Does nothing further when no row is checked and the warning box reports OK.
		/// </summary>
		private void DownloadLinks(ProfileAction action)
		{
			bool anyChecked = false;

			foreach (ListViewItem item in firelinks.Items)
			{
				if (item.Checked)
				{
					anyChecked = true;
					break;
				}
			}

			if (!anyChecked)
			{
				if (DialogResult.OK == MessageBox.Show(this, SettingsPanel.DecodeString(459483317, 8), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning))
					return;
			}

			// The resolver is stopped first so it cannot rewrite rows while they are being read.
			StopHiliter();

			ItemTracker catalog = main.GetCatalog();
			ArrayList tasks = new ArrayList();

			foreach (ListViewItem item in firelinks.Items)
			{
				if (!item.Checked)
					continue;

				// Reusing the row's task keeps fetched or parsed data such as size, hash and
				// proxy.
				DownloadTask task = item.Tag is DownloadTask ? (DownloadTask) item.Tag : new DownloadTask();
				task.Url = item.SubItems[3].Text;
				task.Referrer = item.Text;
				task.Cookie = item.SubItems[4].Text;
				EditorForm.NormalizePath(task);
				// When dialFinishCheckBox is checked, column 5 is hidden and no UserAgent is set.
				task.UserAgent = dialFinishCheckBox.Checked ? null : item.SubItems[5].Text;

				// Credentials from the form apply only to tasks not already verified.
				if (!task.IsVerified)
				{
					task.IsVerified = prvChecked.Checked;

					if (task.IsVerified)
					{
						task.Mirror = textUsername.Text;
						task.Signature = textPassword.Text;
					}
				}

				// Values carried by the record win, and the form's fields fill in only where they
				// are missing.
				if (task.Proxy == null)
					task.Proxy = textURL.Text == MessageDialog.DecryptString(299653648, 7) ? null : textURL.Text;

				if (task.Identifier == null)
					task.Identifier = plsPathMask.Text == MessageDialog.DecryptString(299653653, 2) ? null : plsPathMask.Text;

				task.IsScheduled = action == ProfileAction.Export;

				if (item.Tag is long)
					task.TotalBytes = (long) item.Tag;

				// Connect tasks become Queued, and all other tasks become Paused.
				catalog.MoveToState(action == ProfileAction.Connect ? DownloadTask.TaskState.Queued : DownloadTask.TaskState.Paused, task);
				main.GetNavigator().AddTask(task);
				tasks.Add(task);
			}

			// Starts tasks while the Downloading count is below StatusBar.Version, and moves the
			// rest to Assembling. With a limit of 3, 2 active downloads and 4 new tasks, one task
			// starts and three go to Assembling.
			if (action == ProfileAction.Connect)
			{
				int active = main.GetCatalog().CountByState(DownloadTask.TaskState.Downloading);

				foreach (DownloadTask task in tasks)
				{
					if (active < main.GetAppModel().StatusBar.Version)
					{
						MessageBoxHelper.StartTask(task, main);
						active++;
					}
					else
					{
						main.GetCatalog().Transition(task, DownloadTask.TaskState.Assembling);
					}
				}
			}

			main.UpdateDownloadState();
			SaveRegistrySettings();

			base.DialogResult = DialogResult.OK;
			base.Close();
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The six column headers are added in the 0–5 order the code indexes. AcceptButton is
		/// buttonReset, so pressing Enter runs the Connect action. TopMost is set here and cleared
		/// by Form_Deactivate.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelSIZE = new System.Windows.Forms.Label();
			this.firelinks = new System.Windows.Forms.ListView();
			this.fl_path = new System.Windows.Forms.ColumnHeader();
			this.fl_filename = new System.Windows.Forms.ColumnHeader();
			this.fl_url = new System.Windows.Forms.ColumnHeader();
			this.fl_user = new System.Windows.Forms.ColumnHeader();
			this.fl_size = new System.Windows.Forms.ColumnHeader();
			this.fl_sfv = new System.Windows.Forms.ColumnHeader();
			this.buttonDLAdd = new System.Windows.Forms.Button();
			this.buttonDLEdit = new System.Windows.Forms.Button();
			this.buttonDLRemove = new System.Windows.Forms.Button();
			this.prvAutocloak = new System.Windows.Forms.CheckBox();
			this.plsPlusDnl = new System.Windows.Forms.CheckBox();
			this.groupOptions = new System.Windows.Forms.GroupBox();
			this.prvLinksView = new System.Windows.Forms.ListView();
			this.prvPathsView = new System.Windows.Forms.ListView();
			this.label6 = new System.Windows.Forms.Label();
			this.labelPath = new System.Windows.Forms.Label();
			this.groupDownload = new System.Windows.Forms.GroupBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.textDestination = new System.Windows.Forms.TextBox();
			this.authSecure = new System.Windows.Forms.RadioButton();
			this.authAccess = new System.Windows.Forms.RadioButton();
			this.groupAuthenticate = new System.Windows.Forms.GroupBox();
			this.buttonCookies = new System.Windows.Forms.Button();
			this.plsPathMask = new System.Windows.Forms.TextBox();
			this.plsMaskLabel = new System.Windows.Forms.Label();
			this.textURL = new System.Windows.Forms.TextBox();
			this.labelDestWarn = new System.Windows.Forms.Label();
			this.textPassword = new System.Windows.Forms.TextBox();
			this.textUsername = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.prvChecked = new System.Windows.Forms.CheckBox();
			this.buttonDownload = new System.Windows.Forms.Button();
			this.buttonReset = new System.Windows.Forms.Button();
			this.buttonExport = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.dialFinishCheckBox = new System.Windows.Forms.CheckBox();
			this.groupOptions.SuspendLayout();
			this.groupDownload.SuspendLayout();
			this.groupAuthenticate.SuspendLayout();
			this.SuspendLayout();
			//
			// labelSIZE
			//
			this.labelSIZE.Location = new System.Drawing.Point(10, 10);
			this.labelSIZE.Name = FlatStyler.DecodeString(1343917392, 3);
			this.labelSIZE.Size = new System.Drawing.Size(780, 27);
			this.labelSIZE.TabIndex = 0;
			//
			// firelinks
			//
			this.firelinks.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.firelinks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.firelinks.CheckBoxes = true;
			this.firelinks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.fl_path,
																						this.fl_filename,
																						this.fl_url,
																						this.fl_user,
																						this.fl_size,
																						this.fl_sfv});
			this.firelinks.FullRowSelect = true;
			this.firelinks.HideSelection = false;
			this.firelinks.Location = new System.Drawing.Point(10, 37);
			this.firelinks.Name = FlatStyler.DecodeString(1343917503, 7);
			this.firelinks.Size = new System.Drawing.Size(775, 276);
			this.firelinks.TabIndex = 1;
			this.firelinks.View = System.Windows.Forms.View.Details;
			this.firelinks.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.firelinks_ColumnClick);
			this.firelinks.SelectedIndexChanged += new System.EventHandler(this.LinkChanged_SelectedIndexChanged);
			//
			// fl_path
			//
			this.fl_path.Text = AboutForm.DecodeString(2059391759, 8);
			this.fl_path.Width = 118;
			//
			// fl_filename
			//
			this.fl_filename.Text = FontHelper.ColumnWidthSetter.DecodeString(703789521, 6);
			this.fl_filename.Width = 70;
			//
			// fl_url
			//
			this.fl_url.Text = FlatStyler.DecodeString(1343917453, 4);
			this.fl_url.Width = 70;
			//
			// fl_user
			//
			this.fl_user.Text = IconHelper.DecodeStringB(604082396, 7);
			this.fl_user.Width = 200;
			//
			// fl_size
			//
			this.fl_size.Text = FontHelper.ColumnWidthSetter.DecodeString(703789477, 6);
			this.fl_size.Width = 203;
			//
			// fl_sfv
			//
			this.fl_sfv.Text = MessageDialog.DecryptString(299653541, 1);
			this.fl_sfv.Width = 100;
			//
			// buttonDLAdd
			//
			this.buttonDLAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonDLAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonDLAdd.Location = new System.Drawing.Point(10, 323);
			this.buttonDLAdd.Name = IconHelper.DecodeStringB(604082390, 7);
			this.buttonDLAdd.Size = new System.Drawing.Size(112, 23);
			this.buttonDLAdd.TabIndex = 2;
			this.buttonDLAdd.Text = EditorForm.GetText(1575954323, 4);
			this.buttonDLAdd.Click += new System.EventHandler(this.ButtonDLAdd_Click);
			//
			// buttonDLEdit
			//
			this.buttonDLEdit.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonDLEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonDLEdit.Location = new System.Drawing.Point(142, 323);
			this.buttonDLEdit.Name = MenuController.GetPooledString(1057607987, 1);
			this.buttonDLEdit.Size = new System.Drawing.Size(112, 23);
			this.buttonDLEdit.TabIndex = 3;
			this.buttonDLEdit.Text = CategoryController.DecodeString(1952355224, 5);
			this.buttonDLEdit.Click += new System.EventHandler(this.ButtonDLEdit_Click);
			//
			// buttonDLRemove
			//
			this.buttonDLRemove.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonDLRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonDLRemove.Location = new System.Drawing.Point(274, 323);
			this.buttonDLRemove.Name = SettingsPanel.DecodeString(459484129, 4);
			this.buttonDLRemove.Size = new System.Drawing.Size(112, 23);
			this.buttonDLRemove.TabIndex = 4;
			this.buttonDLRemove.Text = FontHelper.ColumnWidthSetter.DecodeString(703789496, 5);
			this.buttonDLRemove.Click += new System.EventHandler(this.EditClicked);
			//
			// prvAutocloak
			//
			this.prvAutocloak.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.prvAutocloak.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.prvAutocloak.Location = new System.Drawing.Point(10, 354);
			this.prvAutocloak.Name = EditorForm.GetText(1575954319, 4);
			this.prvAutocloak.Size = new System.Drawing.Size(382, 24);
			this.prvAutocloak.TabIndex = 5;
			this.prvAutocloak.Text = SettingsPanel.DecodeString(459483612, 2);
			this.prvAutocloak.CheckedChanged += new System.EventHandler(this.ChangeAutocloak);
			//
			// plsPlusDnl
			//
			this.plsPlusDnl.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.plsPlusDnl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.plsPlusDnl.Location = new System.Drawing.Point(10, 378);
			this.plsPlusDnl.Name = CategoryController.DecodeString(1952355209, 6);
			this.plsPlusDnl.Size = new System.Drawing.Size(382, 24);
			this.plsPlusDnl.TabIndex = 6;
			this.plsPlusDnl.Text = IconHelper.DecodeStringA(523395227, 3);
			this.plsPlusDnl.CheckedChanged += new System.EventHandler(this.plsPlusDnl_CheckedChanged);
			//
			// groupOptions
			//
			this.groupOptions.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.groupOptions.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.prvLinksView,
																					  this.prvPathsView,
																					  this.label6,
																					  this.labelPath});
			this.groupOptions.Location = new System.Drawing.Point(402, 318);
			this.groupOptions.Name = AboutForm.DecodeString(2059391985, 2);
			this.groupOptions.Size = new System.Drawing.Size(382, 112);
			this.groupOptions.TabIndex = 8;
			this.groupOptions.TabStop = false;
			this.groupOptions.Text = IconHelper.DecodeStringA(523395396, 1);
			//
			// prvLinksView
			//
			this.prvLinksView.Alignment = System.Windows.Forms.ListViewAlignment.Left;
			this.prvLinksView.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.prvLinksView.CheckBoxes = true;
			this.prvLinksView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.prvLinksView.Location = new System.Drawing.Point(196, 32);
			this.prvLinksView.Name = AboutForm.DecodeString(2059391975, 5);
			this.prvLinksView.Size = new System.Drawing.Size(176, 72);
			this.prvLinksView.TabIndex = 3;
			this.prvLinksView.View = System.Windows.Forms.View.List;
			this.prvLinksView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.prvLinksView_ItemCheck);
			//
			// prvPathsView
			//
			this.prvPathsView.Alignment = System.Windows.Forms.ListViewAlignment.Left;
			this.prvPathsView.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.prvPathsView.CheckBoxes = true;
			this.prvPathsView.GridLines = true;
			this.prvPathsView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.prvPathsView.Location = new System.Drawing.Point(10, 32);
			this.prvPathsView.Name = SettingsPanel.DecodeString(459483591, 8);
			this.prvPathsView.Size = new System.Drawing.Size(176, 72);
			this.prvPathsView.TabIndex = 2;
			this.prvPathsView.View = System.Windows.Forms.View.List;
			this.prvPathsView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.prvPathsView_ItemCheck);
			//
			// label6
			//
			this.label6.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label6.Location = new System.Drawing.Point(196, 15);
			this.label6.Name = IconHelper.DecodeStringB(604082373, 5);
			this.label6.Size = new System.Drawing.Size(176, 13);
			this.label6.TabIndex = 1;
			this.label6.Text = FlatStyler.DecodeString(1343917451, 5);
			//
			// labelPath
			//
			this.labelPath.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.labelPath.Location = new System.Drawing.Point(10, 15);
			this.labelPath.Name = SettingsPanel.DecodeString(459483639, 0);
			this.labelPath.Size = new System.Drawing.Size(176, 13);
			this.labelPath.TabIndex = 0;
			this.labelPath.Text = IconHelper.DecodeStringB(604082428, 7);
			//
			// groupDownload
			//
			this.groupDownload.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.groupDownload.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.buttonBrowse,
																					   this.textDestination,
																					   this.authSecure,
																					   this.authAccess});
			this.groupDownload.Location = new System.Drawing.Point(10, 435);
			this.groupDownload.Name = FlatStyler.DecodeString(1343917466, 6);
			this.groupDownload.Size = new System.Drawing.Size(382, 108);
			this.groupDownload.TabIndex = 9;
			this.groupDownload.TabStop = false;
			this.groupDownload.Text = FontHelper.ColumnWidthSetter.DecodeString(703789477, 6);
			//
			// buttonBrowse
			//
			this.buttonBrowse.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.buttonBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonBrowse.Location = new System.Drawing.Point(302, 77);
			this.buttonBrowse.Name = EditorForm.GetText(1575954352, 3);
			this.buttonBrowse.Size = new System.Drawing.Size(70, 20);
			this.buttonBrowse.TabIndex = 3;
			this.buttonBrowse.Text = IconHelper.DecodeStringA(523395405, 3);
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			//
			// textDestination
			//
			this.textDestination.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textDestination.Location = new System.Drawing.Point(28, 77);
			this.textDestination.Name = EditorForm.GetText(1575952463, 2);
			this.textDestination.ReadOnly = true;
			this.textDestination.Size = new System.Drawing.Size(270, 20);
			this.textDestination.TabIndex = 2;
			this.textDestination.Text = MessageDialog.DecryptString(299653653, 2);
			//
			// authSecure
			//
			this.authSecure.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.authSecure.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.authSecure.Location = new System.Drawing.Point(10, 44);
			this.authSecure.Name = FontHelper.ColumnWidthSetter.DecodeString(703789491, 4);
			this.authSecure.Size = new System.Drawing.Size(362, 24);
			this.authSecure.TabIndex = 1;
			this.authSecure.Text = AboutForm.DecodeString(2059391946, 4);
			//
			// authAccess
			//
			this.authAccess.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.authAccess.Checked = true;
			this.authAccess.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.authAccess.Location = new System.Drawing.Point(10, 14);
			this.authAccess.Name = IconHelper.DecodeStringA(523395413, 1);
			this.authAccess.Size = new System.Drawing.Size(362, 24);
			this.authAccess.TabIndex = 0;
			this.authAccess.TabStop = true;
			this.authAccess.Text = SettingsPanel.DecodeString(459483630, 2);
			this.authAccess.CheckedChanged += new System.EventHandler(this.authAccess_CheckedChanged);
			//
			// groupAuthenticate
			//
			this.groupAuthenticate.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.groupAuthenticate.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.buttonCookies,
																						   this.plsPathMask,
																						   this.plsMaskLabel,
																						   this.textURL,
																						   this.labelDestWarn,
																						   this.textPassword,
																						   this.textUsername,
																						   this.label8,
																						   this.label9,
																						   this.prvChecked});
			this.groupAuthenticate.Location = new System.Drawing.Point(402, 435);
			this.groupAuthenticate.Name = FontHelper.ColumnWidthSetter.DecodeString(703789459, 4);
			this.groupAuthenticate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.groupAuthenticate.Size = new System.Drawing.Size(382, 108);
			this.groupAuthenticate.TabIndex = 10;
			this.groupAuthenticate.TabStop = false;
			this.groupAuthenticate.Text = EditorForm.GetText(1575952498, 3);
			//
			// buttonCookies
			//
			this.buttonCookies.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.buttonCookies.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCookies.Location = new System.Drawing.Point(302, 77);
			this.buttonCookies.Name = FlatStyler.DecodeString(1343917546, 5);
			this.buttonCookies.Size = new System.Drawing.Size(70, 20);
			this.buttonCookies.TabIndex = 9;
			this.buttonCookies.Text = IconHelper.DecodeStringB(604082417, 3);
			this.buttonCookies.Click += new System.EventHandler(this.buttonCookies_Click);
			//
			// plsPathMask
			//
			this.plsPathMask.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.plsPathMask.Location = new System.Drawing.Point(96, 77);
			this.plsPathMask.Name = FlatStyler.DecodeString(1343917558, 6);
			this.plsPathMask.Size = new System.Drawing.Size(201, 20);
			this.plsPathMask.TabIndex = 8;
			this.plsPathMask.Text = MessageDialog.DecryptString(299653651, 4);
			//
			// plsMaskLabel
			//
			this.plsMaskLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.plsMaskLabel.Location = new System.Drawing.Point(10, 74);
			this.plsMaskLabel.Name = IconHelper.DecodeStringB(604082412, 7);
			this.plsMaskLabel.Size = new System.Drawing.Size(85, 23);
			this.plsMaskLabel.TabIndex = 7;
			this.plsMaskLabel.Text = EditorForm.GetText(1575952489, 8);
			this.plsMaskLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// textURL
			//
			this.textURL.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.textURL.Location = new System.Drawing.Point(96, 47);
			this.textURL.Name = SettingsPanel.DecodeString(459483572, 3);
			this.textURL.Size = new System.Drawing.Size(276, 20);
			this.textURL.TabIndex = 6;
			this.textURL.Text = MessageDialog.DecryptString(299653651, 4);
			//
			// labelDestWarn
			//
			this.labelDestWarn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.labelDestWarn.Location = new System.Drawing.Point(10, 44);
			this.labelDestWarn.Name = EditorForm.GetText(1575952414, 5);
			this.labelDestWarn.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.labelDestWarn.Size = new System.Drawing.Size(85, 24);
			this.labelDestWarn.TabIndex = 5;
			this.labelDestWarn.Text = EditorForm.GetText(1575952388, 8);
			this.labelDestWarn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// textPassword
			//
			this.textPassword.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.textPassword.Location = new System.Drawing.Point(302, 17);
			this.textPassword.Name = FontHelper.ColumnWidthSetter.DecodeString(703789238, 1);
			this.textPassword.PasswordChar = '*';
			this.textPassword.Size = new System.Drawing.Size(70, 20);
			this.textPassword.TabIndex = 4;
			this.textPassword.Text = MessageDialog.DecryptString(299653663, 8);
			//
			// textUsername
			//
			this.textUsername.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.textUsername.Location = new System.Drawing.Point(165, 17);
			this.textUsername.Name = MessageDialog.DecryptString(299653536, 8);
			this.textUsername.Size = new System.Drawing.Size(70, 20);
			this.textUsername.TabIndex = 3;
			this.textUsername.Text = MessageDialog.DecryptString(299653654, 1);
			//
			// label8
			//
			this.label8.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label8.Location = new System.Drawing.Point(240, 14);
			this.label8.Name = IconHelper.DecodeStringA(523397082, 6);
			this.label8.Size = new System.Drawing.Size(56, 24);
			this.label8.TabIndex = 2;
			this.label8.Text = MenuController.GetPooledString(1057608078, 5);
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// label9
			//
			this.label9.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label9.Location = new System.Drawing.Point(110, 14);
			this.label9.Name = AboutForm.DecodeString(2059391165, 5);
			this.label9.Size = new System.Drawing.Size(55, 24);
			this.label9.TabIndex = 1;
			this.label9.Text = IconHelper.DecodeStringB(604082406, 4);
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// prvChecked
			//
			this.prvChecked.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.prvChecked.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.prvChecked.Location = new System.Drawing.Point(10, 14);
			this.prvChecked.Name = AboutForm.DecodeString(2059391921, 1);
			this.prvChecked.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.prvChecked.Size = new System.Drawing.Size(100, 24);
			this.prvChecked.TabIndex = 0;
			this.prvChecked.Text = AboutForm.DecodeString(2059391178, 2);
			this.prvChecked.CheckedChanged += new System.EventHandler(this.prvChecked_CheckedChanged);
			//
			// buttonDownload
			//
			this.buttonDownload.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonDownload.Location = new System.Drawing.Point(10, 548);
			this.buttonDownload.Name = SettingsPanel.DecodeString(459483554, 6);
			this.buttonDownload.Size = new System.Drawing.Size(180, 23);
			this.buttonDownload.TabIndex = 10;
			this.buttonDownload.Text = FlatStyler.DecodeString(1343917509, 5);
			this.buttonDownload.Click += new System.EventHandler(this.ButtonDownload_Click);
			//
			// buttonReset
			//
			this.buttonReset.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonReset.Location = new System.Drawing.Point(208, 548);
			this.buttonReset.Name = IconHelper.DecodeStringB(604082331, 1);
			this.buttonReset.Size = new System.Drawing.Size(180, 23);
			this.buttonReset.TabIndex = 11;
			this.buttonReset.Text = FontHelper.ColumnWidthSetter.DecodeString(703790700, 8);
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			//
			// buttonExport
			//
			this.buttonExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonExport.Location = new System.Drawing.Point(406, 548);
			this.buttonExport.Name = FlatStyler.DecodeString(1343917524, 7);
			this.buttonExport.Size = new System.Drawing.Size(180, 23);
			this.buttonExport.TabIndex = 12;
			this.buttonExport.Text = AboutForm.DecodeString(2059391897, 4);
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			//
			// buttonCancel
			//
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(604, 548);
			this.buttonCancel.Name = IconHelper.DecodeStringB(604082656, 2);
			this.buttonCancel.Size = new System.Drawing.Size(180, 23);
			this.buttonCancel.TabIndex = 13;
			this.buttonCancel.Text = EditorForm.GetText(1575954060, 7);
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			//
			// dialFinishCheckBox
			//
			this.dialFinishCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.dialFinishCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dialFinishCheckBox.Location = new System.Drawing.Point(10, 402);
			this.dialFinishCheckBox.Name = FontHelper.ColumnWidthSetter.DecodeString(703790711, 0);
			this.dialFinishCheckBox.Size = new System.Drawing.Size(382, 24);
			this.dialFinishCheckBox.TabIndex = 7;
			this.dialFinishCheckBox.Text = AboutForm.DecodeString(2059391881, 8);
			this.dialFinishCheckBox.CheckedChanged += new System.EventHandler(this.dialFinishCheckBox_CheckedChanged);
			//
			// ProfileManagerForm
			//
			this.AcceptButton = this.buttonReset;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		 this.dialFinishCheckBox,
																		 this.buttonCancel,
																		 this.buttonExport,
																		 this.buttonReset,
																		 this.buttonDownload,
																		 this.groupAuthenticate,
																		 this.groupDownload,
																		 this.groupOptions,
																		 this.plsPlusDnl,
																		 this.prvAutocloak,
																		 this.buttonDLRemove,
																		 this.buttonDLEdit,
																		 this.buttonDLAdd,
																		 this.firelinks,
																		 this.labelSIZE});
			this.MinimumSize = new System.Drawing.Size(100, 100);
			this.Name = FontHelper.ColumnWidthSetter.DecodeString(703790687, 3);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Deactivate += new System.EventHandler(this.Form_Deactivate);
			this.groupOptions.ResumeLayout(false);
			this.groupDownload.ResumeLayout(false);
			this.groupAuthenticate.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Checks every row.
		/// </summary>
		private void ButtonDLAdd_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem item in firelinks.Items)
			{
				item.Checked = true;
			}
		}

		/// <summary>
		/// Unchecks every row.
		/// </summary>
		private void ButtonDLEdit_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem item in firelinks.Items)
			{
				item.Checked = false;
			}
		}

		/// <summary>
		/// Wired to buttonDLRemove. It opens an EntryDialog for the first selected row. On OK it
		/// writes the edited values back and tags the row, which also stops ResolveLinks from
		/// overwriting it.
		/// </summary>
		private void EditClicked(object sender, System.EventArgs e)
		{
			if (firelinks.SelectedItems.Count == 0)
				return;

			ListViewItem item = firelinks.SelectedItems[0];
			DownloadTask task = item.Tag is DownloadTask ? (DownloadTask) item.Tag : new DownloadTask();

			task.Url = item.SubItems[3].Text;
			task.Referrer = item.Text;

			if (item.Tag is long)
				task.TotalBytes = (long) item.Tag;

			task.Cookie = item.SubItems[4].Text;
			task.UserAgent = item.SubItems[5].Text;

			EntryDialog dialog = new EntryDialog(task, main);

			if (DialogResult.OK != dialog.ShowDialog(this))
				return;

			item.SubItems[3].Text = task.Url;
			item.Text = task.Referrer;
			item.SubItems[4].Text = task.Cookie;
			item.SubItems[5].Text = task.UserAgent;
			item.Tag = task;
		}

		/// <summary>
		/// Re-runs the first extension filter each time the checkbox toggles.
		/// </summary>
		private void ChangeAutocloak(object sender, System.EventArgs e)
		{
			this.ApplyFirstFilter();
		}

		private void plsPlusDnl_CheckedChanged(object sender, System.EventArgs e)
		{
			this.ApplySecondFilter();
		}

		/// <summary>
		/// After a new folder is picked, the destination column is rewritten through
		/// authAccess_CheckedChanged.
		/// </summary>
		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.SelectedPath = textDestination.Text;

			if (DialogResult.OK == dialog.ShowDialog(this))
			{
				textDestination.Text = dialog.SelectedPath;
				authAccess_CheckedChanged(null, null);
			}
		}

		/// <summary>
		/// The folder box and the browse button are enabled only in secure mode. Access mode asks
		/// main for each row's path, and secure mode applies the typed folder to every row.
		/// </summary>
		private void authAccess_CheckedChanged(object sender, System.EventArgs e)
		{
			textDestination.Enabled = authSecure.Checked;
			buttonBrowse.Enabled = authSecure.Checked;

			if (authAccess.Checked)
			{
				foreach (ListViewItem item in firelinks.Items)
				{
					item.SubItems[4].Text = main.ResolvePath(item.SubItems[3].Text, item.Text);
				}
			}
			else
			{
				this.ApplyFolder(textDestination.Text);
			}
		}

		/// <summary>
		/// ItemCheck fires before the state changes, so NewValue is used. Indeterminate counts as
		/// checked.
		/// </summary>
		private void prvPathsView_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			this.CheckByHost(prvPathsView.Items[e.Index].Text, e.NewValue != CheckState.Unchecked);
		}

		private void prvLinksView_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			this.CheckByType(prvLinksView.Items[e.Index].Text, e.NewValue != CheckState.Unchecked);
		}

		/// <summary>
		/// The credential boxes are editable only while prvChecked is checked.
		/// </summary>
		private void prvChecked_CheckedChanged(object sender, System.EventArgs e)
		{
			textUsername.Enabled = prvChecked.Checked;
			textPassword.Enabled = prvChecked.Checked;
		}

		/// <summary>
		/// The Download, Reset and Export buttons run DownloadLinks with the Apply, Connect and
		/// Export actions in turn.
		/// </summary>
		private void ButtonDownload_Click(object sender, System.EventArgs e)
		{
			DownloadLinks(ProfileAction.Apply);
		}

		private void buttonReset_Click(object sender, System.EventArgs e)
		{
			DownloadLinks(ProfileAction.Connect);
		}

		private void buttonExport_Click(object sender, System.EventArgs e)
		{
			DownloadLinks(ProfileAction.Export);
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		/// <summary>
		/// Editing needs a selected row.
		/// </summary>
		private void LinkChanged_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (firelinks.SelectedIndices.Count > 0)
				buttonDLRemove.Enabled = true;
			else
				buttonDLRemove.Enabled = false;
		}

		/// <summary>
		/// The sorter is created on the first click. Clicking the same column again reverses the
		/// order.
		/// </summary>
		private void firelinks_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			lock (firelinks)
			{
				if (firelinks.ListViewItemSorter == null)
					firelinks.ListViewItemSorter = new ColumnSorter();
			}

			((ColumnSorter) firelinks.ListViewItemSorter).SetSortColumn(e.Column);
			firelinks.Sort();
		}

		/// <summary>
		/// Hides the password column. DownloadLinks then sends no UserAgent either.
		/// </summary>
		private void dialFinishCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			firelinks.Columns[5].Width = dialFinishCheckBox.Checked ? 0 : 100;
		}

		/// <summary>
		/// Looks up session cookies for the first row's URL and puts them in plsPathMask, which
		/// DownloadLinks copies into each task's Identifier.
		/// </summary>
		private void buttonCookies_Click(object sender, System.EventArgs e)
		{
			if (firelinks.Items.Count == 0)
				return;

			string url = firelinks.Items[0].SubItems[3].Text;

			plsPathMask.Text = ListHelper.LookupCookies(url, MainForm2.SessionCookies, true, this);
		}

		/// <summary>
		/// The form stays on top only until it first loses activation.
		/// </summary>
		private void Form_Deactivate(object sender, System.EventArgs e)
		{
			this.TopMost = false;
		}

		/// <summary>
		/// The two int parameters are not read by this helper or the helpers that follow. Each one
		/// performs just the single member access or call shown.
		/// </summary>
		internal static Version GetOsVersion(OperatingSystem os, int key1, int key2)
		{
			return os.Version;
		}

		internal static char[] StringToChars(string text, int key1, int key2)
		{
			return text.ToCharArray();
		}

		internal static int GetPointX(ref Point point, int key1, int key2)
		{
			return point.X;
		}

		internal static WebProxy GetSystemProxy(int key1, int key2)
		{
			return WebProxy.GetDefaultProxy();
		}

		internal static void SetHideSelection(TreeView tree, bool value, int key1, int key2)
		{
			tree.HideSelection = value;
		}

		internal static void SetOpacity(Form form, double value, int key1, int key2)
		{
			form.Opacity = value;
		}

		internal static void SetHeight(ref Size size, int height, int key1, int key2)
		{
			size.Height = height;
		}

		internal static string GetMenuItemText(MenuItem item, int key1, int key2)
		{
			return item.Text;
		}

		/// <summary>
		/// Allocates unmanaged memory, which the caller must release with Marshal.FreeHGlobal.
		/// </summary>
		internal static IntPtr ToHGlobalUnicode(string text, int key1, int key2)
		{
			return Marshal.StringToHGlobalUni(text);
		}

		internal static string GetContentType(WebResponse response, int key1, int key2)
		{
			return response.ContentType;
		}

		internal static void AddKeyUpHandler(Control control, KeyEventHandler handler, int key1, int key2)
		{
			control.KeyUp += handler;
		}

		internal static Form GetOwnerForm(Form form, int key1, int key2)
		{
			return form.Owner;
		}

		/// <summary>
		/// Keeps the sort column and direction across clicks. ListView.Sort calls Compare for each
		/// pair of rows.
		/// </summary>
		protected class ColumnSorter : IComparer
		{
			protected SortOrder sortOrder = SortOrder.Ascending;
			protected int sortColumn = 0;

			public ColumnSorter()
			{
			}

			/// <summary>
			/// A new column keeps the current direction. Clicking column 0 twice gives descending
			/// order, and a later click on column 1 stays descending.
			/// </summary>
			public void SetSortColumn(int column)
			{
				if (sortColumn == column)
					sortOrder = sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;

				sortColumn = column;
			}

			public int Compare(object x, object y)
			{
				ListViewItem first = (ListViewItem) x;
				ListViewItem second = (ListViewItem) y;

				// Two rows without tags compare equal on the size column.
				if (sortColumn == 2 && first.Tag == null && second.Tag == null)
					return 0;

				int result = 0;

				// Column 2 is sorted by the size held in the Tag, and a missing Tag counts as -1.
				// Equal sizes return 0.
				if (sortColumn == 2)
				{
					// A tag must be a long or a DownloadTask, and any other type throws
					// InvalidCastException.
					long firstSize = first.Tag == null ? -1 : (first.Tag is long ? (long) first.Tag : ((DownloadTask) first.Tag).TotalBytes);
					long secondSize = second.Tag == null ? -1 : (second.Tag is long ? (long) second.Tag : ((DownloadTask) second.Tag).TotalBytes);

					result = firstSize > secondSize ? 1 : (firstSize < secondSize ? -1 : 0);
				}
				else
				{
					// Other columns use culture-sensitive string comparison of the cell text.
					result = string.Compare(first.SubItems[sortColumn].Text, second.SubItems[sortColumn].Text);
				}

				if (sortOrder == SortOrder.Ascending)
					return result;

				return result * -1;
			}
		}
	}
}
