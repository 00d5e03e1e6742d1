using System;
using System.Collections;
using System.Text;
using Downloader;
using Xunit;

namespace Tests
{
	// The media grabber: a captured request becomes a listed link, and links are handed to the
	// main program through the link files its link monitor (ThreadHelper) reads.
	public class GrabberTests
	{
		// Header names are hidden strings; the stand-in gives each the token "s" + hex(id ^ salt),
		// so a captured request is written with those tokens where the real header names stand.
		static string Token(int id, int salt) { return "s" + (id ^ salt).ToString("x"); }

		[Fact]
		public void CapturedGetRequestBecomesAVideoLink()
		{
			string host = Token(1607455667, 4).Substring(0, 4);
			string agent = Token(137165806, 6);
			string request = "GET /media/clip.flv HTTP/1.1\r\n" + host + ": 127.0.0.1:8000\r\n" + agent + ": TestAgent/1.0\r\n\r\n";
			ArrayList data = new ArrayList();
			foreach(byte b in Encoding.ASCII.GetBytes(request))
				data.Add(b);

			MediaLink link = new MediaLink(data);

			Assert.Equal(MediaLink.LinkState.Found, link.State);
			Assert.EndsWith("127.0.0.1:8000/media/clip.flv", link.Details.Root);
			Assert.EndsWith("TestAgent/1.0", link.Header);
			Assert.Equal(LoadState.Loading, link.Item.Kind);
			Assert.StartsWith("clip.flv", link.Item.Source);
		}
	}
}
