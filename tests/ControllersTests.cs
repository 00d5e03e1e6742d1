using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using App.Settings;
using Xunit;

namespace Tests
{
    public class ControllersTests
    {
        // The registration check (StatusPresenter) asks the server named by APP_REGISTRATION_URL;
        // a refusing server ("code=10", Error) makes it call the rejection callback with the data.
        [Fact]
        public void RegistrationCheckRefusedCallsRejectionCallback()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string prefix = "http://127.0.0.1:" + port + "/";
            Environment.SetEnvironmentVariable("APP_REGISTRATION_URL", prefix);
            HttpListener server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            Thread serve = new Thread(() =>
            {
                HttpListenerContext context = server.GetContext();
                byte[] body = Encoding.ASCII.GetBytes("code=10\nmsg=refused\n");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            serve.IsBackground = true;
            serve.Start();

            ItemInfo rejected = default(ItemInfo);
            int calls = 0;
            ItemInfo info = new ItemInfo("id", "edition", "1.0", null, "name", "key", "machine");
            new StatusPresenter(JobState.Skipped, info, null, item => { rejected = item; calls++; }, null).ShowStatus(true);
            server.Stop();

            Assert.Equal(1, calls);
            Assert.Equal(info, rejected);
        }

        // The scheduler (IntervalScheduler, 3 s timer) fires the start and stop handlers at the
        // times set in the scheduler options.
        [Fact]
        public void SchedulerFiresStartAndStopAtTheirTimes()
        {
            Form form = new Form();
            form.Show();
            OptionsState options = new OptionsState();
            options.StartEnabled = true;
            options.StartOnDate = true;
            options.StartDate = DateTime.Now;
            options.StartTime = DateTime.Now.AddSeconds(2);
            options.StopEnabled = true;
            options.StopTime = DateTime.Now.AddSeconds(4);
            int started = 0, stopped = 0;
            new IntervalScheduler(options, form, (s, e) => started++, (s, e) => stopped++);
            System.Windows.Forms.Timer end = new System.Windows.Forms.Timer();
            end.Interval = 8000;
            end.Tick += (s, e) => form.Close();
            end.Start();
            Application.Run(form);
            Assert.Equal(1, started);
            Assert.Equal(1, stopped);
        }
    }
}
