/*
 * Builds a rounded-rectangle Region for a WinForms control through GDI, and wraps single WinForms
 * and registry operations in static helpers. CreateControlRegion gathers four edge values, asks
 * GDI for a native region handle, builds a managed Region from it, then releases the handle.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Links
{
	public class RegionHelper
	{
		[DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
		public static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse);

		[DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
		private static extern bool DeleteObject(IntPtr handle);

		[DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
		public static extern bool DestroyIcon(IntPtr handle);

		public static Region CreateControlRegion(Control control, int widthEllipse, int heightEllipse)
		{
			Rectangle rectangle = TrustAllCertificatePolicy.GetClientRectangle(control, 119, 121);
			int left = FeatureFlags.Ⴍ(ref rectangle, 48, 102);
			rectangle = TrustAllCertificatePolicy.GetClientRectangle(control, 451, 461);
			int top = RectangleScaler.Ⴀ(ref rectangle, 937, 903);
			rectangle = TrustAllCertificatePolicy.GetClientRectangle(control, 639, 625);
			int right = rectangle.Right;
			rectangle = control.ClientRectangle;
			// The bottom edge comes straight from control.ClientRectangle; widthEllipse and
			// heightEllipse size the corner curves, so zero for both gives square corners.
			IntPtr regionHandle = CreateRoundRectRgn(left, top, right, rectangle.Bottom, widthEllipse, heightEllipse);
			try
			{
				return Region.FromHrgn(regionHandle);
			}
			finally
			{
				// Region.FromHrgn leaves the native handle with the caller, so the finally block
				// frees the GDI object even if FromHrgn throws, while the returned Region stays
				// usable.
				DeleteObject(regionHandle);
			}
		}

		internal static void CloseRegistryKey(RegistryKey key, int token1, int token2)
		{
			key.Close();
		}

		internal static ICollection GetHashtableKeys(Hashtable table, int token1, int token2)
		{
			// Keys is a live view, so later changes to the Hashtable show in the returned
			// collection.
			return table.Keys;
		}

		internal static void SetFormStartPosition(Form form, FormStartPosition position, int token1, int token2)
		{
			form.StartPosition = position;
		}

		internal static void SetFileDialogFilter(FileDialog dialog, string filter, int token1, int token2)
		{
			dialog.Filter = filter;
		}
	}
}
