/*
 * Shows one DownloadTask's properties in a fixed-size dialog and writes the edited values back
 * into that same object. The constructor builds the controls, then LoadSettings fills them from
 * the task and, when the task has a title, grows the form to fit it. OnOkClick copies the edited
 * fields back into the task and asks the main form to refresh. The static ShowOnNewThread may, at
 * most once per process, start a background update check whose callback resets settings and
 * relaunches the executable.
 */
namespace App.Settings
{

/// <summary>
/// 
/// Dialog showing the properties of a download.
/// 
/// </summary>
public class EntryDialog : System.Windows.Forms.Form
{

	/// <summary>
	/// Starts at 0 and is set to 1 by the first ShowOnNewThread call, so only that first call can
	/// start the background check.
	/// </summary>
	static internal int launchState = 0;

	private System.Windows.Forms.PictureBox iconPictureBox;
	private System.Windows.Forms.TextBox fileNameTextBox;
	private System.Windows.Forms.GroupBox topSeparator;
	private System.Windows.Forms.Label typeLabel;
	private System.Windows.Forms.TextBox typeTextBox;
	private System.Windows.Forms.Label downloadedLabel;
	private System.Windows.Forms.TextBox downloadedTextBox;
	private System.Windows.Forms.Label sizeLabel;
	private System.Windows.Forms.TextBox sizeTextBox;
	private System.Windows.Forms.GroupBox fileSeparator;
	private System.Windows.Forms.Label saveToLabel;
	private System.Windows.Forms.Label urlLabel;
	private System.Windows.Forms.TextBox urlTextBox;
	private System.Windows.Forms.Label userAgentLabel;
	private System.Windows.Forms.Label proxyLabel;
	private System.Windows.Forms.TextBox proxyTextBox;
	private System.Windows.Forms.GroupBox loginSeparator;
	private System.Windows.Forms.Label userNameLabel;
	private System.Windows.Forms.TextBox userNameTextBox;
	private System.Windows.Forms.Label passwordLabel;
	private System.Windows.Forms.TextBox passwordTextBox;
	private System.Windows.Forms.GroupBox dateSeparator;
	private System.Windows.Forms.Label createdLabel;
	private System.Windows.Forms.TextBox createdTextBox;
	private System.Windows.Forms.Label modifiedLabel;
	private System.Windows.Forms.TextBox modifiedTextBox;
	private System.Windows.Forms.Button startButton;
	private System.Windows.Forms.Button openButton;
	private System.Windows.Forms.Button okButton;
	private System.Windows.Forms.Button cancelButton;
	private System.Windows.Forms.GroupBox buttonSeparator;
	private System.Windows.Forms.TextBox savePathTextBox;
	private System.Windows.Forms.Button browseButton;
	private System.Windows.Forms.TextBox userAgentTextBox;
	private System.Windows.Forms.CheckBox loginCheckBox;
	private System.Windows.Forms.TextBox titleTextBox;
	/// <summary>
	/// The dialog edits this object in place rather than a copy, and GetSettings returns this same
	/// reference.
	/// </summary>
	private DownloadTask task;
	private System.Windows.Forms.Label identifierLabel;
	private System.Windows.Forms.TextBox identifierTextBox;
	private System.Windows.Forms.Button identifierButton;
	private MainForm2 mainForm;
	/// <summary>
	/// 
	/// Required designer variable.
	/// 
	/// </summary>
	private System.ComponentModel.Container components = null;

	/// <summary>
	/// 
	/// Creates the dialog for a download.
	/// 
	/// </summary>
	/// <param name="task"></param>
	/// <param name="mainForm"> </param>
	public EntryDialog(DownloadTask task, MainForm2 mainForm)
	{
		this.task = task;
		this.mainForm = mainForm;
		InitializeComponent();
		// InitializeComponent sets CenterParent; a form with no parent is centred on the screen
		// instead.
		if (Parent == null)
		{
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		}
		// Must follow InitializeComponent, because LoadSettings writes into controls created
		// there.
		LoadSettings(task);
		Icon = mainForm.Icon;
		ControlLayout.Bind(startButton, null, task);
		// AcceptButton is okButton, so the dialog opens with focus on OK.
		ActiveControl = (System.Windows.Forms.Control)AcceptButton;
		System.GC.Collect();
	}

