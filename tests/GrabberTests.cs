using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using App.Settings;
using Downloader;
using Velrinia.Application.DownloadAcceleratorManager;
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

		static ArrayList HandOverAndRead(Func<bool> handOver, ref ThreadHelper.LinkType type)
		{
			// The reader's owner is only asked for its edition state, which an unbuilt window
			// leaves at zero.
			ThreadHelper reader = new ThreadHelper((MainForm2)FormatterServices.GetUninitializedObject(typeof(MainForm2)));
			Directory.CreateDirectory(reader.INPUT_FOLDER);
			string[] before = Directory.GetFiles(reader.INPUT_FOLDER, "dam*.in");
			Assert.True(handOver());
			string file = Directory.GetFiles(reader.INPUT_FOLDER, "dam*.in").Except(before).Single();
			string referer = null, cookie = null, ext = null;
			using(FileStream stream = reader.getFileStream(file))
			{
				ArrayList links = reader.read(stream, ref type, ref referer, ref cookie, ref ext);
				stream.Close();
				File.Delete(file);
				return links;
			}
		}

		[Fact]
		public void DownloadAllWritesAGrabberLinkFileTheMainProgramReads()
		{
			ThreadHelper.LinkType type = ThreadHelper.LinkType.Unknown;
			string[] links = {
				"http://127.0.0.1:8000/a.flv", null, "http://127.0.0.1:8000/page.html", "k=v", "1048576", "E:flv",
				"http://127.0.0.1:8000/b.mp3", "info", null, null, null, null };

			ArrayList read = HandOverAndRead(() => LinkHandler.handleLinksStringArrayForMediaGrabber(links), ref type);

			Assert.Equal(ThreadHelper.LinkType.MultipleFromMediaGrabber, type);
			Assert.Equal(2, read.Count);
			Assert.Equal("http://127.0.0.1:8000/a.flv", ((ProfileManagerForm.ProfileRecord)read[0]).Path);
			Assert.Equal("E:flv", ((ProfileManagerForm.ProfileRecord)read[0]).EncodedValue);
			Assert.Equal("http://127.0.0.1:8000/b.mp3", ((ProfileManagerForm.ProfileRecord)read[1]).Path);
		}

		[Fact]
		public void DownloadLastWritesASingleLinkFileTheMainProgramReads()
		{
			ThreadHelper.LinkType type = ThreadHelper.LinkType.Unknown;

			ArrayList read = HandOverAndRead(() => LinkHandler.handleLinkForMediaGrabber("http://127.0.0.1:8000/c.mp4", null, null, null, "2048", "E:mp4"), ref type);

			Assert.Equal(ThreadHelper.LinkType.Single, type);
			Assert.Single(read);
			Assert.Equal("http://127.0.0.1:8000/c.mp4", ((ProfileManagerForm.ProfileRecord)read[0]).Path);
		}
	}
}
