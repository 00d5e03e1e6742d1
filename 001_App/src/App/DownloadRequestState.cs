/*
 * Holds the state of one asynchronous web request, plus small static helpers that each perform a
 * single call only when check XOR key equals a fixed value.
 */
using App;
using Velrinia.Application.DownloadAcceleratorManager;
using System;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace App
{
	public class DownloadRequestState
	{
		
		/// <summary>
		/// Stores the request and the IAsyncResult returned when it was started; Response and Error
		/// stay null until something else assigns them.
		/// </summary>
		public DownloadRequestState(System.Net.WebRequest request, System.IAsyncResult asyncResult)
		{
			Request = request;
			AsyncResult = asyncResult;
		}

		public WebRequest Request = null;
		public WebResponse Response = null;
		public Exception Error = null;
		/// <summary>
		/// Created non-signaled, so a thread waiting on it blocks until Set is called.
		/// </summary>
		public ManualResetEvent CompletedSignal = new ManualResetEvent(false);
		public IAsyncResult AsyncResult = null;

		internal static int IsSensitiveUrl(string url, int key, int check)
		{
			// The XOR of the two numbers selects the action: key 1 and check 33 give 32, which
			// reaches this case. Any other result enters the loop below and never returns.
			switch (check ^ key)
			{
				case 32:
					return LinkHandler.isSensitiveUrlBasicStatic(url);
			}
			while (true)
			{
			}
		}

		internal static int GetPointerSize(int key, int check)
		{
			switch (check ^ key)
			{
				case 32:
					return IntPtr.Size;
			}
			while (true)
			{
			}
		}

		internal static int GetProgressValue(ProgressBar progressBar, int key, int check)
		{
			switch (check ^ key)
			{
				case 90:
					return progressBar.Value;
			}
			while (true)
			{
			}
		}

		internal static int GetRectangleHeight(ref Rectangle rectangle, int key, int check)
		{
			switch (check ^ key)
			{
				case 97:
					return rectangle.Height;
			}
			while (true)
			{
			}
		}

		internal static string ReadLineText(TextReader reader, int key, int check)
		{
			switch (check ^ key)
			{
				case 54:
					return reader.ReadLine();
			}
			while (true)
			{
			}
		}

		internal static void SetToolBarImageList(ToolBar toolBar, ImageList imageList, int key, int check)
		{
			switch (check ^ key)
			{
				case 82:
					toolBar.ImageList = imageList;
					return;
			}
			while (true)
			{
			}
		}
	}
}
