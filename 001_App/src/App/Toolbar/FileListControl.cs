using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace App.Toolbar
{
    public class FileListControl : UserControl, IFileListHost
    {
        private GroupBox groupBox;
        private ListView listView;
        private ColumnHeader nameColumn;
        private ColumnHeader pathColumn;
        private Button browseButton;
        private Button openButton;
        private SettingsStore settings;
        private Container components = null;
        private bool loading;

        public FileListControl(SettingsStore settings)
        {
            this.settings = settings;
            this.InitializeComponent();
            this.PopulateItems();
            this.RefreshAllItems();
            // The handler is attached only after RefreshAllItems, so setting Checked from stored
            // values does not raise ItemCheck and open a file dialog for every enabled slot.
            listView.ItemCheck += new ItemCheckEventHandler(OnItemCheck);
        }

        private void PopulateItems()
        {
            // Row order is the slot order: row i is read and saved as SettingSlot i, so rows must
            // stay in the same order as the slots.
            listView.Items.AddRange(new ListViewItem[]
            {
                new ListViewItem(new string[]{
                    ႨႨ.ႰႥ(1568915968, 3),
                    StringResources.Ⴓ(1078309998, 2)
                }),
                new ListViewItem(new string[]{
                    StringResources.Ⴓ(1078310573, 4),
                    StringResources.Ⴓ(1078309995, 7)
                }),
                new ListViewItem(new string[]{
                    ႣႷ.ႭႰ(1480326659, 5),
                    StringResources.Ⴓ(1078309996, 0)
                }),
                new ListViewItem(new string[]{
                    ႼႼ.Ⴍ(1024592, 6),
                    StringResources.Ⴓ(1078309995, 7)
                })
            });
        }

        private void RefreshItem(int index)
        {
            SettingsStore.SettingValue value = settings.GetValue((SettingsStore.SettingSlot)index);

            // A slot with no stored value shows as unchecked with placeholder text in the path
            // column.
            if (value == null)
            {
                this.listView.Items[index].Checked = false;
                this.listView.Items[index].SubItems[1].Text = StringResources.Ⴓ(1078309988, 8);
                return;
            }

            this.listView.Items[index].Checked = value.IsEnabled;
            this.listView.Items[index].SubItems[1].Text = value.Path;
        }

        public void RefreshAllItems()
        {
            this.loading = true;
            for (int i = 0; i < this.listView.Items.Count; i++)
            {
                RefreshItem(i);
            }
            this.loading = false;
        }

        /// <summary>
        /// Every row is written back, checked or not, taking the path column text as shown. A
        /// never-set slot therefore stores the placeholder text as its path. Returns the same store
        /// it was given.
        /// </summary>
        public object SaveEntries()
        {
            for (int i = 0; i < this.listView.Items.Count; i++)
            {
                SettingsStore.SettingSlot slot = (SettingsStore.SettingSlot)i;
                this.settings.SetValue(slot, new SettingsStore.SettingValue(slot, this.listView.Items[i].Checked, this.listView.Items[i].SubItems[1].Text));
            }

            return this.settings;
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless assigned elsewhere, so only base disposal may run.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox = new GroupBox();
            this.openButton = new Button();
            this.browseButton = new Button();
            this.listView = new ListView();
            this.nameColumn = new ColumnHeader();
            this.pathColumn = new ColumnHeader();
            this.groupBox.SuspendLayout();
            base.SuspendLayout();

            this.groupBox.Controls.AddRange(new Control[]
            {
                this.openButton,
                this.browseButton,
                this.listView
            });
            this.groupBox.FlatStyle = FlatStyle.System;
            this.groupBox.Location = new Point(10, 10);
            this.groupBox.Name = Ⴗ.ႷႷ(130942733, 7);
            this.groupBox.Size = new Size(380, 288);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = ႣႷ.ႭႰ(1480326888, 0);

            this.openButton.FlatStyle = FlatStyle.System;
            this.openButton.Location = new Point(105, 255);
            this.openButton.Name = ႣႤ.Ⴅ(806569767, 7);
            this.openButton.TabIndex = 2;
            this.openButton.Text = ႨႼ.Ⴓ(1962900908, 5);
            this.openButton.Click += new EventHandler(this.OnOpenClick);

            this.browseButton.FlatStyle = FlatStyle.System;
            this.browseButton.Location = new Point(10, 255);
            this.browseButton.Name = TextLookup.Ⴅ(428950878, 6);
            this.browseButton.TabIndex = 1;
            this.browseButton.Text = ႣႤ.Ⴅ(806569781, 8);
            this.browseButton.Click += new EventHandler(this.OnBrowseClick);

            this.listView.CheckBoxes = true;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
            {
                this.nameColumn,
                this.pathColumn
            });
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HideSelection = false;
            this.listView.Location = new Point(10, 20);
            this.listView.MultiSelect = false;
            this.listView.Name = ႼႼ.Ⴍ(1024624, 8);
            this.listView.Size = new Size(360, 225);
            this.listView.TabIndex = 0;
            this.listView.View = System.Windows.Forms.View.Details;

            this.nameColumn.Text = StringResources.Ⴓ(1078310581, 1);
            this.nameColumn.Width = 177;
            this.pathColumn.Text = ႣႷ.ႭႰ(1480326860, 1);
            this.pathColumn.Width = 166;

            base.Controls.AddRange(new Control[]
            {
                this.groupBox
            });
            base.Name = ႷႤ.Ⴜ(1109608395, 8);
            base.Size = new Size(400, 350);
            this.groupBox.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// ItemCheck fires before the box changes, so e.NewValue is the state being entered. Checks
        /// that RefreshAllItems sets while loading change without a dialog.
        /// </summary>
        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.loading)
            {
                return;
            }

            // Selecting the clicked row makes OnBrowseClick act on it, not on the row that was
            // selected before.
            this.listView.Items[e.Index].Selected = true;

            if (e.NewValue == CheckState.Checked)
            {
                this.OnBrowseClick(null, null);
            }
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            // The browse and open buttons do nothing until a row is selected, because MultiSelect
            // is off and index 0 is the only selection read.
            if (listView.SelectedItems.Count < 1)
            {
                return;
            }

            string text = ႷႳ.ႰႭ(529, 617);
            OpenFileDialog openFileDialog = new OpenFileDialog();
            ႰႼ.ႰႣ(openFileDialog, true, 457, 401);
            ႼႷ.ႳႥ(openFileDialog, Ⴗ.ႷႷ(130942750, 8), 408, 446);
            ႣႤ.Ⴐ(openFileDialog, PathBuilder.Ⴐ(text, ႨႨ.ႰႥ(1568916072, 6), 366, 318), 373, 337);
            int index = listView.SelectedIndices[0];

            if (openFileDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
            {
                // Cancelling unchecks the row. That raises ItemCheck again with Unchecked, which
                // opens no dialog, so it cannot loop.
                this.BeginInvoke(new MethodInvoker(delegate { listView.Items[index].Checked = false; }));
                return;
            }

            this.listView.Items[index].SubItems[1].Text = openFileDialog.FileName;
        }

        private void OnOpenClick(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count < 1)
            {
                return;
            }

            int index = listView.SelectedIndices[0];
            ႷႷႤ.Ⴃ(this.listView.Items[index].SubItems[1].Text);
        }

        internal static string GetControlText(System.Windows.Forms.Control control, int key, int check)
        {
            return control.Text;
        }

        /// <summary>
        /// Returns the year only when check XOR key is 16, e.g. key 5 and check 21; any other pair
        /// gives the month.
        /// </summary>
        internal static int GetDateComponent(ref System.DateTime date, int key, int check)
        {
            return (check ^ key) == 16 ? date.Year : date.Month;
        }

        internal static int AddTreeNode(System.Windows.Forms.TreeNodeCollection nodes, System.Windows.Forms.TreeNode node, int key, int check)
        {
            return nodes.Add(node);
        }

        internal static System.Drawing.Point GetLocation(System.Windows.Forms.Control control, int key, int check)
        {
            return control.Location;
        }

        internal static object InvokeDelegate(System.Delegate method, object[] args, int key, int check)
        {
            return method.DynamicInvoke(args);
        }

        internal static void SetArguments(System.Diagnostics.ProcessStartInfo startInfo, string arguments, int key, int check)
        {
            startInfo.Arguments = arguments;
        }

        internal static System.Collections.IComparer GetItemSorter(System.Windows.Forms.ListView listView, int key, int check)
        {
            return listView.ListViewItemSorter;
        }
    }
}
