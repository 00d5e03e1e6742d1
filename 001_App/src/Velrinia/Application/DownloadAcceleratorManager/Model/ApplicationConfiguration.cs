using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using RegistryKey = Microsoft.Win32.RegistryKey;
using Velrinia.Application.DownloadAcceleratorManager.View.CategoryTreeView;
using Velrinia.Tool.Windows;

namespace Velrinia.Application.DownloadAcceleratorManager.Model
{
	/// <summary>
	/// Define some configurations of program. Like window location, size, etc.
	/// </summary>
	public class ApplicationConfiguration
	{
		//FILE: this class doesn't execute code that can possibly be placed inside the corresponding class of MainForm. It does uses Windows Registry. It doesn't know how to present the saved setting. That's the responsibility of MainForm. By using the fields that are public.

		public Point location;
		public Size size;
		public FormWindowState windowState;

		public bool dropTargetVisible;
		public Point dropTargetLocation;

		public bool toolbarVisible;
		public bool categoryTreeViewVisible;
		public DownloadAcceleratorManager.ArrangeDownloadsBy arrangeDownloadsBy;
		public MainCategory selectedMainCategory;
		public short selectedSubCategoryIndex;
		public short [] downloadListColumnWidths;

		public bool isFirstRun;

		public static bool dontShowFirstRunMsg = false;

		/// <summary>
		/// Make sure the given values are within acceptable limits, else change them to default values.
		/// </summary>
		public static void checkValidWindowValue(ref int x, ref int y, int defaultX, int defaultY)
		{
			// Coordinates beyond plus or minus 12800 are treated as corrupt and replaced by the
			// default; each axis is checked on its own, so x=20000, y=300 keeps y=300.
			if (x > 12800 || x < -12800)
				x = defaultX;
			if (y > 12800 || y < -12800)
				y = defaultY;
		}


		
		/// <summary>
		/// Load configuration from registry keys.
		/// </summary>
		public void loadFromRegistry()
		{
			try
			{
				RegistryKey key = DownloadAcceleratorManager.registryKeyApp;

				//window size and location
				int x = (int) key.GetValue("x", 0), y = (int) key.GetValue("y", 0);
				ApplicationConfiguration.checkValidWindowValue(ref x, ref y, 0, 0);
				this.location.X = x;
				this.location.Y = y;

				x = (int) key.GetValue("width",  755);
				y = (int) key.GetValue("height",  550);
				// The same range check is reused for width and height, so a negative size down to
				// -12800 is kept as it is.
				ApplicationConfiguration.checkValidWindowValue(ref x, ref y, 755, 550);
				this.size.Width = x;
				this.size.Height = y;

				// The default is boxed as the enum, not an int, so the int cast only works when
				// the value exists; a missing "state" key makes this cast throw and the catch
				// below skips every later setting.
				this.windowState = (FormWindowState) (int) key.GetValue("state",  FormWindowState.Maximized);

				this.dropTargetVisible = Registry.intToBool( (int)key.GetValue("dropTarget", Registry.boolToInt(true)));
				this.dropTargetLocation.X = (int) key.GetValue("dropTargetX",  700);
				this.dropTargetLocation.Y = (int) key.GetValue("dropTargetY",  500);

				this.toolbarVisible = Registry.intToBool( (int) key.GetValue("toolbar",  Registry.boolToInt(true)));
				this.categoryTreeViewVisible = Registry.intToBool( (int) key.GetValue("cats",  Registry.boolToInt(true)));
				// Stored as a DWORD but narrowed to byte, so values above 255 wrap before becoming
				// the enum.
				this.arrangeDownloadsBy = (DownloadAcceleratorManager.ArrangeDownloadsBy) (byte) (int) key.GetValue("arrangeDlBy", 0);
				this.selectedMainCategory = (MainCategory) (byte) (int) key.GetValue("mainCat", 0);
				this.selectedSubCategoryIndex = (short) (int) key.GetValue("subCat",  -1);

				// When the value is absent, the column widths keep whatever they held before,
				// which may be null.
				string tmp = (string) key.GetValue("dlColWidths");
				if (tmp != null)
				{
					// Widths are space separated, as written by toString; any non-numeric or
					// out-of-range token makes short.Parse throw, and the remaining settings are
					// then not loaded.
					string [] strArr = tmp.Split(' ');
					this.downloadListColumnWidths = new short[ strArr.Length ];
					for (int i = 0; i < strArr.Length; i++)
						this.downloadListColumnWidths[i] = short.Parse(strArr[i]);
				}

				this.isFirstRun = Registry.intToBool( (int) key.GetValue("firstRun",  Registry.boolToInt(true)) );
				ApplicationConfiguration.dontShowFirstRunMsg = Registry.intToBool( (int) key.GetValue("dontShowFirstRunMsg", Registry.boolToInt(false)) );
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in loading application configurations.\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}


		/// <summary>
		/// Write configuration to registry keys. DownloadListView must be loaded for DownloadColumnWidths exists.
		/// </summary>
		public void saveToRegistry()
		{
			try
			{
				RegistryKey key = DownloadAcceleratorManager.registryKeyApp;

				//window size and location
				if (this.windowState != FormWindowState.Maximized) // save only when not maximized
				{
					key.SetValue("x", this.location.X);
					key.SetValue("y", this.location.Y);
					key.SetValue("width", this.size.Width);
					key.SetValue("height", this.size.Height);
				}
				key.SetValue("state",  (int) this.windowState);

				key.SetValue("dropTarget",  Registry.boolToInt(this.dropTargetVisible));
				key.SetValue("dropTargetX",  this.dropTargetLocation.X);
				key.SetValue("dropTargetY",  this.dropTargetLocation.Y);

				key.SetValue("toolbar",  Registry.boolToInt(this.toolbarVisible));
				key.SetValue("cats",  Registry.boolToInt(this.categoryTreeViewVisible));
				key.SetValue("arrangeDlBy",  (int)(byte)this.arrangeDownloadsBy);
				key.SetValue("mainCat",  (int)(byte)this.selectedMainCategory);
				key.SetValue("subCat",  (int) this.selectedSubCategoryIndex);

				// downloadListColumnWidths must be set before saving; toString cannot handle null
				// or an empty array.
				key.SetValue("dlColWidths",  ApplicationConfiguration.toString(this.downloadListColumnWidths));

				// After any successful save, the next load no longer counts as a first run.
				key.SetValue("firstRun",  Registry.boolToInt(false));
				key.SetValue("dontShowFirstRunMsg",  Registry.boolToInt(ApplicationConfiguration.dontShowFirstRunMsg));
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in saving application configurations.\n\nDetails:\n" + ex.Message + "\n" + ex.StackTrace);
			}
		}

		
		/// <summary>
		/// Join the items of the list, separated by spaces.
		/// </summary>
		public static string toString(IList array)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < array.Count - 1; i++)
			{
				object param = array[i];
				sb.Append( param.ToString() );
				sb.Append(' ');
			}
			// The last item is appended without a trailing space, so {80, 120, 60} becomes "80 120
			// 60"; an empty list throws because index -1 is read.
			sb.Append(array[ array.Count - 1] );
			return sb.ToString();
		}
	}
}
