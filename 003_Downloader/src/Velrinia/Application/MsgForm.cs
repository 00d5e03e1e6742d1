/*
 * Provides a reusable fixed-size dialog with an icon, an instruction, an optional brief message,
 * an optional check box, up to three buttons and an optional read-only details box. After
 * construction, initUi fills the controls, hides the parts given no text and shrinks the form so
 * no gap is left. The static factories build two preset prompts whose buttons are wired to
 * returnDialogResultYes and returnDialogResultNo. Those handlers set the form's DialogResult, so a
 * modal ShowDialog returns it, and callers then read isOptionChecked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velrinia.Application
{
	public class MsgForm : System.Windows.Forms.Form
	{
		public PictureBox pictureBoxIcon;
		public Label labelInstruction;
		public Label labelMsgBrief;
		public CheckBox checkBoxOption;
		public Button buttonLeft;
		public Button buttonRightOne;
		public Button buttonRightTwo;
		public TextBox textBoxMsgDetails;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Must run after the constructor, since it moves and hides the designer's controls; a null
		/// or empty text hides the matching part.
		/// </summary>
		public void initUi(string caption, Image icon, string msgInstruction, string msgBrief, string optionText, string msgDetails, string buttonLeftText, string buttonRightOneText,  string buttonRightTwoText, 
						    EventHandler buttonLeftEventHandler, EventHandler buttonRightOneEventHandler, EventHandler buttonRightTwoEventHandler)
		{
			this.Text=caption;
			pictureBoxIcon.Image=icon;
			labelInstruction.Text=msgInstruction;

			// 如果没有 briefMsg，就把 briefMsg 和 optionField 隐藏并上移一行。
			if(msgBrief==null)
			{
				labelInstruction.TextAlign=ContentAlignment.MiddleLeft;
				// With the designer sizes the shift is 38 + 15 = 53 pixels, so every control below
				// the brief label moves up and the client height drops from 333 to 280.
				int shiftHeight=labelMsgBrief.ClientSize.Height+15;
				
				checkBoxOption.Location=new Point(checkBoxOption.Location.X, checkBoxOption.Location.Y-shiftHeight);
				buttonLeft.Location=new Point(buttonLeft.Location.X, buttonLeft.Location.Y-shiftHeight);
				buttonRightOne.Location=new Point(buttonRightOne.Location.X, buttonRightOne.Location.Y-shiftHeight);
				buttonRightTwo.Location=new Point(buttonRightTwo.Location.X, buttonRightTwo.Location.Y-shiftHeight);
				textBoxMsgDetails.Location=new Point(textBoxMsgDetails.Location.X, textBoxMsgDetails.Location.Y-shiftHeight);
				this.ClientSize=new Size(this.ClientSize.Width, this.ClientSize.Height-shiftHeight);

				labelMsgBrief.Hide();
			}
			else
			{
				labelMsgBrief.Text=msgBrief;
			}

			// 如果没有 option，就把 option 字段隐藏
			if(optionText==null||optionText.Equals(""))
			{
				checkBoxOption.Visible=false;;
			}
			else
			{
				checkBoxOption.Text=optionText;
			}

			initButton(buttonLeft,buttonLeftText,buttonLeftEventHandler);
			initButton(buttonRightOne,buttonRightOneText,buttonRightOneEventHandler);
			initButton(buttonRightTwo,buttonRightTwoText,buttonRightTwoEventHandler);

			// 如果没有 msgDetail，隐藏
			if(msgDetails==null||msgDetails.Equals(""))
			{
				// The details box is the bottom control, so cutting its 155 pixels off the height
				// removes it; with both brief and details missing the form ends at 333 - 53 - 155
				// = 125.
				this.ClientSize=new Size(this.ClientSize.Width, this.ClientSize.Height-textBoxMsgDetails.ClientSize.Height);
				textBoxMsgDetails.Hide();
			}
			else
			{
				textBoxMsgDetails.Text=msgDetails;
			}
		}

		/// <param name="eh">如果为null，则按钮什么动作都不做；如果不为null，则该方法会自动注册相应的事件处理器</param>
		void initButton(Button btn, string text, EventHandler eh)
		{
			// Empty text hides the button and its handler is never attached.
			if(text==null||text.Equals(""))
			{
				btn.Hide();
			}
			else
			{
				btn.Text=text;
				if(eh!=null)
				{
					btn.Click+=eh;
				}
			}
		}

		/// <summary>
		/// Read after the dialog closes to learn whether the option check box was ticked.
		/// </summary>
		public bool isOptionChecked()
		{
			return checkBoxOption.Checked;
		}

		public MsgForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
			this.labelInstruction = new System.Windows.Forms.Label();
			this.labelMsgBrief = new System.Windows.Forms.Label();
			this.checkBoxOption = new System.Windows.Forms.CheckBox();
			this.buttonLeft = new System.Windows.Forms.Button();
			this.buttonRightOne = new System.Windows.Forms.Button();
			this.buttonRightTwo = new System.Windows.Forms.Button();
			this.textBoxMsgDetails = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// pictureBoxIcon
			// 
			this.pictureBoxIcon.Location = new System.Drawing.Point(10, 10);
			this.pictureBoxIcon.Name = "pictureBoxIcon";
			this.pictureBoxIcon.Size = new System.Drawing.Size(48, 48);
			this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxIcon.TabIndex = 0;
			this.pictureBoxIcon.TabStop = false;
			// 
			// labelInstruction
			// 
			this.labelInstruction.Location = new System.Drawing.Point(70, 10);
			this.labelInstruction.Name = "labelInstruction";
			this.labelInstruction.Size = new System.Drawing.Size(355, 42);
			this.labelInstruction.TabIndex = 1;
			// 
			// labelMsgBrief
			// 
			this.labelMsgBrief.Location = new System.Drawing.Point(70, 62);
			this.labelMsgBrief.Name = "labelMsgBrief";
			this.labelMsgBrief.Size = new System.Drawing.Size(355, 38);
			this.labelMsgBrief.TabIndex = 2;
			// 
			// checkBoxOption
			// 
			this.checkBoxOption.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxOption.Location = new System.Drawing.Point(34, 105);
			this.checkBoxOption.Name = "checkBoxOption";
			this.checkBoxOption.Size = new System.Drawing.Size(390, 24);
			this.checkBoxOption.TabIndex = 3;
			// 
			// buttonLeft
			// 
			this.buttonLeft.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonLeft.Location = new System.Drawing.Point(10, 134);
			this.buttonLeft.Name = "buttonLeft";
			this.buttonLeft.Size = new System.Drawing.Size(100, 23);
			this.buttonLeft.TabIndex = 4;
			// 
			// buttonRightOne
			// 
			this.buttonRightOne.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonRightOne.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonRightOne.Location = new System.Drawing.Point(218, 134);
			this.buttonRightOne.Name = "buttonRightOne";
			this.buttonRightOne.Size = new System.Drawing.Size(100, 23);
			this.buttonRightOne.TabIndex = 5;
			// 
			// buttonRightTwo
			// 
			this.buttonRightTwo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonRightTwo.Location = new System.Drawing.Point(323, 134);
			this.buttonRightTwo.Name = "buttonRightTwo";
			this.buttonRightTwo.Size = new System.Drawing.Size(100, 23);
			this.buttonRightTwo.TabIndex = 6;
			// 
			// textBoxMsgDetails
			// 
			this.textBoxMsgDetails.Location = new System.Drawing.Point(10, 168);
			this.textBoxMsgDetails.Multiline = true;
			this.textBoxMsgDetails.Name = "textBoxMsgDetails";
			this.textBoxMsgDetails.ReadOnly = true;
			this.textBoxMsgDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxMsgDetails.Size = new System.Drawing.Size(413, 155);
			this.textBoxMsgDetails.TabIndex = 7;
			this.textBoxMsgDetails.Text = "";
			// 
			// MsgForm
			// 
			this.AcceptButton = this.buttonLeft;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonRightOne;
			this.ClientSize = new System.Drawing.Size(432, 333);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBoxMsgDetails,
																		  this.buttonRightTwo,
																		  this.buttonRightOne,
																		  this.buttonLeft,
																		  this.checkBoxOption,
																		  this.labelMsgBrief,
																		  this.labelInstruction,
																		  this.pictureBoxIcon});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "MsgForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion
		
		public static MsgForm getClosingMsgForm()
		{
			MsgForm msgForm=new MsgForm();
			msgForm.initUi(System.Windows.Forms.Application.ProductName, System.Drawing.SystemIcons.Question.ToBitmap(),
				"On closing, would you like to minimize this program to system tray?",
				null,
				"Don't show this message again.",
				null, null, "Yes", "No",
				null, new EventHandler(returnDialogResultYes), new EventHandler(returnDialogResultNo));
			// The left button is hidden, and Escape moves from the designer's buttonRightOne
			// ("Yes") to "No".
			msgForm.CancelButton=msgForm.buttonRightTwo;
			return msgForm;
		}

		public static MsgForm getFirstRunMsgForm()
		{
			MsgForm msgForm=new MsgForm();
			msgForm.initUi("Tips", System.Drawing.SystemIcons.Information.ToBitmap(),
				                  @"To grab media files, please run DAM MediaGrabber before playing media files with your browser. You may refresh a page to re-capture the playing media files on that page.",
				null, "Don't show this message again", null, null, @"OK", "More Tips...",
				null, new EventHandler(returnDialogResultYes), new EventHandler(returnDialogResultNo));
			// CancelButton stays on buttonRightOne here, so Escape presses "OK".
			return msgForm;
		}

		/// <summary>
		/// The button must sit directly on the form, because its Parent is cast to Form; setting
		/// DialogResult ends a modal ShowDialog with that value.
		/// </summary>
		public static void returnDialogResultYes(object sender, EventArgs e)
		{
			((Form)((Button)sender).Parent).DialogResult=DialogResult.Yes;
		}

		public static void returnDialogResultNo(object sender, System.EventArgs e)
		{
			((Form)((Button)sender).Parent).DialogResult=DialogResult.No;
		}
	}
}
