using System;
using System.Windows.Forms;

namespace Velrinia.Application.DownloadAcceleratorManager.Model.Option
{
	public class DownloadToOption
	{
		public const string DEFAULT_TMP_FOLDER = "";
		public static string DEFAULT_DOWNLOAD_FOLDER = getDefaultDownloadFolder();

		public string downloadFolder = null;
		private string tmpFolder = null;
		public bool rememberLastDownloadFolder = true;

		public DownloadToOption()
		{
			this.downloadFolder = DEFAULT_DOWNLOAD_FOLDER;
			this.tmpFolder = DEFAULT_TMP_FOLDER;
		}

		/// <summary>
		/// An empty temporary folder means that the download's own folder is used.
		/// </summary>
		public bool shouldTmpFolderUseDownloadFolder()
		{
			return this.tmpFolder.Equals(DEFAULT_TMP_FOLDER);
		}

		public string getTmpFolder(Download download)
		{
			if (!this.shouldTmpFolderUseDownloadFolder())
			{
				return this.tmpFolder;
			}
			return Velrinia.Tool.Uri.getFolder(download.downloadTo, '\\');
		}

		public void setTmpFolder(string folderPath)
		{
			this.tmpFolder = folderPath;
		}

		public void loadFromRegistry()
		{
			try
			{
				this.downloadFolder = (string)Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.GetValue("dlFolder", DEFAULT_DOWNLOAD_FOLDER);
				this.tmpFolder = (string)Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.GetValue("tmpFolder", DEFAULT_TMP_FOLDER);
				this.rememberLastDownloadFolder = Velrinia.Tool.Windows.Registry.intToBool((int)Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.GetValue("recallLastDlFolder", 0x01));
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in loading download-to options." + "\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}

		public void saveToRegistry()
		{
			try
			{
				Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.SetValue("dlFolder", (this.downloadFolder == null) ? DEFAULT_DOWNLOAD_FOLDER : this.downloadFolder);
				Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.SetValue("tmpFolder", (this.tmpFolder == null) ? DEFAULT_TMP_FOLDER : this.tmpFolder);
				Velrinia.Application.DownloadAcceleratorManager.DownloadAcceleratorManager.registryKeyApp.SetValue("recallLastDlFolder", Velrinia.Tool.Windows.Registry.boolToInt(this.rememberLastDownloadFolder));
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in saving download-to options." + "\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}

		public static string getDefaultDownloadFolder()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Downloads";
		}
	}
}
