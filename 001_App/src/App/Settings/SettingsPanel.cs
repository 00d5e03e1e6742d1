/*
 * Edits the start and stop schedule held in an OptionsState through check boxes, radio buttons and
 * time pickers. The constructor builds the controls, then Reset copies the state into them. Read
 * does the reverse: it writes every control back into the same OptionsState, refreshes the owner's
 * item list and returns that object. The CheckedChanged handlers enable each group, the weekday
 * boxes and the date picker only while the choice that governs them is active.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Settings
{
	public partial class SettingsPanel : System.Windows.Forms.UserControl, IDataSource
	{
		private OptionsState options;		
		private PreferencesForm preferences;
		private System.Windows.Forms.Label startTimeLabel;
		
		private System.Windows.Forms.RadioButton weekdaysRadio;
		private System.Windows.Forms.DateTimePicker datePicker;
		private System.Windows.Forms.RadioButton onDateRadio;
		private System.Windows.Forms.DateTimePicker startTimePicker;
		private System.Windows.Forms.CheckBox startCheckBox;
		private System.Windows.Forms.CheckBox stopCheckBox;
		private System.Windows.Forms.Label stopTimeLabel;
		private System.Windows.Forms.DateTimePicker stopTimePicker;
		private System.Windows.Forms.GroupBox startGroup;
		private System.Windows.Forms.GroupBox stopGroup;

		private System.Windows.Forms.CheckBox wednesdayCheckBox;
		private System.Windows.Forms.CheckBox sundayCheckBox;
		private System.Windows.Forms.CheckBox fridayCheckBox;
		private System.Windows.Forms.CheckBox tuesdayCheckBox;
		private System.Windows.Forms.CheckBox saturdayCheckBox;
		private System.Windows.Forms.CheckBox thursdayCheckBox;
		private System.Windows.Forms.CheckBox mondayCheckBox;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SettingsPanel(OptionsState state, PreferencesForm owner)
		{
			options = state;
			preferences = owner;

			// InitializeComponent must run first, because Reset writes to controls that exist only
			// after it.
			InitializeComponent();
			Reset();
		}

		/// <summary>
		/// Mutates the OptionsState given to the constructor rather than a copy, so callers see the
		/// edits even if they ignore the return value.
		/// </summary>
		public object Read() 
		{
			options.StartEnabled = startCheckBox.Checked;
			options.StartOnDate = onDateRadio.Checked;
			options.StartTime = startTimePicker.Value;
			options.StartDate = datePicker.Value;

			// Arguments run Sunday to Saturday, the same order Reset reads from GetWeekdays
			// indexes 0 to 6; reordering either side would shift the days.
			options.Weekdays = OptionsState.EncodeWeekdays(sundayCheckBox.Checked, mondayCheckBox.Checked, tuesdayCheckBox.Checked, wednesdayCheckBox.Checked, thursdayCheckBox.Checked, fridayCheckBox.Checked, saturdayCheckBox.Checked);
			options.StopEnabled = stopCheckBox.Checked;
			options.StopTime = stopTimePicker.Value;

			preferences.GetSettings().ItemListController.Refresh();
			return options;
		}

		public void Reset() 
		{
			startCheckBox.Checked = options.StartEnabled;
			// Set directly because CheckedChanged fires only when the value actually changes, so
			// the handler may not run here.
			startGroup.Enabled = options.StartEnabled;
			startTimePicker.Value = options.StartTime;
			// Both radios sit in startGroup, so checking one clears the other; a change on
			// onDateRadio also runs OnDateCheckedChanged.
			if (options.StartOnDate)
			{
				onDateRadio.Checked = true;
			}
			else
			{
				weekdaysRadio.Checked = true;
			}
			datePicker.Value = options.StartDate;
			bool[] state = options.GetWeekdays();
			sundayCheckBox.Checked = state[0];
			mondayCheckBox.Checked = state[1];
			tuesdayCheckBox.Checked = state[2];
			wednesdayCheckBox.Checked = state[3];
			thursdayCheckBox.Checked = state[4];
			fridayCheckBox.Checked = state[5];
			saturdayCheckBox.Checked = state[6];
			stopCheckBox.Checked = options.StopEnabled;
			

			stopGroup.Enabled = options.StopEnabled;
			stopTimePicker.Value = options.StopTime;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			startGroup = new System.Windows.Forms.GroupBox();
			wednesdayCheckBox = new System.Windows.Forms.CheckBox();
			sundayCheckBox = new System.Windows.Forms.CheckBox();
			fridayCheckBox = new System.Windows.Forms.CheckBox();
			tuesdayCheckBox = new System.Windows.Forms.CheckBox();
			saturdayCheckBox = new System.Windows.Forms.CheckBox();
			thursdayCheckBox = new System.Windows.Forms.CheckBox();
			mondayCheckBox = new System.Windows.Forms.CheckBox();
			weekdaysRadio = new System.Windows.Forms.RadioButton();
			datePicker = new System.Windows.Forms.DateTimePicker();
			onDateRadio = new System.Windows.Forms.RadioButton();
			startTimePicker = new System.Windows.Forms.DateTimePicker();
			startTimeLabel = new System.Windows.Forms.Label();
			startCheckBox = new System.Windows.Forms.CheckBox();
			stopGroup = new System.Windows.Forms.GroupBox();
			stopTimePicker = new System.Windows.Forms.DateTimePicker();
			stopTimeLabel = new System.Windows.Forms.Label();
			stopCheckBox = new System.Windows.Forms.CheckBox();
			startGroup.SuspendLayout();
			stopGroup.SuspendLayout();
			SuspendLayout();
			
			startGroup.Controls.AddRange(new System.Windows.Forms.Control[] { 
				wednesdayCheckBox,
				sundayCheckBox,
				fridayCheckBox,
				tuesdayCheckBox,
				saturdayCheckBox,
				thursdayCheckBox,
				mondayCheckBox,
				weekdaysRadio,
				datePicker,
				onDateRadio,
				startTimePicker,
				startTimeLabel});
			startGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			startGroup.Location = new System.Drawing.Point(10, 10);
			startGroup.Name = "startGroup";
			startGroup.Size = new System.Drawing.Size(375, 170);
			startGroup.TabIndex = 1;
			startGroup.TabStop = false;
			
			wednesdayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			wednesdayCheckBox.Location = new System.Drawing.Point(85, 120);
			wednesdayCheckBox.Name = "wednesdayCheckBox";
			wednesdayCheckBox.Size = new System.Drawing.Size(103, 20);
			wednesdayCheckBox.TabIndex = 7;
			wednesdayCheckBox.Text = "wednesdayCheckBox";
			
			sundayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			sundayCheckBox.Location = new System.Drawing.Point(188, 140);
			sundayCheckBox.Name = "sundayCheckBox";
			sundayCheckBox.Size = new System.Drawing.Size(103, 20);
			sundayCheckBox.TabIndex = 11;
			sundayCheckBox.Text = "sundayCheckBox";
			
			fridayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			fridayCheckBox.Location = new System.Drawing.Point(188, 100);
			fridayCheckBox.Name = "fridayCheckBox";
			fridayCheckBox.Size = new System.Drawing.Size(103, 20);
			fridayCheckBox.TabIndex = 9;
			fridayCheckBox.Text = "fridayCheckBox";
			
			tuesdayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			tuesdayCheckBox.Location = new System.Drawing.Point(85, 100);
			tuesdayCheckBox.Name = "tuesdayCheckBox";
			tuesdayCheckBox.Size = new System.Drawing.Size(103, 20);
			tuesdayCheckBox.TabIndex = 6;
			tuesdayCheckBox.Text = "tuesdayCheckBox";
			
			saturdayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			saturdayCheckBox.Location = new System.Drawing.Point(188, 120);
			saturdayCheckBox.Name = "saturdayCheckBox";
			saturdayCheckBox.Size = new System.Drawing.Size(103, 20);
			saturdayCheckBox.TabIndex = 10;
			saturdayCheckBox.Text = "saturdayCheckBox";
			
			thursdayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			thursdayCheckBox.Location = new System.Drawing.Point(188, 80);
			thursdayCheckBox.Name = "thursdayCheckBox";
			thursdayCheckBox.Size = new System.Drawing.Size(103, 20);
			thursdayCheckBox.TabIndex = 8;
			thursdayCheckBox.Text = "thursdayCheckBox";
			
			mondayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			mondayCheckBox.Location = new System.Drawing.Point(85, 80);
			mondayCheckBox.Name = "mondayCheckBox";
			mondayCheckBox.Size = new System.Drawing.Size(103, 20);
			mondayCheckBox.TabIndex = 5;
			mondayCheckBox.Text = "mondayCheckBox";
			
			weekdaysRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			weekdaysRadio.Location = new System.Drawing.Point(10, 80);
			weekdaysRadio.Name = "weekdaysRadio";
			weekdaysRadio.Size = new System.Drawing.Size(70, 20);
			weekdaysRadio.TabIndex = 3;
			weekdaysRadio.Text = "weekdaysRadio";
			
			datePicker.Location = new System.Drawing.Point(85, 50);
			datePicker.Name = "datePicker";
			datePicker.TabIndex = 4;
			
			onDateRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			onDateRadio.Location = new System.Drawing.Point(10, 50);
			onDateRadio.Name = "onDateRadio";
			onDateRadio.Size = new System.Drawing.Size(70, 20);
			onDateRadio.TabIndex = 2;
			onDateRadio.Text = "onDateRadio";
			onDateRadio.CheckedChanged += new System.EventHandler(this.OnDateCheckedChanged);
			
			startTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			startTimePicker.Location = new System.Drawing.Point(85, 20);
			startTimePicker.Name = "startTimePicker";
			startTimePicker.ShowUpDown = true;
			startTimePicker.Size = new System.Drawing.Size(88, 20);
			startTimePicker.TabIndex = 1;
			
			startTimeLabel.Location = new System.Drawing.Point(25, 20);
			startTimeLabel.Name = "startTimeLabel";
			startTimeLabel.Size = new System.Drawing.Size(55, 20);
			startTimeLabel.TabIndex = 0;
			startTimeLabel.Text = "Date";
			startTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			startCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			startCheckBox.Location = new System.Drawing.Point(20, 5);
			startCheckBox.Name = "startCheckBox";
			startCheckBox.Size = new System.Drawing.Size(116, 24);
			startCheckBox.TabIndex = 0;
			startCheckBox.Text = "Filter";
			startCheckBox.CheckedChanged += new System.EventHandler(this.OnStartCheckedChanged);
			
			stopGroup.Controls.AddRange(new System.Windows.Forms.Control[] { 
				stopTimePicker,
				stopTimeLabel});
			stopGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			stopGroup.Location = new System.Drawing.Point(10, 190);
			stopGroup.Name = "stopGroup";
			stopGroup.Size = new System.Drawing.Size(375, 55);
			stopGroup.TabIndex = 3;
			stopGroup.TabStop = false;
			
			stopTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			stopTimePicker.Location = new System.Drawing.Point(85, 20);
			stopTimePicker.Name = "stopTimePicker";
			stopTimePicker.ShowUpDown = true;
			stopTimePicker.Size = new System.Drawing.Size(88, 20);
			stopTimePicker.TabIndex = 1;
			
			stopTimeLabel.Location = new System.Drawing.Point(25, 20);
			stopTimeLabel.Name = "stopTimeLabel";
			stopTimeLabel.Size = new System.Drawing.Size(55, 20);
			stopTimeLabel.TabIndex = 0;
			stopTimeLabel.Text = "Hour";
			stopTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			stopCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			stopCheckBox.Location = new System.Drawing.Point(20, 185);
			stopCheckBox.Name = "stopCheckBox";
			stopCheckBox.Size = new System.Drawing.Size(116, 24);
			stopCheckBox.TabIndex = 2;
			stopCheckBox.Text = "Time";
			stopCheckBox.CheckedChanged += new System.EventHandler(this.OnStopCheckedChanged);
			
			base.Controls.AddRange(new System.Windows.Forms.Control[] { 
				stopCheckBox,
				stopGroup,
				startCheckBox,
				startGroup});
			base.Name = "Options";
			base.Size = new System.Drawing.Size(400, 350);
			startGroup.ResumeLayout(false);
			stopGroup.ResumeLayout(false);
			base.ResumeLayout(false);
		}
		#endregion

		private void OnStartCheckedChanged(object sender, System.EventArgs e) 
		{
			startGroup.Enabled = startCheckBox.Checked;
			// OnDateCheckedChanged ignores its arguments, so nulls are passed; it re-applies
			// weekday versus date enablement.
			OnDateCheckedChanged(null, null);
		}

		private void OnStopCheckedChanged(object sender, System.EventArgs e) 
		{
			stopGroup.Enabled = stopCheckBox.Checked;
		}

		private void OnDateCheckedChanged(object sender, System.EventArgs e) 
		{
			// The day boxes and the date picker are always in opposite states: choosing a date
			// disables the days, and choosing weekdays disables the date.
			sundayCheckBox.Enabled = !onDateRadio.Checked;
			mondayCheckBox.Enabled = !onDateRadio.Checked;
			tuesdayCheckBox.Enabled = !onDateRadio.Checked;
			wednesdayCheckBox.Enabled = !onDateRadio.Checked;
			thursdayCheckBox.Enabled = !onDateRadio.Checked;
			fridayCheckBox.Enabled = !onDateRadio.Checked;
			saturdayCheckBox.Enabled = !onDateRadio.Checked;

			datePicker.Enabled = onDateRadio.Checked;
		}
	}
}