	/// <summary>
	/// 
	/// Shows the values of a download.
	/// 
	/// </summary>
	/// <param name="task"></param>
	public void LoadSettings(DownloadTask task)
	{
		int previousTop;
		int buttonTop;
		System.Drawing.Point location;
		int lineCount;
		System.Drawing.Size size;
		// With no task the designer defaults stay in place and the title area is not laid out.
		if (task == null)
		{
			return;
		}
		// If the icon lookup throws, the picture box stays empty and loading goes on.
		try
		{
			iconPictureBox.Image = ShellIcons.GetFileIcon(task.Cookie, false);
		}
		catch (System.Exception)
		{
		}
		// The file-name box shows Referrer and the save-path box shows Cookie; OnOkClick writes
		// the same pair back.
		fileNameTextBox.Text = task.Referrer;
		urlTextBox.Text = task.Url;
		savePathTextBox.Text = task.Cookie;
		userAgentTextBox.Text = task.UserAgent;
		// When the progress text equals one fixed string, a single fixed suffix is shown;
		// otherwise the progress text is wrapped between two fixed strings.
		downloadedTextBox.Text = string.Concat(task.DownloadedBytes.ToString(), IconHelper.DecodeStringB(604084343, 2), task.GetProgressText() == MessageDialog.DecryptString(299653650, 5) ? MessageDialog.DecryptString(299653649, 6) : string.Concat(AboutForm.DecodeString(2059394014, 0), task.GetProgressText(), MessageDialog.DecryptString(299652207, 8)));
		// A TotalBytes of -1 gets one fixed suffix; any other value appears as a number between
		// two fixed strings, e.g. 2048 gives size text, a prefix, "2048" and a suffix.
		sizeTextBox.Text = string.Concat(task.GetTotalSizeText(), task.TotalBytes == -1L ? MessageDialog.DecryptString(299653663, 8) : string.Concat(AboutForm.DecodeString(2059394006, 4), task.TotalBytes, SettingsPanel.DecodeString(459482960, 3)));
		typeTextBox.Text = ShellIcons.GetFileTypeName(task.Cookie);
		createdTextBox.Text = task.GetCreatedAtText();
		modifiedTextBox.Text = task.GetModifiedAtText();
		userNameTextBox.Text = task.Mirror;
		passwordTextBox.Text = task.Signature;
		proxyTextBox.Text = task.Proxy;
		identifierTextBox.Text = task.Identifier;
		loginCheckBox.Checked = task.IsVerified;
		// Setting Checked to the value it already has raises no CheckedChanged, so the read-only
		// state of the credential boxes is synced here by hand.
		OnLoginCheckedChanged(null, null);
		// Start is enabled only when the task state is Completed.
		startButton.Enabled = task.State == DownloadTask.TaskState.Completed;
		titleTextBox.Hide();
		// A missing title, or one equal to the fixed string, leaves the title box hidden and the
		// buttons at their designed positions.
		if (task.Title == null || task.Title == MessageDialog.DecryptString(299653649, 6))
		{
			return;
		}
		MainMenuView.ApplyLayoutState(titleTextBox, 483, 461);
		titleTextBox.Text = string.Concat(CategoryController.DecodeString(1952357188, 8), task.Title);
		size = Size;
		location = titleTextBox.Location;
		// The width is set before counting lines because wrapping depends on it; e.g. a form width
		// of 450 with X = 10 gives 450 - 20 - 5 = 425.
		titleTextBox.Width = size.Width - location.X * 2 - 5;
		lineCount = FontHelper.GetLineCount(titleTextBox.Handle);
		// The cast truncates before multiplying: a font size of 8.25 gives 13, and 3 lines give a
		// height of 39.
		titleTextBox.Height = (int)(titleTextBox.Font.Size + 5f) * lineCount;
		location = cancelButton.Location;
		previousTop = location.Y;
		location = titleTextBox.Location;
		size = titleTextBox.Size;
		// For a title at Y 406 and 39 high, the buttons move to 460; with Cancel at 407, Height
		// grows by 53.
		buttonTop = location.Y + size.Height + 15;
		cancelButton.Location = new System.Drawing.Point(cancelButton.Location.X, buttonTop);
		okButton.Location = new System.Drawing.Point(okButton.Location.X, buttonTop);
		startButton.Location = new System.Drawing.Point(startButton.Location.X, buttonTop);
		openButton.Location = new System.Drawing.Point(openButton.Location.X, buttonTop);
		Height += buttonTop - previousTop;
	}

