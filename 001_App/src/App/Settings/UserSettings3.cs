using System;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// Download-to options: FilePath is the default download folder, IsEnabled remembers the last
	/// folder used, and the profile name is the folder for temporary files.
	/// </summary>
	public partial class UserSettings3
	{
		// The folder-page's default choice writes this same value through SetProfileName.
		public static readonly string DefaultProfileName = MessageDialog.DecryptString(299653651, 4);
		public static string DefaultPath = GetDefaultDownloadFolder();

		public string FilePath = null;
		private string profileName = null;
		public bool IsEnabled = true;

		public UserSettings3()
		{
			this.FilePath = DefaultPath;
			this.profileName = DefaultProfileName;
		}

		/// <summary>
		/// The default profile name means that the download's own folder is used.
		/// </summary>
		public bool IsProfileSet()
		{
			return this.profileName.Equals(DefaultProfileName);
		}

		public string ResolvePath(DownloadTask task)
		{
			if (!this.IsProfileSet())
			{
				return this.profileName;
			}
			return PathHelper.TakeUntilChar(task.Cookie, '\\');
		}

		public void SetProfileName(string folderPath)
		{
			this.profileName = folderPath;
		}

		public void Load()
		{
			try
			{
				this.FilePath = (string)MainForm2.AppRegistryKey.GetValue("dlFolder", DefaultPath);
				this.profileName = (string)MainForm2.AppRegistryKey.GetValue("tmpFolder", DefaultProfileName);
				this.IsEnabled = Helpers.IsNonZero((int)MainForm2.AppRegistryKey.GetValue("recallLastDlFolder", 0x01));
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in loading download-to options." + "\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}

		public void Save()
		{
			try
			{
				MainForm2.AppRegistryKey.SetValue("dlFolder", (this.FilePath == null) ? DefaultPath : this.FilePath);
				MainForm2.AppRegistryKey.SetValue("tmpFolder", (this.profileName == null) ? DefaultProfileName : this.profileName);
				MainForm2.AppRegistryKey.SetValue("recallLastDlFolder", Helpers.BoolToInt(this.IsEnabled));
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in saving download-to options." + "\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}

		public static string GetDefaultDownloadFolder()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Downloads";
		}
	}
}
