using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// Sites options page: per site (address prefix) a login and a download folder. Sites are
	/// edited in SiteEditForm.
	/// </summary>
	public partial class CookieListControl : UserControl, IDataSource
	{
		private GroupBox sitesGroupBox;
		private ListView siteListView;
		private ColumnHeader urlColumn;
		private ColumnHeader userColumn;
		private ColumnHeader folderColumn;
		private Button addButton;
		private Button editButton;
		private Button removeButton;
		private CookieStore options;
		private PreferencesForm preferencesForm;
		private Container components = null;

		public CookieListControl(CookieStore options, PreferencesForm preferencesForm)
		{
			this.options = options;
			this.preferencesForm = preferencesForm;
			InitializeComponent();
			LoadValues();
			FlatStyler.ApplyFlatStyleToControls(Controls);
			GC.Collect();
		}

		private static ListViewItem CreateItem(CookieStore.CookieEntry entry)
		{
			ListViewItem item = new ListViewItem(new string[] {"", "", ""});
			item.Tag = entry;
			UpdateItem(item);
			return item;
		}

		private static void UpdateItem(ListViewItem item)
		{
			CookieStore.CookieEntry entry = (CookieStore.CookieEntry)item.Tag;
			item.SubItems[0].Text = entry.Url;
			item.SubItems[1].Text = entry.UserName;
			item.SubItems[2].Text = entry.TargetFolder;
		}

		private void LoadValues()
		{
			siteListView.BeginUpdate();
			siteListView.Items.Clear();
			// The list holds copies, so Cancel in the options dialog leaves the stored sites
			// unchanged.
			foreach (CookieStore.CookieEntry entry in options.Entries)
				siteListView.Items.Add(CreateItem(new CookieStore.CookieEntry(entry.Url, entry.UserName, entry.Password, entry.TargetFolder)));
			siteListView.EndUpdate();
			OnSelectedIndexChanged(null, null);
		}

		public void Reset()
		{
			LoadValues();
		}

		public object Read()
		{
			ArrayList entries = new ArrayList();
			foreach (ListViewItem item in siteListView.Items)
				entries.Add(item.Tag);
			options.Entries = entries;
			return options;
		}

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			bool selected = siteListView.SelectedItems.Count != 0;
			editButton.Enabled = selected;
			removeButton.Enabled = selected;
		}

		private void OnAddClick(object sender, EventArgs e)
		{
			// With no entry the form creates one on OK and returns it through GetSettings.
			SiteEditForm form = new SiteEditForm(null);
			if (DialogResult.OK == form.ShowDialog(preferencesForm) && form.GetSettings() != null)
				siteListView.Items.Add(CreateItem(form.GetSettings()));
			form.Dispose();
		}

		private void OnEditClick(object sender, EventArgs e)
		{
			if (siteListView.SelectedItems.Count == 0)
				return;
			ListViewItem item = siteListView.SelectedItems[0];
			SiteEditForm form = new SiteEditForm((CookieStore.CookieEntry)item.Tag);
			if (DialogResult.OK == form.ShowDialog(preferencesForm))
				UpdateItem(item);
			form.Dispose();
		}

		private void OnRemoveClick(object sender, EventArgs e)
		{
			while (siteListView.SelectedItems.Count != 0)
				siteListView.Items.Remove(siteListView.SelectedItems[0]);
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
			this.sitesGroupBox = new System.Windows.Forms.GroupBox();
			this.siteListView = new System.Windows.Forms.ListView();
			this.urlColumn = new System.Windows.Forms.ColumnHeader();
			this.userColumn = new System.Windows.Forms.ColumnHeader();
			this.folderColumn = new System.Windows.Forms.ColumnHeader();
			this.addButton = new System.Windows.Forms.Button();
			this.editButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.sitesGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// urlColumn
			// 
			this.urlColumn.Text = "Site";
			this.urlColumn.Width = 160;
			// 
			// userColumn
			// 
			this.userColumn.Text = "User name";
			this.userColumn.Width = 80;
			// 
			// folderColumn
			// 
			this.folderColumn.Text = "Folder";
			this.folderColumn.Width = 110;
			// 
			// siteListView
			// 
			this.siteListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.urlColumn,
				this.userColumn,
				this.folderColumn});
			this.siteListView.FullRowSelect = true;
			this.siteListView.GridLines = true;
			this.siteListView.HideSelection = false;
			this.siteListView.Location = new System.Drawing.Point(10, 20);
			this.siteListView.Name = "siteListView";
			this.siteListView.Size = new System.Drawing.Size(355, 225);
			this.siteListView.TabIndex = 0;
			this.siteListView.View = System.Windows.Forms.View.Details;
			this.siteListView.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			this.siteListView.DoubleClick += new System.EventHandler(this.OnEditClick);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(10, 255);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(75, 23);
			this.addButton.TabIndex = 1;
			this.addButton.Text = "Add...";
			this.addButton.Click += new System.EventHandler(this.OnAddClick);
			// 
			// editButton
			// 
			this.editButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.editButton.Location = new System.Drawing.Point(95, 255);
			this.editButton.Name = "editButton";
			this.editButton.Size = new System.Drawing.Size(75, 23);
			this.editButton.TabIndex = 2;
			this.editButton.Text = "Edit...";
			this.editButton.Click += new System.EventHandler(this.OnEditClick);
			// 
			// removeButton
			// 
			this.removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.removeButton.Location = new System.Drawing.Point(180, 255);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(75, 23);
			this.removeButton.TabIndex = 3;
			this.removeButton.Text = "Remove";
			this.removeButton.Click += new System.EventHandler(this.OnRemoveClick);
			// 
			// sitesGroupBox
			// 
			this.sitesGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.removeButton,
				this.editButton,
				this.addButton,
				this.siteListView});
			this.sitesGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sitesGroupBox.Location = new System.Drawing.Point(10, 10);
			this.sitesGroupBox.Name = "sitesGroupBox";
			this.sitesGroupBox.Size = new System.Drawing.Size(375, 288);
			this.sitesGroupBox.TabIndex = 0;
			this.sitesGroupBox.TabStop = false;
			this.sitesGroupBox.Text = "Sites";
			// 
			// CookieListControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.sitesGroupBox});
			this.Name = "CookieListControl";
			this.Size = new System.Drawing.Size(400, 350);
			this.sitesGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