	/// <summary>
	/// 
	/// Returns the download.
	/// 
	/// </summary>
	public DownloadTask GetSettings()
	{
		return task;
	}

	/// <summary>
	/// 
	/// Releases the unmanaged resources used by the dialog
	/// and optionally releases the managed resources.
	/// 
	/// </summary>
	/// <param name="disposing"><b>true</b> to release 
	/// both managed and unmanaged resources; 
	/// <b>false</b> to release only unmanaged resources.
	/// </param>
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
	/// 
	/// <p>
	/// Required method for Designer support 
	/// - do not modify 
	/// the contents of this method 
	/// with the code editor.
	/// </p>
	/// 
	/// </summary>
	private void InitializeComponent()
	{
		iconPictureBox = new System.Windows.Forms.PictureBox();
		fileNameTextBox = new System.Windows.Forms.TextBox();
		topSeparator = new System.Windows.Forms.GroupBox();
		typeLabel = new System.Windows.Forms.Label();
		typeTextBox = new System.Windows.Forms.TextBox();
		downloadedLabel = new System.Windows.Forms.Label();
		downloadedTextBox = new System.Windows.Forms.TextBox();
		sizeLabel = new System.Windows.Forms.Label();
		sizeTextBox = new System.Windows.Forms.TextBox();
		fileSeparator = new System.Windows.Forms.GroupBox();
		saveToLabel = new System.Windows.Forms.Label();
		savePathTextBox = new System.Windows.Forms.TextBox();
		browseButton = new System.Windows.Forms.Button();
		urlLabel = new System.Windows.Forms.Label();
		urlTextBox = new System.Windows.Forms.TextBox();
		userAgentLabel = new System.Windows.Forms.Label();
		userAgentTextBox = new System.Windows.Forms.TextBox();
		proxyLabel = new System.Windows.Forms.Label();
		proxyTextBox = new System.Windows.Forms.TextBox();
		loginSeparator = new System.Windows.Forms.GroupBox();
		loginCheckBox = new System.Windows.Forms.CheckBox();
		userNameLabel = new System.Windows.Forms.Label();
		userNameTextBox = new System.Windows.Forms.TextBox();
		passwordLabel = new System.Windows.Forms.Label();
		passwordTextBox = new System.Windows.Forms.TextBox();
		dateSeparator = new System.Windows.Forms.GroupBox();
		createdLabel = new System.Windows.Forms.Label();
		createdTextBox = new System.Windows.Forms.TextBox();
		modifiedLabel = new System.Windows.Forms.Label();
		modifiedTextBox = new System.Windows.Forms.TextBox();
		startButton = new System.Windows.Forms.Button();
		openButton = new System.Windows.Forms.Button();
		okButton = new System.Windows.Forms.Button();
		cancelButton = new System.Windows.Forms.Button();
		buttonSeparator = new System.Windows.Forms.GroupBox();
		titleTextBox = new System.Windows.Forms.TextBox();
		identifierLabel = new System.Windows.Forms.Label();
		identifierTextBox = new System.Windows.Forms.TextBox();
		identifierButton = new System.Windows.Forms.Button();
		MainMenuView.ApplyLayoutState(this, 471, 506);
		iconPictureBox.Location = new System.Drawing.Point(10, 10);
		iconPictureBox.Name = IconHelper.DecodeStringA(523395341, 5);
		iconPictureBox.Size = new System.Drawing.Size(32, 32);
		iconPictureBox.TabIndex = 0;
		iconPictureBox.TabStop = false;
		fileNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		fileNameTextBox.Location = new System.Drawing.Point(88, 16);
		fileNameTextBox.Name = SettingsPanel.DecodeString(459482953, 0);
		fileNameTextBox.ReadOnly = true;
		fileNameTextBox.Size = new System.Drawing.Size(347, 13);
		fileNameTextBox.TabIndex = 1;
		fileNameTextBox.Text = MessageDialog.DecryptString(299653650, 5);
		topSeparator.Location = new System.Drawing.Point(10, 52);
		topSeparator.Name = IconHelper.DecodeStringB(604082484, 5);
		topSeparator.Size = new System.Drawing.Size(425, 2);
		topSeparator.TabIndex = 2;
		topSeparator.TabStop = false;
		typeLabel.Location = new System.Drawing.Point(10, 64);
		typeLabel.Name = MessageDialog.DecryptString(299653368, 0);
		typeLabel.Size = new System.Drawing.Size(76, 13);
		typeLabel.TabIndex = 3;
		typeLabel.Text = EditorForm.GetText(1575954832, 7);
		typeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		typeTextBox.Location = new System.Drawing.Point(88, 64);
		typeTextBox.Name = IconHelper.DecodeStringA(523397203, 7);
		typeTextBox.ReadOnly = true;
		typeTextBox.Size = new System.Drawing.Size(347, 13);
		typeTextBox.TabIndex = 4;
		typeTextBox.Text = MessageDialog.DecryptString(299653653, 2);
		downloadedLabel.Location = new System.Drawing.Point(10, 87);
		downloadedLabel.Name = AboutForm.DecodeString(2059391167, 7);
		downloadedLabel.Size = new System.Drawing.Size(76, 13);
		downloadedLabel.TabIndex = 5;
		downloadedLabel.Text = MessageDialog.DecryptString(299653065, 7);
		downloadedTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		downloadedTextBox.Location = new System.Drawing.Point(88, 87);
		downloadedTextBox.Name = SettingsPanel.DecodeString(459482683, 3);
		downloadedTextBox.ReadOnly = true;
		downloadedTextBox.Size = new System.Drawing.Size(347, 13);
		downloadedTextBox.TabIndex = 6;
		downloadedTextBox.Text = MessageDialog.DecryptString(299653654, 1);
		sizeLabel.Location = new System.Drawing.Point(10, 110);
		sizeLabel.Name = IconHelper.DecodeStringA(523397081, 5);
		sizeLabel.Size = new System.Drawing.Size(76, 13);
		sizeLabel.TabIndex = 7;
		sizeLabel.Text = EditorForm.GetText(1575954819, 4);
		sizeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		sizeTextBox.Location = new System.Drawing.Point(88, 110);
		sizeTextBox.Name = IconHelper.DecodeStringA(523397154, 4);
		sizeTextBox.ReadOnly = true;
		sizeTextBox.Size = new System.Drawing.Size(347, 13);
		sizeTextBox.TabIndex = 8;
		sizeTextBox.Text = MessageDialog.DecryptString(299653652, 3);
		fileSeparator.Location = new System.Drawing.Point(10, 133);
		fileSeparator.Name = FlatStyler.DecodeString(1343916943, 4);
		fileSeparator.Size = new System.Drawing.Size(425, 2);
		fileSeparator.TabIndex = 9;
		fileSeparator.TabStop = false;
		saveToLabel.Location = new System.Drawing.Point(10, 145);
		saveToLabel.Name = EditorForm.GetText(1575952410, 1);
		saveToLabel.Size = new System.Drawing.Size(76, 20);
		saveToLabel.TabIndex = 10;
		saveToLabel.Text = AboutForm.DecodeString(2059393999, 6);
		saveToLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		savePathTextBox.Location = new System.Drawing.Point(88, 145);
		savePathTextBox.Name = CategoryController.DecodeString(1952355542, 6);
		savePathTextBox.ReadOnly = true;
		savePathTextBox.Size = new System.Drawing.Size(278, 20);
		savePathTextBox.TabIndex = 11;
		savePathTextBox.Text = MessageDialog.DecryptString(299653650, 5);
		browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		browseButton.Location = new System.Drawing.Point(371, 145);
		browseButton.Name = SettingsPanel.DecodeString(459484299, 5);
		browseButton.Size = new System.Drawing.Size(64, 20);
		browseButton.TabIndex = 12;
		browseButton.Text = MenuController.GetPooledString(1057609353, 2);
		browseButton.Click += new System.EventHandler(OnBrowseClick);
		urlLabel.Location = new System.Drawing.Point(10, 175);
		urlLabel.Name = SettingsPanel.DecodeString(459483632, 7);
		urlLabel.Size = new System.Drawing.Size(76, 20);
		urlLabel.TabIndex = 13;
		urlLabel.Text = AboutForm.DecodeString(2059392140, 7);
		urlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		urlTextBox.Location = new System.Drawing.Point(88, 175);
		urlTextBox.Name = CategoryController.DecodeString(1952355755, 7);
		urlTextBox.Size = new System.Drawing.Size(347, 20);
		urlTextBox.TabIndex = 14;
		urlTextBox.Text = MessageDialog.DecryptString(299653650, 5);
		userAgentLabel.Location = new System.Drawing.Point(10, 205);
		userAgentLabel.Name = IconHelper.DecodeStringB(604082369, 1);
		userAgentLabel.Size = new System.Drawing.Size(76, 20);
		userAgentLabel.TabIndex = 15;
		userAgentLabel.Text = CategoryController.DecodeString(1952357221, 7);
		userAgentLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		userAgentTextBox.Location = new System.Drawing.Point(88, 205);
		userAgentTextBox.Name = IconHelper.DecodeStringA(523395751, 7);
		userAgentTextBox.Size = new System.Drawing.Size(347, 20);
		userAgentTextBox.TabIndex = 16;
		userAgentTextBox.Text = MessageDialog.DecryptString(299653651, 4);
		proxyLabel.Location = new System.Drawing.Point(10, 277);
		proxyLabel.Name = IconHelper.DecodeStringB(604082412, 7);
		proxyLabel.Size = new System.Drawing.Size(76, 20);
		proxyLabel.TabIndex = 17;
		proxyLabel.Text = MessageDialog.DecryptString(299655078, 5);
		proxyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		proxyTextBox.Location = new System.Drawing.Point(88, 277);
		proxyTextBox.Name = SettingsPanel.DecodeString(459483568, 7);
		proxyTextBox.Size = new System.Drawing.Size(347, 20);
		proxyTextBox.TabIndex = 20;
		proxyTextBox.Text = MessageDialog.DecryptString(299653651, 4);
		loginSeparator.Location = new System.Drawing.Point(10, 235);
		loginSeparator.Name = AboutForm.DecodeString(2059392023, 3);
		loginSeparator.Size = new System.Drawing.Size(425, 2);
		loginSeparator.TabIndex = 19;
		loginSeparator.TabStop = false;
		loginCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
		loginCheckBox.Location = new System.Drawing.Point(88, 247);
		loginCheckBox.Name = EditorForm.GetText(1575954879, 0);
		loginCheckBox.Size = new System.Drawing.Size(60, 20);
		loginCheckBox.TabIndex = 17;
		loginCheckBox.Text = MenuController.GetPooledString(1057610466, 5);
		loginCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		loginCheckBox.CheckedChanged += new System.EventHandler(OnLoginCheckedChanged);
		userNameLabel.Location = new System.Drawing.Point(10, 247);
		userNameLabel.Name = SettingsPanel.DecodeString(459485024, 0);
		userNameLabel.Size = new System.Drawing.Size(76, 20);
		userNameLabel.TabIndex = 21;
		userNameLabel.Text = FontHelper.ColumnWidthSetter.DecodeString(703790178, 1);
		userNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		userNameTextBox.Location = new System.Drawing.Point(160, 247);
		userNameTextBox.Name = MessageDialog.DecryptString(299653551, 7);
		userNameTextBox.TabIndex = 18;
		userNameTextBox.Text = MessageDialog.DecryptString(299653648, 7);
		passwordLabel.Location = new System.Drawing.Point(269, 247);
		passwordLabel.Name = EditorForm.GetText(1575952674, 6);
		passwordLabel.Size = new System.Drawing.Size(64, 20);
		passwordLabel.TabIndex = 23;
		passwordLabel.Text = MessageDialog.DecryptString(299653358, 1);
		passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		passwordTextBox.Location = new System.Drawing.Point(335, 247);
		passwordTextBox.Name = FontHelper.ColumnWidthSetter.DecodeString(703789237, 2);
		passwordTextBox.PasswordChar = '*';
		passwordTextBox.TabIndex = 19;
		passwordTextBox.Text = MessageDialog.DecryptString(299653654, 1);
		dateSeparator.Location = new System.Drawing.Point(10, 337);
		dateSeparator.Name = MessageDialog.DecryptString(299654996, 8);
		dateSeparator.Size = new System.Drawing.Size(425, 2);
		dateSeparator.TabIndex = 25;
		dateSeparator.TabStop = false;
		createdLabel.Location = new System.Drawing.Point(10, 349);
		createdLabel.Name = EditorForm.GetText(1575952857, 4);
		createdLabel.Size = new System.Drawing.Size(76, 13);
		createdLabel.TabIndex = 26;
		createdLabel.Text = MenuController.GetPooledString(1057610474, 4);
		createdTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		createdTextBox.Location = new System.Drawing.Point(88, 349);
		createdTextBox.Name = EditorForm.GetText(1575954852, 3);
		createdTextBox.ReadOnly = true;
		createdTextBox.Size = new System.Drawing.Size(347, 13);
		createdTextBox.TabIndex = 27;
		createdTextBox.Text = MessageDialog.DecryptString(299653655, 0);
		modifiedLabel.Location = new System.Drawing.Point(10, 372);
		modifiedLabel.Name = FlatStyler.DecodeString(1343915059, 1);
		modifiedLabel.Size = new System.Drawing.Size(76, 13);
		modifiedLabel.TabIndex = 28;
		modifiedLabel.Text = IconHelper.DecodeStringB(604084324, 2);
		modifiedTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		modifiedTextBox.Location = new System.Drawing.Point(88, 372);
		modifiedTextBox.Name = FlatStyler.DecodeString(1343915012, 8);
		modifiedTextBox.ReadOnly = true;
		modifiedTextBox.Size = new System.Drawing.Size(347, 13);
		modifiedTextBox.TabIndex = 29;
		modifiedTextBox.Text = MessageDialog.DecryptString(299653653, 2);
		startButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		startButton.Location = new System.Drawing.Point(110, 407);
		startButton.Name = MessageDialog.DecryptString(299653108, 0);
		startButton.TabIndex = 31;
		startButton.Text = SettingsPanel.DecodeString(459485052, 6);
		startButton.Click += new System.EventHandler(OnStartClick);
		openButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		openButton.Location = new System.Drawing.Point(190, 407);
		openButton.Name = MenuController.GetPooledString(1057608241, 7);
		openButton.TabIndex = 32;
		openButton.Text = CategoryController.DecodeString(1952355173, 7);
		openButton.Click += new System.EventHandler(OnOpenClick);
		okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		okButton.Location = new System.Drawing.Point(280, 407);
		okButton.Name = MessageDialog.DecryptString(299653407, 2);
		okButton.TabIndex = 33;
		okButton.Text = FlatStyler.DecodeString(1343917774, 1);
		okButton.Click += new System.EventHandler(OnOkClick);
		cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		cancelButton.Location = new System.Drawing.Point(360, 407);
		cancelButton.Name = IconHelper.DecodeStringB(604082660, 6);
		cancelButton.TabIndex = 34;
		cancelButton.Text = EditorForm.GetText(1575954056, 3);
		cancelButton.Click += new System.EventHandler(OnCancelClick);
		buttonSeparator.Location = new System.Drawing.Point(10, 395);
		buttonSeparator.Name = MenuController.GetPooledString(1057610268, 0);
		buttonSeparator.Size = new System.Drawing.Size(425, 2);
		buttonSeparator.TabIndex = 35;
		buttonSeparator.TabStop = false;
		titleTextBox.BackColor = System.Drawing.SystemColors.Control;
		titleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		titleTextBox.Location = new System.Drawing.Point(10, 406);
		titleTextBox.Multiline = true;
		titleTextBox.Name = AboutForm.DecodeString(2059393988, 2);
		titleTextBox.ReadOnly = true;
		titleTextBox.Size = new System.Drawing.Size(8, 13);
		titleTextBox.TabIndex = 30;
		titleTextBox.Text = MessageDialog.DecryptString(299653651, 4);
		identifierLabel.Location = new System.Drawing.Point(10, 307);
		identifierLabel.Name = FontHelper.ColumnWidthSetter.DecodeString(703787469, 4);
		identifierLabel.Size = new System.Drawing.Size(76, 20);
		identifierLabel.TabIndex = 36;
		identifierLabel.Text = EditorForm.GetText(1575952487, 6);
		identifierLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		identifierTextBox.Location = new System.Drawing.Point(88, 307);
		identifierTextBox.Name = FlatStyler.DecodeString(1343917552, 0);
		identifierTextBox.Size = new System.Drawing.Size(278, 20);
		identifierTextBox.TabIndex = 21;
		identifierTextBox.Text = MessageDialog.DecryptString(299653655, 0);
		identifierButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		identifierButton.Location = new System.Drawing.Point(371, 307);
		identifierButton.Name = FlatStyler.DecodeString(1343917549, 2);
		identifierButton.Size = new System.Drawing.Size(64, 20);
		identifierButton.TabIndex = 22;
		identifierButton.Text = IconHelper.DecodeStringB(604082421, 7);
		identifierButton.Click += new System.EventHandler(OnIdentifierClick);
		AcceptButton = okButton;
		AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		CancelButton = cancelButton;
		ClientSize = new System.Drawing.Size(444, 437);
		Controls.AddRange(new System.Windows.Forms.Control[]
		{
			identifierButton,
			identifierTextBox,
			identifierLabel,
			titleTextBox,
			buttonSeparator,
			cancelButton,
			okButton,
			openButton,
			startButton,
			modifiedTextBox,
			modifiedLabel,
			createdTextBox,
			createdLabel,
			dateSeparator,
			passwordTextBox,
			passwordLabel,
			userNameTextBox,
			userNameLabel,
			loginCheckBox,
			loginSeparator,
			proxyTextBox,
			proxyLabel,
			userAgentTextBox,
			userAgentLabel,
			urlTextBox,
			urlLabel,
			browseButton,
			savePathTextBox,
			saveToLabel,
			fileSeparator,
			sizeTextBox,
			sizeLabel,
			downloadedTextBox,
			downloadedLabel,
			typeTextBox,
			typeLabel,
			topSeparator,
			fileNameTextBox,
			iconPictureBox
		});
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = AboutForm.DecodeString(2059393965, 1);
		ShowInTaskbar = false;
		StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		Text = EditorForm.GetText(1575955031, 5);
		ResumeLayout(false);
	}

