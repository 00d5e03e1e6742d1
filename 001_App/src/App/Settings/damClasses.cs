/*
 * Coordinates refreshes of the main window and runs a modal dialog that edits a cookie's name,
 * value, domain and path. UiCoordinator takes its menu view, toolbar updater and polling scheduler
 * from one MainForm2 and runs them together or one at a time. CookieEditForm copies an entry's
 * fields into its text boxes, validates them on OK and writes the trimmed text back into that same
 * entry. Both classes also hold small static helpers that perform one control or stream action
 * only when two integer keys combine to a fixed value.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Net.NetworkInformation;
using System.Drawing.Imaging;

namespace App.Settings
{
    public class UiCoordinator: IRunnable
	{
		private MainForm2 mainForm;
		private MainMenuView menuView;
		private ToolbarStateUpdater toolbarUpdater;
		private PollingScheduler scheduler;
		
		public UiCoordinator(MainForm2 form) 
		{
			mainForm = form;
			menuView = new MainMenuView(form);
			toolbarUpdater = new ToolbarStateUpdater(form);
			// The scheduler comes from the form's navigator rather than being created here, so any
			// other holder of that navigator runs the same scheduler.
			scheduler = form.GetNavigator().GetScheduler();
		}
		/// <summary>
		/// Runs the menu, then the toolbar, then the scheduler. Each Refresh method below reruns
		/// just one of these.
		/// </summary>
		public void Run()
		{
			menuView.Run();
			toolbarUpdater.Run();
			scheduler.Run();
		}
		
		public void RefreshLayout()
		{
			menuView.Run();
		}
		
		public void RefreshToolbar()
		{
			toolbarUpdater.Run();
		}
		
		public void RefreshStatus()
		{
			scheduler.Run();
		}
		/// <summary>
		/// Builds an UpdateChecker from fixed product strings, the owner's ProductVersion, and the
		/// caller's title and details, with ExportDialog.SaveStoredStrings as both key/value
		/// callbacks. It then calls CheckForUpdates(false).
		/// </summary>
		internal static void ShowCookieDialog(Form owner, String title, String details)
		{
			UpdateChecker checker = new UpdateChecker(AccessMode.None, new ProductInfo(SettingsPanel.DecodeString(459485118, 5), AboutForm.DecodeString(2059393068, 6), owner.ProductVersion, null, title, details, Invoker.GetDefault()), new KeyValueCallback(ExportDialog.SaveStoredStrings), null, new KeyValueCallback(ExportDialog.SaveStoredStrings));
			checker.CheckForUpdates(false);
		}
		/// <summary>
		/// Writes only when key1 XOR key2 is 123 and otherwise does nothing. For example, key1 3
		/// and key2 120 give 123, so the write happens. The sibling helpers follow the same
		/// pattern, each with its own constant.
		/// </summary>
		internal static void WriteBytes(Stream stream, byte[] buffer, int offset, int count, int key1, int key2)
		{
			if ((key2 ^ key1) == 123)
			{
				stream.Write(buffer, offset, count);
			}
		}
		internal static void DrawPenLine(Graphics graphics, Pen pen, int x1, int y1, int x2, int y2, int key1, int key2)
		{
			if ((key2 ^ key1) == 49)
			{
				graphics.DrawLine(pen, x1, y1, x2, y2);
			}
		}
		internal static void SetSmallImageList(ListView listView, ImageList imageList, int key1, int key2)
		{
			if ((key2 ^ key1) == 103)
			{
				listView.SmallImageList = imageList;
			}
		}
		internal static void SetDropDownStyle(ComboBox comboBox, ComboBoxStyle style, int key1, int key2)
		{
			if ((key2 ^ key1) == 115)
			{
				comboBox.DropDownStyle = style;
			}
		}
		/// <summary>
		/// Returns null, not the parent, when the keys do not combine to 70.
		/// </summary>
		internal static Control GetParentControl(Control control, int key1, int key2)
		{
			if ((key2 ^ key1) == 70)
			{
				return control.Parent;
			}
			return null;
		}
	}
	
	public partial class CookieEditForm: Form
	{
		public const String CookieNameEmptyMessage = "A cookie name can not be empty.";
		public const String CookieNameFirstCharMessage = "The first character of a cookie name can not be the dollarsign($).";
		public const String CookieNameInvalidCharsMessage = "A cookie name can not contain any of these characters: equalsign(=), semicolon(;), comma(,), newline(\\n), return(\\r), tab(\\t).";
		public const String CookieValueInvalidCharsMessage = "A cookie value can not contain any of these characters: semicolon(;), comma(,).";
		public const String CookieDomainEmptyMessage = "A cookie domain can not be empty.";
		private GroupBox groupBox;
		private Label nameLabel;
		private Label valueLabel;
		private Label domainLabel;
		private Label pathLabel;
		private TextBox nameTextBox;
		private TextBox valueTextBox;
		private TextBox domainTextBox;
		private TextBox pathTextBox;
		private Button okButton;
		private Button cancelButton;
		private PictureBox pictureBox;
		/// <summary>
		/// The entry stores a cookie's name in Name, its value in Command, its domain in Location
		/// and its path in Arguments.
		/// </summary>
		private RegistrySnapshot.Entry cookie;
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Leaves cookie unset and skips BindControls, so the boxes keep their designer text.
		/// </summary>
		public CookieEditForm()
		{
			InitializeForm();
			FlatStyler.ApplyFlatStyleToControls(Controls);
			System.GC.Collect();
		}
		
		public CookieEditForm(RegistrySnapshot.Entry entry)
		{
			InitializeForm();
			cookie = entry;
			BindControls();
			FlatStyler.ApplyFlatStyleToControls(Controls);
			System.GC.Collect();
		}
		
		private void InitializeForm()
		{
			InitializeComponent();
			InitializeToolTips();
		}
		
		private void InitializeToolTips()
		{
			ToolTip toolTip;
			toolTip = new ToolTip();
			toolTip.SetToolTip(nameTextBox, EditorForm.GetText(1575955729, 1));
			toolTip.SetToolTip(valueTextBox, CategoryController.DecodeString(1952355869, 4));
			toolTip.SetToolTip(domainTextBox, Invoker.HelpStrings.DecodeString(703787880, 3));
			toolTip.SetToolTip(pathTextBox, SettingsPanel.DecodeString(459482059, 2));
		}
		
		/// <summary>
		/// Fills the boxes using the same field mapping that OnOkClick writes back.
		/// </summary>
		protected void BindControls()
		{
			nameTextBox.Text = cookie.Name;
			valueTextBox.Text = cookie.Command;
			domainTextBox.Text = cookie.Location;
			pathTextBox.Text = cookie.Arguments;
		}
		
		public RegistrySnapshot.Entry GetCookie()
		{
			return cookie;
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Lays out a group box with an icon and four label/text-box rows 22 pixels apart, with OK
		/// and Cancel underneath. AcceptButton and CancelButton let Enter and Esc trigger them.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources;
			resources = new ResourceManager(typeof(CookieEditForm));
			groupBox = new GroupBox();
			pictureBox = new PictureBox();
			pathTextBox = new TextBox();
			domainTextBox = new TextBox();
			valueTextBox = new TextBox();
			nameTextBox = new TextBox();
			pathLabel = new Label();
			domainLabel = new Label();
			valueLabel = new Label();
			nameLabel = new Label();
			okButton = new Button();
			cancelButton = new Button();
			groupBox.SuspendLayout();
			SuspendLayout();
			
			groupBox.Controls.AddRange(new System.Windows.Forms.Control[]{pictureBox, pathTextBox, domainTextBox, valueTextBox, nameTextBox, pathLabel, domainLabel, valueLabel, nameLabel});
			groupBox.FlatStyle = FlatStyle.System;
			groupBox.Location = new System.Drawing.Point(10, 5);
			groupBox.Name = MenuController.GetPooledString(1057609886, 4);
			groupBox.Size = new System.Drawing.Size(360, 123);
			groupBox.TabIndex = 0;
			groupBox.TabStop = false;
			
			pictureBox.Image = (System.Drawing.Bitmap) resources.GetObject(FlatStyler.DecodeString(1343915809, 5));
			pictureBox.Location = new System.Drawing.Point(8, 20);
			pictureBox.Name = IconHelper.DecodeStringA(523398151, 3);
			pictureBox.Size = new System.Drawing.Size(32, 32);
			pictureBox.TabIndex = 8;
			pictureBox.TabStop = false;
			
			pathTextBox.Location = new System.Drawing.Point(104, 86);
			pathTextBox.Name = IconHelper.DecodeStringA(523398163, 4);
			pathTextBox.Size = new System.Drawing.Size(240, 20);
			pathTextBox.TabIndex = 7;
			pathTextBox.Text = MessageDialog.DecryptString(299653653, 2);
			
			domainTextBox.Location = new System.Drawing.Point(104, 64);
			domainTextBox.Name = AboutForm.DecodeString(2059393062, 8);
			domainTextBox.Size = new System.Drawing.Size(240, 20);
			domainTextBox.TabIndex = 6;
			domainTextBox.Text = MessageDialog.DecryptString(299653650, 5);
			
			valueTextBox.Location = new System.Drawing.Point(104, 42);
			valueTextBox.Name = IconHelper.DecodeStringB(604085207, 1);
			valueTextBox.Size = new System.Drawing.Size(240, 20);
			valueTextBox.TabIndex = 5;
			valueTextBox.Text = MessageDialog.DecryptString(299653654, 1);
			
			nameTextBox.Location = new System.Drawing.Point(104, 20);
			nameTextBox.Name = MenuController.GetPooledString(1057609910, 3);
			nameTextBox.Size = new System.Drawing.Size(240, 20);
			nameTextBox.TabIndex = 4;
			nameTextBox.Text = MessageDialog.DecryptString(299653655, 0);
			
			pathLabel.Location = new System.Drawing.Point(48, 88);
			pathLabel.Name = MessageDialog.DecryptString(299652035, 5);
			pathLabel.Size = new System.Drawing.Size(32, 23);
			pathLabel.TabIndex = 3;
			pathLabel.Text = Invoker.HelpStrings.DecodeString(703787787, 6);
			
			domainLabel.Location = new System.Drawing.Point(48, 66);
			domainLabel.Name = EditorForm.GetText(1575955766, 6);
			domainLabel.Size = new System.Drawing.Size(56, 23);
			domainLabel.TabIndex = 2;
			domainLabel.Text = IconHelper.DecodeStringA(523398381, 8);
			
			valueLabel.Location = new System.Drawing.Point(48, 44);
			valueLabel.Name = Invoker.HelpStrings.DecodeString(703787781, 0);
			valueLabel.Size = new System.Drawing.Size(48, 23);
			valueLabel.TabIndex = 1;
			valueLabel.Text = IconHelper.DecodeStringB(604085191, 0);
			
			nameLabel.Location = new System.Drawing.Point(48, 22);
			nameLabel.Name = IconHelper.DecodeStringA(523398381, 4);
			nameLabel.Size = new System.Drawing.Size(48, 23);
			nameLabel.TabIndex = 0;
			nameLabel.Text = MessageDialog.DecryptString(299652042, 0);
			
			okButton.FlatStyle = FlatStyle.System;
			okButton.Location = new System.Drawing.Point(110, 136);
			okButton.Name = AboutForm.DecodeString(2059391153, 2);
			okButton.TabIndex = 1;
			okButton.Text = FlatStyler.DecodeString(1343917773, 2);
			okButton.Click += new EventHandler(this.OnOkClick);
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.FlatStyle = FlatStyle.System;
			cancelButton.Location = new System.Drawing.Point(205, 136);
			cancelButton.Name = IconHelper.DecodeStringB(604082656, 2);
			cancelButton.TabIndex = 2;
			cancelButton.Text = EditorForm.GetText(1575954051, 8);
			cancelButton.Click += new EventHandler(this.OnCancelClick);
			
			base.AcceptButton = okButton;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = cancelButton;
			base.ClientSize = new System.Drawing.Size(382, 166);
			base.Controls.AddRange(new System.Windows.Forms.Control[]{cancelButton, okButton, groupBox});
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = IconHelper.DecodeStringB(604085241, 7);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = SettingsPanel.DecodeString(459484955, 2);
			groupBox.ResumeLayout(false);
			base.ResumeLayout(false);
			
		}
		/// <summary>
		/// OK has no DialogResult of its own. Setting None after a failed check keeps the dialog
		/// open, while OK closes it.
		/// </summary>
		private void OnOkClick(Object sender, EventArgs e)
		{
			if (!this.ValidateCookie())
			{
				base.DialogResult = DialogResult.None;
				return;
			}
			
			cookie.Name = nameTextBox.Text.Trim();
			cookie.Command = valueTextBox.Text.Trim();
			cookie.Arguments = pathTextBox.Text.Trim();
			cookie.Location = domainTextBox.Text.Trim();
			
			// Makes the path start with a slash, so "docs" becomes "/docs". An empty path stays
			// empty.
			if (cookie.Arguments.Length > 0 && cookie.Arguments[0] != '/')
			{
				cookie.Arguments = string.Concat('/', cookie.Arguments);
			}
			base.DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Runs the checks in order and reports only the first failure. For example, the name "$id"
		/// gives the first-character message and puts focus back on the name box. The dialog's
		/// title is used as the message box caption.
		/// </summary>
		private bool ValidateCookie()
		{
			String name = nameTextBox.Text.Trim();
			String message = null;
			TextBox box = nameTextBox;
			if (name.Length == 0)
				message = CookieNameEmptyMessage;
			else if (name[0] == '$')
				message = CookieNameFirstCharMessage;
			else if (name.IndexOfAny(new char[] { '=', ';', ',', '\n', '\r', '\t' }) != -1)
				message = CookieNameInvalidCharsMessage;
			else if (valueTextBox.Text.IndexOfAny(new char[] { ';', ',' }) != -1)
			{
				message = CookieValueInvalidCharsMessage;
				box = valueTextBox;
			}
			else if (domainTextBox.Text.Trim().Length == 0)
			{
				message = CookieDomainEmptyMessage;
				box = domainTextBox;
			}
			if (message == null)
				return true;
			MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			box.Focus();
			return false;
		}
		private void OnCancelClick(Object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}
		/// <summary>
		/// Refreshes only when key1 XOR key2 is 45. The next two helpers use 10 and 126.
		/// </summary>
		internal static void RefreshControl(Control control, int key1, int key2)
		{
			if ((key2 ^ key1) == 45)
			{
				control.Refresh();
			}
		}
		internal static void SetCheckedChangedHandler(CheckBox checkBox, EventHandler handler, int key1, int key2)
		{
			if ((key2 ^ key1) == 10)
			{
				checkBox.CheckedChanged += handler;
			}
		}
		internal static void SetImageStream(ImageList imageList, ImageListStreamer stream, int key1, int key2)
		{
			if ((key2 ^ key1) == 126)
			{
				imageList.ImageStream = stream;
			}
		}
	}
}
