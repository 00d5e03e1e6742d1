using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace App.FileLists
{
    public class WindowRegions
    {
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        public static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse);

        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr handle);

        [DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
        public static extern bool DestroyIcon(IntPtr handle);


        /// <summary>
        /// The left, top and right edges come from ControlBounds.Ⴐ, but the bottom edge comes from
        /// the client rectangle, so the outline can differ from the plain client area.
        /// </summary>
        public static Region BuildRoundedRegion(Control control, int widthEllipse, int heightEllipse)
        {
            Rectangle bounds = ControlBounds.Ⴐ(control, 120, 125);
            int left = RectangleHelper.ႥႥ(ref bounds, 309, 379);
            bounds = ControlBounds.Ⴐ(control, 730, 735);
            int top = IconHelper.GetRectangleTop(ref bounds, 484, 400);
            bounds = ControlBounds.Ⴐ(control, 591, 586);
            int right = bounds.Right;
            bounds = control.ClientRectangle;
            // Region.FromHrgn copies the GDI region, so the handle from CreateRoundRectRgn is
            // deleted once copied.
            IntPtr regionHandle = CreateRoundRectRgn(left, top, right, bounds.Bottom, widthEllipse, heightEllipse);
            try
            {
                return Region.FromHrgn(regionHandle);
            }
            finally
            {
                DeleteObject(regionHandle);
            }
        }


        internal static void SetTabIndex(Control control, int tabIndex, int check1, int check2)
        {
            control.TabIndex = tabIndex;
        }


        internal static void AddTextChangedHandler(Control control, EventHandler handler, int check1, int check2)
        {
            control.TextChanged += handler;
        }


        internal static int GetRectangleX(ref Rectangle rectangle, int check1, int check2)
        {
            return rectangle.X;
        }


        internal static Point GetLocation(Control control, int check1, int check2)
        {
            return control.Location;
        }
    }
}
