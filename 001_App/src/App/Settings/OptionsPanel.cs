/*
 * Shows a preferences page of check boxes in four group boxes, filled from a PreferencesStore and
 * written back to it. The constructor builds the controls, copies the stored values into them and
 * applies flat styling. Reset repeats that copy, and Read pushes the check states back into the
 * same store object and returns it. Two hide options are the inverse of the store's visible flags,
 * and in the Free edition a click or key press on either shows a restriction notice and clears the
 * box. Read also sets the settings form's tray icon and can restore its window.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace App.Settings
{
    public class OptionsPanel : UserControl, IDataSource
    {
        /// <summary>
        /// Read writes the check states back into this object and returns it.
        /// </summary>
        private readonly PreferencesStore preferences;
        /// <summary>
        /// Through GetSettings this gives the edition state, tray icon and window that Read and the
        /// restriction notice use.
        /// </summary>
        private readonly PreferencesForm preferencesForm;
        private readonly Container components = null;

        private GroupBox hideGroupBox;

        private GroupBox gridGroupBox;
        private GroupBox saveGroupBox;

        private GroupBox miscGroupBox;
        private CheckBox gridVisibleCheckBox;
        private CheckBox rulerVisibleCheckBox;
        private CheckBox snapToGridCheckBox;
        private CheckBox wordWrapCheckBox;
        private CheckBox recentLimitCheckBox;
        private CheckBox zoomLevelCheckBox;
        private CheckBox autoSaveCheckBox;

        private CheckBox hideStatusBarCheckBox;
        private CheckBox hideToolbarCheckBox;

        public OptionsPanel(PreferencesStore store, PreferencesForm form)
        {
            preferences = store;
            preferencesForm = form;
            // The controls must exist before LoadValues sets their Checked values, which replace
            // the designer's default of true.
            InitializeComponent();
            LoadValues();
            FlatStyler.ApplyFlatStyleToControls(Controls);
            GC.Collect();
        }

        private void LoadValues()
        {
            autoSaveCheckBox.Checked = preferences.AutoSave;
            // The hide boxes hold the inverse of the visible flags, so a visible status bar shows
            // as an unchecked box.
            hideStatusBarCheckBox.Checked = !preferences.StatusBarVisible;
            hideToolbarCheckBox.Checked = !preferences.ToolbarVisible;
            snapToGridCheckBox.Checked = preferences.SnapToGrid;
            gridVisibleCheckBox.Checked = preferences.GridVisible;
            rulerVisibleCheckBox.Checked = preferences.RulerVisible;
            zoomLevelCheckBox.Checked = preferences.ZoomLevel;
            wordWrapCheckBox.Checked = preferences.WordWrap;
            recentLimitCheckBox.Checked = preferences.RecentLimit;
        }

        /// <summary>
        /// Discards unsaved edits by copying the stored values back into the boxes.
        /// </summary>
        public void Reset()
        {
            LoadValues();
        }

        public object Read()
        {
            preferences.AutoSave = autoSaveCheckBox.Checked;
            // In the Free edition both bars are stored as visible whatever the boxes say;
            // otherwise a checked hide box stores false.
            preferences.ToolbarVisible = MainForm2.EditionKind.Free == preferencesForm.GetSettings().CurrentState || !hideToolbarCheckBox.Checked;
            preferences.StatusBarVisible = MainForm2.EditionKind.Free == preferencesForm.GetSettings().CurrentState || !hideStatusBarCheckBox.Checked;
            preferences.SnapToGrid = snapToGridCheckBox.Checked;
            preferences.GridVisible = gridVisibleCheckBox.Checked;
            preferences.RulerVisible = rulerVisibleCheckBox.Checked;
            preferences.ZoomLevel = zoomLevelCheckBox.Checked;
            preferences.WordWrap = wordWrapCheckBox.Checked;
            // The tray icon's visibility follows the WordWrap setting, and when that setting is
            // off RestoreWindow is also called on the settings form.
            preferencesForm.GetSettings().TrayIcon.Visible = preferences.WordWrap;
            if (!preferences.WordWrap) preferencesForm.GetSettings().RestoreWindow();
            preferences.RecentLimit = recentLimitCheckBox.Checked;
            return preferences;
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }

        #region Code

        private void InitializeComponent()
        {
            hideGroupBox = new GroupBox();
            hideStatusBarCheckBox = new CheckBox();
            hideToolbarCheckBox = new CheckBox();
            gridGroupBox = new GroupBox();
            rulerVisibleCheckBox = new CheckBox();
            gridVisibleCheckBox = new CheckBox();
            saveGroupBox = new GroupBox();
            autoSaveCheckBox = new CheckBox();
            snapToGridCheckBox = new CheckBox();
            miscGroupBox = new GroupBox();
            zoomLevelCheckBox = new CheckBox();
            recentLimitCheckBox = new CheckBox();
            wordWrapCheckBox = new CheckBox();
            hideGroupBox.SuspendLayout();
            gridGroupBox.SuspendLayout();
            saveGroupBox.SuspendLayout();
            miscGroupBox.SuspendLayout();
            SuspendLayout();
            //
            // hideGroupBox
            //
            hideGroupBox.Controls.AddRange(new Control[] {hideStatusBarCheckBox, hideToolbarCheckBox});
            hideGroupBox.FlatStyle = FlatStyle.System;
            hideGroupBox.Location = new Point(10, 10);
            hideGroupBox.Name = IconHelper.DecodeStringB(604082483, 2);
            hideGroupBox.Size = new Size(375, 68);
            hideGroupBox.TabIndex = 0;
            hideGroupBox.TabStop = false;
            hideGroupBox.Text = AboutForm.DecodeString(2059392055, 6);
            //
            // hideStatusBarCheckBox
            //
            hideStatusBarCheckBox.Checked = true;
            hideStatusBarCheckBox.CheckState = CheckState.Checked;
            hideStatusBarCheckBox.FlatStyle = FlatStyle.System;
            hideStatusBarCheckBox.Location = new Point(10, 43);
            hideStatusBarCheckBox.Name = CategoryController.DecodeString(1952355837, 0);
            hideStatusBarCheckBox.Size = new Size(355, 18);
            hideStatusBarCheckBox.TabIndex = 2;
            hideStatusBarCheckBox.Text = IconHelper.DecodeStringA(523395456, 1);
            hideStatusBarCheckBox.KeyDown += OnHideStatusBarKeyDown;
            hideStatusBarCheckBox.MouseDown += OnHideStatusBarMouseDown;
            //
            // hideToolbarCheckBox
            //
            hideToolbarCheckBox.Checked = true;
            hideToolbarCheckBox.CheckState = CheckState.Checked;
            hideToolbarCheckBox.FlatStyle = FlatStyle.System;
            hideToolbarCheckBox.Location = new Point(10, 20);
            hideToolbarCheckBox.Name = MessageDialog.DecryptString(299654913, 4);
            hideToolbarCheckBox.Size = new Size(355, 18);
            hideToolbarCheckBox.TabIndex = 1;
            hideToolbarCheckBox.Text = CategoryController.DecodeString(1952355586, 7);
            hideToolbarCheckBox.KeyDown += OnHideToolbarKeyDown;
            hideToolbarCheckBox.MouseDown += OnHideToolbarMouseDown;
            //
            // gridGroupBox
            //
            gridGroupBox.Controls.AddRange(new Control[] {rulerVisibleCheckBox, gridVisibleCheckBox});
            gridGroupBox.FlatStyle = FlatStyle.System;
            gridGroupBox.Location = new Point(10, 83);
            gridGroupBox.Name = FlatStyler.DecodeString(1343916939, 0);
            gridGroupBox.Size = new Size(375, 68);
            gridGroupBox.TabIndex = 1;
            gridGroupBox.TabStop = false;
            gridGroupBox.Text = MessageDialog.DecryptString(299654954, 6);
            //
            // rulerVisibleCheckBox
            //
            rulerVisibleCheckBox.Checked = true;
            rulerVisibleCheckBox.CheckState = CheckState.Checked;
            rulerVisibleCheckBox.FlatStyle = FlatStyle.System;
            rulerVisibleCheckBox.Location = new Point(10, 43);
            rulerVisibleCheckBox.Name = IconHelper.DecodeStringA(523395682, 5);
            rulerVisibleCheckBox.Size = new Size(355, 18);
            rulerVisibleCheckBox.TabIndex = 1;
            rulerVisibleCheckBox.Text = MenuController.GetPooledString(1057608656, 6);
            //
            // gridVisibleCheckBox
            //
            gridVisibleCheckBox.Checked = true;
            gridVisibleCheckBox.CheckState = CheckState.Checked;
            gridVisibleCheckBox.FlatStyle = FlatStyle.System;
            gridVisibleCheckBox.Location = new Point(10, 20);
            gridVisibleCheckBox.Name = SettingsPanel.DecodeString(459484948, 2);
            gridVisibleCheckBox.Size = new Size(355, 18);
            gridVisibleCheckBox.TabIndex = 0;
            gridVisibleCheckBox.Text = IconHelper.DecodeStringB(604083965, 5);
            //
            // saveGroupBox
            //
            saveGroupBox.Controls.AddRange(new Control[] {autoSaveCheckBox, snapToGridCheckBox});
            saveGroupBox.FlatStyle = FlatStyle.System;
            saveGroupBox.Location = new Point(10, 156);
            saveGroupBox.Name = AboutForm.DecodeString(2059392028, 8);
            saveGroupBox.Size = new Size(375, 68);
            saveGroupBox.TabIndex = 2;
            saveGroupBox.TabStop = false;
            saveGroupBox.Text = IconHelper.DecodeStringA(523395655, 2);
            //
            // autoSaveCheckBox
            //
            autoSaveCheckBox.Checked = true;
            autoSaveCheckBox.CheckState = CheckState.Checked;
            autoSaveCheckBox.FlatStyle = FlatStyle.System;
            autoSaveCheckBox.Location = new Point(10, 43);
            autoSaveCheckBox.Name = EditorForm.GetText(1575952871, 6);
            autoSaveCheckBox.Size = new Size(355, 18);
            autoSaveCheckBox.TabIndex = 1;
            autoSaveCheckBox.Text = SettingsPanel.DecodeString(459484983, 3);
            //
            // snapToGridCheckBox
            //
            snapToGridCheckBox.Checked = true;
            snapToGridCheckBox.CheckState = CheckState.Checked;
            snapToGridCheckBox.FlatStyle = FlatStyle.System;
            snapToGridCheckBox.Location = new Point(10, 20);
            snapToGridCheckBox.Name = FlatStyler.DecodeString(1343916934, 1);
            snapToGridCheckBox.Size = new Size(355, 18);
            snapToGridCheckBox.TabIndex = 0;
            snapToGridCheckBox.Text = FontHelper.ColumnWidthSetter.DecodeString(703790872, 7);
            //
            // miscGroupBox
            //
            miscGroupBox.Controls.AddRange(new Control[] {zoomLevelCheckBox, recentLimitCheckBox, wordWrapCheckBox});
            miscGroupBox.FlatStyle = FlatStyle.System;
            miscGroupBox.Location = new Point(10, 229);
            miscGroupBox.Name = MessageDialog.DecryptString(299655007, 3);
            miscGroupBox.Size = new Size(375, 92);
            miscGroupBox.TabIndex = 3;
            miscGroupBox.TabStop = false;
            miscGroupBox.Text = MenuController.GetPooledString(1057608690, 7);
            //
            // zoomLevelCheckBox
            //
            zoomLevelCheckBox.Checked = true;
            zoomLevelCheckBox.CheckState = CheckState.Checked;
            zoomLevelCheckBox.FlatStyle = FlatStyle.System;
            zoomLevelCheckBox.Location = new Point(10, 65);
            zoomLevelCheckBox.Name = SettingsPanel.DecodeString(459485136, 3);
            zoomLevelCheckBox.Size = new Size(355, 18);
            zoomLevelCheckBox.TabIndex = 2;
            zoomLevelCheckBox.Text = IconHelper.DecodeStringB(604083936, 7);
            //
            // recentLimitCheckBox
            //
            recentLimitCheckBox.Checked = true;
            recentLimitCheckBox.CheckState = CheckState.Checked;
            recentLimitCheckBox.FlatStyle = FlatStyle.System;
            recentLimitCheckBox.Location = new Point(10, 43);
            recentLimitCheckBox.Name = FontHelper.ColumnWidthSetter.DecodeString(703791048, 1);
            recentLimitCheckBox.Size = new Size(355, 18);
            recentLimitCheckBox.TabIndex = 1;
            recentLimitCheckBox.Text = AboutForm.DecodeString(2059392007, 7);
            //
            // wordWrapCheckBox
            //
            wordWrapCheckBox.Checked = true;
            wordWrapCheckBox.CheckState = CheckState.Checked;
            wordWrapCheckBox.FlatStyle = FlatStyle.System;
            wordWrapCheckBox.Location = new Point(10, 20);
            wordWrapCheckBox.Name = CategoryController.DecodeString(1952355667, 4);
            wordWrapCheckBox.Size = new Size(355, 18);
            wordWrapCheckBox.TabIndex = 0;
            wordWrapCheckBox.Text = IconHelper.DecodeStringA(523395669, 0);
            //
            // OptionsPanel
            //
            Controls.AddRange(new Control[] {miscGroupBox, saveGroupBox, gridGroupBox, hideGroupBox});
            Name = FontHelper.ColumnWidthSetter.DecodeString(703791020, 5);
            Size = new Size(400, 350);
            hideGroupBox.ResumeLayout(false);
            gridGroupBox.ResumeLayout(false);
            saveGroupBox.ResumeLayout(false);
            miscGroupBox.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void ShowRestrictedNotice(CheckBox checkBox)
        {
            // Outside the Free edition this returns at once and changes nothing. In the Free
            // edition the notice is shown modally, owned by the settings form, and the box is then
            // unchecked.
            if (MainForm2.EditionKind.Free != preferencesForm.GetSettings().CurrentState) return;
            new Notice(Notice.NoticeKind.FeatureRestricted).ShowDialog(preferencesForm.GetSettings());
            checkBox.Checked = false;
        }

        private void OnHideToolbarMouseDown(object sender, MouseEventArgs e)
        {
            ShowRestrictedNotice(hideToolbarCheckBox);
        }

        private void OnHideStatusBarMouseDown(object sender, MouseEventArgs e)
        {
            ShowRestrictedNotice(hideStatusBarCheckBox);
        }

        private void OnHideToolbarKeyDown(object sender, KeyEventArgs e)
        {
            // Key presses take the same path as a mouse press; the handler ignores its arguments,
            // so nulls are passed.
            OnHideToolbarMouseDown(null, null);
        }

        private void OnHideStatusBarKeyDown(object sender, KeyEventArgs e)
        {
            OnHideStatusBarMouseDown(null, null);
        }

        #endregion

        internal static void RotateImage(Image image, RotateFlipType rotateFlipType, int key, int check)
        {
            image.RotateFlip(rotateFlipType);
        }

        /// <summary>
        /// Joins the three strings in order; key and check do not change the result.
        /// </summary>
        internal static string ConcatStrings(string first, string second, string third, int key, int check)
        {
            return first + second + third;
        }

        internal static void SetListViewOptions(ListView listView, bool value, int key, int check)
        {
            // The two trailing arguments pick the property: when check XOR key is 38 (for example
            // key 0, check 38) CheckBoxes is set, and any other pair sets FullRowSelect.
            if ((check ^ key) == 38)
                listView.CheckBoxes = value;
            else
                listView.FullRowSelect = value;
        }

        internal static void SetListViewBorder(ListView listView, BorderStyle borderStyle, int key, int check)
        {
            listView.BorderStyle = borderStyle;
        }

        internal static string GetNodeText(TreeNode node, int key, int check)
        {
            return node.Text;
        }

        internal static void DisposeComponent(Component component, int key, int check)
        {
            component.Dispose();
        }
    }
}
