/*
 * A dialog is built in code and then filled by Configure, which hides unused parts and shrinks the
 * form to fit. InitializeComponent places an icon, a message, a caption, a check box, three
 * buttons and a read-only details box at fixed pixel positions, and the form stays on top. Call
 * Configure once after construction: a second call would shift the controls again and attach the
 * click handlers twice. The static factories build preset dialogs whose handlers set the form's
 * DialogResult to Yes or No.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace Downloader {
    public partial class MessageDialog : Form {
        public PictureBox IconBox;
        public Label MessageLabel;
        public Label CaptionLabel;
        public CheckBox DontShowAgainCheck;
        public Button OkButton;
        /// <summary>
        /// This hides Form.CancelButton, so InitializeComponent sets base.CancelButton separately
        /// to make Escape trigger this button.
        /// </summary>
        public new Button CancelButton;
        public new Button HelpButton;
        public TextBox DetailsBox;
        private System.ComponentModel.Container components = null;

        public MessageDialog() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Null or empty texts hide the matching control. Only a null caption removes the caption
        /// row, while an empty caption keeps it.
        /// </summary>
        public void Configure(string title, System.Drawing.Image image, string message, string caption, string checkText, string details, string okText, string cancelText, string helpText, EventHandler okHandler, EventHandler cancelHandler, EventHandler helpHandler) {
            this.Text = title;
            IconBox.Image = image;
            MessageLabel.Text = message;
            
            if (caption != null) {
                CaptionLabel.Text = caption;
            } else {
                MessageLabel.TextAlign = ContentAlignment.MiddleLeft;
                // Example: the caption height of 38 plus 15 gives a shift of 53. The buttons move
                // from y 134 to 81 and the form's client height drops from 333 to 280, while the
                // icon and message stay where they are.
                int shift = CaptionLabel.ClientSize.Height + 15;
                DontShowAgainCheck.Location = new Point(DontShowAgainCheck.Left, DontShowAgainCheck.Top - shift);
                OkButton.Location = new Point(OkButton.Left, OkButton.Top - shift);
                CancelButton.Location = new Point(CancelButton.Left, CancelButton.Top - shift);
                HelpButton.Location = new Point(HelpButton.Left, HelpButton.Top - shift);
                DetailsBox.Location = new Point(DetailsBox.Left, DetailsBox.Top - shift);
                Size size = this.ClientSize;
                this.ClientSize = new Size(size.Width, size.Height - shift);
                CaptionLabel.Hide();
            }

            if (checkText == null || checkText.Equals("")) {
                this.DontShowAgainCheck.Visible = false;
            } else {
                this.DontShowAgainCheck.Text = checkText;
            }

            this.SetupButton(OkButton, okText, okHandler);
            this.SetupButton(CancelButton, cancelText, cancelHandler);
            this.SetupButton(HelpButton, helpText, helpHandler);

            if (details == null || details.Equals("")) {
                Size clientSize = this.ClientSize;
                // The details box is the lowest control, so only the form's bottom is trimmed and
                // no other control moves.
                this.ClientSize = new Size(clientSize.Width, clientSize.Height - DetailsBox.ClientSize.Height);
                DetailsBox.Hide();
            } else {
                DetailsBox.Text = details;
            }
        }

        /// <summary>
        /// A null or empty text hides the button and ignores its handler. With text but no handler,
        /// the button keeps only its own DialogResult, which is Cancel for CancelButton.
        /// </summary>
        private void SetupButton(Button button, string text, EventHandler handler) {
            if (text != null && text != "") {
                button.Text = text;

                if (handler != null) {
                    button.Click += handler;
                }
            } else {
                button.Hide();
            }
        }

        /// <summary>
        /// This reports the box's Checked state even when the box is hidden, in which case it stays
        /// false unless set elsewhere.
        /// </summary>
        public bool IsDontShowAgainChecked() {
            return this.DontShowAgainCheck.Checked;
        }

        protected override void Dispose(bool disposing) {
            if (disposing&&components!=null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Configure shifts these fixed coordinates by relative offsets. The "textBox1" text is
        /// always replaced or hidden by Configure.
        /// </summary>
        private void InitializeComponent() {
            this.IconBox = new System.Windows.Forms.PictureBox();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.CaptionLabel = new System.Windows.Forms.Label();
            this.DontShowAgainCheck = new System.Windows.Forms.CheckBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.HelpButton = new System.Windows.Forms.Button();
            this.DetailsBox = new System.Windows.Forms.TextBox();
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
            // MessageLabel
            // 
            this.MessageLabel.Location = new System.Drawing.Point(70, 10);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(355, 42);
            this.MessageLabel.TabIndex = 1;
            // 
            // CaptionLabel
            // 
            this.CaptionLabel.Location = new System.Drawing.Point(70, 62);
            this.CaptionLabel.Name = "CaptionLabel";
            this.CaptionLabel.Size = new System.Drawing.Size(355, 38);
            this.CaptionLabel.TabIndex = 2;
            // 
            // DontShowAgainCheck
            // 
            this.DontShowAgainCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.DontShowAgainCheck.Location = new System.Drawing.Point(34, 105);
            this.DontShowAgainCheck.Name = "DontShowAgainCheck";
            this.DontShowAgainCheck.Size = new System.Drawing.Size(390, 24);
            this.DontShowAgainCheck.TabIndex = 3;
            // 
            // OkButton
            // 
            this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.OkButton.Location = new System.Drawing.Point(10, 134);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 4;
            // 
            // CancelButton
            // 
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CancelButton.Location = new System.Drawing.Point(218, 134);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(100, 23);
            this.CancelButton.TabIndex = 5;
            // 
            // HelpButton
            // 
            this.HelpButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.HelpButton.Location = new System.Drawing.Point(323, 134);
            this.HelpButton.Name = "HelpButton";
            this.HelpButton.Size = new System.Drawing.Size(100, 23);
            this.HelpButton.TabIndex = 6;
            // 
            // DetailsBox
            // 
            this.DetailsBox.Location = new System.Drawing.Point(10, 168);
            this.DetailsBox.Multiline = true;
            this.DetailsBox.Name = "DetailsBox";
            this.DetailsBox.ReadOnly = true;
            this.DetailsBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.DetailsBox.Size = new System.Drawing.Size(413, 155);
            this.DetailsBox.TabIndex = 7;
            this.DetailsBox.Text = "textBox1";
            // 
            // MessageDialog
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(432, 333);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.DetailsBox,
            this.HelpButton,
            this.CancelButton,
            this.OkButton,
            this.DontShowAgainCheck,
            this.CaptionLabel,
            this.MessageLabel,
            this.IconBox});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MessageDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The caption and details are both null, so Configure collapses both rows. The icon comes
        /// from ResourceLocator with the two given arguments.
        /// </summary>
        public static MessageDialog CreateInformation() {
            MessageDialog dialog = new MessageDialog();
            dialog.Configure("Unhandled Exception", ResourceLocator.GetMessageIcon(790, 830).ToBitmap(), "A problem has occurred in the MailGrabber EmailExtractor app.", null, "The Contoso support team was notified.", null, null, "Do you want to continue running now?", "A previous instance is active.", null, new EventHandler(OkClicked), new EventHandler(CancelClicked));
            return dialog;
        }

        /// <summary>
        /// This follows the same pattern as CreateInformation with different texts and icon
        /// arguments.
        /// </summary>
        public static MessageDialog CreateError() {
            MessageDialog dialog = new MessageDialog();
            dialog.Configure("Configuration Error", ResourceLocator.GetMessageIcon(81, 120).ToBitmap(), "An error occurred while reading the configuration file:", null, "A settings prompt will display after this is closed.", null, null, "This is a sample of human config error report.\r\nPlease click Ignore to continue.", "A previous instance is active.", null, new EventHandler(OkClicked), new EventHandler(CancelClicked));
            return dialog;
        }

        /// <summary>
        /// The sender must be a Button on a form. Setting DialogResult closes a form shown with
        /// ShowDialog.
        /// </summary>
        public static void OkClicked(Object sender, EventArgs e) {
            ((Button)sender).FindForm().DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// This mirrors OkClicked but sets DialogResult to No.
        /// </summary>
        public static void CancelClicked(Object sender, EventArgs e) {
            ((Button)sender).FindForm().DialogResult = DialogResult.No;
        }
    }
}
