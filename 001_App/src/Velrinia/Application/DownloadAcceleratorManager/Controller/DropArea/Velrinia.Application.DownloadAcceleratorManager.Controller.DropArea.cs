/*
 * Keeps a reference to the main form and receives change notifications and drag-drop events for
 * the drop area. A notification that arrives through the IChangeNotifier interface is passed on to
 * handleEvent.
 */
#region Using Directives

using System;
using System.Drawing.Drawing2D;
using System.Timers;
using System.Web;
using System.Windows.Forms;
using Microsoft.Win32;
using Velrinia.Application.DownloadAcceleratorManager.Controller;
using Velrinia.Application.DownloadAcceleratorManager.Model.Option;
using Velrinia.Application.DownloadAcceleratorManager.View.Option;
using Velrinia.Tool.Windows;
using App.Settings;

#endregion Using Directives

namespace Velrinia.Application.DownloadAcceleratorManager.Controller.DropArea
{
	/// <summary>
	/// EventHandler for DropArea
	/// </summary>

    public class DropAreaEventHandler : IChangeNotifier
	{
        /// <summary>
        /// The main form that was given to the constructor; it is stored for this handler's
        /// lifetime.
        /// </summary>
        private MainForm2 mainApp;
        public DropAreaEventHandler(MainForm2 mainApp)
        {
            this.mainApp = mainApp;            
        }

        public void handleEvent(object sender, EventArgs args)
        {
        }
        /// <summary>
        /// This is an explicit interface implementation, so it can be called only through an
        /// IChangeNotifier reference, and it forwards the same sender and args.
        /// </summary>
        void IChangeNotifier.OnChanged(object sender, EventArgs args) { handleEvent(sender, args); }

        public void handleDragDropEvent(object sender, DragEventArgs args)
        {
        }

    }
}
