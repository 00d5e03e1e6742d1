/*
 * Lets only one process show the main form at a time by taking a named mutex without waiting, then
 * releasing and closing it when the application exits.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace App.Settings
{
	public class SingleInstance
	{
		static Mutex instanceMutex = null; 

		public static void RunSingle(Form form)
		{
			if (!IsFirstInstance())
				return;

			Application.ApplicationExit += new EventHandler(OnApplicationExit);
			Application.Run(form);
		}

		public static bool IsFirstInstance()
		{
			if (instanceMutex == null)
				instanceMutex = new Mutex(false, HelpStrings.Ⴐ(703789846, 6));			
			bool acquired = false;
			// A zero timeout makes WaitOne return false at once when another process already holds
			// the mutex, so a second instance returns from RunSingle without running the form.
			acquired = instanceMutex.WaitOne(TimeSpan.Zero, false);
			return acquired;
		}

		private static void OnApplicationExit(object sender, EventArgs e)
		{
			instanceMutex.ReleaseMutex();
			instanceMutex.Close();
		}
	}
}
