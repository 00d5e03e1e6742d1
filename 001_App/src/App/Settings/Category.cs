namespace App.Settings {
    using System;
    using System.Collections;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Microsoft.Win32;

    public class Category {
        public Category() { }

        public const byte UnsetLevel = 255;
        public string Name;
        public string[] Extensions = new string[0];
        public string Folder;
        public NavigatorPanel.ProcessState Mode = NavigatorPanel.ProcessState.Skipped;
        public byte Level = UnsetLevel;

        public void LoadFromRegistry(string level, RegistryKey key) {
            string extensions = null;
            try {
                // Name falls back to a pooled string when the value is absent; any failure in this
                // block, including a cast or Byte.Parse error, is swallowed, leaving fields
                // assigned so far and the rest at their defaults.
                this.Name = (string)key.GetValue(@"Namingkey", MenuController.GetPooledString(1057608392, 1));
                extensions = (string)key.GetValue(@"Extensions", null);
                if (extensions != null) {
                    // Splitting on single spaces keeps empty entries, so "a  b" gives three
                    // elements with an empty one in the middle.
                    this.Extensions = extensions.Split(@" ".ToCharArray());
                }
                this.Folder = (string)key.GetValue(@"Path", UserSettings3.DefaultPath);
                // The registry stores the mode as a DWORD, so it is unboxed as int and narrowed
                // through byte; the ProcessState default is returned as is when SaveAs is absent,
                // so that cast throws and the catch ends loading early.
                this.Mode = (NavigatorPanel.ProcessState)(byte)(int)key.GetValue(@"SaveAs", NavigatorPanel.ProcessState.Skipped);
                // Level is parsed from the caller's string, so a value outside 0 to 255 throws
                // here and the key is left open.
                Level = Byte.Parse(level);
                key.Close();
            } catch (Exception) {
            }
        }
        public void SaveToRegistry() {
            RegistryKey key = null;
            try {
                // The subkey under the categories key is named by Level, which LoadFromRegistry
                // reads back, so a category whose Level is still UnsetLevel is written under "255".
                key = MainForm2.AppRegistryKey.CreateSubKey(IconHelper.DecodeStringB(604085116, 8) + @"\" + Level.ToString());
                // String.Join throws on a null Extensions array; the catch then reports it in a
                // message box and the key stays open.
                key.SetValue(@"Extensions", String.Join(" ", this.Extensions));
                Helpers.SetRegistryValue(key, @"Path", this.Folder);
                key.SetValue(@"SaveAs", (int)(byte)(this.Mode));
                Helpers.SetRegistryValue(key, @"Namingkey", this.Name);
                key.Close();
            } catch (Exception e) {
                MessageBox.Show(@"Error saving base " + Level.ToString() + @" (" + e.Message + @"):" + e.StackTrace);
            }
        }
        internal static DialogResult ShowMessage(string text, int key1, int key2) {
            return MessageBox.Show(text);
        }
        internal static ICredentials GetCredentials(WebRequest request, int key1, int key2) {
            return request.Credentials;
        }
        internal static int GetColumn(ColumnClickEventArgs e, int key1, int key2) {
            return e.Column;
        }
        internal static int GetItemCount(CollectionBase collection, int key1, int key2) {
            return collection.Count;
        }
    }
    public partial class CategoryForm : Form {
        public CategoryForm(MainForm2 owner) {
            mainForm = owner;
            InitializeComponent();
        }
        /// <summary>
        /// This constructor never sets mainForm, so the message boxes in OnOkClick get a null
        /// owner.
        /// </summary>
        public CategoryForm(Category oldCategory) {
            InitializeComponent();
            ShowCategory(oldCategory);
            FlatStyler.ApplyFlatStyleToControls(this.Controls);
            // Forces a full garbage collection each time this constructor runs.
            System.GC.Collect();
        }

        public const string NameRequiredMessage = "Please enter a category name.";
        public const string ExtensionRequiredMessage = "Please enter at least one associated file extension for this category.";
        public const string FolderMissingMessage = "The folder does not exist. Do you want to create it?";
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Label extensionsLabel;
        private System.Windows.Forms.TextBox extensionsTextBox;
        private System.Windows.Forms.Label saveInLabel;
        private System.Windows.Forms.Label folderLabel;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TextBox folderTextBox;
        private MainForm2 mainForm;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Category BuildCategory() {
            Category category = new Category();
            category.Name = this.nameTextBox.Text.Trim();
            // Trim removes only the outer spaces; inner runs of spaces still produce empty
            // extension entries.
            category.Extensions = this.extensionsTextBox.Text.Trim().Split(@" ".ToCharArray());
            category.Folder = this.folderTextBox.Text.Trim();
            return category;
        }
        public void ShowCategory(Category category) {
            if (category == null) return;
            this.nameTextBox.Text = category.Name;
            // Extensions is joined with single spaces, the same separator the load and build paths
            // split on.
            this.extensionsTextBox.Text = String.Join(@" ", category.Extensions);
            this.folderTextBox.Text = category.Folder;
        }
        protected override void Dispose( bool disposing ) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.extensionsLabel = new System.Windows.Forms.Label();
            this.extensionsTextBox = new System.Windows.Forms.TextBox();
            this.saveInLabel = new System.Windows.Forms.Label();
            this.folderLabel = new System.Windows.Forms.Label();
            this.folderTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.nameLabel.Location = new System.Drawing.Point(10, 10);
            this.nameLabel.Name = @"lblCategoryName";
            this.nameLabel.Size = new System.Drawing.Size(100, 14);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = @"Category Name";
            this.nameTextBox.Location = new System.Drawing.Point(10, 26);
            this.nameTextBox.Name = @"txtCategoryName";
            this.nameTextBox.Size = new System.Drawing.Size(350, 20);
            this.nameTextBox.TabIndex = 1;
            this.nameTextBox.Text = @"";
            this.extensionsLabel.Location = new System.Drawing.Point(10, 56);
            this.extensionsLabel.Name = @"lblExtensions";
            this.extensionsLabel.Size = new System.Drawing.Size(100, 14);
            this.extensionsLabel.TabIndex = 2;
            this.extensionsLabel.Text = @"Extensions";
            this.extensionsTextBox.Location = new System.Drawing.Point(10, 72);
            this.extensionsTextBox.Name = @"txtExtensions";
            this.extensionsTextBox.Size = new System.Drawing.Size(350, 20);
            this.extensionsTextBox.TabIndex = 3;
            this.extensionsTextBox.Text = @"";
            this.saveInLabel.Location = new System.Drawing.Point(10, 94);
            this.saveInLabel.Name = @"lblSaveIn";
            this.saveInLabel.Size = new System.Drawing.Size(208, 14);
            this.saveInLabel.TabIndex = 4;
            this.saveInLabel.Text = "Save files in this category into the following\r\nfolder";
            this.folderLabel.Location = new System.Drawing.Point(10, 118);
            this.folderLabel.Name = @"lblPath";
            this.folderLabel.Size = new System.Drawing.Size(100, 14);
            this.folderLabel.TabIndex = 5;
            this.folderLabel.Text = @"Target folder:";
            this.folderTextBox.Location = new System.Drawing.Point(10, 134);
            this.folderTextBox.Name = @"txtPath";
            this.folderTextBox.Size = new System.Drawing.Size(326, 20);
            this.folderTextBox.TabIndex = 6;
            this.folderTextBox.Text = @"";
            this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.browseButton.Location = new System.Drawing.Point(340, 134);
            this.browseButton.Name = @"btnFolderDialog";
            this.browseButton.Size = new System.Drawing.Size(20, 20);
            this.browseButton.TabIndex = 7;
            this.browseButton.Text = @"...";
            this.browseButton.Click += new System.EventHandler(this.OnBrowseClick);
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(200, 174);
            this.okButton.Name = @"btnOK";
            this.okButton.TabIndex = 8;
            this.okButton.Text = @"&OK";
            this.okButton.Click += new System.EventHandler(this.OnOkClick);
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(285, 174);
            this.cancelButton.Name = @"btnCancel";
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = @"&Cancel";
            this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(372, 209);
            System.Windows.Forms.Control[] controls = { this.cancelButton, this.okButton, this.browseButton, this.folderTextBox, this.folderLabel, this.saveInLabel, this.extensionsTextBox, this.extensionsLabel, this.nameTextBox, this.nameLabel };
            this.Controls.AddRange(controls);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = @"CategoryFormchild";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = @"Category";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Returns true only if the folder already exists or was just created; declining the prompt
        /// or a failed create returns false, and the failure reason is shown to the user.
        /// </summary>
        public static bool EnsureFolderExists(Form owner, string path) {
            if (System.IO.Directory.Exists(path)) {
                return true;
            }
            string caption = "Folder: ";
            // The caption depends on the owner's type.
            if (owner is MainForm2) { caption = @"Error creating folder "; }
            if (DialogResult.OK == MessageBox.Show(owner, @"The folder does not exist. Do you want to create it?", caption,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question)) {
                try {
                    FontHelper.GraphicsAccessor.EnsureDirectory(path);
                } catch (Exception e) {
                    MessageBox.Show(owner, e.Message, caption,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                return true;
            }
            return false;
        }
        private void OnBrowseClick(object sender, System.EventArgs e) {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = this.folderTextBox.Text;
            if (DialogResult.OK == dialog.ShowDialog(this)) {
                this.folderTextBox.Text = dialog.SelectedPath;
            }
        }
        private void OnCancelClick(object sender, System.EventArgs e) { base.DialogResult = DialogResult.Cancel; }
        private void OnOkClick(object sender, System.EventArgs e) {
            if (this.nameTextBox.Text.Trim() == @"") {
                MessageBox.Show(this.mainForm, @"Please enter a category name.", FontHelper.ColumnWidthSetter.Ⴐ(703789848, 8), MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            if (this.extensionsTextBox.Text.Trim() == @"") {
                MessageBox.Show(this.mainForm, @"Please enter at least one associated file extension for this category.",
                    FontHelper.ColumnWidthSetter.Ⴐ(703789844, 4), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The dialog closes with OK only once the folder exists; otherwise it stays open for
            // correction.
            if (EnsureFolderExists(this.mainForm, this.folderTextBox.Text.Trim())) {
                base.DialogResult = DialogResult.OK;
            }
        }
        internal static void SetProxy(WebRequest request, IWebProxy proxy, int key1, int key2) {
            request.Proxy = proxy;
        }
        internal static int QueryComInterface(IntPtr unknown, ref Guid iid, ref IntPtr result, int key1, int key2) {
            return Marshal.QueryInterface(unknown, ref iid, out result);
        }
        internal static void SetCredentials(WebProxy proxy, ICredentials credentials, int key1, int key2) {
            proxy.Credentials = credentials;
        }
        internal static void SelectAllText(TextBoxBase textBox, int key1, int key2) {
            textBox.SelectAll();
        }
    }
}
