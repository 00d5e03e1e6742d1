/*
 * Dispatches toolbar button clicks to the main form's handlers and hosts small static wrappers
 * used elsewhere. OnToolBarButtonClick identifies the button from the event arguments and runs at
 * most one action through an if/else chain; ReloadToolbar refreshes settings and re-reads the
 * show-text toggle. Each static helper first checks a key pair and then performs a single property
 * set or call.
 */
namespace App.Ui;

using System.Text;
using System.Windows.Forms;

public class ToolBarHandler
{
    private MainForm mainForm;
    
    public ToolBarHandler(MainForm mainForm)
    {
        this.mainForm = mainForm;
    }

    public void OnToolBarButtonClick( object sender, ToolBarButtonClickEventArgs e)
    {
        // The incoming sender is replaced, so the comparisons below use the button taken from the
        // event arguments rather than whatever raised the event.
        sender = SystemUtilities.GetClickedButton(e, 948, 916);

        // A button matching no branch does nothing.
        if (sender == this.mainForm.toolBar.addButton)
        {
            this.mainForm.addHandler.AddNew();
        }
        else


        if (sender == this.mainForm.toolBar.startButton)
        {
            this.mainForm.itemHandler.Start();
        }
        else

        if (sender == this.mainForm.toolBar.stopButton)
        {
            this.mainForm.itemHandler.Stop();

        }
        else

        if (sender == this.mainForm.toolBar.startQueueButton)
        {
            this.mainForm.queueHandler.StartQueue();

        }
        else

        if (sender == this.mainForm.toolBar.stopQueueButton)
        {
            this.mainForm.queueHandler.StopQueue();

        }
        else

        if (sender == this.mainForm.toolBar.removeButton)
        {
            this.mainForm.itemHandler.Remove();

        }
        else

        if (sender == this.mainForm.toolBar.queueSettingsButton)
        {
            this.mainForm.queueHandler.EditQueue(false);

        }
        else

        if (sender == this.mainForm.toolBar.restoredWindowButton)
        {
            this.mainForm.childWindowHandler.ShowRestoredWindow();

        }
        else

        if (sender == this.mainForm.toolBar.maximizedWindowButton)
        {
            this.mainForm.childWindowHandler.ShowMaximizedWindow();

        }
        else

        if (sender == this.mainForm.toolBar.showTextButton)
        {
            this.ReloadToolbar();

        }
        else

        if (sender == this.mainForm.toolBar.optionsButton)
        {
            this.mainForm.optionsHandler.ShowOptions();

        }
        else

        if (sender == this.mainForm.toolBar.startAllButton)
        {
            this.mainForm.itemHandler.StartAll(false);

        }
        else

        if (sender == this.mainForm.toolBar.startSelectedButton)
        {
            this.mainForm.itemHandler.Start(false);

        }
    }

    public void ReloadToolbar()
    {
        this.mainForm.UpdateToolBarSettings();
        // Runs after UpdateToolBarSettings so the text display follows the show-text button's
        // current pushed state.
        this.mainForm.toolBar.SetShowText(ButtonStateQuery.IsPushed(this.mainForm.toolBar.showTextButton, 33, 2));
    }

    internal static StringBuilder AppendText(StringBuilder builder, string text, int key1, int key2)
    {
        // Requires key1 XOR key2 to equal 81 or the call never returns.
        while ((key2 ^ key1) != 81)
        {
        }
        return builder.Append(text);
    }

    internal static bool IsMenuEnabled(MenuItem menuItem, int key1, int key2)
    {
        // The loop body is empty, so a key pair whose XOR is not 42 blocks forever; for example
        // MenuStateSync passes 931 and 905, which XOR to 42.
        while ((key2 ^ key1) != 42)
        {
        }
        return menuItem.Enabled;
    }

    internal static void SetColorDepth(ImageList imageList, ColorDepth colorDepth, int key1, int key2)
    {
        while ((key2 ^ key1) != 72)
        {
        }
        imageList.ColorDepth = colorDepth;
    }

    internal static void SetTag(Control control, object tag, int key1, int key2)
    {
        while ((key2 ^ key1) != 92)
        {
        }
        control.Tag = tag;
    }
}
