/*
 * Edits a `UserSettings3` object: a file path, an enabled flag, and a choice between a default
 * profile and a custom folder. The constructor copies the settings into the controls, then applies
 * the enable rule for the custom-folder inputs once by hand. `Read` checks the folders first and
 * stops by rethrowing if one fails. Only after both checks pass does it write the trimmed values
 * back into the same settings instance it was given, and return that instance. `Reset` reloads the
 * controls from that instance, discarding unsaved edits.
 */
namespace App.Settings
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class FolderSelectionControl : UserControl, IDataSource

    {
        // Fields
        private Container components = null;
        public const string InvalidFolderMessage = "The folder path is invalid.  Please correct it to go on.";
        private GroupBox filePathGroupBox;
        private Label filePathLabel;
        private TextBox filePathTextBox;
        private Button browseFileButton;
        private GroupBox folderGroupBox;
        private Label folderLabel;
        private TextBox folderTextBox;
        private Button browseFolderButton;
        /// <summary>
        /// The one instance read by `LoadFields` and changed in place and returned by `Read`.
        /// </summary>
        private UserSettings3 settings;
        private CheckBox enabledCheckBox;
        private RadioButton defaultFolderRadioButton;
        private RadioButton customFolderRadioButton;
        /// <summary>
        /// Owner window for the message box and the source of its caption.
        /// </summary>
        private PreferencesForm preferencesForm;

        // Methods
        public FolderSelectionControl(UserSettings3 settings, PreferencesForm preferencesForm)
        {
            this.settings = settings;
            this.preferencesForm = preferencesForm;
            this.InitializeComponent();
            this.LoadFields();
            // Setting `Checked` to the value it already has raises no `CheckedChanged`, so the
            // enable rule is applied directly here.
            this.OnFolderModeChanged(null, null);
            FlatStyler.ApplyFlatStyleToControls(this.Controls);
            System.GC.Collect();
        }

        private void LoadFields()
        {
            this.filePathTextBox.Text = this.settings.FilePath;
            this.enabledCheckBox.Checked = this.settings.IsEnabled;
            // The folder box is filled from `ResolvePath(null)` only when no profile is set;
            // otherwise it keeps its designer text.
            if (!this.settings.IsProfileSet())
            {
                this.folderTextBox.Text = this.settings.ResolvePath(null);
            }
            this.defaultFolderRadioButton.Checked = this.settings.IsProfileSet();
            // The custom option is always the opposite of the default one, so exactly one is
            // checked.
            this.customFolderRadioButton.Checked = !this.defaultFolderRadioButton.Checked;
        }

        protected void ValidateFolder(string folder, Control control)
        {
            try
            {
                FontHelper.GraphicsAccessor.EnsureDirectory(folder);
            }
            catch (Exception)
            {
                // Focus moves to the offending box before the message appears, so the user lands
                // on the field to correct.
                base.ActiveControl = control;
                MessageBox.Show(this.preferencesForm, folder + MenuController.GetPooledString(1057610000, 8), this.preferencesForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The rethrow makes `Read` stop before any setting is written.
                throw;
            }
        }

        public void Reset()
        {
            this.LoadFields();
        }

        public object Read()
        {
            // The file path is checked first; if it fails, the folder box is never checked.
            // Validation uses the untrimmed text, while the stored value is trimmed.
            this.ValidateFolder(this.filePathTextBox.Text, this.filePathTextBox);
            if (this.customFolderRadioButton.Checked)
            {
                // Only in custom mode, because default mode never reads `folderTextBox`.
                this.ValidateFolder(this.folderTextBox.Text, this.folderTextBox);
            }
            this.settings.FilePath = this.filePathTextBox.Text.Trim();
            this.settings.IsEnabled = this.enabledCheckBox.Checked;
            // Default mode stores the fixed string returned by `DecryptString`; custom mode stores
            // the trimmed folder text.
            this.settings.SetProfileName(this.defaultFolderRadioButton.Checked ? MessageDialog.DecryptString(299653651, 4) : this.folderTextBox.Text.Trim());
            return this.settings;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.filePathGroupBox = new GroupBox();
            this.enabledCheckBox = new CheckBox();
            this.browseFileButton = new Button();
            this.filePathTextBox = new TextBox();
            this.filePathLabel = new Label();
            this.folderGroupBox = new GroupBox();
            this.customFolderRadioButton = new RadioButton();
            this.defaultFolderRadioButton = new RadioButton();
            this.browseFolderButton = new Button();
            this.folderTextBox = new TextBox();
            this.folderLabel = new Label();
            this.filePathGroupBox.SuspendLayout();
            this.folderGroupBox.SuspendLayout();
            this.SuspendLayout();
            this.filePathGroupBox.Controls.AddRange(new Control[] { this.enabledCheckBox, this.browseFileButton, this.filePathTextBox, this.filePathLabel });
            this.filePathGroupBox.FlatStyle = FlatStyle.System;
            this.filePathGroupBox.Location = new Point(10, 10);
            this.filePathGroupBox.Name = IconHelper.DecodeStringB(604082482, 3);
            this.filePathGroupBox.Size = new Size(375, 95);
            this.filePathGroupBox.TabIndex = 0;
            this.filePathGroupBox.TabStop = false;
            this.filePathGroupBox.Text = AboutForm.DecodeString(2059391206, 0);
            this.enabledCheckBox.FlatStyle = FlatStyle.System;
            this.enabledCheckBox.Location = new Point(10, 63);
            this.enabledCheckBox.Name = IconHelper.DecodeStringA(523398891, 1);
            this.enabledCheckBox.Size = new Size(166, 24);
            this.enabledCheckBox.TabIndex = 3;
            this.enabledCheckBox.Text = MenuController.GetPooledString(1057610077, 2);
            this.browseFileButton.FlatStyle = FlatStyle.System;
            this.browseFileButton.Location = new Point(290, 63);
            this.browseFileButton.Name = EditorForm.GetText(1575954622, 0);
            this.browseFileButton.Size = new Size(75, 20);
            this.browseFileButton.TabIndex = 2;
            this.browseFileButton.Text = IconHelper.DecodeStringA(523398856, 1);
            this.browseFileButton.Click += new EventHandler(this.OnBrowseFileClick);
            this.filePathTextBox.Location = new Point(10, 38);
            this.filePathTextBox.Name = CategoryController.DecodeString(1952356170, 2);
            this.filePathTextBox.Size = new Size(355, 20);
            this.filePathTextBox.TabIndex = 1;
            this.filePathTextBox.Text = MessageDialog.DecryptString(299653653, 2);
            this.filePathLabel.Location = new Point(10, 20);
            this.filePathLabel.Name = MessageDialog.DecryptString(299653369, 1);
            this.filePathLabel.Size = new Size(355, 13);
            this.filePathLabel.TabIndex = 0;
            this.filePathLabel.Text = AboutForm.DecodeString(2059393884, 4);
            this.filePathLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.folderGroupBox.Controls.AddRange(new Control[] { this.customFolderRadioButton, this.defaultFolderRadioButton, this.browseFolderButton, this.folderTextBox, this.folderLabel });
            this.folderGroupBox.FlatStyle = FlatStyle.System;
            this.folderGroupBox.Location = new Point(10, 115);
            this.folderGroupBox.Name = FlatStyler.DecodeString(1343916931, 8);
            this.folderGroupBox.Size = new Size(375, 118);
            this.folderGroupBox.TabIndex = 1;
            this.folderGroupBox.TabStop = false;
            this.folderGroupBox.Text = IconHelper.DecodeStringA(523398879, 2);
            this.customFolderRadioButton.FlatStyle = FlatStyle.System;
            this.customFolderRadioButton.Location = new Point(10, 62);
            this.customFolderRadioButton.Name = MessageDialog.DecryptString(299653089, 6);
            this.customFolderRadioButton.Size = new Size(355, 24);
            this.customFolderRadioButton.TabIndex = 2;
            this.customFolderRadioButton.Text = CategoryController.DecodeString(1952356426, 0);
            this.defaultFolderRadioButton.Checked = true;
            this.defaultFolderRadioButton.FlatStyle = FlatStyle.System;
            this.defaultFolderRadioButton.Location = new Point(10, 38);
            this.defaultFolderRadioButton.Name = CategoryController.DecodeString(1952356477, 1);
            this.defaultFolderRadioButton.Size = new Size(355, 24);
            this.defaultFolderRadioButton.TabIndex = 1;
            this.defaultFolderRadioButton.TabStop = true;
            this.defaultFolderRadioButton.Text = EditorForm.GetText(1575954776, 6);
            this.defaultFolderRadioButton.CheckedChanged += new EventHandler(this.OnFolderModeChanged);
            this.browseFolderButton.FlatStyle = FlatStyle.System;
            this.browseFolderButton.Location = new Point(288, 86);
            this.browseFolderButton.Name = FontHelper.ColumnWidthSetter.DecodeString(703787142, 3);
            this.browseFolderButton.Size = new Size(75, 20);
            this.browseFolderButton.TabIndex = 4;
            this.browseFolderButton.Text = IconHelper.DecodeStringA(523398861, 4);
            this.browseFolderButton.Click += new EventHandler(this.OnBrowseFolderClick);
            this.folderTextBox.Location = new Point(28, 86);
            this.folderTextBox.Name = SettingsPanel.DecodeString(459482868, 8);
            this.folderTextBox.Size = new Size(255, 20);
            this.folderTextBox.TabIndex = 3;
            this.folderTextBox.Text = MessageDialog.DecryptString(299653663, 8);
            this.folderLabel.Location = new Point(10, 20);
            this.folderLabel.Name = AboutForm.DecodeString(2059391161, 1);
            this.folderLabel.Size = new Size(355, 13);
            this.folderLabel.TabIndex = 0;
            this.folderLabel.Text = MenuController.GetPooledString(1057610103, 4);
            this.folderLabel.TextAlign = ContentAlignment.MiddleLeft;
            base.Controls.AddRange(new Control[] { this.folderGroupBox, this.filePathGroupBox });
            base.Name = EditorForm.GetText(1575954755, 7);
            base.Size = new Size(400, 350);
            this.filePathGroupBox.ResumeLayout(false);
            this.folderGroupBox.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void OnFolderModeChanged(object sender, EventArgs e)
        {
            // Default checked leaves the text box and its browse button disabled; custom checked
            // enables both.
            this.folderTextBox.Enabled = !this.defaultFolderRadioButton.Checked;
            this.browseFolderButton.Enabled = this.folderTextBox.Enabled;
        }

        private void OnBrowseFileClick(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = this.filePathTextBox.Text;
            // Cancelling leaves the box unchanged; the file path is picked with a folder dialog,
            // not a file dialog.
            if (DialogResult.OK == dialog.ShowDialog(this))
            {
                this.filePathTextBox.Text = dialog.SelectedPath;
            }
        }

        private void OnBrowseFolderClick(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = this.folderTextBox.Text;
            if (DialogResult.OK == dialog.ShowDialog(this))
            {
                this.folderTextBox.Text = dialog.SelectedPath;
            }
        }
    }




}
