/*
 * Routes the host form's menu clicks either to launching an external target or to one of two modes
 * of a single child form, and holds static one-line wrappers over Windows Forms and runtime
 * members. The child form is created on first use and then reused, so every later request for
 * either mode goes to the same window. Each wrapper ignores its two trailing int parameters and
 * just returns or forwards the member it wraps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Drawing;

namespace App.Config
{
	public class FormLauncher
	{
		private MainForm host;
		/// <summary>
		/// Stays null until the first ShowView call, then holds the one ChildForm for the rest of
		/// this launcher's life.
		/// </summary>
		private ChildForm childForm = null;
		public FormLauncher(MainForm host)
		{
			this.host = host;
		}
		/// <summary>
		/// Compares the sender by reference with three host menu items, so a sender matching none
		/// of them does nothing.
		/// </summary>
		public void OnMenuItemClick(object sender, EventArgs e)
		{
			if(sender == this.host.ႤႥ)
			{
				OpenUrl();
			}
			else if(sender == this.host.ႤႭ)
			{
				this.ShowPrimaryView();
			}
			else if(sender == this.host.ႤႣ)
			{
				this.ShowSecondaryView();
			}
		}
		
		public static void OpenUrl()
		{
			// The empty catch swallows any exception from Process.Start, so a failed launch never
			// leaves this method.
			try
			{
				Process.Start(FormatCatalog.ႭႣ(MessageCaptions.ႤႨ(550, 512), FileNameHelpers.PathSegments.Ⴓ(1376813527, 3), 867, 774));
			}
			catch{}
		}
		
		public void ShowPrimaryView()
		{
			this.ShowView(ChildForm.ViewMode.Ⴐ);
		}
		
		public void ShowSecondaryView()
		{
			this.ShowView(ChildForm.ViewMode.Ⴅ);
		}
		
		/// <summary>
		/// Only the call that creates the form can take the modal path. Calls Ⴄ and then Ⴃ(mode) on
		/// every call, before any showing, so the mode is set whether the form is new or already
		/// open.
		/// </summary>
		public void ShowView(ChildForm.ViewMode mode)
		{
			bool created = false;
			if (this.childForm == null)
			{
				this.childForm = new ChildForm(this.host.ႰႰ(), this.host);
				created = true;
			}
			this.childForm.Ⴄ();
			this.childForm.Ⴃ(mode);
			
			if (created)
			{
				// The modal path needs both host checks to pass and the host not to be minimized.
				// It then runs the two follow-up host calls and returns without reaching the
				// modeless code below.
				if (ColumnAccess.ConditionHelper.Ⴐ(this.host, 841, 797) && FormHelper.ႰႠ(this.host, 252, 183) != FormWindowState.Minimized)
				{
					RegistryStore.Entry.ShowModal(this.childForm, this.host, 681, 688);
					WindowHelper.Ⴃ(this.host, 632, 593);
					DialogCatalog.ႰႥ(this.host, 817, 888);
					return;
				}
			}
			// On later calls this brings the existing window forward instead of opening a second
			// one.
			this.childForm.StartPosition = FormStartPosition.CenterScreen;
			this.childForm.Show();
			this.childForm.Activate();
			this.childForm.BringToFront();
		}
	
		internal static System.Collections.IEnumerator GetNodeEnumerator(System.Windows.Forms.TreeNodeCollection nodes,int key1,int key2)
		{
			return nodes.GetEnumerator();
		}
		
	
		internal static int GetNodeIndex(System.Windows.Forms.TreeNode node,int key1,int key2)
		{
			return node.Index;
		}
		
	
		internal static System.Version GetRuntimeVersion(int key1,int key2)
		{
			return System.Environment.Version;
		}
		
	
		internal static System.Drawing.Icon GetQuestionIcon(int key1,int key2)
		{
			return System.Drawing.SystemIcons.Question;
		}
		
	
		internal static bool IsButtonPushed(System.Windows.Forms.ToolBarButton button,int key1,int key2)
		{
			return button.Pushed;
		}
		
	
		internal static int ReleaseComReference(object comObject,int key1,int key2)
		{
			return System.Runtime.InteropServices.Marshal.ReleaseComObject(comObject);
		}
		
	
		internal static System.Windows.Forms.ScrollableControl.DockPaddingEdges GetDockPadding(System.Windows.Forms.ScrollableControl control,int key1,int key2)
		{
			return control.DockPadding;
		}
		
	
		internal static string GetSystemDirectory(int key1,int key2)
		{
			return System.Environment.SystemDirectory;
		}
		
	
		internal static System.DateTime GetPickerValue(System.Windows.Forms.DateTimePicker picker,int key1,int key2)
		{
			return picker.Value;
		}
		
	
		internal static string GetNodeText(System.Windows.Forms.TreeNode node,int key1,int key2)
		{
			return node.Text;
		}
	}
}
