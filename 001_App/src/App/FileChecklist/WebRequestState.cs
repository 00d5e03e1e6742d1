/*
 * Holds the request, response, error and async result of one web request, together with an event
 * that starts unsignaled. It also offers selector-driven accessors for controls, forms, file
 * dialogs and item-check events.
 */
using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace App.FileChecklist
{
	public class WebRequestState
	{
		public WebRequest Request = null;

		public WebResponse Response = null;

		public Exception Error = null;

		/// <summary>
		/// Starts unsignaled, so any wait on it blocks until some code calls Set.
		/// </summary>
		public ManualResetEvent Completed = new ManualResetEvent(false);

		public IAsyncResult AsyncResult = null;

		public WebRequestState(WebRequest request, IAsyncResult asyncResult)
		{
			this.Request = request;
			AsyncResult = asyncResult;
		}

		internal static bool IsControlReady(Control control, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					// Case 83 calls Focus, which moves input focus as well as reporting success,
					// while case 84 only reads Enabled; seed 80 and key 3 give 83.
					case 83:
						return control.Focus();
					case 84:
						return control.Enabled;
				}
			}
		}

		internal static void ApplyDialogFilter(FileDialog dialog, string value, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					// The same string goes to Filter when the selector is 18 and to FileName when
					// it is 19.
					case 18:
						dialog.Filter = value;
						return;
					case 19:
						dialog.FileName = value;
						return;
				}
			}
		}

		internal static Form GetFormOwner(Form form, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					case 33:
						return form.Owner;
				}
			}
		}

		internal static CheckState GetNewCheckState(ItemCheckEventArgs args, int seed, int key)
		{
			while (true)
			{
				switch (key ^ seed)
				{
					case 84:
						return args.NewValue;
				}
			}
		}
	}
}
