/*
 * Declares an internal void delegate type whose callbacks receive the DownloadAcceleratorManager
 * application instance.
 */
namespace Velrinia.Application.DownloadAcceleratorManager.Controller
{
    internal delegate void MainAppDelegate(DownloadAcceleratorManager mainApp);
}
