/*
 * Builds a rounded-corner region for a control through native GDI calls, and offers small
 * accessors that each read or set one property of a control, link label or web request. The region
 * method creates a native region handle, builds a managed Region from it, then deletes the handle.
 * Each accessor loops on key XOR seed and acts only when that value matches its single case.
 */
using System;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.FileChecklist
{
	public class ControlHelpers
	{
		[DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
		public static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int ellipseWidth, int ellipseHeight);

		[DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
		public static extern bool DestroyIcon(IntPtr handle);

		[DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
		private static extern bool DeleteObject(IntPtr handle);

		/// <summary>
		/// The left and top edges come from rectangles returned by helper calls, the right edge
		/// from a third such rectangle, and the bottom edge from the control's client rectangle;
		/// the ellipse sizes set how far the corners curve.
		/// </summary>
		public static Region CreateRoundedRegion(Control control, int ellipseWidth, int ellipseHeight)
		{
			Rectangle bounds = RectangleFactory.ႤႷ(control, 757, 674);
			int left = ReflectionHelper.Ⴃ(ref bounds, 45, 12);
			bounds = RectangleFactory.ႤႷ(control, 910, 985);
			int top = ImageSizeHelper.ႠႳ(ref bounds, 501, 481);
			bounds = RectangleFactory.ႤႷ(control, 168, 255);
			int right = bounds.Right;
			bounds = control.ClientRectangle;
			IntPtr regionHandle = CreateRoundRectRgn(left, top, right, bounds.Bottom, ellipseWidth, ellipseHeight);
			try
			{
				return Region.FromHrgn(regionHandle);
			}
			finally
			{
				// The finally block deletes the native handle whether FromHrgn returns or throws,
				// so the handle is released on every path.
				DeleteObject(regionHandle);
			}
		}

		internal static string GetControlText(Control control, int seed, int key)
		{
			while (true)
			{
				// Returns only when key ^ seed is 21; for example seed 16 and key 5 give 21, and
				// any other pair keeps the loop running.
				switch (key ^ seed)
				{
					case 21:
						return control.Text;
				}
			}
		}

		internal static void SetVisitedLinkColor(LinkLabel link, Color color, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					case 56:
						link.VisitedLinkColor = color;
						return;
				}
			}
		}

		internal static void SetReferer(HttpWebRequest request, string referer, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					case 77:
						request.Referer = referer;
						return;
				}
			}
		}

		internal static void SetAlignment(ListView listView, ListViewAlignment alignment, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					case 120:
						listView.Alignment = alignment;
						return;
				}
			}
		}
	}
}
