/*
 * Shows a settings tree in which four root nodes (General, Display, Network, Advanced) sit in
 * NodeKind order, and one child per category sits under each root except the fourth. BindItems
 * builds the roots and then calls AddNodes once per category, so child positions match across
 * roots; RenameChildren and RemoveMissingNodes rely on that to find the same category under every
 * root by index. Selection is read back as a (NodeKind, child index, Category tag) triple. On a
 * change, the owner form's toolbar buttons and item list are updated. OnLoad fills the tree once,
 * and a CategoryController created in WireEvents receives button and menu commands.
 */
namespace App.Settings
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class NavigatorPanel : UserControl
    {
        private Panel headerPanel;
        private Label titleLabel;
        internal Button infoButton;
        private TreeView treeView;
        private ContextMenu contextMenu;
        private MenuItem secondMenuItem;
        private MenuItem fourthMenuItem;
        internal MenuItem openItem;
        internal MenuItem moveItem;
        internal MenuItem copyItem;
        internal MenuItem exportItem;
        private IContainer components;
        private MainForm2 mainForm;
        internal ImageList iconList;
        private CategoryController categoryController;

        /// <summary>
        /// The owner is stored first because WireEvents passes it to the CategoryController.
        /// InitializeComponent must run before WireEvents and InitializeToolTip, since both use
        /// infoButton and contextMenu.
        /// </summary>
        public NavigatorPanel(MainForm2 owner)
        {
            mainForm = owner;
            this.InitializeComponent();
            this.SelectActiveTree();
            this.WireEvents();
            this.InitializeToolTip();
            AsyncWebRequestState.SetDock(this, DockStyle.Fill, 9, 65);
            GC.Collect();
        }

        public TreeView GetPageTree()
        {
            return treeView;
        }

        /// <summary>
        /// Any value outside the four defined members, such as (NodeKind)4, falls through the
        /// switch and throws.
        /// </summary>
        public static string GetKindLabel(NodeKind kind)
        {
            switch (kind)
            {
                case NodeKind.General: return MenuController.GetPooledString(1057609483, 2);
                case NodeKind.Display: return MenuController.GetPooledString(1057609535, 6);
                case NodeKind.Network: return MenuController.GetPooledString(1057609513, 5);
                case NodeKind.Advanced: return MenuController.GetPooledString(1057609559, 6);
            }
            throw new Exception(AboutForm.DecodeString(2059393121, 6));
        }

        public void SelectActiveTree()
        {
            this.ActiveControl = this.treeView;
        }

        /// <summary>
        /// Roots are added in NodeKind order because GetSelectedKind turns a root's Index straight
        /// into a NodeKind. The fourth root uses image index 9, while the others use their own
        /// index.
        /// </summary>
        private void BuildRootNodes()
        {
            ControlUtilities.ExpandTreeView(this.treeView, 811, 788);
            UrlRangeForm.AddTreeNode(TunnelResponse.GetTreeNodes(this.treeView, 465, 385), new TreeNode(GetKindLabel(NodeKind.General), 0, 0), 760, 723);
            UrlRangeForm.AddTreeNode(TunnelResponse.GetTreeNodes(this.treeView, 28, 76), new TreeNode(GetKindLabel(NodeKind.Display), 1, 1), 943, 900);
            TunnelResponse.GetTreeNodes(this.treeView, 538, 586).Add(new TreeNode(GetKindLabel(NodeKind.Network), 2, 2));
            this.treeView.Nodes.Add(new TreeNode(GetKindLabel(NodeKind.Advanced), 9, 9));
            this.treeView.EndUpdate();
        }

        private void InitializeToolTip()
        {
            ToolTip tip = new ToolTip();
            CategoryController.SetToolTipText(tip, this.infoButton, IconHelper.DecodeStringB(604085019, 7), 120, 9);
        }

        /// <summary>
        /// Root nodes are created here on every call, so this should only run on an empty tree;
        /// OnLoad checks the node count before calling it. The try/finally disposes the enumerator
        /// the same way a foreach loop would.
        /// </summary>
        public void BindItems(EntryList entries)
        {
            this.BuildRootNodes();
            IEnumerator enumerator = MenuCommandHandler.GetItemEnumerator(entries.Entries, 451, 429);
            try
            {
                Category category;
                while (enumerator.MoveNext())
                {
                    category = (Category)enumerator.Current;
                    this.AddNodes(category);
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            ControlUtilities.ExpandTreeView(this.treeView, 430, 494);
            this.ExpandRootNode();
        }

        /// <summary>
        /// Expands the first root (General), then returns focus to the tree.
        /// </summary>
        public void ExpandRootNode()
        {
            EditorForm.Result.GetTreeNode(TunnelResponse.GetTreeNodes(this.treeView, 911, 991), 0, 414, 432).Expand();
            this.SelectActiveTree();
        }

        /// <summary>
        /// The node must be a child whose Tag is a Category. Its index is used to find the matching
        /// child under every root except the one at index 3. Each match gets the new name, so this
        /// assumes AddNodes kept the children aligned.
        /// </summary>
        public void RenameChildren(TreeNode node)
        {
            string name = ((Category)UserSettings2.GetNodeTag(node, 53, 33)).Name;
            ControlUtilities.ExpandTreeView(this.treeView, 907, 948);
            IEnumerator enumerator = ToolbarStateUpdater.GetTreeNodeEnumerator(TunnelResponse.GetTreeNodes(this.treeView, 939, 1019), 303, 337);
            try
            {
                TreeNode rootNode;
                while (enumerator.MoveNext())
                {
                    rootNode = (TreeNode)enumerator.Current;
                    // The root at index 3 (Advanced) gets no category children, so it is skipped
                    // here.
                    if (SettingsStore.GetNodeIndex(rootNode, 791, 828) != 3)
                    {
                        MenuController2.GetChildNodes(rootNode, 684, 674)[SettingsStore.GetNodeIndex(node, 244, 223)].Text = name;
                    }
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            this.treeView.EndUpdate();
        }

        /// <summary>
        /// Under each root except index 3, adds one new node with the category's name and its Mode
        /// as both image indexes. The node's Tag is set to the category. Because every category is
        /// appended to each root in the same order, child N means the same category under all three
        /// roots.
        /// </summary>
        public void AddNodes(Category category)
        {
            ControlUtilities.ExpandTreeView(this.treeView, 951, 904);
            IEnumerator enumerator = ToolbarStateUpdater.GetTreeNodeEnumerator(TunnelResponse.GetTreeNodes(this.treeView, 413, 461), 119, 9);
            try
            {
                TreeNode rootNode;
                TreeNode node;
                while (enumerator.MoveNext())
                {
                    rootNode = (TreeNode)enumerator.Current;
                    if (SettingsStore.GetNodeIndex(rootNode, 714, 737) == 3)
                    {
                        continue;
                    }
                    node = new TreeNode(category.Name, (int)category.Mode, (int)category.Mode);
                    FormBuilder.SetNodeTag(node, category, 321, 264);
                    MenuController2.GetChildNodes(rootNode, 448, 462).Add(node);
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            this.treeView.EndUpdate();
        }

        public void RemoveMissingNodes()
        {
            // The index comes from the selected node. For a selected child it is that category's
            // position, and the same position is removed under every root that has enough
            // children.
            int index = SettingsStore.GetNodeIndex(DownloadProgress.GetSelectedNode(this.treeView, 891, 775), 510, 469);
            ControlUtilities.ExpandTreeView(this.treeView, 617, 598);
            IEnumerator enumerator = ToolbarStateUpdater.GetTreeNodeEnumerator(TunnelResponse.GetTreeNodes(this.treeView, 738, 690), 729, 679);
            try
            {
                TreeNode rootNode;
                while (enumerator.MoveNext())
                {
                    rootNode = (TreeNode)enumerator.Current;
                    if (MenuController2.GetChildNodes(rootNode, 695, 697) == null)
                    {
                        continue;
                    }
                    // The count check skips roots with no child at that index, for example
                    // Advanced, which never has children.
                    if (AsyncWebRequestState.CountNodes(MenuController2.GetChildNodes(rootNode, 423, 425), 716, 735) > index)
                    {
                        rootNode.Nodes[index].Remove();
                    }
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            this.treeView.EndUpdate();
        }

        private void WireEvents()
        {
            EventHandler handler;
            CategoryController controller;
            // A single OnChanged handler from the controller is shared by the info button and the
            // context menu items.
            this.categoryController = controller = new CategoryController(this.mainForm, this);
            handler = new EventHandler(controller.OnChanged);
            MainToolBar.AddClickHandler(this.infoButton, handler, 618, 637);
            MainForm2.AttachMenuHandlers(Notice.Ⴜ(this.contextMenu, 681, 676), handler);
            DownloadWorker.PrevRangeEnd = -798242L;
            DownloadWorker.RangeEndMarker = 982387L;
            DownloadWorker.LastRangeMarker = long.MinValue;
            DownloadWorker.RangeStartMarker = -982387L;
            DownloadWorker.PrevRangeStart = 798243L;
            // Menu items are re-enabled or disabled each time the menu opens, based on the current
            // selection.
            this.contextMenu.Popup += new EventHandler(this.OnContextMenuPopup);
        }

        public void RefreshTree()
        {
            ControlUtilities.ExpandTreeView(this.treeView, 719, 655);
        }

        /// <summary>
        /// The kind passes through a byte, so num is 0–255 and the first test only rejects values
        /// at or past the root count. If the child index is out of range, the root stays selected.
        /// Example: (Display, 2) selects the third child of the second root and expands it;
        /// (Display, -1) selects only the second root.
        /// </summary>
        public void SelectNode(NodeKind kind, short index)
        {
            short num = (byte)kind;
            TreeNode node = null;
            bool flag = false;
            if (num > -1)
            {
                if (num < AsyncWebRequestState.CountNodes(TunnelResponse.GetTreeNodes(this.treeView, 344, 264), 758, 741))
                {
                    node = EditorForm.Result.GetTreeNode(TunnelResponse.GetTreeNodes(this.treeView, 582, 534), num, 534, 568);
                }
            }
            if (index > -1)
            {
                if (node != null)
                {
                    if (index < AsyncWebRequestState.CountNodes(MenuController2.GetChildNodes(node, 389, 395), 552, 571))
                    {
                        node = MenuController2.GetChildNodes(node, 775, 777)[index];
                        flag = true;
                    }
                }
            }
            if (node != null)
            {
                this.treeView.SelectedNode = node;
                if (flag)
                {
                    node.Expand();
                }
            }
            this.SelectActiveTree();
        }

        /// <summary>
        /// Root nodes never get a Tag, so this returns null when nothing is selected or a root is
        /// selected.
        /// </summary>
        public Category GetSelectedItem()
        {
            if (DownloadProgress.GetSelectedNode(this.treeView, 749, 657) == null)
            {
                return null;
            }
            if (UserSettings2.GetNodeTag(DownloadProgress.GetSelectedNode(this.treeView, 151, 235), 42, 62) == null)
            {
                return null;
            }
            return (Category)this.treeView.SelectedNode.Tag;
        }

        /// <summary>
        /// With no selection this falls back to General. A selected child is mapped to its parent,
        /// so a child under the third root gives Network.
        /// </summary>
        public NodeKind GetSelectedKind()
        {
            TreeNode node = this.GetSelectedNode();
            if (node == null)
            {
                return NodeKind.General;
            }
            if (DragDropOverlayForm.GetParentNode(node, 185, 193) != null)
            {
                node = DragDropOverlayForm.GetParentNode(node, 983, 943);
            }
            return (NodeKind)(byte)node.Index;
        }

        /// <summary>
        /// Returns -1 when nothing is selected or a root is selected. Otherwise returns the child's
        /// position, which matches the category's order in BindItems.
        /// </summary>
        public short GetSelectedIndex()
        {
            if (this.HasTag(this.GetSelectedNode()))
            {
                return -1;
            }
            return (short)SettingsStore.GetNodeIndex(this.GetSelectedNode(), 71, 108);
        }

        public TreeNode GetSelectedNode()
        {
            return DownloadProgress.GetSelectedNode(this.treeView, 956, 960);
        }

        /// <summary>
        /// True when the node is null or has no parent, meaning no selection or a root node.
        /// </summary>
        public bool HasTag(TreeNode node)
        {
            return ((node == null) || (DragDropOverlayForm.GetParentNode(node, 683, 723) == null));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The header panel docks at the top, 17 pixels high, and holds the title label and the
        /// 15×15 info button. The tree fills the rest of the space, with 18-pixel rows and 16×16
        /// icons loaded from the resource stream. The context menu gets six items at indexes 0–5.
        /// The tree is added before the header, so WinForms docks the header first and the tree
        /// fills what is left below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ResourceManager resources = new ResourceManager(SettingsStore.ResolveType(typeof(NavigatorPanel).TypeHandle, 772, 829));
            this.headerPanel = new Panel();
            this.infoButton = new Button();
            this.titleLabel = new Label();
            this.treeView = new TreeView();
            this.contextMenu = new ContextMenu();
            this.openItem = new MenuItem();
            this.secondMenuItem = new MenuItem();
            this.moveItem = new MenuItem();
            this.fourthMenuItem = new MenuItem();
            this.copyItem = new MenuItem();
            this.exportItem = new MenuItem();
            this.iconList = new ImageList(this.components);
            ControlLayout.ႳႣ(this.headerPanel, 343, 285);
            MainMenuView.ApplyLayoutState(this, 629, 600);
            EntryList.SetBackColor(this.headerPanel, DownloadListController.PickColor(867, 895), 629, 538);
            Control.ControlCollection headerControls = ItemMatcher.GetControls(this.headerPanel, 16, 95);
            headerControls.AddRange(new Control[] { this.infoButton, this.titleLabel });
            AsyncWebRequestState.SetDock(this.headerPanel, DockStyle.Top, 428, 484);
            TextFileEditor.SetControlLocation(this.headerPanel, new Point(1, 1), 43, 3);
            FileDownloader.ReadState.SetControlName(this.headerPanel, EditorForm.GetText(1575955510, 5), 78, 38);
            ControlSizer.Ⴅ(this.headerPanel, new Size(148, 17), 279, 272);
            AboutForm.SetTabIndex(this.headerPanel, 0, 632, 572);
            PlatformHelper.SetControlAnchor(this.infoButton, AnchorStyles.Top | AnchorStyles.Right, 368, 277);
            FormBuilder.SetButtonFlatStyle(this.infoButton, FlatStyle.Flat, 803, 891);
            ControlSizer.Ⴓ(this.infoButton, new Font(FontHelper.ColumnWidthSetter.Ⴐ(703789208, 6), 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0), 667, 646);
            TextFileEditor.SetControlLocation(this.infoButton, new Point(131, 1), 456, 480);
            FileDownloader.ReadState.SetControlName(this.infoButton, CategoryController.DecodeString(1952356016, 8), 989, 949);
            ControlSizer.Ⴅ(this.infoButton, new Size(15, 15), 924, 923);
            AboutForm.SetTabIndex(this.infoButton, 1, 193, 133);
            UserSettings.SetControlText(this.infoButton, AboutForm.DecodeString(2059393091, 3), 855, 848);
            TextFileEditor.SetControlLocation(this.titleLabel, new Point(2, 2), 608, 584);
            FileDownloader.ReadState.SetControlName(this.titleLabel, MenuController.GetPooledString(1057609545, 5), 324, 300);
            ControlSizer.Ⴅ(this.titleLabel, new Size(64, 13), 113, 118);
            AboutForm.SetTabIndex(this.titleLabel, 0, 873, 813);
            UserSettings.SetControlText(this.titleLabel, AboutForm.DecodeString(2059392665, 2), 866, 869);
            UrlRangeForm.SetLabelAlignment(this.titleLabel, ContentAlignment.MiddleLeft, 169, 187);
            AboutForm.SetContextMenu(this.treeView, this.contextMenu, 678, 691);
            AsyncWebRequestState.SetDock(this.treeView, DockStyle.Fill, 552, 608);
            ProfileManagerForm.SetHideSelection(this.treeView, false, 769, 881);
            ToolbarClickHandler.SetTreeImageList(this.treeView, this.iconList, 623, 571);
            FolderSelectionControl.SetItemHeight(this.treeView, 18, 491, 476);
            TextFileEditor.SetControlLocation(this.treeView, new Point(1, 18), 32, 8);
            FileDownloader.ReadState.SetControlName(this.treeView, MessageDialog.DecryptString(299651843, 8), 870, 782);
            ControlSizer.Ⴅ(this.treeView, new Size(148, 281), 337, 342);
            AboutForm.SetTabIndex(this.treeView, 1, 89, 29);
            Menu.MenuItemCollection menuItems = Notice.Ⴜ(this.contextMenu, 500, 505);
            menuItems.AddRange(new MenuItem[] { this.openItem, this.secondMenuItem, this.moveItem, this.fourthMenuItem, this.copyItem, this.exportItem });
            DialogOptions.SetMenuIndex(this.openItem, 0, 128, 158);
            FileDownloader.SetMenuText(this.openItem, CategoryController.DecodeString(1952355178, 8), 566, 569);
            DialogOptions.SetMenuIndex(this.secondMenuItem, 1, 105, 119);
            this.secondMenuItem.Text = SettingsPanel.DecodeString(459484668, 8);
            this.moveItem.Index = 2;
            this.moveItem.Text = MessageDialog.DecryptString(299651682, 1);
            this.fourthMenuItem.Index = 3;
            this.fourthMenuItem.Text = SettingsPanel.DecodeString(459484661, 1);
            this.copyItem.Index = 4;
            this.copyItem.Text = IconHelper.DecodeStringB(604085003, 5);
            this.exportItem.Index = 5;
            this.exportItem.Text = IconHelper.DecodeStringA(523396960, 1);
            this.iconList.ColorDepth = ColorDepth.Depth8Bit;
            this.iconList.ImageSize = new Size(16, 16);
            this.iconList.ImageStream = (ImageListStreamer)resources.GetObject(EditorForm.GetText(1575952732, 4));
            this.iconList.TransparentColor = Color.Transparent;
            this.BackColor = SystemColors.ActiveBorder;
            this.Controls.AddRange(new Control[] { this.treeView, this.headerPanel });
            this.DockPadding.All = 1;
            this.Name = MessageDialog.DecryptString(299651888, 0);
            this.Size = new Size(150, 300);
            this.Load += new EventHandler(this.OnLoad);
            this.headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Under Advanced, every item gets false; otherwise every item gets true. Then, when there
        /// is no selection or a root is selected, the move and export items are turned off.
        /// </summary>
        private void OnContextMenuPopup(object sender, EventArgs e)
        {
            if (this.IsDefaultKind())
            {
                IEnumerator enumerator = Notice.Ⴜ(this.contextMenu, 346, 343).GetEnumerator();
                try
                {
                    MenuItem item;
                    while (enumerator.MoveNext())
                    {
                        item = (MenuItem)enumerator.Current;
                        GraphicsFactory.ႭႭ(item, false, 473, 398);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                return;
            }
            IEnumerator enumerator2 = Notice.Ⴜ(this.contextMenu, 496, 509).GetEnumerator();
            try
            {
                MenuItem item;
                while (enumerator2.MoveNext())
                {
                    item = (MenuItem)enumerator2.Current;
                    GraphicsFactory.ႭႭ(item, true, 117, 34);
                }
            }
            finally
            {
                IDisposable disposable = enumerator2 as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            if (this.HasTag(this.GetSelectedNode()))
            {
                this.moveItem.Enabled = false;
                this.exportItem.Enabled = false;
            }
        }

        /// <summary>
        /// Advanced is the only kind with no category children, so true here means the Advanced
        /// root is selected.
        /// </summary>
        public bool IsDefaultKind()
        {
            return (NodeKind.Advanced == this.GetSelectedKind());
        }

        /// <summary>
        /// Double-click edits the category only when a child node is selected. Roots and an empty
        /// selection are ignored.
        /// </summary>
        private void OnNodeDoubleClick(object sender, EventArgs e)
        {
            if (!this.HasTag(this.GetSelectedNode()))
            {
                this.categoryController.EditCategory();
            }
        }

        /// <summary>
        /// The empty-tree check keeps a repeated Load from adding roots and event handlers a second
        /// time. The saved Alignment and SplitterDistance are passed as the NodeKind and child
        /// index to reselect. The toolbar is updated by a direct call, and the selection and
        /// double-click handlers are attached only after the initial selection is made.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            if (AsyncWebRequestState.CountNodes(TunnelResponse.GetTreeNodes(this.treeView, 807, 887), 262, 277) == 0)
            {
                this.BindItems(this.mainForm.GetScheduler());
                this.SelectNode(this.mainForm.GetSettingsModel().Alignment, this.mainForm.GetSettingsModel().SplitterDistance);
                this.UpdateToolbarState();
                AsyncWebRequestState.SubscribeAfterSelect(this.treeView, new TreeViewEventHandler(this.OnAfterSelect), 215, 146);
                this.treeView.DoubleClick += new EventHandler(this.OnNodeDoubleClick);
            }
        }

        /// <summary>
        /// Under Advanced, the eleventh and twelfth toolbar buttons get true and the navigator call
        /// gets false; otherwise the values are reversed. The item list is then filled by querying
        /// the catalog with the selected kind and category, where the category is null for a root.
        /// </summary>
        private void UpdateToolbarState()
        {
            if (this.IsDefaultKind())
            {
                BrowserDetector.SetToolBarButtonEnabled(this.mainForm.ToolBarControl.EleventhButton, true, 904, 983);
                BrowserDetector.SetToolBarButtonEnabled(this.mainForm.ToolBarControl.TwelfthButton, true, 997, 954);
                this.mainForm.GetNavigator().Ⴈ(false);
            }
            else
            {
                BrowserDetector.SetToolBarButtonEnabled(this.mainForm.ToolBarControl.EleventhButton, false, 285, 322);
                BrowserDetector.SetToolBarButtonEnabled(this.mainForm.ToolBarControl.TwelfthButton, false, 790, 841);
                this.mainForm.GetNavigator().Ⴈ(true);
            }
            this.mainForm.GetNavigator().ShowItems(this.mainForm.GetCatalog().Query(this.GetSelectedKind(), this.GetSelectedItem()));
            this.mainForm.UpdateDownloadState();
        }

        /// <summary>
        /// The toolbar is only updated when the helper reports the event's node as selected.
        /// </summary>
        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (IntervalScheduler.IsNodeSelected(WebRequestCreator.GetNode(e, 240, 157), 347, 291))
            {
                this.UpdateToolbarState();
            }
        }

        /// <summary>
        /// Here and in the helpers below, key1 and key2 are accepted but not used.
        /// </summary>
        internal static void SetControlName(Control control, string name, int key1, int key2)
        {
            control.Name = name;
        }

        internal static void AddKeyPressHandler(Control control, KeyPressEventHandler handler, int key1, int key2)
        {
            control.KeyPress += handler;
        }

        internal static IComparer GetListSorter(ListView listView, int key1, int key2)
        {
            return listView.ListViewItemSorter;
        }

        /// <summary>
        /// char.Parse throws unless the text is exactly one character long; for example, "ab"
        /// raises a FormatException.
        /// </summary>
        internal static char ParseChar(string text, int key1, int key2)
        {
            return char.Parse(text);
        }

        /// <summary>
        /// ushort.Parse throws a FormatException on non-numeric text and an OverflowException
        /// outside 0–65535, for example on "70000".
        /// </summary>
        internal static ushort ParseUShort(string text, int key1, int key2)
        {
            return ushort.Parse(text);
        }

        internal static object GetExceptionObject(UnhandledExceptionEventArgs args, int key1, int key2)
        {
            return args.ExceptionObject;
        }

        /// <summary>
        /// The values match the root nodes' positions in BindItems, and GetSelectedKind and
        /// SelectNode convert between the two directly.
        /// </summary>
        public enum NodeKind : byte
        {
            General = 0,
            Display = 1,
            Network = 2,
            Advanced = 3,
        }

        /// <summary>
        /// Byte-backed states with ten values, numbered 0 through 9.
        /// </summary>
        public enum ProcessState : byte
        {
            Idle = 0,
            Busy = 1,
            Ready = 2,
            Failed = 3,
            Cancelled = 4,
            Pending = 5,
            Complete = 6,
            Warning = 7,
            Skipped = 8,
            Unknown = 9,
        }
    }
}
