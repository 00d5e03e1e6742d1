using System;
using System.Threading;
using System.Windows.Forms;

namespace Velrinia.Tool.Windows
{
	/// <summary>
	/// Create an application that has only one instance
	/// </summary>
	///
	/// (sample use) public static void Main()
	///		SingletonApp.Run( new MainForm() );
	public class SingletonApp
	{
		private static Mutex m_Mutex = null;

		/// <summary>
		/// Run the given form only if no other instance of the application is running.
		/// </summary>
		/// <param name="mainForm">assume Window Style Application</param>
		public static void Run(Form mainForm)
		{
			if (SingletonApp.IsFirstInstance())
			{
				// The mutex is released only on application exit, and only when this process owns
				// it.
				System.Windows.Forms.Application.ApplicationExit += new EventHandler(OnExit);
				System.Windows.Forms.Application.Run(mainForm);
			}
		}
		
		public static bool IsFirstInstance() 
		{
			// The mutex is named after ProductName, so copies with the same product name share one
			// lock.
			if (m_Mutex == null)
				m_Mutex = new Mutex(false, System.Windows.Forms.Application.ProductName);

			bool WaitFlag = false;
			// A zero timeout means this call never blocks; it returns false at once when another
			// instance holds the mutex.
			WaitFlag = m_Mutex.WaitOne(TimeSpan.Zero, false);
			
			return WaitFlag;
		}
		
		private static void OnExit(object sender, EventArgs args)
		{
			m_Mutex.ReleaseMutex();
			m_Mutex.Close();
		}
	}
}
