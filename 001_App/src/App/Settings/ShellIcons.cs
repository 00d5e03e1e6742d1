using System;
using System.Drawing;
using System.IO;

namespace App.Settings
{
	/// <summary>
	/// A file's icon and type name, as the shell shows them, in managed code.
	/// </summary>
	public partial class ShellIcons
	{
		/// <summary>
		/// The icon of an existing file (16 pixels when small, else 32), or a blank image of that
		/// size for a name that is not a file on disk or whose icon cannot be read.
		/// </summary>
		public static Bitmap GetFileIcon(string path, bool small)
		{
			int size = small ? 16 : 32;
			try
			{
				if (path != null && File.Exists(path))
				{
					Icon icon = Icon.ExtractAssociatedIcon(path);
					if (icon != null)
						return new Bitmap(icon.ToBitmap(), size, size);
				}
			}
			catch (Exception)
			{
			}
			return new Bitmap(size, size);
		}

		/// <summary>
		/// The type name from the extension, the way the shell names an unregistered type:
		/// "ZIP File", or "File" without an extension.
		/// </summary>
		public static string GetFileTypeName(string path)
		{
			string extension = path == null ? "" : Path.GetExtension(path);
			if (extension.Length <= 1)
				return "File";
			return extension.Substring(1).ToUpper() + " File";
		}
	}
}
