namespace App.FileChecklist
{

	public class ChecklistPanel : System.Windows.Forms.UserControl, IChecklistView
	{

		private System.Windows.Forms.GroupBox groupBox;

		private System.Windows.Forms.ListView itemListView;

		private System.Windows.Forms.ColumnHeader nameColumn;

		private System.Windows.Forms.ColumnHeader pathColumn;

		private System.Windows.Forms.Button browseButton;

		private System.Windows.Forms.Button openButton;

		private ItemStore itemStore;
		private System.ComponentModel.Container components = null; 
		private bool loading;

		public ChecklistPanel(ItemStore store)
		{
			itemStore = store;
			this.InitializeComponent();
			this.AddItems();
			this.RefreshAll();
			MouseEventBinder.Ⴍ(itemListView, new System.Windows.Forms.ItemCheckEventHandler(this.OnItemCheck), 320, 324);
		}

		private void AddItems()
		{
			ListViewAccess.ႰႰ(itemListView, 439, 493).AddRange(new System.Windows.Forms.ListViewItem[] {
			new System.Windows.Forms.ListViewItem(new string[] {
			ButtonStateHelper.WaitRegistrar.Ⴃ(1071035149, 3),
			LiteralPool.Ⴄ(1837066149, 2)
			}),
			new System.Windows.Forms.ListViewItem(new string[] {
			StreamUtil.Ⴄ(1248644222, 1),
			LiteralPool.Ⴄ(1837066159, 8)
			}),
			new System.Windows.Forms.ListViewItem(new string[] {
			ReflectionHelper.Ⴈ(489865125, 6),
			LiteralPool.Ⴄ(1837066145, 6)
			}),
			new System.Windows.Forms.ListViewItem(new string[] {
			KeyLookup.Ⴜ(1428567139, 7),
			LiteralPool.Ⴄ(1837066149, 2)
			})});
		}

		private void RefreshItem(int index)
		{
			ItemStore.ItemRecord record = itemStore.Ⴅ((ItemStore.ItemKind)(byte)index);
			if (record == null)
			{
				MenuCommandHandler.SetItemChecked(ListViewAccess.ႰႰ(itemListView, 676, 766)[index], false, 147, 172);
				LiteralPool.ႷႨ(ListViewAccess.ႰႰ(itemListView, 26, 64)[index], 976, 1006)[1].Text = LiteralPool.Ⴄ(1837066147, 4);
			}
			else
			{
				ListViewAccess.ႰႰ(itemListView, 884, 814)[index].Checked = record.Ⴍ;
				itemListView.Items[index].SubItems[1].Text = record.Ⴅ;
			}
		}

		public void RefreshAll()
		{
			this.loading = true;
			for (int index = 0; index < ListViewAccess.ႰႰ(itemListView, 84, 14).Count; index++)
			{
				this.RefreshItem(index);
			}
			this.loading = false;
		}

		public object Commit()
		{
			for (int index = 0; index < itemListView.Items.Count; index++)
			{
				ItemStore.ItemKind kind = (ItemStore.ItemKind)(byte)index;
				itemStore.Ⴐ(kind, new ItemStore.ItemRecord(kind, ItemHelper.ႣႤ(ListViewAccess.ႰႰ(itemListView, 365, 311)[index], 131, 231), LiteralPool.ႷႨ(ListViewAccess.ႰႰ(itemListView, 665, 707)[index], 611, 605)[1].Text));
			}
			return itemStore;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				RectangleSizer.ႷႨ(components, 455, 509);
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			groupBox = new System.Windows.Forms.GroupBox();
			openButton = new System.Windows.Forms.Button();
			browseButton = new System.Windows.Forms.Button();
			itemListView = new System.Windows.Forms.ListView();
			nameColumn = new System.Windows.Forms.ColumnHeader();
			pathColumn = new System.Windows.Forms.ColumnHeader();
			ႥႼ.Ⴈ(groupBox, 300, 371);
			WindowsHelper.FileAssociation.PrepareControl(this, 678, 655);
			ErrorMessages.Ⴍ(groupBox, 438, 505).AddRange(new System.Windows.Forms.Control[] {
			openButton,
			browseButton,
			itemListView
			});
			ErrorMessages.Ⴐ(groupBox, System.Windows.Forms.FlatStyle.System, 769, 819);
			MenuCommandHandler.SetControlLocation(groupBox, new System.Drawing.Point(10, 10), 884, 832);
			ControlTextHelper.ႰႰ(groupBox, ReflectionHelper.Ⴈ(489864099, 2), 558, 614);
			ႷႷ.Ⴓ(groupBox, new System.Drawing.Size(380, 288), 326, 312);
			ConstantText.ႨႳ(groupBox, 0, 878, 864);
			ႤႭ.Ⴍ(groupBox, false, 88, 119);
			ButtonStateHelper.ႤႥ.Ⴐ(groupBox, ReflectionHelper.Ⴈ(489865141, 8), 935, 946);
			TextSplitter.Ⴃ(openButton, System.Windows.Forms.FlatStyle.System, 341, 263);
			MenuCommandHandler.SetControlLocation(openButton, new System.Drawing.Point(105, 255), 16, 36);
			ControlTextHelper.ႰႰ(openButton, LiteralPool.Ⴄ(1837065752, 8), 340, 284);
			ConstantText.ႨႳ(openButton, 2, 72, 70);
			ButtonStateHelper.ႤႥ.Ⴐ(openButton, ConstantStrings.Ⴐ(601122135, 2), 920, 909);
			ႼႥ.Ⴗ(openButton, new System.EventHandler(this.OnOpenClick), 884, 851);
			TextSplitter.Ⴃ(browseButton, System.Windows.Forms.FlatStyle.System, 495, 445);
			MenuCommandHandler.SetControlLocation(browseButton, new System.Drawing.Point(10, 255), 283, 303);
			ControlTextHelper.ႰႰ(browseButton, KeyLookup.ႠႷ(22388870, 5), 65, 9);
			ConstantText.ႨႳ(browseButton, 1, 836, 842);
			ButtonStateHelper.ႤႥ.Ⴐ(browseButton, ConstantText.Ⴗ(436038422, 4), 497, 484);
			ႼႥ.Ⴗ(browseButton, new System.EventHandler(this.OnBrowseClick), 784, 823);
			GraphicsDrawer.ႭႭ(itemListView, true, 768, 781);
			ႷႠ.Ⴐ(itemListView, 768, 792).AddRange(new System.Windows.Forms.ColumnHeader[] {
			nameColumn,
			pathColumn
			});
			ႥႼ.Ⴍ(itemListView, true, 1013, 960);
			CharConverter2.ႭႷ(itemListView, true, 240, 147);
			ႠႣ.Ⴀ(itemListView, false, 168, 253);
			((System.Windows.Forms.Control)itemListView).Location = new System.Drawing.Point(10, 20);
			itemListView.MultiSelect = false;
			((System.Windows.Forms.Control)itemListView).Name = KeyLookup.Ⴜ(1428567061, 3);
			((System.Windows.Forms.Control)itemListView).Size = new System.Drawing.Size(360, 225);
			((System.Windows.Forms.Control)itemListView).TabIndex = 0;
			itemListView.View = System.Windows.Forms.View.Details;
			nameColumn.Text = StreamUtil.Ⴄ(1248644204, 0);
			nameColumn.Width = 177;
			pathColumn.Text = ReflectionHelper.Ⴈ(489865113, 1);
			pathColumn.Width = 166;
			base.Controls.AddRange(new System.Windows.Forms.Control[] {
			groupBox
			});
			base.Name = ButtonTooltips.Ⴗ(862769177, 8);
			base.Size = new System.Drawing.Size(400, 350);
			((System.Windows.Forms.Control)groupBox).ResumeLayout(false);
			base.ResumeLayout(false);
		}

