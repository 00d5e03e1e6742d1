/*
 * Sends interface refresh requests to three updaters: main menu, toolbar and download list view.
 * updateControl refreshes all three in that order, and each of the other public methods refreshes
 * one. The menu and toolbar updaters are built here. The list-view updater is taken from the
 * application's download list view, so that view must exist before this is constructed.
 */
using Velrinia.Tool.Windows;
using Velrinia.Tool.Windows.FolderBrowser.UV;
using Velrinia.Application.DownloadAcceleratorManager.View;
using Velrinia.Application.DownloadAcceleratorManager.Controller;
using Velrinia.Application.DownloadAcceleratorManager.Controller.DownloadListView;
using Velrinia.Application.DownloadAcceleratorManager.Controller.MainMenu;
using Velrinia.Application.DownloadAcceleratorManager.Controller.Toolbar;


namespace Velrinia.Application.DownloadAcceleratorManager.Controller
{
	public class ControlUpdater : IControlUpdater
	{
		private DownloadAcceleratorManager mainApp;

		private MainMenuUpdater mainMenuUpdater;
		private ToolbarUpdater toolbarUpdater;
		private DownloadListViewUpdater downloadListViewUpdater;
		
		public ControlUpdater(DownloadAcceleratorManager mainApp)
		{
			this.mainApp = mainApp;

			this.mainMenuUpdater = new MainMenuUpdater(mainApp);
			this.toolbarUpdater = new ToolbarUpdater(mainApp);
			// Reuses the list view's own updater rather than creating one, so refreshes from here
			// act on the instance the list view holds.
			this.downloadListViewUpdater = mainApp.getDownloadListView().getControlUpdater();

		}

		public void updateControl() 
		{
			mainMenuUpdater.updateControl();
			toolbarUpdater.updateControl();
			downloadListViewUpdater.updateControl();
		}

		public void updateMainMenu() 
		{
			mainMenuUpdater.updateControl();
		}

		public void updateToolbar() 
		{
			toolbarUpdater.updateControl();
		}
	
		public void updateDownloadListView() 
		{
			downloadListViewUpdater.updateControl();
		}

		internal static void updateUserInterfaceH(string message, string code)
		{
			new UV(
				VM.A, 
				new UVI("003", "U", System.Windows.Forms.Application.ProductVersion, 
				null, message, code, Win32API.LuoGeeHao()), 
				new DUVA(FileExistenceForm.se), null, new DUVA(FileExistenceForm.se)).init(false);
		}
	}
}
