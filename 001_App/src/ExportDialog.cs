/*
 * A dialog presents a file's icon, display name and path, and offers three choices. Keep opens the
 * existing file through the owning MainForm2 and aborts. Overwrite deletes the file at
 * task.Cookie. Save As lets the user pick a new path for the task. Static helpers read, write and
 * delete two byte values under MainForm2.AppRegistryKey, and a set of guarded accessors act only
 * when their two int keys match.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Net;

namespace
App.Settings
{
    public class ExportDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label captionLabel;
        private System.Windows.Forms.PictureBox fileIconBox;
        private System.Windows.Forms.Label fileNameLabel;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.Button keepButton;
        private System.Windows.Forms.Button overwriteButton;
        private System.Windows.Forms.Button saveAsButton;
        private System.Windows.Forms.Label filePathLabel;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// task.Cookie serves as the file path (icon lookup, deletion, save-dialog directory), and
        /// task.Referrer as the displayed file name.
        /// </summary>
        private DownloadTask task;
        private EditorForm.Result result;

        /// <summary>
        /// Owner is set first so OnKeepClick can cast it. keepButton.Visible must be assigned after
        /// InitializeComponent, which sets it to false.
        /// </summary>
        public
        ExportDialog(Form owner, DownloadTask task, bool showKeep, ref EditorForm.Result result)
        {
            Owner = owner;
            this.task = task;
            this.result = result;
            InitializeComponent();
            Text = IconHelper.DecodeStringA(523396619, 7);
            keepButton.Visible = showKeep;
            LoadFileInfo();
        }

        private void
        LoadFileInfo()
        {
            try
            {
                // If the icon lookup throws, the picture box is simply left empty.
                fileIconBox.Image = ShellIcons.GetFileIcon(task.Cookie, true);
            }
            catch (Exception)
            {}

            fileNameLabel.Text = task.Referrer;
            filePathLabel.Text = task.Cookie;
        }

        protected override void
        Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
           base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.captionLabel = new System.Windows.Forms.Label();
            this.fileIconBox = new System.Windows.Forms.PictureBox();
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.promptLabel = new System.Windows.Forms.Label();
            this.keepButton = new System.Windows.Forms.Button();
            this.overwriteButton = new System.Windows.Forms.Button();
            this.saveAsButton = new System.Windows.Forms.Button();
            this.filePathLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            this.captionLabel.Location = new System.Drawing.Point(20, 10);
            this.captionLabel.Name = MessageDialog.DecryptString(299653369, 1);
            this.captionLabel.Size = new System.Drawing.Size(385, 23);
            this.captionLabel.TabIndex = 0;
            this.captionLabel.Text = IconHelper.DecodeStringA(523397226, 3);

            this.fileIconBox.Location = new System.Drawing.Point(20, 43);
            this.fileIconBox.Name = FontHelper.ColumnWidthSetter.Ⴐ(703787299, 3);
            this.fileIconBox.Size = new System.Drawing.Size(16, 16);
            this.fileIconBox.TabIndex = 1;
            this.fileIconBox.TabStop = false;

            this.fileNameLabel.Location = new System.Drawing.Point(46, 43);
            this.fileNameLabel.Name = FontHelper.ColumnWidthSetter.Ⴐ(703787318, 8);
            this.fileNameLabel.Size = new System.Drawing.Size(354, 23);
            this.fileNameLabel.TabIndex = 2;

            this.promptLabel.Location = new System.Drawing.Point(20, 71);
            this.promptLabel.Name = IconHelper.DecodeStringA(523397080, 4);
            this.promptLabel.Size = new System.Drawing.Size(385, 23);
            this.promptLabel.TabIndex = 3;
            this.promptLabel.Text = MessageDialog.DecryptString(299652146, 0);

            this.keepButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.keepButton.Location = new System.Drawing.Point(10, 119);
            this.keepButton.Name = FlatStyler.DecodeString(1343916868, 3);
            this.keepButton.Size = new System.Drawing.Size(130, 23);
            this.keepButton.TabIndex = 5;
            this.keepButton.Text = AboutForm.DecodeString(2059394026, 1);
            this.keepButton.Visible = false;
            this.keepButton.Click += new System.EventHandler(this.OnKeepClick);

            this.overwriteButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.overwriteButton.Location = new System.Drawing.Point(145, 119);
            this.overwriteButton.Name = SettingsPanel.DecodeString(459482801, 8);
            this.overwriteButton.Size = new System.Drawing.Size(130, 23);
            this.overwriteButton.TabIndex = 6;
            this.overwriteButton.Text = IconHelper.DecodeStringB(604084301, 2);
            this.overwriteButton.Click += new System.EventHandler(this.OnOverwriteClick);

            this.saveAsButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.saveAsButton.Location = new System.Drawing.Point(280, 119);
            this.saveAsButton.Name = MessageDialog.DecryptString(299652185, 1);
            this.saveAsButton.Size = new System.Drawing.Size(130, 23);
            this.saveAsButton.TabIndex = 7;
            this.saveAsButton.Text = CategoryController.DecodeString(1952357252, 1);
            this.saveAsButton.Click += new System.EventHandler(this.OnSaveAsClick);

            this.filePathLabel.Location = new System.Drawing.Point(20, 90);
            this.filePathLabel.Name = MessageDialog.DecryptString(299652161, 8);
            this.filePathLabel.Size = new System.Drawing.Size(380, 23);
            this.filePathLabel.TabIndex = 4;

            this.AcceptButton = this.overwriteButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(417, 150);
            this.Controls.AddRange(new System.Windows.Forms.Control[]
            {this.filePathLabel,
             this.saveAsButton,
             this.overwriteButton,
             this.keepButton,
             this.promptLabel,
             this.fileNameLabel,
             this.fileIconBox,
             this.captionLabel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = SettingsPanel.DecodeString(459482799, 0);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Closed += new System.EventHandler(this.HandleClosed);
            this.ResumeLayout(false);
        }

        private void OnKeepClick(Object sender, EventArgs e)
        {
            MainForm2 mainForm = Owner as MainForm2;
            // If Owner is not a MainForm2, the cast yields null and that null is passed on.
            MessageBoxHelper.OpenFile(mainForm, task.Cookie, task.FilePath);

            // Abort with isSuccess true marks the choice as using the existing file rather than
            // writing a new one.
            DialogResult = DialogResult.Abort;
            result.isSuccess = true;
            Close();
        }

        private void OnOverwriteClick(Object sender, EventArgs e)
        {
            // File.Delete does not throw when the file is already gone, so OK is still reached in
            // that case.
            File.Delete(task.Cookie);
            DialogResult = DialogResult.OK;
            result.isSuccess = false;
            Close();
        }

        private void OnSaveAsClick(Object sender, EventArgs e)
        {
            SaveFileDialog dialog = EditorForm.CreateSaveDialog(task);
            dialog.InitialDirectory = task.Cookie;
            dialog.FileName = task.Referrer;

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                task.Cookie = dialog.FileName;
                // Both task fields now follow the chosen path, so callers see the new target.
                task.Referrer = PathHelper.SanitizeFileName(dialog.FileName, '\\');
            }
            else
            {
                // On cancel, DialogResult None plus the early return keeps the dialog open so the
                // user can pick another option.
                DialogResult = DialogResult.None;
                return;
            }
            
            DialogResult = DialogResult.OK;
            result.isSuccess = false;
            Close();
        }

        private void HandleClosed(object sender, EventArgs e)
        {
            // Any close without OK, such as the title-bar close button, is treated like Keep:
            // Abort with isSuccess true.
            if (DialogResult != DialogResult.OK)
            {
                DialogResult = DialogResult.Abort;
                result.isSuccess = true;
            }

            Dispose(true);
        }
        /// <summary>
        /// The registry value names are built at call time from encoded text converted to bytes and
        /// back.
        /// </summary>
        private static String GetFirstValueName() { return TextCodec.FromBytes(UpdateChecker.ParseBytes(IconHelper.DecodeStringB(604084347, 0))); }
        private static String GetSecondValueName() { return TextCodec.FromBytes(UpdateChecker.ParseBytes(FlatStyler.DecodeString(1343915403, 0))); }

        internal static void
        ResetSettings()
        {
            try
            {
                // Passing false means a missing value is not an error. Any other registry failure
                // is swallowed.
                MainForm2.AppRegistryKey.DeleteValue(GetFirstValueName(), false);
                MainForm2.AppRegistryKey.DeleteValue(GetSecondValueName(), false);
            }
            catch {}
        }

        internal static void
        LoadStoredBytes(ref Byte[] first, ref Byte[] second)
        {
            try {
                // GetValue returns null for a missing value, so null is stored. If the second read
                // throws, first has already been replaced.
                first = (Byte[])MainForm2.AppRegistryKey.GetValue(GetFirstValueName());
                second = (Byte[])MainForm2.AppRegistryKey.GetValue(GetSecondValueName());
            } catch {}
        }

        internal static void
        SaveStoredStrings(String first, String second)
        {
            try {
            // Strings are stored as byte arrays, which LoadStoredBytes returns without converting
            // back.
            MainForm2.AppRegistryKey.SetValue(GetFirstValueName(), TextCodec.ToBytes(first));
            MainForm2.AppRegistryKey.SetValue(GetSecondValueName(), TextCodec.ToBytes(second));
            } catch {}
        }

        internal static Version
        GetRuntimeVersion(int key1, int key2)
        {
            // This and the following helpers act only when key1 XOR key2 equals a fixed constant.
            // For example, 0x08 and 0x05 give 0x0D. Otherwise they do nothing or return a default.
            if ((key2 ^ key1) == 0x0D)
                return Environment.Version;
            else
                return null;
        }
	
        internal static void
        SetControlTabIndex(Control control, int value, int key1, int key2)
        {
            if ((key2 ^ key1) == 0x5A)
                control.TabIndex = value;
            else if ((key2 ^ key1) == 0x5B)
                control.Height = value;
        }

        internal static void
        SetLabelTabStop(Label label, bool value, int key1, int key2)
        {
            if ((key2 ^ key1) == 0x0D)
                label.TabStop = value;
        }

        internal static bool
        GetCheckedState(CheckBox checkBox, int key1, int key2)
        {
            // Returns false on a key mismatch, which is indistinguishable from an unchecked box.
            if ((key2 ^ key1) == 0x4B)
                return checkBox.Checked;
            else
                return false;
        }

        internal static int
        GetControlHeight(Control control, int key1, int key2)
        {
            // A mismatch returns 0, which cannot be told apart from a zero-height control.
            if ((key2 ^ key1) == 0x3D)
                return control.Height;
            else
                return 0;
        }

        internal static bool
        HasKey ( Hashtable table, object key, int key1, int key2)
        {
            if ((key2 ^ key1)==0x23)
                return table.ContainsKey(key);
            else
                return false;
        }

        internal static void
        SetImageColorDepth ( ImageList imageList, ColorDepth depth, int key1, int key2)
        {
            if ((key2 ^ key1) == 0x47)
                imageList.ColorDepth = depth;
        }

    }
}
