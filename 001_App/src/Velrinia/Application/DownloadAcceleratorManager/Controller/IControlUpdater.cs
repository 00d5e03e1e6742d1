  
/*
 * Declares a single-method contract, updateControl, which takes no arguments and returns nothing.
 */
namespace Velrinia.Application.DownloadAcceleratorManager.Controller 
{
	public interface IControlUpdater {
		
        void updateControl();
		
	}
	
} // end of namespace
