/*
 * Edits SystemOption's free-disk-space limit as a whole number of megabytes. The constructor
 * builds the controls and then copies the model's byte value into the text box. IDataSource.Reset
 * copies the model into the text box again. IDataSource.Read parses the text back into the same
 * SystemOption instance that was passed in, so the caller's object changes in place.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Velrinia.Application.DownloadAcceleratorManager.Model.Option;
using Velrinia.Tool.Windows;
using App.Settings;

#endregion Using Directives

namespace Velrinia.Application.DownloadAcceleratorManager.View.Option
{
	/// <summary>
	/// Summary description for System Options.
	/// </summary>
	public class SystemOptionControl : System.Windows.Forms.UserControl, IDataSource
	{
		#region Constants & Delegates

        /// <summary>
        /// Shown when the text box holds an empty, negative, fractional or non-numeric value.
        /// </summary>
        public const string MSG_INVALID_FREE_DISK_SPACE_SIZE =
            "The free-disk-space field is invalid.  "+
            "Please enter a non-negative number to go on.";
 

		#endregion Constants & Delegates

        #region Components

		private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private TextBox textBoxFreeDiskSpaceLimitMB;
        private System.Windows.Forms.Label label2;

		
		#endregion Components

        #region Private Attributes
		
		/// <summary>
		/// This is the caller's instance, not a copy; toOptionModel writes into it.
		/// </summary>
		private SystemOption systemOption = null;
        /// <summary>
        /// The owner window for the error message box and the source of its caption.
        /// </summary>
        PreferencesForm optionForm = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion Private Attributes

        #region Constructor & Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public SystemOptionControl(SystemOption so, PreferencesForm of)
		{
            systemOption = so;
            optionForm = of;

			// This must run before init, because init writes to the text box that it creates.
			InitializeComponent();

			init();

			FlatStyler.ApplyFlatStyleToControls(this.Controls);

			GC.Collect();
		}

		#endregion Constructor & Destructor

        #region Convert

        /// <summary>
        /// Integer division truncates. For example, 52428800 gives 50, 1572864 (1.5 MB) gives 1,
        /// and anything below 1048576 shows as 0.
        /// </summary>
        public static ulong byteToMB(ulong bytes)
        {
            return bytes / 1048576;
        }

        public static ulong mbToByte(ulong MB)
        {
            return MB * 1048576;
        }

        #endregion Convert
        
        #region Methods

		private void init()
		{
            textBoxFreeDiskSpaceLimitMB.Text = (byteToMB(systemOption.freeDiskSpaceLimit)).ToString();
		}

		public void fromOptionModel() 
		{
			init();
		}
		void IDataSource.Reset() { fromOptionModel(); }
		object IDataSource.Read() { return toOptionModel(); }


		public object toOptionModel() 
		{
            try
            {
                // The model is changed only if the parse succeeds, so invalid input leaves the old
                // byte value in place.
                systemOption.freeDiskSpaceLimit = mbToByte(ulong.Parse(textBoxFreeDiskSpaceLimitMB.Text));
                
                return systemOption;
            }
            catch (Exception e)
            {
                // Moves focus to the bad field so the user can correct it after closing the
                // message.
                this.ActiveControl = textBoxFreeDiskSpaceLimitMB;

                MessageBox.Show(optionForm, MSG_INVALID_FREE_DISK_SPACE_SIZE, 
                    optionForm.Text, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Information);

                // Rethrows so that the IDataSource.Read caller gets no model object.
                throw e;
            }
		}

		#endregion Methods

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxFreeDiskSpaceLimitMB = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label2,
            this.textBoxFreeDiskSpaceLimitMB,
            this.label1});
            this.groupBox1.Location = new System.Drawing.Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(375, 70);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Free disk space limit";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(340, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "MB";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxFreeDiskSpaceLimitMB
            // 
            this.textBoxFreeDiskSpaceLimitMB.Location = new System.Drawing.Point(240, 38);
            this.textBoxFreeDiskSpaceLimitMB.Name = "textBoxFreeDiskSpaceLimitMB";
            this.textBoxFreeDiskSpaceLimitMB.TabIndex = 1;
            this.textBoxFreeDiskSpaceLimitMB.Text = "";
            this.textBoxFreeDiskSpaceLimitMB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(355, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Pause all downloads when the amount of free disk space drops under:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SystemOptionControl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.groupBox1});
            this.Name = "SystemOptionControl";
            this.Size = new System.Drawing.Size(400, 350);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion Component Designer generated code


    }
}
