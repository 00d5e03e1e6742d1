namespace App
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public class FileListPanel : UserControl, IPathListView
    {
        private GroupBox groupBox;
        private Button playButton;
        private Container components;
        private bool loading;
        private RegistryStore store;
        private Button browseButton;
        private ListView soundList;
        private ColumnHeader fileColumn;
        private ColumnHeader eventColumn;

        public FileListPanel(RegistryStore settings)
        {
            this.components = null;
            this.store = settings;
            this.InitializeComponent();
            this.FillDefaultItems();
            this.RefreshAll();
            // Attached after RefreshAll so that loading the saved checked states does not open the
            // file dialog.
            soundList.ItemCheck += new ItemCheckEventHandler(OnItemCheck);
        }

        private void FillDefaultItems()
        {
            // Four rows, one per slot; LoadItem and ExportStore index rows and slots by the same
            // position.
            soundList.Items.AddRange(new ListViewItem[] {
                new ListViewItem(new string[] { ArrayJoiner.DecodeString(747793231, 1), ButtonBounds.ResourceStrings.DecodeString(482143922, 6) }),
                new ListViewItem(new string[] { NetworkSource.DecodeString(1598712577, 2), ButtonBounds.ResourceStrings.DecodeString(482143920, 4) }),
                new ListViewItem(new string[] { ReportSource.Captions.DecodeString(400602873, 4), ButtonBounds.ResourceStrings.DecodeString(482143925, 1) }),
                new ListViewItem(new string[] { StringTable.GetString(32863461, 5), ButtonBounds.ResourceStrings.DecodeString(482143925, 1) })
            });
        }

        private void LoadItem(int index)
        {
            // A missing entry resets the row to unchecked with the default label instead of
            // keeping what was shown before.
            RegistryStore.Entry entry = this.store.GetSlot((RegistryStore.SlotKind) index);
            if (entry == null)
            {
                soundList.Items[index].Checked = false;
                soundList.Items[index].SubItems[1].Text = ButtonBounds.ResourceStrings.DecodeString(482143926, 2);
                return;
            }
            soundList.Items[index].Checked = entry.Enabled;
            this.soundList.Items[index].SubItems[1].Text = entry.Label;
        }

        public void RefreshAll()
        {
            this.loading = true;
            for (int i = 0; i < soundList.Items.Count; i++)
            {
                this.LoadItem(i);
            }
            this.loading = false;
        }

        /// <summary>
        /// Overwrites every slot in the store with the current rows, checked or not, and returns
        /// the same store object.
        /// </summary>
        public object ExportStore()
        {
            for (int i = 0; i < this.soundList.Items.Count; i++)
            {
                // Row position doubles as the slot kind, so the row order in FillDefaultItems must
                // match the SlotKind numbering.
                RegistryStore.SlotKind kind = (RegistryStore.SlotKind) i;
                this.store.SetSlot(kind, new RegistryStore.Entry(kind, soundList.Items[i].Checked, soundList.Items[i].SubItems[1].Text));
            }
            return this.store;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox = new GroupBox();
            this.playButton = new Button();
            this.browseButton = new Button();
            this.soundList = new ListView();
            this.eventColumn = new ColumnHeader();
            this.fileColumn = new ColumnHeader();
            groupBox.SuspendLayout();
            this.SuspendLayout();
            groupBox.Controls.AddRange(new Control[] { playButton, browseButton, soundList });
            groupBox.FlatStyle = FlatStyle.System;
            groupBox.Location = new Point(10, 10);
            groupBox.Name = ReportSource.Captions.DecodeString(400605151, 8);
            groupBox.Size = new Size(380, 288);
            groupBox.TabIndex = 0;
            groupBox.TabStop = false;
            groupBox.Text = ReportSource.Captions.DecodeString(400602641, 2);
            playButton.FlatStyle = FlatStyle.System;
            playButton.Location = new Point(105, 255);
            playButton.Name = ButtonBounds.ResourceStrings.DecodeString(482141247, 3);
            playButton.TabIndex = 2;
            playButton.Text = ReportSource.Captions.DecodeString(400603941, 7);
            playButton.Click += new EventHandler(OnPlayClick);
            browseButton.FlatStyle = FlatStyle.System;
            browseButton.Location = new Point(10, 255);
            browseButton.Name = StringTable.GetText(1495124697, 5);
            browseButton.TabIndex = 1;
            browseButton.Text = HardwareSource.DecodeString(109791834, 4);
            browseButton.Click += new EventHandler(OnBrowseClick);
            soundList.CheckBoxes = true;
            soundList.Columns.AddRange(new ColumnHeader[] { this.eventColumn, fileColumn });
            soundList.FullRowSelect = true;
            soundList.GridLines = true;
            soundList.HideSelection = false;
            soundList.Location = new Point(10, 20);
            soundList.MultiSelect = false;
            soundList.Name = StringTable.GetString(32863390, 5);
            soundList.Size = new Size(360, 225);
            soundList.TabIndex = 0;
            soundList.View = View.Details;
            this.eventColumn.Text = NetworkSource.DecodeString(1598712670, 6);
            this.eventColumn.Width = 177;
            this.fileColumn.Text = ReportSource.Captions.DecodeString(400602677, 3);
            this.fileColumn.Width = 166;
            this.Controls.AddRange(new Control[] { groupBox });
            this.Name = ButtonBounds.DecodeString(1350802102, 2);
            this.Size = new Size(400, 350);
            groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Checks that RefreshAll sets while loading open no file dialog.
            if (this.loading)
            {
                return;
            }
            // Selecting the toggled row first makes the browse handler work on that row, since it
            // reads the first selected index rather than the event index.
            soundList.Items[e.Index].Selected = true;
            if (e.NewValue == CheckState.Checked)
            {
                // Turning an event on asks for a file once the check has been applied; cancelling
                // that dialog unchecks the item again, so an enabled event is not left without a
                // chosen path.
                this.BeginInvoke(new EventHandler(this.OnBrowseClick), new object[] { null, EventArgs.Empty });
            }
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            if (soundList.SelectedIndices.Count >= 1)
            {
                string baseDirectory = StartupInfo.GetDirectory(177, 232);
                OpenFileDialog dialog;
                dialog = new OpenFileDialog {
                    CheckFileExists = true,
                    Filter = HardwareSource.DecodeString(109789742, 4),
                    InitialDirectory = Path.Combine(baseDirectory, ArrayJoiner.DecodeString(747793117, 3))
                };
                // The index is read before the modal dialog opens, so the path goes to the row
                // that was selected when browsing began.
                int index = soundList.SelectedIndices[0];
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    soundList.Items[index].SubItems[1].Text = dialog.FileName;
                    return;
                }
                // Reached only when the dialog is cancelled or closed; the row is unchecked so the
                // event stays off.
                soundList.Items[index].Checked = false;
            }
        }

        private void OnPlayClick(object sender, EventArgs e)
        {
            if (soundList.SelectedIndices.Count >= 1)
            {
                int index = soundList.SelectedIndices[0];
                SystemSoundHelper.PlaySoundFile(soundList.Items[index].SubItems[1].Text);
            }
        }

        internal static void SetPointY(ref Point point, int y, int key1, int key2)
        {
            point.Y = y;
        }

        internal static void AbortThread(Thread thread, int key1, int key2)
        {
            thread.Abort();
        }

        internal static bool FileExists(string path, int key1, int key2)
        {
            return File.Exists(path);
        }

        internal static void MoveFile(FileInfo file, string destination, int key1, int key2)
        {
            file.MoveTo(destination);
        }

        internal static TimeSpan ToTimeSpan(double seconds, int key1, int key2)
        {
            return TimeSpan.FromSeconds(seconds);
        }

        internal static string GetDefaultExtension(FileDialog dialog, int key1, int key2)
        {
            return dialog.DefaultExt;
        }
    }
}
