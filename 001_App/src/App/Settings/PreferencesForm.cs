using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
namespace App.Settings
{
	public class PreferencesForm : Form
	{
		public PreferencesForm(FormBuilder builder, MainForm2 mainForm)
		{
			this.formBuilder = builder;
			this.mainForm = mainForm;
			this.InitializeComponent();
			// Sized from the tree so page slots and tree nodes stay index-aligned; a PageKind
			// value, a node index and a slot index all name the same page.
			this.pages = new Control[this.pageTree.Nodes.Count];
			this.CreatePages();
			this.SelectFirstPage();
			FlatStyler.ApplyFlatStyleToControls(this.Controls);
			// Focus starts on OK, so Enter accepts the dialog at once.
			base.ActiveControl = (Control)this.AcceptButton;
			GC.Collect();
		}

		/// <summary>
		/// Any exception from Reset ends the loop silently, leaving later pages unreset.
		/// </summary>
		public void SaveAllPages()
		{
			try
			{
				Control[] pages = this.pages;
				for (int i = 0; i < pages.Length; i++)
				{
					IDataSource page = (IDataSource)pages[i];
					if (page != null)
					{
						page.Reset();
					}
				}
			}
			catch
			{
			}
		}

		public MainForm2 GetSettings()
		{
			return this.mainForm;
		}

		public void SelectPage(PageKind kind)
		{
			// kind must be below the node count or the indexer throws.
			this.pageTree.SelectedNode = this.pageTree.Nodes[(int)kind];
		}

