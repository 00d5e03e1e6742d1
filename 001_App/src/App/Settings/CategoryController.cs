using System;
using System.IO;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// Handles the category tree's context menu and its hide button.
	/// </summary>
	public partial class CategoryController
	{
        public const String MSG_REMOVE_CATEGORY = "Are you sure to remove this category?";

		#region Methods
		private NavigatorPanel categoryTreeView;
		private MainForm2 mainApp;
        public CategoryController(MainForm2 mainApp, NavigatorPanel catTreeView)
        {
            this.mainApp = mainApp;
            this.categoryTreeView = catTreeView;
        }       
		#endregion        
        /// <summary>
        /// Dispatches on the identity of the sender. A sender that matches none of these does
        /// nothing.
        /// </summary>
        public void OnChanged(object sender, System.EventArgs args)
        {            
            //Context Menus Events
            if (sender == categoryTreeView.openItem)
            {
                this.handleOpenFolderEvent();
                return;
            }
            if (sender == categoryTreeView.moveItem)
            {
	            this.EditCategory();
                return;
            }
            if (sender == categoryTreeView.copyItem)
            {
                this.handleAddEvent();
                return;
            }
            if (sender == categoryTreeView.exportItem)
            {
				this.handleRemoveEvent();
                return;
            }
            if (sender == categoryTreeView.infoButton)
            {
                this.handleHideEvent();
                return;
            }
        }           
        
        public void handleHideEvent()
        {
            mainApp.ToolbarController.SyncSidePanelVisibility(true);
        }
        /// <summary>
        /// With no subcategory selected, falls back to the program's default download folder. A
        /// trailing separator is appended before the path is handed to openFolder.
        /// </summary>
        public void handleOpenFolderEvent()
        {            
            Category selectedCategory = categoryTreeView.GetSelectedItem();
            string downloadFolder;
            if (selectedCategory != null) { downloadFolder = selectedCategory.Folder; }
            else { downloadFolder = mainApp.GetAppModel().NavigationBar.FilePath; }

            MessageBoxHelper.OpenFolder(mainApp, downloadFolder + Path.DirectorySeparatorChar);
        }
        /// <summary>
        /// Assumes a subcategory is selected, since categorySelected is otherwise null. The edited
        /// fields are copied into the existing object so the node Tags keep pointing at the same
        /// instance, and the icon is left unchanged.
        /// </summary>
        public void EditCategory()
        {            
            Category categorySelected = categoryTreeView.GetSelectedItem();
            CategoryForm catForm = new CategoryForm(categorySelected);

            if (DialogResult.OK == catForm.ShowDialog(this.mainApp))
            {
                Category tempCat = catForm.BuildCategory();
                
                categorySelected.Name = tempCat.Name;
                categorySelected.Extensions = tempCat.Extensions;
                categorySelected.Folder = tempCat.Folder;

                categoryTreeView.RenameChildren(categoryTreeView.GetSelectedNode());
            }
        }
        /// <summary>
        /// The node is appended at the end of every parent and the category at the end of the list,
        /// so a node's child index keeps matching the category's position in the list.
        /// </summary>
        public void handleAddEvent()
        {            
            CategoryForm catForm = new CategoryForm(this.mainApp);
            if (DialogResult.OK == catForm.ShowDialog(this.mainApp))
            {
                Category  newCat = catForm.BuildCategory();
                categoryTreeView.AddNodes(newCat);
                mainApp.GetScheduler().Insert(newCat);
            }
        }
        public void handleRemoveEvent()
        {
            // When confirmation is off, removal happens without asking.
            if ((mainApp.GetAppModel().ListPanel.RulerVisible) 
                && (DialogResult.No == MessageBox.Show(mainApp, MSG_REMOVE_CATEGORY, mainApp.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)))
            {
                return;
            }

            // The category is read before the nodes are removed, because removal changes the
            // selection and getSelectedCategory would then return another node's Tag.
            Category cat = categoryTreeView.GetSelectedItem();            
            categoryTreeView.RemoveMissingNodes();     
            mainApp.GetScheduler().Entries.Remove(cat);          
        }
    }
}
