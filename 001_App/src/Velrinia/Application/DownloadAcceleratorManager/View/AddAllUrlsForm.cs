/*
 * Shows a checklist of links from a batch, a web page or a media grabber, and lets the user
 * filter, rename, retarget and authorize them before the checked rows become downloads in the main
 * application's store. The private constructor fills listViewUrls through initLinks and initLink,
 * which also record every file name, host and file type in three hashtables that feed the filter
 * lists and keep row names distinct. Once the form is shown, a background thread resolves each row
 * that has no Download tag through Downloader.initializeDownload and passes the results back
 * through Invoke. Row columns by index are: 0 name, 1 type, 2 size, 3 URL, 4 save-to path, 5 info;
 * Tag holds a Download once any request detail or size is known. performDownloadAction stops that
 * thread first, then builds, stores and optionally starts the downloads.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Velrinia.Tool;
using Velrinia.Tool.Windows.FolderBrowser;
using Velrinia.Tool.Windows;
using Velrinia.Application.DownloadAcceleratorManager.Controller;
using Velrinia.Application.DownloadAcceleratorManager.Controller.MainMenu;
using Velrinia.Application.DownloadAcceleratorManager.Model;
using Uri = Velrinia.Tool.Uri;

namespace Velrinia.Application.DownloadAcceleratorManager.View
{
	public class AddAllUrlsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// One candidate link; the two-argument constructor leaves referer, cookie, size and
		/// fileExt null, and initLink tags a row with a Download only when one of these, or a
		/// parsed size, is present.
		/// </summary>
		public struct Link
		{
			public string url;
			public string info;

			public string referer;
			public string cookie;
			/// <summary>
			/// Kept as text; getSizeInLong turns it into a number and maps anything unparsable to
			/// -1.
			/// </summary>
			public string size;
			/// <summary>
			/// A flag-coded string read by getFilenameByFileExtensionInfo, not a bare extension.
			/// </summary>
			public string fileExt;

			public Link(string url, string info)
			{
				this.url = url;
				this.info = info;
				this.referer = null;
				this.cookie = null;
				this.size = null;
				this.fileExt = null;
			}

			public Link(string url, string info, string referer, string cookie, string size, string fileExt)
			{
				this.url = url;
				this.info = info;
				this.referer = referer;
				this.cookie = cookie;
				this.size = size;
				this.fileExt = fileExt;
			}

			/// <summary>
			/// long.Parse throws for null, empty or non-numeric text, and the catch turns every
			/// such failure into -1, the value the form treats as unknown size; "1024" gives 1024,
			/// "1.5K" gives -1.
			/// </summary>
			public static long getSizeInLong(string size)
			{
				try
				{
					return long.Parse(size);
				}
				catch
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// Selects the layout in initFormType and, in showAddAllUrlsForm, whether sizes are
		/// resolved or the free-edition notice is shown.
		/// </summary>
		public enum Type : byte
		{
			AddBatchDownload = 0,
			AddAllLinksFromWebPage = 1,
			AddLinksFromMediaGrabber = 2
		}

		/// <summary>
		/// Later and Scheduled add downloads as Paused; Immediate adds them as Queued and then
		/// starts as many as the connection limit allows.
		/// </summary>
		public enum DownloadStartTime : byte
		{
			Later = 0,
			Immediate = 1,
			Scheduled = 2
		}

		/// <summary>
		/// Keys are host names already seen; values are always null, so the table acts as a set.
		/// </summary>
		private System.Collections.Hashtable websiteTable = new System.Collections.Hashtable();
		/// <summary>
		/// Set of file-type strings already seen, used the same way as websiteTable.
		/// </summary>
		private System.Collections.Hashtable fileTypeTable = new System.Collections.Hashtable();
		/// <summary>
		/// Every name handed to a row so far, so initLink can give each new row a name no other row
		/// holds.
		/// </summary>
		private System.Collections.Hashtable fileNameTable = new System.Collections.Hashtable();

		private System.Windows.Forms.ListView listViewUrls;
		private System.Windows.Forms.ColumnHeader columnHeaderFilename;
		private System.Windows.Forms.ColumnHeader columnHeaderFileType;
		private System.Windows.Forms.ColumnHeader columnHeaderSize;
		private System.Windows.Forms.ColumnHeader columnHeaderUrl;
		private System.Windows.Forms.ColumnHeader columnHeaderSaveTo;
		private System.Windows.Forms.ColumnHeader columnHeaderFileInfo;
		private System.Windows.Forms.GroupBox groupBoxFilter;
		private System.Windows.Forms.GroupBox groupBoxSaveTo;
		private System.Windows.Forms.GroupBox groupBoxMisc;
		private System.Windows.Forms.RadioButton radioButtonSaveToDefaultFolder;
		private System.Windows.Forms.RadioButton radioButtonSaveToCustomFolder;
		private System.Windows.Forms.CheckBox checkBoxUseAuthorization;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button buttonCheckAll;
		private System.Windows.Forms.Button buttonUncheckAll;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.CheckBox checkBoxHideHtmlFiles;
		private System.Windows.Forms.CheckBox checkBoxHideImages;
		private System.Windows.Forms.Button buttonBrowseForCustomSaveFolder;
		private System.Windows.Forms.TextBox textBoxSaveToCustomFolder;
		private System.Windows.Forms.TextBox textBoxReferer;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.TextBox textBoxLogin;
		private System.Windows.Forms.Button buttonDownloadLater;
		private System.Windows.Forms.Button buttonStartDownload;
		private System.Windows.Forms.Button buttonScheduleDownload;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ListView listViewFilterBySites;
		private System.Windows.Forms.ListView listViewFilterByFileTypes;

		private Type type;
		private string referer;
		private string cookie;
		private string ext;

		private DownloadAcceleratorManager mainApp;
		private System.Windows.Forms.CheckBox checkBoxHideFileInfo;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox textBoxCookie;
		private System.Windows.Forms.Button buttonFindCookie;
        private Label labelUserInstruction;
        /// <summary>
        /// Kept so performDownloadAction can stop the resolver before it reads the rows.
        /// </summary>
        private System.Threading.Thread initFileSizesThread = null;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Private: callers go through showAddAllUrlsForm, which starts the size resolver only
		/// after the form is shown.
		/// </summary>
		private AddAllUrlsForm(Type type, string referer, string cookie, string ext, System.Collections.ArrayList linkList, DownloadAcceleratorManager mainApp)
		{
			this.type = type;
			this.referer = referer;
			this.cookie = cookie;
			this.ext = ext;
			this.mainApp = mainApp;

			InitializeComponent();
            this.Text = "Add batch download to DAM";
            this.labelUserInstruction.Text = "Please choose the files to be downloaded by DAM.  You may wait until the program initializes all the files with their servers.";    

			try
			{
				this.Icon = mainApp.Icon;
				// initLink appends one icon per added row and uses the icon's position as the
				// row's ImageIndex, so rows and images are added in step.
				listViewUrls.SmallImageList = new ImageList();

				initFormType(type);

				// With a null or empty linkList the form opens with an empty list, and the
				// save-to, referer and cookie boxes stay unfilled.
				if(linkList != null && linkList.Count > 0)
				{
					// Order matters: initLinks fills websiteTable and fileTypeTable, which the two
					// filter builders then read.
					initLinks(linkList);
					initFilterBySites();
					initFilterByFileTypes();
					
					textBoxSaveToCustomFolder.Text = mainApp.getProgramOptions().downloadToOption.downloadFolder;
					textBoxReferer.Text = this.referer;
					textBoxCookie.Text = this.cookie;
					// Handlers are called directly with null arguments to bring enabled states and
					// the Save to column in line with the controls; none of them reads sender or
					// e.
					radioButtonSaveToDefaultFolder_CheckedChanged(null, null);
					checkBoxUseAuthorization_CheckedChanged(null, null);
					listViewUrls_SelectedIndexChanged(null, null);

					// Site settings are looked up from the first link only and applied to the
					// whole list; a non-empty folder switches to the custom folder, which unchecks
					// the default radio and so rewrites the Save to column through its
					// CheckedChanged handler.
					Model.Option.SitesManagementOption.SiteProperties siteProperties = mainApp.getProgramOptions().sitesManagementOption.getSiteProperties(((Link)linkList[0]).url);
					if(siteProperties != null)
					{
						if(siteProperties.downloadFolder != null && !siteProperties.downloadFolder.Equals(""))
						{
							textBoxSaveToCustomFolder.Text = siteProperties.downloadFolder;
							radioButtonSaveToCustomFolder.Checked = true;
						}

						if(siteProperties.userName != null && !siteProperties.userName.Equals(""))
						{
							this.checkBoxUseAuthorization.Checked = true;
							this.textBoxLogin.Text = siteProperties.userName;
							this.textBoxPassword.Text = siteProperties.password;
						}
					}
					
				}
			}
			catch(Exception e)
			{
				// Any setup failure is shown in a message box, and the form still opens with
				// whatever was filled before it.
				MessageBox.Show(e.Message + e.StackTrace);
			}

            Velrinia.Tool.Windows.WinXPControlStyle.apply(this.Controls);
		}

		/// <summary>
		/// Opens the form modeless; media-grabber lists skip size resolution and keep the sizes
		/// they came with, and in the free edition the notice dialog is shown modally over the
		/// form, after which the form closes.
		/// </summary>
		public static void showAddAllUrlsForm(Type type, string referer, string cookie, string ext, System.Collections.ArrayList linkList, DownloadAcceleratorManager mainApp)
		{
			AddAllUrlsForm form = new AddAllUrlsForm(type, referer, cookie, ext, linkList, mainApp);

			form.Show();
			form.Focus();
			form.Activate();
			form.BringToFront();

			if(type != Type.AddLinksFromMediaGrabber)
			{
				form.initFileSizes();
			}
			else if(mainApp.productEdition == DownloadAcceleratorManager.Edition.Free)
			{
				new DamUltimateAdForm(DamUltimateAdForm.UltimateFeatures.DownloadAllFromMediaGrabber).ShowDialog(form);
				form.Close();
			}
		}
			
		/// <summary>
		/// Batch mode hides the filter widgets and gives their room to the list: with 24-pixel
		/// check boxes y = 24 * 3 + 10 = 82, so the form shrinks by 82 while the three buttons move
		/// down and the list grows by 82.
		/// </summary>
		private void initFormType(Type type)
		{
			if(type == Type.AddBatchDownload)
			{
				int y = checkBoxHideHtmlFiles.Height * 3 + 10;
				this.Height -= y;
				buttonCheckAll.Location = new Point(buttonCheckAll.Location.X, buttonCheckAll.Location.Y + y);
				buttonUncheckAll.Location = new Point(buttonUncheckAll.Location.X, buttonUncheckAll.Location.Y + y);
				buttonEdit.Location = new Point(buttonEdit.Location.X, buttonEdit.Location.Y + y);
				listViewUrls.Height += y;

				checkBoxHideHtmlFiles.Visible = false;
				checkBoxHideImages.Visible = false;
                checkBoxHideFileInfo.Visible = false;
				groupBoxFilter.Visible = false;
			}

			if(type == Type.AddAllLinksFromWebPage)
			{
				// Cookie lookup is turned off for lists taken from a web page.
				this.buttonFindCookie.Enabled = false;
			}
		}

		/// <summary>
		/// Returns the target path for a URL under the current save-to choice; through the ref
		/// argument the main app may change fileName so it is unique there, and the caller must use
		/// the changed name.
		/// </summary>
		private string getDownloadTo(string url, ref string fileName)
		{
			if(radioButtonSaveToDefaultFolder.Checked)
			{
				string downloadTo = null;					

				mainApp.checkUniqueFilenameDownloadTo(url, ref fileName, ref downloadTo);
				return downloadTo;
			}
			else if(radioButtonSaveToCustomFolder.Checked)
			{
				// The custom folder gets a trailing backslash before the uniqueness check.
				string downloadTo = textBoxSaveToCustomFolder.Text + "\\";
				mainApp.checkUniqueFilenameDownloadTo(url, ref fileName, ref downloadTo);
				return downloadTo;
			}
			else
			{
				throw new Exception("Unhandled save folder.");
			}
		}

		private void initLink(int index, Link link, bool isUpdate)
		{
			initLink(index, link, isUpdate, null);
		}

		/// <summary>
		/// Parses space-separated decimal byte values and decodes them as UTF-16 little-endian; "72
		/// 0 105 0" gives "Hi". A token above 255 or non-numeric makes byte.Parse throw, and so
		/// does empty input, which splits into one empty token.
		/// </summary>
		public static string decodeUnicodeByteString(string ubStr)
		{
			string encUbStr = ubStr;

			string[] ubStrSplit = encUbStr.Split(' ');
			byte[] bytes = new byte[ubStrSplit.Length];
			for(int i = 0; i < ubStrSplit.Length; i++)
				bytes[i] = byte.Parse(ubStrSplit[i]);
			System.Text.UnicodeEncoding uniEncoding = new System.Text.UnicodeEncoding();
			return uniEncoding.GetString(bytes);
		}

		/// <summary>
		/// Splits the info on (char)7 into segments, each with a two-character prefix: F: replaces
		/// the whole name with a decoded byte string, E: appends an extension to the given name, A:
		/// sets the user agent and P: sets post data re-encoded as ASCII. Later F: or E: segments
		/// overwrite earlier ones. With name "video" and info "E:mp4" the result is "video.mp4",
		/// made legal with '-' as the replacement character.
		/// </summary>
		public static string getFilenameByFileExtensionInfo(string filename, string filextInfo, ref string userAgent, ref byte[] postData)
		{
			string f = null;
			if(filextInfo != null)
			{
				string[] split = filextInfo.Split((char)7);
				foreach(string s in split)
				{
					if(s.StartsWith("F:"))
					{
						f = decodeUnicodeByteString(s.Substring(2));
					}
					else if(s.StartsWith("E:"))
					{
						f = filename + "." + s.Substring(2);
					}
					else if(s.StartsWith("A:"))
					{
						userAgent = s.Substring(2);
					}
					else if(s.StartsWith("P:"))
					{
						postData = System.Text.Encoding.ASCII.GetBytes(decodeUnicodeByteString(s.Substring(2)));
					}
					else
					{
						// Any segment without a known prefix, an empty one included, ends the
						// parse with an exception.
						throw new Exception("Error, getFilenameByFileExtensionInfo(), filextInfo unknown flag.");
					}
				}
			}
			return Uri.getLegalFileName(f == null ? filename : f, '-');
		}

		/// <summary>
		/// With isUpdate false it builds and appends a new row; with isUpdate true it rewrites the
		/// row at index after the resolver has learned the server's file name.
		/// </summary>
		private void initLink(int index, Link link, bool isUpdate, string fileName)
		{
			// Without a given name, the last '/'-separated part of the URL is used.
			fileName = fileName == null ? Uri.getFileName(link.url, '/') : fileName;

			string userAgent = null;
			byte[] postData = null;
			// The extension info is applied only when adding, so user agent and post data reach
			// the row's Download tag only then.
			if(!isUpdate && link.fileExt != null)
				fileName = getFilenameByFileExtensionInfo(fileName, link.fileExt, ref userAgent, ref postData);

			string fileType = IconExtractor.getFileType(fileName);

			// Splits at the last dot and counts up from 2: if "a.zip" is taken it tries "a_2.zip",
			// then "a_3.zip"; "x.tar.gz" becomes "x.tar_2.gz" and "readme" becomes "readme_2".
			if(fileNameTable.ContainsKey(fileName))
			{
				int pointIndex = fileName.LastIndexOf('.');
				string name = pointIndex == -1 ? fileName : fileName.Substring(0, pointIndex);
				string ext = pointIndex == -1 ? "" : fileName.Substring(pointIndex);
				int i = 2;
				while(fileNameTable.ContainsKey(fileName = name + "_" + i++ + ext));
			}

			while(fileNameTable.ContainsKey(fileName))
			{
				fileName = mainApp.getUniqueFilename(fileName);
			}

			// Reserves the chosen name so later rows cannot reuse it.
			fileNameTable.Add(fileName, null);


			long size = Link.getSizeInLong(link.size);
			// In update mode the path is recomputed further down, inside the icon try block.
			string saveTo = isUpdate ? null : getDownloadTo(link.url, ref fileName);
			ListViewItem item = isUpdate ? listViewUrls.Items[index] : new ListViewItem(new string[]{
				fileName, 
				fileType, 
				Download.getFriendlySizeString(size), 
				link.url, 
				saveTo,
				link.info
			});
			
			if(!isUpdate)
			{
				// A Download tag is made only when the link brings more than a URL; rows left
				// untagged are the ones the background resolver queries, since getPendingUrl skips
				// tagged rows.
				if(size != -1 || link.referer != null || link.cookie != null || userAgent != null || postData != null)
				{
					Download d = new Download();
					d.size = size;
					d.referer = link.referer;
					d.cookie = link.cookie;
					d.userAgent = userAgent;
					d.postData = postData;
					item.Tag = d;
				}
			}

			if(!isUpdate)
			{
				// New rows start checked, matching the filter entries, which also start checked.
				item.Checked = true;
			}
			
			try
			{				
				// If the icon lookup throws, an added row has no icon, and an updated row keeps
				// its old name, type, URL and path text, because those updates sit after the
				// lookup.
				Bitmap b = IconExtractor.getBitmapFromFileIcon(fileName, true);

				if(isUpdate)
				{
					listViewUrls.SmallImageList.Images[index] = b;

					// getDownloadTo may rename the file again so it is unique in its target
					// folder.
					string downloadTo = getDownloadTo(link.url, ref fileName);
					item.SubItems[0].Text = fileName;
					item.SubItems[1].Text = fileType;
					item.SubItems[3].Text = link.url;
					item.SubItems[4].Text = downloadTo;
				}
				else
				{
					listViewUrls.SmallImageList.Images.Add(b);
					item.ImageIndex = listViewUrls.SmallImageList.Images.Count - 1;
				}
			}
			catch(Exception)
			{
			}
			
			if(!isUpdate)
			{
				listViewUrls.Items.Add(item);
			}
			
			// In update mode the filter lists already exist, so a host or type not seen before is
			// added to them directly, unchecked; in add mode the constructor builds those lists
			// afterwards from the tables.
			string website = Uri.getUrlHostName(link.url);
			if(!websiteTable.ContainsKey(website))
			{
				if(isUpdate)
				{
					this.listViewFilterBySites.Items.Add(website);
				}
				websiteTable.Add(website, null);
			}
				
			if(!fileTypeTable.ContainsKey(fileType))
			{
				if(isUpdate)
				{
					this.listViewFilterByFileTypes.Items.Add(fileType);
				}

				fileTypeTable.Add(fileType, null);
			}
		}

		/// <summary>
		/// Skips blank URLs, URLs starting with "java" or "mail", and exact repeats of a URL
		/// already taken; i counts accepted links, though add mode does not use the index.
		/// </summary>
		private void initLinks(System.Collections.ArrayList links)
		{
			System.Collections.Hashtable hash = new System.Collections.Hashtable();
			int i = 0;
			listViewUrls.BeginUpdate();
			for(int j = 0; j < links.Count; j++)
			{
				Link link = (Link)links[j];
				if(link.url.Trim().Equals("") || 
					link.url.StartsWith("java") ||
					link.url.StartsWith("mail") ||
					hash.ContainsKey(link.url))
				{
					continue;
				}

                hash.Add(link.url, null);


                initLink(i, link, false);

				i++;
			}
			listViewUrls.EndUpdate();            
		}

		/// <summary>
		/// The thread is marked background so it does not keep the process alive after the forms
		/// close.
		/// </summary>
		private void initFileSizes()
		{
			initFileSizesThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.initFileSizesThreadAction));
            initFileSizesThread.IsBackground = true;
            initFileSizesThread.ApartmentState = System.Threading.ApartmentState.STA;
			initFileSizesThread.Start();
		}

		/// <summary>
		/// All list access goes through Invoke onto the UI thread, while the network work in
		/// initializeDownload runs here. The row set is a snapshot taken once, and each row is
		/// checked again just before it is resolved. Any exception, such as one raised once the
		/// form has closed, silently ends the pass.
		/// </summary>
		private void initFileSizesThreadAction()
		{
			try
			{
				ListViewItem[] items = (ListViewItem[])this.Invoke(new PendingItemsReader(this.getPendingItems));

				foreach(ListViewItem item in items)
				{
					string url = (string)this.Invoke(new PendingUrlReader(this.getPendingUrl), new object[]{item});
					if(url != null)
					{
						Download d = new Download();
						d.url = url;
						bool b = false;
						// b is passed by ref only because the call requires it; its value is not
						// read afterwards.
						if(Downloader.initializeDownload(d, mainApp, false, ref b))
						{
							this.Invoke(new ResolvedItemUpdater(this.updateResolvedItem), new object[]{item, d});
						}
					}
				}
				this.Invoke(new MethodInvoker(listViewUrls.Refresh));
			}
			catch(Exception)
			{
			}
		}

		private delegate ListViewItem[] PendingItemsReader();
		private delegate string PendingUrlReader(ListViewItem item);
		private delegate void ResolvedItemUpdater(ListViewItem item, Download d);

		/// <summary>
		/// Runs on the UI thread; for batch lists with a cookie it registers the cookie for the
		/// folder of the first row's URL before any row is resolved.
		/// </summary>
		private ListViewItem[] getPendingItems()
		{
			if(type == Type.AddBatchDownload && listViewUrls.Items.Count != 0 && cookie != null)
			{
				Downloader.setCookies(Uri.getFolder(listViewUrls.Items[0].SubItems[3].Text, '/'), this.cookie);
			}

			ListViewItem[] items = new ListViewItem[listViewUrls.Items.Count];
			listViewUrls.Items.CopyTo(items, 0);
			return items;
		}

		private string getPendingUrl(ListViewItem item)
		{
			// null tells the resolver to skip a row that already carries a Download tag.
			return item.Tag == null || !(item.Tag is Download) ? item.SubItems[3].Text : null;
		}

		private void updateResolvedItem(ListViewItem item, Download d)
		{
			// A row tagged after getPendingUrl ran, for example by Edit, keeps the user's data.
			if(item.Tag is Download) return;

			item.Text = d.fileName;

			if(d.size != -1)
			{
				item.SubItems[2].Text = Download.getFriendlySizeString(d.size);
			}

			// Passing d.fileName as the name makes initLink rerun uniqueness, type, icon and path
			// for that row.
			initLink(item.Index, new Link(d.url, item.SubItems[5].Text), true, d.fileName);
			item.Tag = d;
		}

		/// <summary>
		/// Interrupt wakes the thread if it is blocked in a wait, sleep or join, and Abort then
		/// ends it; exceptions from either call are ignored.
		/// </summary>
		private void stopInitFileSizesThread()
		{
			if(initFileSizesThread != null)
			{
				try
				{
					if((initFileSizesThread.ThreadState & System.Threading.ThreadState.WaitSleepJoin) != 0)
					{
						initFileSizesThread.Interrupt();
					}
				}
				catch(Exception)
				{
				}

				try
				{
					initFileSizesThread.Abort();
				}
				catch(Exception)
				{
				}
			}
		}

		private void initFilterBySites()
		{
			listViewFilterBySites.BeginUpdate();
			foreach(string s in websiteTable.Keys)
			{
				ListViewItem item = new ListViewItem(s);
				item.Checked = true;
				listViewFilterBySites.Items.Add(item);
			}

			listViewFilterBySites.EndUpdate();
		}

		private void initFilterByFileTypes()
		{
			listViewFilterByFileTypes.BeginUpdate();
			foreach(string s in fileTypeTable.Keys)
			{
				ListViewItem item = new ListViewItem(s);
				item.Checked = true;
				listViewFilterByFileTypes.Items.Add(item);
			}

			listViewFilterByFileTypes.EndUpdate();
		}

		/// <summary>
		/// Builds a set of extensions, then sets Checked on each row whose URL extension,
		/// lowercased, is in the set; the URL column is matched, not the shown name, and the empty
		/// entry matches URLs whose extension comes back empty.
		/// </summary>
		private void filterFilesByFileExtensions(string[] filexts, bool isChecked)
		{
			Hashtable filextHash = new Hashtable();
			foreach(string f in filexts)
			{
				if(!filextHash.ContainsKey(f))
				{
					filextHash.Add(f, null);
				}
			}

			foreach(ListViewItem item in listViewUrls.Items)
			{
                if (filextHash.ContainsKey(Uri.getFileExtension(item.SubItems[3].Text, '/').ToLower()))
                    item.Checked = isChecked;
			}
		}

		private void filterHtmlFiles()
		{
			string[] filexts = new string[]{"", "htm", "pl", "php3", "aspx", "php", "html", "htx", "shtml", "cfm", "css", "wml", "cgi", "jsp", "xsp", "js", "vbs", "idc", "asp", "xhtml", "xml"};
			// Hiding unchecks the matching rows, and unhiding checks them again, including rows
			// the user had unchecked by hand.
			filterFilesByFileExtensions(filexts, !this.checkBoxHideHtmlFiles.Checked);
		}

		private void filterImageFiles()
		{
			string[] filexts = new string[]{"gif", "jpe", "jpg", "jpeg", "png", "bmp", "tif", "psd", "pct", "pxr", "ico", "eps", "wmf", "xbm", "wbmp", "ipx", "jp2", "j2k"};
			filterFilesByFileExtensions(filexts, !this.checkBoxHideImages.Checked);
		}

		/// <summary>
		/// Rows are matched by the host of their URL column.
		/// </summary>
		private void filterSite(string site, bool shouldCheck)
		{
			foreach(ListViewItem item in listViewUrls.Items)
			{
				if(site.Equals(Uri.getUrlHostName(item.SubItems[3].Text)))
				{
					item.Checked = shouldCheck;
				}
			}
		}

		private void filterFileType(string fileType, bool shouldCheck)
		{
			foreach(ListViewItem item in listViewUrls.Items)
			{
				if(fileType.Equals(item.SubItems[1].Text))
				{
					item.Checked = shouldCheck;
				}
			}
		}

		/// <summary>
		/// Path is folder plus the row's current name with a backslash between: "C:\dl" and "a.zip"
		/// give "C:\dl\a.zip"; unlike getDownloadTo, no uniqueness check is made here.
		/// </summary>
		private void updateSaveToFolder(string saveToFolder)
		{
			if(!saveToFolder.EndsWith("\\")) saveToFolder += "\\";

			foreach(ListViewItem item in listViewUrls.Items)
			{
				item.SubItems[4].Text = saveToFolder + item.Text;
			}
		}

        private void performDownloadAction(DownloadStartTime dst)
        {
			// The resolver is stopped first so it cannot rewrite rows or tags while they are being
			// read.
			this.stopInitFileSizesThread();

			DownloadStore store = mainApp.getDownloads();
			ArrayList downloadList = new ArrayList();
			
			foreach(ListViewItem item in this.listViewUrls.Items)
			{
				if(item.Checked)
				{
					// Reusing a row's Download keeps its referer, cookie, user agent, post data,
					// size and authorization; untagged rows get a new object.
					Download d = item.Tag != null && item.Tag is Download ? (Download)item.Tag : new Download();

					d.url = item.SubItems[3].Text;
					d.fileName = item.Text;
					d.downloadTo = item.SubItems[4].Text;
                    AddUrlForm2.ensureLegalDownloadToLength(d);

					d.fileInfo = this.checkBoxHideFileInfo.Checked ? null : item.SubItems[5].Text;


					// Authorization set on a row through Edit wins over the form-wide fields;
					// referer and cookie are likewise filled only when the row has none, and an
					// empty box gives null.
					if(!d.useAuthorization)
					{
						d.useAuthorization = checkBoxUseAuthorization.Checked;
						if(d.useAuthorization)
						{
							d.login = textBoxLogin.Text;
							d.password = textBoxPassword.Text;
						}
					}
					

					if(d.referer == null) 
					{
						d.referer = this.textBoxReferer.Text.Equals("") ? null : this.textBoxReferer.Text;
					}
					if(d.cookie == null)
					{
						d.cookie = this.textBoxCookie.Text.Equals("") ? null : this.textBoxCookie.Text;
					}

					d.scheduled = dst == DownloadStartTime.Scheduled;

					if(item.Tag != null && item.Tag is long)
					{
						d.size = (long)item.Tag;
					}

                    // Each checked row is stored, as Queued for Immediate and as Paused otherwise,
                    // and is shown in the main download list.
                    store.add(dst == DownloadStartTime.Immediate ? Download.Status.Queued : Download.Status.Paused, d);
                    mainApp.getDownloadListView().addDownload(d);

					downloadList.Add(d);
				}
			}

			// Starts downloads until the number downloading reaches maxSimultanenousDownloads:
			// with a limit of 4 and 3 running, the first new one starts and the rest are set to
			// Queued.
			if(DownloadStartTime.Immediate == dst)
			{
				int total = mainApp.getDownloads().count(Download.Status.Downloading);
                foreach (Download d in downloadList)
				{
					if(total < mainApp.getProgramOptions().connectionOption.maxSimultanenousDownloads)
					{
						FileMenuEventHandler.startDownload(d, mainApp);
						total++;
					}
					else
					{
						mainApp.getDownloads().update(d, Download.Status.Queued);
					}
				}
			}

			mainApp.updateUserInterface();

			this.DialogResult = DialogResult.OK;
			this.Close();			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelUserInstruction = new System.Windows.Forms.Label();
			this.listViewUrls = new System.Windows.Forms.ListView();
			this.columnHeaderFilename = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderFileType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSize = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderUrl = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSaveTo = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderFileInfo = new System.Windows.Forms.ColumnHeader();
			this.buttonCheckAll = new System.Windows.Forms.Button();
			this.buttonUncheckAll = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.checkBoxHideHtmlFiles = new System.Windows.Forms.CheckBox();
			this.checkBoxHideImages = new System.Windows.Forms.CheckBox();
			this.groupBoxFilter = new System.Windows.Forms.GroupBox();
			this.listViewFilterByFileTypes = new System.Windows.Forms.ListView();
			this.listViewFilterBySites = new System.Windows.Forms.ListView();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBoxSaveTo = new System.Windows.Forms.GroupBox();
			this.buttonBrowseForCustomSaveFolder = new System.Windows.Forms.Button();
			this.textBoxSaveToCustomFolder = new System.Windows.Forms.TextBox();
			this.radioButtonSaveToCustomFolder = new System.Windows.Forms.RadioButton();
			this.radioButtonSaveToDefaultFolder = new System.Windows.Forms.RadioButton();
			this.groupBoxMisc = new System.Windows.Forms.GroupBox();
			this.buttonFindCookie = new System.Windows.Forms.Button();
			this.textBoxCookie = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.textBoxReferer = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.textBoxLogin = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.checkBoxUseAuthorization = new System.Windows.Forms.CheckBox();
			this.buttonDownloadLater = new System.Windows.Forms.Button();
			this.buttonStartDownload = new System.Windows.Forms.Button();
			this.buttonScheduleDownload = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.checkBoxHideFileInfo = new System.Windows.Forms.CheckBox();
			this.groupBoxFilter.SuspendLayout();
			this.groupBoxSaveTo.SuspendLayout();
			this.groupBoxMisc.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelUserInstruction
			// 
			this.labelUserInstruction.Location = new System.Drawing.Point(10, 10);
			this.labelUserInstruction.Name = "labelUserInstruction";
			this.labelUserInstruction.Size = new System.Drawing.Size(780, 27);
			this.labelUserInstruction.TabIndex = 0;
			// 
			// listViewUrls
			// 
			this.listViewUrls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewUrls.CheckBoxes = true;
			this.listViewUrls.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeaderFilename,
																						this.columnHeaderFileType,
																						this.columnHeaderSize,
																						this.columnHeaderUrl,
																						this.columnHeaderSaveTo,
																						this.columnHeaderFileInfo});
			this.listViewUrls.FullRowSelect = true;
			this.listViewUrls.GridLines = true;
			this.listViewUrls.HideSelection = false;
			this.listViewUrls.Location = new System.Drawing.Point(10, 37);
			this.listViewUrls.Name = "listViewUrls";
			this.listViewUrls.Size = new System.Drawing.Size(775, 276);
			this.listViewUrls.TabIndex = 1;
			this.listViewUrls.View = System.Windows.Forms.View.Details;
			this.listViewUrls.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewUrls_ColumnClick);
			this.listViewUrls.SelectedIndexChanged += new System.EventHandler(this.listViewUrls_SelectedIndexChanged);
			// 
			// columnHeaderFilename
			// 
			this.columnHeaderFilename.Text = "File name";
			this.columnHeaderFilename.Width = 118;
			// 
			// columnHeaderFileType
			// 
			this.columnHeaderFileType.Text = "File type";
			this.columnHeaderFileType.Width = 70;
			// 
			// columnHeaderSize
			// 
			this.columnHeaderSize.Text = "Size";
			this.columnHeaderSize.Width = 70;
			// 
			// columnHeaderUrl
			// 
			this.columnHeaderUrl.Text = "URL";
			this.columnHeaderUrl.Width = 200;
			// 
			// columnHeaderSaveTo
			// 
			this.columnHeaderSaveTo.Text = "Save to";
			this.columnHeaderSaveTo.Width = 203;
			// 
			// columnHeaderFileInfo
			// 
			this.columnHeaderFileInfo.Text = "File info";
			this.columnHeaderFileInfo.Width = 100;
			// 
			// buttonCheckAll
			// 
			this.buttonCheckAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCheckAll.Location = new System.Drawing.Point(10, 323);
			this.buttonCheckAll.Name = "buttonCheckAll";
			this.buttonCheckAll.Size = new System.Drawing.Size(112, 23);
			this.buttonCheckAll.TabIndex = 2;
			this.buttonCheckAll.Text = "Check all";
			this.buttonCheckAll.Click += new System.EventHandler(this.buttonCheckAll_Click);
			// 
			// buttonUncheckAll
			// 
			this.buttonUncheckAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonUncheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonUncheckAll.Location = new System.Drawing.Point(142, 323);
			this.buttonUncheckAll.Name = "buttonUncheckAll";
			this.buttonUncheckAll.Size = new System.Drawing.Size(112, 23);
			this.buttonUncheckAll.TabIndex = 3;
			this.buttonUncheckAll.Text = "Uncheck all";
			this.buttonUncheckAll.Click += new System.EventHandler(this.buttonUncheckAll_Click);
			// 
			// buttonEdit
			// 
			this.buttonEdit.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonEdit.Location = new System.Drawing.Point(274, 323);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new System.Drawing.Size(112, 23);
			this.buttonEdit.TabIndex = 4;
			this.buttonEdit.Text = "Edit";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// checkBoxHideHtmlFiles
			// 
			this.checkBoxHideHtmlFiles.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.checkBoxHideHtmlFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxHideHtmlFiles.Location = new System.Drawing.Point(10, 354);
			this.checkBoxHideHtmlFiles.Name = "checkBoxHideHtmlFiles";
			this.checkBoxHideHtmlFiles.Size = new System.Drawing.Size(382, 24);
			this.checkBoxHideHtmlFiles.TabIndex = 5;
			this.checkBoxHideHtmlFiles.Text = "Hide web pages";
			this.checkBoxHideHtmlFiles.CheckedChanged += new System.EventHandler(this.checkBoxHideHtmlFiles_CheckedChanged);
			// 
			// checkBoxHideImages
			// 
			this.checkBoxHideImages.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.checkBoxHideImages.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxHideImages.Location = new System.Drawing.Point(10, 378);
			this.checkBoxHideImages.Name = "checkBoxHideImages";
			this.checkBoxHideImages.Size = new System.Drawing.Size(382, 24);
			this.checkBoxHideImages.TabIndex = 6;
			this.checkBoxHideImages.Text = "Hide images found on this web page";
			this.checkBoxHideImages.CheckedChanged += new System.EventHandler(this.checkBoxHideImages_CheckedChanged);
			// 
			// groupBoxFilter
			// 
			this.groupBoxFilter.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.groupBoxFilter.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.listViewFilterByFileTypes,
																						 this.listViewFilterBySites,
																						 this.label6,
																						 this.label5});
			this.groupBoxFilter.Location = new System.Drawing.Point(402, 318);
			this.groupBoxFilter.Name = "groupBoxFilter";
			this.groupBoxFilter.Size = new System.Drawing.Size(382, 112);
			this.groupBoxFilter.TabIndex = 8;
			this.groupBoxFilter.TabStop = false;
			this.groupBoxFilter.Text = "Filter";
			// 
			// listViewFilterByFileTypes
			// 
			this.listViewFilterByFileTypes.Alignment = System.Windows.Forms.ListViewAlignment.Left;
			this.listViewFilterByFileTypes.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.listViewFilterByFileTypes.CheckBoxes = true;
			this.listViewFilterByFileTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewFilterByFileTypes.Location = new System.Drawing.Point(196, 32);
			this.listViewFilterByFileTypes.Name = "listViewFilterByFileTypes";
			this.listViewFilterByFileTypes.Size = new System.Drawing.Size(176, 72);
			this.listViewFilterByFileTypes.TabIndex = 3;
			this.listViewFilterByFileTypes.View = System.Windows.Forms.View.List;
			this.listViewFilterByFileTypes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewFilterByFileTypes_ItemCheck);
			// 
			// listViewFilterBySites
			// 
			this.listViewFilterBySites.Alignment = System.Windows.Forms.ListViewAlignment.Left;
			this.listViewFilterBySites.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.listViewFilterBySites.CheckBoxes = true;
			this.listViewFilterBySites.GridLines = true;
			this.listViewFilterBySites.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewFilterBySites.Location = new System.Drawing.Point(10, 32);
			this.listViewFilterBySites.Name = "listViewFilterBySites";
			this.listViewFilterBySites.Size = new System.Drawing.Size(176, 72);
			this.listViewFilterBySites.TabIndex = 2;
			this.listViewFilterBySites.View = System.Windows.Forms.View.List;
			this.listViewFilterBySites.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewFilterBySites_ItemCheck);
			// 
			// label6
			// 
			this.label6.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label6.Location = new System.Drawing.Point(196, 15);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(176, 13);
			this.label6.TabIndex = 1;
			this.label6.Text = "File types:";
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label5.Location = new System.Drawing.Point(10, 15);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(176, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Sites:";
			// 
			// groupBoxSaveTo
			// 
			this.groupBoxSaveTo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.groupBoxSaveTo.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.buttonBrowseForCustomSaveFolder,
																						 this.textBoxSaveToCustomFolder,
																						 this.radioButtonSaveToCustomFolder,
																						 this.radioButtonSaveToDefaultFolder});
			this.groupBoxSaveTo.Location = new System.Drawing.Point(10, 435);
			this.groupBoxSaveTo.Name = "groupBoxSaveTo";
			this.groupBoxSaveTo.Size = new System.Drawing.Size(382, 108);
			this.groupBoxSaveTo.TabIndex = 9;
			this.groupBoxSaveTo.TabStop = false;
			this.groupBoxSaveTo.Text = "Save to";
			// 
			// buttonBrowseForCustomSaveFolder
			// 
			this.buttonBrowseForCustomSaveFolder.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.buttonBrowseForCustomSaveFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonBrowseForCustomSaveFolder.Location = new System.Drawing.Point(297, 77);
			this.buttonBrowseForCustomSaveFolder.Name = "buttonBrowseForCustomSaveFolder";
			this.buttonBrowseForCustomSaveFolder.Size = new System.Drawing.Size(75, 20);
			this.buttonBrowseForCustomSaveFolder.TabIndex = 3;
			this.buttonBrowseForCustomSaveFolder.Text = "Browse";
			this.buttonBrowseForCustomSaveFolder.Click += new System.EventHandler(this.buttonBrowseForCustomSaveFolder_Click);
			// 
			// textBoxSaveToCustomFolder
			// 
			this.textBoxSaveToCustomFolder.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.textBoxSaveToCustomFolder.Location = new System.Drawing.Point(28, 77);
			this.textBoxSaveToCustomFolder.Name = "textBoxSaveToCustomFolder";
			this.textBoxSaveToCustomFolder.Size = new System.Drawing.Size(265, 20);
			this.textBoxSaveToCustomFolder.TabIndex = 2;
			this.textBoxSaveToCustomFolder.Text = "";
			// 
			// radioButtonSaveToCustomFolder
			// 
			this.radioButtonSaveToCustomFolder.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.radioButtonSaveToCustomFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonSaveToCustomFolder.Location = new System.Drawing.Point(10, 44);
			this.radioButtonSaveToCustomFolder.Name = "radioButtonSaveToCustomFolder";
			this.radioButtonSaveToCustomFolder.Size = new System.Drawing.Size(362, 24);
			this.radioButtonSaveToCustomFolder.TabIndex = 1;
			this.radioButtonSaveToCustomFolder.Text = "Specific folder";
			// 
			// radioButtonSaveToDefaultFolder
			// 
			this.radioButtonSaveToDefaultFolder.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.radioButtonSaveToDefaultFolder.Checked = true;
			this.radioButtonSaveToDefaultFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonSaveToDefaultFolder.Location = new System.Drawing.Point(10, 14);
			this.radioButtonSaveToDefaultFolder.Name = "radioButtonSaveToDefaultFolder";
			this.radioButtonSaveToDefaultFolder.Size = new System.Drawing.Size(362, 24);
			this.radioButtonSaveToDefaultFolder.TabIndex = 0;
			this.radioButtonSaveToDefaultFolder.TabStop = true;
			this.radioButtonSaveToDefaultFolder.Text = "Default folder according to the category of the file";
			this.radioButtonSaveToDefaultFolder.CheckedChanged += new System.EventHandler(this.radioButtonSaveToDefaultFolder_CheckedChanged);
			// 
			// groupBoxMisc
			// 
			this.groupBoxMisc.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.groupBoxMisc.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.buttonFindCookie,
																					   this.textBoxCookie,
																					   this.label7,
																					   this.textBoxReferer,
																					   this.label4,
																					   this.textBoxPassword,
																					   this.textBoxLogin,
																					   this.label3,
																					   this.label2,
																					   this.checkBoxUseAuthorization});
			this.groupBoxMisc.Location = new System.Drawing.Point(402, 435);
			this.groupBoxMisc.Name = "groupBoxMisc";
			this.groupBoxMisc.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.groupBoxMisc.Size = new System.Drawing.Size(382, 108);
			this.groupBoxMisc.TabIndex = 10;
			this.groupBoxMisc.TabStop = false;
			this.groupBoxMisc.Text = "Miscellaneous";
			// 
			// buttonFindCookie
			// 
			this.buttonFindCookie.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.buttonFindCookie.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonFindCookie.Location = new System.Drawing.Point(317, 77);
			this.buttonFindCookie.Name = "buttonFindCookie";
			this.buttonFindCookie.Size = new System.Drawing.Size(55, 20);
			this.buttonFindCookie.TabIndex = 9;
			this.buttonFindCookie.Text = "Find";
			this.buttonFindCookie.Click += new System.EventHandler(this.buttonFindCookie_Click);
			// 
			// textBoxCookie
			// 
			this.textBoxCookie.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.textBoxCookie.Location = new System.Drawing.Point(96, 77);
			this.textBoxCookie.Name = "textBoxCookie";
			this.textBoxCookie.Size = new System.Drawing.Size(216, 20);
			this.textBoxCookie.TabIndex = 8;
			this.textBoxCookie.Text = "";
			// 
			// label7
			// 
			this.label7.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label7.Location = new System.Drawing.Point(10, 74);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(85, 23);
			this.label7.TabIndex = 7;
			this.label7.Text = "Cookie:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxReferer
			// 
			this.textBoxReferer.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.textBoxReferer.Location = new System.Drawing.Point(96, 47);
			this.textBoxReferer.Name = "textBoxReferer";
			this.textBoxReferer.Size = new System.Drawing.Size(276, 20);
			this.textBoxReferer.TabIndex = 6;
			this.textBoxReferer.Text = "";
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label4.Location = new System.Drawing.Point(10, 44);
			this.label4.Name = "label4";
			this.label4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.label4.Size = new System.Drawing.Size(85, 24);
			this.label4.TabIndex = 5;
			this.label4.Text = ":Referer";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.textBoxPassword.Location = new System.Drawing.Point(302, 17);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(70, 20);
			this.textBoxPassword.TabIndex = 4;
			this.textBoxPassword.Text = "";
			// 
			// textBoxLogin
			// 
			this.textBoxLogin.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.textBoxLogin.Location = new System.Drawing.Point(165, 17);
			this.textBoxLogin.Name = "textBoxLogin";
			this.textBoxLogin.Size = new System.Drawing.Size(70, 20);
			this.textBoxLogin.TabIndex = 3;
			this.textBoxLogin.Text = "";
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label3.Location = new System.Drawing.Point(240, 14);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 24);
			this.label3.TabIndex = 2;
			this.label3.Text = "Password";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label2.Location = new System.Drawing.Point(110, 14);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(55, 24);
			this.label2.TabIndex = 1;
			this.label2.Text = "Login";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// checkBoxUseAuthorization
			// 
			this.checkBoxUseAuthorization.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.checkBoxUseAuthorization.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxUseAuthorization.Location = new System.Drawing.Point(10, 14);
			this.checkBoxUseAuthorization.Name = "checkBoxUseAuthorization";
			this.checkBoxUseAuthorization.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.checkBoxUseAuthorization.Size = new System.Drawing.Size(100, 24);
			this.checkBoxUseAuthorization.TabIndex = 0;
			this.checkBoxUseAuthorization.Text = "Authorization:";
			this.checkBoxUseAuthorization.CheckedChanged += new System.EventHandler(this.checkBoxUseAuthorization_CheckedChanged);
			// 
			// buttonDownloadLater
			// 
			this.buttonDownloadLater.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonDownloadLater.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonDownloadLater.Location = new System.Drawing.Point(10, 548);
			this.buttonDownloadLater.Name = "buttonDownloadLater";
			this.buttonDownloadLater.Size = new System.Drawing.Size(180, 23);
			this.buttonDownloadLater.TabIndex = 10;
			this.buttonDownloadLater.Text = "Download later";
			this.buttonDownloadLater.Click += new System.EventHandler(this.buttonDownloadLater_Click);
			// 
			// buttonStartDownload
			// 
			this.buttonStartDownload.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonStartDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonStartDownload.Location = new System.Drawing.Point(208, 548);
			this.buttonStartDownload.Name = "buttonStartDownload";
			this.buttonStartDownload.Size = new System.Drawing.Size(180, 23);
			this.buttonStartDownload.TabIndex = 11;
			this.buttonStartDownload.Text = "Start download";
			this.buttonStartDownload.Click += new System.EventHandler(this.buttonStartDownload_Click);
			// 
			// buttonScheduleDownload
			// 
			this.buttonScheduleDownload.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonScheduleDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonScheduleDownload.Location = new System.Drawing.Point(406, 548);
			this.buttonScheduleDownload.Name = "buttonScheduleDownload";
			this.buttonScheduleDownload.Size = new System.Drawing.Size(180, 23);
			this.buttonScheduleDownload.TabIndex = 12;
			this.buttonScheduleDownload.Text = "Schedule download";
			this.buttonScheduleDownload.Click += new System.EventHandler(this.buttonScheduleDownload_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(604, 548);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(180, 23);
			this.buttonCancel.TabIndex = 13;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// checkBoxHideFileInfo
			// 
			this.checkBoxHideFileInfo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.checkBoxHideFileInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxHideFileInfo.Location = new System.Drawing.Point(10, 402);
			this.checkBoxHideFileInfo.Name = "checkBoxHideFileInfo";
			this.checkBoxHideFileInfo.Size = new System.Drawing.Size(382, 24);
			this.checkBoxHideFileInfo.TabIndex = 7;
			this.checkBoxHideFileInfo.Text = "Hide file info for downloads";
			this.checkBoxHideFileInfo.CheckedChanged += new System.EventHandler(this.checkBoxHideFileInfo_CheckedChanged);
			// 
			// AddAllUrlsForm
			// 
			this.AcceptButton = this.buttonStartDownload;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.checkBoxHideFileInfo,
																		  this.buttonCancel,
																		  this.buttonScheduleDownload,
																		  this.buttonStartDownload,
																		  this.buttonDownloadLater,
																		  this.groupBoxMisc,
																		  this.groupBoxSaveTo,
																		  this.groupBoxFilter,
																		  this.checkBoxHideImages,
																		  this.checkBoxHideHtmlFiles,
																		  this.buttonEdit,
																		  this.buttonUncheckAll,
																		  this.buttonCheckAll,
																		  this.listViewUrls,
																		  this.labelUserInstruction});
			this.MinimumSize = new System.Drawing.Size(100, 100);
			this.Name = "AddAllUrlsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Deactivate += new System.EventHandler(this.AddAllUrlsForm_Deactivate);
			this.groupBoxFilter.ResumeLayout(false);
			this.groupBoxSaveTo.ResumeLayout(false);
			this.groupBoxMisc.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonCheckAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem item in listViewUrls.Items)
			{
				item.Checked = true;
			}
		}

		private void buttonUncheckAll_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem item in listViewUrls.Items)
			{
				item.Checked = false;
			}
		}

		/// <summary>
		/// Only the first selected row is edited; on OK its URL, name, path and info are written
		/// back and the row is tagged, so the resolver skips it from then on.
		/// </summary>
		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			if(listViewUrls.SelectedItems.Count == 0) return;

			ListViewItem item = listViewUrls.SelectedItems[0];
			Download d = item.Tag != null && item.Tag is Download ? (Download)item.Tag : new Download();

			d.url = item.SubItems[3].Text;
			d.fileName = item.Text;
			if(item.Tag != null && item.Tag is long) 
			{
				d.size = (long)item.Tag;
			}
			d.downloadTo = item.SubItems[4].Text;		
			d.fileInfo = item.SubItems[5].Text;

			FilePropertyForm form = new FilePropertyForm(d, this.mainApp);
			if(DialogResult.OK == form.ShowDialog(this))
			{
				item.SubItems[3].Text = d.url;
				item.Text = d.fileName;
				item.SubItems[4].Text = d.downloadTo;
				item.SubItems[5].Text = d.fileInfo;

				item.Tag = d;
			};
		}

		private void checkBoxHideHtmlFiles_CheckedChanged(object sender, System.EventArgs e)
		{
			filterHtmlFiles();
		}

		private void checkBoxHideImages_CheckedChanged(object sender, System.EventArgs e)
		{
			filterImageFiles();
		}

		/// <summary>
		/// Wired to the default-folder radio but fires on both transitions; the default folder asks
		/// the main app for each row's path, and the custom folder rebuilds paths from the text
		/// box.
		/// </summary>
		private void radioButtonSaveToDefaultFolder_CheckedChanged(object sender, System.EventArgs e)
		{
			textBoxSaveToCustomFolder.Enabled = radioButtonSaveToCustomFolder.Checked;
			buttonBrowseForCustomSaveFolder.Enabled = radioButtonSaveToCustomFolder.Checked;

			if(radioButtonSaveToDefaultFolder.Checked)
			{
				foreach(ListViewItem item in listViewUrls.Items)
				{
					item.SubItems[4].Text = mainApp.getDownloadTo(item.SubItems[3].Text, item.Text);
				}
			}
			else
			{
				updateSaveToFolder(textBoxSaveToCustomFolder.Text);
			}			
		}

		private void buttonBrowseForCustomSaveFolder_Click(object sender, System.EventArgs e)
		{
			FolderBrowser fb = new FolderBrowser();
			fb.InitialPath = textBoxSaveToCustomFolder.Text;

			if(DialogResult.OK == fb.ShowDialog(this))
			{
				textBoxSaveToCustomFolder.Text = fb.SelectedPath;
				// Reapplies the newly chosen folder to every row.
				radioButtonSaveToDefaultFolder_CheckedChanged(null, null);
			}
		}

		/// <summary>
		/// ItemCheck fires before the change, so the new state comes from e.NewValue; Indeterminate
		/// counts as checked.
		/// </summary>
		private void listViewFilterBySites_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			filterSite(listViewFilterBySites.Items[e.Index].Text, e.NewValue != CheckState.Unchecked);
		}

		private void listViewFilterByFileTypes_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			filterFileType(listViewFilterByFileTypes.Items[e.Index].Text, e.NewValue != CheckState.Unchecked);
		}

		private void checkBoxUseAuthorization_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textBoxLogin.Enabled = this.checkBoxUseAuthorization.Checked;
			this.textBoxPassword.Enabled = this.checkBoxUseAuthorization.Checked;
		}

		private void buttonDownloadLater_Click(object sender, System.EventArgs e)
		{
            performDownloadAction(DownloadStartTime.Later);
		}

		private void buttonStartDownload_Click(object sender, System.EventArgs e)
		{
            performDownloadAction(DownloadStartTime.Immediate);
		}

		private void buttonScheduleDownload_Click(object sender, System.EventArgs e)
		{
            performDownloadAction(DownloadStartTime.Scheduled);
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
            this.DialogResult = DialogResult.Cancel;
            this.Close();
		}

		private void listViewUrls_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(listViewUrls.SelectedIndices.Count > 0)
			{
				buttonEdit.Enabled = true;
			}
			else
			{
				buttonEdit.Enabled = false;
			}		
		}

		/// <summary>
		/// The sorter is created on the first click and then reused, so it keeps its column and
		/// direction between clicks.
		/// </summary>
		private void listViewUrls_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			lock(listViewUrls)
			{
				if(listViewUrls.ListViewItemSorter == null)
				{
					listViewUrls.ListViewItemSorter = new AddAllUrlsForm.ListViewItemSorter();
				}
			}

			((AddAllUrlsForm.ListViewItemSorter)listViewUrls.ListViewItemSorter).setColumnIndex(e.Column);
			listViewUrls.Sort();
		}

		protected class ListViewItemSorter : System.Collections.IComparer
		{
			protected SortOrder sortOrder = SortOrder.Ascending;
			protected int columnIndex = 0;

			/// <summary>
			/// Clicking the same column flips the direction, and a new column keeps the current
			/// one: ascending on 0, then 0 gives descending, then 3 stays descending on column 3.
			/// </summary>
			public void setColumnIndex(int colIndex)
			{
			  if(columnIndex == colIndex)
					sortOrder = sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
				  
			  columnIndex = colIndex;
			}

			/// <summary>
			/// Two rows that both have no tag compare equal on any column. On the size column it
			/// reads each size from the tag, long or Download, using -1 when there is no tag, and
			/// returns 1 when the first is larger and -1 otherwise, equal sizes included. Other
			/// columns compare their subitem text with String.Compare.
			/// </summary>
			public int Compare(object o1, object o2)
			{
				ListViewItem item1 = (ListViewItem)o1;
				ListViewItem item2 = (ListViewItem)o2;

				if(item1.Tag == null && item2.Tag == null)
				{
					return 0;
				}
	  
				int result = 0;
	  
	  
				if(columnIndex == 2)
				{
					long size1 = item1.Tag == null ? -1 : item1.Tag is long ? (long)item1.Tag : ((Download)item1.Tag).size;
					long size2 = item2.Tag == null ? -1 : item2.Tag is long ? (long)item2.Tag : ((Download)item2.Tag).size;

				   result = size1 > size2 ? 1 : -1;
				}
				else
				{
					result = String.Compare(item1.SubItems[columnIndex].Text, item2.SubItems[columnIndex].Text);
				}

				if(sortOrder != SortOrder.Ascending)
				{
					return result * -1;
				}
				else
				{
					return result;
				}
			}
		}

		/// <summary>
		/// Width 0 only hides the info column; its text stays, though performDownloadAction drops
		/// the info while this box is checked.
		/// </summary>
		private void checkBoxHideFileInfo_CheckedChanged(object sender, System.EventArgs e)
		{
			this.listViewUrls.Columns[5].Width = this.checkBoxHideFileInfo.Checked ? 0 : 100;
		}

		/// <summary>
		/// The cookie is looked up for the first row's URL and replaces the box's text.
		/// </summary>
		private void buttonFindCookie_Click(object sender, System.EventArgs e)
		{
			if(listViewUrls.Items.Count == 0) return;
			string url = listViewUrls.Items[0].SubItems[3].Text;
			textBoxCookie.Text = AddUrlForm.findCookie(url, DownloadAcceleratorManager.cookieContainer, true, this);
			
		}

        /// <summary>
        /// The form stays on top only until it first loses focus, so windows opened later can cover
        /// it.
        /// </summary>
        private void AddAllUrlsForm_Deactivate(object sender, EventArgs e)
        {
            this.TopMost = false;
        }
	}
}
