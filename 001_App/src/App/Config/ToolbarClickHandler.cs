/*
 * Sends toolbar clicks to the host: it takes the clicked button from the event args, matches it by
 * reference against the host's wz items, and calls a method on one of the host's xd, xe, xf, xh or
 * xi members. It also holds static one-line wrappers. All but one ignore their two int parameters,
 * while ConfigureTreeView uses them to choose which TreeView property to set.
 */
using System;
using System.Windows.Forms;

namespace App.Config
{
	public class ToolbarClickHandler
	{
		private MainForm host;
		public ToolbarClickHandler(MainForm host)
		{
			this.host = host;
		}
		public void OnToolbarButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Any button that matches none of the branches below is ignored.
			object button = ButtonHelper.ႰႥ(e, 766, 730);
			if(button == this.host.wz.Ⴀ)
			{
				this.host.xd.Ⴗ();
			}
			else if(button == this.host.wz.Ⴗ)
			{
				this.host.xe.Ⴄ();
			}
			else if(button == this.host.wz.agd)
			{
				this.host.xe.Ⴅ();
			}
			else if(button == this.host.wz.Ⴜ)
			{
				this.host.xf.Ⴍ();
			}
			else if(button == this.host.wz.age)
			{
				this.host.xf.Ⴐ();
			}
			else if(button == this.host.wz.agf)
			{
				this.host.xe.Ⴐ();
			}
			else if(button == this.host.wz.Ⴓ)
			{
				this.host.xf.Ⴅ(false);
			}
			else if(button == this.host.wz.agg)
			{
				this.host.xh.Ⴅ();
			}
			else if(button == this.host.wz.Ⴍ)
			{
				this.host.xh.Ⴈ();
			}
			else if(button == this.host.wz.ႷႤ)
			{
				this.UpdateStatus();
			}
			else if(button == this.host.wz.agh)
			{
				this.host.xi.Ⴜ();
			}
			else if(button == this.host.wz.ႷႠ)
			{
				this.host.xe.Ⴅ(false);
			}
			else if(button == this.host.wz.ႷႷ)
			{
				this.host.xe.Ⴗ(false);
			}
		}
		/// <summary>
		/// Calls host.ႭႭ() before reading the ႷႤ button's Pushed state, then hands that state to
		/// wz.Ⴃ.
		/// </summary>
		public void UpdateStatus()
		{
			this.host.ႭႭ();
			this.host.wz.Ⴃ(FormLauncher.IsButtonPushed(this.host.wz.ႷႤ,849,806));
		}
	
		internal static void SetSmallImageList(System.Windows.Forms.ListView listView,System.Windows.Forms.ImageList imageList,int key1,int key2)
		{
			listView.SmallImageList=imageList;
		}
		
	
		internal static System.Management.ManagementObjectCollection.ManagementObjectEnumerator GetManagementEnumerator(System.Management.ManagementObjectCollection collection,int key1,int key2)
		{
			return collection.GetEnumerator();
		}
		
	
		internal static void SetFileFilter(System.Windows.Forms.FileDialog dialog,string filter,int key1,int key2)
		{
			dialog.Filter=filter;
		}
		
	
		internal static void AddMouseMoveHandler(System.Windows.Forms.Control control,System.Windows.Forms.MouseEventHandler handler,int key1,int key2)
		{
			control.MouseMove+=handler;
		}
		
	
		/// <summary>
		/// Wraps an IUnknown pointer as a managed object of the given type.
		/// </summary>
		internal static object GetTypedObject(System.IntPtr unknown,System.Type type,int key1,int key2)
		{
			return System.Runtime.InteropServices.Marshal.GetTypedObjectForIUnknown(unknown,type);
		}
		
	
		internal static void SetOpacity(System.Windows.Forms.Form form,double opacity,int key1,int key2)
		{
			form.Opacity=opacity;
		}
		
	
		internal static void CloseWriter(System.IO.TextWriter writer,int key1,int key2)
		{
			writer.Close();
		}
		
	
		internal static void ConfigureTreeView(System.Windows.Forms.TreeView treeView,bool value,int key1,int key2)
		{
			// The XOR of the keys picks the property. For example, key1 5 and key2 18 give 23,
			// which sets Scrollable, and 5 with 29 gives 24, which sets ShowLines. Any other
			// result leaves the tree view unchanged.
			switch(key2^key1)
			{
				case 23:
					treeView.Scrollable=value;
					break;
				case 24:
					treeView.ShowLines=value;
					break;
			}
		}
		
	}
}
