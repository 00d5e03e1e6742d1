namespace Downloader
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Owns the stored layout and preferences for the lifetime of the program.
	/// </summary>
	public class AppHost
	{
		/// <summary>
		/// Use this rather than the constructor when stored values are needed; the constructor
		/// leaves both stores unloaded.
		/// </summary>
		public static AppHost Create()
		{
			AppHost host=new AppHost();
			host.layout.Load();
			host.options.Load();
			return host;
		}

		private OptionStore layout;
		private Preferences options;

		public OptionStore Layout
		{
			get{return layout;}
		}

		public Preferences Options
		{
			get{return options;}
		}

		public AppHost()
		{
			layout=new OptionStore();
			options=new Preferences();
		}

		/// <summary>
		/// Saves layout before preferences, mirroring the load order in Create.
		/// </summary>
		public void Shutdown()
		{
			layout.Save();
			options.Save();
		}

		/// <summary>
		/// The key arguments are ignored; start past the end of text throws.
		/// </summary>
		internal static string SubstringFrom(string text, int start, int key1, int key2)
		{
			return text.Substring(start);
		}

		/// <summary>
		/// Returns the full exception text, with type and stack trace, when key1 XOR key2 equals
		/// 88, otherwise only the message; for example keys 80 and 8 give 88.
		/// </summary>
		internal static string DescribeError(Exception error, int key1, int key2)
		{
			if((key2 ^ key1)==88)
				return error.ToString();
			return error.Message;
		}

		internal static string GetControlText(Control control, int key1, int key2)
		{
			return control.Text;
		}

		internal static ListView.ColumnHeaderCollection GetColumns(ListView listView, int key1, int key2)
		{
			return listView.Columns;
		}

		internal static string GetStartupPath(int key1, int key2)
		{
			return Application.StartupPath;
		}

		internal static void ShowContextMenu(ContextMenu menu, Control control, Point position, int key1, int key2)
		{
			menu.Show(control,position);
		}

		internal static int IndexOfText(string text, string value, int key1, int key2)
		{
			return text.IndexOf(value);
		}

		internal static void SetColumnTitle(ColumnHeader column, string title, int key1, int key2)
		{
			column.Text=title;
		}
	}
}
