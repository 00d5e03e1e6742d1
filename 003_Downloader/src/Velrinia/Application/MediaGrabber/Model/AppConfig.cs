/*
 * Copies the main window's layout and filter settings between the form and the registry key
 * MediaGrabber.regKeyApp. loadFromRegistry reads each value with a default and uses
 * checkValidWindowValue to discard far-off coordinates. saveToRegistry writes the same value names
 * back, so names and encodings must stay matched between the two methods. Any exception in either
 * method is shown in a message box instead of being thrown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Velrinia.Application.MediaGrabber.Model
{
	public class AppConfig
	{
		/// <summary>
		/// Load application configurations from registry
		/// </summary>
		public static void loadFromRegistry(MediaGrabber mainApp)
		{
			try
			{
				RegistryKey key=MediaGrabber.regKeyApp;

				int x=(int)key.GetValue("x",300);
				int y=(int)key.GetValue("y",100);
				// Each coordinate is reset on its own: a stored x of 8000 becomes 300 while a
				// valid y is kept.
				checkValidWindowValue(ref x,ref y,300,100);
				mainApp.Location=new Point(x,y);

				int width=(int)key.GetValue("width",470);
				int height=(int)key.GetValue("height",250);
				checkValidWindowValue(ref width,ref height,470,250);
				mainApp.Width=width;
				mainApp.Height=height;

				mainApp.WindowState=(FormWindowState)(int)key.GetValue("state",FormWindowState.Normal);
				mainApp.TopMost=Velrinia.Tool.Win32.Registry.intToBool((int)key.GetValue("topMost",0));

				// 过滤器
				int showVals=(int)key.GetValue("showVals",3);
				// Bit 0 is video, bit 1 music and bit 2 Flash; the default 3 checks video and
				// music and leaves Flash off.
				mainApp.checkBoxVideo.Checked=((showVals&(1<<0))==0)?false:true;
				mainApp.checkBoxMusic.Checked=((showVals&(1<<1))==0)?false:true;
				mainApp.checkBoxFlash.Checked=((showVals&(1<<2))==0)?false:true;

				// 透明度菜单
				mainApp.comboBoxTransparency.SelectedIndex=(int)key.GetValue("transparency",1);

				// 任务列栏宽
				string dlColWidths=(string)key.GetValue("dlColWidths",null);
				if(dlColWidths!=null)
				{
					string[] widthList=dlColWidths.Split(' ');
					for(int i=0;i<widthList.Length;++i)
					{
						// Widths are applied by position in the saved space-separated list; a bad
						// number or more entries than columns throws into the catch, and settings
						// applied before that point stay in place.
						mainApp.MediaInfoListView.Columns[i].Width=short.Parse(widthList[i]);
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Error in loading application configurations.\n\nDetails:\n"+ex.Message+"\n"+ex.StackTrace);
			}
		}

		public static void checkValidWindowValue(ref int x,ref int y,int defaultX,int defaultY)
		{
			// Values beyond 7000 in either direction count as invalid.
			if(x>7000||x<-7000)
				x=defaultX;
			if(y>7000||y<-7000)
				y=defaultY;
		}

		/// <summary>
		/// Save application configurations to registry
		/// </summary>
		public static void saveToRegistry(MediaGrabber mainApp)
		{
			try
			{
				RegistryKey key=MediaGrabber.regKeyApp;

				// Position and size are skipped while maximized or minimized so the restored size
				// is kept instead of the full-screen or minimized bounds.
				if(mainApp.WindowState==FormWindowState.Normal)
				{
					key.SetValue("x",mainApp.Location.X);
					key.SetValue("y",mainApp.Location.Y);
					key.SetValue("width",mainApp.Width);
					key.SetValue("height",mainApp.Height);
				}
				// The state is saved in every case, while position and size keep the last
				// normal-state bounds.
				key.SetValue("state",(int)mainApp.WindowState);
				key.SetValue("topMost",Velrinia.Tool.Win32.Registry.boolToInt(mainApp.TopMost));

				int showVals=0;
				if(mainApp.checkBoxVideo.Checked)
					showVals|=(1<<0);
				if(mainApp.checkBoxMusic.Checked)
					showVals|=(1<<1);
				if(mainApp.checkBoxFlash.Checked)
					showVals|=(1<<2);
				key.SetValue("showVals",showVals);

				key.SetValue("transparency",mainApp.comboBoxTransparency.SelectedIndex);

				// 任务列栏宽
				string dlColWidths="";
				foreach(ColumnHeader ch in mainApp.MediaInfoListView.Columns) 
				{
					// Builds text such as "120 80 200" after TrimEnd, the format loadFromRegistry
					// splits on spaces.
					dlColWidths+=ch.Width+" ";
				}
				key.SetValue("dlColWidths",dlColWidths.TrimEnd());
			}
			catch(Exception ex)
			{
				MessageBox.Show("Error in saving application configurations.\n\nDetails:\n"+ex.Message+"\n"+ex.StackTrace);
			}
		}
	}
}
