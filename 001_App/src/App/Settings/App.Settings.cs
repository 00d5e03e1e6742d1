/*
 * Builds a fixed-layout modal dialog and shows it. The dialog has an icon, a main message, an
 * optional detail line, an optional checkbox, up to three buttons and an optional read-only
 * details box. InitializeComponent sets the starting coordinates. Configure then shifts, widens or
 * hides controls for each part the caller leaves out, and AdjustLayout resizes the message label
 * and buttons to fit their text. The static Show* helpers create a dialog, pass texts and click
 * handlers to Configure, and return the result of ShowDialog. With a positive seconds count,
 * StartCountdown adds a progress bar and a background thread that fills it once per second and
 * then presses the cancel button.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace App.Settings
{
    public partial class MessageDialog : Form
    {
        public PictureBox IconBox;
        public Label MessageLabel;

        public Label DetailLabel;

        public CheckBox OptionCheckBox;

        public Button OkButton;

        /// <summary>
        /// Hides Form.CancelButton with a field of the same name; InitializeComponent also assigns
        /// this button to base.CancelButton, so Escape clicks it.
        /// </summary>
        public new Button CancelButton;

        public Button ThirdButton;

        public TextBox DetailsTextBox;

        private Container components = null;
        /// <summary>
        /// Read by RunCountdown on the worker thread, so it must be set before StartCountdown is
        /// called.
        /// </summary>
        private int countdownSeconds = 0;

        public MessageDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A null detail collapses the detail area. A null or empty optionText, button text or
        /// details string hides that control. Every move is relative to current positions, so this
        /// expects the untouched designer layout and is meant to run once per dialog.
        /// </summary>
        public void Configure(
            string title,
            Image image,
            string message,
            string detail,
            string optionText,
            string details,
            string okText,
            string cancelText,
            string thirdText,
            EventHandler okHandler,
            EventHandler cancelHandler,
            EventHandler thirdHandler
        )
        {
            // Batches the many location and size changes until ResumeLayout at the end.
            this.SuspendLayout();
            this.Text = title;
            this.IconBox.Image = image;
            this.MessageLabel.Text = message;
            if (detail != null)
            {
                this.DetailLabel.Text = detail;
            }
            else
            {
                this.MessageLabel.TextAlign = ContentAlignment.MiddleLeft;
                // With the designer label height of 38, offset is 53: buttons move from y 134 to
                // 81 and the form shrinks from 333 to 280. The checkbox moves only 38, from 105 to
                // 67.
                int offset = this.DetailLabel.ClientSize.Height + 15;
                this.OptionCheckBox.Location = new Point(this.OptionCheckBox.Location.X, this.OptionCheckBox.Location.Y - offset + 15);
                this.OkButton.Location = new Point(this.OkButton.Location.X, this.OkButton.Location.Y - offset);
                this.CancelButton.Location = new Point(this.CancelButton.Location.X, this.CancelButton.Location.Y - offset);
                this.ThirdButton.Location = new Point(this.ThirdButton.Location.X, this.ThirdButton.Location.Y - offset);
                this.DetailsTextBox.Location = new Point(this.DetailsTextBox.Location.X, this.DetailsTextBox.Location.Y - offset);
                this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - offset);
                this.DetailLabel.Visible = false;
            }
            if (optionText != null)
            {
                bool flag = optionText != "";
                if (flag)
                {
                    this.OptionCheckBox.Text = optionText;
                }
                else
                {
                    this.OptionCheckBox.Visible = false;
                }
            }
            else
            {
                this.OptionCheckBox.Visible = false;
            }
            this.SetupButton(this.OkButton, okText, okHandler);
            this.SetupButton(this.CancelButton, cancelText, cancelHandler);
            this.SetupButton(this.ThirdButton, thirdText, thirdHandler);
            // Enter is redirected to the cancel button when the OK button is disabled.
            bool flag2 = !this.OkButton.Enabled;
            if (flag2)
            {
                this.AcceptButton = this.CancelButton;
            }
            // Without details the form loses the box height plus its 15 px gap. The checkbox moves
            // from x 34 to the label's x 70 and its width becomes 390 + 34 - 70 = 354, so its
            // right edge stays at 424.
            bool flag3 = details == null || details == "";
            if (flag3)
            {
                this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - this.DetailsTextBox.ClientSize.Height - 15);
                this.DetailsTextBox.Visible = false;
                this.OptionCheckBox.Size = new Size(this.OptionCheckBox.Width + this.OptionCheckBox.Location.X - this.MessageLabel.Location.X, this.OptionCheckBox.Height);
                this.OptionCheckBox.Location = new Point(this.MessageLabel.Location.X, this.OptionCheckBox.Location.Y);
            }
            else
            {
                this.DetailsTextBox.Text = details;
            }
            // Without an image, the message, detail and checkbox extend left to the icon's x 10
            // while keeping their right edges; the message width becomes 355 + 70 - 10 = 415.
            bool flag4 = image == null;
            if (flag4)
            {
                this.MessageLabel.Size = new Size(this.MessageLabel.Width + this.MessageLabel.Location.X - this.IconBox.Location.X, this.MessageLabel.Height);
                this.MessageLabel.Location = new Point(this.IconBox.Location.X, this.MessageLabel.Location.Y);
                this.DetailLabel.Size = new Size(this.DetailLabel.Width + this.DetailLabel.Location.X - this.IconBox.Location.X, this.MessageLabel.Height);
                this.DetailLabel.Location = new Point(this.IconBox.Location.X, this.DetailLabel.Location.Y);
                this.OptionCheckBox.Size = new Size(this.OptionCheckBox.Width + this.OptionCheckBox.Location.X - this.IconBox.Location.X, this.OptionCheckBox.Height);
                this.OptionCheckBox.Location = new Point(this.IconBox.Location.X, this.OptionCheckBox.Location.Y);
            }
            // Runs last because it measures text against the final label width and shifts from the
            // final positions.
            this.AdjustLayout();
            base.ResumeLayout();
        }

        /// <summary>
        /// Grows or shrinks the message label to the wrapped height of its text and moves every
        /// control below it by the same amount. Then it widens each button leftward so its text
        /// fits, keeping right edges. For example, a message measuring 70 px in a 42 px label gives
        /// a shift of 28, moving buttons from y 134 to 162.
        /// </summary>
        private void AdjustLayout()
        {
            Graphics graphics = this.MessageLabel.CreateGraphics();
            SizeF sizeF = graphics.MeasureString(this.MessageLabel.Text, this.MessageLabel.Font, this.MessageLabel.ClientSize.Width);
            int num = (int)sizeF.Height - this.MessageLabel.ClientSize.Height;
            this.MessageLabel.ClientSize = new Size(this.MessageLabel.ClientSize.Width, this.MessageLabel.ClientSize.Height + num);
            this.DetailLabel.Location = new Point(this.DetailLabel.Location.X, this.DetailLabel.Location.Y + num);
            this.OptionCheckBox.Location = new Point(this.OptionCheckBox.Location.X, this.OptionCheckBox.Location.Y + num);
            this.OkButton.Location = new Point(this.OkButton.Location.X, this.OkButton.Location.Y + num);
            this.CancelButton.Location = new Point(this.CancelButton.Location.X, this.CancelButton.Location.Y + num);
            this.ThirdButton.Location = new Point(this.ThirdButton.Location.X, this.ThirdButton.Location.Y + num);
            this.DetailsTextBox.Location = new Point(this.DetailsTextBox.Location.X, this.DetailsTextBox.Location.Y + num);
            this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height + num);
            int padding = 2;
            // The third button is measured first because it is rightmost; its growth is carried in
            // num3 so the buttons to its left move further left by that much.
            sizeF = graphics.MeasureString(this.ThirdButton.Text, this.ThirdButton.Font);
            // Adds 2 px of slack; a button whose text already fits gets a negative value and is
            // left unchanged. Text measuring 120 px on a 100 px button gives 22, so the button
            // becomes 122 wide and moves from x 323 to 301.
            int num4 = (int)sizeF.Width - this.ThirdButton.ClientSize.Width + padding;
            int num3 = 0;
            bool flag = num4 > 0;
            if (flag)
            {
                this.ThirdButton.Size = new Size(this.ThirdButton.ClientSize.Width + num4, this.ThirdButton.ClientSize.Height);
                this.ThirdButton.Location = new Point(this.ThirdButton.Location.X - num4, this.ThirdButton.Location.Y);
                num3 += num4;
            }
            num4 = (int)graphics.MeasureString(this.CancelButton.Text, this.CancelButton.Font).Width - this.CancelButton.ClientSize.Width + padding;
            bool flag2 = num4 > 0;
            if (flag2)
            {
                this.CancelButton.Size = new Size(this.CancelButton.ClientSize.Width + num4, this.CancelButton.ClientSize.Height);
                // The cancel button moves by its own growth plus the third button's, so it stays
                // clear of the widened third button.
                this.CancelButton.Location = new Point(this.CancelButton.Location.X - num4 - num3, this.CancelButton.Location.Y);
                num3 += num4;
            }
            num4 = (int)graphics.MeasureString(this.OkButton.Text, this.OkButton.Font).Width - this.OkButton.ClientSize.Width + padding;
            bool flag3 = num4 > 0;
            if (flag3)
            {
                this.OkButton.Size = new Size(this.OkButton.ClientSize.Width + num4, this.OkButton.ClientSize.Height);
                this.OkButton.Location = new Point(this.OkButton.Location.X - num4 - num3, this.OkButton.Location.Y);
            }
            graphics.Dispose();
        }

        /// <summary>
        /// Null or empty text hides the button. The handler is attached with +=, so each call adds
        /// one more subscription rather than replacing an earlier one.
        /// </summary>
        private void SetupButton(Button button, string text, EventHandler handler)
        {
            bool flag = text != null;
            if (flag)
            {
                bool flag2 = text != "";
                if (flag2)
                {
                    button.Text = text;
                    bool flag3 = handler != null;
                    if (flag3)
                    {
                        button.Click += handler;
                    }
                }
                else
                {
                    button.Visible = false;
                }
            }
            else
            {
                button.Visible = false;
            }
        }

        /// <summary>
        /// Meaningful after ShowDialog returns, since the form is not disposed until Dispose is
        /// called.
        /// </summary>
        public bool IsOptionChecked()
        {
            return this.OptionCheckBox.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            bool flag = disposing;
            if (flag)
            {
                bool flag2 = this.components != null;
                if (flag2)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout that Configure and AdjustLayout shift from. OK sits alone at x 10, while
        /// cancel (218) and the third button (323) form a right group with a 5 px gap. ControlBox
        /// is false, so the dialog has no close box and is dismissed through its buttons or Escape.
        /// </summary>
        private void InitializeComponent()
        {
            this.IconBox = new PictureBox();
            this.MessageLabel = new Label();
            this.DetailLabel = new Label();
            this.OptionCheckBox = new CheckBox();
            this.OkButton = new Button();
            this.CancelButton = new Button();
            this.ThirdButton = new Button();
            this.DetailsTextBox = new TextBox();
            this.SuspendLayout();
            this.IconBox.Location = new Point(10, 10);
            this.IconBox.Name = "PictureBox";
            this.IconBox.Size = new Size(48, 48);
            this.IconBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.IconBox.TabIndex = 0;
            this.IconBox.TabStop = false;
            this.MessageLabel.BackColor = Color.Transparent;
            this.MessageLabel.Location = new Point(70, 10);
            this.MessageLabel.Name = "Label1";
            this.MessageLabel.Size = new Size(355, 42);
            this.MessageLabel.TabIndex = 1;
            this.DetailLabel.BackColor = Color.Transparent;
            this.DetailLabel.Location = new Point(70, 62);
            this.DetailLabel.Name = "Label2";
            this.DetailLabel.Size = new Size(355, 38);
            this.DetailLabel.TabIndex = 2;
            this.OptionCheckBox.FlatStyle = FlatStyle.System;
            this.OptionCheckBox.Location = new Point(34, 105);
            this.OptionCheckBox.Name = "CheckBox";
            this.OptionCheckBox.Size = new System.Drawing.Size(390, 24);
            this.OptionCheckBox.TabIndex = 3;
            this.OkButton.FlatStyle = FlatStyle.System;
            this.OkButton.Location = new Point(10, 134);
            this.OkButton.Name = "YesButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 4;
            this.CancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton.FlatStyle = FlatStyle.System;
            this.CancelButton.Location = new Point(218, 134);
            this.CancelButton.Name = "NoButton";
            this.CancelButton.Size = new System.Drawing.Size(100, 23);
            this.CancelButton.TabIndex = 5;
            this.ThirdButton.FlatStyle = FlatStyle.System;
            this.ThirdButton.Location = new Point(323, 134);
            this.ThirdButton.Name = "DetailsButton";
            this.ThirdButton.Size = new System.Drawing.Size(100, 23);
            this.ThirdButton.TabIndex = 6;
            this.DetailsTextBox.Location = new Point(10, 168);
            this.DetailsTextBox.Multiline = true;
            this.DetailsTextBox.Name = "MessageBox";
            this.DetailsTextBox.ReadOnly = true;
            this.DetailsTextBox.ScrollBars = ScrollBars.Both;
            this.DetailsTextBox.Size = new Size(413, 155);
            this.DetailsTextBox.TabIndex = 7;
            this.DetailsTextBox.Text = "";
            base.AcceptButton = this.OkButton;
            base.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            base.CancelButton = this.CancelButton;
            base.ClientSize = new System.Drawing.Size(432, 333);
            base.ControlBox = false;
            base.Controls.AddRange(new System.Windows.Forms.Control[]
            {
                this.DetailsTextBox,
                this.ThirdButton,
                this.CancelButton,
                this.OkButton,
                this.OptionCheckBox,
                this.DetailLabel,
                this.MessageLabel,
                this.IconBox
            });
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Name = "PromptBox";
            base.StartPosition = FormStartPosition.CenterScreen;
            base.TopMost = true;
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Puts OK left of the cancel button with the same gap as between cancel and third. With
        /// designer positions the gap is 323 - 218 - 100 = 5, so OK lands at 218 - 100 - 5 = 113.
        /// </summary>
        public void AlignOkButton()
        {
            int num = this.ThirdButton.Location.X - this.CancelButton.Location.X - this.CancelButton.ClientSize.Width;
            this.OkButton.Location = new Point(this.CancelButton.Location.X - this.OkButton.ClientSize.Width - num, this.OkButton.Location.Y);
        }

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it, so each of these
        /// handlers both records the answer and dismisses the dialog.
        /// </summary>
        public static void OnYesClick(object sender, EventArgs e)
        {
            ((Button)sender).FindForm().DialogResult = DialogResult.Yes;
        }

        public static void OnNoClick(object sender, EventArgs e)
        {
            ((Button)sender).FindForm().DialogResult = DialogResult.No;
        }

        public static void OnOkClick(object sender, EventArgs e)
        {
            ((Button)sender).FindForm().DialogResult = DialogResult.OK;
        }

        public static void OnCancelClick(object sender, EventArgs e)
        {
            ((Button)sender).FindForm().DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Passes a null button text, so ShowMessageDialog falls back to its default third-button
        /// label.
        /// </summary>
        public static DialogResult ShowMessage(IWin32Window owner, Icon icon, string title, string message, string detail, string cancelText)
        {
            return MessageDialog.ShowMessageWithDetails(owner, icon, title, message, detail, cancelText, null);
        }

        public static DialogResult ShowMessageWithDetails(IWin32Window owner, Icon icon, string title, string message, string detail, string cancelText, string buttonText)
        {
            return MessageDialog.ShowMessageDialog(owner, icon, title, message, detail, cancelText, buttonText, false, 0);
        }

        /// <summary>
        /// The OK button is hidden because okText is null. cancelText labels the cancel button,
        /// wired to OnYesClick. The third button shows buttonText, or a default text from
        /// EditorForm.GetText when that is null, and is wired to ErrorDialogForm.OnCancelClicked.
        /// </summary>
        public static DialogResult ShowMessageDialog(IWin32Window owner, Icon icon, string title, string message, string detail, string cancelText, string buttonText, bool topMost, int seconds)
        {
            MessageDialog dialog = new MessageDialog();
            dialog.Configure(title, (icon != null) ? icon.ToBitmap() : null, message, detail, null, null, null, cancelText, (buttonText == null) ? EditorForm.GetText(1575954057, 2) : buttonText, null, new EventHandler(MessageDialog.OnYesClick), new EventHandler(ErrorDialogForm.OnCancelClicked));
            // Stored before StartCountdown because the worker thread reads it as the total.
            dialog.countdownSeconds = seconds;
            bool flag = seconds > 0;
            if (flag)
            {
                dialog.StartCountdown();
                // Bold text marks a dialog that will close itself.
                dialog.MessageLabel.Font = new Font(dialog.MessageLabel.Font, FontStyle.Bold);
            }
            dialog.ShowInTaskbar = false;
            dialog.TopMost = topMost;
            dialog.BringToFront();
            dialog.Activate();
            return dialog.ShowDialog(owner);
        }

        /// <summary>
        /// Adds a progress bar and starts the worker that drives it. The bar is kept in Tag so
        /// RunCountdown can find it. The form grows by the bar height plus 20 (35 px), the buttons
        /// move down by that, and the bar sits 10 px above them.
        /// </summary>
        private void StartCountdown()
        {
            ProgressBar progressBar = new ProgressBar();
            this.Tag = progressBar;
            progressBar.ClientSize = new Size(this.ClientSize.Width - 20, 15);
            int num = progressBar.ClientSize.Height + 20;
            this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height + num);
            this.OkButton.Location = new Point(this.OkButton.Location.X, this.OkButton.Location.Y + num);
            this.CancelButton.Location = new Point(this.CancelButton.Location.X, this.CancelButton.Location.Y + num);
            this.ThirdButton.Location = new Point(this.ThirdButton.Location.X, this.ThirdButton.Location.Y + num);
            progressBar.Location = new Point(10, this.CancelButton.Location.Y - progressBar.ClientSize.Height - 10);
            // Configure leaves the text empty when it hides the details box, so only a shown box
            // is moved down.
            bool flag = !this.DetailsTextBox.Text.Equals("");
            if (flag)
            {
                this.DetailsTextBox.Location = new Point(this.DetailsTextBox.Location.X, this.DetailsTextBox.Location.Y + num);
            }
            base.Controls.Add(progressBar);
            try
            {
                Thread thread = new Thread(new ThreadStart(this.RunCountdown));
                // Background, so this thread does not keep the process alive after the dialog and
                // application end.
                thread.IsBackground = true;
                thread.ApartmentState = ApartmentState.STA;
                thread.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sleeps one second per step and marshals each bar update to the UI thread through Invoke.
        /// After the last step it clicks the cancel button, so a timeout picks the same answer as
        /// pressing it.
        /// </summary>
        private void RunCountdown()
        {
            try
            {
                ProgressBar progressBar = this.Tag as ProgressBar;
                int total = this.countdownSeconds;
                int remaining = total;
                while (remaining > 0)
                {
                    Thread.Sleep(1000);
                    // The step is the integer 100 / total, so the bar can stop short of full. With
                    // 3 seconds each step is 33 and it ends at 99; with more than 100 seconds the
                    // step is 0. Because step times total never exceeds 100, the value stays
                    // within the default maximum.
                    this.Invoke(new MethodInvoker(delegate { progressBar.Value = progressBar.Value + 100 / total; }));
                    remaining--;
                }
                // If the user closed the dialog first, Invoke on the closed form can throw; the
                // catch below ends the thread quietly.
                this.Invoke(new MethodInvoker(delegate { this.CancelButton.PerformClick(); }));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps the buttons to three answers: okText gives Yes, cancelText gives No, and the third
        /// button, labelled OK, gives Cancel.
        /// </summary>
        public static DialogResult ShowMessageBox(IWin32Window owner, Icon icon, string title, string message, string detail, string okText, string cancelText, bool bold)
        {
            MessageDialog dialog = new MessageDialog();
            dialog.Configure(title, (icon != null) ? icon.ToBitmap() : null, message, detail, null, null, okText, cancelText, "OK", new EventHandler(MessageDialog.OnYesClick), new EventHandler(MessageDialog.OnNoClick), new EventHandler(MessageDialog.OnCancelClick));
            bool flag = bold;
            if (flag)
            {
                dialog.MessageLabel.Font = new Font(dialog.MessageLabel.Font, FontStyle.Bold);
            }
            // Set again after Configure, which may have switched Enter to the cancel button.
            dialog.AcceptButton = dialog.OkButton;
            // Called after Configure so the gap is taken from the positions AdjustLayout produced.
            dialog.AlignOkButton();
            dialog.ShowInTaskbar = false;
            dialog.TopMost = false;
            return dialog.ShowDialog(owner);
        }

        /// <summary>
        /// Same as ShowMessageBox with a regular-weight message.
        /// </summary>
        public static DialogResult ShowMessageSimple(IWin32Window owner, Icon icon, string title, string message, string detail, string okText, string cancelText)
        {
            return MessageDialog.ShowMessageBox(owner, icon, title, message, detail, okText, cancelText, false);
        }

        /// <summary>
        /// Joins lines into one CRLF-separated string and pads each line with spaces so the
        /// suffixes start at about the same pixel column. A first pass measures every line and
        /// keeps the widest. The width of a fixed reference string is the unit for turning a pixel
        /// gap into a space count.
        /// </summary>
        public string WrapText(string[] lines, string[] suffixes, int padding)
        {
            Graphics graphics = this.MessageLabel.CreateGraphics();
            int[] array = new int[lines.Length];
            int num = 0;
            SizeF sizeF = graphics.MeasureString(IconHelper.DecodeStringA(523395188, 6), this.MessageLabel.Font);
            int num2 = (int)sizeF.Width;
            int num3 = 0;
            int num4;
            while (num3 < lines.Length)
            {
                sizeF = graphics.MeasureString(lines[num3], this.MessageLabel.Font);
                num4 = (int)sizeF.Width;
                array[num3] = num4;
                bool flag = num4 > num;
                if (flag)
                {
                    num = num4;
                }
                num3++;
            }
            StringBuilder stringBuilder = new StringBuilder();
            num3 = 0;
            while (num3 < lines.Length)
            {
                bool flag2 = lines[num3] != null;
                // A null line is replaced by a fixed pooled string; its suffix and line break are
                // both skipped because of the continue.
                if (!flag2)
                {
                    stringBuilder.Append(MenuController.GetPooledString(1057607801, 4));
                    num3++;
                    continue;
                }
                stringBuilder.Append(lines[num3]);
                bool flag3 = padding > 0;
                if (flag3)
                {
                    num4 = padding + (num - array[num3]) / num2;
                    int num5 = 0;
                    while (num5 < num4)
                    {
                        stringBuilder.Append(' ');
                        num5++;
                    }
                }
                else
                {
                    // With no positive padding, a fixed separator string replaces the computed
                    // spaces, so columns are not aligned.
                    stringBuilder.Append(FontHelper.ColumnWidthSetter.DecodeString(703787311, 2));
                }
                // Lines beyond the end of suffixes get no suffix.
                bool flag4 = num3 < suffixes.Length;
                if (flag4)
                {
                    stringBuilder.Append(suffixes[num3]);
                }
                // The separator goes only between lines, never after the last.
                bool flag5 = num3 + 1 < lines.Length;
                if (flag5)
                {
                    stringBuilder.Append("\r\n");
                }
                num3++;
            }
            graphics.Dispose();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds an ErrorDialogForm instead of a MessageDialog and passes only a third button
        /// labelled OK, with ErrorDialogForm.OnOkClicked as its handler.
        /// </summary>
        public static DialogResult ShowPlainMessage(IWin32Window owner, Icon icon, string title, string message, string detail)
        {
            ErrorDialogForm dialog = new ErrorDialogForm();
            bool flag = icon != null;
            dialog.Configure(title, flag ? icon.ToBitmap() : null, message, detail, null, null, null, null, "OK", null, null, new EventHandler(ErrorDialogForm.OnOkClicked));
            dialog.ShowInTaskbar = false;
            dialog.TopMost = false;
            return dialog.ShowDialog(owner);
        }
    }

}
