/*
 * Declares a contract whose one method takes the usual .NET event pair of sender and EventArgs.
 */
using System;

namespace Velrinia.Application.DownloadAcceleratorManager.Controller 
{
	
	public interface IEventHandler {
		void handleEvent(object sender, EventArgs args);
	}
	
} // end of namespace
