/*
 * Shows unhandled exceptions in the message dialog and decides whether the program carries on. The
 * two static handlers build the form from an exception. The fatal variant passes no Continue text
 * and no option, so only Copy Text and Quit appear. The other variant offers Continue and a check
 * box whose choice is kept in dontShowAgain.
 */
using System;
using System.Windows.Forms;

namespace Velrinia.Application
{
	public class UnhandledExceptionForm : MsgForm
	{
		/// <summary>
		/// Static, so once set it suppresses every later thread-exception dialog for the life of
		/// the process.
		/// </summary>
		public static bool dontShowAgain=false;

		public UnhandledExceptionForm(string caption, string errBrief, string errDetails, bool isFatalError)
		{
			string msgInstruction=null;
			string optionText=null;
			string buttonContinueText=null;
						  
			if(isFatalError)
			{
				msgInstruction="A fatal error has occurred in this application. If you click Quit, the application will be shut down immediately.";
			}
			else
			{
				msgInstruction="An unhandled exception has occurred in this application. If you click Continue, the application will ignore this error and attempt to continue. If you click Quit, the application will be shut down immediately.";
				optionText="Don't show this dialog box again";
				buttonContinueText="Continue";
			}

			initUi(caption,System.Drawing.SystemIcons.Error.ToBitmap(),msgInstruction,errBrief,optionText,
				   errDetails,
			       "Copy Text", buttonContinueText, "Quit",
				   new EventHandler(actionCopyText), new EventHandler(actionContinue), new EventHandler(actionQuit));
		}

		public void actionCopyText(object sender, EventArgs e)
		{
			// Selects and copies the whole details text to the clipboard.
			textBoxMsgDetails.SelectAll();
			textBoxMsgDetails.Copy();
			textBoxMsgDetails.Undo();
		}

		public void actionContinue(object sender, EventArgs e)
		{
			// The check box is read before Close so the choice outlives the form.
			dontShowAgain=checkBoxOption.Checked;
			this.DialogResult=DialogResult.Ignore;
			this.Close();
		}

		public static void actionQuit(object sender, EventArgs e)
		{
			// Static, so it can be wired without an instance; Exit closes all forms and ends the
			// message loop.
			System.Windows.Forms.Application.Exit();
		}

		public static void currentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				string errBrief=null;
				string errDetails=null;

				Exception exception=e.ExceptionObject as Exception;
				if (exception!=null)
				{
					errBrief = exception.Message;
					errDetails = exception.ToString();
				}
				else
				{
					// ExceptionObject need not be an Exception; in that case the brief is its type
					// name and the details read "Type: …" and "String: …" on two lines.
					errBrief = e.ExceptionObject.GetType().ToString();
					errDetails = String.Format("Type: {0}{2}String: {1}", errBrief, e.ExceptionObject.ToString(),
						                       System.Environment.NewLine);
				}

				// Always built as fatal here, so this path neither reads nor changes
				// dontShowAgain.
				Form uhForm=new UnhandledExceptionForm("Fatal Error - "+System.Windows.Forms.Application.ProductName, errBrief, errDetails, true);
				uhForm.ShowDialog();
			}
			finally
			{
			}
		}

		public static void applicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			if(!dontShowAgain)
			{
				Form uhForm=new UnhandledExceptionForm(System.Windows.Forms.Application.ProductName, e.Exception.Message, e.Exception.ToString(), false);
				uhForm.ShowDialog();
			}
		}
	}
}
