namespace App.Helpers {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	public class FileListPanel : System.Windows.Forms.UserControl, IFileListView
	{
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.ListView listView;
		
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnPath;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Button playButton;

		private SettingsStore settings;
		private System.ComponentModel.Container components = null;
		private bool loading;
		
		public FileListPanel(SettingsStore store)
		{
			settings = store;
			InitializeComponent();
			AddDefaultItems();
			RefreshItems();
			listView.ItemCheck += new ItemCheckEventHandler(OnItemCheck);
		}				

		private void AddDefaultItems()
		{
			listView.Items.AddRange(new ListViewItem[]
			{
				new ListViewItem(new string[] { StringResources.DecodeString(278553263, 6), ControlLayout.DecodeString(908630375, 5)}),
				new ListViewItem(new string[] { MenuStateController.DecodeString(1939328523, 5), ControlLayout.DecodeString(908630375, 5) }),
				new
				ListViewItem(new string[] { ArrayJoiner.DecodeString(601235875, 2), ControlLayout.DecodeString(908630372, 6) }),
				new
				ListViewItem(new string[] { ResourceHelpers.ResourceStrings.DecodeString(109600297, 3), ControlLayout.DecodeString(908630372, 6) })
			});
		}

		private void RefreshItem(int index)
		{
			SettingsStore.SettingEntry entry =  settings.GetItemByKind((SettingsStore.SlotKind) (byte) index);
			if(entry == null)
			{
				listView.Items[index].Checked = false;
				listView.Items[index].SubItems[1].Text = ControlLayout.DecodeString(908630373, 7);
				return;
			}
			listView.Items[index].Checked = entry.IsActive;
			listView.Items[index].SubItems[1].Text = entry.Value;
		}

		public void RefreshItems()
		{
			this.loading = true;
			int index = 0;
			while(index < listView.Items.Count)
			{
				RefreshItem(index);
				index++;
			}
			this.loading = false;
		}
		
		public object SaveItems()
		{
			int index = 0;
			while(index < listView.Items.Count)
			{
				SettingsStore.SlotKind kind = (SettingsStore.SlotKind) (byte) index;
				settings.SetItemByKind(kind, new SettingsStore.SettingEntry(kind, listView.Items[index].Checked, listView.Items[index].SubItems[1].
					Text));
				index++;
			}
			return settings;
		}
		
		protected override void Dispose(bool disposing )
		{
			if(disposing)
				if(components != null)
					components.Dispose();
			base.Dispose(disposing);
		}		
		
		private void InitializeComponent() {
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.playButton = new System.Windows.Forms.Button();
			this.browseButton = new System.Windows.Forms.Button();
			this.listView = new System.Windows.Forms.ListView();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnPath = new System.Windows.Forms.ColumnHeader();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			this.groupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.playButton,
            this.browseButton,
            this.listView});
			this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox.Location = new System.Drawing.Point(10, 10);
			this.groupBox.Name = ResourceLookup.DecodeString(1094073784, 2);
			this.groupBox.Size = new System.Drawing.Size(380, 288);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = ArrayJoiner.DecodeString(601235534, 1);
			this.playButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.playButton.Location = new System.Drawing.Point(105, 255);
			this.playButton.Name = ResourceCatalog.DecodeString(787711435, 4);
			this.playButton.Size = new System.Drawing.Size(80, 25);
			this.playButton.TabIndex = 2;
			this.playButton.Text = ArrayJoiner.DecodeString(601238465, 3);
			this.playButton.Click += new System.EventHandler(this.OnPlayClick);
			this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.browseButton.Location = new System.Drawing.Point(10, 255);
			this.browseButton.Name = AsyncWebOperation.LookupSecondaryString(716927111, 4);
			this.browseButton.Size = new System.Drawing.Size(80, 25);
			this.browseButton.TabIndex = 1;
			this.browseButton.Text = AsyncWebOperation.LookupString(294261934, 0);
			this.browseButton.Click += new System.EventHandler(this.OnBrowseClick);
			this.listView.CheckBoxes = true;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnPath});
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(10, 20);
			this.listView.MultiSelect = false;
			this.listView.Name = ResourceHelpers.ResourceStrings.DecodeString(109600468, 8);
			this.listView.Size = new System.Drawing.Size(360, 225);
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.Details;
			this.columnName.Text = MenuStateController.DecodeString(1939328534, 5);
			this.columnName.Width = 177;
			this.columnPath.Text = ArrayJoiner.DecodeString(601235564, 0);
			this.columnPath.Width = 166;
			this.Controls.AddRange(new Control[] { this.groupBox });
			this.Name = ResourceLookup.DecodeString(1094072226, 0);
			this.Size = new System.Drawing.Size(400, 350);
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void OnItemCheck(object sender, ItemCheckEventArgs e) {
			if(this.loading)
				return;
			listView.Items[e.Index].Selected = true;
			if(e.NewValue == CheckState.Checked)
				OnBrowseClick(null, null);
		}
		
		private void OnBrowseClick(object sender, System.EventArgs e)
		{
			if(listView.SelectedIndices.Count < 1)
				return;
			int index;
			OpenFileDialog dialog;
			index = listView.SelectedIndices[0];
			string baseDirectory = RegionMath.GetBaseDirectory(135, 215);
			dialog = new System.Windows.Forms.OpenFileDialog();
			dialog.RestoreDirectory = true;
			dialog.Filter = AsyncWebOperation.LookupString(294263318, 7);
			dialog.InitialDirectory = baseDirectory + StringResources.DecodeString(278553268, 0);
            if(dialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
			{
				listView.Items[index].Checked = false;
				return;
			}
			listView.Items[index].SubItems[1].Text = dialog.FileName;
		}
		
		private void OnPlayClick(object sender, System.EventArgs e)
		{
			int index;
			if(listView.SelectedIndices.Count < 1)
				return;
			index = listView.SelectedIndices[0];
			SoundPlayer.PlaySoundFile(listView.Items[index].SubItems[1].Text);
		}
	}		
}
