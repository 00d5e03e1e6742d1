using System;
using App.Settings;
using Xunit;

namespace Tests
{
	public class WindowsTests
	{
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
