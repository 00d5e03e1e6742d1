/*
 * Handles the main window's menu commands, which all act on the form passed to the constructor.
 * OnMenuItemClick compares the sender with the form's menu items and runs one of five commands:
 * confirm exit, export URLs, save or load a URL list, or start checking. URL lists are text files
 * with one URL per line, and the save command writes the same field that the load command fills.
 * StartChecking first calls TryInitialize, which captures window state, saves settings and updates
 * the status bar in that order.
 */
namespace App.Config
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public class MainMenuHandler : ApplicationForm
    {
        public const string UrlErrorMessage = "This URL is incorrect.  Would you like to keep reading the remaining data?";
        public const string ExitBlockedMessage = "At least one download is still running; program exit aborted.";
        protected MainForm mainForm;
        internal readonly string exitCaption = FormatCatalog.Ⴜ(1273092005, 6);
        internal readonly string warningCaption = Localizer.gh(1833658803, 6);

        /// <summary>
        /// Every other method reads or changes this form, so it must not be null.
        /// </summary>
        public MainMenuHandler(MainForm form)
        {
            this.mainForm = form;
        }

        public void OnMenuItemClick(object sender, EventArgs e)
        {
            // Senders are matched by reference, so a click from an unlisted item does nothing.
            if (sender == this.mainForm.ႥႥ)
            {
                this.ConfirmExit();
            }
            else if (sender == this.mainForm.ႥႰ)
            {
                this.ExportUrls();
            }
            else if (sender == this.mainForm.ႥႣ)
            {
                this.SaveUrlsToFile();
            }
            else if (sender == this.mainForm.ႥႭ)
            {
                this.LoadUrlsFromFile();
            }
            else if (sender == this.mainForm.ႥႠ)
            {
                this.StartChecking();
            }
        }

        public void ConfirmExit()
        {
            MessageCaptions dialog = new MessageCaptions(this.mainForm);
            // The form is updated only when the dialog returns OK, but the dialog is disposed
            // either way.
            if (dialog.ShowDialog(this.mainForm) == DialogResult.OK)
            {
                this.mainForm.ႰႠ(dialog.Ⴄ());
            }
            dialog.Dispose();
        }

        public void ExportUrls()
        {
            ListSelectionDialog dialog = new ListSelectionDialog(this.mainForm);
            if (dialog.ShowDialog(this.mainForm) == DialogResult.OK)
            {
                string[] urls = dialog.cz();
                ArrayList list = new ArrayList();
                // Each chosen string becomes an item with a null second argument, and the whole
                // list is handed over in one call.
                for (int i = 0; i < urls.Length; i++)
                {
                    list.Add(new Ⴄ.UrlItem(urls[i], null));
                }
                Ⴄ.Ⴓ(0, null, null, null, list, this.mainForm);
            }
            dialog.Close();
            dialog.Dispose();
        }

        public void SaveUrlsToFile()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.AddExtension = true;
            dialog.CheckFileExists = false;
            dialog.DefaultExt = StringTable.Ⴐ(710315658, 5);
            dialog.Filter = FileNameHelpers.PathSegments.Ⴗ(1217980706, 0);
            FormHelper.ႰႥ(dialog, 0, 167, 154);
            ႷႼ.Ⴅ(dialog, FormatCatalog.ႭႣ(MessageCaptions.Ⴜ(1958756156, 2), ButtonArtist.Ⴐ(dialog, 409, 479), 996, 897), 618, 527);
            dialog.Title = FileNameHelpers.PathSegments.Ⴗ(1217980695, 4);
            DialogResult result = dialog.ShowDialog(this.mainForm);
            if (result != DialogResult.OK)
            {
                return;
            }

            // Passing false overwrites any existing file instead of appending to it.
            StreamWriter writer = new StreamWriter(dialog.FileName, false);
            UrlEntry[] selected = this.mainForm.ႭႨ();
            // A non-null selection wins; otherwise every entry in the writer's list is written.
            if (selected != null)
            {
                foreach (UrlEntry entry in selected)
                {
                    writer.WriteLine(entry.kx);
                }
            }
            else
            {
                ArrayList list = this.mainForm.ႰႷ().Ⴄ();
                foreach (UrlEntry entry in list)
                {
                    writer.WriteLine(entry.kx);
                }
            }
            writer.Close();
        }

        public void LoadUrlsFromFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.AddExtension = true;
            dialog.Multiselect = true;
            dialog.CheckFileExists = true;
            dialog.DefaultExt = StringTable.Ⴐ(710315658, 5);
            dialog.Filter = FileNameHelpers.PathSegments.Ⴗ(1217980711, 5);
            FormHelper.ႰႥ(dialog, 0, 368, 333);
            dialog.Title = Localizer.gh(1833659101, 4);
            DialogResult result = dialog.ShowDialog(this.mainForm);
            if (result != DialogResult.OK)
            {
                return;
            }

            // The writer is fetched once and shared by every selected file.
            UrlWriter urlWriter = this.mainForm.ႰႷ();
            // Each selected file is read in turn.
            foreach (string fileName in dialog.FileNames)
            {
            StreamReader reader = new StreamReader(fileName);
            string line = null;
            // Each line goes through the checks below separately, so one bad line does not stop
            // the rest of the file.
            while ((line = reader.ReadLine()) != null)
            {
                try
                {
                    // The Uri constructor throws on text it cannot parse as an absolute URI, and
                    // that is how malformed lines are found.
                    new Uri(line);
                }
                catch (Exception)
                {
                    if (MessageBox.Show(this.mainForm, FormatCatalog.ႭႣ(line, MessageCaptions.Ⴜ(1958756130, 3), 691, 726), Localizer.gh(1833657859, 0), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        // Answering No leaves only the current file; its reader is still closed
                        // and the next selected file is read.
                        break;
                    }
                    continue;
                }

                bool kind = true;
                bool accepted = true;
                bool other = false;
                UrlEntry entry = new UrlEntry();
                entry.kx = line;
                // Both a false return and a false accepted flag skip the line without adding it.
                if (!Ⴓ.Ⴈ(this.mainForm, this.mainForm, ref entry, ref kind, ref accepted, ref other))
                {
                    continue;
                }
                if (!accepted)
                {
                    continue;
                }
                // The kind flag chooses which of two entry categories the entry is added under.
                urlWriter.Ⴍ(kind ? UrlEntry.ႨႨ.Ⴍ : UrlEntry.ႨႨ.Ⴃ, entry);
                entry.Ⴐ();
            }
            reader.Close();
            }
            // The refresh calls run once, after all files have been read.
            this.mainForm.ႰႨ().Ⴐ(0, -1);
            this.mainForm.ႭႠ();
        }

        public bool TryInitialize()
        {
            if (this.mainForm.xf.Ⴐ())
            {
                // Capture must come before SaveSettings, because SaveSettings calls a method on
                // the same settings object that CaptureWindowState fills.
                this.CaptureWindowState();
                this.SaveSettings();
                this.UpdateStatusBar();
                ႳႥ.Ⴜ(this.mainForm.xv, false, 600, 545);
                MainForm.ႰႼ();
                return true;
            }
            // On failure the user is told and nothing is saved, so StartChecking does not go on.
            MessageBox.Show(this.mainForm, MessageCaptions.Ⴜ(1958756055, 5), Localizer.gh(1833657858, 1), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }

        public void StartChecking()
        {
            if (this.TryInitialize())
            {
                // Runs only after initialization has succeeded.
                MenuHelper.Ⴃ(241, 137);
            }
        }

        internal void UpdateStatusBar()
        {
            bool enabled = this.mainForm.ႰႰ().ack.Ⴅ;
            // The enabled flag picks between the formatted text and a fixed string, and it is also
            // passed on.
            ႷႼ.Ⴓ(FileNameHelpers.PathSegments.Ⴓ(1376814661, 4), enabled ? FormatCatalog.ႭႣ(MainForm.ႭႳ(), ButtonHelper.Ⴈ(903559889, 3), 235, 142) : StringTable.Ⴐ(710314977, 7), enabled);
        }

        internal void CaptureWindowState()
        {
            Ⴈ settings = this.mainForm.ႰႠ();
            // Location and size are skipped while minimized, so the last normal position is kept,
            // but the window state itself is always stored.
            if (this.mainForm.WindowState != FormWindowState.Minimized)
            {
                settings.Ⴅ = this.mainForm.Location;
                settings.Ⴀ = ႭႠ.Ⴍ(this.mainForm, 360, 296);
            }
            settings.ez = this.mainForm.WindowState;
            settings.fb = this.mainForm.ႷႣ();
            settings.fc = this.mainForm.ႷႰ();
            settings.fg = this.mainForm.ႰႤ().Ⴈ();
            settings.fd = this.mainForm.ႭႼ();
            // The optional control's position and visibility are recorded only when it exists.
            if (this.mainForm.xc != null)
            {
                settings.fa = this.mainForm.xc.Location;
                settings.Ⴄ = this.mainForm.xc.Visible;
            }
            settings.fe = this.mainForm.ႰႨ().ႭႭ();
            settings.ff = this.mainForm.ႰႨ().ႭႳ();
        }

        public void SaveSettings()
        {
            this.mainForm.ႰႠ().Ⴐ();
            this.mainForm.ႰႭ().Ⴓ();
            this.mainForm.ႰႰ().Ⴍ();
            ArrayList list = this.mainForm.ႰႷ().Ⴄ();
            StringBuilder builder = new StringBuilder();
            if (list != null)
            {
                // Each entry has Ⴐ called before its lk flag is read, and only entries with lk set
                // are added.
                foreach (UrlEntry entry in list)
                {
                    entry.Ⴐ();
                    if (entry.lk)
                    {
                        builder.Append(entry.ႭႭ);
                        builder.Append(' ');
                    }
                }
                // TrimEnd with an empty array removes trailing white space, so for values a and b
                // the text "a b " is stored as "a b".
                ႷႷ.Ⴃ(MainForm.xx, ButtonHelper.Ⴈ(903559886, 2), builder.ToString().TrimEnd(new char[0]), 700, 643);
            }

            // This second list is built even when the first list is null, and it includes every
            // entry without filtering.
            builder = new StringBuilder();
            foreach (UrlEntry entry in this.mainForm.ႰႷ().Ⴃ)
            {
                builder.Append(entry.ႭႭ);
                builder.Append(' ');
            }
            MainForm.xx.SetValue(ButtonHelper.Ⴈ(903559874, 2), builder.ToString().TrimEnd(new char[0]));
        }

        internal static bool IsMenuItemChecked(MenuItem item, int key, int check)
        {
            return item.Checked;
        }

        /// <summary>
        /// Control.ProductVersion gives the version of the assembly that contains the control.
        /// </summary>
        internal static string GetProductVersion(Control control, int key, int check)
        {
            return control.ProductVersion;
        }

        internal static FileStream CreateFileStream(string path, int key, int check)
        {
            // File.Create overwrites an existing file and returns an open stream that the caller
            // must close.
            return File.Create(path);
        }

        internal static CheckState GetNewCheckState(ItemCheckEventArgs e, int key, int check)
        {
            // NewValue is the state the item is about to take, not its current state, because the
            // event fires before the change takes effect.
            return e.NewValue;
        }
    }
}
