namespace App.Settings
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	public partial class FileSelectorPanel : UserControl, IDataSource
	{
		private GroupBox groupBox;
		private ListView listView;
		private ColumnHeader itemColumn;
		private ColumnHeader valueColumn;
		private Button browseButton;
		private Button playButton;
		private SettingsStore settingsStore;
		private bool fileChosen;
		private bool loading;
		private Container components = null;		

		public FileSelectorPanel(SettingsStore store)
		{
			settingsStore = store;
			this.InitializeComponent();
			this.FillItems();
			this.Reset();

			this.listView.ItemCheck += new ItemCheckEventHandler(this.OnItemCheck);
		}

		#region 初始化
		private void FillItems()
		{
			//配置初始化項目
			this.listView.Items.AddRange(new ListViewItem[] {
				new ListViewItem(new string[] {FontHelper.ColumnWidthSetter.DecodeString(703789254, 2), MessageDialog.DecryptString(299653663, 8)}),
				new ListViewItem(new string[] {MessageDialog.DecryptString(299653329, 3), MessageDialog.DecryptString(299653648, 7)}),
				new ListViewItem(new string[] {IconHelper.DecodeStringA(523396875, 0), MessageDialog.DecryptString(299653653, 2)}),
				new ListViewItem(new string[] {EditorForm.GetText(1575954131, 0), MessageDialog.DecryptString(299653654, 1)})});
		}

		private void LoadItem(int index)
		{
			SettingsStore.Entry entry = settingsStore.GetEntry((SettingsStore.Slot)index);

			if (entry == null)
			{
				this.listView.Items[index].Checked = false;
				// Shows a placeholder label when the store has no entry for this slot.
				this.listView.Items[index].SubItems[1].Text = MessageDialog.DecryptString(299653655, 0);
			}
			else
			{
				this.listView.Items[index].Checked = entry.Enabled;
				this.listView.Items[index].SubItems[1].Text = entry.FileName;
			}			
		}
		public void Reset()
		{
			this.loading = true;
			for (int index = 0; index < this.listView.Items.Count; index++)
			{
				this.LoadItem(index);
			}
			this.loading = false;
		}
		public object Read()
		{
			for (int index = 0; index < this.listView.Items.Count; index++)
			{
				SettingsStore.Slot slot = (SettingsStore.Slot)index;

				// Row position is cast straight to SettingsStore.Slot, so the row order from
				// FillItems has to match the Slot order.
				settingsStore.SetEntry(slot, new SettingsStore.Entry(slot, this.listView.Items[index].Checked, this.listView.Items[index].SubItems[1].Text));
			}
			return settingsStore;
		}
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
		#endregion

		#region Event
		private void OnItemCheck(object sender, ItemCheckEventArgs e)
		{
			// Checkbox changes that Reset makes while loading return here, so loading never opens
			// a file dialog.
			if (this.loading)
			{
				return;
			}
			// Re-selects the toggled row because OnBrowseClick acts on SelectedIndices[0]; without
			// it, ticking an unselected row would make the browse dialog pick its file for the
			// previously selected row.
			this.listView.Items[e.Index].Selected = true;
			if (e.NewValue == CheckState.Checked)
			{
				// Ticking a box asks for a file right away; a cancelled dialog unticks the row
				// again, so a ticked row is never left without a chosen file.
				this.OnBrowseClick(null, null);
				if (!this.fileChosen)
				{
					e.NewValue = CheckState.Unchecked;
				}
			}
		}
		private void OnBrowseClick(object sender, EventArgs e)
		{
			if (this.listView.SelectedItems.Count < 1)
			{
				return;
			}
			string directory = Environment.SystemDirectory;
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.CheckFileExists = true;
			dialog.Title = IconHelper.DecodeStringB(604082473, 4);
			dialog.InitialDirectory = directory + FontHelper.ColumnWidthSetter.DecodeString(703789224, 1);
			// The index is taken before the dialog is shown, so the result goes to the row that
			// was selected when it opened.
			int index = this.listView.SelectedIndices[0];
			this.fileChosen = dialog.ShowDialog(this) == DialogResult.OK;
			if (this.fileChosen)
			{
				this.listView.Items[index].SubItems[1].Text = dialog.FileName;
			}
			else
			{
				this.listView.Items[index].Checked = false;
			}
		}
		private void OnPlayClick(object sender, EventArgs e)
		{
			if (this.listView.SelectedItems.Count < 1)
			{
				return;
			}
			SoundPlayer.PlaySoundFile(this.listView.Items[this.listView.SelectedIndices[0]].SubItems[1].Text);
		}
		#region 設置初始化(各按鈕)
		private void InitializeComponent()
		{
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.listView = new System.Windows.Forms.ListView();
			this.itemColumn = new System.Windows.Forms.ColumnHeader();
			this.valueColumn = new System.Windows.Forms.ColumnHeader();
			this.browseButton = new System.Windows.Forms.Button();
			this.playButton = new System.Windows.Forms.Button();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.playButton,
						this.browseButton,
						this.listView});
			this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox.Location = new System.Drawing.Point(10, 10);
			this.groupBox.Name = IconHelper.DecodeStringB(604082483, 2);
			this.groupBox.Size = new System.Drawing.Size(380, 288);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = IconHelper.DecodeStringA(523397089, 4);
			// 
			// listView
			// 
			this.listView.CheckBoxes = true;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
						this.itemColumn,
						this.valueColumn});
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(10, 20);
			this.listView.MultiSelect = false;
			this.listView.Name = EditorForm.GetText(1575954175, 2);
			this.listView.Size = new System.Drawing.Size(360, 225);
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// itemColumn
			// 
			this.itemColumn.Text = MessageDialog.DecryptString(299653327, 0);
			this.itemColumn.Width = 177;
			// 
			// valueColumn
			// 
			this.valueColumn.Text = IconHelper.DecodeStringA(523397057, 1);
			this.valueColumn.Width = 166;
			// 
			// browseButton
			// 
			this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.browseButton.Location = new System.Drawing.Point(10, 255);
			this.browseButton.Name = SettingsPanel.DecodeString(459484153, 7);
			this.browseButton.TabIndex = 1;
			this.browseButton.Text = MenuController.GetPooledString(1057608069, 5);
			this.browseButton.Click += new EventHandler(this.OnBrowseClick);
			// 
			// playButton
			// 
			this.playButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.playButton.Location = new System.Drawing.Point(105, 255);
			this.playButton.Name = MenuController.GetPooledString(1057608095, 2);
			this.playButton.TabIndex = 2;
			this.playButton.Text = CategoryController.DecodeString(1952354661, 8);
			this.playButton.Click += new EventHandler(this.OnPlayClick);
			// 
			// FileSelectorPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.groupBox});
			this.Name = FlatStyler.DecodeString(1343917708, 5);
			this.Size = new System.Drawing.Size(400, 350);
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