		public void SelectFirstPage()
		{
			this.SelectPage(PageKind.Section1);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new System.Resources.ResourceManager(typeof(PreferencesForm));
			this.leftPanel = new System.Windows.Forms.Panel();
			this.pageTree = new System.Windows.Forms.TreeView();
			this.iconList = new System.Windows.Forms.ImageList(this.components);
			this.rightPanel = new System.Windows.Forms.Panel();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.pagePanel = new System.Windows.Forms.Panel();
			this.titlePanel = new System.Windows.Forms.Panel();
			this.titleLabel = new System.Windows.Forms.Label();
			this.leftPanel.SuspendLayout();
			this.rightPanel.SuspendLayout();
			this.buttonPanel.SuspendLayout();
			this.titlePanel.SuspendLayout();
			base.SuspendLayout();
			this.leftPanel.Controls.Add(this.pageTree);
			this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.leftPanel.DockPadding.Bottom = 10;
			this.leftPanel.DockPadding.Left = 5;
			this.leftPanel.DockPadding.Right = 5;
			this.leftPanel.DockPadding.Top = 5;
			this.leftPanel.Name = "TittlePanel";
			this.leftPanel.Size = new System.Drawing.Size(155, 426);
			this.leftPanel.TabIndex = 0;
			this.pageTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pageTree.HideSelection = false;
			this.pageTree.ImageList = this.iconList;
			this.pageTree.Indent = 19;
			this.pageTree.ItemHeight = 24;
			this.pageTree.Location = new System.Drawing.Point(5, 5);
			this.pageTree.Name = "atmenu";
			this.pageTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[]
			{
				new System.Windows.Forms.TreeNode("Händikäp"),
				new System.Windows.Forms.TreeNode("Swimma", 1, 1),
				new System.Windows.Forms.TreeNode("Sparka", 2, 2),
				new System.Windows.Forms.TreeNode("Ring", 3, 3),
				new System.Windows.Forms.TreeNode("Paraply", 4, 4),
				new System.Windows.Forms.TreeNode("Förgreningar", 5, 5),
				new System.Windows.Forms.TreeNode("Samordna", 6, 6),
				new System.Windows.Forms.TreeNode("Rensning", 7, 7),
				new System.Windows.Forms.TreeNode("Anslutningsutrymme", 8, 8),
				new System.Windows.Forms.TreeNode("Länkdefinition", 9, 9),
				new System.Windows.Forms.TreeNode("Zip-koder", 10, 10)
			});
			this.pageTree.Scrollable = false;
			this.pageTree.ShowLines = false;
			this.pageTree.Size = new System.Drawing.Size(145, 411);
			this.pageTree.TabIndex = 0;
			this.pageTree.AfterSelect += this.OnPageTreeAfterSelect;
			this.iconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.iconList.ImageSize = new System.Drawing.Size(16, 16);
			this.iconList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("atlist.ImageStream");
			this.iconList.TransparentColor = System.Drawing.Color.Transparent;
			this.rightPanel.Controls.Add(this.buttonPanel);
			this.rightPanel.Controls.Add(this.pagePanel);
			this.rightPanel.Controls.Add(this.titlePanel);
			this.rightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rightPanel.DockPadding.Bottom = 10;
			this.rightPanel.DockPadding.Left = 4;
			this.rightPanel.DockPadding.Right = 5;
			this.rightPanel.DockPadding.Top = 5;
			this.rightPanel.Location = new System.Drawing.Point(155, 0);
			this.rightPanel.Name = "CenterPanel";
			this.rightPanel.Size = new System.Drawing.Size(409, 426);
			this.rightPanel.TabIndex = 1;
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Controls.Add(this.okButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonPanel.Location = new System.Drawing.Point(4, 383);
			this.buttonPanel.Name = "LogoPanel";
			this.buttonPanel.Size = new System.Drawing.Size(400, 33);
			this.buttonPanel.TabIndex = 2;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(320, 10);
			this.cancelButton.Name = "CancelButton";
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "Avbryt";
			this.cancelButton.Click += this.OnCancelClick;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(235, 10);
			this.okButton.Name = "OkButton";
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			this.okButton.Click += this.OnOkClick;
			this.pagePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.pagePanel.Location = new System.Drawing.Point(4, 33);
			this.pagePanel.Name = "TabSelPanel";
			this.pagePanel.Size = new System.Drawing.Size(400, 350);
			this.pagePanel.TabIndex = 1;
			this.titlePanel.BackColor = System.Drawing.Color.FromArgb(181, 182, 189);
			this.titlePanel.Controls.Add(this.titleLabel);
			this.titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.titlePanel.Font = new System.Drawing.Font("Times New Roman", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.titlePanel.Location = new System.Drawing.Point(4, 5);
			this.titlePanel.Name = "TopBarPanel";
			this.titlePanel.Size = new System.Drawing.Size(400, 28);
			this.titlePanel.TabIndex = 0;
			this.titleLabel.Location = new System.Drawing.Point(8, 3);
			this.titleLabel.Name = "TabNameLabel";
			this.titleLabel.Size = new System.Drawing.Size(198, 18);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.Text = "Customized Routing";
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(564, 426);
			this.ControlBox = false;
			this.Controls.Add(this.rightPanel);
			this.Controls.Add(this.leftPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Customized routing options";
			this.leftPanel.ResumeLayout(false);
			this.rightPanel.ResumeLayout(false);
			this.buttonPanel.ResumeLayout(false);
			this.titlePanel.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		private void CreatePages()
		{
			for (int i = 0; i < this.pageTree.Nodes.Count; i++)
			{
				// Casting the node index to PageKind requires the tree to have exactly eleven
				// nodes; a twelfth would reach the default branch and throw.
				this.CreatePage((PageKind)i);
			}
			this.pagePanel.Controls.AddRange(this.pages);
		}

		private void CreatePage(PageKind kind)
		{
			Control page;
			switch (kind)
			{
			case PageKind.Section1:
				page = new ComponentSelector(this.formBuilder.HeaderPanel, this);
				break;
			case PageKind.Section2:
				page = new FolderSelectionControl(this.formBuilder.NavigationBar, this);
				break;
			case PageKind.Section3:
				page = new ConnectionSettingsControl(this.formBuilder.StatusBar, this);
				break;
			case PageKind.Section4:
				page = new OptionsPanel(this.formBuilder.ListPanel, this);
				break;
			case PageKind.Section5:
				page = new PreferencesPanel(this.formBuilder.TitleLabel, this);
				break;
			case PageKind.Section6:
				page = new SettingsPanel(this.formBuilder.ButtonRow, this);
				break;
			case PageKind.Section7:
				page = new NumberInputPanel(this.formBuilder.TreeArea, this);
				break;
			case PageKind.Section8:
				page = new CookieListControl(this.formBuilder.TextEntry, this);
				break;
			case PageKind.Section9:
				page = new FileSelectorPanel(this.formBuilder.SearchBox);
				break;
			case PageKind.Section10:
				page = new ItemListPanel(this.formBuilder.Splitter, this);
				break;
			case PageKind.Section11:
				page = new ProxyOptionsPanel(this.formBuilder.ContentGrid, this);
				break;
			default:
				throw new Exception("Hmm?");
			}
			// Pages start hidden; the AfterSelect handler shows one at a time.
			page.Visible = false;
			this.pages[(int)kind] = page;
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			// With no owner the form is hidden so the instance can be shown again.
			if (base.Owner == null)
			{
				base.Hide();
			}
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			int index = 0;
			try
			{
				Control[] pages = this.pages;
				// Pages are read in tree order and the loop stops at the first failure, so later
				// pages are not read.
				for (index = 0; index < pages.Length; index++)
				{
					IDataSource page = (IDataSource)pages[index];
					if (page != null)
					{
						page.Read();
					}
				}
				base.DialogResult = DialogResult.OK;
				if (base.Owner == null)
				{
					base.Hide();
				}
			}
			catch (Exception)
			{
				// index still holds the page whose Read threw, so that page is brought back into
				// view.
				this.pageTree.SelectedNode = this.pageTree.Nodes[index];
				// None keeps the dialog open after a failed page instead of closing with OK.
				base.DialogResult = DialogResult.None;
			}
		}

		private void OnPageTreeAfterSelect(object sender, TreeViewEventArgs e)
		{
			// AfterSelect can fire for a node that is no longer selected; only the current
			// selection is shown.
			if (!e.Node.IsSelected) return;
			PageKind kind = (PageKind)this.pageTree.SelectedNode.Index;
			if (this.pages[(int)kind] == null)
			{
				this.CreatePage(kind);
			}
			this.titleLabel.Text = this.pageTree.SelectedNode.Text;
			int num = 0;
			Control[] pages = this.pages;
			// Every slot is filled by CreatePages before any selection, so no entry here is null;
			// only the selected page is shown.
			for (int i = 0; i < pages.Length; i++)
			{
				Control control = pages[i];
				control.Visible = (num == (int)kind);
				num++;
			}
		}

		internal static RegistryKey CreateRegistrySubKey(RegistryKey key, string name, int first, int second)
		{
			return key.CreateSubKey(name);
		}

		internal static void AddClickHandler(MenuItem item, EventHandler handler, int first, int second)
		{
			item.Click += handler;
		}

		private Control[] pages;

		private Panel leftPanel;

		private Panel rightPanel;

		private Panel pagePanel;

		private Panel titlePanel;

		private Panel buttonPanel;

		private TreeView pageTree;

		private Label titleLabel;

		private Button cancelButton;

		private Button okButton;

		private System.ComponentModel.IContainer components;
		private FormBuilder formBuilder;

		internal ImageList iconList;

		private MainForm2 mainForm;

		public enum PageKind : byte
		{
			Section1,
			Section2,
			Section3,
			Section4,
			Section5,
			Section6,
			Section7,
			Section8,
			Section9,
			Section10,
			Section11
		}
	}
}
