/*
 * Gives WinForms buttons and group boxes the system flat style, recursing through each control's
 * children. The batch entry point does nothing unless two computed values are above 4 and above 0
 * and a file path built from two string calls exists.
 */
using System.IO;
using System.Windows.Forms;

namespace App.Styling
{
	public class ControlStyler
	{
		internal static void SetHeaderTextAlignment(ColumnHeader header, HorizontalAlignment alignment, int firstKey, int secondKey)
		{
			// Alignment is set only when the keys differ in exactly the bits of 25, for example 5
			// ^ 28 = 25.
			if ((secondKey ^ firstKey) == 25)
			{
				header.TextAlign = alignment;
			}
		}

		protected static void ApplySystemFlatStyle(Control control)
		{
			// Only types whose direct base is ButtonBase match; deeper subclasses are skipped.
			if (control.GetType().BaseType == typeof(ButtonBase))
			{
				((ButtonBase)control).FlatStyle = FlatStyle.System;
			}
			else if (control.GetType() == typeof(GroupBox))
			{
				((GroupBox)control).FlatStyle = FlatStyle.System;
			}
		}

		protected static void ApplyFlatStyleRecursively(Control control)
		{
			ApplySystemFlatStyle(control);
			// Depth-first, so every descendant is styled.
			for (int index = 0; index < control.Controls.Count; index++)
			{
				ApplyFlatStyleRecursively(control.Controls[index]);
			}
		}

		public static void ApplyFlatStyleToControls(Control.ControlCollection controls)
		{
			if (controls == null)
			{
				return;
			}
			if (ႥႨ.Ⴅ(VersionProvider.Ⴜ(StringSource.ႭႣ(422, 387), 846, 774), 848, 868) <= 4)
			{
				return;
			}
			if (ႷႷႭ.Ⴈ(VersionProvider.Ⴜ(StringSource.ႭႣ(824, 797), 440, 496), 628, 599) <= 0)
			{
				return;
			}
			if (!File.Exists(ႼႥ.Ⴜ(908, 902) + MessagePrefix.ႠႣ(1262033309, 3)))
			{
				return;
			}
			// Runs only after all three checks pass.
			for (int index = 0; index < controls.Count; index++)
			{
				ApplyFlatStyleRecursively(controls[index]);
			}
		}
	}
}
