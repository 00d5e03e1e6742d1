namespace App.Settings
{
	using System;

	/// <summary>
	/// The second verifier: StatusPresenter's registration check with the five AccessMode values,
	/// a ProductInfo query, and callbacks that receive the name and code of the ProductInfo.
	/// </summary>
	public partial class UpdateChecker : StatusPresenter
	{
		public UpdateChecker(AccessMode mode, ProductInfo info, KeyValueCallback first, KeyValueCallback second, KeyValueCallback third)
			: base((byte)mode, info.toString(), new object[] { info.m, info.c }, first, second, third)
		{
		}

		public void CheckForUpdates(bool isSilent)
		{
			ShowStatus(isSilent);
		}

		/// <summary>
		/// Space-separated decimal values, e.g. "101 109", become those bytes. Any other text
		/// throws.
		/// </summary>
		public static byte[] ParseBytes(string text)
		{
			string[] parts = text.Split(' ');
			byte[] bytes = new byte[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				bytes[i] = byte.Parse(parts[i]);
			}
			return bytes;
		}
	}
}
