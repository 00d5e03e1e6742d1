/*
 * Provides a modal dialog for adding or editing a site entry that holds a URL, a user name, a
 * password and an optional custom folder. The constructor builds the controls, copies any given
 * entry into them and sets which folder controls are enabled. Pressing OK checks that the URL
 * parses, then writes the fields back into the entry, creating one if none was passed in. Callers
 * read the result through GetSettings after the dialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings {
    public partial class SiteEditForm : Form {
        public const string InvalidSiteMessage = "The site is invalid.";
        private Label urlLabel;
        private Label userNameLabel;
        private Label passwordLabel;
        private TextBox urlTextBox;
        private GroupBox loginGroupBox;
        private TextBox userNameTextBox;
        private TextBox passwordTextBox;
        private GroupBox valueGroupBox;
        private RadioButton defaultRadioButton;
        private RadioButton customRadioButton;
        private TextBox customValueTextBox;
        private Button customValueButton;
        private Button okButton;
        private Button cancelButton;
        /// <summary>
        /// Entry being edited. It is null when a new site is being added, and OnOkClick then
        /// creates it, so GetSettings still returns null if the dialog was cancelled.
        /// </summary>
        private CookieStore.CookieEntry entry;
        private System.ComponentModel.Container components = null;

        public SiteEditForm(CookieStore.CookieEntry siteEntry) {
            entry = siteEntry;
            InitializeComponent();
            // Gives the URL box the initial focus.
            base.ActiveControl = urlTextBox;
            LoadFields();
            // Called directly because InitializeComponent already checks the default option, so an
            // entry that keeps it checked raises no CheckedChanged event.
            OnValueModeChanged(null, null);
        }

        private void LoadFields() {
            if (entry != null) {
                UserSettings.SetControlText(urlTextBox, entry.Url, 14, 9);
                UserSettings.SetControlText(userNameTextBox, entry.UserName, 572, 571);
                UserSettings.SetControlText(passwordTextBox, entry.Password, 415, 408);
                // A null folder, or one equal to the compared value, selects the default option.
                // Any other folder selects the custom option and is shown in the text box, and
                // checking custom unchecks default, which fires OnValueModeChanged.
                if (entry.TargetFolder == null || CategoryController.IsEqualString(entry.TargetFolder, MessageDialog.DecryptString(299653654, 1), 303, 261)) {
                    TextFileEditor.SetRadioChecked(defaultRadioButton, true, 350, 296);
                } else {
                    customRadioButton.Checked = true;
                    ((System.Windows.Forms.Control)customValueTextBox).Text = entry.TargetFolder;
                }
            }
        }

        public CookieStore.CookieEntry GetSettings() {
            return entry;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    FileSelectorPanel.DisposeContainer(components, 970, 909);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            urlLabel = new Label();
            urlTextBox = new TextBox();
            loginGroupBox = new GroupBox();
            passwordTextBox = new TextBox();
            userNameTextBox = new TextBox();
            passwordLabel = new Label();
            userNameLabel = new Label();
            valueGroupBox = new GroupBox();
            customValueButton = new Button();
            customValueTextBox = new TextBox();
            customRadioButton = new RadioButton();
            defaultRadioButton = new RadioButton();
            okButton = new Button();
            cancelButton = new Button();
            ControlLayout.ႳႣ(loginGroupBox, 70, 12);
            ControlLayout.ႳႣ(valueGroupBox, 478, 404);
            MainMenuView.ApplyLayoutState(this, 98, 79);
            TextFileEditor.SetControlLocation(urlLabel, new Point(10, 10), 441, 401);
            FileDownloader.ReadState.SetControlName(urlLabel, MessageDialog.DecryptString(299653370, 2), 662, 766);
            urlLabel.Size = new Size(100, 15);
            AboutForm.SetTabIndex(urlLabel, 0, 964, 896);
            UserSettings.SetControlText(urlLabel, FontHelper.ColumnWidthSetter.Ⴐ(703789246, 1), 63, 56);
            UrlRangeForm.SetLabelAlignment(urlLabel, ContentAlignment.MiddleLeft, 130, 144);
            TextFileEditor.SetControlLocation(urlTextBox, new Point(10, 25), 136, 160);
            FileDownloader.ReadState.SetControlName(urlTextBox, FlatStyler.DecodeString(1343917794, 3), 380, 276);
            urlTextBox.Size = new Size(275, 20);
            AboutForm.SetTabIndex(urlTextBox, 1, 763, 703);
            UserSettings.SetControlText(urlTextBox, MessageDialog.DecryptString(299653655, 0), 756, 755);
            ItemMatcher.GetControls(loginGroupBox, 487, 424).AddRange(new Control[] { passwordTextBox, userNameTextBox, passwordLabel, userNameLabel });
            GroupStyler.ႨႷ(loginGroupBox, FlatStyle.System, 369, 326);
            TextFileEditor.SetControlLocation(loginGroupBox, new Point(10, 55), 494, 454);
            FileDownloader.ReadState.SetControlName(loginGroupBox, IconHelper.DecodeStringB(604082683, 1), 974, 934);
            ControlSizer.Ⴅ(loginGroupBox, new Size(275, 70), 602, 605);
            AboutForm.SetTabIndex(loginGroupBox, 2, 137, 205);
            ItemListPanel.SetTabStop(loginGroupBox, false, 848, 892);
            UserSettings.SetControlText(loginGroupBox, AboutForm.DecodeString(2059391179, 3), 818, 821);
            TextFileEditor.SetControlLocation(passwordTextBox, new Point(142, 35), 927, 951);
            FileDownloader.ReadState.SetControlName(passwordTextBox, FontHelper.ColumnWidthSetter.Ⴐ(703789234, 5), 176, 216);
            ListHelper.ႭႭ(passwordTextBox, '*', 554, 628);
            ControlSizer.Ⴅ(passwordTextBox, new Size(122, 20), 268, 267);
            AboutForm.SetTabIndex(passwordTextBox, 3, 798, 858);
            UserSettings.SetControlText(passwordTextBox, MessageDialog.DecryptString(299653655, 0), 133, 130);
            TextFileEditor.SetControlLocation(userNameTextBox, new Point(10, 35), 292, 268);
            FileDownloader.ReadState.SetControlName(userNameTextBox, SettingsPanel.DecodeString(459483214, 6), 511, 407);
            ControlSizer.Ⴅ(userNameTextBox, new Size(122, 20), 411, 412);
            AboutForm.SetTabIndex(userNameTextBox, 2, 24, 92);
            UserSettings.SetControlText(userNameTextBox, MessageDialog.DecryptString(299653652, 3), 313, 318);
            TextFileEditor.SetControlLocation(passwordLabel, new Point(142, 20), 668, 692);
            FileDownloader.ReadState.SetControlName(passwordLabel, IconHelper.DecodeStringA(523397076, 8), 718, 678);
            ControlSizer.Ⴅ(passwordLabel, new Size(122, 15), 422, 417);
            AboutForm.SetTabIndex(passwordLabel, 1, 407, 467);
            UserSettings.SetControlText(passwordLabel, MessageDialog.DecryptString(299653353, 6), 959, 952);
            UrlRangeForm.SetLabelAlignment(passwordLabel, ContentAlignment.MiddleLeft, 726, 708);
            TextFileEditor.SetControlLocation(userNameLabel, new Point(10, 20), 431, 391);
            FileDownloader.ReadState.SetControlName(userNameLabel, AboutForm.DecodeString(2059391161, 1), 902, 1006);
            ControlSizer.Ⴅ(userNameLabel, new Size(122, 15), 191, 184);
            AboutForm.SetTabIndex(userNameLabel, 0, 250, 190);
            UserSettings.SetControlText(userNameLabel, FlatStyler.DecodeString(1343917809, 2), 563, 564);
            UrlRangeForm.SetLabelAlignment(userNameLabel, ContentAlignment.MiddleLeft, 351, 333);
            ItemMatcher.GetControls(valueGroupBox, 357, 298).AddRange(new Control[] { customValueButton, customValueTextBox, customRadioButton, defaultRadioButton });
            GroupStyler.ႨႷ(valueGroupBox, FlatStyle.System, 578, 629);
            TextFileEditor.SetControlLocation(valueGroupBox, new Point(10, 135), 880, 856);
            FileDownloader.ReadState.SetControlName(valueGroupBox, CategoryController.DecodeString(1952354434, 7), 1020, 916);
            ControlSizer.Ⴅ(valueGroupBox, new Size(275, 95), 492, 491);
            AboutForm.SetTabIndex(valueGroupBox, 3, 341, 273);
            ItemListPanel.SetTabStop(valueGroupBox, false, 274, 318);
            UserSettings.SetControlText(valueGroupBox, AboutForm.DecodeString(2059391205, 3), 646, 641);
            FormBuilder.SetButtonFlatStyle(customValueButton, FlatStyle.System, 759, 687);
            TextFileEditor.SetControlLocation(customValueButton, new Point(190, 60), 891, 851);
            FileDownloader.ReadState.SetControlName(customValueButton, SettingsPanel.DecodeString(459483263, 1), 228, 140);
            ControlSizer.Ⴅ(customValueButton, new Size(75, 20), 32, 39);
            AboutForm.SetTabIndex(customValueButton, 3, 928, 996);
            UserSettings.SetControlText(customValueButton, MenuController.GetPooledString(1057608065, 1), 492, 491);
            MainToolBar.AddClickHandler(customValueButton, new System.EventHandler(OnCustomValueButtonClick), 905, 926);
            TextFileEditor.SetControlLocation(customValueTextBox, new Point(25, 60), 356, 332);
            FileDownloader.ReadState.SetControlName(customValueTextBox, IconHelper.DecodeStringA(523397029, 0), 2, 106);
            ControlSizer.Ⴅ(customValueTextBox, new Size(159, 20), 88, 95);
            AboutForm.SetTabIndex(customValueTextBox, 2, 677, 737);
            UserSettings.SetControlText(customValueTextBox, MessageDialog.DecryptString(299653652, 3), 352, 359);
            FormBuilder.SetButtonFlatStyle(customRadioButton, FlatStyle.System, 731, 643);
            TextFileEditor.SetControlLocation(customRadioButton, new Point(10, 40), 174, 134);
            FileDownloader.ReadState.SetControlName(customRadioButton, CategoryController.DecodeString(1952354474, 8), 725, 701);
            ControlSizer.Ⴅ(customRadioButton, new Size(250, 20), 800, 807);
            AboutForm.SetTabIndex(customRadioButton, 1, 551, 611);
            UserSettings.SetControlText(customRadioButton, IconHelper.DecodeStringA(523397055, 4), 492, 491);
            defaultRadioButton.Checked = true;
            defaultRadioButton.FlatStyle = FlatStyle.System;
            defaultRadioButton.Location = new Point(10, 20);
            defaultRadioButton.Name = IconHelper.DecodeStringA(523397014, 4);
            defaultRadioButton.Size = new Size(250, 20);
            defaultRadioButton.TabIndex = 0;
            defaultRadioButton.TabStop = true;
            defaultRadioButton.Text = SettingsPanel.DecodeString(459483244, 8);
            defaultRadioButton.CheckedChanged += new System.EventHandler(OnValueModeChanged);
            okButton.FlatStyle = FlatStyle.System;
            TextFileEditor.SetControlLocation(okButton, new Point(125, 245), 891, 851);
            FileDownloader.ReadState.SetControlName(okButton, AboutForm.DecodeString(2059391157, 6), 228, 140);
            AboutForm.SetTabIndex(okButton, 4, 928, 996);
            UserSettings.SetControlText(okButton, FlatStyler.DecodeString(1343917770, 5), 492, 491);
            okButton.Click += new System.EventHandler(OnOkClick);
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.FlatStyle = FlatStyle.System;
            TextFileEditor.SetControlLocation(cancelButton, new Point(210, 245), 891, 851);
            FileDownloader.ReadState.SetControlName(cancelButton, IconHelper.DecodeStringB(604082662, 4), 228, 140);
            AboutForm.SetTabIndex(cancelButton, 5, 928, 996);
            UserSettings.SetControlText(cancelButton, EditorForm.GetText(1575954059, 0), 492, 491);
            cancelButton.Click += new System.EventHandler(OnCancelClick);
            AcceptButton = okButton;
            AutoScaleBaseSize = new Size(5, 13);
            CancelButton = cancelButton;
            ClientSize = new Size(294, 274);
            base.Controls.AddRange(new Control[] { cancelButton, okButton, valueGroupBox, loginGroupBox, urlTextBox, urlLabel });
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            base.Name = CategoryController.DecodeString(1952354507, 8);
            StartPosition = FormStartPosition.CenterParent;
            Text = AboutForm.DecodeString(2059391147, 7);
            ((System.Windows.Forms.Control)loginGroupBox).ResumeLayout(false);
            ((System.Windows.Forms.Control)valueGroupBox).ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void OnValueModeChanged(object sender, System.EventArgs e) {
            // The custom folder box and browse button can be used only while the default option is
            // unchecked.
            FlatStyler.SetEnabled(customValueTextBox, !NumberInputPanel.IsChecked(defaultRadioButton, 387, 396), 491, 471);
            ((System.Windows.Forms.Control) customValueButton).Enabled = !defaultRadioButton.Checked;
        }

        private void OnOkClick(object sender, System.EventArgs e) {
            // With no entry passed in, a blank one is created here so the entered values have
            // somewhere to go.
            if (entry == null)
                entry = new CookieStore.CookieEntry(null, null, null, null);
            try {
                // The Uri constructor throws for text that is not an absolute URI, such as
                // "example.com" without a scheme, so the text is stored only if parsing succeeds.
                new Uri(UserSettings2.GetControlText(urlTextBox, 136, 209));
                entry.Url = UserSettings2.GetControlText(urlTextBox, 823, 878);
            } catch (Exception ex) {
                AboutForm.ShowMessage(this, TunnelResponse.ConcatenatePair(CategoryController.DecodeString(1952354544, 4), PlatformHelper.ShellNative.GetExceptionMessage(ex, 169, 196), 136, 165), UserSettings2.GetControlText(this, 401, 456), MessageBoxButtons.OK, MessageBoxIcon.Information, 577, 523);
                // DialogResult None keeps the dialog open for correction, and no field of the
                // entry has been written yet.
                FeedbackForm.SetDialogResult(this, DialogResult.None, 503, 455);
                return;
            }
            entry.UserName = UserSettings2.GetControlText(userNameTextBox, 466, 395);
            entry.Password = passwordTextBox.Text;
            // Null stands for the default choice, matching the null test in LoadFields.
            entry.TargetFolder = defaultRadioButton.Checked ? null : customValueTextBox.Text;
            Close();
            DialogResult = DialogResult.OK;
        }

        private void OnCustomValueButtonClick(object sender, System.EventArgs e) {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // The browser opens at the current custom path, and the text is replaced only when the
            // user confirms.
            dialog.SelectedPath = customValueTextBox.Text;
            if (DialogResult.OK == dialog.ShowDialog(this))
                customValueTextBox.Text = dialog.SelectedPath;
        }

        private void OnCancelClick(object sender, System.EventArgs e) {
            PreferencesPanel.SetFormVisibility(this, 102, 22);
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Each helper from here on forwards to one framework call and does not use its two int
        /// arguments.
        /// </summary>
        internal static string FormatText(string format, object arg0, object arg1, int key1, int key2) {
            return string.Format(format, arg0, arg1);
        }

        internal static string ReadLineText(System.IO.TextReader reader, int key1, int key2) {
            return reader.ReadLine();
        }

        internal static int GetImageWidth(System.Drawing.Image image, int key1, int key2) {
            return image.Width;
        }

        internal static long ParseLong(string text, int key1, int key2) {
            return long.Parse(text);
        }

        internal static void SetShowLines(System.Windows.Forms.TreeView treeView, bool showLines, int key1, int key2) {
            treeView.ShowLines = showLines;
        }

        internal static int ReceiveBytes(System.Net.Sockets.Socket socket, byte[] buffer, int size, System.Net.Sockets.SocketFlags flags, int key1, int key2) {
            return socket.Receive(buffer, size, flags);
        }

        internal static string GetFileNameOf(string path, int key1, int key2) {
            return System.IO.Path.GetFileName(path);
        }

        internal static int ReleaseCom(object comObject, int key1, int key2) {
            return System.Runtime.InteropServices.Marshal.ReleaseComObject(comObject);
        }
    }
}
