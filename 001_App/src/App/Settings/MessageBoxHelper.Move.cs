namespace App.Settings
{
	public partial class MessageBoxHelper
	{
		/// <summary>
		/// The toolbar's move up button (enabled only in the download order view): false moves the
		/// selected download up one place, true to the top.
		/// </summary>
		public void MoveUp(bool toTop)
		{
			DownloadTask task = mainForm.GetSelectedItem();
			if (task == null)
				return;
			ItemTracker catalog = mainForm.GetCatalog();
			catalog.MoveUp(catalog.Items.IndexOf(task), toTop);
			RefreshList();
		}

		/// <summary>
		/// The toolbar's move down button: false moves the selected download down one place, true
		/// to the bottom.
		/// </summary>
		public void MoveDown(bool toBottom)
		{
			DownloadTask task = mainForm.GetSelectedItem();
			if (task == null)
				return;
			ItemTracker catalog = mainForm.GetCatalog();
			catalog.MoveDown(catalog.Items.IndexOf(task), toBottom);
			RefreshList();
		}
	}
}
