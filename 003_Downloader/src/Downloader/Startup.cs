using System;
using System.Windows.Forms;
using System.Threading;

namespace Downloader
{
	/// <remarks>
	/// Runs the main window as the only running instance of the application.
	/// </remarks>
	public class Startup
	{
		/// <summary>
		/// Static so the one mutex stays referenced for the whole run and the exit handler can
		/// release the same handle.
		/// </summary>
		private static Mutex instanceMutex = null;

		/// <remarks>
		/// Runs the main window unless another instance is already running.
		/// </remarks>
		/// <param name="form">The main window.</param>
		public static void RunForm(Form form)
		{
			// Is another instance running? Yes, exit.
			if (!Startup.IsFirstInstance()) return;

			// Registered before Application.Run, which blocks until the main window closes, so the
			// handler is in place for the whole run.
			MessageDialog.AddExitHandler(new EventHandler(Startup.OnApplicationExit), 249, 196);

			Application.Run(form);
		}

		/// <remarks>
		/// Ensures that there aren't any other instances running.
		/// </remarks>
		/// <returns>Returns true if no other instance is already running, false otherwise.</returns>
		public static bool IsFirstInstance()
		{
			bool flag;
			// Create a new mutex for our application
			if (Startup.instanceMutex == null) Startup.instanceMutex = new Mutex(false, TrayController.LookupString(1607456191, 6));

			// If the app is already running, the mutex cannot be acquired
			flag = SettingsPanel.WaitForHandle(Startup.instanceMutex, TimeSpan.Zero, false, 466, 386);
			return flag;
		}

		/// <remarks>An event handler that triggers the release of the mutex</remarks>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private static void OnApplicationExit(object sender, EventArgs e)
		{
			SettingsPanel.ReleaseLock(Startup.instanceMutex, 50, 111);
			// Close comes after release, so the handle is never disposed while still owned.
			Startup.instanceMutex.Close(); // release the mutex so that the app can be reopened
		}
	}
}
