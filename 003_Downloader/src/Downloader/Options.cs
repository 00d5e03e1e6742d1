using Microsoft.Win32;

namespace Downloader
{
	/// <summary>
	/// Bits of MediaLink's flag set.
	/// </summary>
	public enum LinkFlags : byte
	{
		FlagOne = 1,
		FlagTwo = 2,
		FlagFour = 4
	}

	/// <summary>
	/// Kind of a caught link, in the bit order of the list filter (FormLayout): Loading is video,
	/// Ready music, Waiting flash, Failed a web page (kept only for page titles, never listed).
	/// </summary>
	public enum LoadState
	{
		Loading,
		Ready,
		Waiting,
		Failed
	}

	/// <summary>
	/// An options page: GetValue applies what the page shows when the dialog's OK is clicked.
	/// </summary>
	public partial interface IValueSource
	{
		object GetValue();
	}

	/// <summary>
	/// The layout part of AppHost. No caller in this version reads a value from it (the window
	/// layout is kept by FormLayout), so loading and saving have nothing to move.
	/// </summary>
	public partial class OptionStore
	{
		public void Load()
		{
		}

		public void Save()
		{
		}
	}

	/// <summary>
	/// General options, kept in the grabber's settings key.
	/// </summary>
	public partial class Preferences
	{
		/// <summary>
		/// Rename a media entry after the title of the page it was played on.
		/// </summary>
		public bool bv = true;

		public void Load()
		{
			bv = ControlLayout.ToBoolean((int)MainForm.SettingsKey.GetValue("renameByTitle", ControlLayout.ToInt32(bv)));
		}

		public void Save()
		{
			MainForm.SettingsKey.SetValue("renameByTitle", ControlLayout.ToInt32(bv));
		}
	}
}
