namespace App.ControlStyling
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FileChecklistPanel : UserControl, IChecklistView
    {
        private GroupBox groupBox;
        private ListView fileListView;
        private ColumnHeader eventColumn;
        private ColumnHeader fileColumn;
        private Button browseButton;
        private Button playButton;
        private SettingsStore settings;
        private Container components = null;

        public FileChecklistPanel(SettingsStore settingsStore)
        {
            settings = settingsStore;
            this.InitializeComponent();
            this.AddItems();
            this.RefreshItems();
            ButtonCollections.Ⴍ(fileListView, new ItemCheckEventHandler(this.OnItemCheck), 374, 279);
        }

        private void AddItems()
        {
            ListView.ListViewItemCollection items = ႷႰ.ႣႣ(fileListView, 925, 1013);
            ListViewItem[] newItems = new ListViewItem[] { new ListViewItem(new string[] { ButtonStyles.Ⴃ(117339527, 5), CaptionText.Ⴓ(425190708, 6) }), new ListViewItem(new string[] { StringTable.Ⴗ(799152673, 3), CaptionText.Ⴓ(425190704, 2) }), new ListViewItem(new string[] { MessageText.Messages.Ⴀ(737392573, 4), CaptionText.Ⴓ(425190709, 7) }), new ListViewItem(new string[] { CaptionText.Ⴓ(425191683, 5), CaptionText.Ⴓ(425190711, 5) }) };
            items.AddRange(newItems);
        }

        private void RefreshItem(int index)
        {
            SettingsStore.SettingsEntry entry = settings.GetEntry((SettingsStore.SettingSlot) index);
            if (entry != null)
            {
                ႷႰ.ႣႣ(fileListView, 726, 702)[index].Checked = entry.IsEnabled;
                fileListView.Items[index].SubItems[1].Text = entry.Value;
            }
            else
            {
                ႭႼ.Ⴐ(ႷႰ.ႣႣ(fileListView, 802, 842)[index], false, 695, 715);
                CharSearch.ႤႥ(ႷႰ.ႣႣ(fileListView, 798, 886)[index], 795, 880)[1].Text = CaptionText.Ⴓ(425190706, 0);
            }
        }

        public void RefreshItems()
        {
            for (int i = 0; i < ႷႰ.ႣႣ(fileListView, 800, 840).Count; i++)
            {
                this.RefreshItem(i);
            }
        }

        public object SaveChanges()
        {
            for (int i = 0; i < fileListView.Items.Count; i++)
            {
                SettingsStore.SettingSlot slot = (SettingsStore.SettingSlot) i;
                settings.SetEntry(slot, new SettingsStore.SettingsEntry(slot, ႷႥ.Ⴍ(ႷႰ.ႣႣ(fileListView, 695, 735)[i], 978, 929), CharSearch.ႤႥ(ႷႰ.ႣႣ(fileListView, 720, 696)[i], 973, 934)[1].Text));
            }
            return settings;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                ႷႥႰ.Ⴗ(components, 411, 439);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox = new GroupBox();
            this.playButton = new Button();
            this.browseButton = new Button();
            this.fileListView = new ListView();
            this.eventColumn = new ColumnHeader();
            this.fileColumn = new ColumnHeader();
            ViewMenuHandler.SuspendControlLayout(this.groupBox, 499, 458);
            ႤႥ.Ⴍ(this, 528, 561);
            System.Windows.Forms.Control.ControlCollection groupControls = CaptionText.Ⴗ(this.groupBox, 236, 204);
            Control[] controls = new Control[] { this.playButton, this.browseButton, this.fileListView };
            groupControls.AddRange(controls);
            SetGroupFlatStyle(this.groupBox, FlatStyle.System, 82, 15);
            ႠႰ.ႭႥ(this.groupBox, new Point(10, 10), 846, 840);
            ToolBarDrawing.GraphicsProvider.Ⴓ(this.groupBox, MessageText.Messages.Ⴀ(737394018, 6), 999, 1014);
            ႼႰ.Ⴐ(this.groupBox, new Size(380, 288), 801, 803);
            ButtonStyles.ႤႳ(this.groupBox, 0, 727, 754);
            ControlDrawer.ႤႨ(this.groupBox, false, 1001, 1017);
            ႣႨ.Ⴈ(this.groupBox, MessageText.Messages.Ⴀ(737392587, 4), 524, 542);
            ButtonStyler.Ⴃ(this.playButton, FlatStyle.System, 747, 653);
            ႠႰ.ႭႥ(this.playButton, new Point(105, 255), 449, 455);
            ToolBarDrawing.GraphicsProvider.Ⴓ(this.playButton, SoundPlayer.DecodeString(1341499336, 3), 814, 831);
            ButtonStyles.ႤႳ(this.playButton, 2, 334, 363);
            ႣႨ.Ⴈ(this.playButton, MessageText.Messages.Ⴀ(737393618, 0), 330, 344);
            ButtonStyles.ႤႭ(this.playButton, new EventHandler(this.OnPlayClick), 271, 313);
            ButtonStyler.Ⴃ(this.browseButton, FlatStyle.System, 798, 888);
            ႠႰ.ႭႥ(this.browseButton, new Point(10, 255), 568, 574);
            ToolBarDrawing.GraphicsProvider.Ⴓ(this.browseButton, ResourceStringsC.Ⴅ(259491507, 7), 816, 801);
            ButtonStyles.ႤႳ(this.browseButton, 1, 461, 488);
            ႣႨ.Ⴈ(this.browseButton, ToolbarController.DecodeString(2143024111, 5), 744, 762);
            ButtonStyles.ႤႭ(this.browseButton, new EventHandler(this.OnBrowseClick), 266, 316);
            TypeHelper.Ⴃ(this.fileListView, true, 864, 859);
            System.Windows.Forms.ListView.ColumnHeaderCollection columns = ViewMenuHandler.GetColumns(this.fileListView, 578, 620);
            ColumnHeader[] headers = new ColumnHeader[] { this.eventColumn, this.fileColumn };
            columns.AddRange(headers);
            TypeHelper.Ⴃ(this.fileListView, true, 586, 624);
            ႭႼ.Ⴈ(this.fileListView, true, 721, 706);
            ControlsHelper.ControlFlags.ႭႤ(this.fileListView, false, 35, 48);
            this.fileListView.Location = new Point(10, 20);
            this.fileListView.MultiSelect = false;
            this.fileListView.Name = CaptionText.Ⴓ(425191794, 6);
            this.fileListView.Size = new Size(360, 225);
            this.fileListView.TabIndex = 0;
            this.fileListView.View = View.Details;
            this.eventColumn.Text = StringTable.Ⴗ(799152727, 0);
            this.eventColumn.Width = 177;
            this.fileColumn.Text = MessageText.Messages.Ⴀ(737392618, 8);
            this.fileColumn.Width = 166;
            System.Windows.Forms.Control.ControlCollection ownControls = this.Controls;
            controls = new Control[] { this.groupBox };
            ownControls.AddRange(controls);
            this.Name = ButtonTextSetter.Ⴀ(1643349373, 4);
            this.Size = new Size(400, 350);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (StringJoiner.ႥႭ(this.fileListView, 910, 930).Count == 0)
            {
                return;
            }
            ControlLayout.ႤႳ(ႷႰ.ႣႣ(this.fileListView, 905, 993)[ButtonCollections.ႳႳ(e, 408, 508)], true, 787, 892);
            if (e.NewValue == System.Windows.Forms.CheckState.Checked)
            {
                this.OnBrowseClick(null, null);
            }
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            if (ToolBarDrawing.ႥႷ.Ⴅ(this.fileListView, 860, 879).Count < 1)
            {
                return;
            }
            string directory = ButtonCollections.ႳႨ(146, 185);
            OpenFileDialog dialog = new OpenFileDialog();
            ႠႼ.ႣႠ(dialog, true, 465, 394);
            ႳႥ.Ⴜ(dialog, ResourceStrings.Ⴜ(698460096, 3), 976, 985);
            RectangleOps.ႰႣ(dialog, ControlsHelper.ႭႨ(directory, ButtonStyles.Ⴃ(117339514, 5), 75, 17), 492, 430);
            int index = StringJoiner.ႥႭ(this.fileListView, 654, 674)[0];
            if (ႠႭ.ႥႥ(dialog, this, 967, 934) == DialogResult.OK)
            {
                this.fileListView.Items[index].SubItems[1].Text = dialog.FileName;
            }
            else
            {
                this.fileListView.Items[index].Checked = false;
            }
        }

        private void OnPlayClick(object sender, EventArgs e)
        {
            if (ToolBarDrawing.ႥႷ.Ⴅ(this.fileListView, 397, 446).Count < 1)
            {
                return;
            }
            int index = StringJoiner.ႥႭ(this.fileListView, 401, 445)[0];
            SoundPlayer.Play(ႷႰ.ႣႣ(this.fileListView, 54, 94)[index].SubItems[1].Text);
        }

        internal static Icon GetFormIcon(Form form, int key, int check)
        {
            if ((check ^ key) == 80)
            {
                return form.Icon;
            }
            return null;
        }

        internal static void SetGroupFlatStyle(GroupBox group, FlatStyle style, int key, int check)
        {
            if ((check ^ key) == 93)
            {
                group.FlatStyle = style;
            }
        }

        internal static System.Drawing.Color GetBackgroundColor(int key, int check)
        {
            if ((check ^ key) == 16)
            {
                return Color.White;
            }
            return SystemColors.Control;
        }

        internal static bool AreDifferent(IntPtr first, IntPtr second, int key, int check)
        {
            if ((check ^ key) == 126)
            {
                return (first != second);
            }
            return (first != second);
        }

        internal static int CountItems(CollectionBase collection, int key, int check)
        {
            if ((check ^ key) == 20)
            {
                return collection.Count;
            }
            return collection.Count;
        }
    }
}
