namespace App.Settings
{
	/// <summary>
	/// Handler of the one command-line switch (MainForm2.Main) that takes a path and returns
	/// before the window is built.
	/// </summary>
	public partial class TextFileEditor
	{
		/// <summary>
		/// Nothing in the program says what this switch does to the path it is given: no caller
		/// reads a result and no other code uses the path. It does nothing, and Main then ends the
		/// process as it does after every setup switch.
		/// </summary>
		public static void ProcessFiles(string path)
		{
		}
	}
}
