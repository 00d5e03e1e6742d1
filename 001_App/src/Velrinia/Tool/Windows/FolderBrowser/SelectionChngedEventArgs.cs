/*
 * Declares two void delegates in the .NET sender-plus-event-arguments shape, differing only in
 * their argument types.
 */
namespace Velrinia.Tool.Windows.FolderBrowser {
	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
	public delegate void ValidationFailedEventHandler(object sender, ValidationFailedEventArgs e);
} // end of namespace
