/*
 * Copies enabled states from items held by a shared context onto toolbar controls, then applies
 * the current layout option to the toolbar. Static wrappers below each set or read one property,
 * or call one method, on a string, web request, list view, tooltip or tree node.
 */
using System;
using System.Windows.Forms;
using System.Net;

namespace App.Shell
{
	public class ToolbarStateUpdater : StateUpdaterBase
	{
		public ToolbarStateUpdater(AppContext context)
		{
			// Every refresh reads controls, items and state through this stored context.
			this.context = context;
		}

		public void RefreshControlStates()
		{
			ControlTextBinder.SetEnabled(this.context.Toolbar.PrimaryLabel, EnabledSetter.GetEnabled(this.context.PrimaryLabelItem, 794, 798), 445, 458);
			ControlTextBinder.SetEnabled(this.context.Toolbar.ItemListView, EnabledSetter.GetEnabled(this.context.ItemListItem, 734, 730), 775, 880);
			ControlTextBinder.SetEnabled(this.context.Toolbar.LevelTrackBar, EnabledSetter.GetEnabled(this.context.LevelItem, 932, 928), 517, 626);
			ControlTextBinder.SetEnabled(this.context.Toolbar.SecondaryLabel, EnabledSetter.GetEnabled(this.context.SecondaryLabelItem, 813, 809), 223, 168);
			ControlTextBinder.SetEnabled(this.context.Toolbar.ModeComboBox, EnabledSetter.GetEnabled(this.context.ModeItem, 708, 704), 617, 542);
			ControlTextBinder.SetEnabled(this.context.Toolbar.ActionButton, EnabledSetter.GetEnabled(this.context.ActionItem, 947, 951), 928, 983);
			this.context.Toolbar.PrimaryToolControl.Enabled = EnabledSetter.GetEnabled(this.context.PrimaryToolItem, 981, 977);
			// These three tool controls take their item's Enabled flag unchanged, without going
			// through EnabledSetter.
			this.context.Toolbar.SecondaryToolControl.Enabled = this.context.SecondaryToolItem.Enabled;
			this.context.Toolbar.TertiaryToolControl.Enabled = this.context.TertiaryToolItem.Enabled;
			this.context.Toolbar.QuaternaryToolControl.Enabled = this.context.QuaternaryToolItem.Enabled;
			// Layout is applied last, from the options of whatever state the context reports at
			// this call.
			this.context.Toolbar.ApplyLayout(this.context.GetCurrentState().Options.Layout);
		}

		/// <summary>
		/// Returns text from startIndex to the end, so "abc" with 1 gives "bc"; Substring throws if
		/// startIndex is negative or past the length.
		/// </summary>
		internal static string TrimLeading(string text, int startIndex, int key1, int key2)
		{
			return text.Substring(startIndex);
		}

		internal static void SetPipelined(HttpWebRequest request, bool pipelined, int key1, int key2)
		{
			request.Pipelined = pipelined;
		}

		internal static void ApplyBorderStyle(ListView listView, BorderStyle borderStyle, int key1, int key2)
		{
			listView.BorderStyle = borderStyle;
		}

		internal static void AssignToolTip(ToolTip toolTip, Control control, string caption, int key1, int key2)
		{
			toolTip.SetToolTip(control, caption);
		}

		internal static int GetNodeIndex(TreeNode node, int key1, int key2)
		{
			// Index is the node's zero-based position among its siblings.
			return node.Index;
		}

		private AppContext context;
	}
}
