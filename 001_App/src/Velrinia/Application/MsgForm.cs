/*
 * Builds a general message dialog with an icon, an instruction, optional brief text, an optional
 * checkbox, up to three buttons and an optional read-only details box. A caller creates the form,
 * calls initUi to fill the text and attach click handlers, then shows it. Parts left empty are
 * hidden and the form shrinks, and isOptionChecked reads the checkbox afterwards.
 * getFileRemovalConfirmationMsgForm is a preset OK/Cancel question whose handlers set the form's
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velrinia.Application
{
	public class MsgForm : Form
	{
		public System.Windows.Forms.PictureBox pictureBoxIcon;
		public System.Windows.Forms.Label labelInstruction;
		public System.Windows.Forms.Label labelMsgBrief;
		public System.Windows.Forms.CheckBox checkBoxOption;
		public System.Windows.Forms.Button buttonLeft;
		public System.Windows.Forms.Button buttonRightOne;
		public System.Windows.Forms.Button buttonRightTwo;
		public System.Windows.Forms.TextBox textBoxMsgDetails;

		private System.ComponentModel.Container components = null;

		public MsgForm ()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Controls are moved relative to their current positions, so a second call would shift and
		/// shrink them again.
		/// </summary>
		public void initUi (String caption, Image icon,
		                    String msgInstruction, String msgBrief, String optionText, String msgDetails,
		                    String buttonLeftText, String buttonRightOneText, String buttonRightTwoText,
		                    EventHandler buttonLeftEventHandler, EventHandler buttonRightOneEventHandler, EventHandler buttonRightTwoEventHandler)
		{
			Text = caption;
			
			pictureBoxIcon.Image = icon;
			
			labelInstruction.Text = msgInstruction;
			// Only null removes the brief text; an empty string keeps the label and the layout.
			// The offset is the label's client height plus 15: with the designer size 38 + 15 =
			// 53, the checkbox moves from y 105 to 52, the buttons from 134 to 81, and the form
			// height drops from 333 to 280.
			if (msgBrief == null) {
				labelInstruction.TextAlign = ContentAlignment.MiddleLeft;
				
				int offset = (labelMsgBrief.ClientSize.Height + 15);
				
				checkBoxOption.Location = new Point (checkBoxOption.Location.X, checkBoxOption.Location.Y - offset);
				buttonLeft.Location = new Point (buttonLeft.Location.X, buttonLeft.Location.Y - offset);
				buttonRightOne.Location = new Point (buttonRightOne.Location.X, buttonRightOne.Location.Y - offset);
				buttonRightTwo.Location = new Point (buttonRightTwo.Location.X, buttonRightTwo.Location.Y - offset);
				textBoxMsgDetails.Location = new Point (textBoxMsgDetails.Location.X, textBoxMsgDetails.Location.Y - offset);
				
				ClientSize = new Size (ClientSize.Width, ClientSize.Height - offset);
				
				labelMsgBrief.Hide ();
				
			} else {
				labelMsgBrief.Text = msgBrief;
			}

			// A hidden checkbox leaves its space in place, and the controls below it are not moved
			// up.
			if (optionText == null || optionText.Equals ("")){
				checkBoxOption.Visible = false;
			} else {
				checkBoxOption.Text = optionText;
			}
			
			initButton (buttonLeft, buttonLeftText, buttonLeftEventHandler);
			initButton (buttonRightOne, buttonRightOneText, buttonRightOneEventHandler);
			initButton (buttonRightTwo, buttonRightTwoText, buttonRightTwoEventHandler);			

			if (msgDetails == null || msgDetails.Equals ("")) {
				
				// The form shrinks by the details box height; the box sits last, so nothing else
				// has to move.
				ClientSize = new Size (ClientSize.Width, ClientSize.Height - textBoxMsgDetails.ClientSize.Height);
				
				textBoxMsgDetails.Hide ();
			
			} else {
				textBoxMsgDetails.Text = msgDetails;
			}
		}
		
		/// <summary>
		/// A button with null or empty text is hidden and gets no handler. Handlers are added with
		/// +=, so repeated calls stack them.
		/// </summary>
		private void initButton (Button btn, String text, EventHandler eh)
		{
			if (text == null || text.Equals ("")) {
				
				btn.Hide ();
				
				return;
			}
			
			btn.Text = text;
			
			if (eh != null) {
				btn.Click += eh;
			}
		}
		
		public bool isOptionChecked()
		{
			return checkBoxOption.Checked;
		}
		
		
		
		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose ();
				}
			}
			base.Dispose (disposing);
		}
		
		
		private void InitializeComponent()
		{
			this.pictureBoxIcon = new System.Windows.Forms.PictureBox ();
			this.labelInstruction = new System.Windows.Forms.Label ();
			this.labelMsgBrief = new System.Windows.Forms.Label ();
			this.checkBoxOption = new System.Windows.Forms.CheckBox ();
			this.buttonLeft = new System.Windows.Forms.Button ();
			this.buttonRightOne = new System.Windows.Forms.Button ();
			this.buttonRightTwo = new System.Windows.Forms.Button ();
			this.textBoxMsgDetails = new System.Windows.Forms.TextBox ();
			this.SuspendLayout ();
			// 
			// pictureBoxIcon
			// 
			this.pictureBoxIcon.Location = new System.Drawing.Point (10, 10);
			this.pictureBoxIcon.Name = "pictureBoxIcon";
			this.pictureBoxIcon.Size = new System.Drawing.Size (48, 48);
			this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxIcon.TabIndex = 0;
			this.pictureBoxIcon.TabStop = false;
			// 
			// labelInstruction
			// 
			this.labelInstruction.Location = new System.Drawing.Point (70, 10);
			this.labelInstruction.Name = "labelInstruction";
			this.labelInstruction.Size = new System.Drawing.Size (355, 42);
			this.labelInstruction.TabIndex = 1;
			// 
			// labelMsgBrief
			// 
			this.labelMsgBrief.Location = new System.Drawing.Point (70, 62);
			this.labelMsgBrief.Name = "labelMsgBrief";
			this.labelMsgBrief.Size = new System.Drawing.Size (355, 38);
			this.labelMsgBrief.TabIndex = 2;
			// 
			// checkBoxOption
			// 
			this.checkBoxOption.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxOption.Location = new System.Drawing.Point (34, 105);
			this.checkBoxOption.Name = "checkBoxOption";
			this.checkBoxOption.Size = new System.Drawing.Size (390, 24);
			this.checkBoxOption.TabIndex = 3;
			// 
			// buttonLeft
			// 
			this.buttonLeft.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonLeft.Location = new System.Drawing.Point (10, 134);
			this.buttonLeft.Name = "buttonLeft";
			this.buttonLeft.Size = new System.Drawing.Size (100, 23);
			this.buttonLeft.TabIndex = 4;
			// 
			// buttonRightOne
			// 
			this.buttonRightOne.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonRightOne.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonRightOne.Location = new System.Drawing.Point (218, 134);
			this.buttonRightOne.Name = "buttonRightOne";
			this.buttonRightOne.Size = new System.Drawing.Size (100, 23);
			this.buttonRightOne.TabIndex = 5;
			// 
			// buttonRightTwo
			// 
			this.buttonRightTwo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonRightTwo.Location = new System.Drawing.Point (323, 134);
			this.buttonRightTwo.Name = "buttonRightTwo";
			this.buttonRightTwo.Size = new System.Drawing.Size (100, 23);
			this.buttonRightTwo.TabIndex = 6;
			// 
			// textBoxMsgDetails
			// 
			this.textBoxMsgDetails.Location = new System.Drawing.Point (10, 168);
			this.textBoxMsgDetails.Multiline = true;
			this.textBoxMsgDetails.Name = "textBoxMsgDetails";
			this.textBoxMsgDetails.ReadOnly = true;
			this.textBoxMsgDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxMsgDetails.Size = new System.Drawing.Size (413, 155);
			this.textBoxMsgDetails.TabIndex = 7;
			this.textBoxMsgDetails.Text = "";
			// 
			// MsgForm
			// 
			this.AcceptButton = this.buttonLeft;
			this.AutoScaleBaseSize = new System.Drawing.Size (5, 13);
			this.CancelButton = this.buttonRightOne;
			this.ClientSize = new System.Drawing.Size (432, 333);
			this.ControlBox = false;
			this.Controls.AddRange (new System.Windows.Forms.Control[] {
			                                                           	this.textBoxMsgDetails,
			                                                           	this.buttonRightTwo,
			                                                           	this.buttonRightOne,
			                                                           	this.buttonLeft,
			                                                           	this.checkBoxOption,
			                                                           	this.labelMsgBrief,
			                                                           	this.labelInstruction,
			                                                           	this.pictureBoxIcon
			                                                           });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "MsgForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout (false);
		}

		public static MsgForm getFileRemovalConfirmationMsgForm ()
		{
			MsgForm msgForm = new MsgForm ();
			msgForm.initUi ("Download Accelerator Manager",
							                 SystemIcons.Question.ToBitmap (),
							                 "Are you sure you want to remove the selected file(s)?",
							                 null,
							                 "Delete actual data as well.",
							                 null,
							                 null,
							                 "OK",
							                 "Cancel",
							                 null,
							                 new EventHandler (returnDialogResultOk),
							                 new EventHandler (returnDialogResultCancel));											                 
			// In the preset the left button is hidden, the first right button is OK and the second
			// is Cancel. Escape is pointed at the Cancel button instead of the designer's choice.
			msgForm.CancelButton = msgForm.buttonRightTwo;
			return msgForm;
		}

		/// <summary>
		/// The sender's Parent is cast to Form, which works because the buttons are added directly
		/// to the form. Setting DialogResult on a modal form closes it.
		/// </summary>
		public static void returnDialogResultOk (Object sender, EventArgs e)
		{
			((Form)((Button)sender).Parent).DialogResult = DialogResult.OK;
		}
		public static void returnDialogResultCancel (Object sender, EventArgs e)
		{
			((Form)((Button)sender).Parent).DialogResult = DialogResult.Cancel;
		}
	}
}
