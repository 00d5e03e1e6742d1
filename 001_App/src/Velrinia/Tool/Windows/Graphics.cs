/*
 * Rotates an icon 90 degrees clockwise by way of a bitmap, cloning the result so the temporary
 * icon handle can be destroyed.
 */
using System;
using System.Drawing;

namespace Velrinia.Tool.Windows
{
		public class Graphics
		{
			public static Icon rotateIcon90(Icon icon)
			{
				Bitmap tempBmp=icon.ToBitmap();
				tempBmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
				IntPtr tempPtr=tempBmp.GetHicon();
				Icon tempIcon=(Icon)Icon.FromHandle(tempPtr).Clone();
				Win32.Graphics.DestroyIcon(tempPtr);
				return tempIcon;
			}
		}
}
