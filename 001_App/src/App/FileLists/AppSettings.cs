/*
 * Keeps nine display flags and stores them as integer values in the registry key held by
 * MainForm.yo. Every flag starts true. LoadSettings reads each value as an int, falling back to 1,
 * and turns any nonzero number into true. SaveSettings writes each flag back as 0 or 1. The value
 * names come from lookup calls.
 */
namespace App.FileLists
{
	using System;

	public class AppSettings
	{
		/// <summary>
		/// Because every flag defaults to true, any flag the load does not reach stays visible.
		/// </summary>
		public bool ShowToolbar = true;
		public bool ShowStatusBar = true;
		public bool ShowSidebar = true;
		public bool ShowPreview = true;
		public bool ShowTabs = true;
		public bool ShowRulers = true;
		public bool ShowGrid = true;
		public bool ShowLineNumbers = true;
		public bool ShowWordWrap = true;
		public AppSettings()
		{
		}
		public void LoadSettings()
		{
			Microsoft.Win32.RegistryKey key;
			// Any failure while reading is swallowed. Flags read before the failure keep their new
			// values, and the rest keep their old ones.
			try
			{
				key = MainForm.yo;
				// The default of 1 makes a missing value read as true. The (int) cast throws if
				// the stored value is not a 32-bit integer.
				this.ShowToolbar = Convert.ToBoolean((int)key.GetValue(KeyLookup.ႰႤ(726617930, 8), 1));
				this.ShowStatusBar = Convert.ToBoolean((int)key.GetValue(FormOwnerHelper.Ⴜ(1808018819, 4), 1));
				this.ShowSidebar = Convert.ToBoolean((int)key.GetValue(ErrorInfo.Ⴍ(126109950, 7), 1));
				ShowPreview = Convert.ToBoolean((int)key.GetValue(TextHelper.Ⴃ(1517146083, 6), 1));
				this.ShowRulers = Convert.ToBoolean((int)key.GetValue(MainWindow.LookupString(1983019335, 7), 1));
				this.ShowTabs = Convert.ToBoolean((int)key.GetValue(KeyLookup.ႰႤ(726617968, 5), 1));
				ShowGrid = Convert.ToBoolean((int)key.GetValue(FormOwnerHelper.Ⴜ(1808018833, 5), 1));
				this.ShowLineNumbers = Convert.ToBoolean((int)key.GetValue(ErrorInfo.Ⴍ(126109928, 2), 1));
				this.ShowWordWrap = Convert.ToBoolean((int)key.GetValue(TextHelper.Ⴃ(1517146079, 8), 1));
			}
			catch (Exception)
			{
			}
		}
		public void SaveSettings()
		{
			try
			{
				// Convert.ToInt32 turns a bool into 1 or 0, so a hidden toolbar is stored as 0.
				WindowController.SetRegistryValue(MainForm.yo, KeyLookup.ႰႤ(726617926, 4), Convert.ToInt32(this.ShowToolbar), 790, 804);
				WindowController.SetRegistryValue(MainForm.yo, FormOwnerHelper.Ⴜ(1808018831, 8), Convert.ToInt32(this.ShowStatusBar), 862, 876);
				WindowController.SetRegistryValue(MainForm.yo, ErrorInfo.Ⴍ(126109948, 5), Convert.ToInt32(this.ShowSidebar), 756, 710);
				WindowController.SetRegistryValue(MainForm.yo, TextHelper.Ⴃ(1517146083, 6), Convert.ToInt32(ShowPreview), 82, 96);
				WindowController.SetRegistryValue(MainForm.yo, MainWindow.LookupString(1983019330, 2), Convert.ToInt32(this.ShowRulers), 527, 573);
				WindowController.SetRegistryValue(MainForm.yo, KeyLookup.ႰႤ(726617970, 7), Convert.ToInt32(this.ShowTabs), 20, 38);
				WindowController.SetRegistryValue(MainForm.yo, FormOwnerHelper.Ⴜ(1808018834, 6), Convert.ToInt32(ShowGrid), 286, 300);
				WindowController.SetRegistryValue(MainForm.yo, ErrorInfo.Ⴍ(126109933, 7), Convert.ToInt32(this.ShowLineNumbers), 140, 190);
				MainForm.yo.SetValue(TextHelper.Ⴃ(1517146069, 2), Convert.ToInt32(this.ShowWordWrap));
			}
			catch (Exception ex)
			{
				// A save failure is reported to the user with the exception's message and stack
				// trace.
				System.Windows.Forms.MessageBox.Show(ResourceStrings.ႥႰ(2145531188, 2) + ex.Message + ResourceStrings.ႥႰ(2145531992, 6) + ex.StackTrace);
			}
		}
	}
}
