using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// Cookies options page: whether server cookies are accepted, whether the browser's cookies
	/// are imported, and the list of custom cookies sent with every request. Custom cookies are
	/// edited in CookieEditForm.
	/// </summary>
	public partial class ItemListPanel : UserControl, IDataSource
	{
		private GroupBox optionsGroupBox;
		private CheckBox acceptCheckBox;
		private CheckBox importCheckBox;
		private GroupBox customGroupBox;
		private CheckBox customCheckBox;
		private ListView cookieListView;
		private ColumnHeader nameColumn;
		private ColumnHeader valueColumn;
		private ColumnHeader domainColumn;
		private ColumnHeader pathColumn;
		private Button addButton;
		private Button editButton;
		private Button removeButton;
		private RegistrySnapshot options;
		private PreferencesForm preferencesForm;
		private Container components = null;

		public ItemListPanel(RegistrySnapshot options, PreferencesForm preferencesForm)
		{
			this.options = options;
			this.preferencesForm = preferencesForm;
			InitializeComponent();
			LoadValues();
			FlatStyler.ApplyFlatStyleToControls(Controls);
			GC.Collect();
		}

		private static ListViewItem CreateItem(RegistrySnapshot.Entry entry)
		{
			ListViewItem item = new ListViewItem(new string[] {entry.Name, entry.Command, entry.Location, entry.Arguments});
			item.Tag = entry;
			return item;
		}

		private static void UpdateItem(ListViewItem item)
		{
			RegistrySnapshot.Entry entry = (RegistrySnapshot.Entry)item.Tag;
			item.SubItems[0].Text = entry.Name;
			item.SubItems[1].Text = entry.Command;
			item.SubItems[2].Text = entry.Location;
			item.SubItems[3].Text = entry.Arguments;
		}

		private void LoadValues()
		{
			acceptCheckBox.Checked = options.AutoStart;
			importCheckBox.Checked = options.ShowHidden;
			customCheckBox.Checked = options.RunOnce;
			cookieListView.BeginUpdate();
			cookieListView.Items.Clear();
			if (options.Entries != null)
			{
				// The list holds copies, so Cancel in the options dialog leaves the stored cookies
				// unchanged.
				foreach (RegistrySnapshot.Entry entry in options.Entries)
					cookieListView.Items.Add(CreateItem(new RegistrySnapshot.Entry(entry.Name, entry.Command, entry.Location, entry.Arguments)));
			}
			cookieListView.EndUpdate();
			OnCustomCheckedChanged(null, null);
		}

		public void Reset()
		{
			LoadValues();
		}

		public object Read()
		{
			options.AutoStart = acceptCheckBox.Checked;
			options.ShowHidden = importCheckBox.Checked;
			options.RunOnce = customCheckBox.Checked;
			RegistrySnapshot.Entry[] entries = new RegistrySnapshot.Entry[cookieListView.Items.Count];
			for (int i = 0; i < entries.Length; i++)
				entries[i] = (RegistrySnapshot.Entry)cookieListView.Items[i].Tag;
			options.Entries = entries;
			return options;
		}

		private void OnCustomCheckedChanged(object sender, EventArgs e)
		{
			cookieListView.Enabled = customCheckBox.Checked;
			addButton.Enabled = customCheckBox.Checked;
			OnSelectedIndexChanged(null, null);
		}

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			bool selected = customCheckBox.Checked && cookieListView.SelectedItems.Count != 0;
			editButton.Enabled = selected;
			removeButton.Enabled = selected;
		}

		private void OnAddClick(object sender, EventArgs e)
		{
			RegistrySnapshot.Entry entry = new RegistrySnapshot.Entry("", "", "", "");
			CookieEditForm form = new CookieEditForm(entry);
			if (DialogResult.OK == form.ShowDialog(preferencesForm))
				cookieListView.Items.Add(CreateItem(entry));
			form.Dispose();
		}

		private void OnEditClick(object sender, EventArgs e)
		{
			if (cookieListView.SelectedItems.Count == 0)
				return;
			ListViewItem item = cookieListView.SelectedItems[0];
			// The form writes into the entry only when OK passes its checks.
			CookieEditForm form = new CookieEditForm((RegistrySnapshot.Entry)item.Tag);
			if (DialogResult.OK == form.ShowDialog(preferencesForm))
				UpdateItem(item);
			form.Dispose();
		}

		private void OnRemoveClick(object sender, EventArgs e)
		{
			while (cookieListView.SelectedItems.Count != 0)
				cookieListView.Items.Remove(cookieListView.SelectedItems[0]);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.optionsGroupBox = new System.Windows.Forms.GroupBox();
			this.acceptCheckBox = new System.Windows.Forms.CheckBox();
			this.importCheckBox = new System.Windows.Forms.CheckBox();
			this.customGroupBox = new System.Windows.Forms.GroupBox();
			this.customCheckBox = new System.Windows.Forms.CheckBox();
			this.cookieListView = new System.Windows.Forms.ListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.valueColumn = new System.Windows.Forms.ColumnHeader();
			this.domainColumn = new System.Windows.Forms.ColumnHeader();
			this.pathColumn = new System.Windows.Forms.ColumnHeader();
			this.addButton = new System.Windows.Forms.Button();
			this.editButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.optionsGroupBox.SuspendLayout();
			this.customGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// acceptCheckBox
			// 
			this.acceptCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.acceptCheckBox.Location = new System.Drawing.Point(10, 20);
			this.acceptCheckBox.Name = "acceptCheckBox";
			this.acceptCheckBox.Size = new System.Drawing.Size(355, 20);
			this.acceptCheckBox.TabIndex = 0;
			this.acceptCheckBox.Text = "Accept the cookies sent by servers";
			// 
			// importCheckBox
			// 
			this.importCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.importCheckBox.Location = new System.Drawing.Point(10, 42);
			this.importCheckBox.Name = "importCheckBox";
			this.importCheckBox.Size = new System.Drawing.Size(355, 20);
			this.importCheckBox.TabIndex = 1;
			this.importCheckBox.Text = "Import the cookies of the web browser";
			// 
			// optionsGroupBox
			// 
			this.optionsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.importCheckBox,
				this.acceptCheckBox});
			this.optionsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optionsGroupBox.Location = new System.Drawing.Point(10, 10);
			this.optionsGroupBox.Name = "optionsGroupBox";
			this.optionsGroupBox.Size = new System.Drawing.Size(375, 70);
			this.optionsGroupBox.TabIndex = 0;
			this.optionsGroupBox.TabStop = false;
			this.optionsGroupBox.Text = "Cookies";
			// 
			// customCheckBox
			// 
			this.customCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.customCheckBox.Location = new System.Drawing.Point(10, 20);
			this.customCheckBox.Name = "customCheckBox";
			this.customCheckBox.Size = new System.Drawing.Size(355, 20);
			this.customCheckBox.TabIndex = 0;
			this.customCheckBox.Text = "Send these custom cookies";
			this.customCheckBox.CheckedChanged += new System.EventHandler(this.OnCustomCheckedChanged);
			// 
			// nameColumn
			// 
			this.nameColumn.Text = "Name";
			this.nameColumn.Width = 80;
			// 
			// valueColumn
			// 
			this.valueColumn.Text = "Value";
			this.valueColumn.Width = 100;
			// 
			// domainColumn
			// 
			this.domainColumn.Text = "Domain";
			this.domainColumn.Width = 100;
			// 
			// pathColumn
			// 
			this.pathColumn.Text = "Path";
			this.pathColumn.Width = 70;
			// 
			// cookieListView
			// 
			this.cookieListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.nameColumn,
				this.valueColumn,
				this.domainColumn,
				this.pathColumn});
			this.cookieListView.FullRowSelect = true;
			this.cookieListView.GridLines = true;
			this.cookieListView.HideSelection = false;
			this.cookieListView.Location = new System.Drawing.Point(10, 45);
			this.cookieListView.Name = "cookieListView";
			this.cookieListView.Size = new System.Drawing.Size(355, 150);
			this.cookieListView.TabIndex = 1;
			this.cookieListView.View = System.Windows.Forms.View.Details;
			this.cookieListView.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			this.cookieListView.DoubleClick += new System.EventHandler(this.OnEditClick);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(10, 203);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(75, 23);
			this.addButton.TabIndex = 2;
			this.addButton.Text = "Add...";
			this.addButton.Click += new System.EventHandler(this.OnAddClick);
			// 
			// editButton
			// 
			this.editButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.editButton.Location = new System.Drawing.Point(95, 203);
			this.editButton.Name = "editButton";
			this.editButton.Size = new System.Drawing.Size(75, 23);
			this.editButton.TabIndex = 3;
			this.editButton.Text = "Edit...";
			this.editButton.Click += new System.EventHandler(this.OnEditClick);
			// 
			// removeButton
			// 
			this.removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.removeButton.Location = new System.Drawing.Point(180, 203);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(75, 23);
			this.removeButton.TabIndex = 4;
			this.removeButton.Text = "Remove";
			this.removeButton.Click += new System.EventHandler(this.OnRemoveClick);
			// 
			// customGroupBox
			// 
			this.customGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.removeButton,
				this.editButton,
				this.addButton,
				this.cookieListView,
				this.customCheckBox});
			this.customGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.customGroupBox.Location = new System.Drawing.Point(10, 90);
			this.customGroupBox.Name = "customGroupBox";
			this.customGroupBox.Size = new System.Drawing.Size(375, 235);
			this.customGroupBox.TabIndex = 1;
			this.customGroupBox.TabStop = false;
			this.customGroupBox.Text = "Custom cookies";
			// 
			// ItemListPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.customGroupBox,
				this.optionsGroupBox});
			this.Name = "ItemListPanel";
			this.Size = new System.Drawing.Size(400, 350);
			this.optionsGroupBox.ResumeLayout(false);
			this.customGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
