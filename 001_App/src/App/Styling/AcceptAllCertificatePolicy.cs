/*
 * Wraps a certificate check and several framework calls; each helper makes its one call only when
 * its two integer arguments XOR to a fixed value, and otherwise loops forever without returning.
 */
using System.Drawing;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Styling
{
	public class AcceptAllCertificatePolicy : ICertificatePolicy
	{
		/// <summary>
		/// Accepts a certificate only when the reported problem code is zero, so any nonzero code
		/// rejects it whatever the class name says.
		/// </summary>
		public bool CheckValidationResult(ServicePoint servicePoint, X509Certificate certificate, WebRequest request, int certificateProblem)
		{
			return certificateProblem == 0;
		}

		internal static object ReadRegistryValue(RegistryKey key, string name, object defaultValue, int first, int second)
		{
			if ((second ^ first) != 37)
			{
				for (;;)
				{
				}
			}
			// GetValue returns defaultValue when the name is absent.
			return key.GetValue(name, defaultValue);
		}

		internal static void SetThreadSuspended(Thread thread, int first, int second)
		{
			// For example, first 0 with second 18 suspends and second 19 resumes; any other XOR
			// result loops forever.
			switch (second ^ first)
			{
			case 18:
				thread.Suspend();
				return;
			case 19:
				thread.Resume();
				return;
			}
			for (;;)
			{
			}
		}

		internal static Size GetClientSize(Control control, int first, int second)
		{
			if ((second ^ first) != 121)
			{
				for (;;)
				{
				}
			}
			return control.ClientSize;
		}

		internal static void SetToolBarImageList(ToolBar toolBar, ImageList imageList, int first, int second)
		{
			if ((second ^ first) != 117)
			{
				for (;;)
				{
				}
			}
			toolBar.ImageList = imageList;
		}

		internal static System.IO.FileStream CreateFileStream(string path, int first, int second)
		{
			if ((second ^ first) != 119)
			{
				for (;;)
				{
				}
			}
			// File.Create overwrites any existing file at path.
			return System.IO.File.Create(path);
		}
	}
}
