/*
 * A small borderless, topmost popup that behaves in one of four ways, chosen when it is built.
 * Default and Background modes show one task's details, then a background thread fades the popup
 * in, holds it, fades it out and closes it; their two buttons open the task's file or folder.
 * Interactive mode dials with RasApi on a worker thread, retrying with a countdown between
 * attempts, and cancels and removes the queued tasks in sharedList once a dial succeeds. Delayed
 * mode counts down on its OK button and then confirms itself. Every close path goes through
 * CloseWith, which the volatile closed flag also uses to stop the worker loops.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace App.Settings
{
	public class ProgressDialog : System.Windows.Forms.Form
	{
        /// <summary>
        /// Selects the constructor branch: Default and Background show task details on a timer,
        /// Interactive dials, and Delayed counts down to an automatic OK.
        /// </summary>
        public enum DialogMode : byte { Default = 0, Background = 1, Interactive = 2, Delayed = 3 };

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private DialogMode mode;
        private DownloadTask task;
        private MainForm2 mainForm;
        
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.TextBox statusTextBox;
        private System.Windows.Forms.TextBox messageTextBox;
        private System.Windows.Forms.TextBox titleTextBox;
        private System.Windows.Forms.PictureBox iconPictureBox;
		
        /// <summary>
        /// Filled by DialEntry through ref; a nonzero value marks a handle that ReleaseHandle still
        /// has to hang up.
        /// </summary>
        public static IntPtr nativeHandle = IntPtr.Zero;
        
        /// <summary>
        /// Set by the OK click in Interactive mode to end the wait between dial attempts early;
        /// DialLoop clears it before each wait.
        /// </summary>
        private volatile bool stopRequested = false;
        /// <summary>
        /// Set once by CloseWith; the countdown, dial and fade threads check it to stop.
        /// </summary>
        private volatile bool closed = false;
        public static volatile bool isRunning = false;
        /// <summary>
        /// Holds tasks queued by AddToList until FlushPendingItems cancels and removes them after a
        /// successful dial; Finish clears it and sets it to null.
        /// </summary>
        public static volatile ArrayList sharedList = null;
        
        public ProgressDialog(DialogMode dialogMode, DownloadTask downloadTask, MainForm2 owner)
        {
            // The popup stays invisible until the chosen mode sets Opacity or fades it in.
            Opacity = 0d;
			
			mode = dialogMode;
			task = downloadTask;
			mainForm = owner;

			MainMenuView.ApplyLayoutState(this, 179, 158);
			InitializeComponent();
            // Giving focus to the picture box means no button or text box starts focused.
            ActiveControl = iconPictureBox;
			this.ApplyTheme();
            MainMenuView.ApplyLayoutState(this, 961, 1006);
			if (mode==DialogMode.Default || mode==DialogMode.Background)
			{
				ShowDetails();
				HookButtons();
				// If the thread cannot start, the exception is swallowed and no timed close
				// happens.
				try
				{
					Thread threadBegin = new Thread(new ThreadStart(RunBackground));
					threadBegin.IsBackground = true;
					threadBegin.ApartmentState = ApartmentState.STA;
					threadBegin.Start();
				}
				catch(Exception)
				{}
			}
			else if (mode==DialogMode.Interactive)
			{
				// In Interactive mode, OK cuts short the wait before the next attempt and Cancel
				// hangs up and finishes.
				BindButtons(new System.EventHandler(this.OnStopRequested), new System.EventHandler(this.OnHangUpClick));
				StartDialing();
			}
			else if (mode==DialogMode.Delayed)
			{
				BindButtons(new System.EventHandler(this.OnConfirmClick), new System.EventHandler(this.OnCancelClick));
				StartCountdown();
			}
			System.GC.Collect();
		}
        
		private void OnConfirmClick(object sender, System.EventArgs e)
		{
			CloseWith(System.Windows.Forms.DialogResult.OK);
		}

		private void OnCancelClick(object sender, System.EventArgs e)
		{
			CloseWith(System.Windows.Forms.DialogResult.Cancel);
		}
        
		private void RunCountdown()
		{
			// Invoke blocks until the UI thread has run the delegate, so the label reads seconds
			// before the loop decrements it (10, then 9, and so on).
			int seconds=0;
			try
			{
				// Counts 10 down to 1 with one second per step, about 10 seconds in all. The
				// finally block below then confirms unless the popup was already closed.
				for(seconds=10;seconds>=1 && !closed;seconds--)
				{
					Invoke(new MethodInvoker(delegate { okButton.Text = string.Concat(IconHelper.DecodeStringA(523395331, 3), seconds); }));
					Thread.Sleep(1000);
				}
			}
			catch
			{}
			finally
			{
				// A user close sets closed, which skips the automatic confirm; BeginInvoke posts
				// the confirm to the UI thread without waiting.
				if (!closed)
				{
					try
					{
						BeginInvoke(new System.EventHandler(this.OnConfirmClick), new object[] { null, System.EventArgs.Empty });
					}
					catch
					{}
				}
			}
		}
        
		private bool StartCountdown()
		{
			try
			{
				Location = GetAnchorPoint(this);
				FormBuilder model = mainForm.GetAppModel();
				this.ShowState(FlatStyler.DecodeString(1343916917, 7), SettingsStore2.DescribeMode(model.TitleLabel.Mode), FontHelper.ColumnWidthSetter.Ⴐ(703790736, 5), IconHelper.DecodeStringA(523395330, 2), true, EditorForm.GetText(1575954062, 5), true);
				Opacity = 1d;
				iconPictureBox.Image = PathHelper.GetWarningIcon(584, 581).ToBitmap();
				Thread countdownThread = new Thread(new ThreadStart(RunCountdown));
				countdownThread.IsBackground = true;
				countdownThread.ApartmentState = ApartmentState.STA;
				countdownThread.Start();
			}
			catch (Exception)
			{
			}
			
			// Returns true even when setup threw.
			return true;
		}
        
        public void ShowState(string title,string message,string status,string okText,bool okEnabled,string cancelText,bool cancelEnabled)
		{
			titleTextBox.Text = title;
			messageTextBox.Text = message;
			statusTextBox.Text = status;
            okButton.Text = okText;
            okButton.Enabled = okEnabled;
			cancelButton.Text = cancelText;
			cancelButton.Enabled = cancelEnabled;
		}
        
        private void CloseWith(System.Windows.Forms.DialogResult result)
		{
            // The first call wins. If the user clicks Cancel and the countdown ends later, the
            // result stays Cancel.
            if (closed)
			{
				return;
			}
			closed = true;
			DialogResult = result;
			Close();
		}
        
		public void BindButtons(System.EventHandler okHandler, System.EventHandler cancelHandler)
		{
			okButton.Click += okHandler;
			cancelButton.Click += cancelHandler;
		}
        
        private void OnStopRequested(object sender, System.EventArgs e)
        {
            stopRequested=true;
        }
        
        /// <summary>
        /// Returns 0 when there is no handle. Otherwise it returns the hang-up result after
        /// blocking the caller for three seconds, then clears the handle.
        /// </summary>
        public static uint ReleaseHandle()
		{
			uint result;
			
			result = (uint)0;
			if(nativeHandle != IntPtr.Zero) 
			{
				result=RasApi.RasHangUp(nativeHandle);
				Thread.Sleep(3000);
				nativeHandle=IntPtr.Zero;
			}
			return result;
		}
        
		/// <summary>
		/// Called both from DialLoop's finally block and from the hang-up click; a second call only
		/// resets the shared state, because CloseWith ignores it.
		/// </summary>
		private void Finish()
		{
			isRunning = false;
			if (sharedList!=null)
			{
				sharedList.Clear();
			}
			sharedList=null;
			CloseWith(System.Windows.Forms.DialogResult.OK);
		}

		private void OnHangUpClick(object sender, System.EventArgs e)
		{
			ReleaseHandle();
			Finish();
		}
		
		/// <summary>
		/// Creates the list on first use and locks on the list object itself.
		/// </summary>
		public static void AddToList(DownloadTask item)
		{
			if(sharedList==null) sharedList=new ArrayList();
            lock (sharedList)
            {
                sharedList.Add(item);
            }
		}
        
		/// <summary>
		/// Cancels each task's Checkpoint if it has one and removes the task from the form, then
		/// sets the list to null so the next AddToList starts a new one.
		/// </summary>
		private static void FlushPendingItems(MainForm2 form)
		{
			if(sharedList!=null) 
			{
				lock (sharedList)
				{
					if(sharedList.Count>0) 
					{
						foreach(DownloadTask item in sharedList)
						{
							if (item.Checkpoint!=null)
							{
								item.Checkpoint.Cancel();
							}
							form.RemoveDownloadItem(item);
						}
						sharedList.Clear();
					}
					sharedList=null;
				}
			}
		}
        
        private void DialLoop()
		{
			try
			{
                FormBuilder model = mainForm.GetAppModel();
				// A ZoomLevel of 3 gives 1 + 3 = 4 attempts. A value of zero or less gives
				// int.MaxValue - 1 retries, so 1 + retries is exactly int.MaxValue and does not
				// overflow.
				int retries = model.TreeArea.ZoomLevel > 0 ? model.TreeArea.ZoomLevel : int.MaxValue - 1;
                for (int attempt = 0; attempt < 1 + retries && !closed; attempt++)
                {
                    ShowState(model.TreeArea.LastFilePath, 
						FontHelper.ColumnWidthSetter.Ⴐ(703790949, 1), 
						FontHelper.ColumnWidthSetter.Ⴐ(703790741, 0), 
						FontHelper.ColumnWidthSetter.Ⴐ(703790918, 6), 
						false, 
						EditorForm.GetText(1575954062, 5), 
						true);
                    int errorCode = 0;
                    // A return value of 0 means the dial succeeded; the connection handle is
                    // written into nativeHandle.
                    errorCode = RasApi.DialEntry(model.TreeArea.LastFilePath, model.TreeArea.LastFolderPath, model.TreeArea.Profile, ref nativeHandle);
                    if (errorCode == 0)
                    {
                        ShowState(model.TreeArea.LastFilePath, 
							AboutForm.DecodeString(2059392094, 7), 
							MessageDialog.DecryptString(299653663, 8), 
							FontHelper.ColumnWidthSetter.Ⴐ(703790912, 0), 
							false, 
							EditorForm.GetText(1575954057, 2), 
							true);
                        FlushPendingItems(this.mainForm);
                        // Keeps the success text visible for three seconds; the break then reaches
                        // finally, which closes the popup.
                        Thread.Sleep(3000);
                        break;
                    }
                    // A failed attempt is hung up before the wait so that the next DialEntry
                    // starts fresh.
                    RasApi.RasHangUp(nativeHandle);
                    this.stopRequested = false;
                    int countdown = model.TreeArea.RefreshInterval;
                    // Waits RefreshInterval seconds, one per second. The wait is skipped after the
                    // last attempt: with retries = 3, attempt 3 fails the attempt < retries test.
                    while (!this.stopRequested && !closed && attempt < retries && countdown > 0)
                    {
                        ShowState(model.TreeArea.LastFilePath, 
							AboutForm.DecodeString(2059392092, 8), 
							string.Concat(EditorForm.GetText(1575952746, 1), errorCode), 
							string.Concat(CategoryController.DecodeString(1952355109, 8), countdown, MenuController.GetPooledString(1057608206, 8)), 
							true, 
							EditorForm.GetText(1575954062, 5), 
							true);
                        Thread.Sleep(1000);
                        countdown--;
                    }
                }
            }
			catch
			{}
			finally
			{
				// Any way out of the loop, including an exception, resets the shared state and
				// closes the popup.
				Finish();
			}
		}
        
        private bool StartDialing()
		{
			try
			{
				Location = GetAnchorPoint(this);
                FormBuilder model = mainForm.GetAppModel();
                ShowState(model.TreeArea.LastFilePath, 
					FontHelper.ColumnWidthSetter.Ⴐ(703790956, 8), 
					FontHelper.ColumnWidthSetter.Ⴐ(703790738, 7), 
					FontHelper.ColumnWidthSetter.Ⴐ(703790912, 0), 
					false, 
					EditorForm.GetText(1575954057, 2), 
					true);
                Opacity = 1d;
				Thread dialThread = new Thread(new ThreadStart(DialLoop));
				dialThread.IsBackground = true;
				dialThread.ApartmentState = ApartmentState.STA;
				dialThread.Start();
            }
			catch (Exception)
			{
			}
			return true;
		}

		/// <summary>
		/// The content area, its children and the button panel share one background; the buttons
		/// get orange with white text.
		/// </summary>
		public void ApplyTheme()
		{
			DockPadding.All = 1;
			BackColor = SettingsStore.Entry.DefaultColor(421, 470);
			
			Color c = Color.FromArgb(255, 255, 231);
			
            contentPanel.BackColor = c;
            foreach (Control control in contentPanel.Controls)
            {
                control.BackColor = c;
            }
			
			buttonPanel.BackColor = c;
			
			foreach(Control control in buttonPanel.Controls)
			{
				control.BackColor = Color.FromArgb(255, 153, 0);
				control.ForeColor = Color.White;
			}
		}

		/// <summary>
		/// Builds the popup, which starts its mode's behaviour in the constructor, then applies one
		/// more layout call before returning it.
		/// </summary>
		public static ProgressDialog Create(DialogMode dialogMode, DownloadTask downloadTask, MainForm2 owner)
		{
			ProgressDialog dialog;
			
			dialog=null;
			dialog=new ProgressDialog(dialogMode, downloadTask, owner);
			MainMenuView.ApplyLayoutState(dialog, 149, 187);
			
			return dialog;
		}
		
		protected void FadeForm(bool fadeIn)
		{
            try
			{
				if (fadeIn)
				{
					Opacity = 0d;
				}
				// One step is 1/38 of full opacity, so 38 steps at 47 ms each fade in about 1.8
				// seconds.
				double step = 0.02631578947368421;
				for (int i = 0; i < 38; i++)
				{
					Opacity = Opacity + (fadeIn ? step : -step);
					Thread.Sleep(47);
				}
			}
			catch
			{}
			finally
			{
				// Snaps to exactly 1 or 0 to undo rounding drift or a fade that stopped early.
				base.Opacity = fadeIn?1:0;
			}
		}
		
		/// <summary>
		/// Fades in, holds for five seconds, fades out and closes, about 8.6 seconds in all. If a
		/// button closed the popup first, CloseWith returns at once.
		/// </summary>
		protected void RunBackground()
		{
			try
			{
				this.FadeForm(true);
				Thread.Sleep(5000);
				this.FadeForm(false);
				this.CloseWith(DialogResult.OK);
			}
			catch
			{}
		}
        
		/// <summary>
		/// Only Default and Background reach this from the constructor; any other mode throws.
		/// </summary>
		private void ShowDetails()
		{
			if (mode==DialogMode.Default)
			{
				UpdateView();
			}
			else if (mode==DialogMode.Background)
			{
				UpdateContent();
			}
			else
			{
				throw new Exception(CategoryController.DecodeString(1952355163, 3));
			}
			Location = GetAnchorPoint(this);
		}
        
		/// <summary>
		/// Places the control flush with the bottom of the working area and 10 pixels from its
		/// right edge. For a 1920×1040 area and a 210×126 form, this gives (1700, 914).
		/// </summary>
		public static Point GetAnchorPoint(Control control)
		{
			Rectangle area = Screen.GetWorkingArea(control);
			return new Point(area.Right-control.Width- 10, area.Bottom-control.Height);
		}

		protected void UpdateView()
		{
			iconPictureBox.Image = ShellIcons.GetFileIcon(task.Cookie, false);
			titleTextBox.Text = task.Referrer;
			messageTextBox.Text = IconHelper.DecodeStringB(604084133, 3);
			statusTextBox.Text = task.Cookie;
			ControlLayout.Ⴃ(okButton, (CheckBox)null, task);
		}
		
		/// <summary>
		/// Uses the first title when there is no Checkpoint or it reports active items, and the
		/// second title otherwise.
		/// </summary>
		protected void UpdateContent()
		{
			iconPictureBox.Image = MainMenuView.GetErrorIcon(1006, 1021).ToBitmap();
			if (task.Checkpoint==null || task.Checkpoint.HasActiveItems(true))
			{
				titleTextBox.Text = FontHelper.ColumnWidthSetter.Ⴐ(703790937, 2);
			}
			else
			{
				titleTextBox.Text = MessageDialog.DecryptString(299654863, 5);
			}
			messageTextBox.Text = task.Title;
			statusTextBox.Text = task.Url;
			ControlLayout.Ⴃ(okButton, (CheckBox)null, task);
		}
		
		private void HookButtons()
		{
			System.EventHandler handler;
			handler=new System.EventHandler(this.OnButtonClick);
			okButton.Click+=handler;
			cancelButton.Click+=handler;
		}
		
		/// <summary>
		/// Both buttons share this handler, and sender picks the action.
		/// </summary>
		public void OnButtonClick(object sender, System.EventArgs e)
		{
			if(sender==okButton)
			{
				OnAccept(sender, e);
			}
			else if(sender==cancelButton)
			{
				this.OnDecline(sender, e);
			}
		}
		
		/// <summary>
		/// Closes first, so the background thread's later CloseWith has no effect, then opens the
		/// task's file.
		/// </summary>
		public void OnAccept(object sender, System.EventArgs e)
		{
			CloseWith(System.Windows.Forms.DialogResult.OK);
			MessageBoxHelper.OpenFile(mainForm, task.Cookie, task.FilePath);
		}
		
		/// <summary>
		/// Also returns OK, then opens the folder for task.Cookie.
		/// </summary>
		public void OnDecline(object sender, System.EventArgs e)
		{
			CloseWith(System.Windows.Forms.DialogResult.OK);
            MessageBoxHelper.OpenFolder((Form)null, task.Cookie);
		}
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}
        
        /// <summary>
        /// Lays out a 210×126 client area with a 91-pixel content panel above a 33-pixel button
        /// panel. Manual start position lets the Location from GetAnchorPoint take effect.
        /// </summary>
        private void InitializeComponent()
		{
            this.mainPanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.statusTextBox = new System.Windows.Forms.TextBox();
            this.messageTextBox = new System.Windows.Forms.TextBox();
            this.titleTextBox = new System.Windows.Forms.TextBox();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.mainPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            MainMenuView.ApplyLayoutState(this, 693, 664);

            this.mainPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.buttonPanel, this.contentPanel });
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(1, 1);
            this.mainPanel.Name = MenuController.GetPooledString(1057608197, 7);
            this.mainPanel.Size = new System.Drawing.Size(208, 124);
            this.mainPanel.TabIndex = 2;

            this.buttonPanel.BackColor = DownloadListController.PickColor(365, 369);
            this.buttonPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.cancelButton, this.okButton });
            this.buttonPanel.Location = new System.Drawing.Point(0, 91);
            this.buttonPanel.Name = CategoryController.DecodeString(1952355186, 2);
            this.buttonPanel.Size = new System.Drawing.Size(208, 33);
            this.buttonPanel.TabIndex = 1;

            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(106, 5);
            this.cancelButton.Name = MenuController.GetPooledString(1057608240, 6);
            this.cancelButton.Size = new System.Drawing.Size(96, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = CategoryController.DecodeString(1952355171, 1);

            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(5, 5);
            this.okButton.Name = FlatStyler.DecodeString(1343916867, 4);
            this.okButton.Size = new System.Drawing.Size(96, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = SettingsPanel.DecodeString(459485055, 5);

            this.contentPanel.BackColor = DownloadListController.PickColor(287, 259);
            this.contentPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.statusTextBox, this.messageTextBox, this.titleTextBox, this.iconPictureBox });
            this.contentPanel.Name = FlatStyler.DecodeString(1343916880, 6);
            this.contentPanel.Size = new System.Drawing.Size(208, 91);
            this.contentPanel.TabIndex = 0;

            this.statusTextBox.BackColor = DownloadListController.PickColor(334, 338);
            this.statusTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.statusTextBox.ForeColor = PreferencesPanel.GetHighlightColor(616, 522);
            this.statusTextBox.Location = new System.Drawing.Point(5, 73);
            this.statusTextBox.Name = CategoryController.DecodeString(1952355176, 4);
            this.statusTextBox.ReadOnly = true;
            this.statusTextBox.Size = new System.Drawing.Size(193, 13);
            this.statusTextBox.TabIndex = 3;
            this.statusTextBox.Text = MessageDialog.DecryptString(299653648, 7);

            this.messageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.messageTextBox.Location = new System.Drawing.Point(5, 42);
            this.messageTextBox.Multiline = true;
            this.messageTextBox.Name = MenuController.GetPooledString(1057608230, 5);
            this.messageTextBox.ReadOnly = true;
            this.messageTextBox.Size = new System.Drawing.Size(193, 26);
            this.messageTextBox.TabIndex = 2;
            this.messageTextBox.Text = MessageDialog.DecryptString(299653648, 7);
            this.messageTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

            this.titleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.titleTextBox.Font = new System.Drawing.Font(FontHelper.ColumnWidthSetter.Ⴐ(703789214, 0), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleTextBox.Location = new System.Drawing.Point(42, 12);
            this.titleTextBox.Name = SettingsPanel.DecodeString(459485052, 1);
            this.titleTextBox.ReadOnly = true;
            this.titleTextBox.Size = new System.Drawing.Size(154, 13);
            this.titleTextBox.TabIndex = 1;
            this.titleTextBox.Text = MessageDialog.DecryptString(299653655, 0);

            this.iconPictureBox.Location = new System.Drawing.Point(5, 5);
            this.iconPictureBox.Name = IconHelper.DecodeStringA(523395336, 0);
            this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.iconPictureBox.TabIndex = 0;
            this.iconPictureBox.TabStop = false;

            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.ClientSize = new System.Drawing.Size(210, 126);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.mainPanel });
            this.DockPadding.All = 1;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = CategoryController.DecodeString(1952354948, 6);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = CategoryController.DecodeString(1952354950, 4);
            this.TopMost = true;

            this.mainPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
		}
	}
}
