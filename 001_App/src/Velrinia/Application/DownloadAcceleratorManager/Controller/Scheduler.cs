using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Velrinia.Application.DownloadAcceleratorManager.Controller
{
	using Velrinia.Application.DownloadAcceleratorManager.Model.Option;
	
	public class Scheduler
	{
		private const int MONITOR_TIMER_INTERVAL = 3000;
		private const int START_DAY_NOT_FOUND = 8;
		private SchedulerOption schedulerOptions = null;
		private ISynchronizeInvoke eventInvoker = null;
		private EventHandler startEventHandler = null;
		private EventHandler stopEventHandler = null;
		private DateTime startDateTime;
		private DateTime stopDateTime;
		private Timer monitorTimer = null;
		
		public Scheduler(SchedulerOption schedulerOptions, ISynchronizeInvoke eventInvoker, EventHandler startEventHandler, EventHandler stopEventHandler)
		{
			this.schedulerOptions = schedulerOptions;
			this.eventInvoker = eventInvoker;
			this.startEventHandler = startEventHandler;
			this.stopEventHandler = stopEventHandler;
			this.startDateTime = this.computeStartDateTime();
			this.stopDateTime = this.computeStopDateTime();
			this.monitorTimer = new Timer();
			this.monitorTimer.Interval = Scheduler.MONITOR_TIMER_INTERVAL;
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
			if (this.schedulerOptions.startEnabled && Scheduler.shouldFireEvent(this.startDateTime, Scheduler.MONITOR_TIMER_INTERVAL))
			{
				this.performStartEvent();
				if (!this.schedulerOptions.startOnce)
				{
					this.startDateTime = this.computeStartDateTime();
				}
			}
			
			// not an if - else (if else then we perform start event and compute stop 
			// event within less than the monitor interval)
			if (this.schedulerOptions.stopEnabled && Scheduler.shouldFireEvent(this.stopDateTime, Scheduler.MONITOR_TIMER_INTERVAL))
			{
				this.performStopEvent();
				if (!this.schedulerOptions.startOnce)
				{
					this.stopDateTime = this.computeStopDateTime();
				}
			}
		}

		public static DateTime setTime(DateTime dateTime, int hour, int minute, int second)
		{
			DateTime newDt = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hour, minute, second);
			return newDt;
		}

		public DateTime computeStartDateTime()
		{
			if (!this.schedulerOptions.startEnabled)
			{
				return DateTime.MinValue;
			}
			
			// Temps = Times
			DateTime temps;
			if (this.schedulerOptions.startOnce)
			{
				temps = this.schedulerOptions.startOnceDate;
				temps = Scheduler.setTime(temps, this.schedulerOptions.startTime.Hour, this.schedulerOptions.startTime.Minute, this.schedulerOptions.startTime.Second);
			}
			else
			{
				temps = DateTime.Now;
				temps = Scheduler.setTime(temps, this.schedulerOptions.startTime.Hour, this.schedulerOptions.startTime.Minute, this.schedulerOptions.startTime.Second);
				
				bool[] weekDayStates = this.schedulerOptions.getWeekDayStates();
				int startDay = Scheduler.START_DAY_NOT_FOUND;
				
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
				
				if (startDay == Scheduler.START_DAY_NOT_FOUND)
				{
					for (int day = 0; day < (int)temps.DayOfWeek; day ++)
					{
						if (weekDayStates[day])
						{
							startDay = day;
							break;
						}
					}
					
					if (startDay == Scheduler.START_DAY_NOT_FOUND)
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

				if (startDay == Scheduler.START_DAY_NOT_FOUND)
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
			if (!this.schedulerOptions.stopEnabled)
			{
				return DateTime.MinValue;
			}
			
			DateTime t = Scheduler.setTime(this.startDateTime, this.schedulerOptions.stopTime.Hour, this.schedulerOptions.stopTime.Minute, this.schedulerOptions.stopTime.Second);
			
			if (t.CompareTo(this.startDateTime) < 0)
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

		public void refresh()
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
