/*
 * Shows a glue timer's remaining time and whether that time has reached zero as properties a view
 * can bind to. The constructor takes a first reading. StartTracking takes a fresh reading and
 * subscribes to the timer's change event, and StopTracking unsubscribes. Calls should come in
 * pairs, because each extra StartTracking adds one more handler run per event.
 */
using System;
using Tobii.ISConfig.Common.ViewModel;
using Tobii.PCEye.InstallationGuide.Model;

namespace Tobii.PCEye.InstallationGuide.Presentation.ViewModels
{
    public class GlueTimerViewModel : ViewModelBase
    {
        private readonly IGlueTimer _glueTimer;

        private string _timeLeft;
        private bool _isTimerEnded;

        public GlueTimerViewModel(IGlueTimer glueTimer)
        {
            _glueTimer = glueTimer;

            // The "c" format is the invariant constant form, so five and a half minutes shows as
            // 00:05:30.
            TimeLeft = _glueTimer.TimeLeft.ToString("c");
            IsTimerEnded = _glueTimer.TimeLeft.Equals(TimeSpan.Zero);
        }

        public string TimeLeft
        {
            get { return _timeLeft; }
            set
            {
                if (value == _timeLeft)
                {
                    return;
                }

                _timeLeft = value;
                NotifyPropertyChanged(() => TimeLeft);
            }
        }

        public bool IsTimerStarted
        {
            get { return _glueTimer.IsStarted; }
        }

        public bool IsTimerEnded
        {
            get { return _isTimerEnded; }
            set
            {
                if (value == _isTimerEnded)
                {
                    return;
                }

                _isTimerEnded = value;
                NotifyPropertyChanged(() => IsTimerEnded);
                // IsTimerTicking is computed from IsTimerEnded, so its bindings must be told to
                // read it again here.
                NotifyPropertyChanged(() => IsTimerTicking);
            }
        }

        public bool IsTimerTicking
        {
            // True only once the timer has been started and while the cached ended flag is still
            // false.
            get { return IsTimerStarted && !IsTimerEnded; }
        }

        public void StartTracking()
        {
            TimeLeft = _glueTimer.TimeLeft.ToString("c");
            IsTimerEnded = _glueTimer.TimeLeft.Equals(TimeSpan.Zero);
            _glueTimer.TimeLeftChanged += TimeLeftChanged;
        }

        public void StopTracking()
        {
            _glueTimer.TimeLeftChanged -= TimeLeftChanged;
        }

        private void TimeLeftChanged(object sender, EventArgs e)
        {
            TimeLeft = _glueTimer.TimeLeft.ToString("c");
            IsTimerEnded = _glueTimer.TimeLeft.Equals(TimeSpan.Zero);
        }
    }
}
