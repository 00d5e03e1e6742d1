/*
 * Stores a download category (name, file extensions, download folder, tree icon and numeric id) as
 * values in a registry subkey. saveToRegistry writes it under the application key at Cats\<id>.
 * loadFromRegistry reads such a subkey back and takes the id from the subkey's name. Errors in
 * either direction are shown in a message box instead of being rethrown.
 */
using System;
using Microsoft.Win32;
using Velrinia.Tool.Windows;
using Velrinia.Application.DownloadAcceleratorManager.View;
using Velrinia.Application.DownloadAcceleratorManager.Model.Option;

namespace Velrinia.Application.DownloadAcceleratorManager.Model  {
    public class Category {
        #region Fields
        /// <summary>
        /// A category whose id is never assigned or loaded keeps 255.
        /// </summary>
        public const byte DEFAULT_ID = 255;

        public string name;
        public string[] fileExtensions;
        public string downloadFolder;

        public CategoryTreeView.TreeViewImageIndices imageIndex = CategoryTreeView.TreeViewImageIndices.Custom;
        public byte id = DEFAULT_ID;
        #endregion

        #region Methods
        /// <summary>
        /// regKeyName must parse as a byte, for example "3"; otherwise parsing throws, the message
        /// box appears, and fields assigned earlier keep their new values.
        /// </summary>
        public void loadFromRegistry(string regKeyName, RegistryKey regKey) 
        {
            try 
            {
                name = (string)regKey.GetValue("name", "?");

                string registryFileExtensions = (string)regKey.GetValue("fileExts", null);
                // When fileExts is absent, fileExtensions keeps whatever it held before.
                if(registryFileExtensions != null)
                    fileExtensions = registryFileExtensions.Split(' ');
                
                downloadFolder = (string)regKey.GetValue("dlFolder",DownloadToOption.DEFAULT_DOWNLOAD_FOLDER);

                imageIndex = (CategoryTreeView.TreeViewImageIndices)(byte)(int)regKey.GetValue("imgId", CategoryTreeView.TreeViewImageIndices.Custom);

                id = byte.Parse(regKeyName);
                regKey.Close();
            } catch(Exception e)	
            {
                System.Windows.Forms.MessageBox.Show("Error in loading Category. ID: " + regKeyName + "\n\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            }
        }

        public void saveToRegistry() {
            try {
                RegistryKey key = DownloadAcceleratorManager.registryKeyApp.CreateSubKey(@"Cats\" + id);

                // Joined with spaces to match the Split in loadFromRegistry.
                key.SetValue("fileExts",string.Join(" ",fileExtensions));

                Velrinia.Tool.Windows.Registry.setStrValue(key, "dlFolder", downloadFolder);

                key.SetValue("imgId", (int)imageIndex);

                Velrinia.Tool.Windows.Registry.setStrValue(key, "name", name);
            
                key.Close();
            } catch(Exception e) {
                System.Windows.Forms.MessageBox.Show("Error in saving Category. ID: " + id + "\n\nDetails:\n" + e.Message + "\n" + e.StackTrace);
            } 
        }
        #endregion
    }
}
