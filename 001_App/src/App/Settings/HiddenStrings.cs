// Stand-in for the obfuscator's hidden-string accessors (shared/design.md section 3).
// It decodes nothing: each accessor returns a stable token made from id ^ salt alone,
// so every call that names the same hidden string gets the same token.
namespace App.Settings
{
	internal static class HiddenStrings
	{
		internal static string Get(int id, int salt) { return "s" + (id ^ salt).ToString("x"); }
	}

	public partial class MessageDialog { internal static string DecryptString(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class SettingsPanel { internal static string DecodeString(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class MenuController { internal static string GetPooledString(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class IconHelper
	{
		internal static string DecodeStringA(int id, int salt) { return HiddenStrings.Get(id, salt); }
		internal static string DecodeStringB(int id, int salt) { return HiddenStrings.Get(id, salt); }
	}
	public partial class FlatStyler { internal static string DecodeString(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class AboutForm { internal static string DecodeString(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class EditorForm { internal static string GetText(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class CategoryController { internal static string DecodeString(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class FontHelper
	{
		public partial class ColumnWidthSetter
		{
			internal static string DecodeString(int id, int salt) { return HiddenStrings.Get(id, salt); }
			internal static string GetString(int id, int salt) { return HiddenStrings.Get(id, salt); }
			internal static string Decode(int id, int salt) { return HiddenStrings.Get(id, salt); }
			internal static string Ⴐ(int id, int salt) { return HiddenStrings.Get(id, salt); }
		}
	}
	public partial class Invoker
	{
		public partial class HelpStrings
		{
			internal static string DecodeString(int id, int salt) { return HiddenStrings.Get(id, salt); }
			internal static string GetString(int id, int salt) { return HiddenStrings.Get(id, salt); }
		}
	}
	public partial class ColumnWidthSetter { internal static string DecodeString(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class HelpStrings { internal static string Ⴐ(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class ResourceLookup2 { internal static string ႤႨ(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class AsyncWebOperation
	{
		internal static string LookupString(int id, int salt) { return HiddenStrings.Get(id, salt); }
		internal static string LookupSecondaryString(int id, int salt) { return HiddenStrings.Get(id, salt); }
	}
	public partial class DialogStrings { internal static string Ⴈ(int id, int salt) { return HiddenStrings.Get(id, salt); } }
}
