using System;
using RegistryKey = Microsoft.Win32.RegistryKey;
using System.Windows.Forms;

namespace App.Settings
{
	/// <summary>
	/// Options for program start and for when the downloads finish: IsEnabled starts the program
	/// with the system, ShowNotifications resumes all downloads at start, UseCache removes
	/// finished downloads, AutoStart runs the Mode action when all are done (Verbose forces it),
	/// MinimizeToTray exits the program, StartWithWindows hangs up the modem, and StartHidden runs
	/// the virus scanner DefaultPath with the arguments LastPath on each finished file.
	/// </summary>
	public partial class SettingsStore2
	{
		public bool IsEnabled = true;
		public bool ShowNotifications = false;
		public bool UseCache = false;
		public bool AutoStart = false;

		public enum StartupMode : byte
		{
			Default, Custom, Minimized, Hidden, Manual, Automatic
		}
		public StartupMode Mode = StartupMode.Default;

		public bool Verbose = false;
		public bool MinimizeToTray = false;
		public bool StartWithWindows = false;
		public bool StartHidden = false;

		public string DefaultPath;
		public const string VirusScannerParamReplacedString = "FILEPATH";
		public string LastPath; // mosttly default to "FILEPATH"

		public SettingsStore2()
		{
		}

		/// <summary>
		/// The action's name as shown to the user: shut down, log off, restart, hang up, stand by
		/// or hibernate.
		/// </summary>
		public static string DescribeMode(StartupMode mode)
		{
			switch (mode)
			{
				case StartupMode.Default: return "Shut down";
				case StartupMode.Custom: return "Log off";
				case StartupMode.Minimized: return "Restart";
				case StartupMode.Hidden: return "Hang up";
				case StartupMode.Manual: return "Stand by";
				case StartupMode.Automatic: return "Hibernate";
				default: return mode.ToString();
			}
		}

		
		/// <summary>
		/// Load configuration from registry keys.
		/// </summary>
		public void Load()
		{
			try
			{
				RegistryKey key = MainForm2.AppRegistryKey;
				this.IsEnabled = Helpers.IsNonZero( (int)key.GetValue("launchOnStart", Helpers.BoolToInt(true)) );
				this.ShowNotifications = Helpers.IsNonZero( (int) key.GetValue("resumeOnStart", Helpers.BoolToInt(false)) );
				this.UseCache = Helpers.IsNonZero( (int) key.GetValue("removeOnComplete", Helpers.BoolToInt(false)) );
				this.AutoStart = Helpers.IsNonZero( (int) key.GetValue("shutdownOnComplete", Helpers.BoolToInt(false)) );
				this.MinimizeToTray = Helpers.IsNonZero( (int) key.GetValue("exitOnComplete", Helpers.BoolToInt(false)) );
				
				// The value is read as an int and then narrowed to byte, to match the byte-based
				// enum; out-of-range numbers become undefined StartupMode values.
				this.Mode = (StartupMode) (byte) (int) key.GetValue("shutdownOpt", (int) StartupMode.Default);
				this.Verbose = Helpers.IsNonZero( (int) key.GetValue("forceProcExit", Helpers.BoolToInt(false)) );
				this.StartWithWindows = Helpers.IsNonZero( (int) key.GetValue("hangUpOnComplete", Helpers.BoolToInt(false)) );
				this.StartHidden = Helpers.IsNonZero( (int) key.GetValue("checkVirusOnComplete", Helpers.BoolToInt(false)) );
				// The path stays null when the value is not stored.
				this.DefaultPath = (string) key.GetValue("virusProgPath", null);
				// When it is absent, the parameter defaults to the placeholder constant, which
				// stands for where the downloaded file's path goes.
				this.LastPath = (string) key.GetValue("virusProgParam", SettingsStore2.VirusScannerParamReplacedString);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in loading automation options.\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}

		
		/// <summary>
		/// Store configuration to registry keys.
		/// </summary>
		public void Save()
		{
			try
			{
				MainForm2.AppRegistryKey.SetValue("launchOnStart",  Helpers.BoolToInt(this.IsEnabled));
				MainForm2.AppRegistryKey.SetValue("resumeOnStart",  Helpers.BoolToInt(this.ShowNotifications));

				MainForm2.AppRegistryKey.SetValue("removeOnComplete",  Helpers.BoolToInt(this.UseCache));
				MainForm2.AppRegistryKey.SetValue("shutdownOnComplete",  Helpers.BoolToInt(this.AutoStart));
				MainForm2.AppRegistryKey.SetValue("exitOnComplete",  Helpers.BoolToInt(this.MinimizeToTray));
				
				// Saved as an int through a byte, the reverse of the load cast, so the stored
				// DWORD stays between 0 and 255.
				MainForm2.AppRegistryKey.SetValue("shutdownOpt",  (int)(byte)this.Mode);
				MainForm2.AppRegistryKey.SetValue("forceProcExit",  Helpers.BoolToInt(this.Verbose));
				MainForm2.AppRegistryKey.SetValue("hangUpOnComplete",  Helpers.BoolToInt(this.StartWithWindows));
				MainForm2.AppRegistryKey.SetValue("checkVirusOnComplete",  Helpers.BoolToInt(this.StartHidden));

				// Strings go through SetRegistryValue instead of SetValue, because they may be null.
				Helpers.SetRegistryValue( MainForm2.AppRegistryKey, "virusProgPath", this.DefaultPath );
				Helpers.SetRegistryValue( MainForm2.AppRegistryKey, "virusProgParam", this.LastPath );
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in saving automation options.\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}
	}
}
