/*
 * Copies the Enabled state of each of the owner's menu items onto the matching toolbar button, so
 * the toolbar mirrors the menu, and then sets the toolbar caption to the title from the owner's
 * settings. Six buttons are set through ToolBarButtonHelper.SetEnabled, with the menu value read
 * through MenuItemHelper.GetEnabled. The quick-backup button reads through that helper but assigns
 * the property directly, and the last three buttons copy the property directly. The static methods
 * that follow are thin wrappers over single Windows Forms members.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace App.Styling
{
    public class ToolBarStateUpdater : UpdaterBase
    {
        /// <summary>
        /// Holds both the menu items read and the toolbar written; it is set once in the
        /// constructor.
        /// </summary>
        private ApplicationForm owner;

        public ToolBarStateUpdater(ApplicationForm form)
        {
            owner = form;
        }

        /// <summary>
        /// The menu state must already be current when this runs, because each button only copies
        /// the present value of its menu item.
        /// </summary>
        public void UpdateMenuState()
        {
            ToolBarButtonHelper.SetEnabled(owner.toolBar.createButton, MenuItemHelper.GetEnabled(owner.createMenuItem, 913, 953), 90, 33);
            ToolBarButtonHelper.SetEnabled(owner.toolBar.stopSelectedButton, MenuItemHelper.GetEnabled(owner.stopSelectedMenuItem, 587, 611), 839, 828);
            ToolBarButtonHelper.SetEnabled(owner.toolBar.stopButton, MenuItemHelper.GetEnabled(owner.stopMenuItem, 433, 409), 637, 518);
            ToolBarButtonHelper.SetEnabled(owner.toolBar.backupButton, MenuItemHelper.GetEnabled(owner.backupMenuItem, 892, 852), 953, 962);
            ToolBarButtonHelper.SetEnabled(owner.toolBar.restoreButton, MenuItemHelper.GetEnabled(owner.restoreMenuItem, 705, 745), 878, 789);
            ToolBarButtonHelper.SetEnabled(owner.toolBar.startButton, MenuItemHelper.GetEnabled(owner.startMenuItem, 108, 68), 598, 557);
            owner.toolBar.quickBackupButton.Enabled = MenuItemHelper.GetEnabled(owner.quickBackupMenuItem, 989, 1013);
            owner.toolBar.smallWindowButton.Enabled = owner.smallWindowMenuItem.Enabled;
            owner.toolBar.largeWindowButton.Enabled = owner.largeWindowMenuItem.Enabled;
            owner.toolBar.statusButton.Enabled = owner.statusMenuItem.Enabled;
            // The caption is replaced with the configured title on every update, overwriting any
            // text that RefreshPageState placed there.
            owner.toolBar.SetCaption(owner.GetSettings().Display.Title);
        }

        internal static void SetTabIndex(Control control, int index, int token, int check)
        {
            control.TabIndex = index;
        }

        internal static void SetFont(Control control, Font font, int token, int check)
        {
            control.Font = font;
        }

        internal static int AddTreeNode(TreeNodeCollection nodes, TreeNode node, int token, int check)
        {
            // Returns the zero-based index at which TreeNodeCollection.Add placed the node.
            return nodes.Add(node);
        }

        internal static int GetCollectionCount(CollectionBase collection, int token, int check)
        {
            return collection.Count;
        }

        internal static void SetLocation(Control control, Point location, int token, int check)
        {
            control.Location = location;
        }

        internal static object InvokeDelegate(Delegate method, object[] args, int token, int check)
        {
            // DynamicInvoke binds args to the delegate's parameters at run time. A mismatch in
            // count or type throws, and exceptions from the target arrive wrapped in
            // TargetInvocationException.
            return method.DynamicInvoke(args);
        }

        internal static void SetShowUpDown(DateTimePicker picker, bool value, int token, int check)
        {
            // When true, the picker shows spin buttons in place of the drop-down calendar.
            picker.ShowUpDown = value;
        }
    }
}
