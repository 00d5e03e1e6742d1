// Stand-in for the obfuscator's hidden-string accessors (shared/design.md section 3).
// It decodes nothing: each accessor returns a stable token made from id ^ salt alone,
// so every call that names the same hidden string gets the same token.
namespace Downloader
{
	internal static class HiddenStrings
	{
		internal static string Get(int id, int salt) { return "s" + (id ^ salt).ToString("x"); }
	}

	public partial class TrayController { internal static string LookupString(int id, int salt) { return HiddenStrings.Get(id, salt); } }
	public partial class ControlLayout
	{
		internal static string Ⴄ(int id, int salt) { return HiddenStrings.Get(id, salt); }
		internal static string LookupString(int id, int salt) { return HiddenStrings.Get(id, salt); }
		internal static string GetString(int id, int salt) { return HiddenStrings.Get(id, salt); }
	}
}