	/// <summary>
	/// Login off makes the user-name and password boxes read-only; they are not cleared.
	/// </summary>
	private void OnLoginCheckedChanged(object sender, System.EventArgs e)
	{
		userNameTextBox.ReadOnly = !loginCheckBox.Checked;
		passwordTextBox.ReadOnly = !loginCheckBox.Checked;
	}

	private void OnBrowseClick(object sender, System.EventArgs e)
	{
		System.Windows.Forms.SaveFileDialog dialog = EditorForm.CreateSaveDialog(task);
		// The save dialog opens on the current path, and a cancelled dialog changes nothing.
		dialog.FileName = savePathTextBox.Text;
		if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog(this))
		{
			savePathTextBox.Text = dialog.FileName;
			// The file-name box is refilled from the chosen path through SanitizeFileName with
			// '\\' as separator.
			fileNameTextBox.Text = PathHelper.SanitizeFileName(dialog.FileName, '\\');
		}
	}

	private void OnStartClick(object sender, System.EventArgs e)
	{
		mainForm.ProgressPresenter.Resume();
	}

	private void OnOpenClick(object sender, System.EventArgs e)
	{
		MessageBoxHelper.OpenFile(this, task.Cookie);
	}

	private void OnCancelClick(object sender, System.EventArgs e)
	{
		DialogResult = System.Windows.Forms.DialogResult.Cancel;
	}

