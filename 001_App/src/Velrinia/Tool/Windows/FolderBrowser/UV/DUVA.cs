/*
 * Declares a void callback delegate that receives two string arguments.
 */
namespace Velrinia.Tool.Windows.FolderBrowser.UV {
	
	public delegate void DUVA(string s1, string s2);
}
