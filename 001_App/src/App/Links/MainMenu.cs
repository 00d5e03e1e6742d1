/*
 * Routes the main form's menu commands to actions. These are a settings dialog, exporting selected
 * links, writing page entries to a text file one per line, importing URLs from a text file, and
 * exiting. Every action works through the MainForm reference passed to the constructor. On exit,
 * CanExit first checks MainForm.xo.Ⴀ(). If that passes, it records window and panel state, stores
 * the page lists through MainForm.ye, and updates a setting before RequestExit ends the process.
 * If the check fails, exit is refused with a message.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;

namespace App.Links
{
    public class MainMenu : FormBase
    {
		public const string UrlWarningMessage = "This URL is incorrect.  Would you like to keep reading the remaining data?";
		public const string DownloadRunningMessage = "At least one download is still running; program exit aborted.";

		protected MainForm MainForm;


		internal readonly string CachedTextOne = KeyDecoder.Ⴐ(1158473529, 8);
		internal readonly string CachedTextTwo = StringJoiner.Ⴐ(1489060303, 0);
        public MainMenu( MainForm form )
        {
            MainForm = form; 
        }


       
             /// <summary>
             /// Matches the sender by reference against five menu items of MainForm; a click from
             /// any other sender does nothing.
             /// </summary>
             public void HandleMenuClick( object sender, System.EventArgs e ) 
        { 
            if( sender == MainForm.ႰႰ ) 
                this.ShowSettingsDialog(); 
            else if( sender == MainForm.ႰႭ ) 
                this.ExportLinkList(); 
            else if( sender == MainForm.ႰႤ ) 
                this.SaveAllPages(); 
            else if( sender == MainForm.ႰႷ ) 
                this.ImportUrlList(); 
            else if( sender == MainForm.ႰႨ ) 
                this.RequestExit(); 
        }

        public void ShowSettingsDialog()
        {
            SettingsDialog settingsDialog = new SettingsDialog(MainForm);
            // The dialog's value reaches MainForm.ႭႳ only on OK, and the dialog is disposed
            // whatever the result.
            if ( settingsDialog.ShowDialog(MainForm) == DialogResult.OK )
                MainForm.ႭႳ(settingsDialog.Ⴗ());
            settingsDialog.Dispose();
        }

        public void ExportLinkList() 
        { 
            LinkSelectionDialog selectionDialog = new LinkSelectionDialog(MainForm);

            if ( selectionDialog.ShowDialog(MainForm) == DialogResult.OK )
            {
                // Each selected link becomes a LinkItem with a null second argument, and the whole
                // list goes to StringMeasure.Ⴄ in one call.
                string[] links = selectionDialog.Ⴃ();
                ArrayList items = new ArrayList();
                for (int i = 0; i < links.Length; ++i)
                    items.Add( new LinkItem( links[i], null ) );
                StringMeasure.Ⴄ(0, null, null, null, items, MainForm);
            }
            // Runs on both OK and cancel, so the dialog is released either way.
            selectionDialog.Close();
            selectionDialog.Dispose();

        }

        public void SaveAllPages() 
        { 
            SaveFileDialog SaveFilePlease = new SaveFileDialog();

            SaveFilePlease.AddExtension = true;
            ႭႷႤ.PathUtilities.ႤႷ(SaveFilePlease, false, 863, 876);
            ႭႨ.ႣႰ(SaveFilePlease, FlagNameTable.ႨႤ(791389528, 3), 843, 848);
            SaveFilePlease.Filter = ConfigStrings.Ⴐ(1525180698, 7);
            SaveFilePlease.FilterIndex = 0;
            ႰႠ.Ⴐ(SaveFilePlease, ErrorTextTable.Ⴃ(1501825253, 5) + PageLauncher.ႠႣ(SaveFilePlease, 518, 568), 45, 31);
            SaveFilePlease.Title = ConfigStrings.Ⴐ(1525180717, 7);

            DialogResult OK = SaveFilePlease.ShowDialog( MainForm );

            if (OK == DialogResult.OK)
            {
                // The false argument overwrites an existing file rather than appending.
                StreamWriter writer = new StreamWriter(SaveFilePlease.FileName, false);
                PageItem[] pages = MainForm.ႣႷ();

                // A null result from ႣႷ() falls back to the full list from ႨႳ().Ⴓ(); otherwise
                // only the returned pages are written. Each page writes its lg field on its own
                // line.
                if (pages == null)
                {
                    ArrayList pageList = MainForm.ႨႳ().Ⴓ();

                    foreach( PageItem page in pageList )
                        writer.WriteLine( page.lg );
                }
                else
                {
                    for (int i = 0; i < pages.Length; ++i)
                        writer.WriteLine( pages[i].lg );
                }

                writer.Close();
            }
        }
        

        public void ImportUrlList() 
        { 
            OpenFileDialog OpenFilePlease = new OpenFileDialog();

            OpenFilePlease.AddExtension = true;
            ႭႷႤ.ႥႰ.Ⴓ(OpenFilePlease, true, 104, 16);
            OpenFilePlease.CheckPathExists = true;
            ႭႨ.ႣႰ(OpenFilePlease, FlagNameTable.ႨႤ(791389529, 2), 646, 669);
            OpenFilePlease.Filter = ConfigStrings.Ⴐ(1525180702, 3);
            OpenFilePlease.FilterIndex = 0;
            OpenFilePlease.Title = StringJoiner.Ⴐ(1489060192, 3);

            DialogResult OK = OpenFilePlease.ShowDialog( MainForm );
            
            if( OK == DialogResult.OK )
            {
                PageItem item;
                FlagNameTable pageLists = MainForm.ႨႳ();
                StreamReader reader = new StreamReader( OpenFilePlease.FileName );
                string line;

                // Each line is treated as one URL, and the Uri constructor serves only as a
                // validity check. For a bad line, Yes skips it and No stops reading, while items
                // added before it stay.
                while ((line = reader.ReadLine()) != null)
                {
                    try
                    {
                        new Uri(line);
                    }
                    catch(Exception)
                    {
                        if (DialogResult.No == MessageBox.Show(
                            this.MainForm, 
                            line + ":\r\n" + UrlWarningMessage, 
                            StringJoiner.Ⴐ(1489062513, 3), 
                            MessageBoxButtons.YesNo, 
                            MessageBoxIcon.Warning))
                            break;

                        continue;
                    }

                    bool mainList;
                    bool addToList;
                    bool changed;

                    // The flags start as true, true, false and go by ref, so PageLauncher.Ⴀ can
                    // change them. An item is added only when Ⴀ returns true and addToList is
                    // still true. mainList picks ႰႰ.Ⴍ over ႰႰ.Ⴗ.
                    mainList = true;
                    addToList = true;
                    changed = false; 

                    item = new PageItem();
                    item.lg = line;
                    if( PageLauncher.Ⴀ( MainForm, MainForm, ref item, ref mainList, ref addToList, ref changed ))
                    {
                        if ( addToList )
                        {
                            pageLists.Ⴗ( mainList ? PageItem.ႰႰ.Ⴍ : PageItem.ႰႰ.Ⴗ, item );
                            item.Ⴓ();
                        }
                    }
                }

                // Reached after a normal end or a No answer, so the refresh calls below run in
                // both cases.
                reader.Close();

                MainForm.ႨႷ().Ⴄ(0, -1);
                MainForm.ႣႤ();
            }
        }


		public bool CanExit()
		{
			// When the check fails, the message is shown and false is returned, so no state is
			// saved and no exit happens.
			if( MainForm.xo.Ⴀ() )
			{
				// Capturing runs first so the object from ႨႤ() holds current values before
				// BuildStatusText calls its Ⴈ().
				this.CaptureViewState();
				this.BuildStatusText();
				this.SaveLayoutSetting();
				MainForm.yc.Visible = false;
			}
			else
			{
				MessageBox.Show(
					this.MainForm,
					ErrorTextTable.Ⴃ(1501825042, 6),
					StringJoiner.Ⴐ(1489062517, 7),
					MessageBoxButtons.OK,
					MessageBoxIcon.Information ); 

				return false;
			}

			MainForm.ႨႼ();
			return true;
		}

        public void RequestExit() 
        {
            // The process exits only if CanExit returned true.
            if (this.CanExit())
                WindowsEnvironment.NativeShell.ExitApplication(257, 264);
        }
		
		internal void SaveLayoutSetting()
		{
			// When autoStart is true, the stored value is ႣႥ() followed by "\Run"; otherwise a
			// table string is stored.
			bool autoStart = this.MainForm.ႨႨ().aco.fs;

			ႳႼ.Ⴗ( ConfigStrings.ႷႤ(822185854, 1), autoStart ? (MainForm.ႣႥ() + @"\Run") : FlagNameTable.ႨႤ(791392189, 8), autoStart );
		}

		internal void CaptureViewState()
		{
			Ⴅ state = MainForm.ႨႤ();

			// Size is skipped while minimized, so the previously stored width and height are kept.
			if( MainForm.WindowState != FormWindowState.Minimized )
			{
				state.Ⴐ = this.MainForm.Width;
				state.fi = MainForm.Height;
			}
			state.Ⴓ = this.MainForm.Left;
			state.Ⴀ = this.MainForm.ႳႭ();
			state.fk = this.MainForm.ႳႨ();

			state.fo = MainForm.ႨႰ().Ⴃ();

			state.fl = this.MainForm.ႣႼ();

			// xl may be null, and then the earlier width and visibility values stay unchanged.
			if( MainForm.xl != null )
			{
				state.Ⴄ = MainForm.xl.Width;
				state.fj = MainForm.xl.Visible;
			}

			state.fm = this.MainForm.ႨႷ().ႷႷ();
			state.fn = MainForm.ႨႷ().ႷႨ();
		}

		public void BuildStatusText()
		{
			this.MainForm.ႨႤ().Ⴈ();
			this.MainForm.ႨႣ().Ⴀ();
			this.MainForm.ႨႨ().Ⴗ();

			ArrayList pages = this.MainForm.ႨႳ().Ⴓ();
			StringBuilder text = new StringBuilder();

			if (pages != null)
			{
				// Ⴓ() runs on every page, but only pages whose lt is true add their ႨႨ text.
				// TrimEnd drops the final space, so pages "a" and "b" give "a b".
				foreach (PageItem page in pages)
				{
					page.Ⴓ();
					if (page.lt)
					{
						text.Append(page.ႨႨ);
						text.Append(" ");
					}
				}
				PageWindow.Ⴜ(MainForm.ye, @"min-alex_velrarel_was_here", text.ToString().TrimEnd(), 811, 876);  
			}
			
			// The second pass takes every page in qr with no filter and stores the joined text
			// through ye.SetValue.
			text = new StringBuilder();
			foreach ( PageItem page in this.MainForm.ႨႳ().qr )
			{
				text.Append(page.ႨႨ);
				text.Append(" ");
			}
			MainForm.ye.SetValue( @"70766596379", text.ToString().TrimEnd() );
		}
	}
}
