using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace App.Settings {
    /// <summary>
    /// New-download dialog: shows the address, target path, category and file info of a download
    /// while it is being initialized, and lets the user start it, keep it for later or schedule
    /// it.
    /// </summary>
    public partial class EditorForm : System.Windows.Forms.Form {

        public const string GENERAL_CATEGORY_NAME = "General";
        public const bool ENABLED_SILENT_DOWNLOAD = true;

        #region private member variables

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxUrl;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxCategory;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.Button buttonDownloadLater;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonStartDownload;
        private System.Windows.Forms.TextBox textBoxDownloadTo;
        private System.Windows.Forms.Button buttonChangeDownloadTo;
        private System.Windows.Forms.TextBox textBoxFileInfo;
        private DownloadTask download;
        private MainForm2 mainApp;
        private System.Windows.Forms.Label labelSize;
        private EntryList categoryList;
        private System.Windows.Forms.Button buttonScheduleDownload;
        private System.ComponentModel.Container components = null;

        private Result preInitResult = null;

        /// <summary>
        /// Determines whether initialization of the download was okay.
        /// </summary>
        private bool initDownloadOk = true;

        /// <summary>
        /// Upon an initialization failure, this is used to determine whether to display the error message.
        /// If the failure is caused because of some intentional behavior, such as 
        /// a silent download (immediate download without displaying the dialog),
        /// the error message will not be displayed.
        /// </summary>
        private bool shouldDisplayErrorMsg = false;

        /// <summary>
        /// should add new download to program's GUI
        /// </summary>
        private bool shouldAddNewDownloadToProgram = true;

        private bool isSilentDownloadStarted = false;

        #endregion

        public EditorForm(MainForm2 mainApp, DownloadTask download, Result initResult) {

            this.download = download;
            this.mainApp = mainApp;
            this.preInitResult = initResult;
            this.categoryList = mainApp.GetScheduler();

            InitializeComponent();

            this.Icon = mainApp.Icon;
            this.ActiveControl = this.buttonStartDownload;
            // Forces a garbage collection each time the dialog is created.
            System.GC.Collect();
        }

        /// <summary>
        /// Whether the dialog is shown for a new download (user-interface option); when it is
        /// not, the download starts at once.
        /// </summary>
        private static bool IsDialogShown(MainForm2 mainApp){
            return mainApp.GetAppModel().ListPanel.AutoSave;
        }

        public void Open(){
            if (IsDialogShown(mainApp)){
                this.BringToFront();
                this.Activate();
                this.Show();
            }
            init();
        }

        private void initWithMainApp(MainForm2 mainApp){
            try{
                System.Threading.Thread thInit = new System.Threading.Thread(new ThreadStart(initThreadStart));
                thInit.IsBackground = true;
                thInit.SetApartmentState(ApartmentState.STA);
                thInit.Start();
            }catch{
            }
        }

        /// <summary>
        /// Runs on the background STA thread started by initWithMainApp. When the dialog is not
        /// shown, the download starts at once and the start-button handler runs with null
        /// arguments.
        /// </summary>
        private void initThreadStart(){
            this.preInit();
            if (preInitResult.isSuccess){
                if (IsDialogShown(mainApp)){
                    // When the dialog is shown, postInit and the automatic start run on another
                    // background thread so they do not block the dialog.
                    download.Worker = new System.Threading.Thread(new System.Threading.ThreadStart(this.postInitAndSilentDownload));
                    download.Worker.IsBackground = true; // to avoid .NET framework from keepping waiting even though the application has been closed
                    download.Worker.SetApartmentState(ApartmentState.STA);
                    download.Worker.Start();
                }else{
                    this.silentDownload();
                    this.buttonStartDownload_Click(null, null);
                }
            }else{
                // Failed pre-initialization closes the form, but the list view item is still
                // refreshed below.
                this.Close();
            }
            mainApp.GetNavigator().RefreshTask(download);
        }

        private void init(){
            try{
                // initWithMainApp runs on the main form's UI thread. Exceptions, including those
                // from Invoke when the main window has no handle, are ignored.
                mainApp.Invoke(new InternalCallback(this.initWithMainApp), new Object[]{null});
            }catch{
            }
        }

        private void showDownloadWindowWithMainAppThread(){
             this.mainApp.Invoke(new InternalCallback(this.showDownloadWindowWithMainAppThreadHelper), new Object[]{this.mainApp});
        }

        private void showDownloadWindowWithMainAppThreadHelper(MainForm2 mainApp){
            // Reuses the progress window that belongs to the download if there is one, so only
            // one window is open for each download.
            ControlLayout.ShowWindow(download, mainApp);
        }

        protected void postInitAndSilentDownload(){
            this.postInit();
            this.Refresh();
            if (this.initDownloadOk){
                this.silentDownload();
            }
        }

        private bool isDownloadRunning(){
            if ((download.State == DownloadTask.TaskState.Downloading) ||
               (download.State == DownloadTask.TaskState.Queued)){
                return true;
            } else{
                return false;
            }
        }

        protected void silentDownload(){
            // When the dialog is shown and the server does not support resume, the start waits for
            // the user, since a started transfer could not be continued.
            if (!download.IsResumable && IsDialogShown(mainApp)){
                return;
            }

            // Prevents a second start of a download that is already running or queued, and of an
            // entry that was already in the list.
            if (!isDownloadRunning() && shouldAddNewDownloadToProgram){
                MessageBoxHelper.StartTask(download, this.mainApp);
                this.isSilentDownloadStarted = true;
            }
        }

        /// <summary>
        /// Application.Run starts a nested message loop and blocks until the form closes.
        /// shouldAbort is therefore final when this returns.
        /// </summary>
        private static void runFileExistenceForm(Form ownerForm, DownloadTask d, bool openFileEnabled, ref Result shouldAbort){
            ExportDialog fileExistenceForm = new ExportDialog(ownerForm, d, openFileEnabled, ref shouldAbort);
            fileExistenceForm.Show();
            fileExistenceForm.BringToFront();
            fileExistenceForm.Activate();
            System.Windows.Forms.Application.Run(fileExistenceForm);
            ownerForm.BringToFront();
            ownerForm.Activate();
        }

        /// <summary>
        /// Takes a finished entry out of the program: out of the download lists, off the list
        /// view, and its stored data removed.
        /// </summary>
        private static void removeDownload(DownloadTask d, MainForm2 mainApp){
            mainApp.GetCatalog().Attach(d);
            mainApp.RemoveDownloadItem(d);
            d.DeleteTempFile();
        }

        /// <param name="shouldAddNewDownloadToProgram">The newly obtained download should be added to the downloaded files list if true. Otherwise, false.</param>
        private static bool checkDownloadAndFileExistence(MainForm2 mainApp, Form ownerForm, ref DownloadTask download, ref bool shouldAddNewDownloadToProgram){
            // Reset on entry, so a value left over from an earlier call has no effect. It turns
            // false only when an entry with the same url is already in the download list.
            shouldAddNewDownloadToProgram = true;

            // check download list
            DownloadTask duplicatedDownload = mainApp.GetCatalog().Lookup(download.Url, null, false);

            // When the url is already in the list, the caller's download is replaced by that entry
            // through the ref parameter, and later code updates it instead of adding a new one.
            if (duplicatedDownload != null){ // if same url found from download list
                download = duplicatedDownload;
                shouldAddNewDownloadToProgram = false;
                return true;
            }
            
            // check downloaded list
            duplicatedDownload = mainApp.GetCatalog().Lookup(download.Url, null, true);
            if (duplicatedDownload != null){ // if same url found from downloaded list
                // The form shown here may change the path and file name on the entry, so both are
                // saved first and put back after it closes.
                if (System.IO.File.Exists(duplicatedDownload.Cookie)){
					// store prev. localpath+name to tmp-*.* to pointer to existing file
					string duplicatedDownload_downloadTo=duplicatedDownload.Cookie;
					string duplicatedDownload_downloadfileName=duplicatedDownload.Referrer;
					Result shouldAbort = new Result();
                    runFileExistenceForm(ownerForm, duplicatedDownload, true, ref shouldAbort);
                    // When the user does not abort, the new download takes the existing file's
                    // path and name, as the form may have set them.
                    if (!shouldAbort.isSuccess){
                        download.Cookie = duplicatedDownload.Cookie;
                        download.Referrer = duplicatedDownload.Referrer;
                    }
                    //restore
                    duplicatedDownload.Cookie=duplicatedDownload_downloadTo;
                    duplicatedDownload.Referrer=duplicatedDownload_downloadfileName;
					if(shouldAbort.isSuccess){
						return false;
					}
				}
                // The finished entry with the same url is removed from the list, so the new
                // download takes its place.
                removeDownload(duplicatedDownload, mainApp);
                return true;
			}else{
                // Despite its name, this is true when a download with the same file name is
                // already listed. In that case a unique name is picked; otherwise the user is
                // asked about an existing file on disk.
                bool uniqueFileName = (mainApp.GetCatalog().Lookup(null, download.Referrer, false) != null);
                if (!uniqueFileName && System.IO.File.Exists(download.Cookie)){
                    Result shouldAbort = new Result();
                    runFileExistenceForm(ownerForm, download, false, ref shouldAbort);
                    if (shouldAbort.isSuccess){
                        return false;
                    }
                } else if (uniqueFileName){
                    // if file exists in Local Disk
                    mainApp.ResolveFileNames(download.Url, ref download.Referrer, ref download.Cookie);
                }
            }
            return true;
        } // checkDownloadAndFileExistence(MainForm2 mainApp, Form ownerForm, ref DownloadTask download, ref bool shouldAddNewDownloadToProgram)

        public static bool ValidateAndSave(MainForm2 mainApp, Form ownerForm, 
            ref DownloadTask download, ref bool initDownloadOk,
            ref bool shouldAddNewDownloadToProgram, ref bool shouldDisplayErrorMsg)
        {

            download.Url = WebUtility.HtmlDecode(download.Url);

            string savedFileName = null;
            string prevUrl = null;
            // A file name that contains ':' is taken as extra info rather than a plain name. It is
            // passed to ParseProfileValue, which may also set Hash (user agent) and Data (post
            // data).
            string savedFileName2 = (download.Referrer == null || download.Referrer.IndexOf(':') == -1) ?
                null : download.Referrer;

            if (savedFileName2 != null){
                download.Referrer = null;
                download.Referrer = ProfileManagerForm.ParseProfileValue(download.Referrer, savedFileName2, ref download.Hash, ref download.Data);
            }

            bool needInitialization = DownloadWorker.ShouldResume(mainApp, download); 
            bool fileCheckOk = true;

            #region compensate for url change due to script redirection
            // Repeats while initialization changes download.Url (for example through script
            // redirection), so the file name, site settings and duplicate checks are redone for
            // the final address. The loop ends only when a pass leaves the url unchanged after
            // initialization.
            for ( ; ; ){
                download.Url = WebUtility.HtmlDecode(download.Url);

                fileCheckOk = true;

                if (!needInitialization){
                    //need to set download file name
                    download.Referrer = null;
                }
                if (download.Referrer == null || download.Referrer.Equals("")) {
                    download.Referrer = PathHelper.SanitizeFileName(download.Url, '/');
					download.Referrer = ProfileManagerForm.ParseProfileValue(download.Referrer, savedFileName2, ref download.Hash, ref download.Data);
                }

                if (prevUrl == null){
                    prevUrl = download.Url;
                }

                #region hosts management
                CookieStore.CookieEntry h = mainApp.GetAppModel().TextEntry.FindMatch(download.Url);
                if (h != null){
                    if (h.TargetFolder != null && !h.TargetFolder.Equals("")){
                        download.Cookie = h.TargetFolder + "\\" + download.Referrer;
                    }

                    if (h.UserName != null && !h.UserName.Equals("")){
                        download.IsVerified = true;
                        download.Mirror = h.UserName;
                        download.Signature = h.Password;
                    }
                }
                #endregion

                // savedFileName is set only after a pass has run the duplicate and file checks.
                // While the url still equals the first one seen, that name is kept, so a different
                // name sent by the server does not rename the file or repeat the checks.
                if ((savedFileName != null) && (prevUrl.Equals(download.Url))){
                    // the purpose is to let the program be not confused even though the server
                    //      replys a different filename 
                    download.Referrer = savedFileName;
                } else{
                    // The target path must be set before checkDownloadAndFileExistence, because
                    // that method tests the file at download.Cookie on disk.
                    FileDownloader.LoadHeaders(download, mainApp);
                    fileCheckOk = checkDownloadAndFileExistence(mainApp, ownerForm, ref download, ref shouldAddNewDownloadToProgram);
                    savedFileName = download.Referrer;
                }
                if (!fileCheckOk){
                    return false;
                }

                // The download was swapped for an existing entry in the download list, so it is
                // not initialized again here and is only updated later.
                if (!shouldAddNewDownloadToProgram){
                    return true;
                }

                download.State = DownloadTask.TaskState.Stopped;
                string prevUrl2 = download.Url;
                // Initialization runs at most once per call: needInitialization becomes true here,
                // so the passes that follow a redirect do not connect again.
                if (!needInitialization){
                    // currently used for flv site
                    initDownloadOk = FileDownloader.Connect(download, mainApp, false, ref shouldDisplayErrorMsg);
                    needInitialization = true;
                }
                // Clearing the file name makes the next pass derive the name again from the new
                // url.
                if (!prevUrl2.Equals(download.Url)){
                    // reload the fileName
                    download.Referrer = null;
                    continue;
                } else{
                    break;
                }
            }
            #endregion
            return fileCheckOk;

        } // ValidateAndSave

        private void initUi()
        {
            this.Text = "Initializing, please wait... - " + MainForm2.ProductName;

            //let's determine the category for this download
            Category c = EntryList.FindMatchingEntry(download.Url, categoryList);
            this.comboBoxCategory.Text = (c == null) ? GENERAL_CATEGORY_NAME : c.Name;

            this.textBoxUrl.Text = download.Url;
            this.textBoxDownloadTo.Text = download.Cookie;
            this.textBoxFileInfo.Text = download.UserAgent;

            try{
                this.pictureBoxIcon.Image = (Image)ShellIcons.GetFileIcon(download.Url, false);
            } catch (Exception){
            }

            this.Refresh();
        } // private void initUi()

        private void preInit(){
            this.loadCategories();
            this.initUi();
            this.preInitResult.isSuccess = EditorForm.ValidateAndSave(mainApp, this, ref this.download, ref this.initDownloadOk,
                ref this.shouldAddNewDownloadToProgram, ref this.shouldDisplayErrorMsg);

            // Sensitive urls can only be started now or cancelled, so the later and scheduled
            // options are turned off.
            if (this.download.IsClosed){
                this.buttonDownloadLater.Enabled = false;
                this.buttonScheduleDownload.Enabled = false;
            }
        }

        private void setTitleText(string info){
            this.Text = info + " - " + MainForm2.ProductName;
        }

        protected void postInit(){
            try{
                this.setTitleText(download.Referrer);
                this.labelSize.Text = download.GetTotalSizeText();
                this.textBoxUrl.Text = download.Url;
                this.textBoxDownloadTo.Text = download.Cookie;

                //let's determine the category for this download
                Category c = EntryList.FindMatchingEntry(download.Referrer, categoryList);
                this.comboBoxCategory.Text = (c == null) ? GENERAL_CATEGORY_NAME : c.Name;

                try{
                    this.pictureBoxIcon.Image = (Image)ShellIcons.GetFileIcon(download.Referrer, false);
                } catch (Exception){
                }
            } catch (Exception){
            }
        } // protected void postInit()

        private void cleanupInitialization(){
            download.Stop();
        }

        private void loadCategories(){
            comboBoxCategory.BeginUpdate();
            comboBoxCategory.Items.Clear();
            comboBoxCategory.Items.Add(GENERAL_CATEGORY_NAME);
            foreach (Category c in categoryList.Entries){
                comboBoxCategory.Items.Add(c.Name);
            }

            comboBoxCategory.EndUpdate();
        }

        protected Category getSelectedCategory(){
            // Index 0 is General, which has no Category object, so null stands for the program's
            // default folder.
            if (comboBoxCategory.SelectedIndex == 0){
                return null;
            }

            return (Category)categoryList.Entries[comboBoxCategory.SelectedIndex - 1];
        }

        protected override void Dispose( bool disposing ){
            if( disposing ){
                // The icon bitmap comes from ShellIcons and is not part of components, so it is
                // disposed here.
                if (this.pictureBoxIcon.Image != null){
                    this.pictureBoxIcon.Image.Dispose();
                }
                if(components != null){
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent(){
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxUrl = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxDownloadTo = new System.Windows.Forms.TextBox();
            this.buttonChangeDownloadTo = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxFileInfo = new System.Windows.Forms.TextBox();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.buttonDownloadLater = new System.Windows.Forms.Button();
            this.buttonStartDownload = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelSize = new System.Windows.Forms.Label();
            this.buttonScheduleDownload = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "URL";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxUrl
            // 
            this.textBoxUrl.Location = new System.Drawing.Point(88, 10);
            this.textBoxUrl.Name = "textBoxUrl";
            this.textBoxUrl.ReadOnly = true;
            this.textBoxUrl.Size = new System.Drawing.Size(333, 20);
            this.textBoxUrl.TabIndex = 1;
            this.textBoxUrl.Text = "";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Download to";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxDownloadTo
            // 
            this.textBoxDownloadTo.Location = new System.Drawing.Point(88, 40);
            this.textBoxDownloadTo.Name = "textBoxDownloadTo";
            this.textBoxDownloadTo.ReadOnly = true;
            this.textBoxDownloadTo.Size = new System.Drawing.Size(262, 20);
            this.textBoxDownloadTo.TabIndex = 3;
            this.textBoxDownloadTo.Text = "";
            // 
            // buttonChangeDownloadTo
            // 
            this.buttonChangeDownloadTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonChangeDownloadTo.Location = new System.Drawing.Point(358, 40);
            this.buttonChangeDownloadTo.Name = "buttonChangeDownloadTo";
            this.buttonChangeDownloadTo.Size = new System.Drawing.Size(64, 20);
            this.buttonChangeDownloadTo.TabIndex = 4;
            this.buttonChangeDownloadTo.Text = "Change...";
            this.buttonChangeDownloadTo.Click += new System.EventHandler(this.buttonChangeDownloadTo_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(76, 21);
            this.label3.TabIndex = 5;
            this.label3.Text = "Category";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategory.Location = new System.Drawing.Point(88, 70);
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.Size = new System.Drawing.Size(262, 21);
            this.comboBoxCategory.TabIndex = 6;
            this.comboBoxCategory.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategory_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 101);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 20);
            this.label4.TabIndex = 7;
            this.label4.Text = "File info";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxFileInfo
            // 
            this.textBoxFileInfo.Location = new System.Drawing.Point(88, 101);
            this.textBoxFileInfo.Name = "textBoxFileInfo";
            this.textBoxFileInfo.Size = new System.Drawing.Size(333, 20);
            this.textBoxFileInfo.TabIndex = 8;
            this.textBoxFileInfo.Text = "";
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Location = new System.Drawing.Point(450, 36);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxIcon.TabIndex = 11;
            this.pictureBoxIcon.TabStop = false;
            // 
            // buttonDownloadLater
            // 
            this.buttonDownloadLater.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonDownloadLater.Location = new System.Drawing.Point(9, 131);
            this.buttonDownloadLater.Name = "buttonDownloadLater";
            this.buttonDownloadLater.Size = new System.Drawing.Size(115, 23);
            this.buttonDownloadLater.TabIndex = 9;
            this.buttonDownloadLater.Text = "Download later";
            this.buttonDownloadLater.Click += new System.EventHandler(this.buttonDownloadLater_Click);
            // 
            // buttonStartDownload
            // 
            this.buttonStartDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonStartDownload.Location = new System.Drawing.Point(133, 131);
            this.buttonStartDownload.Name = "buttonStartDownload";
            this.buttonStartDownload.Size = new System.Drawing.Size(115, 23);
            this.buttonStartDownload.TabIndex = 10;
            this.buttonStartDownload.Text = "Start download";
            this.buttonStartDownload.Click += new System.EventHandler(this.buttonStartDownload_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.Location = new System.Drawing.Point(381, 131);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(115, 23);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelSize
            // 
            this.labelSize.Location = new System.Drawing.Point(431, 78);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(70, 38);
            this.labelSize.TabIndex = 15;
            this.labelSize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonScheduleDownload
            // 
            this.buttonScheduleDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonScheduleDownload.Location = new System.Drawing.Point(257, 131);
            this.buttonScheduleDownload.Name = "buttonScheduleDownload";
            this.buttonScheduleDownload.Size = new System.Drawing.Size(115, 23);
            this.buttonScheduleDownload.TabIndex = 11;
            this.buttonScheduleDownload.Text = "Schedule download";
            this.buttonScheduleDownload.Click += new System.EventHandler(this.buttonScheduleDownload_Click);
            // 
            // EditorForm
            // 
            this.AcceptButton = this.buttonStartDownload;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(504, 162);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.buttonScheduleDownload,
                                                                          this.labelSize,
                                                                          this.buttonCancel,
                                                                          this.buttonStartDownload,
                                                                          this.buttonDownloadLater,
                                                                          this.pictureBoxIcon,
                                                                          this.textBoxFileInfo,
                                                                          this.label4,
                                                                          this.comboBoxCategory,
                                                                          this.label3,
                                                                          this.buttonChangeDownloadTo,
                                                                          this.textBoxDownloadTo,
                                                                          this.label2,
                                                                          this.textBoxUrl,
                                                                          this.label1});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "EditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.EditorForm_Deactivate);
            this.ResumeLayout(false);

        }
        #endregion

        private void comboBoxCategory_SelectedIndexChanged(object sender, System.EventArgs e){
            // Names containing ':' are treated as extra info, as in ValidateAndSave, so the url's
            // file name is used instead.
            string fileName = (download.Referrer == null || download.Referrer.IndexOf(':') >= 0) ?
                null : download.Referrer;
            if (fileName == null){
                fileName = PathHelper.SanitizeFileName(download.Url, '/');
            }
            // Index 0 is the General entry added first by loadCategories, so category index i maps
            // to Entries[i - 1].
            textBoxDownloadTo.Text = ((comboBoxCategory.SelectedIndex == 0) ? 
                mainApp.GetAppModel().NavigationBar.FilePath :
                ((Category)categoryList.Entries[comboBoxCategory.SelectedIndex - 1]).Folder) + "\\" + fileName;

            download.Cookie = textBoxDownloadTo.Text;
        }

        /// <summary>
        /// Runs on a background thread: stops any transfer, then removes the segments and registry
        /// data for the cancelled download.
        /// </summary>
        private void cancelDownloadCleanUpThreadStart(){
            if (download.Checkpoint != null){
                download.Checkpoint.Cancel();
            }
            download.Cleanup();
            
            download.DeleteTempFile();

            this.cleanupInitialization();
        }

        private void cancelDownloadCleanUp(MainForm2 mainApp){
            try{
                Thread thCancel = new Thread(new ThreadStart(cancelDownloadCleanUpThreadStart));
                thCancel.IsBackground = true;
                thCancel.SetApartmentState(ApartmentState.STA);
                thCancel.Start();
            } catch {
            }
        }
		private void buttonCancel_Click(object sender, System.EventArgs e){
            // The cleanup thread is started from the UI thread of the main window, and this dialog
            // closes without waiting for it. An entry that was already in the list is left as it is.
            if (shouldAddNewDownloadToProgram)
                mainApp.Invoke(new InternalCallback(cancelDownloadCleanUp), new object[]{mainApp});
			DialogResult = DialogResult.Cancel;
			Close();
		}
        /// <summary>
        /// When the path has to be shortened, the file name is derived again from it so both stay
        /// consistent.
        /// </summary>
        public static void NormalizePath(DownloadTask download){
            int oldLength = download.Cookie.Length;
			DownloadWorker.AppendIndexToName(ref download.Cookie);
			if (download.Cookie.Length != oldLength){
                download.Referrer = PathHelper.SanitizeFileName(download.Cookie, '\\');
			}
        }
        public void formToModel(){
            // The form fields are read only when the dialog is shown; otherwise the values set
            // during initialization are kept.
            if (IsDialogShown(mainApp)){
                download.Cookie = textBoxDownloadTo.Text;
				NormalizePath(download);
                if(!textBoxFileInfo.Text.Equals("")){
                    download.UserAgent = textBoxFileInfo.Text;
                }
            }

            download.CreatedAt = DateTime.Now;
        } // formToModel


        protected void modelToApp(DownloadTask.TaskState downloadStatus){
            // An existing entry that was reused is updated instead of added, which avoids a
            // duplicate row in the list.
            if (shouldAddNewDownloadToProgram){
                mainApp.GetCatalog().MoveToState(downloadStatus, download);
                mainApp.GetNavigator().AddTask(download);
            } else{
                mainApp.GetCatalog().Transition(download, downloadStatus);
            }
            mainApp.UpdateDownloadState();
        }

        public void buttonDownloadLater_Click(object sender, System.EventArgs e){
            // Any transfer already started by the automatic start is stopped so the download stays
            // paused.
            if (download.Checkpoint != null){
                download.Checkpoint.Cancel();
            }
            this.cleanupInitialization();

            formToModel();
            modelToApp(DownloadTask.TaskState.Paused);
            download.Save();

            // A download that finished during initialization is still passed to completion
            // handling.
            if ((download.Checkpoint != null) && (download.Checkpoint.HasPendingSegments())){
                bool hasSizeChanged = false;
                download.Checkpoint.HandleState(null, ref hasSizeChanged);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonStartDownload_Click(object sender, System.EventArgs e){
            // Read before modelToApp changes the status to Queued, which would make this test
            // always true.
            bool wasDownloading = this.isDownloadRunning();
            formToModel();
            download.ModifiedAt = DateTime.Now;

            // True while fewer downloads are running than the allowed maximum, so this one can
            // start now instead of waiting in the queue.
            bool narrowingSpeedRequired = (mainApp.GetCatalog().CountByState(DownloadTask.TaskState.Downloading) <
                mainApp.GetAppModel().StatusBar.Version);

            modelToApp((download.State == DownloadTask.TaskState.Failed) ?
                DownloadTask.TaskState.Failed : DownloadTask.TaskState.Queued);

            download.Save();

            if (!this.initDownloadOk){
                DialogResult = DialogResult.OK;
                this.Hide();
                FileDownloader.Complete(download, mainApp);
                return;
            }

            // A download that is already complete skips the transfer
            // and goes straight to the completion handling.
            if ((download.State == DownloadTask.TaskState.Completed) ||
                ((download.Checkpoint != null) && (download.Checkpoint.HasPendingSegments()))){
                bool hasSizeChanged = false;
                download.Checkpoint.HandleState(null, ref hasSizeChanged);
            } else {
                if (narrowingSpeedRequired || download.IsClosed){
                    // If the automatic start already ran or the download was running, only the
                    // status is updated, so no second transfer begins.
                    if (!this.isSilentDownloadStarted && !wasDownloading){
                        MessageBoxHelper.StartTask(download, this.mainApp);
                    } else {
                        mainApp.GetCatalog().Transition(download, DownloadTask.TaskState.Downloading);
                    } 
                    if (mainApp.GetAppModel().ListPanel.ToolbarVisible){
                        this.showDownloadWindowWithMainAppThread();
                    }
                    mainApp.UpdateDownloadState();
                }
            }

            // Setting this also marks a start from the button; in the automatic path,
            // buttonStartDownload_Click is called directly with null arguments.
            this.shouldDisplayErrorMsg = true;

            DialogResult = DialogResult.OK;
            Close();
        }

        public static SaveFileDialog CreateSaveDialog(DownloadTask d){
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = d.Cookie;
            saveFileDialog.Title = "Save As";

            return saveFileDialog;
        }

        private void buttonChangeDownloadTo_Click(object sender, System.EventArgs e){ 
            SaveFileDialog saveFileDialog = EditorForm.CreateSaveDialog(download);

            if (System.Windows.Forms.DialogResult.OK ==
                saveFileDialog.ShowDialog(this))
            {
                textBoxDownloadTo.Text = saveFileDialog.FileName;
                download.Cookie = saveFileDialog.FileName;
                download.Referrer = PathHelper.SanitizeFileName(saveFileDialog.FileName, '\\');
                this.setTitleText(download.Referrer);

                // Remembers the chosen folder for the selected category, or for the program
                // default when General is selected.
                if(mainApp.GetAppModel().NavigationBar.IsEnabled) {
                    Category category = this.getSelectedCategory();
                    string folder = PathHelper.TakeUntilChar(saveFileDialog.FileName, '\\');
                    if (category == null){
                        mainApp.GetAppModel().NavigationBar.FilePath = folder;
                    } else{
                        category.Folder = folder;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the flag and then goes through the same pause-and-save path as "Download later".
        /// </summary>
        private void buttonScheduleDownload_Click(object sender, System.EventArgs e){
            download.IsScheduled = true;
            this.buttonDownloadLater_Click(null, null);
        }

        /// <summary>
        /// The dialog opens TopMost so it is seen, and gives up that state once it loses focus so
        /// it does not cover other windows.
        /// </summary>
        private void EditorForm_Deactivate(object sender, System.EventArgs e){
            this.TopMost = false;
        }

        /// <summary>
        /// A reference type, so the result changed by the file-existence dialog or by preInit can
        /// be seen by whoever holds it.
        /// </summary>
        public partial class Result{
            public bool isSuccess = true;

            public Result(){}
        }
    }
}
