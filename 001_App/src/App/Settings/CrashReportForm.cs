/*
 * Shows crash dialogs for exceptions: OnUnhandledException and OnThreadException each build a
 * CrashReportForm from the exception and show it modally, and the constructor fills the inherited
 * ErrorDialogForm layout through Configure. A fatal dialog gets no check box and no cancel text,
 * so both are hidden; a non-fatal one shows them. The static DetailsChecked is shared by all
 * instances: CloseDialog stores the check box state in it, and once it is true OnThreadException
 * stops showing dialogs.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Management;

namespace App.Settings
{
	public class CrashReportForm : ErrorDialogForm
    {
        public static bool DetailsChecked = false;
        /// <summary>
        /// The base constructor has already run InitializeComponent, so every control exists before
        /// Configure is called below.
        /// </summary>
        public CrashReportForm(string title,
							string message,
							string details,
							bool isFatal)
        {
	        string text = null;
		    string checkBoxText = null;
		    string cancelText = null;

            if (isFatal)
            {
                text = EditorForm.GetText(1575954794, 4);
            }
            else
            {
				text = IconHelper.DecodeStringA(523399013, 4);
				checkBoxText = FontHelper.ColumnWidthSetter.DecodeString(703787340, 4);
                cancelText = EditorForm.GetText(1575954938, 0);
            }

	        // Handlers map in Configure's order: UndoEdit to PrimaryButton, CloseDialog to
	        // CancelOptionButton and OnCancelClicked to ExitButton.
	        this.Configure(title, ItemMatcher.ConvertIconToBitmap(MainMenuView.GetErrorIcon(326, 341), 730, 730), text, message, checkBoxText, details,
		    IconHelper.DecodeStringB(604084315, 8), cancelText, IconHelper.DecodeStringA(523399097, 4),
				new EventHandler(this.UndoEdit),
				new EventHandler(this.CloseDialog),
				new EventHandler(OnCancelClicked));
        }
  
        public void UndoEdit(object sender, EventArgs e)
        {
            this.DetailsTextBox.SelectAll();
            this.DetailsTextBox.Copy();
            this.DetailsTextBox.Undo();
        }

        /// <summary>
        /// Replaces the Cancel result the designer gives CancelOptionButton with Ignore, and
        /// records the check box for OnThreadException.
        /// </summary>
        public void CloseDialog(object sender, EventArgs e)
        {
            DetailsChecked = this.DetailsCheckBox.Checked;
            this.DialogResult = DialogResult.Ignore;
            this.Close();
        }

        /// <summary>
        /// Within this class OnCancelClicked binds to this method, which hides the base class's
        /// static method of the same name.
        /// </summary>
        public static void OnCancelClicked(object sender, EventArgs e)
        {
			MenuController2.ExitApplication(722, 651);
        }

        public static void OnUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            string message = null;
            string details = null;

            // ExceptionObject is typed object and need not be an Exception; the else branch
            // reports its type name and ToString instead.
            Exception exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                message = exception.Message;
                details = MiscHelpers.DescribeException(exception, 237, 146);
            }
            else
            {
				message = ControlUtilities.GetTypeName(e.ExceptionObject.GetType(), 841, 772);
                details = string.Format(EditorForm.GetText(1575954927, 2),
                    message, e.ExceptionObject.ToString(), Environment.NewLine);
            }

            CrashReportForm dialog = new CrashReportForm(IconHelper.DecodeStringA(523399052, 8), message, details, true);
            dialog.ShowDialog();
        }

        public static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Once DetailsChecked is true, thread exceptions pass without any dialog.
            if (!DetailsChecked)
            {
                CrashReportForm dialog = new CrashReportForm(FontHelper.ColumnWidthSetter.DecodeString(703789842, 2), e.Exception.Message, e.Exception.ToString(), false);
                dialog.ShowDialog();
            }
        }
    }
}
