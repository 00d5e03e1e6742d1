using System;
using App.Settings;
using Xunit;

namespace Tests
{
	public class WindowsTests
	{
		// Options dialog, Cookies page: the custom cookies and switches shown on the page are
		// what Read hands back to the options store.
		[Fact]
		public void CookiesPageReadsBackCustomCookies()
		{
			RegistrySnapshot options = new RegistrySnapshot();
			options.RunOnce = true;
			options.Entries = new RegistrySnapshot.Entry[] { new RegistrySnapshot.Entry("session", "42", "example.com", "/") };
			ItemListPanel page = new ItemListPanel(options, null);
			options.Entries = null;
			options.RunOnce = false;

			RegistrySnapshot result = (RegistrySnapshot)page.Read();

			Assert.Same(options, result);
			Assert.True(result.RunOnce);
			Assert.Single(result.Entries);
			Assert.Equal("session", result.Entries[0].Name);
			Assert.Equal("example.com", result.Entries[0].Location);
		}

		// New-download dialog: a target path longer than the limit is shortened and the file
		// name is taken again from the shortened path.
		[Fact]
		public void NewDownloadPathIsShortenedWithItsFileName()
		{
			DownloadTask task = new DownloadTask("test");
			task.Cookie = "C:\\downloads\\" + new string('a', 300) + ".zip";
			task.Referrer = new string('a', 300) + ".zip";

			EditorForm.NormalizePath(task);

			Assert.True(task.Cookie.Length <= 259);
			Assert.EndsWith(".zip", task.Cookie);
			Assert.Equal(task.Cookie.Substring(task.Cookie.LastIndexOf('\\') + 1), task.Referrer);
		}
	}
}
