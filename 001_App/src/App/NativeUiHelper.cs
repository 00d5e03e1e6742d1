/*
 * Wraps GDI and user32 calls for shaped windows and icon cleanup, and gathers small WinForms and
 * networking accessors. CreateRoundedRegion builds a rounded-corner Region from a control's bounds
 * and frees the native region before returning. DestroyIcon is public so other helpers can free
 * icon handles they obtain. The internal methods each run one property access or event
 * subscription only when check XOR key matches their case value, and otherwise loop without
 * returning.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using App;

namespace App
{
    public class NativeUiHelper
    {
		/// <summary>
		/// Returns a handle to a native region that the caller must release with DeleteObject.
		/// </summary>
		[DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
		  public static extern IntPtr CreateRoundRectRgn(
			  int left, //x-coordinate of upper-left corner
			  int top, // y-coordinate of upper-left corner
			  int right, // x-coordinate of lower-right corner
			  int bottom, // y-coordinate of lower-right corner
			  int ellipseWidth, // width of ellipse
			  int ellipseHeight // height of ellipse
		  );

        /// <summary>
        /// Private, so within this code only CreateRoundedRegion releases GDI handles through it.
        /// </summary>
        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr handle);

        [DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
        public extern static bool DestroyIcon(IntPtr handle); 

        /// <summary>
        /// Corner rounding comes from ellipseWidth and ellipseHeight; for example, 20 and 20 give
        /// each corner the curve of a quarter of a 20 by 20 ellipse.
        /// </summary>
        public static Region CreateRoundedRegion(Control control, int ellipseWidth, int ellipseHeight)
        {
            // Left and top come from helper calls on the control's bounds, right from a third such
            // call, and bottom from ClientRectangle.Bottom.
            Rectangle bounds = ControlBounds.ႠႣ(control, 1009, 923);
            int left = RectangleValues.Ⴈ(ref bounds, 990, 955);
            bounds = ControlBounds.ႠႣ(control, 288, 330);
            int top = RectangleValues.Ⴈ(ref bounds, 338, 308);
            // Region.FromHrgn builds a new Region from the handle; the GDI handle itself is
            // deleted here once copied.
            IntPtr region = CreateRoundRectRgn(left, top, ControlBounds.ႠႣ(control, 447, 469).Right, control.ClientRectangle.Bottom, ellipseWidth, ellipseHeight);
            // The finally block runs whether FromHrgn returns or throws, so the native handle is
            // released in both cases.
            try
            {
                return Region.FromHrgn(region);
            }
            finally
            {
                DeleteObject(region);
            }
        }

        internal static void AddPopupHandler(ContextMenu menu, EventHandler handler, int key, int check)
        {
            // Only a check XOR key of 56 subscribes the handler; every matching call adds another
            // subscription, so repeated calls make the handler run once per subscription on each
            // Popup.
            switch (check ^ key)
            {
                case 56:
                    menu.Popup += handler;
                    return;
            }
            while (true)
            {
            }
        }

        internal static void SetHeaderStyle(ListView listView, ColumnHeaderStyle style, int key, int check)
        {
            switch (check ^ key)
            {
                case 54:
                    listView.HeaderStyle = style;
                    return;
            }
            while (true)
            {
            }
        }

        /// <summary>
        /// Reads a null-terminated ANSI string from unmanaged memory, and a zero pointer yields
        /// null. Case 1 needs a key and check that differ only in the lowest bit.
        /// </summary>
        internal static string PointerToAnsiString(IntPtr pointer, int key, int check)
        {
            switch (check ^ key)
            {
                case 1:
                    return Marshal.PtrToStringAnsi(pointer);
            }
            while (true)
            {
            }
        }

        internal static void SetCreatePrompt(SaveFileDialog dialog, bool createPrompt, int key, int check)
        {
            switch (check ^ key)
            {
                case 54:
                    dialog.CreatePrompt = createPrompt;
                    return;
            }
            while (true)
            {
            }
        }

        internal static Brush GetBlueBrush(int key, int check)
        {
            switch (check ^ key)
            {
                case 116:
                    return Brushes.Blue;
            }
            while (true)
            {
            }
        }

        internal static Uri GetProxyAddress(WebProxy proxy, int key, int check)
        {
            switch (check ^ key)
            {
                case 126:
                    return proxy.Address;
            }
            while (true)
            {
            }
        }
	}
}