	private void OnOkClick(object sender, System.EventArgs e)
	{
		// Every field is written back, even if unchanged.
		task.Cookie = savePathTextBox.Text;
		task.Referrer = fileNameTextBox.Text;
		task.Url = urlTextBox.Text;
		task.UserAgent = userAgentTextBox.Text;
		// A proxy or identifier box whose text equals its fixed string stores null instead of the
		// text.
		task.Proxy = proxyTextBox.Text == MessageDialog.DecryptString(299653663, 8) ? null : proxyTextBox.Text;
		task.Identifier = identifierTextBox.Text == MessageDialog.DecryptString(299653648, 7) ? null : identifierTextBox.Text;
		task.IsVerified = loginCheckBox.Checked;
		// With login unchecked, the task keeps its earlier user name and password.
		if (loginCheckBox.Checked)
		{
			task.Mirror = userNameTextBox.Text;
			task.Signature = passwordTextBox.Text;
		}
		// Setting DialogResult closes a modal dialog once this handler returns; the main form is
		// refreshed first.
		DialogResult = System.Windows.Forms.DialogResult.OK;
		mainForm.UpdateDownloadState();
	}

	private void OnIdentifierClick(object sender, System.EventArgs e)
	{
		// The identifier box is replaced by the result of editing session cookies for the task
		// URL, with this dialog as owner.
		identifierTextBox.Text = ListHelper.EditCookies(task.Url, MainForm2.SessionCookies, true, this);
	}

