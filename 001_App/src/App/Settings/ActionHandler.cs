/*
 * Routes menu clicks from the main form to actions that open external targets, show dialogs or
 * start a report. OnChanged compares the sender with menu items held by the stored MainForm2 and
 * calls the action for the first match. A sender that matches none is ignored. The launch actions
 * build their target from decoded strings, pass it to WebRequestCreator.StartProcess and discard
 * any exception. The static helpers at the end each make one framework call once the XOR of their
 * two key arguments equals a fixed value.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;

namespace App.Settings
{
    /// <summary>
    /// Keeps the main form so that handlers can identify menu senders and give dialogs an owner.
    /// </summary>
    public class ActionHandler : IChangeNotifier
    {
        public ActionHandler( MainForm2 mainForm ) { this.appInfo = mainForm; }

        /// <summary>
        /// Set once by the constructor and used both for comparing senders by reference and as the
        /// owner of dialogs.
        /// </summary>
        protected MainForm2 appInfo;

        public void
        OnChanged( Object sender, System.EventArgs e )
        {
            // Senders are compared by reference in this order, and only the first match runs.
            if( sender == this.appInfo.WindowMenuItemA )
            {
                this.OpenDataFolder();
            }
            else if( sender == this.appInfo.WindowMenuItemC )
            {
                this.OpenLink();
            }
            else if( sender == this.appInfo.WindowMenuItemD )
            {
                this.SendReportDefault();
            }
            else if( sender == this.appInfo.WindowCascadeMenuItem )
            {
                this.ShowAboutBox();
            }
            else if( sender == this.appInfo.WindowMenuItemG )
            {
                this.OpenSupportPage();
            }
            else if( sender == this.appInfo.ListColumnsMenuItem )
            {
                OpenWebsite();
            }
            else if( sender == this.appInfo.ExitMenuItem )
            {
                // The item stored as ExitMenuItem opens the feedback form instead of closing
                // anything.
                this.ShowFeedbackForm();
            }
        }

        public static void
        OpenWebsite()
        {
            // A failure to start the process is swallowed, so the click then does nothing visible.
            try
            {
                WebRequestCreator.StartProcess( MessageDialog.DecryptString( 299654221, 0 ), 376, 360 );
            }
            catch ( Exception ) { }
        }
        public void
        ShowFeedbackForm()
        {
            FeedbackForm sf = new FeedbackForm( this.appInfo );
            // The main form owns the dialog, and FeedbackForm keeps it as the parent that supplies
            // the product version and is used in Save.
            ProxyOptionsPanel.ShowFormDialog( sf, this.appInfo, 684, 759 );
        }
        public void
        OpenDataFolder()
        {
            try
            {
                // Joins the default directory with a decoded relative part and opens the combined
                // path.
                WebRequestCreator.StartProcess(
                    TunnelResponse.ConcatenatePair(
                        MainForm2.GetDefaultDirectory(),
                        FlatStyler.DecodeString( 1343917006, 5 ),
                        991, 1010
                    ), 20, 4
                );
            }
            catch ( Exception ) { }
        }
        public void
        OpenLink()
        {
            try
            {
                WebRequestCreator.StartProcess( MenuController.GetPooledString( 1057608890, 1 ), 635, 619 );
            }
            catch ( Exception ) {}
        }
        public void
        SendReport( bool flag )
        {
            // Builds a Default-mode checker from the product version and a description of the
            // current state, passing flag through unchanged; SendReportDefault passes false.
            UpdateChecker2 checker = new UpdateChecker2(
                UpdateChecker2.UpdateMode.Default,
                SettingsPanel.DecodeString( 459485119, 4 ),
                Helpers.GetProductVersion( this.appInfo, 804, 891 ),
                MainForm2.DescribeState( this.appInfo.CurrentState ),
                MessageDialog.DecryptString( 299653652, 3 ),
                flag
            );
            checker.Start();
        }
        public void
        SendReportDefault()
        {
            this.SendReport( false );
        }
        public void
        ShowAboutBox()
        {
            CookieListControl.ShowModalDialog( new AboutForm( this.appInfo ), this.appInfo, 921, 908 );
        }
        public void
        OpenSupportPage()
        {
            // If building or starting the primary page throws, a second decoded target is tried,
            // and any failure there is also swallowed.
            try {
                String page = FlatStyler.DecodeString( 1343916999, 3 );
                WebRequestCreator.StartProcess( OptionsPanel.ConcatStrings(
                    MenuController.GetPooledString( 1057608945, 7 ),
                    page,
                    AboutForm.DecodeString( 2059392887, 8 ),
                    990, 897
                ), 651, 667 );
            }
            catch {
                try { WebRequestCreator.StartProcess( FontHelper.ColumnWidthSetter.Ⴐ( 703790144, 0 ), 665, 649 ); }
                catch {}
            }
        }

        internal static ImageList.ImageCollection
        GetImages( ImageList imageList, int key1, int key2 )
        {
            for( ; ; )
            {
                // The loop is left only through this return, which hands back imageList.Images
                // when key2 XOR key1 equals 110; the helpers below use the same pattern with their
                // own values.
                if( ( key2 ^ key1 ) == 110 ) { return imageList.Images; }
            }
        }
        internal static int
        GetItemIndex( ItemCheckEventArgs args, int key1, int key2 )
        {
            for( ; ; )
            {
                if( ( key2 ^ key1 ) == 10 ) { return args.Index; }
            }
        }
        internal static String
        GetItemText( ListViewItem item, int key1, int key2 )
        {
            for( ; ; )
            {
                if( ( key2 ^ key1 ) == 20 ) { return item.Text; }
            }
        }
        internal static void
        AddTextChanged( Control control, EventHandler handler, int key1, int key2 )
        {
            for( ; ; )
            {
                if( ( key2 ^ key1 ) == 6 ) { control.TextChanged += handler; return; }
            }
        }
        internal static String[]
        GetRegistryValueNames( RegistryKey key, int key1, int key2 )
        {
            for( ; ; )
            {
                if( ( key2 ^ key1 ) == 46 ) { return key.GetValueNames(); }
            }
        }
        internal static void
        ControlThread( Thread thread, int key1, int key2 )
        {
            for( ; ; )
            {
                // An XOR of 53 aborts the thread and 54 suspends it.
                switch( key2 ^ key1 )
                {
                    case 53: thread.Abort(); return;
                    case 54: thread.Suspend(); return;
                }
            }
        }
    }
}
