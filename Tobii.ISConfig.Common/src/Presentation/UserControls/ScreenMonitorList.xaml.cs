/*
 * Lists a ScreenMonitor thumbnail for every display reported by ScreenShotUtils.Screens and
 * rebuilds that list on demand or on a timer. The RefreshInterval dependency property drives this.
 * Coercion clamps the value, then the change callback picks between one refresh, no refresh or a
 * repeating System.Timers.Timer. Timer ticks are marshalled to the dispatcher before the list is
 * rebuilt. Nothing is drawn at construction, so the stack stays empty until Refresh is called or
 * RefreshInterval is set to -1 or a positive value.
 */
namespace Tobii.ISConfig.Common.Presentation.UserControls
{
    #region using...

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Timers;
    using Tobii.ISConfig.Common.Utilities;

    #endregion using...

    /// <summary>
    /// Interaction logic for ScreenMonitorList.xaml
    /// </summary>
    public partial class ScreenMonitorList : UserControl
    {
        #region members...

        /// <summary>
        /// Defaults to 0 (no refreshing), binds two-way by default, is journaled and updates the
        /// source on every change. The coerce callback runs before the change callback.
        /// </summary>
        private static readonly FrameworkPropertyMetadata Propertymetadata = new FrameworkPropertyMetadata(0,
                                                               FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
                                                               | FrameworkPropertyMetadataOptions.Journal,
                                                               RefreshIntervalPropertyChangedCallback, // property changed callback 
                                                               RefreshIntervalCoerceCallback,// coerce callback 
                                                        false, UpdateSourceTrigger.PropertyChanged);

        public static readonly DependencyProperty RefreshIntervalProperty =
            DependencyProperty.Register("RefreshInterval", typeof(int), typeof(ScreenMonitorList), Propertymetadata);

        private Timer _delayTimer;
        
        #endregion members...

        #region construction

        /// <summary>
        /// ScreenMonitorList Constructor
        /// </summary>
        public ScreenMonitorList()
        {
            InitializeComponent();
        }

        #endregion construction

        #region properties

        /// <summary>
        /// Gets or sets the RefreshInterval property.  This dependency property 
        /// indicates the refresh interval in millseconds  When the timer interval has elapsed, the
        /// monitor list should refresh its images.
        /// </summary>
        
        public int RefreshInterval
        {
            get { return (int)GetValue(RefreshIntervalProperty); }
            set { SetValue(RefreshIntervalProperty, value); }
        }
        #endregion properties

        public void Refresh()
        {
            DrawScreenList();
        }

        /// <summary>
        /// WPF calls this only when the coerced value differs from the old one, so setting the same
        /// value again, such as -1 twice in a row, does nothing the second time.
        /// </summary>
        public static void RefreshIntervalPropertyChangedCallback(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            Int32 value = (int)e.NewValue;

            ScreenMonitorList monitorList = (ScreenMonitorList)o;
            monitorList.SetRefreshIntervalToTimer(value);
        }

        public static object RefreshIntervalCoerceCallback(DependencyObject o, Object value)
        {
            // Any value below -1 becomes 0, so -5 means no updates; -1 and non-negative values
            // pass through unchanged.
            value = ((int)value < -1) ? 0 : value;
            return value;
        }

        void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so the rebuild is queued to the UI dispatcher
            // at ContextIdle priority instead of touching controls directly.
            Dispatcher.BeginInvoke(new Action(this.Refresh), DispatcherPriority.ContextIdle, null);
        }

        // XRef (Timer): Also some other places timer creation and usage still are the same / or difference too less refactoring 
        private void SetRefreshIntervalToTimer(int value)
        {
            switch (value)
            {
                case -1:
                    // Update just once 
                    Dispatcher.BeginInvoke(new Action(this.Refresh), DispatcherPriority.ContextIdle, null);
                    break;
                case 0:
                    // No update 
                    if (_delayTimer != null)
                    {
                        _delayTimer.Close();
                        _delayTimer = null;
                    }
                    break;
                // A positive value is the period in milliseconds. The old timer is closed first so
                // only one timer per control keeps firing, and the new one repeats because
                // AutoReset defaults to true.
                default:
                    if (_delayTimer != null)
                    {
                        _delayTimer.Close();
                    }
                    _delayTimer = new System.Timers.Timer(value);
                    _delayTimer.Elapsed += new ElapsedEventHandler(DelayTimerElapsed);
                    _delayTimer.Start();
                    break;

            };
            return;
        }
        /// <summary>
        /// Source code for refreshing the screenshot taken in the list.  
        /// </summary>
        private void DrawScreenList()
        {
            var screens = ScreenShotUtils.Screens;

            // The stack is cleared and fresh controls are created each time, so every refresh
            // takes new screenshots of all displays.
            ScreenStack.Children.Clear();

            foreach (var screen in screens)
            {
                // Screen comes first in the initializer because each later property setter
                // redraws, and DrawScreen reads the screen.
                ScreenStack.Children.Add(new ScreenMonitor()
                                                {
                                                    // XRef (Screen): Main class for handling multiple screens
                                                    Screen = screen,
                                                    FadeNonPrimary = true,
                                                    EyeTrackerShowMode = ScreenMonitor.EyeTrackerShowModes.ShowForPrimary,
                                                    Cursor = Cursors.Arrow,
                                                    Margin = new System.Windows.Thickness(15,10,15,10)
                                                });
            }
        }
    }
}
