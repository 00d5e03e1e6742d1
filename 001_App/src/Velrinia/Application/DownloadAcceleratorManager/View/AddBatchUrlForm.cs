/*
 * Collects a URL containing an asterisk wildcard and either a number range or a letter range, then
 * expands it into one URL per value. Each input handler routes into textBoxUrl_TextChanged, which
 * calls getUrlsByPattern in its short preview mode to fill the first, second and last file boxes.
 * The public getUrls calls the same method for the full list. buttonOk_Click checks the URL before
 * the dialog can close with OK.
 */
namespace Velrinia.Application.DownloadAcceleratorManager.View {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Velrinia.Application.DownloadAcceleratorManager;

	public class AddBatchUrlForm : System.Windows.Forms.Form {
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBoxReplacePattern;
		private System.Windows.Forms.RadioButton radioButtonReplaceWithNumbers;
		private System.Windows.Forms.RadioButton radioButtonReplaceWithLetters;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown numericUpDownFromNumber;
		private System.Windows.Forms.NumericUpDown numericUpDownToNumber;
		private System.Windows.Forms.NumericUpDown numericUpDownWildcardSize;
		private System.Windows.Forms.TextBox textBoxFromLetter;
		private System.Windows.Forms.TextBox textBoxToLetter;
		private System.Windows.Forms.TextBox textBoxUrl;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox textBoxFirstFile;
		private System.Windows.Forms.TextBox textBoxSecondFile;
		private System.Windows.Forms.TextBox textBoxLastFile;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private DownloadAcceleratorManager mainApp;

