using System;
using RegistryKey = Microsoft.Win32.RegistryKey;
using System.Windows.Forms;
using Velrinia.Tool.Windows;

namespace Velrinia.Application.DownloadAcceleratorManager.Model.Option
{
	public class AutomationOption
	{
		public bool launchProgramOnSystemStartup = true;
		public bool resumeAllDownloadsOnProgramStartup = false;
		public bool removeDownloadsOnCompletion = false;
		public bool shutdownComputerOnCompletion = false;

		public enum ShutdownOptions : byte
		{
			Shutdown, Standby, Hibernate, Lock, Logoff, Restart
		}
		public ShutdownOptions shutdownOption = ShutdownOptions.Shutdown;

		public bool forceProcessToExit = false;
		public bool exitProgramOnCompletion = false;
		public bool hangUpModemOnCompletion = false;
		public bool checkVirusOnCompletion = false;

		public string virusProgPath;
		public const string VirusScannerParamReplacedString = "FILEPATH";
		public string virusProgParam; // mosttly default to "FILEPATH"

		public AutomationOption()
		{
		}

		
		/// <summary>
		/// Load configuration from registry keys.
		/// </summary>
		public void loadFromRegistry()
		{
			try
			{
				RegistryKey key = DownloadAcceleratorManager.registryKeyApp;
				this.launchProgramOnSystemStartup = Registry.intToBool( (int)key.GetValue("launchOnStart", Registry.boolToInt(true)) );
				this.resumeAllDownloadsOnProgramStartup = Registry.intToBool( (int) key.GetValue("resumeOnStart", Registry.boolToInt(false)) );
				this.removeDownloadsOnCompletion = Registry.intToBool( (int) key.GetValue("removeOnComplete", Registry.boolToInt(false)) );
				this.shutdownComputerOnCompletion = Registry.intToBool( (int) key.GetValue("shutdownOnComplete", Registry.boolToInt(false)) );
				this.exitProgramOnCompletion = Registry.intToBool( (int) key.GetValue("exitOnComplete", Registry.boolToInt(false)) );
				
				// The value is read as an int and then narrowed to byte, to match the byte-based
				// enum; out-of-range numbers become undefined ShutdownOptions values.
				this.shutdownOption = (ShutdownOptions) (byte) (int) key.GetValue("shutdownOpt", (int) ShutdownOptions.Shutdown);
				this.forceProcessToExit = Registry.intToBool( (int) key.GetValue("forceProcExit", Registry.boolToInt(false)) );
				this.hangUpModemOnCompletion = Registry.intToBool( (int) key.GetValue("hangUpOnComplete", Registry.boolToInt(false)) );
				this.checkVirusOnCompletion = Registry.intToBool( (int) key.GetValue("checkVirusOnComplete", Registry.boolToInt(false)) );
				// The path stays null when the value is not stored.
				this.virusProgPath = (string) key.GetValue("virusProgPath", null);
				// When it is absent, the parameter defaults to the placeholder constant, which
				// stands for where the downloaded file's path goes.
				this.virusProgParam = (string) key.GetValue("virusProgParam", AutomationOption.VirusScannerParamReplacedString);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in loading automation options.\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}

		
		/// <summary>
		/// Store configuration to registry keys.
		/// </summary>
		public void saveToRegistry()
		{
			try
			{
				DownloadAcceleratorManager.registryKeyApp.SetValue("launchOnStart",  Registry.boolToInt(this.launchProgramOnSystemStartup));
				DownloadAcceleratorManager.registryKeyApp.SetValue("resumeOnStart",  Registry.boolToInt(this.resumeAllDownloadsOnProgramStartup));

				DownloadAcceleratorManager.registryKeyApp.SetValue("removeOnComplete",  Registry.boolToInt(this.removeDownloadsOnCompletion));
				DownloadAcceleratorManager.registryKeyApp.SetValue("shutdownOnComplete",  Registry.boolToInt(this.shutdownComputerOnCompletion));
				DownloadAcceleratorManager.registryKeyApp.SetValue("exitOnComplete",  Registry.boolToInt(this.exitProgramOnCompletion));
				
				// Saved as an int through a byte, the reverse of the load cast, so the stored
				// DWORD stays between 0 and 255.
				DownloadAcceleratorManager.registryKeyApp.SetValue("shutdownOpt",  (int)(byte)this.shutdownOption);
				DownloadAcceleratorManager.registryKeyApp.SetValue("forceProcExit",  Registry.boolToInt(this.forceProcessToExit));
				DownloadAcceleratorManager.registryKeyApp.SetValue("hangUpOnComplete",  Registry.boolToInt(this.hangUpModemOnCompletion));
				DownloadAcceleratorManager.registryKeyApp.SetValue("checkVirusOnComplete",  Registry.boolToInt(this.checkVirusOnCompletion));

				// Strings go through setStrValue instead of SetValue, because they may be null.
				Registry.setStrValue( DownloadAcceleratorManager.registryKeyApp, "virusProgPath", this.virusProgPath );
				Registry.setStrValue( DownloadAcceleratorManager.registryKeyApp, "virusProgParam", this.virusProgParam );
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in saving automation options.\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}
	}
}
