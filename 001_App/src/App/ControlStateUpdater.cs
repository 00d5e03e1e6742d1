/*
 * Copies the Enabled flag of several context members onto paired members of context.xd. It then
 * passes a value reached through context.ႰႰ() to xd.Ⴀ. Static one-call wrappers follow.
 */
using System;
using System.Windows.Forms;
using System.Management;
using System.Net.Sockets;
using System.Net;

namespace App
{
	public class ControlStateUpdater:StateUpdaterBase
	{
		private AppContext context; 
        
		public ControlStateUpdater(AppContext appContext)
		{
            context = appContext; 
		}
        
		public void UpdateEnabledStates()
		{
			// Each pair is one-way: the xd member takes its state from the context member and
			// nothing is written back. xd.Ⴅ and xd.agw follow ႥႰ and yl, the same senders
			// ChildWindowOpener.OnWindowEvent handles.
			context.xd.agr.Enabled = context.ႠႠ.Enabled; 
			context.xd.ags.Enabled = context.ႠႤ.Enabled; 
			context.xd.agt.Enabled = context.ႠႥ.Enabled; 
			context.xd.Ⴜ.Enabled = context.wm.Enabled;
			context.xd.Ⴐ.Enabled = context.ႨႥ.Enabled; 
			context.xd.agu.Enabled = context.wh.Enabled; 
			context.xd.agv.Enabled = context.ႨႼ.Enabled;
            context.xd.Ⴅ.Enabled = context.ႥႰ.Enabled;
            context.xd.agw.Enabled =context.yl.Enabled; 
            context.xd.agx.Enabled = context.ႣႼ.Enabled;
			context.xd.Ⴀ(this.context.ႰႰ().acu.fv);
        }

		internal static long ParseLong(string text, int keyA, int keyB)
		{
			// Throws FormatException for non-numeric text, OverflowException for values outside
			// the long range and ArgumentNullException for null.
			return long.Parse(text);
		}

		internal static void ExpandTree(TreeView treeView, int keyA, int keyB)
		{
			treeView.ExpandAll();
		}

		internal static void SetChecked(RadioButton radioButton, bool value, int keyA, int keyB)
		{
			radioButton.Checked = value;
		}

		internal static int HandleToInt(ref IntPtr handle, int keyA, int keyB)
		{
			// In a 64-bit process, a handle whose value lies beyond the int range makes ToInt32
			// throw OverflowException.
			return handle.ToInt32();
		}

		internal static ImageList.ImageCollection GetImages(ImageList imageList, int keyA, int keyB)
		{
			return imageList.Images;
		}

		internal static void SetContentType(WebRequest request, string contentType, int keyA, int keyB)
		{
			request.ContentType = contentType;
		}

		internal static IPHostEntry ResolveHost(string hostName, int keyA, int keyB)
		{
			return Dns.Resolve(hostName);
		}
	}
}
