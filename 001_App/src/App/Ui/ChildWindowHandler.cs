/*
 * Routes window menu clicks to a help link or to one lazily created child form shown in maximized
 * or restored mode. Both modes funnel through SetWindowMode, which creates the form on first use,
 * then resets it and applies the mode on every call.
 */
namespace App.Ui;

using System.Windows.Forms;

using System.Diagnostics;

public class ChildWindowHandler
{
    private MainForm mainForm;
    
    /// <summary>
    /// Null until the first SetWindowMode call, then reused.
    /// </summary>
    private ChildForm childForm = null;
    
    public ChildWindowHandler(MainForm mainForm)
    {
        this.mainForm = mainForm;
    }

    /// <summary>
    /// Senders matching none of the three menu items are ignored.
    /// </summary>
    public void OnWindowMenuClick( object sender, System.EventArgs e)
    {
        if (sender == mainForm.helpMenuItem)
        {
            OpenHelpLink();
        }
        else
        if (sender == mainForm.maximizedWindowMenuItem)
        {
            this.ShowMaximizedWindow();
        }
        else
        if (sender == mainForm.restoredWindowMenuItem)
        {
            this.ShowRestoredWindow();
        }

    }

    public static void OpenHelpLink()
    {
        // Exceptions from the launch are swallowed.
        try
        {
            Process.Start(StringHelper.Concat(StringHelper.GetText(466, 488), Lookup.Lookup.GetText(1804449510, 2), 351, 366));
        }
        catch
        {
        }
    }
    
    public void ShowMaximizedWindow()
    {
        this.SetWindowMode(ChildForm.ChildFormMode.Maximized);
    }    

    public void ShowRestoredWindow()
    {
        this.SetWindowMode(ChildForm.ChildFormMode.Restored);
    }

    public void SetWindowMode( ChildForm.ChildFormMode mode)
    {
        bool created = false;

        if (childForm == null)
        {
            childForm = new ChildForm(mainForm.GetSettings(), mainForm);
            created = true;
        }

        childForm.ResetState();
        
        childForm.SetMode(mode);

        // Only the creating call, with the main form visible and not minimized, takes this owner
        // path and returns early; every other call centers, shows and activates the existing form.
        if (created
            && VisibilityHelper.IsVisible(mainForm, 32, 60)
            && MouseHelper.GetWindowState(mainForm, 115, 28) != FormWindowState.Minimized)
        {
            RectangleCalc.ShowWithOwner(childForm, mainForm, 879, 821);
            ImageListProvider.HideWindow(mainForm, 800, 862);
            CloseHelper.CloseWindow(mainForm, 316, 325);
            return;
        }

        childForm.StartPosition = FormStartPosition.CenterScreen;
        childForm.Show();
        childForm.Activate();
        childForm.BringToFront();
    }
}
