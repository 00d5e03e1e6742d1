namespace App.Settings
{
	public sealed partial class MainForm2
	{
		/// <summary>
		/// The edition the program runs as. DescribeState knows only Lite (18, without a valid key:
		/// at most 3 connections per download) and Standard (188, with a valid key); Free and
		/// Expired are never assigned in this version.
		/// </summary>
		public enum EditionKind : byte
		{
			Free = 1,
			Expired = 2,
			Lite = 18,
			Standard = 188
		}
	}
}
