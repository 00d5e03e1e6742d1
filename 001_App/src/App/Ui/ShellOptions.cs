/*
 * Keeps nine boolean display options in public fields, each starting as true, and moves them to
 * and from values under the registry key held in MainForm.yp. TrayMenuHandler reacts to clicks on
 * a MainForm's menu items by flipping check marks and showing or hiding parts of that form.
 * LoadOptions and SaveOptions handle the nine options in one fixed sequence, so a failure partway
 * leaves the later options unprocessed. Both classes also carry small static helpers, each making
 * one framework call on its arguments.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace App.Ui{
  public class ShellOptions{
          /// <summary>
          /// These defaults stay in force for any option that LoadOptions does not reach, and
          /// SaveOptions writes whatever the fields hold when it is called.
          /// </summary>
          public bool OptionOne=true;
          public bool OptionTwo=true;
          public bool OptionThree=true;
          public bool OptionFour=true;
          public bool OptionFive=true;
          public bool OptionSix=true;
          public bool OptionSeven=true;

          public bool OptionEight=true;
          public bool OptionNine=true;
          /////
          public void LoadOptions(){
            RegistryKey key=null;
            try
            {
              key=MainForm.yp;
              // Each read falls back to 1 when the name is absent and is cast to int, so a value
              // stored as another type throws InvalidCastException and stops loading there. For
              // example, if the fourth read fails, OptionOne to OptionThree hold stored values
              // while OptionFour onward keep their previous values, which is true on a new
              // instance. OptionSix is read before OptionFive, so a failure at OptionSix also
              // leaves OptionFive unread.
              OptionOne=BoolConverter.Ⴄ((int)key.GetValue(ResourceStrings.ResourceKeys.Ⴐ(1203724501,4),1));
              OptionTwo=BoolConverter.Ⴄ((int)key.GetValue(StringLookup.Ⴓ(1544385380,3),1));
              OptionThree=BoolConverter.Ⴄ((int)key.GetValue(Lookup.Lookup.Ⴅ(1804449133,2),1));
              OptionFour=BoolConverter.Ⴄ((int)key.GetValue(ResourceLookup.ႠႣ(819232598,3),1));
              OptionSix=BoolConverter.Ⴄ((int)key.GetValue(Layout.Ⴜ(1171164970,0),1));
              OptionFive=BoolConverter.Ⴄ((int)key.GetValue(ResourceStrings.ResourceKeys.Ⴐ(1203724484,6),1));
              OptionSeven=BoolConverter.Ⴄ((int)key.GetValue(StringLookup.Ⴓ(1544385393,3),1));
              OptionEight=BoolConverter.Ⴄ((int)key.GetValue(Lookup.Lookup.Ⴅ(1804449095,5),1));
              OptionNine=BoolConverter.Ⴄ((int)key.GetValue(ResourceLookup.ႠႣ(819232635,0),1));
            }
            catch (System.Exception ) { }
          }
          public void SaveOptions(){
            try
            {
              // Writes follow the same sequence as loading. On any exception the remaining options
              // are not written, and a message box shows a fixed text, the exception message and
              // the stack trace.
              MainForm.yp.SetValue(ResourceStrings.ResourceKeys.Ⴐ(1203724496,1),BoolConverter.Ⴃ(OptionOne));
              MainForm.yp.SetValue(StringLookup.Ⴓ(1544385377,6),BoolConverter.Ⴃ(OptionTwo));

              MainForm.yp.SetValue(Lookup.Lookup.Ⴅ(1804449130,5),BoolConverter.Ⴃ(OptionThree));
              MainForm.yp.SetValue(ResourceLookup.ႠႣ(819232592,5),BoolConverter.Ⴃ(OptionFour));
              MainForm.yp.SetValue(Layout.Ⴜ(1171164975,5),BoolConverter.Ⴃ(OptionSix));
              MainForm.yp.SetValue(ResourceStrings.ResourceKeys.Ⴐ(1203724482,0),BoolConverter.Ⴃ(OptionFive));

              MainForm.yp.SetValue(StringLookup.Ⴓ(1544385397,7),BoolConverter.Ⴃ(OptionSeven));
              MainForm.yp.SetValue(Lookup.Lookup.Ⴅ(1804449090,0),BoolConverter.Ⴃ(OptionEight));
              MainForm.yp.SetValue(ResourceLookup.ႠႣ(819232639,4),BoolConverter.Ⴃ(OptionNine));
            }
            catch (System.Exception ex) { MessageBox.Show(MessageText.Ⴜ(396600481,3)+ex.Message+Layout.Ⴜ(1171164985,7)+ex.StackTrace); }
          }

          /// <summary>
          /// This helper and the ones below perform a single property access or call on their first
          /// arguments; keyA and keyB are not read.
          /// </summary>
          internal static Icon GetFormIcon(Form form, int keyA, int keyB){
            return form.Icon;
          }

          internal static void SubscribeSelectionChanged(ComboBox comboBox, EventHandler handler, int keyA, int keyB){
            comboBox.SelectedIndexChanged += handler;
          }

          internal static void SetTransparentColor(ImageList imageList, Color color, int keyA, int keyB){
            imageList.TransparentColor = color;
          }

          /// <summary>
          /// Returns the reference count that Marshal.ReleaseComObject reports after releasing; a
          /// non-COM object makes it throw ArgumentException.
          /// </summary>
          internal static int ReleaseComObjectSafe(object comObject, int keyA, int keyB){
            return Marshal.ReleaseComObject(comObject);
          }

          internal static void SetForeColor(Control control, Color color, int keyA, int keyB){
            control.ForeColor = color;
          }
    }

    public class TrayMenuHandler:FormBase{
        /// <summary>
        /// Set once by the constructor; every handler reads and writes state on this form, so it
        /// must not be null.
        /// </summary>
        protected MainForm mainForm;
        public TrayMenuHandler(MainForm form){
            mainForm=form;
        }

        /// <summary>
        /// 表示フォームのクリックイベントを処理します。
        /// </summary>
        /// <param name="sender">イベントの発生元。</param>
        /// <param name="e">イベントのデータを格納した EventArgs。</param>
        public void OnMenuItemClick(
            object sender, 
            System.EventArgs e)
        {
            // Compares the sender by reference against the three fixed items. Any other sender
            // goes to RebuildMenu, which casts it to MenuItem, so a sender that is not a MenuItem
            // throws InvalidCastException.
            if (sender == this.mainForm.ႨႤ)
            {
                this.SetPopupVisible(true);
            }
            else if (sender == this.mainForm.wz)
            {
                this.SetPanelVisible(true);
            }
            else if (sender == this.mainForm.xa)
            {
                this.SetHelpVisible(true);
            }
            else
            {
                this.RebuildMenu(sender);
            }
        }

        /// <summary>
        /// ウィンドウを表示有効フラグを設定します。
        /// </summary>
        /// <param name="toggle">チェック状態を切り替える場合は true。</param>
        public void SetPopupVisible(
            bool toggle)
        {
            MenuItem item = this.mainForm.ႨႤ;

            // With toggle false the current check mark is only reapplied, which brings the popup
            // in line with a state set elsewhere.
            if (toggle)
            {
                item.Checked = !item.Checked;
            }

            // 表示中ならば表示、非表示ならば非表示にする。
            if (item.Checked)
            {
                // The popup is created once and kept in mainForm.xx, so the setup call below runs
                // only on first creation and later shows and hides reuse the same instance.
                if (this.mainForm.xx == null)
                {
                    this.mainForm.xx = new PopupForm(this.mainForm);
                    ToolStripHelper.Ⴍ(this.mainForm.xx, this.mainForm.ႤႠ() ? ContextMenuBuilder.Ⴀ(this.mainForm.xx) : this.mainForm.ႰႭ().fk, 318, 346);
                }
                this.mainForm.xx.Show();
            }
            else if (this.mainForm.xx != null)
            {
                // When the item is unchecked and no popup exists yet, nothing is created.
                this.mainForm.xx.Hide();
            }
        }


        /// <summary>
        /// サブメニューの選択状態を切り替えます。
        /// </summary>
        /// <param name="selected">選択されたサブメニュー。</param>
        public void RebuildMenu(
            object selected)
        {
            // Clearing every item before checking the selected one leaves exactly one checked
            // item, provided selected belongs to this collection. Otherwise no item in the
            // collection stays checked.
            foreach (MenuItem item in ResourceStrings.Ⴈ(this.mainForm.xb, 936, 926))
            {
                item.Checked = false;
            }

            // 指定したサブメニューだけ、選択状態にする。
            ((MenuItem)selected).Checked = true;

            // Runs only after the check marks have been updated.
            this.mainForm.ႰႠ().Ⴈ(this.mainForm.ႤႼ());
        }


        /// <summary>
        /// パネルの表示状態を設定します。
        /// </summary>
        /// <param name="toggle">チェック状態を切り替える場合は true。</param>
        public void SetPanelVisible(
            bool toggle)
        {
            MenuItem item = this.mainForm.wz;
            if (toggle)
            {
                item.Checked = !item.Checked;
            }

            // Visibility simply follows the check mark, so a call with false resyncs the panel
            // with the menu.
            this.mainForm.xu.Visible = item.Checked;
        }


        /// <summary>
        /// バーの表示状態を設定します。
        /// </summary>
        /// <param name="toggle">チェック状態を切り替える場合は true。</param>
        public void SetHelpVisible(
            bool toggle)
        {
            MenuItem item = this.mainForm.xa;
            if (toggle)
            {
                item.Checked = !item.Checked;
            }
            // Visibility is set first, and the call on mainForm.ႰႣ() runs after it.
            this.mainForm.ႰႷ().Visible = item.Checked;
            this.mainForm.ႰႣ().Ⴐ();
        }

        internal static object InvokeMemberWrapper(Type type, string name, BindingFlags flags, Binder binder, object target, object[] args, int keyA, int keyB)
        {
            // Exceptions thrown by the invoked member arrive wrapped in TargetInvocationException.
            return type.InvokeMember(name, flags, binder, target, args);
        }

        internal static int AddItem(ArrayList list, object item, int keyA, int keyB)
        {
            // Returns the index assigned by ArrayList.Add, which equals the list's count before
            // the add.
            return list.Add(item);
        }

        internal static void AddItems(ArrayList list, ICollection items, int keyA, int keyB)
        {
            // Appends in the collection's enumeration order; a null collection throws
            // ArgumentNullException.
            list.AddRange(items);
        }

        internal static TreeNodeCollection GetChildNodes(TreeNode node, int keyA, int keyB)
        {
            // Returns the node's own child collection, so adding or removing through it changes
            // the tree.
            return node.Nodes;
        }

        internal static string DecodeText(Encoding encoding, byte[] bytes, int index, int count, int keyA, int keyB)
        {
            // Throws ArgumentOutOfRangeException when index and count reach past the array, for
            // example a 10-byte array with index 8 and count 4.
            return encoding.GetString(bytes, index, count);
        }
    }
}
