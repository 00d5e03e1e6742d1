/*
 * A docked Windows Forms user control that shows download categories as a two-level tree and
 * reloads the application's download list whenever the selection changes. The top level holds four
 * fixed main categories. Each user Category is copied as a child under every main category except
 * "Order of Downloads", so a category has the same child index under each of the other three main
 * nodes. The tree is filled once on the first Load event, which also restores the saved selection
 * from the application configuration. Menu and button actions go to a CategoryTreeViewEventHandler
 * built in the constructor.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Velrinia.Application.DownloadAcceleratorManager.Model;
using Velrinia.Application.DownloadAcceleratorManager.Controller;
using Velrinia.Application.DownloadAcceleratorManager.Controller.CategoryTreeView;

namespace Velrinia.Application.DownloadAcceleratorManager.View
{   
    public class CategoryTreeView : System.Windows.Forms.UserControl
    {
		/// <summary>
		/// The values must equal the index of each main node in the tree, since
		/// getSelectedMainCategory casts a node's Index straight to this enum.
		/// </summary>
		public enum MainCategory: byte 
		{
			AllDownloads = 0,
			Unfinished   = 1,
			Finished     = 2,
			OrderOfDownloads = 3,
		}

		/// <summary>
		/// Positions of images in imageListTreeView; the main nodes use AllDownloads to Finished
		/// and OrderOfDownloads, while category nodes take their index from Category.imageIndex.
		/// </summary>
		public enum TreeViewImageIndices: byte 
		{ 
			AllDownloads    = 0, 
			Unfinished      = 1,
			Finished        = 2,
			Compressed		= 3,
			Documents		= 4,
			Music			= 5,
			Programs        = 6,
			Video			= 7,
			Custom			= 8,
			OrderOfDownloads = 9
		} 

        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Label labelCategory;
        internal System.Windows.Forms.Button buttonHide;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ContextMenu contextMenuTreeView;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem4;
        internal System.Windows.Forms.MenuItem menuItemOpenFolder;        
        internal System.Windows.Forms.MenuItem menuItemProperties;
        internal System.Windows.Forms.MenuItem menuItemAdd;
        internal System.Windows.Forms.MenuItem menuItemRemove;
        private System.ComponentModel.IContainer components;

        private DownloadAcceleratorManager mainApp;
        internal System.Windows.Forms.ImageList imageListTreeView;
        /// <summary>
        /// Kept as a field, not just as a delegate, so the double-click handler can call
        /// handlePropertiesEvent on the same instance the menu uses.
        /// </summary>
        private Velrinia.Application.DownloadAcceleratorManager.Controller.CategoryTreeView.CategoryTreeViewEventHandler categoryTreeViewEventHandler;

		#region Methods
		/// <summary>
		/// InitializeComponent must run before the calls below, because they use the tree, button
		/// and context menu it creates.
		/// </summary>
		public CategoryTreeView(DownloadAcceleratorManager mainApp)
		{		
			this.mainApp = mainApp;			
			InitializeComponent();
			
			setDefaultActiveControl();		
			initEventHandlers();        
			initToolTips();
			
			this.Dock = DockStyle.Fill;
			System.GC.Collect();
		}

        public TreeView getTreeView()
        {
            return this.treeView;
        }

        /// <summary>
        /// Gives the text of each main node; any value outside the four enum members throws.
        /// </summary>
        public static String MainCategoryToString(MainCategory mc)
        {
            switch (mc)
            {
                case MainCategory.AllDownloads:
                    return "All Downloads";

                case MainCategory.Unfinished:
                    return "Unfinished";

                case MainCategory.Finished:
                    return "Finished";

				case MainCategory.OrderOfDownloads:
					return "Order of Downloads";

                default:
                    throw new Exception("Unhandled main category.");
            }
        }

		public void setDefaultActiveControl()
		{
            this.ActiveControl = treeView;
		}

        /// <summary>
        /// The four nodes are added in enum order, so a node's Index matches its MainCategory
        /// value, for example Finished is Nodes[2].
        /// </summary>
        private void loadDefaultMainCategories()
        {          
            this.treeView.BeginUpdate();

            this.treeView.Nodes.Add(new TreeNode(MainCategoryToString(MainCategory.AllDownloads), 
                (int)TreeViewImageIndices.AllDownloads,
                (int)TreeViewImageIndices.AllDownloads));

            this.treeView.Nodes.Add(new TreeNode(MainCategoryToString(MainCategory.Unfinished),
                (int)TreeViewImageIndices.Unfinished,
                (int)TreeViewImageIndices.Unfinished));
            
            this.treeView.Nodes.Add(new TreeNode(MainCategoryToString(MainCategory.Finished),
                (int)TreeViewImageIndices.Finished,
                (int)TreeViewImageIndices.Finished));

            this.treeView.Nodes.Add(new TreeNode(MainCategoryToString(MainCategory.OrderOfDownloads),
                (int)TreeViewImageIndices.OrderOfDownloads,
                (int)TreeViewImageIndices.OrderOfDownloads));

            treeView.EndUpdate();
        }

        private void initToolTips()
        {
            System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
            toolTip.SetToolTip(this.buttonHide, "Hide Categories");
        }

        /// <summary>
        /// Assumes an empty tree; calling it again would add a second set of main nodes and
        /// children.
        /// </summary>
        public void initializeSubCategories(CategoryList categoryList)
		{		
            loadDefaultMainCategories();
			foreach (Category category in categoryList.categories)
			{
				this.addSubCategory(category);
			}

            this.treeView.ExpandAll();
            selectDefaultMainCategory();            
		}

        public void selectDefaultMainCategory()
        {
            this.treeView.Nodes[0].Expand();
            setDefaultActiveControl();
        }

        /// <summary>
        /// Renames the copies of the category at the same child index under every main node; node
        /// must be a category node whose Tag holds a Category.
        /// </summary>
        public void updateSubCategoryNodeText(TreeNode node)
        {
            String categoryName = ((Category)node.Tag).name;

            treeView.BeginUpdate();            
            foreach (TreeNode mainCategoryNode in treeView.Nodes)
            {
				// Skipping this node keeps "Order of Downloads" childless, which the index-based
				// updates and removals rely on.
				if (mainCategoryNode.Index != (int)MainCategory.OrderOfDownloads)  
											//Order of downloads shouldn't have subcategories.
				{
					mainCategoryNode.Nodes[node.Index].Text = categoryName;
				}
            }
            treeView.EndUpdate();
        }

        /// <summary>
        /// Adds a separate TreeNode per main category, each tagged with the same Category object,
        /// so the new category lands at the same index in all three lists.
        /// </summary>
        public void addSubCategory(Category cat)
        {
            treeView.BeginUpdate();
            foreach (TreeNode mainCategoryNode in treeView.Nodes)
            {
				if (mainCategoryNode.Index != (int)MainCategory.OrderOfDownloads)  
										//Order of downloads shouldn't have subcategories.
				{
					TreeNode subCategoryNode = new TreeNode(cat.name, (int)cat.imageIndex, (int)cat.imageIndex);
					subCategoryNode.Tag = cat;
					mainCategoryNode.Nodes.Add(subCategoryNode);
				}
            }
            treeView.EndUpdate(); 
        }

        /// <summary>
        /// Removes the child at the selected node's index from each main node; a null selection
        /// throws, and the context menu disables Remove when a main node is selected.
        /// </summary>
        public void removeSelectedSubCategory()
        {            
            int selectedCategoryIndex = treeView.SelectedNode.Index;

            this.treeView.BeginUpdate();
            foreach (TreeNode mainCategoryNode in treeView.Nodes)
            {
                // The Count check skips "Order of Downloads", which has no children.
                if (mainCategoryNode.Nodes != null && 
                    mainCategoryNode.Nodes.Count > selectedCategoryIndex)
                {
                    mainCategoryNode.Nodes[selectedCategoryIndex].Remove();
                }     
            }
            treeView.EndUpdate();
        }

        /// <summary>
        /// One handleEvent delegate serves the hide button and every context menu item, so it must
        /// tell them apart by sender.
        /// </summary>
        private void initEventHandlers()
        {            
            EventHandler categoryTreeViewHandler = (categoryTreeViewEventHandler = new CategoryTreeViewEventHandler(mainApp,this)).handleEvent;
            buttonHide.Click += categoryTreeViewHandler;                        
            DownloadAcceleratorManager.addEventHandler(contextMenuTreeView.MenuItems, categoryTreeViewHandler);
			DownloaderController.byteZ = -798242L;
			DownloaderController.byteQ = 982387L;
			DownloaderController.byteJ = long.MinValue;
			DownloaderController.byteP = -982387L;
			DownloaderController.byteY = 798243L;
            contextMenuTreeView.Popup += new EventHandler(contextMenu_PopUp);
        }

        /// <summary>
        /// Expands every node in the tree, not just the selected one.
        /// </summary>
        public void expandSelectedMainCategory()
        {
            this.treeView.ExpandAll();
        }

        /// <summary>
        /// A subCategoryIndex of -1 selects only the main node; for example (Finished, 2) selects
        /// Nodes[2].Nodes[2].
        /// </summary>
        public void selectCategory(MainCategory mainCategory, short subCategoryIndex)
        {
            short mainCategoryIndex = (byte)mainCategory;
            TreeNode selectedNode = null;
            bool  subCategorySelected = false;
            // An out-of-range main index leaves nothing selected, but focus still moves to the
            // tree.
            if (mainCategoryIndex > -1 && mainCategoryIndex < this.treeView.Nodes.Count)
            {
                selectedNode = this.treeView.Nodes[mainCategoryIndex];
            }
            // An out-of-range subcategory index falls back to selecting the main node itself.
            if (subCategoryIndex > -1 && 
                selectedNode != null && 
                subCategoryIndex < selectedNode.Nodes.Count)
            {
                selectedNode = selectedNode.Nodes[subCategoryIndex];
                subCategorySelected = true;
            }
            if (selectedNode != null)
            {
                this.treeView.SelectedNode = selectedNode;
                if (subCategorySelected) { selectedNode.Expand(); }
            }
            
            setDefaultActiveControl();
        }

        /// <summary>
        /// Returns null when nothing is selected or a main node is selected, since only category
        /// nodes carry a Tag.
        /// </summary>
        public Category getSelectedCategory()
        {            
            if (treeView.SelectedNode != null && treeView.SelectedNode.Tag != null)
            {
                return (Category)treeView.SelectedNode.Tag;
            }
            return null; 
        }

        /// <summary>
        /// With no selection this returns AllDownloads; for a category node it climbs to its
        /// parent, so the tree must stay two levels deep.
        /// </summary>
        public MainCategory getSelectedMainCategory()
        {                        
            TreeNode node = getSelectedNode();
            
            if (node == null)
            {
                return MainCategory.AllDownloads;
            }
            if (node.Parent != null)
            {
                node = node.Parent;
            }
            return ((MainCategory)((byte)node.Index));
        }

        /// <summary>
        /// Returns -1 for a main node and also for no selection, because isMainTreeNode treats null
        /// as a main node.
        /// </summary>
        public short getSelectedSubCategoryIndex()
        {
            if (isMainTreeNode(getSelectedNode()))
            {
                return -1;
            }
            return ((short)getSelectedNode().Index);
        }

        public TreeNode getSelectedNode()
        {
            return this.treeView.SelectedNode;
        }

        /// <summary>
        /// True for null and for any top-level node; false only for a node that has a parent.
        /// </summary>
        public bool isMainTreeNode(TreeNode treeNode)
        {
            if(treeNode != null && treeNode.Parent != null)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Releases the components container, which owns imageListTreeView.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CategoryTreeView));
            this.topPanel = new System.Windows.Forms.Panel();
            this.buttonHide = new System.Windows.Forms.Button();
            this.labelCategory = new System.Windows.Forms.Label();
            this.treeView = new System.Windows.Forms.TreeView();
            this.contextMenuTreeView = new System.Windows.Forms.ContextMenu();
            this.menuItemOpenFolder = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemProperties = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemRemove = new System.Windows.Forms.MenuItem();
            this.imageListTreeView = new System.Windows.Forms.ImageList(this.components);
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.SystemColors.Control;
            this.topPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.buttonHide,
                                                                                    this.labelCategory});
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(1, 1);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(148, 17);
            this.topPanel.TabIndex = 0;
            // 
            // buttonHide
            // 
            this.buttonHide.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.buttonHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonHide.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.buttonHide.Location = new System.Drawing.Point(131, 1);
            this.buttonHide.Name = "buttonHide";
            this.buttonHide.Size = new System.Drawing.Size(15, 15);
            this.buttonHide.TabIndex = 1;
            this.buttonHide.Text = "X";
            // 
            // labelCategory
            // 
            this.labelCategory.Location = new System.Drawing.Point(2, 2);
            this.labelCategory.Name = "labelCategory";
            this.labelCategory.Size = new System.Drawing.Size(64, 13);
            this.labelCategory.TabIndex = 0;
            this.labelCategory.Text = "Categories";
            this.labelCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // treeView
            // 
            this.treeView.ContextMenu = this.contextMenuTreeView;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.ImageList = this.imageListTreeView;
            this.treeView.ItemHeight = 18;
            this.treeView.Location = new System.Drawing.Point(1, 18);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(148, 281);
            this.treeView.TabIndex = 1;
            // 
            // contextMenuTreeView
            // 
            this.contextMenuTreeView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                 this.menuItemOpenFolder,
                                                                                                 this.menuItem2,
                                                                                                 this.menuItemProperties,
                                                                                                 this.menuItem4,
                                                                                                 this.menuItemAdd,
                                                                                                 this.menuItemRemove});
            // 
            // menuItemOpenFolder
            // 
            this.menuItemOpenFolder.Index = 0;
            this.menuItemOpenFolder.Text = "Open folder";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "-";
            // 
            // menuItemProperties
            // 
            this.menuItemProperties.Index = 2;
            this.menuItemProperties.Text = "Properties...";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 3;
            this.menuItem4.Text = "-";
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Index = 4;
            this.menuItemAdd.Text = "Add...";
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Index = 5;
            this.menuItemRemove.Text = "Remove";
            // 
            // imageListTreeView
            // 
            this.imageListTreeView.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListTreeView.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeView.ImageStream")));
            this.imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CategoryTreeView
            // 
            this.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.treeView,
                                                                           this.topPanel});
            this.DockPadding.All = 1;
            this.Name = "CategoryTreeView";
            this.Size = new System.Drawing.Size(150, 300);
            this.Load += new System.EventHandler(this.CategoryTreeView_Load);
            this.topPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region UI Events

        /// <summary>
        /// Runs just before the context menu opens and sets which items apply to the current
        /// selection.
        /// </summary>
        private void contextMenu_PopUp(object sender, System.EventArgs args)
        {   
            TreeNode  selNode = getSelectedNode();
            // No item applies to "Order of Downloads", so all of them are disabled, separators
            // included.
            if(isOrderOfDownloadsSelected())
            {
                foreach (MenuItem menuItem in contextMenuTreeView.MenuItems)
                {
                    menuItem.Enabled = false;
                }	
                return;
            }

            foreach (MenuItem menuItem in contextMenuTreeView.MenuItems)
            {
                menuItem.Enabled = true;
            }	
            // Main nodes have no Category, so Properties and Remove are turned off while Open
            // folder and Add stay on.
            if (isMainTreeNode(selNode))
            {
                this.menuItemProperties.Enabled = false;
                this.menuItemRemove.Enabled = false;
            }		
		}

		public bool isOrderOfDownloadsSelected()
		{
			if( (int)MainCategory.OrderOfDownloads != (int)this.getSelectedMainCategory())
			{
				return false;
			}
			return true; 
		}
		#endregion

		#region Control Events

        /// <summary>
        /// Double-clicking a category node opens its properties; main nodes have nothing to edit.
        /// </summary>
        private void treeView_DoubleClick(object sender, System.EventArgs e)
        {
            if (isMainTreeNode(getSelectedNode()))
            {
                //User double clicked on main category
                return;
            }
            this.categoryTreeViewEventHandler.handlePropertiesEvent();
        }


		#endregion		

        #region Form Events

		/// <summary>
		/// Fills the tree, restores the saved selection and shows matching downloads, in that
		/// order.
		/// </summary>
		private void CategoryTreeView_Load(object sender, System.EventArgs e)
		{	
			if (this.treeView.Nodes.Count != 0) 
			{
                //The Load event should be only consumed for the first time the control becomes visible.
				return;			
			}
			 
            // The selection restored here comes from the application configuration, which may hold
            // -1 as the subcategory index.
            initializeSubCategories(mainApp.getCategories());
            this.selectCategory(mainApp.getApplicationConfiguration().selectedMainCategory, 
                            mainApp.getApplicationConfiguration().selectedSubCategoryIndex);                        
            // Called directly because AfterSelect is not yet subscribed, so restoring the
            // selection above did not reload the list.
            this.displayDownloads();
            
            // Subscribing only after the first fill stops the setup steps from reloading the
            // download list more than once.
            this.treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);            
            this.treeView.DoubleClick += new EventHandler(this.treeView_DoubleClick);            
		}

        /// <summary>
        /// Reloads the download list for the current selection and switches the list between manual
        /// order and sortable mode.
        /// </summary>
        private  void displayDownloads()
        {
            if (isOrderOfDownloadsSelected())
            {
                /* The following 2 lines aren't really needed as the toolbar is updated
                 * when the downloads are updated. But if at some time the toolbar stops 
                 * being updated everytime the list view is updated (by reasons unknown)
                 * this lines will guarantee that the toolbar buttons will be enabled.*/
                this.mainApp.toolBar.toolBarButtonMoveUp.Enabled = true;
                this.mainApp.toolBar.toolBarButtonMoveDown.Enabled = true;

                // In "Order of Downloads" the list must keep the queue order, so column sorting is
                // off and the move buttons are on.
                this.mainApp.getDownloadListView().sortingEnabled(false);            
            }
            else
            {
               this.mainApp.toolBar.toolBarButtonMoveUp.Enabled = false;
                this.mainApp.toolBar.toolBarButtonMoveDown.Enabled = false;

                this.mainApp.getDownloadListView().sortingEnabled(true);            
            }           
            // For a main node getSelectedCategory returns null, so the query is filtered by main
            // category alone.
            this.mainApp.getDownloadListView().displayDownloads(this.mainApp.getDownloads().queryDownloads(this.getSelectedMainCategory(), this.getSelectedCategory()));
                                                 
            /*i'm going to call it inside displayDownloads for the toolbar 
              to be updated when the download list is updated.*/
            this.mainApp.updateUserInterface();
        }       

        /// <summary>
        /// Each time a node is selected, the download list is rebuilt for it.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!e.Node.IsSelected) 
            {
                //AfterSelect event is sometimes raised when the node isn't selected.
                return; 
            }

            displayDownloads();                                           
        }		
		#endregion			
    }
}
