/// <summary>
/// Static wrappers that concatenate a whole string array, parse an integer using the given number
/// styles, and close a registry key, each passing directly to the framework call.
/// </summary>
internal sealed class Helpers
{
    internal static string JoinStrings(string[] parts, int first, int second)
    {
		return string.Concat(parts);
    }

    internal static int ParseNumber(string text, global::System.Globalization.NumberStyles styles, int first, int second)
    {
		return int.Parse(text, styles);
    }

    internal static void CloseRegistryKey(global::Microsoft.Win32.RegistryKey key, int first, int second)
    {
		key.Close();
    }
}
