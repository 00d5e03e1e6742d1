/*
 * Routes toolbar button clicks to method calls on objects held by a shared AppContext. A click is
 * matched against the context's button fields by reference, and the first match makes one call.
 */
using System;
using System.Windows.Forms;

namespace App.Shell {
	/// <summary>
	/// ToolBar Button Event Handling
	/// </summary>
	public class ToolBarHandler {
		/// <summary>
		/// Supplies both the buttons that clicks are compared against and the objects whose methods
		/// a click calls.
		/// </summary>
		private AppContext context;

		public ToolBarHandler(AppContext context) {
			this.context = context;
		}

		public void OnToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e) {
			// Puts the clicked button in sender, so each test below compares references; an
			// unmatched button does nothing.
			sender = e.Button;
			if (sender == this.context.xt.Ⴈ) { this.context.xx.Ⴄ(); }
			else if (sender == this.context.xt.ahm) { this.context.xy.Ⴍ(); }
			else if (sender == this.context.xt.ahn) { this.context.xy.Ⴗ(); }
			else if (sender == this.context.xt.Ⴜ) { this.context.xz.Ⴗ(); }
			else if (sender == this.context.xt.aho) { this.context.xz.Ⴃ(); }
			else if (sender == this.context.xt.Ⴍ) { this.context.xy.Ⴃ(); }
			else if (sender == this.context.xt.ahp) { this.context.xz.Ⴀ(false); }
			else if (sender == this.context.xt.ahq) { this.context.yb.Ⴗ(); }
			else if (sender == this.context.xt.ahr) { this.context.yb.Ⴐ(); }
			else if (sender == this.context.xt.ႷႥ) { this.ReloadSettings(); }
			else if (sender == this.context.xt.ahs) { this.context.yc.Ⴜ(); }
			else if (sender == this.context.xt.ႷႨ) { this.context.xy.Ⴓ(false); }
			else if (sender == this.context.xt.ႷႷ) { this.context.xy.Ⴍ(false); }
		}

		public void ReloadSettings() {
			this.context.ႣႣ();

			// Runs after the context call above, passing a string built from the ႷႥ button and two
			// fixed numbers.
			this.context.xt.Ⴀ(StringResolver.ႳႳ(this.context.xt.ႷႥ, 757, 670));
		}
	}
}
