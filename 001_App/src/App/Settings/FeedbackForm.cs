/*
 * A dialog that collects an e-mail address and a message, checks them and passes them on before
 * restarting the application. OnApply trims both fields and rejects values that equal decoded
 * placeholder strings or are null. It also requires an '@' and a '.' in the address, then shows a
 * status line and runs a StatusPresenter. Save hands the address and message stored by IsMissing
 * to UiCoordinator.ShowCookieDialog and hides the form. The static helpers at the end wrap single
 * framework calls behind a key-pair XOR check.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Settings
{
    public class FeedbackForm : Form
    {
        private Label label1;
        private Label label2;
        private TextBox textBoxEmail;
        private TextBox textBoxMessage;
        private TextBox textBoxStatus;
        private Button buttonWebsite;
        private Button buttonApply;
        private Button buttonCancel;

        /// <summary>
        /// The owning form; its ProductVersion goes into the submitted item, and it is the parent
        /// of the dialog opened in Save.
        /// </summary>
        private Form m_Parent;

        private Container components = null;

        /// <summary>
        /// Set only by IsMissing when both values are non-null; Save reads these fields, so it must
        /// run after a check that passed.
        /// </summary>
        private String m_Email = null;
        private String m_Message = null;

        public
        FeedbackForm( Form parent )
        {
            m_Parent = parent;
            InitializeComponent();
            // The title joins decoded text with the description of the Standard edition.
            this.Text = OptionsPanel.ConcatStrings( AboutForm.DecodeString( 2059392802, 5 ),
                MainForm2.DescribeState( MainForm2.EditionKind.Standard ),
                EditorForm.GetText( 1575953040, 1 ), 981, 906 );
        }

        //
        // Clean up any resources being used.
        //
        protected override void
        Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose and not when called from
            // a finalizer.
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        // ----------------------------------------------------------------------
        //                          MAIN INITIALIZER
        // ----------------------------------------------------------------------
        private void
        InitializeComponent()
        {
            label1 = new Label();
            label2 = new Label();
            textBoxEmail = new TextBox();
            textBoxMessage = new TextBox();
            textBoxStatus = new TextBox();
            buttonWebsite = new Button();
            buttonApply = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point( 10, 10 );
            label1.Name = AboutForm.DecodeString( 2059391152, 8 );
            label1.Size = new System.Drawing.Size( 100, 20 );
            label1.TabIndex = 1;
            label1.Text = FontHelper.ColumnWidthSetter.Ⴐ( 703790138, 4 );
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point( 10, 40 );
            label2.Name = IconHelper.DecodeStringA( 523397083, 7 );
            label2.Size = new System.Drawing.Size( 100, 20 );
            label2.TabIndex = 2;
            label2.Text = SettingsPanel.DecodeString( 459485112, 5 );
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxEmail
            // 
            textBoxEmail.Location = new System.Drawing.Point( 110, 10 );
            textBoxEmail.Name = EditorForm.GetText( 1575953084, 0 );
            textBoxEmail.Size = new System.Drawing.Size( 308, 20 );
            textBoxEmail.TabIndex = 4;
            textBoxEmail.Text = MessageDialog.DecryptString( 299653654, 1 );
            // 
            // textBoxMessage
            // 
            textBoxMessage.Location = new System.Drawing.Point( 110, 40 );
            textBoxMessage.Name = CategoryController.DecodeString( 1952355710, 6 );
            textBoxMessage.Size = new System.Drawing.Size( 308, 20 );
            textBoxMessage.TabIndex = 5;
            textBoxMessage.Text = MessageDialog.DecryptString( 299653649, 6 );
            // 
            // textBoxStatus
            // 
            textBoxStatus.Enabled = false;
            textBoxStatus.Location = new System.Drawing.Point( 10, 70 );
            textBoxStatus.Name = MessageDialog.DecryptString( 299654299, 4 );
            textBoxStatus.Size = new System.Drawing.Size( 408, 20 );
            textBoxStatus.TabIndex = 6;
            textBoxStatus.Text = MessageDialog.DecryptString( 299653649, 6 );
            textBoxStatus.TextAlign = HorizontalAlignment.Center;
            // 
            // buttonWebsite
            // 
            buttonWebsite.FlatStyle = FlatStyle.System;
            buttonWebsite.Location = new System.Drawing.Point( 10, 100 );
            buttonWebsite.Name = CategoryController.DecodeString( 1952355476, 4 );
            buttonWebsite.Size = new System.Drawing.Size( 128, 23 );
            buttonWebsite.TabIndex = 7;
            buttonWebsite.Text = MenuController.GetPooledString( 1057608139, 8 );
            buttonWebsite.Click += new System.EventHandler( OnWebsite );
            // 
            // buttonApply
            // 
            buttonApply.FlatStyle = FlatStyle.System;
            buttonApply.Location = new System.Drawing.Point( 259, 100 );
            buttonApply.Name = MessageDialog.DecryptString( 299653402, 7 );
            buttonApply.TabIndex = 8;
            buttonApply.Text = FlatStyler.DecodeString( 1343917767, 8 );
            buttonApply.Click += new System.EventHandler( OnApply );
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.FlatStyle = FlatStyle.System;
            buttonCancel.Location = new System.Drawing.Point( 344, 100 );
            buttonCancel.Name = IconHelper.DecodeStringB( 604082657, 3 );
            buttonCancel.TabIndex = 9;
            buttonCancel.Text = EditorForm.GetText( 1575954061, 6 );
            buttonCancel.Click += new System.EventHandler( OnCancel );
            // 
            // FeedbackForm
            // 
            AcceptButton = buttonApply;
            AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size( 431, 135 );
            Controls.AddRange( new Control[] {
                                                                            buttonCancel,
                                                                            buttonApply,
                                                                            buttonWebsite,
                                                                            textBoxStatus,
                                                                            textBoxMessage,
                                                                            textBoxEmail,
                                                                            label2,
                                                                            label1} );
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = MessageDialog.DecryptString( 299654272, 1 );
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout( false );
        } // InitializeComponent()
        #endregion Windows Form Designer generated code

        private void
        OnWebsite( Object sender, EventArgs e )
        {
            ActionHandler.OpenWebsite();
        }

        private bool
        IsMissing( String email, String message )
        {
            // Returns true on the first null argument; otherwise it stores both values for Save
            // and returns false.
            if( email == null )
            {
                return true;
            }
            if( message == null )
            {
                return true;
            }
            m_Email = email;
            m_Message = message;
            return false;
        }

        private void
        OnApply( Object sender, System.EventArgs e )
        {
            String email = this.textBoxEmail.Text.Trim();
            String message = this.textBoxMessage.Text.Trim();
            // The OR short-circuits, so IsMissing and its stores run only when neither field
            // equals its placeholder.
            if( CategoryController.IsEqualString( email, MessageDialog.DecryptString( 299653655, 0 ), 119, 93 )
                || CategoryController.IsEqualString( message, MessageDialog.DecryptString( 299653651, 4 ), 601, 627 )
                || this.IsMissing( email, message ) )
            {
                Category.ShowMessage( MenuController.GetPooledString( 1057608929, 2 ), 912, 945 );
                return;
            }
            // Only checks that both characters appear somewhere, so an address such as "a.b@c"
            // passes.
            if( email.IndexOf( '@' ) == -1 || email.IndexOf( '.' ) == -1 )
            {
                Category.ShowMessage( FlatStyler.DecodeString( 1343916601, 2 ), 795, 826 );
                return;
            }
            textBoxStatus.Text = SettingsPanel.DecodeString( 459485090, 2 );
            // Repaints at once so that the status text shows before the work below runs on this
            // thread.
            this.Refresh();
            // Submits a Failed-state item that carries the edition, the parent's version, the
            // address, the message and the system id; both callbacks write a registry entry.
            StatusPresenter status = new StatusPresenter(
                JobState.Failed,
                new ItemInfo(
                    SettingsPanel.DecodeString( 459485107, 8 ),
                    MainForm2.DescribeState( MainForm2.EditionKind.Standard ),
                    m_Parent.ProductVersion,
                    null,
                    email,
                    message,
                    FontHelper.GetSystemId() ),
                new ItemCallback( MainForm2.WriteRegistryEntry ),
                null,
                new ItemCallback( MainForm2.WriteRegistryEntry ) );
            status.ShowStatus( false );
            // The order matters: Save reads the stored address and message, then the application
            // exits and a new instance of the same executable is started.
            this.Save();
            Application.Exit();
            Process.Start( Application.ExecutablePath );
        }

        private void
        OnCancel( Object sender, System.EventArgs e )
        {
            // Only changes the form's visibility, though the button's Cancel DialogResult also
            // closes the form when it is shown modally.
            PreferencesPanel.SetFormVisibility( this, 265, 377 );
        }

        private void
        Save()
        {
            UiCoordinator.ShowCookieDialog( m_Parent, m_Email, m_Message );
            PreferencesPanel.SetFormVisibility( this, 904, 1016 );
        }

        internal static int
        GetVersionPart( System.Version version, int key1, int key2 )
        {
            for( ; ; )
            {
                // Returns Major for an XOR of 59 and Minor for 60.
                switch( key2 ^ key1 )
                {
                    case 59: return version.Major;
                    case 60: return version.Minor;
                }
            }
        }

        internal static void
        SetChecked( MenuItem item, bool value, int key1, int key2 )
        {
            for( ; ; )
            {
                if( ( key2 ^ key1 ) == 102 )
                {
                    item.Checked = value;
                    return;
                }
            }
        }

        internal static void
        SetCheckPathExists( FileDialog dialog, bool value, int key1, int key2 )
        {
            for( ; ; )
            {
                if( ( key2 ^ key1 ) == 15 )
                {
                    dialog.CheckPathExists = value;
                    return;
                }
            }
        }

        internal static void
        RemoveRegistryKeyTree( RegistryKey key, String subKey, int key1, int key2 )
        {
            for( ; ; )
            {
                // Deletes subKey together with all of its descendants once the XOR equals 11.
                if( ( key2 ^ key1 ) == 11 )
                {
                    key.DeleteSubKeyTree( subKey );
                    return;
                }
            }
        }

        internal static void
        SetDialogResult( Form form, DialogResult result, int key1, int key2 )
        {
            for( ; ; )
            {
                if( ( key2 ^ key1 ) == 48 )
                {
                    form.DialogResult = result;
                    return;
                }
            }
        }

        internal static void
        CopyFile( String source, String destination, bool overwrite, int key1, int key2 )
        {
            for( ; ; )
            {
                // Copies the file, honouring the overwrite flag, once the XOR equals 116.
                if( ( key2 ^ key1 ) == 116 )
                {
                    System.IO.File.Copy( source, destination, overwrite );
                    return;
                }
            }
        }

        internal static void
        SetPictureSizeMode( PictureBox pictureBox, PictureBoxSizeMode mode, int key1, int key2 )
        {
            for( ; ; )
            {
                if( ( key2 ^ key1 ) == 120 )
                {
                    pictureBox.SizeMode = mode;
                    return;
                }
            }
        }
    } // class FeedbackForm : Form
} // namespace App.Settings
