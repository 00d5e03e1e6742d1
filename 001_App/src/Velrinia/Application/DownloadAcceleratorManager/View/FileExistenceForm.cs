/*
 * Dialog shown when a download's target path already exists: it displays the file's icon, name and
 * path and offers to open the existing file, overwrite it or pick another path. Each button sets
 * DialogResult together with shouldAbort.isOk, OK with false to continue and Cancel with true to
 * stop, and the Closed handler turns any close without OK into Cancel. Separate static helpers
 * read, write and delete two values under the application's registry key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Velrinia.Application.DownloadAcceleratorManager.Controller.MainMenu;
using Velrinia.Application.DownloadAcceleratorManager.Model;
using Velrinia.Tool.Conversion;
using Velrinia.Tool.Windows;
using Velrinia.Tool.Windows.FolderBrowser.UV;

namespace Velrinia.Application.DownloadAcceleratorManager.View
{
	/// <summary>
	/// Summary description for FileExistenceForm.
	/// </summary>
	public class FileExistenceForm : Form
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelFilename;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonOpenFile;
        private System.Windows.Forms.Button buttonOverwrite;
        private System.Windows.Forms.Button buttonSaveAs;
        private System.Windows.Forms.Label labelFileFolder;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private Download download;
        private AddUrlForm2.InitResult shouldAbort;

        public FileExistenceForm(Form ownerForm, Download d, bool openFileEnabled, ref AddUrlForm2.InitResult shouldAbort)
		{
			//
			// Required for Windows Form Designer support
			//
            this.Owner = ownerForm;
            this.download = d;
            this.shouldAbort = shouldAbort;
            
			// Must run before init and the Visible assignment, because both write to controls
			// created here.
			InitializeComponent();
			
            this.Text = "DAM";
			// The designer hides this button, so it appears only when the caller passes
			// openFileEnabled as true.
			buttonOpenFile.Visible = openFileEnabled;
            init();
		}
        private void init()
        {
            try
            {
                // Any failure to get the icon is swallowed and the picture box stays empty.
                pictureBox1.Image = (Bitmap)IconExtractor.getBitmapFromFileIcon(this.download.downloadTo, true);
            }
            catch (Exception) { }
            labelFilename.Text = this.download.fileName;
            // Shows downloadTo, which buttonSaveAs_Click sets to the full path chosen in the save
            // dialog.
            labelFileFolder.Text = this.download.downloadTo;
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
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelFilename = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonOpenFile = new System.Windows.Forms.Button();
            this.buttonOverwrite = new System.Windows.Forms.Button();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.labelFileFolder = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(20, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(385, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "You are trying to save the file:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(20, 43);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // labelFilename
            // 
            this.labelFilename.Location = new System.Drawing.Point(46, 43);
            this.labelFilename.Name = "labelFilename";
            this.labelFilename.Size = new System.Drawing.Size(354, 23);
            this.labelFilename.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(20, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(385, 23);
            this.label3.TabIndex = 3;
            this.label3.Text = "The same file already exists in folder:";
            // 
            // buttonOpenFile
            // 
            this.buttonOpenFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonOpenFile.Location = new System.Drawing.Point(10, 119);
            this.buttonOpenFile.Name = "buttonOpenFile";
            this.buttonOpenFile.Size = new System.Drawing.Size(130, 23);
            this.buttonOpenFile.TabIndex = 5;
            this.buttonOpenFile.Text = "Open existing file";
            this.buttonOpenFile.Visible = false;
            this.buttonOpenFile.Click += new System.EventHandler(this.buttonOpenFile_Click);
            // 
            // buttonOverwrite
            // 
            this.buttonOverwrite.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonOverwrite.Location = new System.Drawing.Point(145, 119);
            this.buttonOverwrite.Name = "buttonOverwrite";
            this.buttonOverwrite.Size = new System.Drawing.Size(130, 23);
            this.buttonOverwrite.TabIndex = 6;
            this.buttonOverwrite.Text = "Overwrite";
            this.buttonOverwrite.Click += new System.EventHandler(this.buttonOverwrite_Click);
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonSaveAs.Location = new System.Drawing.Point(280, 119);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Size = new System.Drawing.Size(130, 23);
            this.buttonSaveAs.TabIndex = 7;
            this.buttonSaveAs.Text = "Save as...";
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // labelFileFolder
            // 
            this.labelFileFolder.Location = new System.Drawing.Point(20, 90);
            this.labelFileFolder.Name = "labelFileFolder";
            this.labelFileFolder.Size = new System.Drawing.Size(380, 23);
            this.labelFileFolder.TabIndex = 4;
            // 
            // FileExistenceForm
            // 
            this.AcceptButton = this.buttonOverwrite;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(417, 150);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.labelFileFolder,
                                                                          this.buttonSaveAs,
                                                                          this.buttonOverwrite,
                                                                          this.buttonOpenFile,
                                                                          this.label3,
                                                                          this.labelFilename,
                                                                          this.pictureBox1,
                                                                          this.label1});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileExistenceForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Closed += new System.EventHandler(this.FileExistenceForm_Closed);
            this.ResumeLayout(false);

        }
		#endregion

        #region event handlers
        private void buttonOpenFile_Click(object sender, EventArgs e)
        {
            // Null if the owner is not a DownloadAcceleratorManager.
            DownloadAcceleratorManager owner = this.Owner as DownloadAcceleratorManager;
            FileMenuEventHandler.openFile(owner, download.downloadTo);
            // Opening the existing file counts as stopping the download, hence Cancel with isOk
            // true.
            DialogResult = DialogResult.Cancel;
            shouldAbort.isOk = true;
            Close();
        }
        private void buttonOverwrite_Click(object sender, EventArgs e)
        {
            // The existing file is removed before the dialog returns OK, so the download proceeds
            // on that same path.
            System.IO.File.Delete(download.downloadTo);
            DialogResult = DialogResult.OK;
            shouldAbort.isOk = false;
            Close();
        }
        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = AddUrlForm2.getSaveFileDialog(download);
            sfd.InitialDirectory = download.downloadTo;
            sfd.FileName = download.fileName;
            if (DialogResult.OK == sfd.ShowDialog(this))
            {
                download.downloadTo = sfd.FileName;
                // The file name is taken again from the chosen path so that fileName and
                // downloadTo match.
                download.fileName = Velrinia.Tool.Uri.getFileName(sfd.FileName, '\\');
                DialogResult = DialogResult.OK;
                shouldAbort.isOk = false;
                Close();
            }
            else
            {
                // None keeps this dialog open after the save dialog is cancelled, so the user can
                // choose again.
                DialogResult = DialogResult.None;
            }
        }
        private void FileExistenceForm_Closed(object sender, EventArgs e)
        {
            // Only an explicit OK survives; the title-bar close or any other close becomes Cancel
            // with isOk true.
            if (DialogResult != DialogResult.OK)
            {
                DialogResult = DialogResult.Cancel;
                shouldAbort.isOk = true;
            }
            this.Dispose(true);
        }
        #endregion

        #region attribute settings
        /// <summary>
        /// Builds the registry value name at call time from a byte string through UV.gba.
        /// </summary>
        private static string getShuo1()
        {
            return Velrinia.Tool.Conversion.String.getString(UV.gba("101 109"));
        }
        private static string getShuo2()
        {
            return Velrinia.Tool.Conversion.String.getString(UV.gba("107 121"));
        }
        /// <summary>
        /// The false argument means a missing value raises no error; any other exception is
        /// swallowed.
        /// </summary>
        internal static void hui()
        {
            try
            {
                DownloadAcceleratorManager.registryKeyApp.DeleteValue(getShuo1(), false);
                DownloadAcceleratorManager.registryKeyApp.DeleteValue(getShuo2(), false);
            }
            catch { }
        }
        /// <summary>
        /// A missing value makes GetValue return null, so the matching argument becomes null; if an
        /// exception is caught, the arguments not yet assigned keep what the caller passed.
        /// </summary>
        internal static void du(ref byte[] u, ref byte[] k)
        {
            try
            {
                u = (byte[])DownloadAcceleratorManager.registryKeyApp.GetValue(getShuo1());
                k = (byte[])DownloadAcceleratorManager.registryKeyApp.GetValue(getShuo2());
            }
            catch { }
        }
        /// <summary>
        /// Both strings are stored as byte arrays from getASCIIBytes; any write error is swallowed.
        /// </summary>
        internal static void se(string e, string k)
        {
            try
            {
                DownloadAcceleratorManager.registryKeyApp.SetValue(getShuo1(), Velrinia.Tool.Conversion.String.getASCIIBytes(e));
                DownloadAcceleratorManager.registryKeyApp.SetValue(getShuo2(), Velrinia.Tool.Conversion.String.getASCIIBytes(k));
            }
            catch { }
        }
        #endregion

    }
}