	private static void RestartApplication(string key, string value)
	{
		// Settings are reset before the process exits, then the executable is started again.
		ExportDialog.ResetSettings();
		MenuController2.ExitApplication(332, 277);
		System.Diagnostics.Process.Start(IconHelper.GetExecutablePath(804, 852));
	}

	internal static void ShowOnNewThread(MainForm2 mainForm)
	{
		// Needs launchState 0 and CurrentState above 150 cast to EditionKind.
		if (launchState == 0 && mainForm.CurrentState > (MainForm2.EditionKind)150)
		{
			System.Random random = new System.Random();
			// Next(1, 9) returns 1 to 8, so this branch runs on about one call in eight.
			if (random.Next(1, 9) == 7)
			{
				ThreadWorker worker = new ThreadWorker(mainForm);
				System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(worker.Execute));
				// A background thread does not keep the process alive when the forms close.
				thread.IsBackground = true;
				thread.Start();
			}
		}
		launchState = 1;
	}

	/// <summary>
	/// Holds the form whose ProductVersion is reported to the update check.
	/// </summary>
	internal sealed class ThreadWorker
	{
		private System.Windows.Forms.Form form;

		public ThreadWorker(System.Windows.Forms.Form form)
		{
			this.form = form;
		}

		internal void Execute()
		{
			try
			{
				byte[] first = null;
				byte[] second = null;
				// The two stored byte arrays are turned into trimmed text and passed into
				// ProductInfo.
				ExportDialog.LoadStoredBytes(ref first, ref second);
				// RestartApplication is handed over as the callback; any exception from loading or
				// checking is swallowed, so the check fails silently.
				new UpdateChecker(AccessMode.Read, new ProductInfo(SettingsPanel.DecodeString(459485118, 5), AboutForm.DecodeString(2059393065, 3), form.ProductVersion, null, TextCodec.FromBytes(first).Trim(), TextCodec.FromBytes(second).Trim(), FontHelper.GetIdentity()), null, new KeyValueCallback(EntryDialog.RestartApplication), null).CheckForUpdates(true);
			}
			catch
			{
			}
		}
	}
}

}
