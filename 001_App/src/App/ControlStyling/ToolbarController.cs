/*
 * Routes toolbar clicks to actions on the host form. The click handler works out which button was
 * pressed, compares it by reference against the host's buttons and calls the matching host member.
 * The zoom button instead re-runs RefreshButtons, which updates the host and the zoom toggle
 * state.
 */
using System.Windows.Forms;
namespace App.ControlStyling
{
public class ToolbarController{	private HostForm hostForm;
	public ToolbarController(HostForm hostForm){		this.hostForm = hostForm;	}
	public void OnToolbarButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e){
		// The incoming sender is replaced by the button that GetClickedButton returns. Each check
		// below returns once it matches, so at most one action runs, and an unmatched button does
		// nothing.
		sender = NavigationToolBar.GetClickedButton(e, 0, 118);
		if ((sender == this.hostForm.xi.NewButton))		{			this.hostForm.xm.Ⴄ();			return;		}
		if ((sender == this.hostForm.xi.OpenButton))		{			this.hostForm.xn.Ⴓ();			return;		}
		if ((sender == this.hostForm.xi.SaveButton))		{			this.hostForm.xn.Ⴗ();			return;		}
		if ((sender == this.hostForm.xi.PrintButton))		{			this.hostForm.xo.Ⴀ();			return;		}
		if ((sender == this.hostForm.xi.UndoButton))		{			this.hostForm.xo.Ⴅ();			return;		}
		if ((sender == this.hostForm.xi.CopyButton))		{			this.hostForm.xn.Ⴅ();			return;		}
		if ((sender == this.hostForm.xi.age))		{			this.hostForm.xo.Ⴈ(false);			return;		}
		if ((sender == this.hostForm.xi.FindButton))		{			this.hostForm.xq.Ⴃ();			return;		}
		if ((sender == this.hostForm.xi.ReplaceButton))		{			this.hostForm.xq.Ⴗ();			return;		}
		if ((sender == this.hostForm.xi.ZoomButton))		{			this.RefreshButtons();			return;		}
		if ((sender == this.hostForm.xi.HelpButton))		{			this.hostForm.xr.Ⴜ();			return;		}
		if ((sender == this.hostForm.xi.RedoButton))		{			this.hostForm.xn.Ⴅ(false);			return;		}
		if ((sender == this.hostForm.xi.CutButton))		{			this.hostForm.xn.Ⴃ(false);			return;		}	}
	public void RefreshButtons()	{
		this.hostForm.ႣႣ();
		// This runs after the host's ႣႣ call. The toggle state comes from the flag computed for
		// the zoom button.
		this.hostForm.xi.UpdateToggleState(ControlsHelper.ControlFlags.ႭႰ(this.hostForm.xi.ZoomButton, 197, 251));
	}
}}
