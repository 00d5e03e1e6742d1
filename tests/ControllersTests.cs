using System;
using System.Windows.Forms;
using App.Settings;
using Xunit;

namespace Tests
{
    public class ControllersTests
    {
        // The scheduler (IntervalScheduler, 3 s timer) on a set date fires the start and stop
        // handlers at the times set in the scheduler options.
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
