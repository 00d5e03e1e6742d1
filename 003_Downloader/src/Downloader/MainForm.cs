using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Downloader
{
	/// <summary>
	/// The media grabber's main window: the list of caught media links with the type filters, the
	/// opacity choice and the two download buttons, and the tray icon with its menu. Links come in
	/// over a local socket (one captured HTTP message per connection, parsed by MediaLink), are
	/// probed by DownloadQueue and handed to the main program by MainFormCommands.
	/// </summary>
	public partial class MainForm : Form
	{
		/// <summary>
		/// The grabber's own settings key (window layout, filters, options).
		/// </summary>
		public static RegistryKey SettingsKey = Registry.CurrentUser.CreateSubKey(@"Software\Downloader");

		/// <summary>
		/// Loopback port on which captured HTTP messages are taken in: the setting "capturePort" in
		/// SettingsKey, 17831 when it is not set.
		/// </summary>
		public static int CapturePort = (int)SettingsKey.GetValue("capturePort", 17831);

		// Tray menu
		public MenuItem helpMenuItem;
		public MenuItem settingsMenuItem;
		public MenuItem copyMenuItem;
		public MenuItem resumeMenuItem;
		public MenuItem showMenuItem;
		public MenuItem exitMenuItem;
		// Window
		public Button cancelButton;
		public Button addButton;
		// Filter bits 0, 1, 2 (FormLayout): video, music and flash, whatever the field names say.
		public CheckBox audioCheck;
		public CheckBox videoCheck;
		public CheckBox imageCheck;
		public ComboBox opacityCombo;
		public ListView ItemsView;
		private Panel topPanel;
		private Panel bottomPanel;
		private NotifyIcon trayIcon;
		private ContextMenu trayMenu;

		public AppHost Options;
		public SyncList Store;
		public DownloadQueue downloadQueue;
		private MainFormCommands commands;
		private Hashtable rows = new Hashtable();
		private Socket listener;

		[STAThread]
		public static void Main()
		{
			Application.ThreadException += new ThreadExceptionEventHandler(ErrorDialog.HandleThreadException);
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ErrorDialog.HandleUnhandledException);
			Startup.RunForm(new MainForm());
		}

		public MainForm()
		{
			Options = AppHost.Create();
			Store = new SyncList();
			downloadQueue = new DownloadQueue(this);
			commands = new MainFormCommands(this);
			InitializeComponent();
			FormLayout.LoadLayout(this);
		}

		private void InitializeComponent()
		{
			helpMenuItem = new MenuItem("Download last ticked");
			settingsMenuItem = new MenuItem("Download all ticked");
			copyMenuItem = new MenuItem("Show window");
			resumeMenuItem = new MenuItem("Clear list");
			showMenuItem = new MenuItem("Options...");
			exitMenuItem = new MenuItem("Exit");
			trayMenu = new ContextMenu(new MenuItem[] {
				helpMenuItem, settingsMenuItem, new MenuItem("-"),
				copyMenuItem, resumeMenuItem, showMenuItem, new MenuItem("-"),
				exitMenuItem });
			foreach(MenuItem item in new MenuItem[] { helpMenuItem, settingsMenuItem, copyMenuItem, resumeMenuItem, showMenuItem, exitMenuItem })
				item.Click += new EventHandler(commands.HandleCommand);

			trayIcon = new NotifyIcon();
			trayIcon.Icon = SystemIcons.Application;
			trayIcon.Text = "Media Grabber";
			trayIcon.ContextMenu = trayMenu;
			trayIcon.DoubleClick += new EventHandler(OnTrayDoubleClick);

			audioCheck = new CheckBox();
			audioCheck.Text = "Video";
			audioCheck.Location = new Point(8, 6);
			audioCheck.Size = new Size(70, 22);
			videoCheck = new CheckBox();
			videoCheck.Text = "Music";
			videoCheck.Location = new Point(80, 6);
			videoCheck.Size = new Size(70, 22);
			imageCheck = new CheckBox();
			imageCheck.Text = "Flash";
			imageCheck.Location = new Point(152, 6);
			imageCheck.Size = new Size(70, 22);
			foreach(CheckBox check in new CheckBox[] { audioCheck, videoCheck, imageCheck })
				check.CheckedChanged += new EventHandler(OnFilterChanged);

			opacityCombo = new ComboBox();
			opacityCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			opacityCombo.Items.AddRange(new object[] { "100%", "90%", "80%", "70%", "60%", "50%" });
			opacityCombo.Location = new Point(230, 5);
			opacityCombo.Size = new Size(70, 21);
			opacityCombo.SelectedIndexChanged += new EventHandler(OnOpacityChanged);

			topPanel = new Panel();
			topPanel.Dock = DockStyle.Top;
			topPanel.Height = 32;
			topPanel.Controls.AddRange(new Control[] { audioCheck, videoCheck, imageCheck, opacityCombo });

			cancelButton = new Button();
			cancelButton.Text = "Download";
			cancelButton.Location = new Point(8, 6);
			cancelButton.Size = new Size(110, 24);
			cancelButton.Click += new EventHandler(commands.HandleCommand);
			addButton = new Button();
			addButton.Text = "Download all";
			addButton.Location = new Point(124, 6);
			addButton.Size = new Size(110, 24);
			addButton.Click += new EventHandler(commands.HandleCommand);

			bottomPanel = new Panel();
			bottomPanel.Dock = DockStyle.Bottom;
			bottomPanel.Height = 36;
			bottomPanel.Controls.AddRange(new Control[] { cancelButton, addButton });

			ItemsView = new ListView();
			ItemsView.Dock = DockStyle.Fill;
			ItemsView.View = View.Details;
			ItemsView.CheckBoxes = true;
			ItemsView.FullRowSelect = true;
			ItemsView.Columns.Add("File", 150, HorizontalAlignment.Left);
			ItemsView.Columns.Add("Size", 60, HorizontalAlignment.Right);
			ItemsView.Columns.Add("Type", 80, HorizontalAlignment.Left);
			ItemsView.Columns.Add("Site", 100, HorizontalAlignment.Left);
			ItemsView.Columns.Add("Time", 60, HorizontalAlignment.Left);

			Text = "Media Grabber";
			ClientSize = new Size(462, 216);
			StartPosition = FormStartPosition.Manual;
			Icon = SystemIcons.Application;
			Controls.AddRange(new Control[] { ItemsView, topPanel, bottomPanel });
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			trayIcon.Visible = true;
			StartCapture();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			if(e.Cancel)
				return;
			FormLayout.SaveLayout(this);
			Options.Shutdown();
			downloadQueue.StopAll();
			if(listener != null)
				listener.Close();
			trayIcon.Visible = false;
		}

		void OnTrayDoubleClick(object sender, EventArgs e)
		{
			RestoreWindow();
		}

		void OnOpacityChanged(object sender, EventArgs e)
		{
			Opacity = 1.0 - 0.1 * opacityCombo.SelectedIndex;
		}

		void OnFilterChanged(object sender, EventArgs e)
		{
			RefillList();
		}

		public void RestoreWindow()
		{
			Show();
			if(WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
			Activate();
		}

		/// <summary>
		/// Whether the filter shows links of this kind; web pages are never listed.
		/// </summary>
		bool IsShown(LoadState kind)
		{
			switch(kind)
			{
				case LoadState.Loading:
					return audioCheck.Checked;
				case LoadState.Ready:
					return videoCheck.Checked;
				case LoadState.Waiting:
					return imageCheck.Checked;
			}
			return false;
		}

		/// <summary>
		/// Lists again the stored links that the filter shows, keeping each row (and its tick).
		/// </summary>
		void RefillList()
		{
			lock(ItemsView)
			{
				ItemsView.BeginUpdate();
				ItemsView.Items.Clear();
				lock(Store.Items.SyncRoot)
				{
					foreach(MediaLink link in Store.Items)
					{
						ListViewItem row = (ListViewItem)rows[link];
						if(row != null && IsShown(link.Item.Kind))
							ItemsView.Items.Add(row);
					}
				}
				ItemsView.EndUpdate();
			}
		}

		ListViewItem CreateRow(MediaLink link)
		{
			ListViewItem row = new ListViewItem(new string[] { link.Item.Source, link.Item.Suffix, link.Details.Path, link.Item.Prefix, link.Item.Tag });
			row.Tag = link;
			return row;
		}

		void RefreshRow(MediaLink link)
		{
			ListViewItem row = (ListViewItem)rows[link];
			if(row == null)
				return;
			row.SubItems[0].Text = link.Item.Source;
			row.SubItems[1].Text = link.Item.Suffix;
			row.SubItems[2].Text = link.Details.Path;
		}

		/// <summary>
		/// Stores a caught link; media links are listed (when the filter shows their kind) and then
		/// probed over HTTP, or, with their size already known, only given a page title. Web pages
		/// are only stored, for the title lookup of the media played on them.
		/// </summary>
		public void AddLink(MediaLink link)
		{
			Store.Add(link);
			if(link.Item.Kind == LoadState.Failed)
				return;
			ListViewItem row = CreateRow(link);
			lock(ItemsView)
			{
				rows[link] = row;
				if(IsShown(link.Item.Kind))
					ItemsView.Items.Add(row);
			}
			if(link.Details.Label == null)
				downloadQueue.QueueRetryDownload(link);
			else
				downloadQueue.QueueDownload(link);
		}

		/// <summary>
		/// Takes a link off the store and the list. Called from probing threads that hold the
		/// store's lock, so the list is changed later on the window's thread.
		/// </summary>
		public void DropItem(MediaLink link)
		{
			Store.Remove(link);
			BeginInvoke(new MethodInvoker(delegate {
				lock(ItemsView)
				{
					ListViewItem row = (ListViewItem)rows[link];
					rows.Remove(link);
					if(row != null && row.ListView != null)
						ItemsView.Items.Remove(row);
				}
			}));
		}

		/// <summary>
		/// Takes in what the probe learnt: size for the list, length in bytes for the main program,
		/// content type (which also settles the extension the file name needs).
		/// </summary>
		public void UpdateItemState(MediaLink link, string size, string length, string contentType, LoadState kind)
		{
			link.Item.Suffix = size;
			link.Details.Label = length;
			link.Details.Path = contentType;
			link.Details.setFileExtensionInfo(link.Details.Root, contentType);
			BeginInvoke(new MethodInvoker(delegate { RefreshRow(link); }));
		}

		/// <summary>
		/// Media kinds (not web pages) are given the title of the page they were played on.
		/// </summary>
		public bool IsFinalState(LoadState kind)
		{
			return kind != LoadState.Failed;
		}

		/// <summary>
		/// A link whose size is not known yet.
		/// </summary>
		public static bool IsUnresolved(MediaLink link)
		{
			return link.Details.Label == null;
		}

		/// <summary>
		/// Renames a media entry after a page title, keeping its extension; the main program gets
		/// the full file name.
		/// </summary>
		public void SanitizeFileName(MediaLink link, string title)
		{
			string extension = UrlPaths.GetFileExtension(link.Item.Source);
			string name = UrlPaths.SanitizeFileName(title.Trim(), '-') + (extension == null ? "" : "." + extension);
			link.Details.setFileExtensionInfo(name);
			link.Item.Source = name;
			BeginInvoke(new MethodInvoker(delegate { RefreshRow(link); }));
		}

		void StartCapture()
		{
			try
			{
				listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				MainFormCommands.BindSocket(listener, new IPEndPoint(IPAddress.Loopback, CapturePort), 0, 0);
				listener.Listen(16);
			}
			catch(SocketException)
			{
				listener = null;
				return;
			}
			Thread thread = new Thread(new ThreadStart(AcceptLinks));
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// Each connection brings one captured HTTP message and ends; a request that MediaLink
		/// parses into a link is added on the window's thread.
		/// </summary>
		void AcceptLinks()
		{
			while(true)
			{
				Socket client;
				try
				{
					client = DownloadQueue.AcceptSocket(listener, 0, 0);
				}
				catch(Exception)
				{
					return;
				}
				ArrayList data = new ArrayList();
				byte[] buffer = new byte[4096];
				try
				{
					int count;
					while((count = client.Receive(buffer)) > 0)
						for(int i = 0; i < count; i++)
							data.Add(buffer[i]);
				}
				catch(SocketException)
				{
				}
				client.Close();
				MediaLink link = new MediaLink(data);
				if(link.State == MediaLink.LinkState.Found)
					BeginInvoke(new MethodInvoker(delegate { AddLink(link); }));
			}
		}
	}
}
