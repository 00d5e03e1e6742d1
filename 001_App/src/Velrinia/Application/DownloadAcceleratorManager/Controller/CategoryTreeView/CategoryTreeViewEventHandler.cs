using System;
using System.Windows.Forms;
using Velrinia.Application.DownloadAcceleratorManager.Model;
using Velrinia.Application.DownloadAcceleratorManager.View;
using Velrinia.Application.DownloadAcceleratorManager.Controller.MainMenu;
using Velrinia.Application.DownloadAcceleratorManager.Controller;

namespace Velrinia.Application.DownloadAcceleratorManager.Controller.CategoryTreeView
{
	public class CategoryTreeViewEventHandler : IEventHandler
	{
        public const String MSG_REMOVE_CATEGORY = "Are you sure to remove this category?";

		#region Methods
		private View.CategoryTreeView categoryTreeView;
		private DownloadAcceleratorManager mainApp;
        public CategoryTreeViewEventHandler(DownloadAcceleratorManager mainApp, View.CategoryTreeView catTreeView)
        {
            this.mainApp = mainApp;
            this.categoryTreeView = catTreeView;
        }       
		#endregion        
        /// <summary>
        /// Dispatches on the identity of the sender. A sender that matches none of these does
        /// nothing.
        /// </summary>
        public void handleEvent(object sender, System.EventArgs args)
        {            
            //Context Menus Events
            if (sender == categoryTreeView.menuItemOpenFolder)
            {
                this.handleOpenFolderEvent();
                return;
            }
            if (sender == categoryTreeView.menuItemProperties)
            {
	            this.handlePropertiesEvent();
                return;
            }
            if (sender == categoryTreeView.menuItemAdd)
            {
                this.handleAddEvent();
                return;
            }
            if (sender == categoryTreeView.menuItemRemove)
            {
				this.handleRemoveEvent();
                return;
            }
            if (sender == categoryTreeView.buttonHide)
            {
                this.handleHideEvent();
                return;
            }
        }           
        
        public void handleHideEvent()
        {
            mainApp.viewMenuEventHandler.handleCategoriesEvent(true);
        }
        /// <summary>
        /// With no subcategory selected, falls back to the program's default download folder. A
        /// trailing separator is appended before the path is handed to openFolder.
        /// </summary>
        public void handleOpenFolderEvent()
        {            
            Category selectedCategory = categoryTreeView.getSelectedCategory();
            string downloadFolder;
            if (selectedCategory != null) { downloadFolder = selectedCategory.downloadFolder; }
            else { downloadFolder = mainApp.getProgramOptions().downloadToOption.downloadFolder; }

            FileMenuEventHandler.openFolder(mainApp, downloadFolder + "\\");
        }
        /// <summary>
        /// Assumes a subcategory is selected, since categorySelected is otherwise null. The edited
        /// fields are copied into the existing object so the node Tags keep pointing at the same
        /// instance, and the icon is left unchanged.
        /// </summary>
        public void handlePropertiesEvent()
        {            
            Category categorySelected = categoryTreeView.getSelectedCategory();
            CategoryForm catForm = new CategoryForm(categorySelected);

            if (DialogResult.OK == catForm.ShowDialog(this.mainApp))
            {
                Category tempCat = catForm.toCategory();
                
                categorySelected.name = tempCat.name;
                categorySelected.fileExtensions = tempCat.fileExtensions;
                categorySelected.downloadFolder = tempCat.downloadFolder;

                categoryTreeView.updateSubCategoryNodeText(categoryTreeView.getSelectedNode());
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
                Category  newCat = catForm.toCategory();
                categoryTreeView.addSubCategory(newCat);
                mainApp.getCategories().add(newCat);
            }
        }
        public void handleRemoveEvent()
        {
            // When confirmation is off, removal happens without asking.
            if ((mainApp.getProgramOptions().userInterfaceOption.confirmOnCategoryRemoval) 
                && (DialogResult.No == MessageBox.Show(mainApp, MSG_REMOVE_CATEGORY, "Download Accelerator Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)))
            {
                return;
            }

            // The category is read before the nodes are removed, because removal changes the
            // selection and getSelectedCategory would then return another node's Tag.
            Category cat = categoryTreeView.getSelectedCategory();            
            categoryTreeView.removeSelectedSubCategory();     
            mainApp.getCategories().categories.Remove(cat);          
        }
    }
}
