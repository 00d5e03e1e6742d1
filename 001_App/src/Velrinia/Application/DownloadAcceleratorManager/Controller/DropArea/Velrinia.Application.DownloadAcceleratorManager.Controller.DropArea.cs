#region Using Directives

using System;
using System.Drawing.Drawing2D;
using System.Timers;
using System.Web;
using System.Windows.Forms;
using Microsoft.Win32;
using Velrinia.Application.DownloadAcceleratorManager.Controller;
using Velrinia.Application.DownloadAcceleratorManager.Model.Captcha;
using Velrinia.Application.DownloadAcceleratorManager.Model.Category;
using Velrinia.Application.DownloadAcceleratorManager.Model.DownloadList;
using Velrinia.Application.DownloadAcceleratorManager.Model.Option;
using Velrinia.Application.DownloadAcceleratorManager.Model.Scheduler;
using Velrinia.Application.DownloadAcceleratorManager.Persistant;
using Velrinia.Application.DownloadAcceleratorManager.Util;
using Velrinia.Application.DownloadAcceleratorManager.View.About;
using Velrinia.Application.DownloadAcceleratorManager.View.Add;
using Velrinia.Application.DownloadAcceleratorManager.View.CaptchaInput;
using Velrinia.Application.DownloadAcceleratorManager.View.Category;
using Velrinia.Application.DownloadAcceleratorManager.View.Main;
using Velrinia.Application.DownloadAcceleratorManager.View.Option;
using Velrinia.Application.DownloadAcceleratorManager.View.Property;
using Velrinia.Application.DownloadAcceleratorManager.View.RefererPage;
using Velrinia.Application.DownloadAcceleratorManager.View.Replace;
using Velrinia.Application.DownloadAcceleratorManager.View.ScheduleTime;
using Velrinia.Application.DownloadAcceleratorManager.View.Video;
using Velrinia.Tool.Windows;

#endregion Using Directives

namespace Velrinia.Application.DownloadAcceleratorManager.Controller.DropArea
{
	/// <summary>
	/// EventHandler for DropArea
	/// </summary>

    public class DropAreaEventHandler : IEventHandler
	{
        private DownloadAcceleratorManager mainApp;
        public DropAreaEventHandler(DownloadAcceleratorManager mainApp)
        {
            this.mainApp = mainApp;            
        }

        public void handleEvent(object sender, EventArgs args)
        {
        }

        public void handleDragDropEvent(object sender, DragEventArgs args)
        {
        }

    }
}
