/*
 * Expands a URL containing '*' into a series of URLs, either over a number range padded to a digit
 * count or over a letter range. Each control change goes through UpdatePreview, which calls the
 * static ExpandPattern in preview mode and fills three disabled boxes with the first, second and
 * last URLs. BuildPatterns calls the same routine without preview to get the whole series.
 * OnOkClick keeps the dialog open until the URL parses as a Uri and contains '*'. The internal
 * static helpers at the end each perform one control or request operation, gated on their two int
 * arguments.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace App.Settings
{
	public class UrlRangeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Label urlLabel;
		private System.Windows.Forms.GroupBox rangeGroupBox;
		private System.Windows.Forms.RadioButton numbersRadioButton;
		private System.Windows.Forms.RadioButton lettersRadioButton;
		private System.Windows.Forms.Label fromLabel;
		private System.Windows.Forms.Label toLabel;
		private System.Windows.Forms.Label digitsLabel;
		private System.Windows.Forms.Label lettersHintLabel;
		private System.Windows.Forms.NumericUpDown fromNumeric;
		private System.Windows.Forms.NumericUpDown toNumeric;
		private System.Windows.Forms.NumericUpDown digitsNumeric;
		private System.Windows.Forms.TextBox fromLetterTextBox;
		private System.Windows.Forms.TextBox toLetterTextBox;
		private System.Windows.Forms.TextBox urlTextBox;
		private System.Windows.Forms.Label firstLabel;
		private System.Windows.Forms.Label secondLabel;
		private System.Windows.Forms.Label dotsLabel;
		private System.Windows.Forms.Label lastLabel;
		private System.Windows.Forms.TextBox firstTextBox;
		private System.Windows.Forms.TextBox secondTextBox;
		private System.Windows.Forms.TextBox lastTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private MainForm2 mainForm;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UrlRangeForm(MainForm2 owner)
		{
			mainForm = owner;
			InitializeComponent();
			// new decimal(-1,-1,-1,false,0) sets all 96 mantissa bits at scale 0, which is
			// decimal's largest value. So the up-downs can hold values beyond int range, and
			// UpdatePreview must guard against that.
			ConnectionSettingsControl.SetMaximum(fromNumeric,new decimal(-1,-1,-1,false,0),707,708);
			ConnectionSettingsControl.SetMaximum(toNumeric,new decimal(-1,-1,-1,false,0),639,632);
			ConnectionSettingsControl.SetMaximum(digitsNumeric,new decimal(-1,-1,-1,false,0),637,634);
			// Runs after InitializeComponent because it touches the controls created there. It
			// enables the inputs for the initially checked mode and fills the first preview.
			OnModeChanged(null,null);
			FlatStyler.ApplyFlatStyleToControls(Controls);
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				// Managed children are released only on an explicit Dispose; the finalizer path
				// skips them.
				if( components != null ) FileSelectorPanel.DisposeContainer(components,625,566);
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			titleLabel = new System.Windows.Forms.Label();
			urlLabel = new System.Windows.Forms.Label();
			rangeGroupBox = new System.Windows.Forms.GroupBox();
			toLetterTextBox = new System.Windows.Forms.TextBox();
			fromLetterTextBox = new System.Windows.Forms.TextBox();
			digitsNumeric = new System.Windows.Forms.NumericUpDown();
			toNumeric = new System.Windows.Forms.NumericUpDown();
			fromNumeric = new System.Windows.Forms.NumericUpDown();
			lettersHintLabel = new System.Windows.Forms.Label();
			digitsLabel = new System.Windows.Forms.Label();
			toLabel = new System.Windows.Forms.Label();
			fromLabel = new System.Windows.Forms.Label();
			lettersRadioButton = new System.Windows.Forms.RadioButton();
			numbersRadioButton = new System.Windows.Forms.RadioButton();
			urlTextBox = new System.Windows.Forms.TextBox();
			firstLabel = new System.Windows.Forms.Label();
			secondLabel = new System.Windows.Forms.Label();
			dotsLabel = new System.Windows.Forms.Label();
			lastLabel = new System.Windows.Forms.Label();
			firstTextBox = new System.Windows.Forms.TextBox();
			secondTextBox = new System.Windows.Forms.TextBox();
			lastTextBox = new System.Windows.Forms.TextBox();
			okButton = new System.Windows.Forms.Button();
			cancelButton = new System.Windows.Forms.Button();
			rangeGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)digitsNumeric).BeginInit();
			((System.ComponentModel.ISupportInitialize)toNumeric).BeginInit();
			((System.ComponentModel.ISupportInitialize)fromNumeric).BeginInit();
			SuspendLayout();
			TextFileEditor.SetControlLocation(titleLabel,new System.Drawing.Point(10, 10),449,489);
			FileDownloader.ReadState.SetControlName(titleLabel,MessageDialog.DecryptString(299653369, 1),911,999);
			titleLabel.Size = new System.Drawing.Size(485, 50);
			AboutForm.SetTabIndex(titleLabel,0,652,712);
			UserSettings.SetControlText(titleLabel, CategoryController.DecodeString(1952354999, 6),316,315);
			TextFileEditor.SetControlLocation(urlLabel,new System.Drawing.Point(10, 65),294,270);
			FileDownloader.ReadState.SetControlName(urlLabel,EditorForm.GetText(1575952411, 0),128,232);
			urlLabel.Size = new System.Drawing.Size(30, 21);
			AboutForm.SetTabIndex(urlLabel,1,514,582);
			UserSettings.SetControlText(urlLabel, IconHelper.DecodeStringB(604082395, 0),781,778);
			SetLabelAlignment(urlLabel, System.Drawing.ContentAlignment.MiddleLeft,969,987);
			System.Windows.Forms.Control.ControlCollection groupControls = ItemMatcher.GetControls(rangeGroupBox,466,413);
			groupControls.AddRange(new System.Windows.Forms.Control[] {
															   this.toLetterTextBox,
															   this.fromLetterTextBox,
															   this.digitsNumeric,
															   this.toNumeric,
															   this.fromNumeric,
															   this.lettersHintLabel,
															   this.digitsLabel,
															   this.toLabel,
															   this.fromLabel,
															   this.lettersRadioButton,
															   this.numbersRadioButton});
			TextFileEditor.SetControlLocation(rangeGroupBox,new System.Drawing.Point(10, 95),612,588);
			FileDownloader.ReadState.SetControlName(rangeGroupBox,MessageDialog.DecryptString(299654889, 7),982,958);
			rangeGroupBox.Size = new System.Drawing.Size(485, 86);
			AboutForm.SetTabIndex(rangeGroupBox,3,685,745);
			ItemListPanel.SetTabStop(rangeGroupBox,false,513,557);
			UserSettings.SetControlText(rangeGroupBox, MenuController.GetPooledString(1057608279, 8),941,938);
			TextFileEditor.SetControlLocation(toLetterTextBox,new System.Drawing.Point(266, 51),106,66);
			SettingsStore2.SetMaxLength(toLetterTextBox, 1,184, 216);
			FileDownloader.ReadState.SetControlName(toLetterTextBox,EditorForm.GetText(1575952664, 2),851,827);
			toLetterTextBox.Size = new System.Drawing.Size(56, 20);
			AboutForm.SetTabIndex(toLetterTextBox,10,163, 231);
			UserSettings.SetControlText(toLetterTextBox, MenuController.GetPooledString(1057608311, 4),289,294);
			ActionHandler.AddTextChanged(toLetterTextBox, new System.EventHandler(this.OnToLetterChanged),880,886);
			TextFileEditor.SetControlLocation(fromLetterTextBox,new System.Drawing.Point(150, 51),952,912);
			SettingsStore2.SetMaxLength(fromLetterTextBox, 1,607, 575);
			FileDownloader.ReadState.SetControlName(fromLetterTextBox,FlatStyler.DecodeString(1343916967, 0),367,263);
			fromLetterTextBox.Size = new System.Drawing.Size(56, 20);
			AboutForm.SetTabIndex(fromLetterTextBox,9,544,612);
			UserSettings.SetControlText(fromLetterTextBox, IconHelper.DecodeStringB(604083783, 7),298,301);
			ActionHandler.AddTextChanged(fromLetterTextBox, new System.EventHandler(this.OnFromLetterChanged),270,264);
			TextFileEditor.SetControlLocation(digitsNumeric,new System.Drawing.Point(432, 22),159,183);
			TextFileEditor.SetNumericMinimum(digitsNumeric,new decimal(new int[] {
												1,
												0,
												0,
												0}),842,815);
			FileDownloader.ReadState.SetControlName(digitsNumeric,IconHelper.DecodeStringB(604083777, 5),279,383);
			digitsNumeric.Size = new System.Drawing.Size(40, 20);
			AboutForm.SetTabIndex(digitsNumeric,8,394,462);
			ItemListPanel.SetNumericValue(digitsNumeric, new decimal(new int[] {
												 3,
												 0,
												 0,
												 0}), 21,39);
			SettingsPanel.AddValueChanged(digitsNumeric, new System.EventHandler(this.OnDigitsChanged),350,286);
			TextFileEditor.SetControlLocation(toNumeric,new System.Drawing.Point(266, 22),167,143);
			FileDownloader.ReadState.SetControlName(toNumeric,ColumnWidthSetter.DecodeString(703790892, 1),704,680);
			toNumeric.Size = new System.Drawing.Size(56, 20);
			AboutForm.SetTabIndex(toNumeric,7,243,183);
			ItemListPanel.SetNumericValue(toNumeric, new decimal(new int[] {
												 100,
												 0,
												 0,
												 0}), 536,554);
			SettingsPanel.AddValueChanged(toNumeric, new System.EventHandler(OnToValueChanged),153,217);
			TextFileEditor.SetControlLocation(fromNumeric,new System.Drawing.Point(150, 22), 5,45);
			FileDownloader.ReadState.SetControlName(fromNumeric,CategoryController.DecodeString(1952355760, 6),226,138);
			fromNumeric.Size = new System.Drawing.Size(56, 20);
			AboutForm.SetTabIndex(fromNumeric,6,460,392);
			SettingsPanel.AddValueChanged(fromNumeric, new System.EventHandler(OnFromValueChanged),924,988);
			TextFileEditor.SetControlLocation(lettersHintLabel,new System.Drawing.Point(327, 49),17,57);
			FileDownloader.ReadState.SetControlName(lettersHintLabel,SettingsPanel.DecodeString(459485024, 0),882,794);
			lettersHintLabel.Size = new System.Drawing.Size(153, 23);
			AboutForm.SetTabIndex(lettersHintLabel,5,506,446);
			UserSettings.SetControlText(lettersHintLabel, IconHelper.DecodeStringB(604083811, 3),132,131);
			SetLabelAlignment(lettersHintLabel, System.Drawing.ContentAlignment.MiddleLeft,386,400);
			TextFileEditor.SetControlLocation(digitsLabel,new System.Drawing.Point(327, 20),243,219);
			FileDownloader.ReadState.SetControlName(digitsLabel,IconHelper.DecodeStringB(604082410, 1),781,869);
			AboutForm.SetTabIndex(digitsLabel,4,229,161);
			UserSettings.SetControlText(digitsLabel, IconHelper.DecodeStringB(604083726, 2),13,10);
			SetLabelAlignment(digitsLabel, System.Drawing.ContentAlignment.MiddleRight,267,281);
			TextFileEditor.SetControlLocation(toLabel,new System.Drawing.Point(211, 20),950,926);
			FileDownloader.ReadState.SetControlName(toLabel,IconHelper.DecodeStringB(604082372, 4),929,969);
			toLabel.Size = new System.Drawing.Size(50, 23);
			AboutForm.SetTabIndex(toLabel,3,745,685);
			UserSettings.SetControlText(toLabel, IconHelper.DecodeStringB(604083773, 2),38,33);
			SetLabelAlignment(toLabel, System.Drawing.ContentAlignment.MiddleRight,113,99);
			TextFileEditor.SetControlLocation(fromLabel,new System.Drawing.Point(95, 20),519,559);
			FileDownloader.ReadState.SetControlName(fromLabel,SettingsPanel.DecodeString(459483638, 1),472,432);
			fromLabel.Size = new System.Drawing.Size(50, 23);
			AboutForm.SetTabIndex(fromLabel,2,160, 228);
			UserSettings.SetControlText(fromLabel, MenuController.GetPooledString(1057608312, 7),433,438);
			SetLabelAlignment(fromLabel, System.Drawing.ContentAlignment.MiddleRight,257,275);
			FormBuilder.SetButtonFlatStyle(lettersRadioButton, System.Windows.Forms.FlatStyle.System,199,159);
			TextFileEditor.SetControlLocation(lettersRadioButton,new System.Drawing.Point(10, 49),795,819);
			FileDownloader.ReadState.SetControlName(lettersRadioButton,EditorForm.GetText(1575952644, 0),841,801);
			lettersRadioButton.Size = new System.Drawing.Size(80, 24);
			AboutForm.SetTabIndex(lettersRadioButton,1,758,690);
			UserSettings.SetControlText(lettersRadioButton, IconHelper.DecodeStringA(523395353, 0),6,1);
			TextFileEditor.SetRadioChecked(numbersRadioButton,true,896,1014);
			FormBuilder.SetButtonFlatStyle(numbersRadioButton, System.Windows.Forms.FlatStyle.System,618,562);
			TextFileEditor.SetControlLocation(numbersRadioButton,new System.Drawing.Point(10, 20),114,90);
			FileDownloader.ReadState.SetControlName(numbersRadioButton,IconHelper.DecodeStringA(523395552, 3),381,277);
			numbersRadioButton.Size = new System.Drawing.Size(80, 24);
			AboutForm.SetTabIndex(numbersRadioButton,0,970,910);
			TrustAllCertificatePolicy.SetRadioTabStop(numbersRadioButton,true,536,512);
			UserSettings.SetControlText(numbersRadioButton, IconHelper.DecodeStringA(523395520, 3),903,896);
			WinInet.AddCheckedChanged(numbersRadioButton, new System.EventHandler(OnModeChanged),694,741);
			TextFileEditor.SetControlLocation(urlTextBox,new System.Drawing.Point(42, 65),274,314);
			FileDownloader.ReadState.SetControlName(urlTextBox,CategoryController.DecodeString(1952355758, 2),659,763);
			urlTextBox.Size = new System.Drawing.Size(453, 20);
			AboutForm.SetTabIndex(urlTextBox,2,962,902);
			UserSettings.SetControlText(urlTextBox, MessageDialog.DecryptString(299653648, 7),289,294);
			ActionHandler.AddTextChanged(urlTextBox, new System.EventHandler(UpdatePreview),336,342);
			TextFileEditor.SetControlLocation(firstLabel,new System.Drawing.Point(10, 196),924,948);
			FileDownloader.ReadState.SetControlName(firstLabel,AboutForm.DecodeString(2059391160, 0),777,865);
			firstLabel.Size = new System.Drawing.Size(100, 20);
			AboutForm.SetTabIndex(firstLabel,4,380,312);
			UserSettings.SetControlText(firstLabel, IconHelper.DecodeStringA(523395541, 0),814,809);
			SetLabelAlignment(firstLabel, System.Drawing.ContentAlignment.MiddleLeft,115,97);
			TextFileEditor.SetControlLocation(secondLabel,new System.Drawing.Point(10, 221),915,955);
			FileDownloader.ReadState.SetControlName(secondLabel,IconHelper.DecodeStringA(523397085, 1),731,691);
			secondLabel.Size = new System.Drawing.Size(100,20);
			AboutForm.SetTabIndex(secondLabel,5,531,599);
			UserSettings.SetControlText(secondLabel, IconHelper.DecodeStringA(523395549, 6),764,763);
			SetLabelAlignment(secondLabel, System.Drawing.ContentAlignment.MiddleLeft,607,589);
			TextFileEditor.SetControlLocation(dotsLabel,new System.Drawing.Point(10, 241),624,600);
			FileDownloader.ReadState.SetControlName(dotsLabel,EditorForm.GetText(1575952684, 8),46,70);
			dotsLabel.Size = new System.Drawing.Size(100,20);
			dotsLabel.TabIndex = 6;
			dotsLabel.Text = IconHelper.DecodeStringA(523395401, 7);
			dotsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			lastLabel.Location = new System.Drawing.Point(10, 261);
			lastLabel.Name = EditorForm.GetText(1575952862, 3);
			lastLabel.Size = new System.Drawing.Size(100,20);
			lastLabel.TabIndex = 7;
			lastLabel.Text = IconHelper.DecodeStringA(523395490, 8);
			lastLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			firstTextBox.Enabled = false;
			firstTextBox.Location = new System.Drawing.Point(115, 196);
			firstTextBox.Name = IconHelper.DecodeStringB(604083764, 1);
			firstTextBox.Size = new System.Drawing.Size(380,20);
			firstTextBox.TabIndex = 8;
			firstTextBox.Text = MessageDialog.DecryptString(299653649, 6);
			secondTextBox.Enabled = false;
			secondTextBox.Location = new System.Drawing.Point(115, 221);
			secondTextBox.Name = ColumnWidthSetter.DecodeString(703790897, 4);
			secondTextBox.Size = new System.Drawing.Size(380,20);
			secondTextBox.TabIndex = 9;
			secondTextBox.Text = MessageDialog.DecryptString(299653651, 4);
			lastTextBox.Enabled = false;
			lastTextBox.Location = new System.Drawing.Point(115, 261);
			lastTextBox.Name = CategoryController.DecodeString(1952355807, 6);
			lastTextBox.Size = new System.Drawing.Size(380,20);
			lastTextBox.TabIndex = 10;
			lastTextBox.Text = MessageDialog.DecryptString(299653650, 5);
			okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			okButton.Location = new System.Drawing.Point(335, 296);
			okButton.Name = MessageDialog.DecryptString(299653397, 8);
			okButton.TabIndex = 11;
			okButton.Text = FlatStyler.DecodeString(1343917772, 3);
			okButton.Click += new System.EventHandler(OnOkClick);
			cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			cancelButton.Location = new System.Drawing.Point(420, 296);
			cancelButton.Name = IconHelper.DecodeStringB(604082657, 3);
			cancelButton.TabIndex = 12;
			cancelButton.Text = EditorForm.GetText(1575954051, 8);
			cancelButton.Click += new System.EventHandler(OnCancelClick);
			AcceptButton = this.okButton;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(504, 330);
			System.Windows.Forms.Control.ControlCollection formControls = Controls;
			formControls.AddRange(new System.Windows.Forms.Control[] {
															   this.cancelButton,
															   this.okButton,
															   this.lastTextBox,
															   this.secondTextBox,
															   this.firstTextBox,
															   this.lastLabel,
															   this.dotsLabel,
															   this.secondLabel,
															   this.firstLabel,
															   this.urlTextBox,
															   this.rangeGroupBox,
															   this.urlLabel,
															   this.titleLabel});
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			Name = CategoryController.DecodeString(1952355787, 4);
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = IconHelper.DecodeStringB(604083751, 1);
			rangeGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)digitsNumeric).EndInit();
			((System.ComponentModel.ISupportInitialize)toNumeric).EndInit();
			((System.ComponentModel.ISupportInitialize)fromNumeric).EndInit();
			ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns null if pattern is null or lacks the wildcard. Bounds may be given in either
		/// order: a descending range is generated ascending and reversed at the end. Preview mode
		/// applies only to numeric ranges of three or more values, and then yields just the two
		/// lowest and the two highest values.
		/// </summary>
		public static string [] ExpandPattern( string pattern, char wildcard, bool numeric, int from, int to, int digits, char fromChar, char toChar, bool preview ) {
			bool reversed;
			int count;
			string [] result;
			if( pattern == null ) return null;

			if( Helpers.IndexOfChar(pattern, wildcard, 734,739) == -1 ) return null;

			reversed = false;

			// Swapping makes from <= to, so count below is at least 1 for normal ranges; reversed
			// records that the output must be flipped.
			if( numeric ) {
				if( to < from ) {
					int swap;
					swap = to;
					to = from;
					from = swap;
					reversed = true;
				}
			} else {
				if( toChar < fromChar ) {
					char swapChar;
					swapChar = toChar;
					toChar = fromChar;
					fromChar = swapChar;
					reversed = true;
				}
			}

			count = numeric ? to - from + 1 : toChar - fromChar + 1;

			if( count < 1 ) return null;

			// Ranges of one or two values are returned in full even when a preview is requested.
			if( count < 3 ) preview = false;

			if( ! numeric ) preview = false;
			if( ! preview ) result = new string [count];
			else result = new string [4];

			if( numeric ) {
				int current = from;

				while ( current <= to ) {
					// In preview, only values within one of from or within one of to are kept. For
					// 1..10 these are 1, 2, 9 and 10; 3 through 8 are skipped.
					if( preview && current + 1 < to && current - from > 1 ) {
						current++;
						continue;
					}

					int zeros = 0;
					// Zero gets the full digit count in zeros.
					if( current == 0 ) {
						zeros = digits;
					} else {
						// Follows from the number of characters in the value. With digits 3, the
						// value 7 gets zeros 3, and 1234 gets 0.
						zeros = digits + 1 - current.ToString().Length;
					}

					string text = MessageDialog.DecryptString(299653663, 8);

					// The padding string is prepended zeros-1 times. With digits 3, value 7 gets
					// two copies, 1234 gets none, and 0 gets two like any one-digit value.
					while (zeros>1) {
						text = TunnelResponse.ConcatenatePair(text, FlatStyler.DecodeString(1343917145, 8), 356, 329);
						zeros--;
					}

					text = TunnelResponse.ConcatenatePair(text, current.ToString(), 418, 399);
					// Preview values near the top land at the end of the four-slot array. For
					// 1..10, value 9 goes to 4-1-10+9 = 2 and value 10 goes to 3, while 1 and 2 go
					// to 0 and 1.
					result[preview && current + 1 >= to ? result.Length - 1 - to + current : current - from] = SoundPlayer.ReplaceText( pattern, wildcard.ToString(), text, 152, 211 );
					current++;
				}

				// A reversed preview drops the second-lowest value so that, after the flip below,
				// the order reads highest, next-highest, lowest. For 10..1: [1,2,9,10] becomes
				// [1,9,10], then [10,9,1].
				if (preview && reversed && result.Length==4) {
					string[] compact = new string[3];
					compact[0] = result[0];
					compact[1] = result[2];
					compact[2] = result[3];
					result = compact;
				}
			} else {
				int first = fromChar;
				int last = toChar;
				int letter = first;
				while (letter<=last) {
					// Letters are substituted as single chars, walking char codes. A range such as
					// 'a'..'e' yields five URLs.
					result[letter-first] = MiscHelpers.ReplaceText(pattern, wildcard, (char) letter, 209, 164);
					letter++;
				}
			}

			// Swaps elements from both ends toward the middle; an odd middle element stays put.
			if (reversed) {
				int i=0;
				while (i<result.Length/2) {
					string tmp = result[i];
					result[i] = result[result.Length-i-1];
					result[result.Length-i-1] = tmp;
					i++;
				}
			}

			return result;
		}

		/// <summary>
		/// Builds the full series from the dialog values. An empty letter box counts as 'a', since
		/// its first character is read even in number mode.
		/// </summary>
		public string [] BuildPatterns() {
			return ExpandPattern( UserSettings2.GetControlText(urlTextBox, 158, 199), '*',
				NumberInputPanel.IsChecked(numbersRadioButton, 443, 436), HardwareInfo.ConvertToInt(PathHelper.GetNumericValue(fromNumeric, 222, 219), 18, 55),
				HardwareInfo.ConvertToInt(PathHelper.GetNumericValue(toNumeric, 20, 17), 698, 671), (int) digitsNumeric.Value,
				fromLetterTextBox.Text.Length > 0 ? fromLetterTextBox.Text[0] : 'a', toLetterTextBox.Text.Length > 0 ? toLetterTextBox.Text[0] : 'a', false );
		}

		/// <summary>
		/// Runs for the OK button and for Enter, since okButton is the AcceptButton. The Uri
		/// constructor throws on an unparsable URL, and a URL without '*' throws explicitly. Both
		/// are reported in a message box.
		/// </summary>
		private void OnOkClick( object sender, System.EventArgs e ) {
			try {
				string url;
				url = UserSettings2.GetControlText(urlTextBox, 968, 913);
				System.Uri uri = new Uri(url);
				if( Helpers.IndexOfChar(url, '*', 914,943) == -1 ) throw new Exception(MenuController.GetPooledString(1057608293, 2));
				FeedbackForm.SetDialogResult(this, System.Windows.Forms.DialogResult.OK, 1004, 988);
			} catch( Exception ex ) {
				System.Windows.Forms.MessageBox.Show(EditorForm.GetText(1575952855, 0)+ex.Message);
				// Resetting to None keeps the modal dialog open after a failed validation.
				DialogResult = System.Windows.Forms.DialogResult.None;
			}
		}

		private void OnCancelClick( object sender, System.EventArgs e ) {
			FeedbackForm.SetDialogResult(this, System.Windows.Forms.DialogResult.Cancel, 911,959);
			Close();
		}

		/// <summary>
		/// Wired only to numbersRadioButton. Checking the letters option still reaches it, because
		/// radio buttons in the same group box uncheck each other and so raise CheckedChanged on
		/// the numbers button.
		/// </summary>
		private void OnModeChanged(object sender, System.EventArgs e) {
			FlatStyler.SetEnabled(fromNumeric, NumberInputPanel.IsChecked(numbersRadioButton, 910, 897), 873,853);
			FlatStyler.SetEnabled(toNumeric, NumberInputPanel.IsChecked(numbersRadioButton, 638, 625), 362,342);
			FlatStyler.SetEnabled(digitsNumeric, NumberInputPanel.IsChecked(numbersRadioButton, 935, 936), 857,869);
			fromLetterTextBox.Enabled = !numbersRadioButton.Checked;
			toLetterTextBox.Enabled = !numbersRadioButton.Checked;
			UpdatePreview(null, null);
		}
		private void UpdatePreview(object sender, System.EventArgs e) {
			// The preview is skipped until the URL has both a ':' and the '*' wildcard. Until
			// then, the boxes keep their previous text.
			if( Helpers.IndexOfChar(UserSettings2.GetControlText(urlTextBox, 983, 910), ':', 983, 1002) == -1 ) return;
			if( Helpers.IndexOfChar(UserSettings2.GetControlText(urlTextBox, 327, 286), '*', 396, 433) == -1 ) return;

			string fromLetters = UserSettings2.GetControlText(fromLetterTextBox, 980, 909);
			string toLetters = UserSettings2.GetControlText(toLetterTextBox, 486, 447);
			bool numeric = NumberInputPanel.IsChecked(numbersRadioButton, 957, 946);
			// An empty letter box skips the preview in letter mode; number mode ignores the letters.
			if( !numeric && (fromLetters.Length == 0 || toLetters.Length == 0) ) return;
			// The up-downs allow values above int range, so such values skip the preview rather
			// than reaching the int conversion.
			if( fromNumeric.Value > int.MaxValue || toNumeric.Value > int.MaxValue ) return;
			string[] patterns = ExpandPattern(UserSettings2.GetControlText(urlTextBox, 186, 227), '*', numeric, HardwareInfo.ConvertToInt(PathHelper.GetNumericValue(fromNumeric, 941, 936), 772, 801), HardwareInfo.ConvertToInt(PathHelper.GetNumericValue(toNumeric, 208, 213), 270, 299), HardwareInfo.ConvertToInt(PathHelper.GetNumericValue(digitsNumeric, 463, 458), 604, 633), fromLetters.Length > 0 ? FlatStyler.GetCharAt(fromLetters, 0, 472, 397) : 'a', toLetters.Length > 0 ? FlatStyler.GetCharAt(toLetters, 0, 415, 458) : 'a', true);
			if( patterns != null ) {
				if( patterns.Length > 0 ) {
					firstTextBox.Text = patterns[0];
					// A four-element preview shows indexes 0, 1 and 3. A reversed three-element
					// one shows 0, 1 and 2. Shorter results repeat earlier entries.
					secondTextBox.Text = patterns.Length > 1 ? patterns[1] : patterns[0];
					lastTextBox.Text = patterns.Length > 2 ? patterns[patterns.Length-1] : patterns.Length > 1 ? patterns[1] : patterns[0];
				}
			}
		}

		private void OnFromValueChanged(object sender, System.EventArgs e) {
			UpdatePreview(null, null);
		}

		private void OnToValueChanged(object sender, System.EventArgs e) {
			UpdatePreview(null, null);
		}

		private void OnDigitsChanged(object sender, System.EventArgs e) {
			UpdatePreview(null, null);
		}

		private void OnFromLetterChanged(object sender, System.EventArgs e) {
			// An empty box is allowed without refreshing; UpdatePreview itself stops in letter
			// mode while either box is empty.
			if( AsyncWebRequestState.GetTextLength(UserSettings2.GetControlText(fromLetterTextBox, 485, 444), 541, 607) == 0 ) return;
			if( !SettingsPanel.IsLetterChar(FlatStyler.GetCharAt(UserSettings2.GetControlText(fromLetterTextBox, 464, 393), 0, 703, 746), 657, 693) ) {
				// Assigning Text raises TextChanged again, so this handler re-runs on the
				// replacement text.
				fromLetterTextBox.Text = IconHelper.DecodeStringB(604083784, 8);
				return;
			}
			UpdatePreview(null, null);
		}

		private void OnToLetterChanged(object sender, System.EventArgs e) {
			if( AsyncWebRequestState.GetTextLength(UserSettings2.GetControlText(toLetterTextBox, 565, 620), 884, 822) == 0 ) return;
			// Same rule as the from-letter box: a non-letter first character is replaced, and that
			// assignment re-enters this handler.
			if( !SettingsPanel.IsLetterChar(FlatStyler.GetCharAt(UserSettings2.GetControlText(toLetterTextBox, 375, 302), 0, 531, 582), 265, 301) ) {
				toLetterTextBox.Text = MenuController.GetPooledString(1057608308, 7);
				return;
			}
			UpdatePreview(null, null);
		}

		internal static void SetRequestMethod(System.Net.WebRequest request, string method, int key, int check)
		{
			// The loop exits only through a matching case, so the call completes only when check
			// XOR key equals 123.
			for (;;)
			{
				switch (check^key)
				{
					case 123:
						request.Method = method;
						return;
				}
			}
		}
		internal static void AddMouseDownHandler(System.Windows.Forms.Control control, System.Windows.Forms.MouseEventHandler handler, int key, int check)
		{
			for (;;)
			{
				// Both 109 and 110 as check XOR key subscribe the same handler to MouseDown.
				switch (check^key)
				{
					case 109:
						control.MouseDown += handler;
						return;
					case 110:
						control.MouseDown += handler;
						return;
				}
			}
		}
		internal static void SetLabelAlignment(System.Windows.Forms.Label label, System.Drawing.ContentAlignment alignment, int key, int check)
		{
			for (;;)
			{
				// Label alignment is applied only when check XOR key equals 18, which every call
				// in InitializeComponent supplies.
				switch (check^key)
				{
					case 18:
						label.TextAlign = alignment;
						return;
				}
			}
		}
		internal static void AddSelectedIndexChangedHandler(System.Windows.Forms.ComboBox comboBox, System.EventHandler handler, int key, int check)
		{
			for (;;)
			{
				switch (check^key)
				{
					case 47:
						comboBox.SelectedIndexChanged += handler;
						return;
				}
			}
		}
		internal static string GetProductVersion(System.Windows.Forms.Control control, int key, int check)
		{
			for (;;)
			{
				switch (check^key)
				{
					// Returns the control's ProductVersion once check XOR key equals 113.
					case 113: return control.ProductVersion;
				}
			}
		}
		internal static int AddTreeNode(System.Windows.Forms.TreeNodeCollection nodes, System.Windows.Forms.TreeNode node, int key, int check)
		{
			for (;;)
			{
				switch (check^key)
				{
					// Returns the index that TreeNodeCollection.Add assigns to the new node.
					case 43: return nodes.Add(node);
				}
			}
		}
		internal static void CopyText(System.Windows.Forms.TextBoxBase textBox, int key, int check)
		{
			for (;;)
			{
				switch (check ^ key)
				{
					// Copies the text box's current selection to the clipboard when check XOR key
					// equals 1.
					case 1:
						textBox.Copy();
						return;
				}
			}
		}
	}
}
