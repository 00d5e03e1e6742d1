/*
 * Holds the main window's layout and stores it as values under the application's registry key,
 * with LoadSettings reading each value with a default and SaveSettings writing them back. A
 * failure while loading is swallowed, so fields read before it keep their new values. A failure
 * while saving is shown in a message box. Column widths are stored as one space-separated string,
 * built by JoinWithSpaces and split again on load.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Management;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace App.Settings
{
	public class WindowSettings
	{		
		public System.Drawing.Point Location;
		public System.Drawing.Size WindowSize;
		public FormWindowState WindowState;
		public bool ShowInTaskbar;
		public Point RestoreLocation;
		public bool IsToolbarVisible;
		public bool IsStatusBarVisible;
		public MainForm2.MenuSlot Docking;
		public NavigatorPanel.NodeKind Alignment;
		public short SplitterDistance;
		public short []ColumnWidths;
		public bool IsCompact;
		/// <summary>
		/// Static, so it is shared by every instance, and it is loaded and saved under "fr".
		/// </summary>
		public static bool IsSaved = false;

		/// <summary>
		/// Replaces each coordinate beyond ±12800 with its own default, one axis at a time; for
		/// example, x = 20000 and y = 300 give x = defaultX and y = 300.
		/// </summary>
		public static void ResetOffscreenPosition(ref int x, ref int y, int defaultX, int defaultY)
		{
			if(x > 12800)
				x = defaultX;
			else if (x < - 12800)
				x = defaultX;			

			if(y > 12800)
				y = defaultY;
			else if (y < - 12800)
				y = defaultY;
		}

		public void LoadSettings()
		{
			RegistryKey key = MainForm2.AppRegistryKey;
			try 
			{
				int x = (int)key.GetValue("flx", 0);
				int y = (int)key.GetValue("fly", 0);
				ResetOffscreenPosition(ref x, ref y, 0, 0);
				Location.X = x;
				Location.Y = y;

				x = (int)key.GetValue("wfx", 755);
				y = (int)key.GetValue("wfy", 550);
				ResetOffscreenPosition(ref x, ref y, 755, 550);
				WindowSize.Width = x;
				WindowSize.Height = y;

				WindowState=(System.Windows.Forms.FormWindowState)(int)key.GetValue("WS", FormWindowState.Maximized);

				ShowInTaskbar = Convert.ToBoolean(key.GetValue("ck", true));

				RestoreLocation.Y = (int)key.GetValue("fy", 500);
				RestoreLocation.X = (int)key.GetValue("fx", 700);

				IsToolbarVisible = Convert.ToBoolean(key.GetValue("cc", true));
				IsStatusBarVisible = Convert.ToBoolean(key.GetValue("ga", true));

				Docking = (MainForm2.MenuSlot)(byte)(int)key.GetValue("ha", 0);
				Alignment =(NavigatorPanel.NodeKind)(byte)(int)key.GetValue("hk", 0);
				SplitterDistance =(short)(int)key.GetValue("ht", -1);

				String columns = (String)key.GetValue("hc",null);
				if (columns != null)
				{
					// Each part must parse as a short. A non-numeric or out-of-range part throws,
					// which ends loading and leaves ColumnWidths partly filled.
					String[] parts = columns.Split(' ');
					ColumnWidths = new short[parts.Length];
					for(int i = 0; i < parts.Length; i++)
					{
						ColumnWidths[i] = Int16.Parse(parts[i]);
					}
				}

				// Defaults to true when the value is missing, but SaveSettings always writes false
				// here, so only a load with no stored value sees true.
				IsCompact = Convert.ToBoolean(key.GetValue("fq", 1));
				IsSaved = Convert.ToBoolean(key.GetValue("fr", 0));
			}

			catch (System.Exception) { }
		}

		public void SaveSettings()
		{
			RegistryKey key = MainForm2.AppRegistryKey;
			try
			{				
				// When the window is maximized, the position and size are not written, so the last
				// stored normal bounds stay in the registry.
				if (WindowState != FormWindowState.Maximized)
				{
					key.SetValue("flx", Location.X);
					key.SetValue("fly", Location.Y);					
					key.SetValue("wfx", WindowSize.Width);
					key.SetValue("wfy", WindowSize.Height);				
				}

				key.SetValue("WS", (int)WindowState);
				key.SetValue("ck", Convert.ToInt32(ShowInTaskbar));
				key.SetValue("fy", RestoreLocation.Y);
				key.SetValue("fx", RestoreLocation.X);
				key.SetValue("cc", Convert.ToInt32(IsToolbarVisible));
				key.SetValue("ga", Convert.ToInt32(IsStatusBarVisible));
				key.SetValue("ha", (int)(byte)Docking);
				key.SetValue("hk", (int)(byte)Alignment);
				key.SetValue("ht", (int)SplitterDistance);
				key.SetValue("hc", JoinWithSpaces(ColumnWidths));
				key.SetValue("fq", Convert.ToInt32(false));
				key.SetValue("fr", Convert.ToInt32(IsSaved));
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Cannot write changes to registry" + ex.Message +"Stack trace : "+ex.StackTrace);
			}
		}

		/// <summary>
		/// Puts single spaces between items with none at the end; for example, {80, 120, 60} gives
		/// "80 120 60", and an empty list gives an empty string.
		/// </summary>
		public static String JoinWithSpaces(IList values)
		{
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < values.Count;i++ )
			{
				sb.Append(values[i]);
				if(i < values.Count - 1)
					sb.Append(" ");
			}
			return sb.ToString();
		}
	}
}
