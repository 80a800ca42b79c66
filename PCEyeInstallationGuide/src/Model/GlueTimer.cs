/*
 * Counts down one hour on a background task that spins until the deadline passes or Paus is
 * called. On each spin it updates TimeLeft in whole-second steps, raising TimeLeftChanged, and
 * raises Ended once time runs out. Start runs the task from the current TimeLeft, so Paus then
 * Start resumes the remaining time, and Reset sets it back to one hour. Start throws while a task
 * is still set; Paus blocks until the ticker exits and clears it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Tobii.PCEye.InstallationGuide.Model
{
    public class GlueTimer : IGlueTimer
    {
        private Task _timerTask;
        private bool _isStopping;
        private TimeSpan _timeSpan;
        public event EventHandler<EventArgs> Ended;
        public event EventHandler<EventArgs> TimeLeftChanged;

        public GlueTimer()
        {
            // There are no subscribers yet, so setting one hour here raises no event that anyone
            // receives.
            Reset();
        }

        public void Start()
        {
            if(_timerTask != null)
            {
                throw new InvalidOperationException("Timer is already running");
            }
            _isStopping = false;
            IsStarted = true;
            // TimeLeft is read when the task body runs, so a restart after Paus continues from
            // what was left.
            _timerTask = new Task(() =>
                                      {
                                          TimerTicker(TimeLeft);
                                      });
            _timerTask.Start();
        }

        public void Paus()
        {
            _isStopping = true;
            // The ticker nulls the field on its own thread, so a local copy keeps the null check
            // and the Wait on the same task.
            var timerTask = _timerTask;
            if(timerTask != null)
            {
                timerTask.Wait();
            }
        }

        public void Reset()
        {
            IsStarted = false;
            TimeLeft = TimeSpan.FromHours(1);
        }

        public TimeSpan TimeLeft
        {
            get
            {
                return _timeSpan;
            }

            private set
            {
                // Rounds up, so 59.2 s left shows as 60 s until it drops below 59.0 s and becomes
                // 59 s.
                var newValue = TimeSpan.FromSeconds(Math.Ceiling(value.TotalSeconds));       //Only update property when difference is "visible" in nr of seconds
                if(newValue == _timeSpan)
                {
                    return;
                }
                _timeSpan = newValue;
                if (TimeLeftChanged != null)
                {
                    TimeLeftChanged(this, new EventArgs());
                }
            }
        }

        public bool IsStarted { get; private set; }

        private void TimerTicker(TimeSpan timeSpan)
        {
            IsStarted = true;
            DateTime startTime = DateTime.Now;
            SpinWait.SpinUntil(() =>
                           {
                               DateTime now = DateTime.Now;
                               bool stopped = (now > startTime + timeSpan);
                               if(stopped)
                               {
                                   // Ended and TimeLeftChanged are raised on the background
                                   // thread, not the caller's.
                                   TimeLeft = TimeSpan.Zero;
                                   if (Ended != null)
                                   {
                                       Ended(this, new EventArgs());
                                   }
                               }
                               // Once the deadline has passed, the spin stops even if nobody
                               // called Paus.
                               _isStopping |= stopped;
                               if (_isStopping)
                               {
                                   return true;
                               }
                               // Remaining time is recomputed from the fixed start time on each
                               // spin rather than decremented, so missed spins do not skew it.
                               TimeLeft = startTime + timeSpan - now;
                               return false;
                           });
            // Clearing the task lets Start run again, and it happens before Paus's Wait returns.
            _timerTask = null;
        }
    }
}
