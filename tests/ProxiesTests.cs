using App.Settings;
using Xunit;

namespace Tests
{
    public class ProxiesTests
    {
        // The batch-URL dialog expands a letter range through its pattern builder, which goes
        // through the MiscHelpers.ReplaceText proxy for each letter; a reversed range comes back
        // in reversed order.
        [Fact]
        public void UrlRangeLetterPatternExpandsEachLetter()
        {
            string[] urls = UrlRangeForm.ExpandPattern("http://127.0.0.1/file-*.zip", '*', false, 0, 0, 0, 'c', 'a', false);

            Assert.Equal(new[] { "http://127.0.0.1/file-c.zip", "http://127.0.0.1/file-b.zip", "http://127.0.0.1/file-a.zip" }, urls);
        }
    }
}
