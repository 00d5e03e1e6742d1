/*
 * Provides a fixed-size dialog with an icon, title and message labels, a check box, three buttons
 * and a read-only details box, which Configure fills in and shrinks to fit whatever is absent. A
 * null message moves every control below it up and shortens the form; null or empty check box,
 * button or details text hides that control, and empty details also cut the text box's height from
 * the form. CreateErrorDialog builds a two-choice instance from this, and the internal static
 * helpers at the end forward to single framework members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	public class ErrorDialogForm : Form
    {
        public System.Windows.Forms.PictureBox IconBox;
        public System.Windows.Forms.Label TitleLabel;
        public System.Windows.Forms.Label MessageLabel;
        public System.Windows.Forms.CheckBox DetailsCheckBox;
        public System.Windows.Forms.Button PrimaryButton;
        public System.Windows.Forms.Button CancelOptionButton;
        public System.Windows.Forms.Button ExitButton;
        public System.Windows.Forms.TextBox DetailsTextBox;

        private System.ComponentModel.Container components = null;

        public ErrorDialogForm()
        {
            this.InitializeComponent();
        }

        public void Configure(string title, Image image, string text, string message, string checkBoxText,
                        string details, string primaryText, string cancelText, string exitText, EventHandler primaryClick,
                        EventHandler cancelClick, EventHandler exitClick)
        {
            this.Text = title;
            this.IconBox.Image = image;

            this.TitleLabel.Text = text;

            if (message != null)
            {
                this.MessageLabel.Text = message;
            }
            else
            {
                // Without a message the controls below move up into the free space.
                this.TitleLabel.TextAlign = ContentAlignment.MiddleLeft;

                // MessageLabel's designer height is 38, so offset is 53: the check box moves from
                // Y 105 to 52, the buttons from 134 to 81, the details box from 168 to 115, and
                // the client height drops from 333 to 280.
                int offset = this.MessageLabel.ClientSize.Height + 15;

                this.DetailsCheckBox.Location = new Point(this.DetailsCheckBox.Location.X, this.DetailsCheckBox.Location.Y - offset);
                PrimaryButton.Location = new Point(PrimaryButton.Location.X, PrimaryButton.Location.Y - offset);
                CancelOptionButton.Location = new Point(CancelOptionButton.Location.X, CancelOptionButton.Location.Y - offset);
                ExitButton.Location = new Point(ExitButton.Location.X, ExitButton.Location.Y - offset);
                this.DetailsTextBox.Location = new Point(this.DetailsTextBox.Location.X, this.DetailsTextBox.Location.Y - offset);

                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - offset);
                this.MessageLabel.Hide();
            }

            // Hiding the check box leaves its row in place; nothing below it moves up.
            if (checkBoxText == null || checkBoxText.Equals(""))
            {
                this.DetailsCheckBox.Visible = false;
            }
            else
            {
                this.DetailsCheckBox.Text = checkBoxText;
            }

            this.ConfigureButton(PrimaryButton, primaryText, primaryClick);
            this.ConfigureButton(CancelOptionButton, cancelText, cancelClick);
            this.ConfigureButton(ExitButton, exitText, exitClick);

            // The details box sits lowest, so shrinking the form by its height simply cuts it off:
            // 333 becomes 178, or 125 after a missing message.
            if (details == null || details.Equals(""))
            {
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - this.DetailsTextBox.ClientSize.Height);
                this.DetailsTextBox.Hide();
            }
            else
            {
                this.DetailsTextBox.Text = details;
            }
        }

        private void ConfigureButton(Button button, string text, EventHandler handler)
        {
            // A hidden button never gets its handler attached, even when one is passed.
            if (text == null || text.Equals(""))
            {
                button.Hide();
                return;
            }

            button.Text = text;

            if (handler != null)
                button.Click += handler;
        }

        /// <summary>
        /// Reads the live check box, unlike the copy CrashReportForm keeps in DetailsChecked.
        /// </summary>
        public bool IsDetailsChecked()
        {
            return this.DetailsCheckBox.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Enter clicks PrimaryButton and Escape clicks CancelOptionButton; with ControlBox off and
        /// a fixed border the dialog has no close box, cannot be resized, and stays above other
        /// windows.
        /// </summary>
        private void InitializeComponent()
        {
            this.IconBox = new System.Windows.Forms.PictureBox();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.DetailsCheckBox = new System.Windows.Forms.CheckBox();
            this.PrimaryButton = new System.Windows.Forms.Button();
            this.CancelOptionButton = new System.Windows.Forms.Button();
            this.ExitButton = new System.Windows.Forms.Button();
            this.DetailsTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // IconBox
            // 
            this.IconBox.Location = new System.Drawing.Point(10, 10);
            this.IconBox.Name = "IconBox";
            this.IconBox.Size = new System.Drawing.Size(48, 48);
            this.IconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.IconBox.TabIndex = 0;
            this.IconBox.TabStop = false;
            // 
            // TitleLabel
            // 
            this.TitleLabel.Location = new System.Drawing.Point(70, 10);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(355, 42);
            this.TitleLabel.TabIndex = 1;
            // 
            // MessageLabel
            // 
            this.MessageLabel.Location = new System.Drawing.Point(70, 62);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(355, 38);
            this.MessageLabel.TabIndex = 2;
            // 
            // DetailsCheckBox
            // 
            this.DetailsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.DetailsCheckBox.Location = new System.Drawing.Point(34, 105);
            this.DetailsCheckBox.Name = "DetailsCheckBox";
            this.DetailsCheckBox.Size = new System.Drawing.Size(390, 24);
            this.DetailsCheckBox.TabIndex = 3;
            // 
            // PrimaryButton
            // 
            this.PrimaryButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.PrimaryButton.Location = new System.Drawing.Point(10, 134);
            this.PrimaryButton.Name = "PrimaryButton";
            this.PrimaryButton.Size = new System.Drawing.Size(100, 23);
            this.PrimaryButton.TabIndex = 4;
            // 
            // CancelOptionButton
            // 
            this.CancelOptionButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelOptionButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CancelOptionButton.Location = new System.Drawing.Point(218, 134);
            this.CancelOptionButton.Name = "CancelOptionButton";
            this.CancelOptionButton.Size = new System.Drawing.Size(100, 23);
            this.CancelOptionButton.TabIndex = 5;
            // 
            // ExitButton
            // 
            this.ExitButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ExitButton.Location = new System.Drawing.Point(323, 134);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(100, 23);
            this.ExitButton.TabIndex = 6;
            // 
            // DetailsTextBox
            // 
            this.DetailsTextBox.Location = new System.Drawing.Point(10, 168);
            this.DetailsTextBox.Multiline = true;
            this.DetailsTextBox.Name = "DetailsTextBox";
            this.DetailsTextBox.ReadOnly = true;
            this.DetailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.DetailsTextBox.Size = new System.Drawing.Size(413, 155);
            this.DetailsTextBox.TabIndex = 7;
            this.DetailsTextBox.Text = "";
            // 
            // ErrorDialogForm
            // 
            this.AcceptButton = this.PrimaryButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.CancelOptionButton;
            this.ClientSize = new System.Drawing.Size(432, 333);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.DetailsTextBox,
			this.ExitButton,
			this.CancelOptionButton,
			this.PrimaryButton,
			this.DetailsCheckBox,
			this.MessageLabel,
			this.TitleLabel,
			this.IconBox});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ErrorDialogForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// With no message, details or primary text, the message row collapses and PrimaryButton
        /// and the details box are hidden, leaving the check box and two buttons:
        /// CancelOptionButton answers OK and ExitButton answers Cancel.
        /// </summary>
        public static ErrorDialogForm CreateErrorDialog()
        {
            ErrorDialogForm dialog = new ErrorDialogForm();

            dialog.Configure("[TITLE]",
                ItemMatcher.ConvertIconToBitmap(DownloadTask.GetQuestionIcon(553, 545), 183, 183),
                "[DIALOGTEXT]",
                null,
                "Always &show the dialog window to confirm your choice",
                null,
                null,
                "[YES]",
                "[NO]",
                null,
                new EventHandler(OnOkClicked),
                new EventHandler(OnCancelClicked));

            // Escape must give the Cancel answer, which here sits on ExitButton rather than on the
            // designer's CancelOptionButton.
            dialog.CancelButton = dialog.ExitButton;

            return dialog;
        }

        /// <summary>
        /// Button.OnClick applies the button's own DialogResult before raising Click, so this
        /// assignment replaces CancelOptionButton's designer Cancel and the modal dialog closes
        /// with OK.
        /// </summary>
        public static void OnOkClicked(object sender, EventArgs e)
        {
            ((Button)sender).FindForm().DialogResult = DialogResult.OK;
        }

        public static void OnCancelClicked(object sender, EventArgs e)
        {
            ((Button)sender).FindForm().DialogResult = DialogResult.Cancel;
        }

		internal static void AddMouseMoveHandler(System.Windows.Forms.Control control, System.Windows.Forms.MouseEventHandler handler, int key1, int key2)
		{
			control.MouseMove += handler;
	    }

		internal static void AddLinkClickedHandler(System.Windows.Forms.LinkLabel linkLabel, System.Windows.Forms.LinkLabelLinkClickedEventHandler handler, int key1, int key2)
		{
			linkLabel.LinkClicked += handler;
	    }

		/// <summary>
		/// Returns Control.Focus's result, which is false when the control could not take focus.
		/// </summary>
		internal static bool FocusControl(System.Windows.Forms.Control control, int key1, int key2)
		{
			return control.Focus();
	    }

		internal static void SetTreeIndent(System.Windows.Forms.TreeView treeView, int indent, int key1, int key2)
		{
			treeView.Indent = indent;
	    }

		internal static bool HashtableContains(System.Collections.Hashtable table, object key, int key1, int key2)
		{
			return table.Contains(key);
	    }

		internal static void SetClientSize(System.Windows.Forms.Form form, System.Drawing.Size size, int key1, int key2)
		{
			form.ClientSize = size;
	    }

		internal static System.Diagnostics.Process StartProcess(string fileName, string arguments, int key1, int key2)
		{
			return System.Diagnostics.Process.Start(fileName, arguments);
	    }
    }
}
