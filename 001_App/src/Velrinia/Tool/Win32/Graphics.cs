/*
 * Builds a System.Drawing.Region with rounded corners matching a control's client rectangle
 * through the GDI CreateRoundRectRgn call, and also exposes DestroyIcon for freeing icon handles.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Velrinia.Tool.Win32
{
	public class Graphics
	{
		[DllImport("Gdi32.dll")] 
		public static extern IntPtr CreateRoundRectRgn(int nLeftRect,int nTopRect,int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse); 

		[DllImport("Gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		[DllImport("user32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)] 
		public static extern bool DestroyIcon(IntPtr handle);
		
		public static System.Drawing.Region createRoundRegion(Control c, int widthEllipse, int heightEllipse)
		{
			IntPtr hRgn = Velrinia.Tool.Win32.Graphics.CreateRoundRectRgn(c.ClientRectangle.Left, 
				c.ClientRectangle.Top, 
				c.ClientRectangle.Right, 
				c.ClientRectangle.Bottom, 
				widthEllipse, 
				heightEllipse
				);
			try
			{
				return System.Drawing.Region.FromHrgn(hRgn);
			}
			finally
			{
				// The native region handle is freed here, after FromHrgn has built the managed
				// Region from it, so it is released even if that call throws.
				DeleteObject(hRgn);
			}


		}

	}
}
