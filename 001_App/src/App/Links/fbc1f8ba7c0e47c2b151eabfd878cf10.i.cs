/*
 * Switches buttons and group boxes across a control tree to system flat style, but only when two
 * version tests and a file-existence check pass. ApplyFlatStyleToControls is the entry point and
 * walks each control's children depth-first. The remaining methods are thin wrappers that ignore
 * their two int keys.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace App.Links
{
	public class ControlStyler
	{
		public ControlStyler()
		{
		}

		protected static void ApplyFlatStyle(Control control)
		{
			if (ႼႥ.Ⴜ(SystemInfoReader.GetObjectType(control, 514, 616), 241, 212) == ErrorTextTable.ႣႭ(typeof(ButtonBase).TypeHandle, 1022, 1017))
			{
				SettingsStore.SetButtonFlatStyle((ButtonBase)control, FlatStyle.System, 834, 853);
				return;
			}
			// This is an exact type comparison, so a subclass of GroupBox is left unchanged.
			if (control.GetType() == typeof(GroupBox))
			{
				((GroupBox)control).FlatStyle = FlatStyle.System;
			}
		}

		protected static void ApplyFlatStyleToChildren(Control control)
		{
			// The parent is styled before its children, and the recursion reaches every depth.
			ApplyFlatStyle(control);
			for (int i = 0; i < PageItem.ႥႭ(control, 489, 398).Count; i++)
			{
				ApplyFlatStyleToChildren(PageItem.ႥႭ(control, 572, 603)[i]);
			}
		}

		public static void ApplyFlatStyleToControls(Control.ControlCollection controls)
		{
			// A null collection returns quietly without styling anything.
			if (controls == null)
			{
				return;
			}
			if (PrefixMatcher.ႭႨ(RuntimeInfo.Ⴀ(RegistrySettings.GetOsVersion(163, 206), 369, 296), 489, 510) <= 4)
			{
				return;
			}
			if (IconHelpers.MinorVersion(RuntimeInfo.Ⴀ(RegistrySettings.GetOsVersion(733, 688), 46, 119), 488, 422) <= 0)
			{
				return;
			}
			// Styling only proceeds if this file exists under the application path.
			if (!File.Exists(ItemListPanel.GetAppPath(618, 630) + ConfigStrings.Ⴐ(1525179421, 4)))
			{
				return;
			}
			for (int i = 0; i < controls.Count; i++)
			{
				ApplyFlatStyleToChildren(controls[i]);
			}
		}

		internal static object InvokeOnControl(Control control, Delegate method, object[] args, int key1, int key2)
		{
			return control.Invoke(method, args);
		}

		internal static string ExtractSubstring(string text, int startIndex, int length, int key1, int key2)
		{
			return text.Substring(startIndex, length);
		}

		internal static bool HasKey(Hashtable table, object key, int key1, int key2)
		{
			return table.ContainsKey(key);
		}

		internal static Color GetDefaultColor(int key1, int key2)
		{
			return Color.White;
		}

		internal static void ConfigureForm(Form form, bool value, int key1, int key2)
		{
			// Only XOR results 88 and 89 have an effect. For example, keys 1 and 89 give 88, which
			// sets AutoScale; any other result leaves the form unchanged.
			switch (key2 ^ key1)
			{
			case 88:
				form.AutoScale = value;
				break;
			case 89:
				form.MinimizeBox = value;
				break;
			}
		}
	}
}