		public AddBatchUrlForm(DownloadAcceleratorManager mainApp) {
			this.mainApp = mainApp;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// NumericUpDown caps Maximum at 100 by default, so raising it lets ranges and sizes go
			// past 100. These lines must come after InitializeComponent, because the controls only
			// exist from then on.
			this.numericUpDownFromNumber.Maximum = decimal.MaxValue;
			this.numericUpDownToNumber.Maximum = decimal.MaxValue;
			this.numericUpDownWildcardSize.Maximum = decimal.MaxValue;
			// Matches the enabled inputs to the default Numbers choice and refreshes the preview.
			// The URL is still empty here, so the preview step returns early.
			this.radioButtonReplaceWithNumbers_CheckedChanged(null, null);

			Velrinia.Tool.Windows.WinXPControlStyle.apply(this.Controls);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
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
		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBoxReplacePattern = new System.Windows.Forms.GroupBox();
			this.textBoxToLetter = new System.Windows.Forms.TextBox();
			this.textBoxFromLetter = new System.Windows.Forms.TextBox();
			this.numericUpDownWildcardSize = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownToNumber = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownFromNumber = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.radioButtonReplaceWithLetters = new System.Windows.Forms.RadioButton();
			this.radioButtonReplaceWithNumbers = new System.Windows.Forms.RadioButton();
			this.textBoxUrl = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.textBoxFirstFile = new System.Windows.Forms.TextBox();
			this.textBoxSecondFile = new System.Windows.Forms.TextBox();
			this.textBoxLastFile = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxReplacePattern.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWildcardSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownToNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownFromNumber)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(485, 50);
			this.label1.TabIndex = 0;
			this.label1.Text = "To add a group of sequential downloads with filenames, such as vid01.mpg, vid02.m" +
				"pg, vid03.mpg, etc., to the program, please use the asterisk (*) wildcard for th" +
				"e filename pattern.  For instance:  http://www.files.example/vi" +
				"deos/vid*.mpg";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(10, 65);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(30, 21);
			this.label4.TabIndex = 1;
			this.label4.Text = "URL";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBoxReplacePattern
			// 
			this.groupBoxReplacePattern.Controls.AddRange(new System.Windows.Forms.Control[] {
																								 this.textBoxToLetter,
																								 this.textBoxFromLetter,
																								 this.numericUpDownWildcardSize,
																								 this.numericUpDownToNumber,
																								 this.numericUpDownFromNumber,
																								 this.label8,
																								 this.label7,
																								 this.label6,
																								 this.label5,
																								 this.radioButtonReplaceWithLetters,
																								 this.radioButtonReplaceWithNumbers});
			this.groupBoxReplacePattern.Location = new System.Drawing.Point(10, 95);
			this.groupBoxReplacePattern.Name = "groupBoxReplacePattern";
			this.groupBoxReplacePattern.Size = new System.Drawing.Size(485, 86);
			this.groupBoxReplacePattern.TabIndex = 3;
			this.groupBoxReplacePattern.TabStop = false;
			this.groupBoxReplacePattern.Text = "Replace asterisk (*) with";
			// 
			// textBoxToLetter
			// 
			this.textBoxToLetter.Location = new System.Drawing.Point(266, 51);
			this.textBoxToLetter.MaxLength = 1;
			this.textBoxToLetter.Name = "textBoxToLetter";
			this.textBoxToLetter.Size = new System.Drawing.Size(56, 20);
			this.textBoxToLetter.TabIndex = 10;
			this.textBoxToLetter.Text = "z";
			this.textBoxToLetter.TextChanged += new System.EventHandler(this.textBoxToLetter_TextChanged);
			// 
			// textBoxFromLetter
			// 
			this.textBoxFromLetter.Location = new System.Drawing.Point(150, 51);
			this.textBoxFromLetter.MaxLength = 1;
			this.textBoxFromLetter.Name = "textBoxFromLetter";
			this.textBoxFromLetter.Size = new System.Drawing.Size(56, 20);
			this.textBoxFromLetter.TabIndex = 9;
			this.textBoxFromLetter.Text = "a";
			this.textBoxFromLetter.TextChanged += new System.EventHandler(this.textBoxFromLetter_TextChanged);
			// 
			// numericUpDownWildcardSize
			// 
			this.numericUpDownWildcardSize.Location = new System.Drawing.Point(432, 22);
			this.numericUpDownWildcardSize.Minimum = new System.Decimal(new int[] {
																					  1,
																					  0,
																					  0,
																					  0});
			this.numericUpDownWildcardSize.Name = "numericUpDownWildcardSize";
			this.numericUpDownWildcardSize.Size = new System.Drawing.Size(40, 20);
			this.numericUpDownWildcardSize.TabIndex = 8;
			this.numericUpDownWildcardSize.Value = new System.Decimal(new int[] {
																					3,
																					0,
																					0,
																					0});
			this.numericUpDownWildcardSize.ValueChanged += new System.EventHandler(this.numericUpDownWildcardSize_ValueChanged);
			// 
			// numericUpDownToNumber
			// 
			this.numericUpDownToNumber.Location = new System.Drawing.Point(266, 22);
			this.numericUpDownToNumber.Name = "numericUpDownToNumber";
			this.numericUpDownToNumber.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownToNumber.TabIndex = 7;
			this.numericUpDownToNumber.Value = new System.Decimal(new int[] {
																					100,
																					0,
																					0,
																					0});
			this.numericUpDownToNumber.ValueChanged += new System.EventHandler(this.numericUpDownToNumber_ValueChanged);
			// 
			// numericUpDownFromNumber
			// 
			this.numericUpDownFromNumber.Location = new System.Drawing.Point(150, 22);
			this.numericUpDownFromNumber.Name = "numericUpDownFromNumber";
			this.numericUpDownFromNumber.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownFromNumber.TabIndex = 6;
			this.numericUpDownFromNumber.ValueChanged += new System.EventHandler(this.numericUpDownFromNumber_ValueChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(327, 49);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(153, 23);
			this.label8.TabIndex = 5;
			this.label8.Text = "(Note: Case is sensitive)";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(327, 20);
			this.label7.Name = "label7";
			this.label7.TabIndex = 4;
			this.label7.Text = "Wildcard size:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(211, 20);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(50, 23);
			this.label6.TabIndex = 3;
			this.label6.Text = "To:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(95, 20);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(50, 23);
			this.label5.TabIndex = 2;
			this.label5.Text = "From:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// radioButtonReplaceWithLetters
			// 
			this.radioButtonReplaceWithLetters.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonReplaceWithLetters.Location = new System.Drawing.Point(10, 49);
			this.radioButtonReplaceWithLetters.Name = "radioButtonReplaceWithLetters";
			this.radioButtonReplaceWithLetters.Size = new System.Drawing.Size(80, 24);
			this.radioButtonReplaceWithLetters.TabIndex = 1;
			this.radioButtonReplaceWithLetters.Text = "Letters";
			// 
			// radioButtonReplaceWithNumbers
			// 
			this.radioButtonReplaceWithNumbers.Checked = true;
			this.radioButtonReplaceWithNumbers.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonReplaceWithNumbers.Location = new System.Drawing.Point(10, 20);
			this.radioButtonReplaceWithNumbers.Name = "radioButtonReplaceWithNumbers";
			this.radioButtonReplaceWithNumbers.Size = new System.Drawing.Size(80, 24);
			this.radioButtonReplaceWithNumbers.TabIndex = 0;
			this.radioButtonReplaceWithNumbers.TabStop = true;
			this.radioButtonReplaceWithNumbers.Text = "Numbers";
			this.radioButtonReplaceWithNumbers.CheckedChanged += new System.EventHandler(this.radioButtonReplaceWithNumbers_CheckedChanged);
			// 
			// textBoxUrl
			// 
			this.textBoxUrl.Location = new System.Drawing.Point(42, 65);
			this.textBoxUrl.Name = "textBoxUrl";
			this.textBoxUrl.Size = new System.Drawing.Size(453, 20);
			this.textBoxUrl.TabIndex = 2;
			this.textBoxUrl.Text = "";
			this.textBoxUrl.TextChanged += new System.EventHandler(this.textBoxUrl_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 196);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "First file:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(10, 221);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 20);
			this.label3.TabIndex = 5;
			this.label3.Text = "Second file:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(10, 241);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(100, 20);
			this.label9.TabIndex = 6;
			this.label9.Text = "...";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(10, 261);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(100, 20);
			this.label10.TabIndex = 7;
			this.label10.Text = "Last file:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxFirstFile
			// 
			this.textBoxFirstFile.Enabled = false;
			this.textBoxFirstFile.Location = new System.Drawing.Point(115, 196);
			this.textBoxFirstFile.Name = "textBoxFirstFile";
			this.textBoxFirstFile.Size = new System.Drawing.Size(380, 20);
			this.textBoxFirstFile.TabIndex = 8;
			this.textBoxFirstFile.Text = "";
			// 
			// textBoxSecondFile
			// 
			this.textBoxSecondFile.Enabled = false;
			this.textBoxSecondFile.Location = new System.Drawing.Point(115, 221);
			this.textBoxSecondFile.Name = "textBoxSecondFile";
			this.textBoxSecondFile.Size = new System.Drawing.Size(380, 20);
			this.textBoxSecondFile.TabIndex = 9;
			this.textBoxSecondFile.Text = "";
			// 
			// textBoxLastFile
			// 
			this.textBoxLastFile.Enabled = false;
			this.textBoxLastFile.Location = new System.Drawing.Point(115, 261);
			this.textBoxLastFile.Name = "textBoxLastFile";
			this.textBoxLastFile.Size = new System.Drawing.Size(380, 20);
			this.textBoxLastFile.TabIndex = 10;
			this.textBoxLastFile.Text = "";
			// 
			// buttonOk
			// 
			this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOk.Location = new System.Drawing.Point(335, 296);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.TabIndex = 11;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(420, 296);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 12;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// AddBatchUrlForm
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 330);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonCancel,
																		  this.buttonOk,
																		  this.textBoxLastFile,
																		  this.textBoxSecondFile,
																		  this.textBoxFirstFile,
																		  this.label10,
																		  this.label9,
																		  this.label3,
																		  this.label2,
																		  this.textBoxUrl,
																		  this.groupBoxReplacePattern,
																		  this.label4,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AddBatchUrlForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add batch download";
			this.groupBoxReplacePattern.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWildcardSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownToNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownFromNumber)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Replaces every occurrence of the wildcard once per value in the range, and returns null
		/// when the URL is null or lacks the wildcard. A descending range is swapped to ascending
		/// for building, then reversed at the end, so the output order follows the user's From to
		/// To.
		/// </summary>
		public static string[] getUrlsByPattern(string url, char wildcard, bool replaceWithNumbers,
			int fromNum, int toNum, int wildcardSize, char fromChar, char toChar, bool firstTwoAndLast) {
			if (url == null || url.IndexOf(wildcard) == -1) {
				return null;
			}

			bool reverse = false;

			if (replaceWithNumbers && toNum < fromNum) {
				int temp = toNum;
				toNum = fromNum;
				fromNum = temp;
				reverse = true;
			}

			if (!replaceWithNumbers && toChar < fromChar) {
				char temp = toChar;
				toChar = fromChar;
				fromChar = temp;
				reverse = true;
			}

			// The count is inclusive, so 0 to 100 gives 101.
			int urlCount = (replaceWithNumbers ? (toNum - fromNum) : (toChar - fromChar)) + 1;
			if (urlCount < 1) {
				return null;
			} else if (urlCount < 4 || !replaceWithNumbers) {
				firstTwoAndLast = false;
			}

			string[] urls = new string[firstTwoAndLast ? 4 : urlCount];
			if (replaceWithNumbers) {
				int wildcardMax = (int)Math.Pow(10, wildcardSize);

				for (int i = fromNum; i <= toNum; i++) {
					// In preview mode only fromNum, fromNum+1, toNum-1 and toNum survive. For 0 to
					// 100 that is 0, 1, 99 and 100, which the index expression below stores at
					// slots 0, 1, 2 and 3.
					if (firstTwoAndLast && i + 1 < toNum && (i - fromNum) > 1)
						continue;
					int zeroCount = 0;
					// Zero yields wildcardSize zeros, for example 000 for size 3.
					if (i == 0) {
						zeroCount = wildcardSize;
					} else {
						int numTmp = i;
						// Pads to wildcardSize digits from the digit count of i; zeroCount is one
						// more than the zeros added. With size 3: 7 gives "007", 42 gives "042",
						// 123 gives "123", and 1234 stays unpadded.
						zeroCount = wildcardSize - numTmp.ToString().Length + 1;
					}
					string replace = "";
					// Appends zeroCount-1 zeros; a count of 1 or less adds none.
					for (; zeroCount > 1; zeroCount--) {
						replace += "0";
					}
					replace += i.ToString();
					urls[firstTwoAndLast && i + 1 >= toNum ? urls.Length - 1 - toNum + i : i - fromNum] = url.Replace(wildcard.ToString(), replace);
				}

				// A reversed preview drops slot 1, so the reverse below yields To, To-1 and From.
				// For From 100 To 0, the code builds 0, 1, 99, 100, keeps 0, 99, 100, and shows
				// 100, 99, 0.
				if (reverse && firstTwoAndLast && urls.Length == 4) {
					string[] tmp = {urls[0], urls[2], urls[3]};
					urls = tmp;
				}
			} else {
				// Letters are compared by char code, so ranges are case sensitive, and 'A' to 'z'
				// also takes the six symbols between 'Z' and 'a'. Each code c lands at slot c -
				// fromChar.
				int topNum = (int)fromChar;
				for (int i = (int)toChar; i >= topNum; i--) {
					urls[i - topNum] = url.Replace(wildcard, (char)i);
				}
			}
			// Swaps ends in place; a middle element of an odd-length array stays where it is.
			if (reverse) {
				for (int i = 0; i < urls.Length / 2; i++) {
					string temp = urls[i];
					urls[i] = urls[urls.Length - i - 1];
					urls[urls.Length - i - 1] = temp;
				}
			}
			return urls;
		}

