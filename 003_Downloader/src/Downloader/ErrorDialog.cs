using System;
using System.Windows.Forms;

namespace Downloader {
	/// <summary>
	/// Dialog for both crash (fatal) and background (non-fatal) errors; the fatal flag decides
	/// whether the ignore note and button are offered.
	/// </summary>
	public class ErrorDialog : MessageDialog {
		public ErrorDialog(string title, string message, string details, bool fatal) {
			string captionText = null;
			string noteText = null;
			string buttonText = null;
			// Fatal errors pass null note and button text, so the user cannot choose to ignore
			// them.
			if (fatal) {
				captionText = ControlLayout.GetString(137166324, 7);
			}
			else {
				captionText = ControlLayout.GetString(137166223, 8);
				noteText = ControlLayout.GetString(137166499, 8);
				buttonText = ControlLayout.GetString(137166472, 4);
			}
			this.Configure(title, DownloadQueue.IconToBitmap(ResourceLocator.GetMessageIcon(167, 128), 214, 192), captionText, message, noteText, details, ControlLayout.GetString(137166462, 7), buttonText, ControlLayout.GetString(137166450, 7), new EventHandler(this.OnUndoClicked), new EventHandler(this.OnIgnoreClicked), new EventHandler(ErrorDialog.OnQuitClicked));
		}
		public void OnUndoClicked(object sender, EventArgs e) {
			SyncList.SelectAllText(DetailsBox, 752, 711);
			ControlRenderer.CopyText(DetailsBox, 488, 405);
			DetailsBox.Undo();
		}
		public void OnIgnoreClicked(object sender, EventArgs e) {
			// IgnoreErrors is static, so the checkbox choice holds for every later dialog in the
			// process.
			IgnoreErrors = MainFormCommands.IsChecked(base.DontShowAgainCheck, 113, 33);
			UrlDecoder.SetDialogResult(this, DialogResult.Ignore, 143, 159);
			base.Close();
		}
		public static void OnQuitClicked(object sender, EventArgs e) {
			DownloadQueue.ExitApplication(434, 482);
		}
		public static void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e) {
			string message = null;
			string details = null;
			Exception exception = CharAccess.GetExceptionObject(e, 1012, 1018) as Exception;
			if (exception != null) {
				message = AppHost.DescribeError(exception, 442, 493);
				details = AppHost.DescribeError(exception, 223, 135);
			}
			else {
				// The thrown object is not an Exception, so only its type name serves as the
				// message.
				message = ListIndexer.GetTypeName(UrlPaths.GetObjectType(CharAccess.GetExceptionObject(e, 122, 116), 207, 181), 345, 266);
				details = string.Format(ControlLayout.GetString(137166445, 7), message, e.ExceptionObject.ToString(), Environment.NewLine);
			}
			new ErrorDialog(ControlLayout.GetString(137166423, 3), message, details, true).ShowDialog();
		}
		public static void HandleThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) {
			// Once IgnoreErrors is set, background errors are dropped without any dialog;
			// unhandled crashes still show one.
			if (!IgnoreErrors) {
				new ErrorDialog(TrayController.LookupString(1607456189, 4), AppHost.DescribeError(CastHelper.GetException(e, 995, 994), 435, 484), CastHelper.GetException(e, 233, 232).ToString(), false).ShowDialog();
			}
		}
		public static bool IgnoreErrors = false;
	}
}
