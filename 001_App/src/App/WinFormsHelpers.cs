/*
 * Builds a rotated copy of an icon and provides one-call wrappers for WinForms, registry and file
 * operations. RotateIconCopy chains SystemSoundHelper, two other helpers and
 * NativeUiHelper.DestroyIcon, so the native icon handle it obtains is released once it has been
 * copied. Each internal wrapper performs its operation only when check XOR key equals its case
 * value.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using App;
using Microsoft.Win32;

namespace App
{
	public class WinFormsHelpers
	{
		public static Icon RotateIconCopy(Icon icon)
		{
			Bitmap bitmap;
			IntPtr iconHandle;
			// 859 XOR 860 is 7, which matches the case in ConvertIconToBitmap.
			bitmap = SystemSoundHelper.ConvertIconToBitmap(icon, 859, 860);
			// The flag requests a 90-degree clockwise turn with no flip.
			ႠႰ.ႥႥ(bitmap, RotateFlipType.Rotate90FlipNone, 331, 259);
			iconHandle = NativeIconHelpers.BitmapHandles.Ⴃ(bitmap, 904, 1000);
			Icon rotatedIcon;
			// Icon.FromHandle does not take ownership of the handle, so the clone is what gets
			// returned, and the handle can be destroyed on the next line.
			rotatedIcon = (Icon)Icon.FromHandle(iconHandle).Clone();
			NativeUiHelper.DestroyIcon(iconHandle);
			return rotatedIcon;
		}

		internal static DialogResult ShowDialogResult(Form form, IWin32Window owner, int key, int check)
		{
			switch (check ^ key)
			{
				case 20:
					return form.ShowDialog(owner);
			}
			while (true)
			{
			}
		}

		internal static void DeleteRegistryKeyTree(RegistryKey registryKey, string subKey, int key, int check)
		{
			switch (check ^ key)
			{
				case 94:
					// DeleteSubKeyTree removes the subkey and every key beneath it, and throws
					// ArgumentException when the subkey does not exist.
					registryKey.DeleteSubKeyTree(subKey);
					return;
			}
			while (true)
			{
			}
		}

		internal static void CloseForm(Form form, int key, int check)
		{
			switch (check ^ key)
			{
				case 100:
					form.Close();
					return;
			}
			while (true)
			{
			}
		}

		internal static TreeNodeCollection GetTreeNodes(TreeNode node, int key, int check)
		{
			switch (check ^ key)
			{
				case 100:
					return node.Nodes;
			}
			while (true)
			{
			}
		}

		internal static int IndexOfText(string text, string value, int key, int check)
		{
			switch (check ^ key)
			{
				case 78:
					// IndexOf returns -1 when value is absent and compares using the current
					// culture.
					return text.IndexOf(value);
			}
			while (true)
			{
			}
		}

		internal static void SetTransparentColor(ImageList imageList, Color color, int key, int check)
		{
			switch (check ^ key)
			{
				case 41:
					imageList.TransparentColor = color;
					return;
			}
			while (true)
			{
			}
		}

		internal static void AddSelectedIndexChanged(ListView listView, EventHandler handler, int key, int check)
		{
			switch (check ^ key)
			{
				case 18:
					listView.SelectedIndexChanged += handler;
					return;
			}
			while (true)
			{
			}
		}

		internal static FileStream CreateFileStream(string path, int key, int check)
		{
			switch (check ^ key)
			{
				case 25:
					// File.Create overwrites an existing file and returns an open stream, which
					// the caller must dispose.
					return File.Create(path);
			}
			while (true)
			{
			}
		}

	}
}