		private void OnItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (!this.loading)
			{
				RectangleSizer.ႷႣ(ListViewAccess.ႰႰ(itemListView, 346, 256)[ႼႷ.Ⴜ(e, 324, 263)], true, 963, 942);
				if (e.NewValue == System.Windows.Forms.CheckState.Checked)
				{
					this.OnBrowseClick((object)null, (System.EventArgs)null);
				}
			}
		}

		private void OnBrowseClick(object sender, System.EventArgs e)
		{
			if (ControlLayout.Ⴍ(itemListView, 811, 883).Count < 1)
			{
				return;
			}
			string folder = TrustAllCertificatePolicy.GetApplicationFolder(608, 581);
			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
			ႭႠ.Ⴐ(dialog, true, 689, 640);
			WebRequestState.ApplyDialogFilter(dialog, PanelControl.Ⴃ(1664702041, 3), 158, 140);
			ViewStateUpdater.SetInitialDirectory(dialog, GraphicsDrawer.Ⴜ(folder, ButtonStateHelper.WaitRegistrar.Ⴃ(1071035165, 0), 785, 830), 114, 117);
			int index = ResponseCloser.ႨႨ(itemListView, 634, 637)[0];
			if (ButtonMeasure.Ⴃ(dialog, this, 867, 885) == System.Windows.Forms.DialogResult.OK)
			{
				itemListView.Items[index].SubItems[1].Text = ((System.Windows.Forms.FileDialog)dialog).FileName;
				return;
			}
			this.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate { itemListView.Items[index].Checked = false; }));
		}

		private void OnOpenClick(object sender, System.EventArgs e)
		{
			if (ControlLayout.Ⴍ(itemListView, 767, 679).Count < 1)
			{
				return;
			}
			int index = ResponseCloser.ႨႨ(itemListView, 293, 290)[0];
			StreamUtil.Ⴅ(ListViewAccess.ႰႰ(itemListView, 235, 177)[index].SubItems[1].Text);
		}

		internal static string GetProductVersion(System.Windows.Forms.Control control, int key1, int key2)
		{
			while ((key2 ^ key1) != 92)
			{
			}
			return control.ProductVersion;
		}

		internal static bool FileExists(string path, int key1, int key2)
		{
			while ((key2 ^ key1) != 1)
			{
			}
			return System.IO.File.Exists(path);
		}

		internal static int GetNodeIndex(System.Windows.Forms.TreeNode node, int key1, int key2)
		{
			while ((key2 ^ key1) != 53)
			{
			}
			return node.Index;
		}

		internal static void SetItemHeight(System.Windows.Forms.TreeView treeView, int height, int key1, int key2)
		{
			while ((key2 ^ key1) != 90)
			{
			}
			treeView.ItemHeight = height;
		}

		internal static System.Windows.Forms.TreeNode GetNode(System.Windows.Forms.TreeViewEventArgs e, int key1, int key2)
		{
			while ((key2 ^ key1) != 87)
			{
			}
			return e.Node;
		}
	}
}
