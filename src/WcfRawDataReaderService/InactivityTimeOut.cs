/*
 * Raises TimedOut after maximumWait passes without activity. Wrapping work in a using over
 * IsCurrentlyActive stops the timer for its duration and restarts the full wait on dispose.
 */
using System;
using System.Timers;
using Timer = System.Timers.Timer;
namespace WcfRawDataReaderService
{
	internal class InactivityTimeOut
	{
		public event EventHandler TimedOut;
		private readonly Timer timer;
		public InactivityTimeOut(TimeSpan maximumWait)
		{
			// With the timer's default AutoReset, TimedOut repeats every interval while idle.
			timer = new Timer(maximumWait.TotalMilliseconds);
			timer.Elapsed+= OnTimedOut;
			timer.Start();
		}
		public IDisposable IsCurrentlyActive
		{
			get { return new CurrentlyActive(timer); }
		}
		private class CurrentlyActive : IDisposable
		{
			private readonly Timer timer;
			public CurrentlyActive(Timer timer)
			{
				this.timer = timer;
				timer.Stop();
			}
			public void Dispose()
			{
				timer.Start();
			}
		}
		private void OnTimedOut(object sender, EventArgs e)
		{
			if (TimedOut != null) {
				TimedOut(this, new EventArgs());
			}
		}
	}
}
