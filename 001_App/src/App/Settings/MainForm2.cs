/*
 * Runs the main window of a download manager and the process entry point. Main reads command-line
 * switches, and each setup switch does its work and returns without a window. Otherwise, when an
 * earlier instance is running, a link is passed to it through WM_COPYDATA or its window is shown.
 * When no earlier instance is found, Main builds this form: the constructor loads window settings,
 * the options model, categories and saved tasks from the registry, wires one controller to each
 * menu branch, and starts a five-second timer. Each tick saves segment progress, checks the
 * registration token kept in Tag and refreshes the tray tooltip. The static SessionCookies and the
 * two static registry keys are shared by all of this.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
	public sealed partial class MainForm2 : Form
	{
		#region const
		public const string ProductName = "Download Accelerator Manager";
		public const string ProductShortName = "DAM";
		public const string WindowTitle = "Download Accelerator Manager - DAM";
		public const string AppFolderName = "daman";
		public const string VersionCode = "003";

		/// <summary>
		/// Windows sends this message when the session is ending. WndProc sets SessionEnding on it,
		/// so that OnClosing lets the form close instead of hiding it to the tray.
		/// </summary>
		const int WM_QUERYENDSESSION=0x11;
		#endregion

		#region derivated components
		MainMenu mainMenu;
		MenuItem fileMenuItem2;
		MenuItem fileMenuItem5;
		MenuItem viewMenuItem2;
		MenuItem viewMenuItem10;
		MenuItem filterMenuItem2;
		MenuItem filterMenuItem4;
		MenuItem optionsMenuItem4;
		MenuItem windowMenuItemB;
		MenuItem windowMenuItemE;
		Panel mainPanel;
		Panel sidePanel;
		Splitter splitter;
		Panel contentPanel;
		MenuItem viewMenuItem5;
		public MenuItem FileRootMenuItem;
		public MenuItem NewDownloadMenuItem;
		public MenuItem ImportListMenuItem;
		public MenuItem PauseAllMenuItem;
		public MenuItem ResumeAllMenuItem;
		public MenuItem RemoveCompletedMenuItem;
		public MenuItem ViewRootMenuItem;
		public MenuItem ToolbarMenuItem;
		public MenuItem StatusBarMenuItem;
		public MenuItem SidebarMenuItem;
		public MenuItem ViewCategoriesMenuItem;
		public MenuItem ViewDetailsMenuItem;
		public MenuItem ViewGridMenuItem;
		public MenuItem ViewIconsMenuItem;
		public MenuItem ViewSortMenuItem;
		public MenuItem ViewRefreshMenuItem;
		public MenuItem ViewFilterMenuItem;
		public MenuItem FilterAllMenuItem;
		public MenuItem FilterActiveMenuItem;
		public MenuItem FilterDoneMenuItem;
		public MenuItem ToolsRootMenuItem;
		public MenuItem ToolsSpeedMenuItem;
		public MenuItem OptionsRootMenuItem;
		public MenuItem FirstCheckedMenuItem;
		public MenuItem SecondCheckedMenuItem;
		public MenuItem DownloadsListMenuItem;
		public MenuItem DownloadsOpenMenuItem;
		public MenuItem ScheduleAddMenuItem;
		public MenuItem ScheduleEditMenuItem;
		public MenuItem DownloadsPauseMenuItem;
		public MenuItem ScheduleRemoveMenuItem;
		public MenuItem ScheduleRunMenuItem;
		public MenuItem ScheduleStopMenuItem;
		public MenuItem ScheduleEnableMenuItem;
		public MenuItem WindowRootMenuItem;
		public MenuItem WindowMenuItemA;
		public MenuItem WindowMenuItemC;
		public MenuItem WindowMenuItemD;
		public MenuItem WindowCascadeMenuItem;
		public MenuItem WindowMenuItemG;
		public MenuItem ListOptionsMenuItem;
		internal MenuItem ListColumnsMenuItem;
		public System.Windows.Forms.Timer RefreshTimer;
		public ContextMenu TrayContextMenu;
		public MenuItem TrayOptionMenuItem;
		public MenuItem TrayStartMenuItem;
		MenuItem trayMenuItem2;
		internal MenuItem TrayMenuSeparatorB;
		public MenuItem TrayMenuItemC;
		MenuItem trayMenuItem9;
		public MenuItem TrayMenuItemE;
		public MenuItem TrayMenuItemF;
		MenuItem trayMenuItem13;
		public MenuItem TrayExitMenuItem;
		#endregion
		IContainer components;

		#region fields
		/// <summary>
		/// Set once in the constructor: (EditionKind)188 when VerifyRegistration returns 2,
		/// otherwise 18. The timer tick treats any other value as invalid, and DescribeState throws
		/// for any other value.
		/// </summary>
		internal volatile EditionKind CurrentState;

		public MainToolBar ToolBarControl;
		NavigatorPanel navigatorPanel;
		GroupStyler groupStyler;

		public DragDropOverlayForm SearchPanelControl;
		public MainForm ItemPresenter;
		public MessageBoxHelper ProgressPresenter;
		public DownloadListController ScheduleController;
		public MenuController ToolbarController;
		public PreviewLauncher StatusController;
		public ActionHandler QueueController;
		WindowSettings windowSettings;
		FormBuilder formBuilder;
		EntryList entryList;
		ItemTracker itemTracker;
		/// <summary>
		/// Shared by every instance and created by EnsureCookieContainer before ClearCookies fills
		/// it from the options model.
		/// </summary>
		public static CookieContainer SessionCookies;
		/// <summary>
		/// Set by WndProc on WM_QUERYENDSESSION. Once it is true, OnClosing stops cancelling the
		/// close.
		/// </summary>
		public bool SessionEnding;

		UiCoordinator uiCoordinator;

		public ImageList IconImageList;
		MenuItem viewMenuItem15;
		MenuItem trayMenuItem5;

		ThreadHelper threadHelper;

		public IntervalScheduler ItemListController;
		public NotifyIcon TrayIcon;

		/// <summary>
		/// Its X and Y are used as an inclusive range. SetRegistrationToken draws Tag from [X, Y],
		/// and the timer tick checks that the un-negated Tag still falls in that range.
		/// </summary>
		internal Point LastMousePosition;
		public MenuItem HelpRootMenuItem;
		public MenuItem AboutMenuItem;
		MenuItem viewMenuItem8;
		internal MenuItem ExitMenuItem;
		public MenuItem LanguageEnglishMenuItem;
		MenuItem optionsMenuItem1;
		MenuItem toolsMenuItem;
		public MenuItem ToolsOneMenuItem;
		MenuItem toolsMenuItem1;
		public MenuItem ToolsFourMenuItem;
		public MenuItem ToolsFiveMenuItem;
		MenuItem toolsMenuItem3;
		MenuItem trayMenuItem7;
		public MenuItem ToolsEightMenuItem;
		public MenuItem ToolsNineMenuItem;
		public MenuItem DownloadsRootMenuItem;
		internal MenuItem TrayCloseMenuItem;
		/// <summary>
		/// LParam of the last WM_COPYDATA, held only long enough for HandleCopyData to read it on
		/// the UI thread.
		/// </summary>
		IntPtr copyDataPointer;
		#endregion

		/// <summary>
		/// Builds the window in the order the helpers' data needs: settings and the options store
		/// before the lists, the toolbar before the controllers that wire it, the controllers before
		/// the timers. The licence steps run last, as they are.
		/// </summary>
		public MainForm2(bool startHidden)
		{
			InitializeComponent();
			EnsureCookieContainer();
			LoadWindowSettings();
			BuildAppModel();
			LoadEntryList();
			LoadPendingItems();
			// The toolbar must exist before InitializeControllers attaches its ButtonClick
			// handler.
			ToolBarControl=new MainToolBar(this);
			this.Controls.Add(ToolBarControl);
			// Controllers come before InitializeTimers, which passes ScheduleController handlers
			// to IntervalScheduler, and before ApplyWindowSettings, which calls ToolbarController.
			InitializeControllers();
			InitializePanels();
			InitializeTimers();
			ApplyWindowSettings();
			// Needs ScheduleController and TrayIcon, so it runs after the controllers and panels
			// are in place.
			ApplyStartupState(startHidden);
			RegisterWebRequestPrefix();
			ServicePointManager.CertificatePolicy=new TrustAllCertificatePolicy();
			// Only an accepted key (VerifyRegistration returns 2) makes the registered edition.
			CurrentState=VerifyRegistration()==2 ? (EditionKind)188 : (EditionKind)18;
			// Must follow the CurrentState assignment, because the reminder returns at once unless
			// the registered edition was set.
			ScheduleRegistrationReminder();
			EntryDialog.ShowOnNewThread(this);
			// uiCoordinator is created in InitializeTimers, so this call must come after it.
			UpdateDownloadState();
		}

		static string GetStatusFilePath()
		{
			// The decoded suffix is appended directly to the LocalApplicationData folder, with no
			// separator inserted between them.
			return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)+IconHelper.DecodeStringB(604083344,2);
		}

		/// <summary>
		/// Creates the file empty when it is missing, and leaves it untouched when it exists. Any
		/// IO error is ignored. The timer tick calls this when the token check fails and tests for
		/// the file on every tick. SwitchEngine deletes it.
		/// </summary>
		void CreateStatusFile()
		{
			try
			{
				string path=GetStatusFilePath();
				if(!File.Exists(path))
				{
					StreamWriter writer=File.CreateText(path);
					writer.Close();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Callback from the status dialog. It deletes the stored name and key values, asks the
		/// application to exit, and starts a fresh process of the same executable.
		/// </summary>
		void OnRegistrationRejected(ItemInfo info)
		{
			ClearRegistryValues();
			Application.Exit();
			Process.Start(Application.ExecutablePath);
		}

		/// <summary>
		/// Runs on the background thread that ScheduleRegistrationReminder starts. It reads the
		/// stored name and key bytes, builds an ItemInfo from them, and adds the edition text, the
		/// product version and the system id, each trimmed. OnRegistrationRejected is passed as the
		/// callback. Any exception, such as missing registry bytes, ends it without showing
		/// anything.
		/// </summary>
		void ShowRegistrationStatus()
		{
			try
			{
				byte[] name=null;
				byte[] key=null;
				ReadRegistryBinaries(ref name,ref key);
				StatusPresenter presenter=new StatusPresenter(JobState.Skipped,
					new ItemInfo(SettingsPanel.DecodeString(459485117,6),
						DescribeState((EditionKind)188),
						this.ProductVersion,
						null,
						PatternRule.TrimText(TextCodec.FromBytes(name),684,693),
						PatternRule.TrimText(TextCodec.FromBytes(key),784,777),
						PatternRule.TrimText(FontHelper.GetSystemId(),94,71)),
					null,new ItemCallback(this.OnRegistrationRejected),null);
				presenter.ShowStatus(true);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs only for the registered edition. Random.Next(1,9) returns 1 through 8, so the
		/// dialog appears on about one start in eight. The thread is marked as background, so it
		/// does not keep the process alive after exit.
		/// </summary>
		void ScheduleRegistrationReminder()
		{
			if(CurrentState!=(EditionKind)188)
				return;
			Random random=new Random();
			if(random.Next(1,9)!=8)
				return;
			Thread thread=new Thread(new ThreadStart(this.ShowRegistrationStatus));
			thread.IsBackground=true;
			thread.Start();
		}

		/// <summary>
		/// Returns 0 when either value is missing or an exception occurs, 1 after a key that fails
		/// IsValidKey, and 2 after a key that passes. A key with fewer than eight characters after
		/// its dashes are removed throws in IsValidKey. The count stays 0, and the stored values
		/// are not cleared in that case.
		/// </summary>
		int VerifyRegistration()
		{
			int result=0;
			try
			{
				byte[] name=null;
				byte[] key=null;
				ReadRegistryBinaries(ref name,ref key);
				if(name==null || key==null)
					return result;
				if(!IsValidKey(TextCodec.FromBytes(name),TextCodec.FromBytes(key)))
				{
					result++;
					ClearRegistryValues();
					this.Tag=null;
					return result;
				}
				// Built in InitializeComponent, the main menu ends with ListOptionsMenuItem at
				// this point, so this removes that branch. The three tray items are then removed
				// by reference.
				mainMenu.MenuItems.RemoveAt(mainMenu.MenuItems.Count-1);
				TrayContextMenu.MenuItems.Remove(this.TrayMenuSeparatorB);
				TrayContextMenu.MenuItems.Remove(TrayCloseMenuItem);
				TrayContextMenu.MenuItems.Remove(trayMenuItem5);
				// IsValidKey has just stored a positive random int in Tag. Negating it gives the
				// stored form that the timer tick negates back, for example 5 is kept as -5 and
				// read back as 5.
				if(this.Tag!=null)
					this.Tag=(int)this.Tag*-1;
				result+=2;
			}
			catch(Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// DeleteValue with false does not throw when a value is already absent, so calling this
		/// twice is harmless.
		/// </summary>
		internal static void ClearRegistryValues()
		{
			try
			{
				AppRegistryKey.DeleteValue(MessageDialog.DecryptString(299651619,3),false);
				AppRegistryKey.DeleteValue(IconHelper.DecodeStringB(604083334,1),false);
			}
			catch
			{
			}
		}

		/// <summary>
		/// A missing value comes back as null, which VerifyRegistration checks for. A value of
		/// another type throws on the cast and is ignored, which can leave name set while key is
		/// still null.
		/// </summary>
		internal static void ReadRegistryBinaries(ref byte[] name,ref byte[] key)
		{
			try
			{
				name=(byte[])AppRegistryKey.GetValue(MessageDialog.DecryptString(299651622,6));
				key=(byte[])AppRegistryKey.GetValue(IconHelper.DecodeStringB(604083334,1));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Stores info.Title and info.Author, each turned to bytes by TextCodec.ToBytes, as two
		/// values under AppRegistryKey.
		/// </summary>
		internal static void WriteRegistryEntry(ItemInfo info)
		{
			try
			{
				AppRegistryKey.SetValue(MessageDialog.DecryptString(299651622,6),TextCodec.ToBytes(info.Title));
				AppRegistryKey.SetValue(IconHelper.DecodeStringB(604083335,0),TextCodec.ToBytes(info.Author));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Dashes are dropped from the key. Its first eight characters are hashed with the owner
		/// name using MD5, and the hash is Base32-encoded. Characters 8 through 19 of that encoding
		/// are taken and reversed. The key is valid when everything after its first eight
		/// characters equals that text, compared ordinally and case-sensitively. For example, a key
		/// with 20 characters other than dashes has a prefix of 8 and a remainder of 12, matching
		/// the 12-character expected text. offset goes from 3 to 8, and SetRegistrationToken(8)
		/// fills Tag before the comparison even when the comparison then fails.
		/// </summary>
		bool IsValidKey(string name,string key)
		{
			string owner=name;
			string code=key;
			byte offset=0;
			StringBuilder builder=new StringBuilder();
			foreach(char c in code)
			{
				if(c=='-')
				{
					continue;
				}
				builder.Append(c);
			}
			code=builder.ToString();
			offset+=3;

			string prefix=code.Substring(0,8);
			string expected=TextCodec.Reverse(Base32Encoder.Encode(
				new MD5CryptoServiceProvider().ComputeHash(
				TextCodec.ToBytes(owner+prefix))).Substring(8,12));
			offset+=5;
			if(!this.SetRegistrationToken(offset))
				return false;
			return code.Substring(offset).Equals(expected);
		}

		/// <summary>
		/// IsValidKey calls this only with 8, which goes straight to the random branch. Other
		/// values recurse with a changed value. The method returns true whenever it returns.
		/// </summary>
		bool SetRegistrationToken(byte value)
		{
			if(value==3)
			{
				byte current=value;
				value=(byte)(current-1);
				this.SetRegistrationToken(current);
			}
			else if(value==8)
			{
				Random random=new Random();
				// The upper bound of Random.Next is exclusive, so Y+1 makes Y itself a possible
				// result. When X is greater than Y+1 the call throws, and VerifyRegistration then
				// returns 0.
				this.Tag=random.Next(LastMousePosition.X,LastMousePosition.Y+1);
			}
			else
			{
				value--;
				byte next=value;
				value=(byte)(next+1);
				this.SetRegistrationToken(next);
			}
			return true;
		}

		public MainMenu GetMainMenu()
		{
			return mainMenu;
		}

		public Panel GetLeftPanel()
		{
			return sidePanel;
		}

		public FormBuilder GetAppModel()
		{
			return formBuilder;
		}

		public WindowSettings GetSettingsModel()
		{
			return windowSettings;
		}

		public EntryList GetScheduler()
		{
			return entryList;
		}

		public ItemTracker GetCatalog()
		{
			return itemTracker;
		}

		/// <summary>
		/// Returns the NavigatorPanel placed in sidePanel by InitializePanels.
		/// </summary>
		public NavigatorPanel GetDownloadList()
		{
			return navigatorPanel;
		}

		/// <summary>
		/// Returns the GroupStyler placed in contentPanel, which holds the task items.
		/// </summary>
		public GroupStyler GetNavigator()
		{
			return groupStyler;
		}

		public UiCoordinator GetTimerService()
		{
			return uiCoordinator;
		}

		/// <summary>
		/// The custom WebRequest creator is registered only when the runtime version part read by
		/// the helper equals 1.
		/// </summary>
		void RegisterWebRequestPrefix()
		{
			if(FeedbackForm.GetVersionPart(ExportDialog.GetRuntimeVersion(795,790),367,340)==1)
			{
				WebRequest.RegisterPrefix(IconHelper.DecodeStringA(523395891,0),new WebRequestCreator());
			}
		}

		/// <summary>
		/// Closes the static keys. Registry helpers called afterwards fail, and those that catch
		/// exceptions then do nothing.
		/// </summary>
		public static void CloseRegistryKeys()
		{
			AppSettingsKey.Close();
			AppRegistryKey.Close();
		}

		/// <summary>
		/// Returns 3 (1+1+2+1, minus 2), which the constructor ignores. Docking is used as an index
		/// into the eight items of DownloadsListMenuItem, so a saved value outside 0 to 7 throws
		/// here.
		/// </summary>
		int InitializePanels()
		{
			int result=0;
			result++;
			LanguageEnglishMenuItem.Checked=windowSettings.ShowInTaskbar;
			FirstCheckedMenuItem.Checked=windowSettings.IsToolbarVisible;
			SecondCheckedMenuItem.Checked=windowSettings.IsStatusBarVisible;
			DownloadsListMenuItem.MenuItems[(int)windowSettings.Docking].Checked=true;

			result++;
			groupStyler=new GroupStyler(this);
			contentPanel.Controls.Add(groupStyler);

			navigatorPanel=new NavigatorPanel(this);
			sidePanel.Controls.Add(navigatorPanel);

			result+=2;
			TrayIcon.Icon=this.Icon;
			TrayIcon.Text=this.Text;
			TrayIcon.MouseDown+=new MouseEventHandler(this.OnTrayMouseDown);
			// A single MenuCommandHandler instance serves every top-level tray item. Items whose
			// Text equals the decoded string tested in AttachMenuHandlers get no handler.
			EventHandler handler=new EventHandler(new MenuCommandHandler(this).OnChanged);
			result++;
			AttachMenuHandlers(TrayIcon.ContextMenu.MenuItems,handler);

			return result-2;
		}

		/// <summary>
		/// Returns 1 (-2, then 2, then 1, then negated), which is ignored. It needs
		/// formBuilder.ButtonRow and ScheduleController, so it runs after BuildAppModel and
		/// InitializeControllers.
		/// </summary>
		int InitializeTimers()
		{
			int result=-2;
			uiCoordinator=new UiCoordinator(this);
			result*=-1;

			// Status bar timer
			RefreshTimer=new System.Windows.Forms.Timer();
			// Every five seconds the tick saves segment progress, re-checks the registration token
			// and rewrites the tray tooltip.
			RefreshTimer.Interval=5000;
			RefreshTimer.Tick+=new EventHandler(this.OnRefreshTimerTick);
			RefreshTimer.Start();

			result--;
			threadHelper=new ThreadHelper(this);
			ItemListController=new IntervalScheduler(formBuilder.ButtonRow,this,
				new EventHandler(ScheduleController.OnRemoveSelectedClick),
				new EventHandler(ScheduleController.OnRemoveAllClick));
			return -1*result;
		}

		/// <summary>
		/// Returns 1 (6 minus 5), which is ignored. Each controller handles the clicks of one
		/// top-level menu branch, and QueueController handles two. VerifyRegistration may later
		/// remove ListOptionsMenuItem from the menu, but the handlers stay attached to its items.
		/// </summary>
		int InitializeControllers()
		{
			int result=0;
			ItemPresenter=new MainForm(this);
			EventHandler handler=new EventHandler(ItemPresenter.OnChanged);
			AttachClickHandler(FileRootMenuItem,handler);
			result+=2;

			ProgressPresenter=new MessageBoxHelper(this);
			handler=new EventHandler(ProgressPresenter.OnChanged);
			AttachClickHandler(ViewRootMenuItem,handler);
			result+=2;

			ScheduleController=new DownloadListController(this);
			handler=new EventHandler(ScheduleController.OnChanged);
			AttachClickHandler(this.ViewFilterMenuItem,handler);

			ToolbarController=new MenuController(this);
			handler=new EventHandler(ToolbarController.OnChanged);
			AttachClickHandler(OptionsRootMenuItem,handler);

			StatusController=new PreviewLauncher(this);
			handler=new EventHandler(StatusController.HandleItemClick);
			AttachClickHandler(toolsMenuItem,handler);
			result+=2;

			QueueController=new ActionHandler(this);
			handler=new EventHandler(QueueController.OnChanged);
			AttachClickHandler(WindowRootMenuItem,handler);
			AttachClickHandler(this.ListOptionsMenuItem,handler);

			ToolBarControl.ButtonClick+=new ToolBarButtonClickEventHandler(
				new ToolbarClickHandler(this).OnToolbarButtonClick);
			return result-5;
		}

		/// <summary>
		/// Recursive: the handler goes on every descendant at any depth, but not on the root item
		/// passed in. An item whose Text equals the decoded string gets no handler, and neither
		/// does anything beneath it.
		/// </summary>
		public static void AttachClickHandler(MenuItem menuItem,EventHandler handler)
		{
			if(menuItem.MenuItems==null)
				return;

			foreach(MenuItem item in menuItem.MenuItems)
			{
				if(item.Text==SettingsPanel.DecodeString(459484668,8))
					continue;
				item.Click+=handler;
				AttachClickHandler(item,handler);
			}
		}

		/// <summary>
		/// One level only: unlike AttachClickHandler, it does not descend into submenus.
		/// </summary>
		public static void AttachMenuHandlers(Menu.MenuItemCollection items,EventHandler handler)
		{
			if(items==null)
				return;

			foreach(MenuItem item in items)
			{
				if(item.Text==SettingsPanel.DecodeString(459484663,3))
					continue;
				item.Click+=handler;
			}
		}

		/// <summary>
		/// When AppRegistryKey is null, the settings keep the defaults of WindowSettings.
		/// </summary>
		void LoadWindowSettings()
		{
			if(windowSettings==null)
				windowSettings=new WindowSettings();
			if(AppRegistryKey!=null)
				windowSettings.LoadSettings();
		}

		/// <summary>
		/// The saved location is reset to (0,0) when it lies past the bounds returned for this
		/// form, or when the whole window sits left of or above the origin. For example, X=-900
		/// with Width=800 gives -100, which is below 0, so the location is reset. ClientSize is set
		/// last, after the toolbar and panels have been shown or hidden.
		/// </summary>
		void ApplyWindowSettings()
		{
			this.Location=windowSettings.Location;
			Rectangle bounds=UpdateChecker2.GetControlBounds(this,227,222);
			Point location=this.Location;
			if(location.X>ProxyOptionsPanel.GetRectangleWidth(ref bounds,441,459)
				|| this.Location.Y>WinInet.GetRectangleComponent(ref bounds,6,10)
				|| this.Location.X+this.Width<0
				|| this.Location.Y+this.Height<0)
			{
				this.Location=new Point(0,0);
			}
			ToolbarController.SyncPanelVisibility(false);
			ToolbarController.SyncSidePanelVisibility(false);
			ToolbarController.CheckExclusiveMenuItem(this.GetMenuItemBySlot(windowSettings.Docking));

			if(windowSettings.ShowInTaskbar)
			{
				ToolbarController.ToggleToolbar(false);
			}
			this.ClientSize=windowSettings.WindowSize;
		}

		void BuildAppModel()
		{
			formBuilder=FormBuilder.Build();
		}

		void ApplyStartupState(bool startHidden)
		{
			ClearCookies();

			// TrayIcon.Visible is set first because the final else-if below depends on it.
			TrayIcon.Visible=formBuilder.ListPanel.WordWrap;

			// The checks run in priority order: queue mode maximizes the window, then a hidden
			// start leaves it in the tray only, then the saved window state is used unless
			// RecentLimit is set. The last two cases minimize the window, keeping it on the
			// taskbar when no tray icon is showing.
			if(IsQueueEnabled())
			{
				this.WindowState=FormWindowState.Maximized;
				this.ShowInTaskbar=true;
			}
			else if(startHidden)
			{
				this.ShowInTaskbar=false;
				TrayIcon.Visible=true;
				this.WindowState=FormWindowState.Minimized;
			}
			else if(!formBuilder.ListPanel.RecentLimit)
			{
				this.WindowState=windowSettings.WindowState;
				this.ShowInTaskbar=true;
			}
			else if(!TrayIcon.Visible)
			{
				this.ShowInTaskbar=true;
				this.WindowState=FormWindowState.Minimized;
			}
			else
			{
				this.Visible=false;
				this.WindowState=FormWindowState.Minimized;
			}
			if(formBuilder.TitleLabel.ShowNotifications)
				ScheduleController.RemoveCompleted();
		}

		/// <summary>
		/// Adds to SessionCookies and never removes from it. Nothing happens unless AutoStart is
		/// set. Each stored entry becomes a cookie, with Name, Command, Arguments and Location
		/// passed as its name, value, path and domain. An entry that the Cookie constructor or Add
		/// rejects is skipped, and the rest are still added.
		/// </summary>
		public void ClearCookies()
		{
			RegistrySnapshot snapshot=formBuilder.Splitter;
			if(!snapshot.AutoStart)
				return;
			if(snapshot.ShowHidden)
				CookieImporter.LoadCookies(SessionCookies);
			if(!snapshot.RunOnce || snapshot.Entries==null || snapshot.Entries.Length<=0)
				return;
			RegistrySnapshot.Entry[] entries=snapshot.Entries;
			for(int i=0;i<entries.Length;i++)
			{
				RegistrySnapshot.Entry entry=entries[i];
				try
				{
					SessionCookies.Add(new Cookie(entry.Name,entry.Command,entry.Arguments,entry.Location));
				}
				catch(Exception)
				{
				}
			}
		}

		void LoadEntryList()
		{
			entryList=EntryList.LoadFromRegistry();
		}

		/// <summary>
		/// Tasks named in the first registry list are restored first, in that order. Then every
		/// subkey is restored. The shared loaded set stops a task in both from loading twice: with
		/// the list "a b" and subkeys a, b and c, the second pass restores only c. When
		/// AppSettingsKey is null the tracker stays empty.
		/// </summary>
		void LoadPendingItems()
		{
			if(itemTracker==null)
				itemTracker=new ItemTracker();

			if(AppSettingsKey==null)
				return;

			string value=(string)AppSettingsKey.GetValue(FontHelper.ColumnWidthSetter.DecodeString(703790065,6));
			Hashtable excluded=null;
			// A value equal to the decoded sentinel is treated the same as a missing one. Names
			// repeated in the list are added to excluded only once.
			if(value!=null && value!=MessageDialog.DecryptString(299653650,5))
			{
				string[] parts=value.Split(new char[]{' '});
				excluded=new Hashtable(parts.Length);
				foreach(string part in parts)
				{
					if(!excluded.Contains(part))
					{
						excluded.Add(part,null);
					}
				}
			}

			Hashtable loaded=new Hashtable();
			string[] names=null;
			value=(string)AppSettingsKey.GetValue(FontHelper.ColumnWidthSetter.DecodeString(703790023,4));
			if(value!=null && value!=MessageDialog.DecryptString(299653651,4))
			{
				names=value.Split(new char[]{' '});
				this.RestoreItems(ref names,excluded,loaded);
			}
			names=AppSettingsKey.GetSubKeyNames();
			this.RestoreItems(ref names,excluded,loaded);
		}

		/// <summary>
		/// A name whose DownloadTask.Load returns null is not added to loaded, so the subkey pass
		/// tries to load it again.
		/// </summary>
		void RestoreItems(ref string[] names,Hashtable excluded,Hashtable loaded)
		{
			if(names==null || names.Length<=0)
				return;

			foreach(string name in names)
			{
				if(loaded.Contains(name))
				{
					continue;
				}
				DownloadTask task=DownloadTask.Load(name);
				if(task==null)
					continue;
				// Names found in the excluded list are restored with IsScheduled set.
				if(excluded!=null && excluded.Contains(name))
					task.IsScheduled=true;
				// A task saved while queued, downloading, assembling or in the default state is
				// restored as Paused, not resumed.
				if(task.State==DownloadTask.TaskState.Queued
					|| task.State==DownloadTask.TaskState.Downloading
					|| task.State==DownloadTask.TaskState.Assembling
					|| task.State==default(DownloadTask.TaskState))
				{
					task.State=DownloadTask.TaskState.Paused;
				}
				// Files the task under its possibly adjusted state, so a task that was downloading
				// appears among the paused ones.
				itemTracker.MoveToState(task.State,task);
				if(loaded.Contains(name))
					continue;
				loaded.Add(name,null);
			}
		}

		/// <summary>
		/// Returns 1 in every case, and the result is ignored.
		/// </summary>
		byte EnsureCookieContainer()
		{
			if(SessionCookies==null)
			{
				SessionCookies=new CookieContainer();
			}
			return 1;
		}

		/// <summary>
		/// Only the two edition values map to text. Any other value throws, with the value appended
		/// to the message.
		/// </summary>
		internal static string DescribeState(EditionKind state)
		{
			if(state==(EditionKind)18)
				return MessageDialog.DecryptString(299651630,5);
			if(state==(EditionKind)188)
				return EditorForm.GetText(1575953305,6);
			throw new Exception(MessageDialog.DecryptString(299651668,8)+state.ToString());
		}

		/// <summary>
		/// Outside queue mode there is a one-in-eight chance, since Next(1,9) yields 1 through 8,
		/// of sending the report once at startup.
		/// </summary>
		public void RefreshDownloads()
		{
			Random random=new Random();
			if(!IsQueueEnabled() && random.Next(1,9)==8)
			{
				QueueController.SendReport(true);
			}
		}

		public static void OpenInShell(string path)
		{
			Category.ShowMessage(path,531,562);
		}

		/// <summary>
		/// UseShellExecute must be true for the Verb to take effect. The elevation verb is set only
		/// when asked for, on OS major version 5 or later, and when not already running as
		/// administrator. If the process still runs after 60 seconds, reading ExitCode throws, so
		/// the method returns false with -1 even though the process started. A declined elevation
		/// prompt also ends in false and -1.
		/// </summary>
		public static bool RunProcess(string workingDirectory,string fileName,string arguments,bool elevate
			,out int exitCode)
		{
			try
			{
				Process process=new Process();
				process.StartInfo.WorkingDirectory=workingDirectory;
				process.StartInfo.FileName=fileName;
				process.StartInfo.Arguments=arguments;
				process.StartInfo.CreateNoWindow=true;
				process.StartInfo.WindowStyle=ProcessWindowStyle.Hidden;
				process.StartInfo.UseShellExecute=true;
				if(elevate && Environment.OSVersion.Version.Major>=5 && !PlatformHelper.IsRunningAsAdministrator())
				{
					process.StartInfo.Verb=MessageDialog.DecryptString(299651696,6);
				}
				process.Start();
				process.WaitForExit(60000);
				exitCode=process.ExitCode;
				return true;
			}
			catch(Exception)
			{
				exitCode=-1;
				return false;
			}
		}

		/// <summary>
		/// Always requests elevation and discards the exit code. The result only tells whether the
		/// process ran and ended within the timeout.
		/// </summary>
		public static bool RunProcessWithDefaults(string fileName,string arguments)
		{
			string workingDirectory=WinInet.GetSystemDirectory(76,119);
			string file=fileName;
			string args=arguments;
			bool elevate=true;
			int exitCode=0;
			return RunProcess(workingDirectory,file,args,elevate,out exitCode);
		}

		/// <summary>
		/// Three commands run in turn, and each can wait up to 60 seconds, so this can block for up
		/// to three minutes. The third argument includes GetAppDataPath.
		/// </summary>
		public static void RegisterShellExtensions()
		{
			RunProcessWithDefaults(MessageDialog.DecryptString(299651706,4),SettingsPanel.DecodeString(459484649,1));
			RunProcessWithDefaults(MessageDialog.DecryptString(299651707,5),CategoryController.DecodeString(1952356234,0));
			RunProcessWithDefaults(MessageDialog.DecryptString(299651709,3),
				FlatStyler.DecodeString(1343916439,0)+GetAppDataPath()+FontHelper.ColumnWidthSetter.DecodeString(703790196,6));
		}

		/// <summary>
		/// The component is enabled unless the value equals the decoded string. Main ignores the
		/// result.
		/// </summary>
		static bool ChangeComponent(string componentText,string value)
		{
			ComponentSelector.ComponentId component=(ComponentSelector.ComponentId)MessageBoxHelper.ParseValue(componentText,134,182);
			bool enable=value!=FlatStyler.DecodeString(1343917140,5);
			return ComponentSelector.ApplyComponentChange(component,enable,false);
		}

		/// <summary>
		/// Runs one command on the path and registers the shell extensions. It then writes the path
		/// under a subkey of HKEY_LOCAL_MACHINE, which needs administrator rights, and applies
		/// browser options with both flags true.
		/// </summary>
		static void InstallLinkHandler(string path)
		{
			RunProcessWithDefaults(IconHelper.DecodeStringB(604083649,6),
				FlatStyler.DecodeString(1343916543,4)+path+MenuController.GetPooledString(1057609261,7));
			RegisterShellExtensions();

			RegistryKey key=Registry.LocalMachine.CreateSubKey(AboutForm.DecodeString(2059392524,1));
			if(key!=null)
			{
				key.SetValue(EditorForm.GetText(1575953298,0),path);
				key.Close();
			}

			BrowserDetector detector=new BrowserDetector();
			detector.SetDefaultBrowserFlags();
			ComponentSelector.ApplyOptions(detector,true,true);
		}

		static void Uninstall(string path)
		{
			ComponentSelector.RegisterComponents(true);
		}

		/// <summary>
		/// Like InstallLinkHandler, it runs one command on the path, then scans the installed
		/// browsers and applies options with the first flag false. It does not register shell
		/// extensions or write to HKEY_LOCAL_MACHINE.
		/// </summary>
		static void ElevateLinkHandler(string path)
		{
			RunProcessWithDefaults(IconHelper.DecodeStringB(604083663,8),
				AboutForm.DecodeString(2059392983,5)+path+MenuController.GetPooledString(1057609260,6));
			BrowserDetector detector=new BrowserDetector();
			detector.ScanInstalledBrowsers();
			ComponentSelector.ApplyOptions(detector,false,true);
		}

		/// <summary>
		/// Unregisters components and stores 0 (BoolToInt(false)) under AppRegistryKey. It then
		/// deletes the status file, so a later timer tick no longer finds it. Errors while deleting
		/// the file are ignored.
		/// </summary>
		static void SwitchEngine(string path)
		{
			ComponentSelector.RegisterComponents(false);
			AppRegistryKey.SetValue(IconHelper.DecodeStringB(604083288,1),Helpers.BoolToInt(false));
			try
			{
				string statusFile=GetStatusFilePath();
				if(File.Exists(statusFile))
					File.Delete(statusFile);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Each call with AutoStart set swaps the two icons again, so two calls leave them as they
		/// were.
		/// </summary>
		public void UpdateDownloadState()
		{
			uiCoordinator.Run();
			if(formBuilder.TitleLabel.AutoStart)
				this.SwapImageIcons();
		}

		/// <summary>
		/// Layout and toolbar are refreshed after each add so the counts and button states follow
		/// the list.
		/// </summary>
		public void AddDownloadItem(DownloadTask task)
		{
			groupStyler.AddItem(task);
			uiCoordinator.RefreshLayout();
			uiCoordinator.RefreshToolbar();
		}

		public void RemoveDownloadItem(DownloadTask task)
		{
			groupStyler.RemoveItem(task);
			uiCoordinator.RefreshLayout();
			uiCoordinator.RefreshToolbar();
		}

		/// <summary>
		/// Swaps image 11 with image 24 (11*2+2). The list must hold at least 25 images, or the
		/// indexer throws. Swapping twice restores the original order.
		/// </summary>
		public void SwapImageIcons()
		{
			int index=11;
			Image image=IconImageList.Images[index];
			IconImageList.Images[index]=IconImageList.Images[index*2+2];
			IconImageList.Images[index*2+2]=image;
		}

		public DownloadTask GetSelectedItem()
		{
			return groupStyler.GetSelectedItem();
		}

		public DownloadTask[] GetAllItems()
		{
			return groupStyler.GetAllItems();
		}

		/// <summary>
		/// Locks the list while scanning. A task's Referrer holds its file name, as
		/// ResolveItemNames shows. On a match the name becomes base plus separator plus counter
		/// plus extension, and i=-1 restarts the scan from 0. For example, with a.zip and
		/// a&lt;sep&gt;1.zip already tracked, a.zip becomes a&lt;sep&gt;1.zip, then
		/// a&lt;sep&gt;2.zip, which is kept. The counter always applies to the original base name.
		/// </summary>
		static void MakeUniqueName(ref string name,IList items)
		{
			lock(items)
			{
				int counter=1;
				string baseName=PathHelper.StripExtension(name);
				string extension=PathHelper.GetLowerExtension(name,'/');
				if(extension==MessageDialog.DecryptString(299653655,0))
					extension=MessageDialog.DecryptString(299653655,0);
				else
					extension=MenuController.GetPooledString(1057607964,5)+extension;
				for(int i=0;i<items.Count;i++)
				{
					string referrer=((DownloadTask)items[i]).Referrer;
					if(referrer!=null && referrer==name)
					{
						name=baseName+IconHelper.DecodeStringA(523395203,2)+(counter++)+extension;
						i=-1;
					}
				}
			}
		}

		/// <summary>
		/// The sanitized name is checked against Items, then Removed, then Pending, one pass per
		/// list.
		/// </summary>
		public string BuildItemPath(string url)
		{
			string name=PathHelper.SanitizeFileName(url,'/');
			MakeUniqueName(ref name,itemTracker.Items);
			MakeUniqueName(ref name,itemTracker.Removed);
			MakeUniqueName(ref name,itemTracker.Pending);
			return name;
		}

		/// <summary>
		/// A per-URL match with a target folder wins. Otherwise the matching category folder is
		/// used, and when no category matches, NavigationBar.FilePath.
		/// </summary>
		public string ResolvePath(string url,string fileName)
		{
			if(fileName==null || fileName==MessageDialog.DecryptString(299653652,3))
				fileName=PathHelper.SanitizeFileName(url,'/');

			Category category=EntryList.FindMatchingEntry(fileName,this.GetScheduler());
			CookieStore.CookieEntry match=this.GetAppModel().TextEntry.FindMatch(url);
			if(match!=null && match.TargetFolder!=null && match.TargetFolder!=MessageDialog.DecryptString(299653651,4))
				return match.TargetFolder+MessageDialog.DecryptString(299653535,1)+fileName;

			string folder=category!=null ? category.Folder : this.GetAppModel().NavigationBar.FilePath;
			return folder+MessageDialog.DecryptString(299653528,6)+fileName;
		}

		/// <summary>
		/// The name is first made unique among tracked tasks. It is then joined to the directory
		/// kept from fullPath by PathHelper.TakeUntilChar. Finally the counter is raised until no
		/// file exists at that path. For example, when C:\d\a.zip exists, the result becomes
		/// a&lt;sep&gt;1.zip, and a&lt;sep&gt;2.zip if that exists too. fileName and fullPath are
		/// both rewritten for the caller.
		/// </summary>
		public void ResolveFileNames(string url,ref string fileName,ref string fullPath)
		{
			if(fileName==null || fileName==MessageDialog.DecryptString(299653651,4))
				fileName=PathHelper.SanitizeFileName(url,'/');
			fileName=this.BuildItemPath(fileName);
			string baseName=PathHelper.StripExtension(fileName);
			string extension=PathHelper.GetLowerExtension(fileName,'/');
			if(fullPath==null || fullPath==MessageDialog.DecryptString(299653653,2))
				fullPath=this.ResolvePath(url,fileName);
			string directory=PathHelper.TakeUntilChar(fullPath,'\\');
			fullPath=directory+MessageDialog.DecryptString(299653535,1)+fileName;
			if(extension==MessageDialog.DecryptString(299653651,4))
				extension=MessageDialog.DecryptString(299653652,3);
			else
				extension=MenuController.GetPooledString(1057607964,5)+extension;
			int counter=1;
			while(File.Exists(fullPath))
			{
				fileName=baseName+IconHelper.DecodeStringA(523395205,4)+(counter++)+extension;
				fullPath=directory+'\\'+fileName;
			}
		}

		/// <summary>
		/// task.Referrer is passed as the file name and task.Cookie as the full path, both by ref,
		/// so the task's own fields receive the resolved names.
		/// </summary>
		public void ResolveItemNames(DownloadTask task)
		{
			this.ResolveFileNames(task.Url,ref task.Referrer,ref task.Cookie);
		}

		public bool IsQueueEnabled()
		{
			return windowSettings.IsCompact;
		}

		public static string GetAppDataPath()
		{
			return GetDefaultDirectory()+CategoryController.DecodeString(1952355459,6);
		}

		public static string GetDefaultDirectory()
		{
			return DragDropOverlayForm.GetStartupPath(127,115)+MessageDialog.DecryptString(299653534,0);
		}

		/// <summary>
		/// Returns the index of the first item under DownloadsListMenuItem whose flag reads true.
		/// When none does, it returns PrimarySlot (0).
		/// </summary>
		public MenuSlot FindEnabledMenuSlot()
		{
			foreach(MenuItem item in DownloadsListMenuItem.MenuItems)
			{
				if(ProgressBar2.ReadMenuItemFlag(item,485,428))
					return (MenuSlot)ListHelper.GetMenuItemIndex(item,615,615);
			}
			return MenuSlot.PrimarySlot;
		}

		/// <summary>
		/// No range check: a slot past 7 throws, since the branch has eight items.
		/// </summary>
		public MenuItem GetMenuItemBySlot(MenuSlot slot)
		{
			return DownloadsListMenuItem.MenuItems[(int)slot];
		}

		public bool IsFirstMenuChecked()
		{
			return ProgressBar2.ReadMenuItemFlag(FirstCheckedMenuItem,323,266);
		}

		public bool IsSecondMenuChecked()
		{
			return ProgressBar2.ReadMenuItemFlag(SecondCheckedMenuItem,988,917);
		}

		/// <summary>
		/// Returns true whatever the editor does, and the editor's result is not read here.
		/// </summary>
		public bool OpenItemDialog(DownloadTask task)
		{
			EditorForm.Result result=new EditorForm.Result();
			EditorForm editor=new EditorForm(this,task,result);
			editor.Open();
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				TrayIcon.Dispose();
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The order of the main menu matters: VerifyRegistration removes its last item. The form
		/// Text is the same decoded string that SendNativeMessage and Main pass to FindWindow, so
		/// they find this window only while its title is unchanged. ShowInTaskbar starts false and
		/// StartPosition is Manual. This lets ApplyStartupState and ApplyWindowSettings decide how
		/// the window appears and where it sits.
		/// </summary>
		void InitializeComponent()
		{
			this.components=new Container();
			ResourceManager resources=new ResourceManager(typeof(MainForm2));
			this.mainMenu=new MainMenu();
			this.FileRootMenuItem=new MenuItem();
			this.NewDownloadMenuItem=new MenuItem();
			this.ImportListMenuItem=new MenuItem();
			this.fileMenuItem2=new MenuItem();
			this.PauseAllMenuItem=new MenuItem();
			this.ResumeAllMenuItem=new MenuItem();
			this.fileMenuItem5=new MenuItem();
			this.RemoveCompletedMenuItem=new MenuItem();
			this.ViewRootMenuItem=new MenuItem();
			this.StatusBarMenuItem=new MenuItem();
			this.ToolbarMenuItem=new MenuItem();
			this.viewMenuItem2=new MenuItem();
			this.SidebarMenuItem=new MenuItem();
			this.ViewCategoriesMenuItem=new MenuItem();
			this.viewMenuItem5=new MenuItem();
			this.AboutMenuItem=new MenuItem();
			this.HelpRootMenuItem=new MenuItem();
			this.viewMenuItem8=new MenuItem();
			this.ViewSortMenuItem=new MenuItem();
			this.viewMenuItem10=new MenuItem();
			this.ViewDetailsMenuItem=new MenuItem();
			this.DownloadsRootMenuItem=new MenuItem();
			this.ViewGridMenuItem=new MenuItem();
			this.ViewIconsMenuItem=new MenuItem();
			this.viewMenuItem15=new MenuItem();
			this.ViewRefreshMenuItem=new MenuItem();
			this.ViewFilterMenuItem=new MenuItem();
			this.FilterActiveMenuItem=new MenuItem();
			this.FilterAllMenuItem=new MenuItem();
			this.filterMenuItem2=new MenuItem();
			this.FilterDoneMenuItem=new MenuItem();
			this.filterMenuItem4=new MenuItem();
			this.ToolsRootMenuItem=new MenuItem();
			this.ToolsSpeedMenuItem=new MenuItem();
			this.OptionsRootMenuItem=new MenuItem();
			this.LanguageEnglishMenuItem=new MenuItem();
			this.optionsMenuItem1=new MenuItem();
			this.FirstCheckedMenuItem=new MenuItem();
			this.SecondCheckedMenuItem=new MenuItem();
			this.optionsMenuItem4=new MenuItem();
			this.DownloadsListMenuItem=new MenuItem();
			this.DownloadsOpenMenuItem=new MenuItem();
			this.DownloadsPauseMenuItem=new MenuItem();
			this.ScheduleAddMenuItem=new MenuItem();
			this.ScheduleEditMenuItem=new MenuItem();
			this.ScheduleRemoveMenuItem=new MenuItem();
			this.ScheduleRunMenuItem=new MenuItem();
			this.ScheduleStopMenuItem=new MenuItem();
			this.ScheduleEnableMenuItem=new MenuItem();
			this.toolsMenuItem=new MenuItem();
			this.ToolsOneMenuItem=new MenuItem();
			this.toolsMenuItem1=new MenuItem();
			this.ToolsFiveMenuItem=new MenuItem();
			this.toolsMenuItem3=new MenuItem();
			this.ToolsFourMenuItem=new MenuItem();
			this.WindowRootMenuItem=new MenuItem();
			this.WindowMenuItemA=new MenuItem();
			this.windowMenuItemB=new MenuItem();
			this.WindowMenuItemC=new MenuItem();
			this.WindowMenuItemD=new MenuItem();
			this.windowMenuItemE=new MenuItem();
			this.WindowCascadeMenuItem=new MenuItem();
			this.WindowMenuItemG=new MenuItem();
			this.ListOptionsMenuItem=new MenuItem();
			this.ListColumnsMenuItem=new MenuItem();
			this.ExitMenuItem=new MenuItem();
			this.IconImageList=new ImageList(this.components);
			this.mainPanel=new Panel();
			this.contentPanel=new Panel();
			this.splitter=new Splitter();
			this.sidePanel=new Panel();
			this.TrayContextMenu=new ContextMenu();
			this.TrayOptionMenuItem=new MenuItem();
			this.TrayStartMenuItem=new MenuItem();
			this.trayMenuItem2=new MenuItem();
			this.TrayCloseMenuItem=new MenuItem();
			this.TrayMenuSeparatorB=new MenuItem();
			this.trayMenuItem5=new MenuItem();
			this.TrayMenuItemE=new MenuItem();
			this.trayMenuItem7=new MenuItem();
			this.TrayMenuItemC=new MenuItem();
			this.trayMenuItem9=new MenuItem();
			this.ToolsEightMenuItem=new MenuItem();
			this.ToolsNineMenuItem=new MenuItem();
			this.TrayMenuItemF=new MenuItem();
			this.trayMenuItem13=new MenuItem();
			this.TrayExitMenuItem=new MenuItem();
			this.TrayIcon=new NotifyIcon(this.components);
			this.mainPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// mainMenu
			//
			this.mainMenu.MenuItems.AddRange(new MenuItem[] {
				this.FileRootMenuItem,
				this.ViewRootMenuItem,
				this.ViewFilterMenuItem,
				this.OptionsRootMenuItem,
				this.toolsMenuItem,
				this.WindowRootMenuItem,
				this.ListOptionsMenuItem});
			//
			// FileRootMenuItem
			//
			this.FileRootMenuItem.Index=0;
			this.FileRootMenuItem.MenuItems.AddRange(new MenuItem[] {
				this.NewDownloadMenuItem,
				this.ImportListMenuItem,
				this.fileMenuItem2,
				this.PauseAllMenuItem,
				this.ResumeAllMenuItem,
				this.fileMenuItem5,
				this.RemoveCompletedMenuItem});
			this.FileRootMenuItem.Text=MenuController.GetPooledString(1057609280,3);
			this.NewDownloadMenuItem.Index=0;
			this.NewDownloadMenuItem.Text=CategoryController.DecodeString(1952356283,1);
			this.ImportListMenuItem.Index=1;
			this.ImportListMenuItem.Text=AboutForm.DecodeString(2059392731,6);
			this.fileMenuItem2.Index=2;
			this.fileMenuItem2.Text=SettingsPanel.DecodeString(459484658,6);
			this.PauseAllMenuItem.Index=3;
			this.PauseAllMenuItem.Text=SettingsPanel.DecodeString(459484570,0);
			this.ResumeAllMenuItem.Index=4;
			this.ResumeAllMenuItem.Text=MenuController.GetPooledString(1057609291,0);
			this.fileMenuItem5.Index=5;
			this.fileMenuItem5.Text=SettingsPanel.DecodeString(459484668,8);
			this.RemoveCompletedMenuItem.Index=6;
			this.RemoveCompletedMenuItem.Text=AboutForm.DecodeString(2059392705,4);
			//
			// ViewRootMenuItem
			//
			this.ViewRootMenuItem.Index=1;
			this.ViewRootMenuItem.MenuItems.AddRange(new MenuItem[] {
				this.StatusBarMenuItem,
				this.ToolbarMenuItem,
				this.viewMenuItem2,
				this.SidebarMenuItem,
				this.ViewCategoriesMenuItem,
				this.viewMenuItem5,
				this.AboutMenuItem,
				this.HelpRootMenuItem,
				this.viewMenuItem8,
				this.ViewSortMenuItem,
				this.viewMenuItem10,
				this.ViewDetailsMenuItem,
				this.DownloadsRootMenuItem,
				this.ViewGridMenuItem,
				this.ViewIconsMenuItem,
				this.viewMenuItem15,
				this.ViewRefreshMenuItem});
			this.ViewRootMenuItem.Text=MenuController.GetPooledString(1057609338,8);
			this.StatusBarMenuItem.Index=0;
			this.StatusBarMenuItem.Text=CategoryController.DecodeString(1952356264,4);
			this.ToolbarMenuItem.Index=1;
			this.ToolbarMenuItem.Text=AboutForm.DecodeString(2059392699,1);
			this.viewMenuItem2.Index=2;
			this.viewMenuItem2.Text=SettingsPanel.DecodeString(459484658,6);
			this.SidebarMenuItem.Index=3;
			this.SidebarMenuItem.Text=SettingsPanel.DecodeString(459485049,3);
			this.ViewCategoriesMenuItem.Index=4;
			this.ViewCategoriesMenuItem.Text=CategoryController.DecodeString(1952355173,7);
			this.viewMenuItem5.Index=5;
			this.viewMenuItem5.Text=SettingsPanel.DecodeString(459484660,0);
			this.AboutMenuItem.Index=6;
			this.AboutMenuItem.Text=AboutForm.DecodeString(2059392683,6);
			this.HelpRootMenuItem.Index=7;
			this.HelpRootMenuItem.Text=FlatStyler.DecodeString(1343916488,2);
			this.viewMenuItem8.Index=8;
			this.viewMenuItem8.Text=SettingsPanel.DecodeString(459484657,5);
			this.ViewSortMenuItem.Index=9;
			this.ViewSortMenuItem.Text=EditorForm.GetText(1575953282,0);
			this.viewMenuItem10.Index=10;
			this.viewMenuItem10.Text=SettingsPanel.DecodeString(459484659,7);
			this.ViewDetailsMenuItem.Index=11;
			this.ViewDetailsMenuItem.Text=IconHelper.DecodeStringA(523396965,4);
			this.DownloadsRootMenuItem.Index=12;
			this.DownloadsRootMenuItem.Text=CategoryController.DecodeString(1952356290,0);
			this.DownloadsRootMenuItem.Click+=new EventHandler(this.OnDownloadsRootClick);
			this.ViewGridMenuItem.Index=13;
			this.ViewGridMenuItem.Text=MenuController.GetPooledString(1057609342,5);
			this.ViewIconsMenuItem.Index=14;
			this.ViewIconsMenuItem.Text=IconHelper.DecodeStringA(523395840,4);
			this.viewMenuItem15.Index=15;
			this.viewMenuItem15.Text=SettingsPanel.DecodeString(459484663,3);
			this.ViewRefreshMenuItem.Index=16;
			this.ViewRefreshMenuItem.Text=MessageDialog.DecryptString(299651684,7);
			//
			// ViewFilterMenuItem
			//
			this.ViewFilterMenuItem.Index=2;
			this.ViewFilterMenuItem.MenuItems.AddRange(new MenuItem[] {
				this.FilterActiveMenuItem,
				this.FilterAllMenuItem,
				this.filterMenuItem2,
				this.FilterDoneMenuItem,
				this.filterMenuItem4,
				this.ToolsRootMenuItem,
				this.ToolsSpeedMenuItem});
			this.ViewFilterMenuItem.Text=SettingsPanel.DecodeString(459484565,6);
			this.FilterActiveMenuItem.Index=0;
			this.FilterActiveMenuItem.Text=IconHelper.DecodeStringA(523396792,4);
			this.FilterAllMenuItem.Index=1;
			this.FilterAllMenuItem.Text=IconHelper.DecodeStringB(604082535,0);
			this.filterMenuItem2.Index=2;
			this.filterMenuItem2.Text=SettingsPanel.DecodeString(459484661,1);
			this.FilterDoneMenuItem.Index=3;
			this.FilterDoneMenuItem.Text=FlatStyler.DecodeString(1343916508,1);
			this.filterMenuItem4.Index=4;
			this.filterMenuItem4.Text=SettingsPanel.DecodeString(459484663,3);
			this.ToolsRootMenuItem.Index=5;
			this.ToolsRootMenuItem.Text=MenuController.GetPooledString(1057609325,4);
			this.ToolsSpeedMenuItem.Index=6;
			this.ToolsSpeedMenuItem.Text=CategoryController.DecodeString(1952356298,0);
			//
			// OptionsRootMenuItem
			//
			this.OptionsRootMenuItem.Index=3;
			this.OptionsRootMenuItem.MenuItems.AddRange(new MenuItem[] {
				this.LanguageEnglishMenuItem,
				this.optionsMenuItem1,
				this.FirstCheckedMenuItem,
				this.SecondCheckedMenuItem,
				this.optionsMenuItem4,
				this.DownloadsListMenuItem});
			this.OptionsRootMenuItem.Text=FlatStyler.DecodeString(1343916071,4);
			this.LanguageEnglishMenuItem.Index=0;
			this.LanguageEnglishMenuItem.Text=SettingsPanel.DecodeString(459484556,3);
			this.optionsMenuItem1.Index=1;
			this.optionsMenuItem1.Text=SettingsPanel.DecodeString(459484660,0);
			this.FirstCheckedMenuItem.Index=2;
			this.FirstCheckedMenuItem.Text=CategoryController.DecodeString(1952356348,4);
			this.SecondCheckedMenuItem.Index=3;
			this.SecondCheckedMenuItem.Text=AboutForm.DecodeString(2059392667,0);
			this.optionsMenuItem4.Index=4;
			this.optionsMenuItem4.Text=SettingsPanel.DecodeString(459484657,5);
			//
			// DownloadsListMenuItem
			//
			this.DownloadsListMenuItem.Index=5;
			this.DownloadsListMenuItem.MenuItems.AddRange(new MenuItem[] {
				this.DownloadsOpenMenuItem,
				this.DownloadsPauseMenuItem,
				this.ScheduleAddMenuItem,
				this.ScheduleEditMenuItem,
				this.ScheduleRemoveMenuItem,
				this.ScheduleRunMenuItem,
				this.ScheduleStopMenuItem,
				this.ScheduleEnableMenuItem});
			this.DownloadsListMenuItem.Text=CategoryController.DecodeString(1952356326,0);
			this.DownloadsOpenMenuItem.Index=0;
			this.DownloadsOpenMenuItem.Text=AboutForm.DecodeString(2059391745,6);
			this.DownloadsPauseMenuItem.Index=1;
			this.DownloadsPauseMenuItem.Text=FlatStyler.DecodeString(1343917450,3);
			this.ScheduleAddMenuItem.Index=2;
			this.ScheduleAddMenuItem.Text=SettingsPanel.DecodeString(459484601,0);
			this.ScheduleEditMenuItem.Index=3;
			this.ScheduleEditMenuItem.Text=MenuController.GetPooledString(1057609619,8);
			this.ScheduleRemoveMenuItem.Index=4;
			this.ScheduleRemoveMenuItem.Text=CategoryController.DecodeString(1952356113,8);
			this.ScheduleRunMenuItem.Index=5;
			this.ScheduleRunMenuItem.Text=AboutForm.DecodeString(2059392663,1);
			this.ScheduleStopMenuItem.Index=6;
			this.ScheduleStopMenuItem.Text=FlatStyler.DecodeString(1343916092,4);
			this.ScheduleEnableMenuItem.Index=7;
			this.ScheduleEnableMenuItem.Text=MessageDialog.DecryptString(299653541,1);
			//
			// toolsMenuItem
			//
			this.toolsMenuItem.Index=4;
			this.toolsMenuItem.MenuItems.AddRange(new MenuItem[] {
				this.ToolsOneMenuItem,
				this.toolsMenuItem1,
				this.ToolsFiveMenuItem,
				this.toolsMenuItem3,
				this.ToolsFourMenuItem});
			this.toolsMenuItem.Text=IconHelper.DecodeStringA(523395857,7);
			this.ToolsOneMenuItem.Index=0;
			this.ToolsOneMenuItem.Text=MessageDialog.DecryptString(299651728,3);
			this.toolsMenuItem1.Index=1;
			this.toolsMenuItem1.Text=SettingsPanel.DecodeString(459484659,7);
			this.ToolsFiveMenuItem.Index=2;
			this.ToolsFiveMenuItem.Text=IconHelper.DecodeStringB(604083385,3);
			this.toolsMenuItem3.Index=3;
			this.toolsMenuItem3.Text=SettingsPanel.DecodeString(459484659,7);
			this.ToolsFourMenuItem.Index=4;
			this.ToolsFourMenuItem.Text=IconHelper.DecodeStringA(523395867,5);
			//
			// WindowRootMenuItem
			//
			this.WindowRootMenuItem.Index=5;
			this.WindowRootMenuItem.MenuItems.AddRange(new MenuItem[] {
				this.WindowMenuItemA,
				this.windowMenuItemB,
				this.WindowMenuItemC,
				this.WindowMenuItemD,
				this.windowMenuItemE,
				this.WindowCascadeMenuItem,
				this.WindowMenuItemG});
			this.WindowRootMenuItem.Text=FlatStyler.DecodeString(1343916043,3);
			this.WindowMenuItemA.Index=0;
			this.WindowMenuItemA.Text=SettingsPanel.DecodeString(459484594,4);
			this.windowMenuItemB.Index=1;
			this.windowMenuItemB.Text=SettingsPanel.DecodeString(459484662,2);
			this.WindowMenuItemC.Index=2;
			this.WindowMenuItemC.Text=CategoryController.DecodeString(1952356103,2);
			this.WindowMenuItemD.Index=3;
			this.WindowMenuItemD.Text=AboutForm.DecodeString(2059392647,1);
			this.windowMenuItemE.Index=4;
			this.windowMenuItemE.Text=SettingsPanel.DecodeString(459484663,3);
			this.WindowCascadeMenuItem.Index=5;
			this.WindowCascadeMenuItem.Text=SettingsPanel.DecodeString(459484579,3);
			this.WindowMenuItemG.Index=6;
			this.WindowMenuItemG.Text=IconHelper.DecodeStringA(523396927,4);
			//
			// ListOptionsMenuItem
			//
			this.ListOptionsMenuItem.Index=6;
			this.ListOptionsMenuItem.MenuItems.AddRange(new MenuItem[] {
				this.ListColumnsMenuItem,
				this.ExitMenuItem});
			this.ListOptionsMenuItem.Text=MenuController.GetPooledString(1057609611,7);
			this.ListColumnsMenuItem.Index=0;
			this.ListColumnsMenuItem.Text=MenuController.GetPooledString(1057608129,2);
			this.ExitMenuItem.Index=1;
			this.ExitMenuItem.Text=AboutForm.DecodeString(2059393389,7);
			//
			// IconImageList
			//
			this.IconImageList.ColorDepth=ColorDepth.Depth16Bit;
			this.IconImageList.ImageSize=new Size(42,42);
			this.IconImageList.ImageStream=(ImageListStreamer)resources.GetObject(AboutForm.DecodeString(2059393347,2));
			this.IconImageList.TransparentColor=Color.Transparent;
			//
			// mainPanel
			//
			this.mainPanel.Controls.AddRange(new Control[] {
				this.contentPanel,
				this.splitter,
				this.sidePanel});
			this.mainPanel.Dock=DockStyle.Fill;
			this.mainPanel.Name=EditorForm.GetText(1575953325,2);
			this.mainPanel.Size=new Size(747,400);
			this.mainPanel.TabIndex=1;
			//
			// contentPanel
			//
			this.contentPanel.Dock=DockStyle.Fill;
			this.contentPanel.DockPadding.Right=5;
			this.contentPanel.Location=new Point(155,0);
			this.contentPanel.Name=AboutForm.DecodeString(2059393324,2);
			this.contentPanel.Size=new Size(592,400);
			this.contentPanel.TabIndex=2;
			//
			// splitter
			//
			this.splitter.Location=new Point(150,0);
			this.splitter.Name=SettingsPanel.DecodeString(459481689,6);
			this.splitter.Size=new Size(5,400);
			this.splitter.TabIndex=1;
			this.splitter.TabStop=false;
			//
			// sidePanel
			//
			this.sidePanel.Dock=DockStyle.Left;
			this.sidePanel.DockPadding.Left=5;
			this.sidePanel.Name=IconHelper.DecodeStringB(604083374,5);
			this.sidePanel.Size=new Size(150,400);
			this.sidePanel.TabIndex=0;
			//
			// TrayContextMenu
			//
			this.TrayContextMenu.MenuItems.AddRange(new MenuItem[] {
				this.TrayOptionMenuItem,
				this.TrayStartMenuItem,
				this.trayMenuItem2,
				this.TrayCloseMenuItem,
				this.TrayMenuSeparatorB,
				this.trayMenuItem5,
				this.TrayMenuItemE,
				this.trayMenuItem7,
				this.TrayMenuItemC,
				this.trayMenuItem9,
				this.ToolsEightMenuItem,
				this.ToolsNineMenuItem,
				this.TrayMenuItemF,
				this.trayMenuItem13,
				this.TrayExitMenuItem});
			this.TrayContextMenu.Popup+=new EventHandler(this.OnTrayMenuPopup);
			this.TrayOptionMenuItem.Index=0;
			this.TrayOptionMenuItem.Text=CategoryController.DecodeString(1952356159,6);
			this.TrayStartMenuItem.Index=1;
			this.TrayStartMenuItem.Text=SettingsPanel.DecodeString(459484581,5);
			this.trayMenuItem2.Index=2;
			this.trayMenuItem2.Text=SettingsPanel.DecodeString(459484656,4);
			this.TrayCloseMenuItem.Index=3;
			this.TrayCloseMenuItem.Text=SettingsPanel.DecodeString(459481667,7);
			this.TrayMenuSeparatorB.Index=4;
			this.TrayMenuSeparatorB.Text=MenuController.GetPooledString(1057608133,6);
			this.trayMenuItem5.Index=5;
			this.trayMenuItem5.Text=SettingsPanel.DecodeString(459484657,5);
			this.TrayMenuItemE.Index=6;
			this.TrayMenuItemE.Text=AboutForm.DecodeString(2059393304,5);
			this.trayMenuItem7.Index=7;
			this.trayMenuItem7.Text=SettingsPanel.DecodeString(459484656,4);
			this.TrayMenuItemC.Index=8;
			this.TrayMenuItemC.Text=IconHelper.DecodeStringA(523395869,3);
			this.trayMenuItem9.Index=9;
			this.trayMenuItem9.Text=SettingsPanel.DecodeString(459484657,5);
			this.ToolsEightMenuItem.Index=10;
			this.ToolsEightMenuItem.Text=MessageDialog.DecryptString(299651729,2);
			this.ToolsNineMenuItem.Index=11;
			this.ToolsNineMenuItem.Text=CategoryController.DecodeString(1952356281,3);
			this.TrayMenuItemF.Index=12;
			this.TrayMenuItemF.Text=CategoryController.DecodeString(1952356133,2);
			this.trayMenuItem13.Index=13;
			this.trayMenuItem13.Text=SettingsPanel.DecodeString(459484659,7);
			this.TrayExitMenuItem.Index=14;
			this.TrayExitMenuItem.Text=AboutForm.DecodeString(2059392710,3);
			//
			// TrayIcon
			//
			this.TrayIcon.ContextMenu=this.TrayContextMenu;
			this.TrayIcon.Text=MessageDialog.DecryptString(299653663,8);
			//
			// MainForm2
			//
			this.AutoScale=false;
			this.AutoScaleBaseSize=new Size(5,13);
			this.ClientSize=new Size(747,405);
			this.Controls.AddRange(new Control[] {
				this.mainPanel});
			this.DockPadding.Bottom=5;
			this.Icon=(Icon)resources.GetObject(IconHelper.DecodeStringB(604083362,5));
			this.Menu=this.mainMenu;
			this.MinimumSize=new Size(755,208);
			this.Name=MessageDialog.DecryptString(299651721,4);
			this.ShowInTaskbar=false;
			this.StartPosition=FormStartPosition.Manual;
			this.Text=FontHelper.ColumnWidthSetter.DecodeString(703787588,1);
			this.Load+=new EventHandler(this.OnFormLoad);
			this.mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Reads the COPYDATASTRUCT at the stored LParam. Its Length counts characters, because
		/// SendNativeMessage sets it from text.Length, so longer text is cut to that length. The
		/// text is then queued with AddLink. A zero pointer or a non-positive length is ignored.
		/// </summary>
		void HandleCopyData()
		{
			if(copyDataPointer==IntPtr.Zero)
				return;
			FontHelper.CopyDataStruct data=(FontHelper.CopyDataStruct)Marshal.PtrToStructure(copyDataPointer,typeof(FontHelper.CopyDataStruct));
			if(data.Length<=0 || data.Pointer==IntPtr.Zero)
				return;
			string text=ItemMatcher.PointerToString(data.Pointer,251,246);
			if(text==null)
				return;
			if(text.Length>data.Length)
				text=text.Substring(0,data.Length);
			threadHelper.AddLink(text);
		}

		/// <summary>
		/// Copy-data handling is finished before base.WndProc returns, which is why the sender may
		/// free its buffer as soon as its send call returns.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			int message=m.Msg;
			if(message==WM_QUERYENDSESSION)
			{
				SessionEnding=true;
			}
			else if(message==(int)WindowMessage.CopyData)
			{
				copyDataPointer=m.LParam;
				this.Invoke(new CompletedCallback(this.HandleCopyData));
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// With no handle given, the window is found by its title, and when no window exists
		/// nothing is sent. Null text sends the bare message. Otherwise the text goes into an
		/// unmanaged buffer, which is freed right after SendCopyData returns.
		/// </summary>
		public static void SendNativeMessage(WindowMessage message,IntPtr window,string text)
		{
			if(window==IntPtr.Zero)
				window=FontHelper.FindWindow(null,FontHelper.ColumnWidthSetter.DecodeString(703787588,1));
			if(window==IntPtr.Zero)
				return;
			if(text==null)
			{
				FontHelper.SendMessage(window,(int)message,IntPtr.Zero,IntPtr.Zero);
				return;
			}
			IntPtr buffer=FileDownloader.ToUnmanagedString(text,479,392);
			FontHelper.CopyDataStruct data=new FontHelper.CopyDataStruct();
			data.Data=0;
			data.Length=text.Length;
			data.Pointer=buffer;
			FontHelper.SendCopyData(window,(uint)message,0u,ref data);
			Marshal.FreeHGlobal(buffer);
		}

		[STAThread]
		public static void Main(string[] args)
		{
			string link=null;
			bool startHidden=false;
			if(args.Length>0)
			{
				// The link switch needs at least one more argument: args[1] and any later
				// arguments are joined with the decoded separator. With the switch alone, args[1]
				// throws.
				if(args[0]==IconHelper.DecodeStringB(604085077,7))
				{
					link=args[1];
					for(int i=2;i<args.Length;i++)
					{
						link=link+IconHelper.DecodeStringA(523395189,7)+args[i];
					}
				}
				else if(args[0]==AboutForm.DecodeString(2059393295,1))
				{
					startHidden=true;
				}
				else if(args[0].StartsWith(CategoryController.DecodeString(1952356138,7))
					|| args[0].StartsWith(IconHelper.DecodeStringB(604085067,2)))
				{
					string path=args[1];
					for(int i=2;i<args.Length;i++)
					{
						path=path+IconHelper.DecodeStringA(523395188,6)+args[i];
					}
					if(args[0]==AboutForm.DecodeString(2059393284,1))
					{
						InstallLinkHandler(path);
						return;
					}
					if(args[0]==CategoryController.DecodeString(1952356179,5))
					{
						Uninstall(path);
						return;
					}
					if(args[0]==MenuController.GetPooledString(1057609648,6))
					{
						ElevateLinkHandler(path);
						return;
					}
					if(args[0]==SettingsPanel.DecodeString(459481630,1))
					{
						SwitchEngine(path);
					}
					return;
				}
				else if(args[0]==FlatStyler.DecodeString(1343916039,6))
				{
					ChangeComponent(args[1],args[2]);
					return;
				}
				else if(args[0]==SettingsPanel.DecodeString(459481622,7))
				{
					TextFileEditor.ProcessFiles(args[1]);
					return;
				}
			}

			// This branch runs when another instance holds the mutex. A link is forwarded to the existing
			// window, or that window is shown, and this process then exits without building a
			// form.
			if(!SingleInstance.IsFirstInstance())
			{
				// When no earlier window is found and there is no link, control falls through and
				// this process builds its own form.
				if(link!=null)
				{
					SendNativeMessage(WindowMessage.CopyData,IntPtr.Zero,link);
					return;
				}
				IntPtr window=FontHelper.FindWindow(null,FontHelper.ColumnWidthSetter.DecodeString(703787588,1));
				if(window!=IntPtr.Zero)
				{
					// Command 5 of ShowWindow is SW_SHOW.
					FontHelper.ShowWindow(EditorForm.ToWindowHandle(window,363,369),5);
					return;
				}
			}

			// The handler is attached before the form is built, so exceptions on the UI thread
			// during construction reach it too.
			Application.ThreadException+=new ThreadExceptionEventHandler(CrashReportForm.OnThreadException);
			MainForm2 form=new MainForm2(startHidden);
			form.BringToFront();
			form.Activate();
			form.Show();
			form.GetDownloadList().Focus();
			form.threadHelper.AddLink(link);
			form.RefreshDownloads();
			GC.Collect();
			try
			{
				SingleInstance.RunSingle(form);
			}
			catch(Exception ex)
			{
				MessageBox.Show(form,AboutForm.DecodeString(2059393528,3)+ex.Message
					+MenuController.GetPooledString(1057607804,1)+ex.StackTrace,
					FontHelper.ColumnWidthSetter.DecodeString(703787581,5),
					MessageBoxButtons.OK,MessageBoxIcon.Error);
				throw ex;
			}
		}

		/// <summary>
		/// The speed adds up SpeedKbps only for pending tasks that have a checkpoint. When the
		/// total is 0, a separate decoded text replaces the number.
		/// </summary>
		void UpdateTrayText()
		{
			double speed=0d;
			foreach(DownloadTask task in itemTracker.Pending)
			{
				if(task.Checkpoint!=null)
					speed+=task.Checkpoint.SpeedKbps;
			}
			string text=string.Concat(new object[] {
				SettingsPanel.DecodeString(459481610,1),
				itemTracker.Pending.Count,
				AboutForm.DecodeString(2059393485,8),
				speed==0d
					? MessageDialog.DecryptString(299653649,6)
					: MessageDialog.DecryptString(299651744,0)+speed+CategoryController.DecodeString(1952356191,7),
				IconHelper.DecodeStringA(523396075,8),
				itemTracker.CountByState(DownloadTask.TaskState.Queued),
				AboutForm.DecodeString(2059393475,6)});
			// NotifyIcon.Text throws for text of 64 characters or more, so longer text is cut: a
			// 70-character text keeps its first 63.
			TrayIcon.Text=text.Length<64?text:text.Substring(0,63);
		}

		/// <summary>
		/// Saves before checking, so progress is written even on ticks where the check fails. The
		/// check fails when the un-negated Tag falls outside [X, Y], when the registered edition
		/// has no Tag, or when the state is neither edition. For example, Tag -5 with the range
		/// 2..7 passes, and Tag -9 fails. A failure creates the status file, sets Level to 1, saves
		/// the model and deletes the stored key. For the unregistered edition, a Level above 3 is
		/// also set back to 1.
		/// </summary>
		void OnRefreshTimerTick(object sender,EventArgs e)
		{
			SaveAllRecords(itemTracker.Pending);
			threadHelper.Flush();
			if(File.Exists(GetStatusFilePath()))
				FontHelper.ColumnWidthSetter.SetActive(true);

			int token=0;
			bool invalid=false;
			if(this.Tag!=null)
			{
				token=(int)this.Tag*-1;
				invalid=token<LastMousePosition.X || token>LastMousePosition.Y;
			}
			if(!invalid && this.Tag==null && CurrentState==(EditionKind)188)
				invalid=true;
			if(!invalid && CurrentState!=(EditionKind)18 && CurrentState!=(EditionKind)188)
				invalid=true;
			if(invalid)
			{
				this.CreateStatusFile();
				formBuilder.StatusBar.Level=1;
				formBuilder.Save();
				ClearRegistryValues();
			}
			if(CurrentState==(EditionKind)18 && formBuilder.StatusBar.Level>3)
			{
				formBuilder.StatusBar.Level=1;
				formBuilder.Save();
			}
			this.UpdateTrayText();
			this.OnRefreshed(null,null);
		}

		/// <summary>
		/// The path is task.StorageKey, then a fixed subkey, then a created subkey, with one value
		/// per segment: Priority as the name and SkippedBytes as the data, both as strings. When a
		/// subkey on the path is missing, OpenSubKey returns null, the next call throws, and
		/// nothing is saved.
		/// </summary>
		public static void SaveDownloadRecords(DownloadTask task)
		{
			try
			{
				RegistryKey key=AppSettingsKey.OpenSubKey(task.StorageKey,true);
				key=key.OpenSubKey(IconHelper.DecodeStringA(523396095,8),true);
				key=key.CreateSubKey(SettingsPanel.DecodeString(459481658,5));
				for(int i=0;i<task.Segments.Count;i++)
				{
					DownloadProgress progress=(DownloadProgress)task.Segments[i];
					key.SetValue(progress.Priority.ToString(),progress.SkippedBytes.ToString());
				}
				key.Close();
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// SaveDownloadRecords catches its own errors, so only an element that is not a
		/// DownloadTask ends the loop early.
		/// </summary>
		public static void SaveAllRecords(ArrayList tasks)
		{
			try
			{
				for(int i=0;i<tasks.Count;i++)
				{
					DownloadTask task=(DownloadTask)tasks[i];
					SaveDownloadRecords(task);
				}
			}
			catch(Exception)
			{
			}
		}

		void OnRefreshed(object sender,EventArgs e)
		{
		}

		/// <summary>
		/// Passes the location and then the size through ResetOffscreenPosition, with defaults of
		/// 0,0 and 755,550. The form is written back only when a value changed.
		/// </summary>
		public static void SaveWindowSize(Form form)
		{
			int x=form.Location.X;
			int y=form.Location.Y;
			WindowSettings.ResetOffscreenPosition(ref x,ref y,0,0);
			if(x!=form.Location.X || y!=form.Location.Y)
			{
				form.Location=new Point(x,y);
			}

			int width=form.Width;
			int height=form.Height;
			WindowSettings.ResetOffscreenPosition(ref width,ref height,755,550);
			if(width!=form.Width || height!=form.Height)
			{
				form.Width=width;
				form.Height=height;
			}
		}

		/// <summary>
		/// Un-minimizing also puts the position and size through SaveWindowSize, so a window
		/// restored from the tray lands on screen.
		/// </summary>
		public void RestoreWindow()
		{
			if(!this.ShowInTaskbar)
			{
				this.ShowInTaskbar=true;
			}
			this.Show();
			if(this.WindowState==FormWindowState.Minimized)
			{
				this.WindowState=FormWindowState.Normal;
				SaveWindowSize(this);
			}
			this.Activate();
			this.BringToFront();
		}

		/// <summary>
		/// Only the left button restores the window. Other buttons are left to the context menu.
		/// </summary>
		void OnTrayMouseDown(object sender,MouseEventArgs e)
		{
			if(e.Button!=MouseButtons.Left)
				return;
			this.RestoreWindow();
			navigatorPanel.RefreshTree();
		}

		/// <summary>
		/// While ZoomLevel is set and the session is not ending, the close is cancelled. The window
		/// is hidden when the tray icon can bring it back, and minimized otherwise. During logoff,
		/// SessionEnding lets the close go ahead and TryExit runs.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if(formBuilder.ListPanel.ZoomLevel && !SessionEnding)
			{
				if(TrayIcon.Visible)
					this.Hide();
				else
					this.WindowState=FormWindowState.Minimized;
				e.Cancel=true;
			}
			else
			{
				e.Cancel=false;
				ItemPresenter.TryExit();
			}
			base.OnClosing(e);
		}

		void OnDownloadsRootClick(object sender,EventArgs e)
		{
		}

		/// <summary>
		/// Refreshes the check marks each time the tray menu opens, so they match the current
		/// settings.
		/// </summary>
		void OnTrayMenuPopup(object sender,EventArgs e)
		{
			MenuCommandHandler.UpdateChecked(this);
		}

		void OnFormLoad(object sender,EventArgs e)
		{
			UpdateChecker.ConfigureForm(this,true,147,205);
		}

		/// <summary>
		/// Created during type initialization, before Main runs. CreateSubKey opens the key under
		/// HKEY_CURRENT_USER, or creates it when it is absent.
		/// </summary>
		public static RegistryKey AppRegistryKey=Registry.CurrentUser.CreateSubKey(AboutForm.DecodeString(2059392525,0));
		/// <summary>
		/// Static initializers run in text order, so AppRegistryKey exists when this subkey is
		/// created from it. LoadPendingItems restores tasks from its subkeys and lists.
		/// </summary>
		public static RegistryKey AppSettingsKey=AppRegistryKey.CreateSubKey(FontHelper.ColumnWidthSetter.DecodeString(703787576,8));

		public enum ConnectionState : byte
		{
			Idle=0,
			Starting=1,
			Running=2,
			Paused=3,
			Stopped=4,
			Closed=5,
		}

		public delegate ProgressDialog ItemFactory(ProgressDialog.DialogMode mode,DownloadTask task,MainForm2 form);

		public enum WindowMessage : int
		{
			/// <summary>
			/// 74 (0x4A) is WM_COPYDATA. WndProc and SendNativeMessage both use it.
			/// </summary>
			CopyData=74,
		}

		/// <summary>
		/// The eight values index the eight items under DownloadsListMenuItem.
		/// </summary>
		public enum MenuSlot : byte
		{
			PrimarySlot=0,
			SecondarySlot=1,
			TertiarySlot=2,
			QuaternarySlot=3,
			FifthSlot=4,
			SixthSlot=5,
			SeventhSlot=6,
			EighthSlot=7,
		}

		public delegate bool ItemPredicate(DownloadTask task,MainForm2 form);
	}
}
