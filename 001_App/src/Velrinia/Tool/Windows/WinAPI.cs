using System;
using System.Security.Principal;

namespace Velrinia.Tool.Windows
{
	public class WinAPI
	{
	
		//is Vista, Win7
		public static bool isVista()
		{
			// True for Vista and every later Windows, whose major version is 6 or more.
			return Environment.OSVersion.Version.Major>=6;
		}

		//returns true if the current processe is started as Administrator
		public static bool isAdmin()
		{
			WindowsIdentity id=WindowsIdentity.GetCurrent();
			WindowsPrincipal p=new WindowsPrincipal(id); 
			// Checks membership by the built-in role, independent of language.
			return p.IsInRole(WindowsBuiltInRole.Administrator);
		}
	}
}