		public string[] getUrls() {
			// Reads the first char of both letter boxes even in number mode; an empty box counts
			// as 'a'.
			return getUrlsByPattern(this.textBoxUrl.Text, '*', this.radioButtonReplaceWithNumbers.Checked, (int)this.numericUpDownFromNumber.Value, (int)this.numericUpDownToNumber.Value, (int)this.numericUpDownWildcardSize.Value, this.textBoxFromLetter.Text.Length > 0 ? this.textBoxFromLetter.Text[0] : 'a', this.textBoxToLetter.Text.Length > 0 ? this.textBoxToLetter.Text[0] : 'a', false);
		}

		/// <summary>
		/// new Uri throws unless the text parses as an absolute URI. Any failure shows its message
		/// and sets DialogResult to None, which keeps the modal dialog open, while OK closes it.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e) {
			try {
				string url = this.textBoxUrl.Text;
				new Uri(url);

				if (url.IndexOf('*') == -1) {
					throw new Exception("The URL must contain the asterisk (*) wildcard for the filename pattern.");
				}
				this.DialogResult = DialogResult.OK;
			} catch (Exception ex) {
				MessageBox.Show("Sorry, the URL is invalid.\n\nDetails:\n" + ex.Message);
				this.DialogResult = DialogResult.None;
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// This handler is wired only to the Numbers button. Both radio buttons share the group
		/// box, so choosing Letters unchecks Numbers and raises this event too.
		/// </summary>
		private void radioButtonReplaceWithNumbers_CheckedChanged(object sender, System.EventArgs e) {
			this.numericUpDownFromNumber.Enabled = this.radioButtonReplaceWithNumbers.Checked;
			this.numericUpDownToNumber.Enabled = this.radioButtonReplaceWithNumbers.Checked;
			this.numericUpDownWildcardSize.Enabled = this.radioButtonReplaceWithNumbers.Checked;
			this.textBoxFromLetter.Enabled = !this.radioButtonReplaceWithNumbers.Checked;
			this.textBoxToLetter.Enabled = !this.radioButtonReplaceWithNumbers.Checked;
			this.textBoxUrl_TextChanged(null, null);
		}

		/// <summary>
		/// Refreshes the three preview boxes. The guards skip text without a colon or wildcard, and
		/// keep the call from indexing an empty letter box or overflowing the int casts.
		/// </summary>
		private void textBoxUrl_TextChanged(object sender, System.EventArgs e) {
			if (this.textBoxUrl.Text.IndexOf(':') == -1 || this.textBoxUrl.Text.IndexOf('*') == -1)
				return;
			if (this.textBoxFromLetter.Text.Length == 0 || this.textBoxToLetter.Text.Length == 0)
				return;
			if (this.numericUpDownFromNumber.Value > int.MaxValue || this.numericUpDownToNumber.Value > int.MaxValue)
				return;
			string[] tmp = getUrlsByPattern(this.textBoxUrl.Text, '*', this.radioButtonReplaceWithNumbers.Checked, (int)this.numericUpDownFromNumber.Value, (int)this.numericUpDownToNumber.Value, (int)this.numericUpDownWildcardSize.Value, this.textBoxFromLetter.Text[0], this.textBoxToLetter.Text[0], true);
			// Fills the boxes from whatever came back. One URL fills all three; two give first,
			// second, second; three or more give first, second and the last entry.
			if (tmp != null && tmp.Length > 0) {
				this.textBoxFirstFile.Text = tmp[0];
				this.textBoxSecondFile.Text = (tmp.Length > 1 ? tmp[1] : tmp[0]);
				this.textBoxLastFile.Text = (tmp.Length > 2 ? tmp[tmp.Length - 1] : (tmp.Length > 1 ? tmp[1] : tmp[0]));
			}
		}

		/// <summary>
		/// Each range or size change refreshes the preview through the same path as a URL edit.
		/// </summary>
		private void numericUpDownFromNumber_ValueChanged(object sender, System.EventArgs e) {
			this.textBoxUrl_TextChanged(null, null);
		}

		private void numericUpDownToNumber_ValueChanged(object sender, System.EventArgs e) {
			this.textBoxUrl_TextChanged(null, null);
		}

		private void numericUpDownWildcardSize_ValueChanged(object sender, System.EventArgs e) {
			this.textBoxUrl_TextChanged(null, null);
		}

		private void textBoxFromLetter_TextChanged(object sender, System.EventArgs e) {
			// An empty box is left alone; the preview guard already skips empty letter boxes.
			if (this.textBoxFromLetter.Text.Length == 0)
				return;
			// A non-letter is replaced by the default. That assignment raises TextChanged again
			// and the nested call refreshes the preview, so this call returns without refreshing a
			// second time.
			if (!Char.IsLetter(this.textBoxFromLetter.Text[0])) {
				this.textBoxFromLetter.Text = "a";
				return;
			}
			this.textBoxUrl_TextChanged(null, null);
		}

		private void textBoxToLetter_TextChanged(object sender, System.EventArgs e) {
			if (this.textBoxToLetter.Text.Length == 0)
				return;
			// Same as the From box, with z as the reset value.
			if (!Char.IsLetter(this.textBoxToLetter.Text[0])) {
				this.textBoxToLetter.Text = "z";
				return;
			}
			this.textBoxUrl_TextChanged(null, null);
		}
	}
}
