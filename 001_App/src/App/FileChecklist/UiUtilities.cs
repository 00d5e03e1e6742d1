/*
 * Turns an icon a quarter turn by way of a bitmap and a native icon handle. It also wraps single
 * property reads and writes, and file creation, behind key XOR seed selectors. RotateIcon clones
 * the icon it builds from the handle before destroying that handle, and returns the clone.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace App.FileChecklist
{
	public class UiUtilities
	{
		public static Icon RotateIcon(Icon icon)
		{
			Bitmap bitmap = ControlInfo.Ⴀ(icon, 909, 908);
			BitmapRotator.Ⴐ(bitmap, RotateFlipType.Rotate90FlipNone, 86, 2);
			IntPtr handle = IconHandles.Ⴅ(bitmap, 396, 423);
			// The clone is taken before DestroyIcon releases the handle that the FromHandle icon
			// was built on, so the returned icon is a separate copy.
			Icon rotated = (Icon)Icon.FromHandle(handle).Clone();
			ControlHelpers.DestroyIcon(handle);
			return rotated;
		}

		internal static ICollection GetHashtableKeys(Hashtable table, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					case 93:
						return table.Keys;
				}
			}
		}

		internal static int GetRectangleHeight(ref Rectangle rectangle, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					case 99:
						return rectangle.Height;
				}
			}
		}

		/// <summary>
		/// The value of key ^ seed picks the property. 26 writes TabIndex and 27 writes Width, so
		/// seed 10 and key 16 give 26.
		/// </summary>
		internal static void SetControlLayout(Control control, int value, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					case 26:
						control.TabIndex = value;
						return;
					case 27:
						control.Width = value;
						return;
				}
			}
		}

		internal static Rectangle GetClientRectangle(Control control, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					case 97:
						return control.ClientRectangle;
				}
			}
		}

		internal static StreamWriter CreateTextWriter(string path, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					// Only a key equal to seed gives 0 and reaches File.CreateText, which creates
					// the file at path or overwrites an existing one.
					case 0:
						return File.CreateText(path);
				}
			}
		}

		internal static void SetControlVisible(Control control, bool visible, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					case 116:
						control.Visible = visible;
						return;
				}
			}
		}
	}
}
