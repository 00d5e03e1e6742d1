using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using App.Settings;
using Xunit;
using static Tests.Shared;

namespace Tests
{
    public class EngineTests
    {
        // The first request of a download, against python's http.server (which ignores Range):
        // it learns the size and the file name, finds the server cannot resume (200, not 206) and
        // keeps the answer, which holds the whole file, for the first segment.
        [Fact]
        public void ProbeLearnsSizeAndNameAndKeepsTheAnswerOfAServerThatCannotResume()
        {
            string folder = Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            byte[] data = new byte[70000];
            new Random(1).NextBytes(data);
            File.WriteAllBytes(Path.Combine(folder, "data.bin"), data);
            int port = FreePort();
            ProcessStartInfo start = new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1 --directory " + folder);
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            Process server = Process.Start(start);
            try
            {
                for (int i = 0; i < 100; i++)
                {
                    try { new TcpClient("127.0.0.1", port).Close(); break; }
                    catch (SocketException) { Thread.Sleep(100); }
                }
                MainForm2 form = new MainForm2(false);
                DownloadTask task = new DownloadTask();
                task.Url = "http://127.0.0.1:" + port + "/data.bin";
                bool showError = false;

                bool connected = FileDownloader.Connect(task, form, false, ref showError);

                Assert.True(connected, task.Title);
                Assert.Equal(70000L, task.TotalBytes);
                Assert.False(task.IsResumable);
                Assert.Equal("data.bin", task.Referrer);
                Assert.NotNull(task.Response);
                MemoryStream body = new MemoryStream();
                task.Response.GetResponseStream().CopyTo(body);
                Assert.Equal(data, body.ToArray());
                task.CloseResponse();
            }
            finally
            {
                server.Kill();
                Directory.Delete(folder, true);
            }
        }

        // A server that answers the probe's range from byte 1 with 206 resumes: the size is the
        // answer's length plus that byte, and the answer is not kept (segments ask for ranges).
        [Fact]
        public void ProbeOfAServerThatResumesCountsTheSkippedByte()
        {
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            HttpListener server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            string range = null;
            Thread serve = new Thread(() =>
            {
                HttpListenerContext context = server.GetContext();
                range = context.Request.Headers["Range"];
                context.Response.StatusCode = 206;
                byte[] body = new byte[4999];
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            serve.IsBackground = true;
            serve.Start();
            MainForm2 form = new MainForm2(false);
            DownloadTask task = new DownloadTask();
            task.Url = prefix + "dir/archive.zip";
            bool showError = false;

            bool connected = FileDownloader.Connect(task, form, false, ref showError);
            server.Stop();

            Assert.True(connected, task.Title);
            Assert.Equal("bytes=1-", range);
            Assert.True(task.IsResumable);
            Assert.Equal(5000L, task.TotalBytes);
            Assert.Equal("archive.zip", task.Referrer);
            Assert.Null(task.Response);
        }

        // Splitting and resuming: a worker with nothing left asks for work and gets the back part
        // of the largest range (one buffer past its middle); the ranges stay adjacent and
        // inclusive. Received counts add up to the resumed total, a known size resumes without a
        // new probe, and finished ranges merge without losing a byte.
        [Fact]
        public void IdleWorkerTakesTheBackOfTheLargestRangeAndProgressAddsUp()
        {
            MainForm2 form = new MainForm2(false);
            DownloadTask task = new DownloadTask();
            task.Url = "http://127.0.0.1:9/file.bin";
            task.TotalBytes = 1000000;
            task.IsResumable = true;
            DownloadWorker worker = new DownloadWorker(task, form);
            DownloadProgress front = new DownloadProgress();
            task.AddSegment(front);
            worker.Items.Add(new FileDownloader(form, task, front));
            FileDownloader idle = new FileDownloader(form, task, new DownloadProgress());
            worker.Items.Add(idle);

            Assert.True(worker.TryDownloadItem(idle));

            Assert.Equal(2, task.Segments.Count);
            DownloadProgress back = (DownloadProgress)task.Segments[1];
            Assert.Same(back, idle.GetSegment());
            Assert.Equal(527998L, front.TotalBytes);
            Assert.Equal(527999L, back.ReceivedBytes);
            Assert.Equal(999999L, back.TotalBytes);

            front.SkippedBytes = 1000;
            back.SkippedBytes = 500;
            Assert.Equal(1500L, MessageBoxHelper.ComputeDownloadedBytes(task));
            Assert.False(front.HasRemaining());
            front.SkippedBytes = 527999;
            Assert.True(front.HasRemaining());
            Assert.True(DownloadWorker.ShouldResume(form, task));

            // Two finished neighbours fold into one range that is still complete.
            back.SkippedBytes = 472001;
            worker.ProcessSegments(back);
            Assert.Single(task.Segments);
            Assert.Equal(999999L, front.TotalBytes);
            Assert.Equal(1000000L, front.SkippedBytes);
            Assert.True(front.HasRemaining());
            task.DeleteTempFile();
        }
    }
}
