using App.Settings;
using Xunit;

namespace Tests
{
	// The URL and file-name rules that naming a download rests on.
	public class PathHelperTests
	{
		[Fact]
		public void InvalidFileNameCharactersAreReplaced()
		{
			Assert.Equal("a-b-c-d-e", PathHelper.ReplaceInvalidChars("a:b*c?d|e", PathHelper.ReplacementChar));
			Assert.Null(PathHelper.ReplaceInvalidChars(null, '-'));
		}

		[Fact]
		public void HostIsCutAtTheFirstSlashAfterTheScheme()
		{
			Assert.Equal("http://127.0.0.1:8000", PathHelper.GetUrlHost("http://127.0.0.1:8000/dir/file.bin"));
			Assert.Equal("http://host", PathHelper.GetUrlHost("http://host/"));
		}

		[Fact]
		public void ParentDirectoryDropsAFileButKeepsAFolder()
		{
			Assert.Equal("http://host/dir/", PathHelper.GetParentDirectory("http://host/dir/file.zip"));
			Assert.Equal("http://host/dir/sub/", PathHelper.GetParentDirectory("http://host/dir/sub"));
			Assert.Equal("http://host/", PathHelper.GetParentDirectory("http://host"));
			Assert.Equal("http://host/dir/", PathHelper.GetParentDirectory("http://host/dir/get?id=1"));
		}

		[Fact]
		public void ExtensionIsLoweredAndIgnoresTheQuery()
		{
			Assert.Equal("zip", PathHelper.GetLowerExtension("http://host/dir/File.ZIP?x=1", '/'));
			Assert.Equal("archive.tar", PathHelper.StripExtension("archive.tar.gz"));
			Assert.False(PathHelper.HasUrlScheme("file?x=a:b"));
			Assert.True(PathHelper.HasUrlScheme("http://host/"));
		}
	}
}
