using System;
using Windows = System.Windows;
using Forms = System.Windows.Forms;
using Drawing = System.Drawing;
using Threading = System.Threading;
using IO = System.IO;


namespace Velrinia.Tool.Windows {
	/// <summary>
	/// <p>Class to help set the proper FlatStyle of the controls at run-time</p>
	/// </summary>
	public class WinXPControlStyle
	{

		/// <summary>
		/// <p>Set FlatStyle to FlatStyle.System for certain buttons and group boxes</p>
		/// <p>But not to all Buttons instances either.</p>
		/// </summary>
		protected static void applySystemFlatStyle(Forms.Control control) {
			
			// Only controls whose direct base type is ButtonBase match, so Button, CheckBox and
			// RadioButton do, but subclasses of those are left with their own FlatStyle.
			if(control.GetType().BaseType == typeof(Forms.ButtonBase)) {
				( (Forms.ButtonBase) control).FlatStyle = Forms.FlatStyle.System;
				return;
			}
			// Exact type match: classes derived from GroupBox keep their FlatStyle.
			if(control.GetType() == typeof (Forms.GroupBox)) {
				((Forms.GroupBox) control).FlatStyle = Forms.FlatStyle.System;
			}
		}
				
		/// <summary>
		/// <p>Recursively set FlatStyle to System</p>
		/// </summary>
		protected static void RecursivelyFormatForWinXP(Forms.Control control ) 
		{
			applySystemFlatStyle(control);
			// Depth first over the whole tree, each control styled before its children.
			for(int i=0; i < control.Controls.Count; i ++)
			{
				RecursivelyFormatForWinXP ( control.Controls[i] );
			}
		}
		
		/// <summary>
		/// <p>Format a collection of controls for XPStyle, in particular FlatStyle=System </p>
		/// </summary> 
		public static void apply(
			Forms.Control.ControlCollection controls
			) { 
			
			
			// Both Major above 4 and Minor above 0 must hold, so version 5.1 passes but 5.0 or 6.0
			// do not. The system style also needs the manifest file next to the executable. A null
			// collection does nothing.
			if(controls != null 
			   && Environment.OSVersion.Version.Major > 4 
			   && Environment.OSVersion.Version.Minor > 0 
			   && IO.File.Exists( Forms.Application.ExecutablePath + ".manifest") ) {
				
				for(int i=0; i < controls.Count; i ++)
				{
					RecursivelyFormatForWinXP ( controls[i] );
				}
			}
		}
		
	} // end of class
} // end of namespace
