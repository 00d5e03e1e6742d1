namespace App.Config {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	public class FileListControl : UserControl, IItemEditor {
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader eventColumn;
		private System.Windows.Forms.ColumnHeader soundColumn;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Button playButton;
		private RegistryStore store;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool loading;

		public FileListControl(RegistryStore registryStore) {
			store = registryStore;
			InitializeComponent();
			FillItems();
			RefreshAll();
			ControlBinder.AddItemCheckHandler(listView, new ItemCheckEventHandler(OnItemCheck), 499, 468);
		}
		
		private void FillItems() {
			System.Windows.Forms.ListView.ListViewItemCollection items = ListViewHelper.GetItems(listView, 889, 810);
			ListViewItem[] newItems = new System.Windows.Forms.ListViewItem[4] {
				new ListViewItem(new String[] {ButtonHelper.GetString(903558400, 5), StringTable.GetString(710314990, 8)}),
				new ListViewItem(new String[] {Localizer.GetString(1833659438, 1), StringTable.GetString(710314981, 3)}),
				new ListViewItem(new String[] {MessageCaptions.GetString(1958752882, 0), StringTable.GetString(710314977, 7)}),
				new ListViewItem(new String[] {FileNameHelpers.PathSegments.GetString(1217981872, 7), StringTable.GetString(710314979, 5)}),
			};
			items.AddRange(newItems);
		}

		private void RefreshItem(int index) {
			RegistryStore.Entry entry;

			entry = store.GetEntry((RegistryStore.EntrySlot) index);
			if (entry == null) {
				ControlBinder.SetChecked(ListViewHelper.GetItems(listView, 186, 233)[index], false, 293, 301);
				RegistrySettingsStore.GetSubItems(ListViewHelper.GetItems(listView, 837, 790)[index], 322, 326)[1].Text = StringTable.GetString(710314990, 8);
				return;
			}
			
			ListViewHelper.GetItems(listView, 101, 54)[index].Checked = entry.Enabled;
			listView.Items[index].SubItems[1].Text = entry.Value;
		}

		public void RefreshAll() {
			this.loading = true;
			int index = 0;
			while (index < ListViewHelper.GetItems(listView, 122, 41).Count) {
				RefreshItem(index);
				index++;
			}
			this.loading = false;
		}
		
		public System.Object Commit() {
			int index = 0;
			while (index < listView.Items.Count) {
				RegistryStore.EntrySlot slot = (RegistryStore.EntrySlot) index;
				store.SetEntry(slot, new RegistryStore.Entry(slot, ItemTextReader.IsChecked(ListViewHelper.GetItems(listView, 396, 479)[index], 271, 363), RegistrySettingsStore.GetSubItems(ListViewHelper.GetItems(listView, 949, 998)[index], 755, 759)[1].Text));
				index++;
			}
			return store;
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) ComponentUtil.Dispose(components, 489, 401);
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			groupBox = new GroupBox();
			playButton = new Button();
			browseButton = new Button();
			listView = new ListView();
			eventColumn = new ColumnHeader();
			soundColumn = new ColumnHeader();
			DialogCatalog.SuspendLayout(groupBox, 538, 605);
			SoundPlayer.PrepareControl(this, 336, 278);

			ControlLists.GetControls(groupBox, 774, 833).AddRange(new Control[] {playButton, browseButton, listView});
			
			FlatStyleSetter.SetFlatStyle(groupBox, FlatStyle.System, 882, 803);
			ControlLayout.SetLocation(groupBox, new Point(10, 10), 708, 672);
			ComponentUtil.SetName(groupBox, MessageCaptions.GetString(1958754737, 7), 97, 72);
			SizeSetter.SetSize(groupBox, new Size(380, 288), 535, 518);
			ControlSettings.SetTabIndex(groupBox, 0, 765, 744);
			RegistrySettingsStore.SetGroupBoxTabStop(groupBox, false, 706, 749);
			Localizer.SetText(groupBox, MessageCaptions.GetString(1958752865, 1), 167, 130);
			
			RegistryStore.Entry.SetFlatStyle(playButton, FlatStyle.System, 965, 916);
			ControlLayout.SetLocation(playButton, new Point(105, 255), 918, 1010);
			ComponentUtil.SetName(playButton, StringTable.GetString(710312473, 5), 617, 576);
			ControlSettings.SetTabIndex(playButton, 2, 147, 134);
			Localizer.SetText(playButton, MessageCaptions.GetString(1958755984, 2), 134, 163);
			ClickBinder.AddClickHandler(playButton, new EventHandler(OnPlayClick), 573, 573);

			RegistryStore.Entry.SetFlatStyle(browseButton, FlatStyle.System, 388, 469);
			ControlLayout.SetLocation(browseButton, new Point(10, 255), 353, 261);
			ComponentUtil.SetName(browseButton, FileNameHelpers.PathSegments.GetText(1376816225, 5), 158, 183);
			ControlSettings.SetTabIndex(browseButton, 1, 685, 696);
			Localizer.SetText(browseButton, FormatCatalog.GetString(1273091368, 5), 946, 919);
			ClickBinder.AddClickHandler(browseButton, new EventHandler(OnBrowseClick), 168, 168);

			CheckBoxSetter.SetCheckBoxes(listView, true, 32, 6);
			ColumnAccess.ConditionHelper.GetColumns(listView, 8, 6).AddRange(new ColumnHeader[] {eventColumn, soundColumn});
			ListViewSettings.SetFullRowSelect(listView, true, 98, 1);
			PathTools.SetGridLines(listView, true, 228, 183);
			ButtonHelper.SetHideSelection(listView, false, 506, 488);
			listView.Location = new Point(10, 20);
			listView.MultiSelect = false;
			listView.Name = FileNameHelpers.PathSegments.GetString(1217981824, 5);
			listView.Size = new Size(360, 225);
			listView.TabIndex = 0;
			listView.View = View.Details;
			eventColumn.Text = Localizer.GetString(1833659868, 0);
			eventColumn.Width = 177;
			soundColumn.Text = MessageCaptions.GetString(1958752837, 0);
			soundColumn.Width = 166;
			Controls.AddRange(new Control[] {groupBox});

			Name = ComponentNames.GetString(503593277, 4);
			Size = new Size(400, 350);
			groupBox.ResumeLayout(false);
			ResumeLayout(false);
		}

		private void OnItemCheck(object sender, ItemCheckEventArgs e) {
			if (this.loading) {
				return;
			}
			ColumnAccess.ConditionHelper.SetSelected(ListViewHelper.GetItems(listView, 545, 626)[ControlBinder.GetIndex(e, 594, 529)], true, 610, 639);
			if (e.NewValue == CheckState.Checked) {
				OnBrowseClick(null, null);
			}
		}

		private void OnBrowseClick(object sender, System.EventArgs e) {
			string systemDirectory;
			OpenFileDialog dialog;
			int index;

			if (ListItemCounter.GetSelectedItems(listView, 248, 225).Count < 1) {
				return;
			}
			
			systemDirectory = FormLauncher.GetSystemDirectory(333, 328);

			dialog = new OpenFileDialog();
			ButtonHelper.SetRestoreDirectory(dialog, true, 904, 981);
			ToolbarClickHandler.SetFileFilter(dialog, DialogCatalog.GetString(1985913619, 6), 176, 128);
			ButtonHelper.SetInitialDirectory(dialog, FormatCatalog.Combine(systemDirectory, ButtonHelper.GetString(903558454, 4), 330, 303), 369, 292);
			index = ListViewSettings.GetSelectedIndices(listView, 240, 210)[0];

			if (DialogRunner.ShowDialog(dialog, this, 716, 740) != DialogResult.OK) {
				this.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate { listView.Items[index].Checked = false; }));
			} else {
				listView.Items[index].SubItems[1].Text = dialog.FileName;
			}
		}

		private void OnPlayClick(object sender, System.EventArgs e) {
			int index;
			if (ListItemCounter.GetSelectedItems(listView, 817, 808).Count < 1) {
				return;
			}
			index = ListViewSettings.GetSelectedIndices(listView, 722, 752)[0];
			SoundPlayer.PlayFile(ListViewHelper.GetItems(listView, 244, 167)[index].SubItems[1].Text);
		}
		#endregion

 		internal static void SetMaxDropDownItems(System.Windows.Forms.ComboBox comboBox, int value, int check1, int check2)
		{
			comboBox.MaxDropDownItems = value;
		}

 		internal static void AddToTable(System.Collections.Hashtable table, System.Object key, System.Object value, int check1, int check2)
		{
			table.Add(key, value);
		}

 		internal static IAsyncResult BeginResponseAsync(System.Net.WebRequest request, AsyncCallback callback, object state, int check1, int check2)
		{
 			return request.BeginGetResponse(callback, state);
 		}
		
		internal static void SetListViewSorter(System.Windows.Forms.ListView view, System.Collections.IComparer comparer, int check1, int check2)
		{
 			view.ListViewItemSorter = comparer;
		}
	}
}
