/*
 * Brings the enabled state of the host's wz items into line with related host controls. It reads
 * current state only and subscribes to nothing, so it must be called again whenever those controls
 * change.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;

namespace App.Config
{
	#region Small Classes
	public class MenuStateUpdater:ViewBase
	{
		private MainForm host;
		public MenuStateUpdater(MainForm host)
		{
			this.host = host;
		}
		/// <summary>
		/// The first six items go through EnableHelper.Ⴈ with a value from ControlBinder.ႤႰ. The
		/// next four set Enabled directly, three of them copied from host menu items such as the ႤႣ
		/// and ႤႭ items FormLauncher reacts to.
		/// </summary>
		public void UpdateMenuState()
		{
			EnableHelper.Ⴈ(this.host.wz.Ⴀ,ControlBinder.ႤႰ(this.host.ႥႥ,795,769),974,931);
			EnableHelper.Ⴈ(this.host.wz.Ⴗ,ControlBinder.ႤႰ(this.host.ႥႨ,900,926),460,417);
			EnableHelper.Ⴈ(this.host.wz.agd,ControlBinder.ႤႰ(this.host.ႥႤ,837,863),681,708);
			EnableHelper.Ⴈ(this.host.wz.Ⴜ,ControlBinder.ႤႰ(this.host.vz,619,625),905,996);
			EnableHelper.Ⴈ(this.host.wz.age,ControlBinder.ႤႰ(this.host.vy,635,609),814,835);
			EnableHelper.Ⴈ(this.host.wz.agf,ControlBinder.ႤႰ(this.host.vs,693,687),644,745);
			this.host.wz.Ⴓ.Enabled = ControlBinder.ႤႰ(this.host.wa,316,294);
			this.host.wz.agg.Enabled = this.host.ႤႣ.Enabled;
			this.host.wz.Ⴍ.Enabled = this.host.ႤႭ.Enabled;
			this.host.wz.agh.Enabled = this.host.wk.Enabled;
			// Passes a value from the host's ႰႰ() result into wz.Ⴃ, the same call
			// ToolbarClickHandler.UpdateStatus feeds from the ႷႤ button's pushed state.
			this.host.wz.Ⴃ(this.host.ႰႰ().ack.Ⴈ);
		}
	
		internal static void SetMenuIndex(System.Windows.Forms.MenuItem menuItem,int index,int key1,int key2)
		{
			menuItem.Index=index;
		}
		
	
		/// <summary>
		/// Returns the number of bytes actually read, which may be less than count, and 0 at end of
		/// stream.
		/// </summary>
		internal static int ReadStream(System.IO.Stream stream,byte[] buffer,int offset,int count,int key1,int key2)
		{
			return stream.Read(buffer,offset,count);
		}
		
	
		internal static System.Windows.Forms.DialogResult GetDialogResult(System.Windows.Forms.Form form,int key1,int key2)
		{
			return form.DialogResult;
		}
		
	}
	#endregion
}
