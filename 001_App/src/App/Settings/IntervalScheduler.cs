using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace App.Settings
{
	public partial class IntervalScheduler
	{
		private const int MONITOR_TIMER_INTERVAL = 3000;
		private const int START_DAY_NOT_FOUND = 8;
		private OptionsState schedulerOptions = null;
		private ISynchronizeInvoke eventInvoker = null;
		private EventHandler startEventHandler = null;
		private EventHandler stopEventHandler = null;
		private DateTime startDateTime;
		private DateTime stopDateTime;
		private Timer monitorTimer = null;
		
		public IntervalScheduler(OptionsState schedulerOptions, ISynchronizeInvoke eventInvoker, EventHandler startEventHandler, EventHandler stopEventHandler)
		{
			this.schedulerOptions = schedulerOptions;
			this.eventInvoker = eventInvoker;
			this.startEventHandler = startEventHandler;
			this.stopEventHandler = stopEventHandler;
			this.startDateTime = this.computeStartDateTime();
			this.stopDateTime = this.computeStopDateTime();
			this.monitorTimer = new Timer();
			this.monitorTimer.Interval = IntervalScheduler.MONITOR_TIMER_INTERVAL;
			this.monitorTimer.Tick += new EventHandler(this.monitorEvent);
			this.startMonitoring();
		}
		
		public static bool shouldFireEvent(DateTime eventTime, int miliSecondAllowance)
		{
			if (DateTime.Now.CompareTo(eventTime) >= 0)
			{
				if (DateTime.Now.Subtract(eventTime).TotalMilliseconds <= miliSecondAllowance)
				{
					return true;
				}
			}
			return false;
		}

		// We do need sender and args
		protected void monitorEvent(object sender, EventArgs args)
		{
			if (this.schedulerOptions.StartEnabled && IntervalScheduler.shouldFireEvent(this.startDateTime, IntervalScheduler.MONITOR_TIMER_INTERVAL))
			{
				this.performStartEvent();
				if (!this.schedulerOptions.StartOnDate)
				{
					this.startDateTime = this.computeStartDateTime();
				}
			}
			// A tick that came after the start's window (a busy window, a sleep) moves a
			// recurring start on to its next time.
			else if (this.schedulerOptions.StartEnabled && !this.schedulerOptions.StartOnDate && DateTime.Now.Subtract(this.startDateTime).TotalMilliseconds > IntervalScheduler.MONITOR_TIMER_INTERVAL)
			{
				this.startDateTime = this.computeStartDateTime();
			}
			
			// not an if - else (if else then we perform start event and compute stop 
			// event within less than the monitor interval)
			if (this.schedulerOptions.StopEnabled && IntervalScheduler.shouldFireEvent(this.stopDateTime, IntervalScheduler.MONITOR_TIMER_INTERVAL))
			{
				this.performStopEvent();
				if (!this.schedulerOptions.StartOnDate)
				{
					this.stopDateTime = this.computeStopDateTime();
				}
			}
			else if (this.schedulerOptions.StopEnabled && !this.schedulerOptions.StartOnDate && DateTime.Now.Subtract(this.stopDateTime).TotalMilliseconds > IntervalScheduler.MONITOR_TIMER_INTERVAL)
			{
				this.stopDateTime = this.computeStopDateTime();
			}
		}

		public static DateTime setTime(DateTime dateTime, int hour, int minute, int second)
		{
			DateTime newDt = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hour, minute, second);
			return newDt;
		}

		public DateTime computeStartDateTime()
		{
			if (!this.schedulerOptions.StartEnabled)
			{
				return DateTime.MinValue;
			}
			
			// Temps = Times
			DateTime temps;
			if (this.schedulerOptions.StartOnDate)
			{
				temps = this.schedulerOptions.StartDate;
				temps = IntervalScheduler.setTime(temps, this.schedulerOptions.StartTime.Hour, this.schedulerOptions.StartTime.Minute, this.schedulerOptions.StartTime.Second);
			}
			else
			{
				temps = DateTime.Now;
				temps = IntervalScheduler.setTime(temps, this.schedulerOptions.StartTime.Hour, this.schedulerOptions.StartTime.Minute, this.schedulerOptions.StartTime.Second);
				
				bool[] weekDayStates = this.schedulerOptions.GetWeekdays();
				int startDay = IntervalScheduler.START_DAY_NOT_FOUND;
				
				// Today's startDate has already passed.
				// To reschedule for next week on the same day, only need to skip the day from which to start;
				// then the second loop will find the day.
				for (int day = (temps.CompareTo(DateTime.Now) < 0) ? ((int)temps.DayOfWeek + 1) : (int)temps.DayOfWeek; day < weekDayStates.Length; day ++)
				{
					if (weekDayStates[day])
					{
						startDay = day;
						break;
					}
				}
				
				if (startDay == IntervalScheduler.START_DAY_NOT_FOUND)
				{
					for (int day = 0; day < (int)temps.DayOfWeek; day ++)
					{
						if (weekDayStates[day])
						{
							startDay = day;
							break;
						}
					}
					
					if (startDay == IntervalScheduler.START_DAY_NOT_FOUND)
					{
						// Today is the only day that is scheduled. Override 
						// the previous loop for trying to find a date after today.
						// Today is still in the future at this point, since we check if 
						// we should re-scheduled the start date.
						if (weekDayStates[(int)temps.DayOfWeek])
						{
							startDay = (int)temps.DayOfWeek;
						}
					}
				}

				if (startDay == IntervalScheduler.START_DAY_NOT_FOUND)
				{
					temps = DateTime.MinValue;
				}
				else
				{
					int dayDiff = startDay - (int)temps.DayOfWeek;
					
					if (dayDiff > 0)
					{
						temps = temps.AddDays(dayDiff);
					}
					else if (dayDiff == 0)
					{
						if (temps.CompareTo(DateTime.Now) < 0) // Sometime today
						{
							temps = temps.AddDays(dayDiff + 7);
						}
						else // today, but in the future
						{
						}
					}
					else // on earlier day of the week
					{
						temps = temps.AddDays(dayDiff + 7);
					}
				}
			}
			
			return temps;
		}
		
		public DateTime computeStopDateTime()
		{
			if (!this.schedulerOptions.StopEnabled)
			{
				return DateTime.MinValue;
			}
			
			// Without a start, the stop is the next stop time from now.
			DateTime from = this.schedulerOptions.StartEnabled ? this.startDateTime : DateTime.Now;
			DateTime t = IntervalScheduler.setTime(from, this.schedulerOptions.StopTime.Hour, this.schedulerOptions.StopTime.Minute, this.schedulerOptions.StopTime.Second);
			
			if (t.CompareTo(from) < 0)
			{
				t = t.AddDays(1);
			}
			return t;
		}

		public void startMonitoring()
		{
			this.monitorTimer.Start();
		}

		public void stopMonitoring()
		{
			this.monitorTimer.Stop();
		}
		
		public void performStartEvent()
		{
			this.eventInvoker.Invoke(this.startEventHandler,
				new object[]{null, null});
		}
		
		public void performStopEvent()
		{
			this.eventInvoker.Invoke(this.stopEventHandler,
				new object[]{null, null});
		}

		public void Refresh()
		{
			lock(this)
			{
				bool enabled = this.monitorTimer.Enabled;
				if (enabled)
				{
					this.stopMonitoring();
				}
				this.startDateTime = this.computeStartDateTime();
				this.stopDateTime = this.computeStopDateTime();
				if (enabled)
				{
					this.startMonitoring();
				}
			}
		}
	}
}
