using System;
using System.IO;
using System.Net;

namespace App.Settings
{
	/// <summary>
	/// Imports the browser's cookies (the files in the user's Cookies folder) into the program's
	/// cookie container. Where that folder does not exist, as on this machine, nothing is loaded.
	/// </summary>
	public partial class CookieImporter
	{
		/// <summary>
		/// Each cookie file holds records of nine lines: name, value, host and path, flags, two
		/// halves of the expiry time, two halves of the creation time, and "*". A record that does
		/// not make a cookie is skipped.
		/// </summary>
		public static void LoadCookies(CookieContainer cookies)
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
			if (folder.Length == 0 || !Directory.Exists(folder))
				return;
			foreach (string file in Directory.GetFiles(folder, "*.txt"))
			{
				string[] lines;
				try
				{
					lines = File.ReadAllLines(file);
				}
				catch (Exception)
				{
					continue;
				}
				for (int i = 0; i + 8 < lines.Length; i += 9)
				{
					try
					{
						string place = lines[i + 2];
						int slash = place.IndexOf('/');
						string host = slash == -1 ? place : place.Substring(0, slash);
						string path = slash == -1 ? "/" : place.Substring(slash);
						cookies.Add(new Cookie(lines[i], lines[i + 1], path, host));
					}
					catch (Exception)
					{
					}
				}
			}
		}
	}
}
