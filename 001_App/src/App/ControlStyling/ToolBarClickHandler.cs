/*
 * Routes toolbar button clicks to command groups on a shared host context, and provides small
 * static helpers that each perform one Windows Forms operation only when two integer arguments
 * pass a check. The click handler resolves the clicked button through a lookup and compares it by
 * reference against the host's toolbar buttons in a fixed order, then calls the matching command.
 * The reset button instead resets host state and then pushes a button state back onto the toolbar.
 * Each helper computes key2 XOR key1 and acts only on one specific result, otherwise doing nothing
 * or returning the type's default.
 */
using System;
using System.Windows.Forms;

namespace App.ControlStyling
{
    public class ToolBarClickHandler
    {
        /// <summary>
        /// Set once by the constructor; every click and reset dereferences it without a check, so a
        /// null context throws on first use.
        /// </summary>
        HostContext host;

        public ToolBarClickHandler(HostContext context)
        {
            host = context;
        }

        public void OnToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The incoming sender is overwritten with the lookup result, so matching depends on
            // that lookup and not on which control raised the event.
            sender = TypeResolver.ControlLookup.GetButton(e, 556, 619);
            // First reference match wins; a result equal to none of the thirteen buttons falls
            // through every branch and does nothing.
            if (sender == host.ToolBar.Button1)
            {
                host.MainCommands.Run();
            }
            else
            {
                if (sender == host.ToolBar.Button2)
                {
                    host.ListCommands.RunPrimary();
                }
                else
                {
                    if (sender == host.ToolBar.Button3)
                    {
                        host.ListCommands.RunSecondary();
                    }
                    else
                    {
                        if (sender == host.ToolBar.Button4)
                        {
                            host.ItemCommands.Open();
                        }
                        else
                        {
                            if (sender == host.ToolBar.Button5)
                            {
                                host.ItemCommands.Run();
                            }
                            else
                            {
                                if (sender == host.ToolBar.Button6)
                                {
                                    host.ListCommands.Run();
                                }
                                else
                                {
                                    if (sender == host.ToolBar.Button7)
                                    {
                                        host.ItemCommands.Save(false);
                                    }
                                    else
                                    {
                                        if (sender == host.ToolBar.Button8)
                                        {
                                            host.OptionCommands.Run();
                                        }
                                        else
                                        {
                                            if (sender == host.ToolBar.Button9)
                                            {
                                                host.OptionCommands.RunSecondary();
                                            }
                                            else
                                            {
                                                // Handled locally instead of through a command
                                                // group; see ResetToolBar.
                                                if (sender == host.ToolBar.ResetButton)
                                                {
                                                    ResetToolBar();
                                                }
                                                else
                                                {
                                                    if (sender == host.ToolBar.Button11)
                                                    {
                                                        host.PanelCommands.Toggle();
                                                    }
                                                    else
                                                    {
                                                        if (sender == host.ToolBar.Button12)
                                                        {
                                                            host.ListCommands.Open(false);
                                                        }
                                                        else
                                                        {
                                                            if (sender == host.ToolBar.Button13)
                                                            {
                                                                host.ListCommands.Apply(false);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Host state is reset first, so the state read from the reset button is taken after the
        /// reset and then applied to the toolbar.
        /// </summary>
        public void ResetToolBar()
        {
            host.ResetState();
            host.ToolBar.SetState(FormHelper.GetButtonState(host.ToolBar.ResetButton, 496, 489));
        }

        /// <summary>
        /// Sets Height only when key2 XOR key1 is 49, e.g. key1 = 16 and key2 = 33 gives 49; any
        /// other pair leaves size unchanged. Because size is passed by ref, the caller's own struct
        /// is modified.
        /// </summary>
        internal static void SetHeight(ref System.Drawing.Size size, int height, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 49:
                    size.Height = height;
                    break;
            }
        }

        /// <summary>
        /// Activates the form only when the XOR is 49; otherwise nothing happens.
        /// </summary>
        internal static void ActivateForm(System.Windows.Forms.Form form, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 49:
                    form.Activate();
                    break;
            }
        }

        /// <summary>
        /// Returns list.Count when the XOR is 1, e.g. key1 = 6 and key2 = 7; any other pair returns
        /// 0, which looks the same as an empty list.
        /// </summary>
        internal static int GetListCount(System.Collections.ArrayList list, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 1:
                    return list.Count;
            }
            return default;
        }

        /// <summary>
        /// Returns text with every oldChar replaced when the XOR is 1; otherwise returns null, the
        /// default for string.
        /// </summary>
        internal static string ReplaceText(string text, char oldChar, char newChar, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 1:
                    return text.Replace(oldChar, newChar);
            }
            return default;
        }

        /// <summary>
        /// Sets ItemHeight only when the XOR is 1; otherwise the tree is untouched.
        /// </summary>
        internal static void SetItemHeight(System.Windows.Forms.TreeView tree, int height, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 1:
                    tree.ItemHeight = height;
                    break;
            }
        }

        /// <summary>
        /// Shows a message box owned by owner only when the XOR is 108; otherwise no box appears
        /// and DialogResult.None, the enum's default, is returned.
        /// </summary>
        internal static System.Windows.Forms.DialogResult ShowMessage(System.Windows.Forms.IWin32Window owner, string text, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 108:
                    return System.Windows.Forms.MessageBox.Show(owner, text);
            }
            return default;
        }

        /// <summary>
        /// Returns args.Index when the XOR is 64; otherwise returns 0, which is also a valid index,
        /// so a failed check looks like the first item.
        /// </summary>
        internal static int GetCheckedIndex(System.Windows.Forms.ItemCheckEventArgs args, int key1, int key2)
        {
            switch (key2 ^ key1)
            {
                case 64:
                    return args.Index;
            }
            return default;
        }
    }
}
