/*
 * Keeps an ordered list of download categories, stores it under a "Cats" registry subkey, and
 * picks a category for a URL by its file extension. add keeps the list sorted by id and gives an
 * id to a category that arrives with 255. loadFromRegistry fills a list through add, or falls back
 * to five built-in categories when no stored entries exist. determineCategory checks categories in
 * list order, so an extension listed in two categories resolves to the one with the lower id.
 * saveToRegistry clears the subkey and then has each category write itself.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;

using Velrinia.Application.DownloadAcceleratorManager.Model.Option;
using Velrinia.Application.DownloadAcceleratorManager.View.CategoryTreeView;

namespace Velrinia.Application.DownloadAcceleratorManager.Model
{
	public class CategoryList
	{
        /// <summary>
        /// The same list object is returned by the categories property, so callers see every later
        /// add without re-reading.
        /// </summary>
        protected ArrayList categoryList;
        public ArrayList categories {
            get { return categoryList; }
        }

        public CategoryList()
		{
            categoryList = new ArrayList();
        }

        /// <summary>
        /// Inserts the category just before the first entry whose id is larger, so the list stays
        /// sorted by id and an equal id lands after existing ones. For example, with ids [0,2,5],
        /// adding id 3 inserts at index 2. An id of 255 means "unassigned": with three entries and
        /// no larger id, the category is appended and gets id 3.
        /// </summary>
        public void add(Category cat)
        {
            // The lock makes concurrent add calls run one at a time on the shared list.
            lock (categoryList)    //sync
            {
                for (int i = 0; i < categories.Count; i++)
                {
                    if (cat.id < ((Category)categories[i]).id)
                    {
                        if (cat.id == Byte.MaxValue) // it was set to 255
                        {
                            cat.id = (Byte)i;
                        }
                        categories.Insert(i, cat);
                        return;
                    }
                }//end for
                if (cat.id == Byte.MaxValue) // it was set to 255
                {
                    cat.id = (Byte)(categories.Count);
                }
                categories.Add(cat);
            }//end lock
        }//end method add

        /// <summary>
        /// load the CategoryList from registry, if no data exist there
        /// then create the default one
        /// </summary>
        public static CategoryList loadFromRegistry()
        {
            // CreateSubKey opens "Cats" if it exists or creates it, so a first run gets an empty
            // key here rather than an error.
            RegistryKey subKey = DownloadAcceleratorManager.registryKeyApp.CreateSubKey("Cats");
            CategoryList catlist = null;
            string[] subkeys = subKey.GetSubKeyNames();
            if (subkeys != null && subkeys.Length > 0)
            {
                catlist = new CategoryList();
                Category cat;
                RegistryKey catRegKey;
                foreach (string subkeyName in subkeys)
                {
                    cat = new Category();
                    catRegKey = subKey.OpenSubKey(subkeyName);
                    cat.loadFromRegistry(subkeyName, catRegKey);
                    catRegKey.Close();
                    // Adding through add rather than appending sorts the entries by their stored
                    // ids, whatever order the registry lists subkey names in.
                    catlist.add(cat);
                }
            }
            else // create default category list
            {
                // The default list is only built in memory here; nothing is written to the
                // registry until saveToRegistry is called.
                catlist = CategoryList.getDefaultCategoryList();
            }
            subKey.Close();
            return catlist;
        }//end method loadFromRegistry

        public void saveToRegistry()
        {
            try
            {
                // Deleting the whole tree removes categories that are no longer in the list. The
                // catch lets a first save go on when the key does not exist yet.
                DownloadAcceleratorManager.registryKeyApp.DeleteSubKeyTree("Cats");
            }
            catch {}

            // The key is recreated before each category saves itself, so the categories write
            // under an existing "Cats" key.
            RegistryKey subKey = DownloadAcceleratorManager.registryKeyApp.CreateSubKey("Cats");
            foreach(Category cat in categories)
            {
                cat.saveToRegistry();
            }
            subKey.Close();
        }

        public static string getFileExtension(string url)
        {
            // URLs use '/' as separator, while getFolder below splits Windows paths on '\\'.
            return Velrinia.Tool.Uri.getFileExtension(url, '/');
        }

        public static string getFolder(string savePath)
		{
			return Velrinia.Tool.Uri.getFolder(savePath, '\\');
		}

        public static Boolean belongToCategory(string url, Category cat)
        {
            string fileExtType = getFileExtension(url); //determine file extention 
            foreach (string ext in cat.fileExtensions)
            {
				// Configured extensions are trimmed and lowercased before comparing. The extension
				// taken from the URL is compared exactly as getFileExtension returns it.
				if (ext.Trim().ToLower().Equals(fileExtType))
                {
                    return true;
                }
            }
            return false;
        }

        public static Category determineCategory(string url, CategoryList catList)
        {
            foreach (Category cat in catList.categories)
            {
                if (belongToCategory(url, cat))
                {
                    return cat;
                }
            }//end for
            // Returns null when no category claims the extension, so callers must handle an
            // uncategorized download.
            return null;
        }

        public static CategoryList getDefaultCategoryList()
        {
            //if no win32 register data then add the default categories for first time
            String defaultDownloadFolder = DownloadToOption.DEFAULT_DOWNLOAD_FOLDER;
            // Each default category is passed through add, so its position follows whatever id the
            // Category constructor gives it.
            CategoryList list = new CategoryList();
            list.add(getDefaultCompressedCategory(defaultDownloadFolder));
            list.add(getDefaultDocumentCategory(defaultDownloadFolder));
            list.add(getDefaultMusicCategory(defaultDownloadFolder));
            list.add(getDefaultProgramCategory(defaultDownloadFolder));
            list.add(getDefaultVideoCategory(defaultDownloadFolder));
            return list;
        }

        #region create default category
        public static Category getDefaultCompressedCategory(string defaultDownloadFolder)
        {
            Category cat = new Category();
            cat.name = "Compressed";
            cat.fileExtensions = new string[] 
            {	
				"zip","rar","cab","gzip","gz","z","tar","arc","arj","jar","ace","lha","lzh","pak"
            };
            // The folder is the default download folder plus a backslash and the category name,
            // such as the default folder followed by "\Compressed".
            cat.downloadFolder = defaultDownloadFolder + @"\" + cat.name;
            cat.imageIndex = TreeViewImageIndices.Compressed;
            return cat;
        }

        public static Category getDefaultDocumentCategory(string defaultDownloadFolder)
        {
            Category cat = new Category();
            cat.name = "Documents";
            cat.fileExtensions = new string[] 
            {
				"doc","txt","text","pdf","xls","ppt"
            };
            cat.downloadFolder = defaultDownloadFolder + @"\" + cat.name;
            cat.imageIndex = TreeViewImageIndices.Documents;
            return cat;
        }

        public static Category getDefaultMusicCategory(string defaultDownloadFolder)
        {
            Category cat = new Category();
            cat.name = "Music";
            cat.fileExtensions = new string[] 
            {	
                "mp3","mp2","wav","au","mid","midi","snd","wma","voc","ra"
            };
            cat.downloadFolder = defaultDownloadFolder + @"\" + cat.name;
            cat.imageIndex = TreeViewImageIndices.Music;
            return cat;
        }

        public static Category getDefaultProgramCategory(string defaultDownloadFolder)
        {
            Category cat = new Category();
            cat.name = "Programs";
            cat.fileExtensions = new string[] 
            {	
                "exe","msi"
            };
            cat.downloadFolder = defaultDownloadFolder + @"\" + cat.name;
            cat.imageIndex = TreeViewImageIndices.Programs;
            return cat;
        }

        public static Category getDefaultVideoCategory(string defaultDownloadFolder)
        {
            Category cat = new Category();
            cat.name = "Video";
            cat.fileExtensions = new string[] 
            {	
                "avi","mpe","mpg","mpeg","asf","qt","mov","rm","ram","rmvb","divx","rv","asx","wmv","m2v","ani","viv","fli","flv","f4v","m4v","mp4","webm","ogv","ogg","ogm","ogx"
            };
            cat.downloadFolder = defaultDownloadFolder + @"\" + cat.name;
            cat.imageIndex = TreeViewImageIndices.Video;
            return cat;
        }
        #endregion
    }
}
