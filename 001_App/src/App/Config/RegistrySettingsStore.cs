/*
 * Holds nine boolean options, all starting as true, and moves them to and from the RegistryKey
 * held in MainForm.xw. LoadSettings reads each stored integer and passes it through
 * RegistryHelper, and SaveSettings writes each flag through RegistryHelper. Both methods use the
 * same key, so it has to be set before either runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Config
{
    public class RegistrySettingsStore
    {
        /// <summary>
        /// The flags keep their current values when a load stops early, so any flag a failed load
        /// did not reach stays true or keeps whatever it was last set to.
        /// </summary>
        public bool FlagOne = true;
        public bool FlagTwo = true;
        public bool FlagThree = true;
        public bool FlagFour = true;
        public bool FlagFive = true;
        public bool FlagSix = true;
        public bool FlagSeven = true;
        public bool FlagEight = true;
        public bool FlagNine = true;
        public void LoadSettings()
        {
            try
            {
                // Each GetValue passes 1 as its default, so a missing value is read as 1. A stored
                // value that is not an integer makes the (int) cast throw, and the empty catch
                // then ends the load with that flag and every later one unchanged.
                RegistryKey key = MainForm.xw;
                this.FlagOne = RegistryHelper.Ⴍ((int)key.GetValue(ComponentNames.Ⴃ(503592424, 6), 1));
                this.FlagTwo = RegistryHelper.Ⴍ((int)key.GetValue(MainMenuController.DecodeText(2010105186, 0), 1));
                this.FlagThree = RegistryHelper.Ⴍ((int)key.GetValue(FileNameHelpers.PathSegments.Ⴓ(1376813279, 3), 1));
                this.FlagFour = RegistryHelper.Ⴍ((int)key.GetValue(FormatCatalog.Ⴜ(1273091909, 0), 1));
                // FlagSix is read before FlagFive, so if reading FlagSix throws, FlagFive also
                // keeps its previous value.
                this.FlagSix = RegistryHelper.Ⴍ((int)key.GetValue(StringTable.Ⴐ(710315700, 7), 1));
                this.FlagFive = RegistryHelper.Ⴍ((int)key.GetValue(ComponentNames.Ⴃ(503592444, 1), 1));
                this.FlagSeven = RegistryHelper.Ⴍ((int)key.GetValue(MainMenuController.DecodeText(2010105202, 3), 1));
                this.FlagEight = RegistryHelper.Ⴍ((int)key.GetValue(FileNameHelpers.PathSegments.Ⴓ(1376813295, 6), 1));
                this.FlagNine = RegistryHelper.Ⴍ((int)key.GetValue(FormatCatalog.Ⴜ(1273092021, 2), 1));
            }
            catch (Exception) { }
        }
        public void SaveSettings()
        {
            try
            {
                // If one SetValue throws, the values written before it stay in the registry and
                // the flags after it are not written.
                MainForm.xw.SetValue(ComponentNames.Ⴃ(503592428, 2), RegistryHelper.Ⴅ(this.FlagOne));
                MainForm.xw.SetValue(MainMenuController.DecodeText(2010105187, 1), RegistryHelper.Ⴅ(this.FlagTwo));
                MainForm.xw.SetValue(FileNameHelpers.PathSegments.Ⴓ(1376813277, 1), RegistryHelper.Ⴅ(this.FlagThree));
                MainForm.xw.SetValue(FormatCatalog.Ⴜ(1273091908, 1), RegistryHelper.Ⴅ(this.FlagFour));
                MainForm.xw.SetValue(StringTable.Ⴐ(710315703, 4), RegistryHelper.Ⴅ(this.FlagSix));
                MainForm.xw.SetValue(ComponentNames.Ⴃ(503592437, 8), RegistryHelper.Ⴅ(this.FlagFive));
                MainForm.xw.SetValue(MainMenuController.DecodeText(2010105205, 4), RegistryHelper.Ⴅ(this.FlagSeven));
                MainForm.xw.SetValue(FileNameHelpers.PathSegments.Ⴓ(1376813291, 2), RegistryHelper.Ⴅ(this.FlagEight));
                MainForm.xw.SetValue(FormatCatalog.Ⴜ(1273092017, 6), RegistryHelper.Ⴅ(this.FlagNine));
            }
            catch (Exception ex)
            {
                // A save failure is shown to the user as a message box holding the exception
                // message and stack trace, and is not rethrown.
                MessageBox.Show(MessageCaptions.Ⴜ(1958756207, 4) + ex.Message + MainMenuController.DecodeText(2010104431, 7) + ex.StackTrace);
            }
        }
        internal static void SetGroupBoxTabStop(GroupBox box, bool tabStop, int key1, int key2){ box.TabStop = tabStop; }
        /// <summary>
        /// Substring throws ArgumentOutOfRangeException when startIndex is past the end of text,
        /// and returns an empty string when it equals the length.
        /// </summary>
        internal static string SubstringFrom(string text, int startIndex, int key1, int key2){return text.Substring(startIndex);}
        internal static void SetDropDownStyle(ComboBox box, ComboBoxStyle style, int key1, int key2){box.DropDownStyle = style;}
        internal static ListViewItem.ListViewSubItemCollection GetSubItems(ListViewItem item, int key1, int key2){return item.SubItems;}
        internal static string ConcatObjects(object[] values, int key1, int key2){return string.Concat(values);}
        /// <summary>
        /// The form runs modally: the call returns only after the form closes, giving the
        /// DialogResult it closed with.
        /// </summary>
        internal static DialogResult ShowFormDialog(Form form, int key1, int key2){return form.ShowDialog();}
        internal static void SetAutoScaleBaseSize(Form form, Size value, int key1, int key2){form.AutoScaleBaseSize = value;}
        internal static void SetStartPosition(Form form, FormStartPosition value, int key1, int key2){form.StartPosition = value;}
        internal static int HandleToInt(IntPtr handle, int key1, int key2){ return (int)handle; }
    }
}
