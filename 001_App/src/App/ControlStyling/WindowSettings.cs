/*
 * Holds nine view flags and stores them as integer values under the host form's settings registry
 * key. LoadSettings reads each value with a default of 1 when it is missing and converts it with
 * FlagConverter; SaveSettings converts and writes them back. An exception while loading is
 * swallowed, so flags read before it keep their new values and the rest keep their current ones.
 * An exception while saving is shown in a message box with the exception's message and stack
 * trace. The static helpers at the end each wait on a key/check condition and then make one
 * library call.
 */
namespace App.ControlStyling {
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Diagnostics;
	using System.Resources;
	using System.Threading;
	using Microsoft.Win32;
	using System.Runtime.InteropServices;

	/// <summary>
	/// These defaults stay in effect until LoadSettings runs, and they remain for any flag whose
	/// read comes after a failed one.
	/// </summary>
	public class WindowSettings {public bool ToolbarVisible = true;
		public bool StatusBarVisible = true;
		public bool ListViewVisible = true;
		public bool TreeViewVisible = true;
		public bool ToolTipsVisible = true;
		public bool SmallIcons = true;
		public bool ShowTreeView = true;
		public bool ToolbarShown = true;
		/// <summary>
		/// The (int) cast needs each value to be stored as a 32-bit integer; any other stored type
		/// throws, and the empty catch ends loading at that flag.
		/// </summary>
		public bool WordWrap = true;public void LoadSettings() {RegistryKey rk = null;
		try {
			rk = HostForm.SettingsKey;
			ToolbarVisible=FlagConverter.ToBool((int)rk.GetValue(ResourceStringsA.DecodeString(1643350190, 8),1));
			StatusBarVisible=FlagConverter.ToBool((int)rk.GetValue(ResourceStringsB.DecodeString(107390691, 5),1));
			ListViewVisible=FlagConverter.ToBool((int)rk.GetValue(ResourceStringsC.DecodeString(259492068, 8),1));
			TreeViewVisible=FlagConverter.ToBool((int)rk.GetValue(ToolbarController.DecodeString(2143023546, 8),1));
			SmallIcons=FlagConverter.ToBool((int)rk.GetValue(SoundPlayer.DecodeString(1341498868, 3),1));
			ToolTipsVisible=FlagConverter.ToBool((int)rk.GetValue(ResourceStringsA.DecodeString(1643350196, 3),1));
			ShowTreeView=FlagConverter.ToBool((int)rk.GetValue(ResourceStringsB.DecodeString(107390678, 3),1));
			ToolbarShown=FlagConverter.ToBool((int)rk.GetValue(ResourceStringsC.DecodeString(259491998, 5),1));
			WordWrap=FlagConverter.ToBool((int)rk.GetValue(ToolbarController.DecodeString(2143023430, 6),1));
		}catch(Exception e) {
		}
	}

	public void SaveSettings() {
		try {
			// The first eight values are written through RegistryWriter, and the last is set
			// directly on the key.
			RegistryWriter.SetValue(HostForm.SettingsKey, ResourceStringsA.DecodeString(1643350177, 7), FlagConverter.ToInt(ToolbarVisible), 330, 377);
			RegistryWriter.SetValue(HostForm.SettingsKey, ResourceStringsB.DecodeString(107390694, 0), FlagConverter.ToInt(StatusBarVisible), 560, 515);
			RegistryWriter.SetValue(HostForm.SettingsKey, ResourceStringsC.DecodeString(259492075, 7), FlagConverter.ToInt(ListViewVisible), 481, 466);
			RegistryWriter.SetValue(HostForm.SettingsKey, ToolbarController.DecodeString(2143023542, 4), FlagConverter.ToInt(TreeViewVisible), 276, 295);
			RegistryWriter.SetValue(HostForm.SettingsKey, SoundPlayer.DecodeString(1341498871, 0), FlagConverter.ToInt(SmallIcons), 465, 482);
			RegistryWriter.SetValue(HostForm.SettingsKey, ResourceStringsA.DecodeString(1643350195, 4), FlagConverter.ToInt(ToolTipsVisible), 165, 150);
			RegistryWriter.SetValue(HostForm.SettingsKey, ResourceStringsB.DecodeString(107390672, 5), FlagConverter.ToInt(ShowTreeView), 603, 616);
			RegistryWriter.SetValue(HostForm.SettingsKey, ResourceStringsC.DecodeString(259491993, 2), FlagConverter.ToInt(ToolbarShown), 932, 919);
			HostForm.SettingsKey.SetValue(ToolbarController.DecodeString(2143023428, 4), FlagConverter.ToInt(WordWrap));
		}catch (Exception e) {
			// The message joins decoded text, the exception message and its stack trace, so a
			// failure on any one flag stops the values after it from being saved.
			MessageBox.Show(MessageText.Messages.DecodeString(737393580, 5)+e.Message+ResourceStringsB.DecodeString(107389045, 2)+e.StackTrace);
		}
	}
	
	/// <summary>
	/// After the wait, uint.Parse throws FormatException for text that is not a number and
	/// OverflowException for out-of-range text such as "-1" or "4294967296".
	/// </summary>
	internal static uint ParseUInt(string value, int key, int check) {
		   while ((check ^ key) != 59) {}
		   return uint.Parse(value);
		}
	/// <summary>
	/// The thread pool runs the callback when waitObject is signalled or when timeout milliseconds
	/// pass; with executeOnlyOnce false, the registration stays active for later signals.
	/// </summary>
	internal static RegisteredWaitHandle RegisterWait(WaitHandle waitObject,
		      WaitOrTimerCallback callback,object state,int timeout,
		      bool executeOnlyOnce,int key,int check) {
		   while ((check ^ key) != 78) {}
		   return ThreadPool.RegisterWaitForSingleObject(waitObject,callback,
		      state,timeout,executeOnlyOnce);
		}
	/// <summary>
	/// For example, 1.5 gives a span of one and a half seconds; NaN throws ArgumentException, and
	/// values past TimeSpan's range throw OverflowException.
	/// </summary>
	internal static TimeSpan SecondsToTimeSpan(double seconds,int
		      key,int check) {
		   while ((check ^ key) != 38) {}
		   return TimeSpan.FromSeconds(seconds);
		}
	internal static void SetToolTipsShown(ToolBar toolBar, bool
		      show, int key, int
		      check) {
		   while ((check ^ key) != 86) {}
		   toolBar.ShowToolTips=show;
		}
	internal static void SetControlSize(Control control,
		      Size size, int key, int check) {
		   while ((check ^ key) != 54) {}
		   control.Size=size;
		}
	/// <summary>
	/// Marshal.SizeOf reports the unmanaged size of the structure's type, which can differ from its
	/// managed size.
	/// </summary>
	internal static int GetMarshalSize(object structure, int key, int check) {
		   while ((check ^ key) != 85) {}
		   return Marshal.SizeOf(structure);
		}
	/// <summary>
	/// Returns only the node's label text, with no path from its parents.
	/// </summary>
	internal static String ControlLayout(TreeNode node,int key,int check) {
		   while ((check ^ key) != 52) {}
		   return node.Text;
		}
}}
