using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// Progress window of one download. DownloadController fills its controls, and
	/// FolderSelectionPresenter handles its buttons. The details part (connection list and
	/// segment bar) is hidden until the details button is pressed.
	/// </summary>
	public partial class ControlLayout : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Label urlLabel;
		public System.Windows.Forms.Label statusLabel;
		public System.Windows.Forms.Label sizeLabel;
		public System.Windows.Forms.Label resumeLabel;
		public System.Windows.Forms.Label fileLabel;
		public System.Windows.Forms.Label progressLabel;
		public System.Windows.Forms.Label nameLabel;
		public System.Windows.Forms.ProgressBar progressBar;
		public System.Windows.Forms.CheckBox openCheckBox;
		public System.Windows.Forms.CheckBox openFolderCheckBox;
		public System.Windows.Forms.CheckBox closeCheckBox;
		public System.Windows.Forms.Button detailsButton;
		public System.Windows.Forms.Button openButton;
		public System.Windows.Forms.Button openFolderButton;
		public System.Windows.Forms.Button stopButton;
		public System.Windows.Forms.Button closeButton;
		public System.Windows.Forms.ListView connectionsListView;
		public ProgressBar2 graphPanel;
		private System.Windows.Forms.Label urlCaption;
		private System.Windows.Forms.Label statusCaption;
		private System.Windows.Forms.Label sizeCaption;
		private System.Windows.Forms.Label resumeCaption;
		private System.Windows.Forms.Label fileCaption;
		private System.Windows.Forms.Label progressCaption;
		private System.Windows.Forms.Label nameCaption;
		private System.Windows.Forms.ColumnHeader numberColumn;
		private System.Windows.Forms.ColumnHeader bytesColumn;
		private System.Windows.Forms.ColumnHeader stateColumn;

		private System.ComponentModel.Container components = null;

		private MainForm2 mainForm;
		private DownloadTask task;
		private DownloadController updater;
		private FolderSelectionPresenter presenter;
		private bool detailsVisible = false;
		// Height of the details part, taken off the window while the details are hidden.
		private const int DetailsHeight = 170;

		public ControlLayout(MainForm2 mainForm, DownloadTask task)
		{
			this.mainForm = mainForm;
			this.task = task;
			InitializeComponent();
			this.Icon = mainForm.Icon;
			this.updater = new DownloadController(this);
			this.presenter = new FolderSelectionPresenter(mainForm, this);
			EventHandler handler = new EventHandler(this.presenter.OnChanged);
			detailsButton.Click += handler;
			openButton.Click += handler;
			openFolderButton.Click += handler;
			stopButton.Click += handler;
			closeButton.Click += handler;
			// The window starts with the details part hidden.
			this.Height -= DetailsHeight;
			connectionsListView.Visible = false;
			graphPanel.Visible = false;
			UpdateOpenButton(openButton, openCheckBox, task);
			this.updater.Run();
		}

		public DownloadTask GetTask()
		{
			return task;
		}

		/// <summary>
		/// True while the details part is shown; the connection list and the segment bar are only
		/// refreshed then.
		/// </summary>
		public bool HasChanges()
		{
			return detailsVisible;
		}

		public void SetCaption(string text)
		{
			this.Text = text;
		}

		public void ShowDetails()
		{
			detailsVisible = !detailsVisible;
			if (detailsVisible)
			{
				this.Height += DetailsHeight;
				detailsButton.Text = "<< Details";
			}
			else
			{
				this.Height -= DetailsHeight;
				detailsButton.Text = "Details >>";
			}
			connectionsListView.Visible = detailsVisible;
			graphPanel.Visible = detailsVisible;
			updater.Run();
		}

		public Button DetailsButton
		{
			get { return detailsButton; }
		}

		public Button OpenButton
		{
			get { return openButton; }
		}

		public Button OpenFolderButton
		{
			get { return openFolderButton; }
		}

		public Button RemoveButton
		{
			get { return stopButton; }
		}

		public Button StopButton
		{
			get { return stopButton; }
		}

		public Button CloseButton
		{
			get { return closeButton; }
		}

		public Button ActionButton
		{
			get { return openButton; }
		}

		public CheckBox ActionArgs
		{
			get { return openCheckBox; }
		}

		public DownloadController ProgressView
		{
			get { return updater; }
		}

		public IRunnable Runner
		{
			get { return updater; }
		}

		public DownloadController Monitor
		{
			get { return updater; }
		}

		public DownloadController pr
		{
			get { return updater; }
		}

		/// <summary>
		/// Shows the window of the task, creating it when the task has none yet, so each download
		/// has at most one progress window.
		/// </summary>
		public static void ShowWindow(DownloadTask task, MainForm2 mainForm)
		{
			ControlLayout layout = (task.Queue == null) ? new ControlLayout(mainForm, task) : task.Queue;
			layout.Show();
			layout.BringToFront();
			layout.Activate();
			task.Queue = layout;
		}

		public static void Ⴅ(DownloadTask task, MainForm2 mainForm)
		{
			ShowWindow(task, mainForm);
		}

		/// <summary>
		/// The open control is enabled only while the downloaded file exists. Its check box (may
		/// be null) stays usable while the download is unfinished, so opening can be chosen in
		/// advance; for a finished download it follows the file. The control is a Button or a
		/// MenuItem.
		/// </summary>
		public static void UpdateOpenButton(object control, CheckBox checkBox, DownloadTask task)
		{
			bool enabled = task.Cookie != null && File.Exists(task.Cookie);
			if (control is Control)
				((Control)control).Enabled = enabled;
			else if (control is MenuItem)
				((MenuItem)control).Enabled = enabled;
			if (checkBox != null)
				checkBox.Enabled = enabled || task.State != DownloadTask.TaskState.Completed;
		}

		public static void Ⴃ(object control, CheckBox checkBox, DownloadTask task)
		{
			UpdateOpenButton(control, checkBox, task);
		}

		public static void Bind(Button button, CheckBox checkBox, DownloadTask task)
		{
			UpdateOpenButton(button, checkBox, task);
		}

		public static void EnableControls(Button button, CheckBox checkBox, DownloadTask task)
		{
			UpdateOpenButton(button, checkBox, task);
		}

		/// <summary>
		/// A window closed from its title bar is unlinked from the task, so the next ShowWindow
		/// builds a new one.
		/// </summary>
		private void OnClosed(object sender, EventArgs e)
		{
			if (task.Queue == this)
				task.Queue = null;
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.urlCaption = new System.Windows.Forms.Label();
			this.urlLabel = new System.Windows.Forms.Label();
			this.statusCaption = new System.Windows.Forms.Label();
			this.statusLabel = new System.Windows.Forms.Label();
			this.sizeCaption = new System.Windows.Forms.Label();
			this.sizeLabel = new System.Windows.Forms.Label();
			this.resumeCaption = new System.Windows.Forms.Label();
			this.resumeLabel = new System.Windows.Forms.Label();
			this.progressCaption = new System.Windows.Forms.Label();
			this.progressLabel = new System.Windows.Forms.Label();
			this.fileCaption = new System.Windows.Forms.Label();
			this.fileLabel = new System.Windows.Forms.Label();
			this.nameCaption = new System.Windows.Forms.Label();
			this.nameLabel = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.openCheckBox = new System.Windows.Forms.CheckBox();
			this.openFolderCheckBox = new System.Windows.Forms.CheckBox();
			this.closeCheckBox = new System.Windows.Forms.CheckBox();
			this.detailsButton = new System.Windows.Forms.Button();
			this.openButton = new System.Windows.Forms.Button();
			this.openFolderButton = new System.Windows.Forms.Button();
			this.stopButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.connectionsListView = new System.Windows.Forms.ListView();
			this.numberColumn = new System.Windows.Forms.ColumnHeader();
			this.bytesColumn = new System.Windows.Forms.ColumnHeader();
			this.stateColumn = new System.Windows.Forms.ColumnHeader();
			this.graphPanel = new ProgressBar2(this.task);
			this.SuspendLayout();
			// 
			// urlCaption
			// 
			this.urlCaption.Location = new System.Drawing.Point(10, 10);
			this.urlCaption.Name = "urlCaption";
			this.urlCaption.Size = new System.Drawing.Size(90, 18);
			this.urlCaption.TabIndex = 0;
			this.urlCaption.Text = "Address:";
			// 
			// urlLabel
			// 
			this.urlLabel.Location = new System.Drawing.Point(100, 10);
			this.urlLabel.Name = "urlLabel";
			this.urlLabel.Size = new System.Drawing.Size(345, 18);
			this.urlLabel.TabIndex = 1;
			// 
			// statusCaption
			// 
			this.statusCaption.Location = new System.Drawing.Point(10, 30);
			this.statusCaption.Name = "statusCaption";
			this.statusCaption.Size = new System.Drawing.Size(90, 18);
			this.statusCaption.TabIndex = 2;
			this.statusCaption.Text = "Status:";
			// 
			// statusLabel
			// 
			this.statusLabel.Location = new System.Drawing.Point(100, 30);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(345, 18);
			this.statusLabel.TabIndex = 3;
			// 
			// sizeCaption
			// 
			this.sizeCaption.Location = new System.Drawing.Point(10, 50);
			this.sizeCaption.Name = "sizeCaption";
			this.sizeCaption.Size = new System.Drawing.Size(90, 18);
			this.sizeCaption.TabIndex = 4;
			this.sizeCaption.Text = "Size:";
			// 
			// sizeLabel
			// 
			this.sizeLabel.Location = new System.Drawing.Point(100, 50);
			this.sizeLabel.Name = "sizeLabel";
			this.sizeLabel.Size = new System.Drawing.Size(345, 18);
			this.sizeLabel.TabIndex = 5;
			// 
			// resumeCaption
			// 
			this.resumeCaption.Location = new System.Drawing.Point(10, 70);
			this.resumeCaption.Name = "resumeCaption";
			this.resumeCaption.Size = new System.Drawing.Size(90, 18);
			this.resumeCaption.TabIndex = 6;
			this.resumeCaption.Text = "Resume:";
			// 
			// resumeLabel
			// 
			this.resumeLabel.Location = new System.Drawing.Point(100, 70);
			this.resumeLabel.Name = "resumeLabel";
			this.resumeLabel.Size = new System.Drawing.Size(345, 18);
			this.resumeLabel.TabIndex = 7;
			// 
			// progressCaption
			// 
			this.progressCaption.Location = new System.Drawing.Point(10, 90);
			this.progressCaption.Name = "progressCaption";
			this.progressCaption.Size = new System.Drawing.Size(90, 18);
			this.progressCaption.TabIndex = 8;
			this.progressCaption.Text = "Received:";
			// 
			// progressLabel
			// 
			this.progressLabel.Location = new System.Drawing.Point(100, 90);
			this.progressLabel.Name = "progressLabel";
			this.progressLabel.Size = new System.Drawing.Size(345, 18);
			this.progressLabel.TabIndex = 9;
			// 
			// fileCaption
			// 
			this.fileCaption.Location = new System.Drawing.Point(10, 110);
			this.fileCaption.Name = "fileCaption";
			this.fileCaption.Size = new System.Drawing.Size(90, 18);
			this.fileCaption.TabIndex = 10;
			this.fileCaption.Text = "Rate:";
			// 
			// fileLabel
			// 
			this.fileLabel.Location = new System.Drawing.Point(100, 110);
			this.fileLabel.Name = "fileLabel";
			this.fileLabel.Size = new System.Drawing.Size(345, 18);
			this.fileLabel.TabIndex = 11;
			// 
			// nameCaption
			// 
			this.nameCaption.Location = new System.Drawing.Point(10, 130);
			this.nameCaption.Name = "nameCaption";
			this.nameCaption.Size = new System.Drawing.Size(90, 18);
			this.nameCaption.TabIndex = 12;
			this.nameCaption.Text = "Time left:";
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(100, 130);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(345, 18);
			this.nameLabel.TabIndex = 13;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(10, 155);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(435, 18);
			this.progressBar.TabIndex = 14;
			// 
			// openCheckBox
			// 
			this.openCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.openCheckBox.Location = new System.Drawing.Point(10, 180);
			this.openCheckBox.Name = "openCheckBox";
			this.openCheckBox.Size = new System.Drawing.Size(140, 20);
			this.openCheckBox.TabIndex = 15;
			this.openCheckBox.Text = "Open when done";
			// 
			// openFolderCheckBox
			// 
			this.openFolderCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.openFolderCheckBox.Location = new System.Drawing.Point(155, 180);
			this.openFolderCheckBox.Name = "openFolderCheckBox";
			this.openFolderCheckBox.Size = new System.Drawing.Size(150, 20);
			this.openFolderCheckBox.TabIndex = 16;
			this.openFolderCheckBox.Text = "Open folder when done";
			// 
			// closeCheckBox
			// 
			this.closeCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.closeCheckBox.Location = new System.Drawing.Point(310, 180);
			this.closeCheckBox.Name = "closeCheckBox";
			this.closeCheckBox.Size = new System.Drawing.Size(140, 20);
			this.closeCheckBox.TabIndex = 17;
			this.closeCheckBox.Text = "Close when done";
			// 
			// detailsButton
			// 
			this.detailsButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.detailsButton.Location = new System.Drawing.Point(10, 208);
			this.detailsButton.Name = "detailsButton";
			this.detailsButton.Size = new System.Drawing.Size(81, 23);
			this.detailsButton.TabIndex = 18;
			this.detailsButton.Text = "Details >>";
			// 
			// openButton
			// 
			this.openButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.openButton.Location = new System.Drawing.Point(98, 208);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(81, 23);
			this.openButton.TabIndex = 19;
			this.openButton.Text = "Open";
			// 
			// openFolderButton
			// 
			this.openFolderButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.openFolderButton.Location = new System.Drawing.Point(186, 208);
			this.openFolderButton.Name = "openFolderButton";
			this.openFolderButton.Size = new System.Drawing.Size(81, 23);
			this.openFolderButton.TabIndex = 20;
			this.openFolderButton.Text = "Open folder";
			// 
			// stopButton
			// 
			this.stopButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.stopButton.Location = new System.Drawing.Point(274, 208);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(81, 23);
			this.stopButton.TabIndex = 21;
			this.stopButton.Text = "Pause";
			// 
			// closeButton
			// 
			this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.closeButton.Location = new System.Drawing.Point(362, 208);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(81, 23);
			this.closeButton.TabIndex = 22;
			this.closeButton.Text = "Close";
			// 
			// graphPanel
			// 
			this.graphPanel.Location = new System.Drawing.Point(10, 240);
			this.graphPanel.Name = "graphPanel";
			this.graphPanel.Size = new System.Drawing.Size(435, 16);
			this.graphPanel.TabIndex = 23;
			// 
			// numberColumn
			// 
			this.numberColumn.Text = "#";
			this.numberColumn.Width = 40;
			// 
			// bytesColumn
			// 
			this.bytesColumn.Text = "Bytes";
			this.bytesColumn.Width = 150;
			// 
			// stateColumn
			// 
			this.stateColumn.Text = "State";
			this.stateColumn.Width = 220;
			// 
			// connectionsListView
			// 
			this.connectionsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.numberColumn,
				this.bytesColumn,
				this.stateColumn});
			this.connectionsListView.FullRowSelect = true;
			this.connectionsListView.Location = new System.Drawing.Point(10, 262);
			this.connectionsListView.Name = "connectionsListView";
			this.connectionsListView.Size = new System.Drawing.Size(435, 130);
			this.connectionsListView.TabIndex = 24;
			this.connectionsListView.View = System.Windows.Forms.View.Details;
			// 
			// ControlLayout
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(455, 402);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.connectionsListView,
				this.graphPanel,
				this.closeButton,
				this.stopButton,
				this.openFolderButton,
				this.openButton,
				this.detailsButton,
				this.closeCheckBox,
				this.openFolderCheckBox,
				this.openCheckBox,
				this.progressBar,
				this.nameLabel,
				this.nameCaption,
				this.fileLabel,
				this.fileCaption,
				this.progressLabel,
				this.progressCaption,
				this.resumeLabel,
				this.resumeCaption,
				this.sizeLabel,
				this.sizeCaption,
				this.statusLabel,
				this.statusCaption,
				this.urlLabel,
				this.urlCaption});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ControlLayout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closed += new System.EventHandler(this.OnClosed);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
