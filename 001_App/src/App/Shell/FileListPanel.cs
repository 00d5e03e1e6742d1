using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace App.Shell
{
	public class FileListPanel : System.Windows.Forms.UserControl, IFileListView
	{
		#region Controls

		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.Windows.Forms.ColumnHeader fileColumn;
		private System.Windows.Forms.Button playButton;
		private System.Windows.Forms.Button browseButton;

		#endregion

		private SettingsStore settings;
		private System.ComponentModel.Container components = null;
		private bool loading;

		public FileListPanel(SettingsStore store)
		{
			settings = store;
			InitializeComponent();

			InitializeOptions();
			RefreshAllItems();

			EventBinder.ႠႥ(listView, new ItemCheckEventHandler(OnItemCheck), 311, 319);
		}
		
		/// <summary>
		/// Initializes options.
		/// </summary>
		private void InitializeOptions()
		{
			listView.Items.AddRange(new ListViewItem[] 
				{
					new ListViewItem(new string[] { ConstantLookup.Ⴐ(348028794, 8), LocalizedText.Ⴅ(1956219639, 4) }),
					new ListViewItem(new string[] { StringResolver2.Ⴅ(1001342482, 1), LocalizedText.Ⴅ(1956219638, 5) }),
					new ListViewItem(new string[] { MessageText.Ⴜ(1856130514, 7), LocalizedText.Ⴅ(1956219634, 1) }),
					new ListViewItem(new string[] { FlatStyler.DecodeString(45370290, 6), LocalizedText.Ⴅ(1956219639, 4) })
				});
		}

		/// <summary>
		/// Displays selected option data.
		/// </summary>
		/// <param name="index">Selected option.</param>
		private void DisplayOption(int index)
		{
			// Grab the option object from the manager.
			SettingsStore.SettingEntry entry = settings.GetEntry((SettingsStore.SettingScope)(byte) index);

			// Reset the option if nothing has been saved for it.
			if (entry == null)
			{
				this.listView.Items[index].Checked = false;
				this.listView.Items[index].SubItems[1].Text = LocalizedText.Ⴅ(1956219634, 1);
				return;
			}

			this.listView.Items[index].Checked = entry.IsEnabled;
			this.listView.Items[index].SubItems[1].Text = entry.Text;
		}

		/// <summary>
		/// Restores the saved options.
		/// </summary>
		public void RefreshAllItems()
		{
			this.loading = true;
			for (int i = 0; i < listView.Items.Count; i++)
				DisplayOption(i);
			this.loading = false;
		}

		/// <summary>
		/// Takes the current options and returns
		/// them in an object form.
		/// </summary>
		/// <returns>Options in object form.</returns>
		public object BuildStore()
		{
			for (int i = 0; i < listView.Items.Count; i++)
			{
				SettingsStore.SettingScope scope = (SettingsStore.SettingScope)(byte) i;
				settings.SetEntry(scope, new SettingsStore.SettingEntry(scope, listView.Items[i].Checked, listView.Items[i].SubItems[1].Text));
			}

			return settings;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initializes UI components.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.listView = new System.Windows.Forms.ListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.fileColumn = new System.Windows.Forms.ColumnHeader();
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
			this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox.Location = new System.Drawing.Point(10, 10);
			this.groupBox.Name = MessageText.Ⴜ(1856129492, 2);
			this.groupBox.Size = new System.Drawing.Size(380, 288);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = MessageText.Ⴜ(1856130504, 3);
			// 
			// listView
			// 
			this.listView.CheckBoxes = true;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.nameColumn,
																								this.fileColumn});
			this.listView.FullRowSelect = true;
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(10, 20);
			this.listView.MultiSelect = false;
			this.listView.Name = FlatStyler.DecodeString(45370305, 7);
			this.listView.Size = new System.Drawing.Size(360, 225);
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// nameColumn
			// 
			this.nameColumn.Text = StringResolver2.Ⴅ(1001342561, 1);
			this.nameColumn.Width = 177;
			// 
			// fileColumn
			// 
			this.fileColumn.Text = MessageText.Ⴜ(1856130536, 0);
			this.fileColumn.Width = 166;
			// 
			// browseButton
			// 
			this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.browseButton.Location = new System.Drawing.Point(10, 255);
			this.browseButton.Name = ResourceLookup.Ⴈ(1529836552, 6);
			this.browseButton.TabIndex = 1;
			this.browseButton.Text = LocalizedText.Ⴅ(1956219807, 0);
			this.browseButton.Click += new System.EventHandler(this.OnBrowseClick);
			// 
			// playButton
			// 
			this.playButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.playButton.Location = new System.Drawing.Point(105, 255);
			this.playButton.Name = LocalizedText.Ⴅ(1956219818, 6);
			this.playButton.TabIndex = 2;
			this.playButton.Text = ToolBarHandler.DecodeString(482236444, 2);
			this.playButton.Click += new System.EventHandler(this.OnPlayClick);
			// 
			// FileListPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.groupBox});
			this.Name = ConstantLookup.ႰႥ(1679856930, 4);
			this.Size = new System.Drawing.Size(400, 350);
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Triggered when the checkbox is clicked.
		/// </summary>
		private void OnItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// Exit while the saved options are being restored.
			if (this.loading)
				return;

			listView.Items[e.Index].Selected = true;

			// Let the user pick a file when an option gets checked.
			if (e.NewValue == CheckState.Checked)
			{
				OnBrowseClick(null, null);
			}
		}

		/// <summary>
		/// Displays an 'Open File' dialog and processes the selection.
		/// </summary>
		private void OnBrowseClick(object sender, System.EventArgs e)
		{
			// Exit if no option is selected.
			if (listView.SelectedItems.Count < 1)
				return;

			string filter = FileFilters.ႥႥ(856, 775);
			OpenFileDialog dialog = new OpenFileDialog();
			DialogSetup.Ⴓ(dialog, true, 124, 29);
			LocationSetter.Ⴅ(dialog, ControlLayout.Ⴗ(2038158451, 0), 519, 565);
			dialog.Filter = FormatHelper.Ⴄ(filter, ConstantLookup.Ⴐ(348028678, 7), 139, 210);

			// Display the 'Open File' dialog.
			int index = listView.SelectedIndices[0];
			if (dialog.ShowDialog(this) != DialogResult.OK)
			{
				this.listView.Items[index].Checked = false;
				return;
			}

			// Set the proper filename & path.
			listView.Items[index].SubItems[1].Text = dialog.FileName;
		}

		/// <summary>
		/// Plays the sound file of the selected option.
		/// </summary>
		private void OnPlayClick(object sender, System.EventArgs e)
		{
			// Exit if no option is selected.
			if (this.listView.SelectedItems.Count < 1)
				return;

			// Grab the first selected index.
			int index = listView.SelectedIndices[0];

			// Play the file of the selected option.
			SystemHelpers.PlaySoundFromFile(listView.Items[index].SubItems[1].Text);
		}

		internal static long ParseLong(string value, int key, int check)
		{
			return long.Parse(value);
		}

		internal static System.Drawing.Pen GetRedPen(int key, int check)
		{
			return System.Drawing.Pens.Red;
		}

		internal static System.Net.IPHostEntry ResolveHost(string host, int key, int check)
		{
			return System.Net.Dns.Resolve(host);
		}

		internal static System.Windows.Forms.Keys GetKeyCode(System.Windows.Forms.KeyEventArgs e, int key, int check)
		{
			return e.KeyCode;
		}

		internal static int GetMessageId(ref System.Windows.Forms.Message message, int key, int check)
		{
			return message.Msg;
		}
	}
}
