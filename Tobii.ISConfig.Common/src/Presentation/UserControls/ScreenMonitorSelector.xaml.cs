/*
 * Offers the displays from ScreenShotUtils.Screens as checkable ScreenMonitorOption items and
 * publishes the chosen one through the SelectedMonitor dependency property. The list is built in
 * the constructor and rebuilt by Refresh, either on demand or as driven by RefreshInterval. That
 * value is coerced, applied by its change callback and turned into a single queued refresh, no
 * refresh or a repeating timer whose ticks are sent to the dispatcher. When exactly one display
 * exists and AutoSelectSingleMonitor is true, that display's option is checked during the rebuild.
 * Option CheckedChanged events flow back through SelectedChanged into SelectedMonitor.
 */
namespace Tobii.ISConfig.Common.Presentation.UserControls
{
	#region using...
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
    using System.Windows.Threading;
    using System.Threading;
    using Tobii.ISConfig.Common;
    using Tobii.ISConfig.Common.Utilities;
    using Screen = System.Windows.Forms.Screen;
    using System.Windows.Media.Effects;
    using System.Windows.Controls.Primitives;

    #endregion using...

    /// <summary>
    /// Interaction logic for ScreenMonitorSelector.xaml
    /// </summary>
    public partial class ScreenMonitorSelector : UserControl
	{
        #region members...

        /// <summary>
        /// Defaults to 0, so no timer exists until a positive interval is set; two-way and
        /// journaled like the other properties here.
        /// </summary>
        private static readonly FrameworkPropertyMetadata RefreshIntervallPropertyMetadata = new FrameworkPropertyMetadata(0,
                                                               FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
                                                               | FrameworkPropertyMetadataOptions.Journal,
                                                               RefreshIntervalPropertyChangedCallback, // property changed callback 
                                                               RefreshIntervalCoerceCallback,// coerce callback 
                                                        false, UpdateSourceTrigger.PropertyChanged);

        public static readonly DependencyProperty RefreshIntervalProperty =
            DependencyProperty.Register("RefreshInterval", typeof(int), typeof(ScreenMonitorSelector), RefreshIntervallPropertyMetadata);

        #region SelectedMonitor Property

        /// <summary>
        /// SelectedMonitor Dependency Property
        /// </summary>
        private static readonly FrameworkPropertyMetadata SelectedMonitorPropertyMetadata = new FrameworkPropertyMetadata(null,
                                                               FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
                                                               | FrameworkPropertyMetadataOptions.Journal,
                                                               SelectedMonitorPropertyChangedCallback, // property changed callback 
                                                               SelectedMonitorCoerceCallback,// coerce callback 
                                                        false, UpdateSourceTrigger.PropertyChanged);

        /// <summary>
        /// Registered as Screen with a default of null, so nothing is selected until an option
        /// reports a change or a binding supplies a value.
        /// </summary>
        public static readonly DependencyProperty SelectedMonitorProperty =
            DependencyProperty.Register("SelectedMonitor", typeof(Screen), typeof(ScreenMonitorSelector), SelectedMonitorPropertyMetadata);

        #endregion SelectedMonitor Property

        #region AutoSelectSingleMonitor Property

        /// <summary>
        /// AutoSelectSingleMonitor Dependency Property
        /// </summary>
        private static readonly FrameworkPropertyMetadata AutoSelectSingleMonitorPropertyMetadata = new FrameworkPropertyMetadata(true,
                                                               FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
                                                               | FrameworkPropertyMetadataOptions.Journal,
                                                               AutoSelectSingleMonitorPropertyChangedCallback, // property changed callback 
                                                               AutoSelectSingleMonitorCoerceCallback,// coerce callback 
                                                        false, UpdateSourceTrigger.PropertyChanged);

        /// <summary>
        /// Defaults to true, so a machine with one display gets it checked without user action.
        /// </summary>
        public static readonly DependencyProperty AutoSelectSingleMonitorProperty =
            DependencyProperty.Register("AutoSelectSingleMonitor", typeof(bool), typeof(ScreenMonitorSelector), AutoSelectSingleMonitorPropertyMetadata);

        #endregion AutoSelectSingleMonitor Property

        /// <summary>
        /// Created and replaced only by SetRefreshIntervalToTimer, which closes the previous
        /// instance first.
        /// </summary>
        private System.Timers.Timer _delayTimer;
        #endregion members...

        #region construction

        /// <summary>
        /// ScreenMonitorSelector Constructor
        /// </summary>
        public ScreenMonitorSelector()
		{
			InitializeComponent();
			// Draws at once so the options appear without waiting for Refresh or a timer.
			// SelectedMonitor still holds its default here, so only the single-display auto-check
			// can mark an option on this first pass.
			DrawScreenList();
		}

		#endregion construction

        #region properties

        /// <summary>
        /// Gets or sets the RefreshInterval property. 
        /// </summary>

        public float RefreshInterval
        {
            // The CLR wrapper is float but the stored value is int: setting 2500.9 stores 2500,
            // and reads widen the int back to float.
            get { return (int)GetValue(RefreshIntervalProperty); }
            set { SetValue(RefreshIntervalProperty, (int)value); }
        }

        /// <summary>
        /// Gets/sets Selected Monitor
        /// </summary>
        public Screen SelectedMonitor
        {
            get { return (Screen)GetValue(SelectedMonitorProperty); }
            set { SetValue(SelectedMonitorProperty, value); }
        }

        /// <summary>
        /// Gets/sets AutoSelectSingleMonitor
        /// </summary>
        public bool AutoSelectSingleMonitor
        {
            get { return (bool)GetValue(AutoSelectSingleMonitorProperty); }
            set { SetValue(AutoSelectSingleMonitorProperty, value); }
        }
        #endregion properties

        public void Refresh()
        {
            DrawScreenList();
        }

        public static void RefreshIntervalPropertyChangedCallback(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // Receives the already coerced value and runs only when it changed, so repeating the
            // same interval does not restart the timer.
            Int32 value = (int)e.NewValue;

            ScreenMonitorSelector monitorSelector = (ScreenMonitorSelector)o;
            monitorSelector.SetRefreshIntervalToTimer(value);
        }

        public static object RefreshIntervalCoerceCallback(DependencyObject o, Object value)
        {
            // Values below -1 become 0; for example, -3 turns refreshing off.
            value = ((int)value < -1) ? 0 : value;
            return value;
        }

        #region

        /// <summary>
        /// Property changed callback for SelectedMonitor 
        /// </summary>
        public static void SelectedMonitorPropertyChangedCallback(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Coerce callback for SelectedMonitor
        /// </summary>
        public static object SelectedMonitorCoerceCallback(DependencyObject o, object value) { return value; }

        #endregion SelectedMonitor

        #region

        /// <summary>
        /// Property changed callback for AutoSelectSingleMonitor 
        /// </summary>
        public static void AutoSelectSingleMonitorPropertyChangedCallback(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Coerce callback for AutoSelectSingleMonitor
        /// </summary>
        public static object AutoSelectSingleMonitorCoerceCallback(DependencyObject o, object value) { return value; }

        #endregion AutoSelectSingleMonitor

        private void DelayTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Timer ticks arrive on a pool thread, so the rebuild is queued on the UI dispatcher
            // at ContextIdle and runs when the UI is idle.
            Dispatcher.BeginInvoke(new Action(this.Refresh), DispatcherPriority.ContextIdle, null);
        }

        private void SelectedChanged(object sender, EventArgs e)
        {
            // Only ScreenMonitorOption senders are handled. Their checked state is not read here,
            // so any CheckedChanged from an option makes its Screen the selection.
            if (sender is ScreenMonitorOption)
            {
                ScreenMonitorOption monitorOption = (ScreenMonitorOption)sender;
                SelectedMonitor = monitorOption.Screen;
            }
        }

        private void DrawScreenList()
        {
            // Locks on the control instance so two rebuilds of the same control do not interleave.
            lock (this)
            {
                List<Screen> screens = ScreenShotUtils.Screens;

                // Old options are dropped with the rest of the children and new ones are
                // subscribed, so each rebuild reflects the current display list.
                ScreenStack.Children.Clear();


                ScreenMonitorOption lastItem = null;
                foreach (Screen screen in screens)
                {
                    // The pre-check from SelectedMonitor happens in the initializer, before
                    // CheckedChanged is attached, so it does not route back into SelectedChanged.
                    lastItem = new ScreenMonitorOption() { Screen = screen, IsChecked = screen == SelectedMonitor };
                    lastItem.CheckedChanged += SelectedChanged;
                    ScreenStack.Children.Add(lastItem);
                }

                // With one display, lastItem is that display's option. Checking it after the
                // handler is attached lets SelectedChanged set SelectedMonitor if the option
                // raises CheckedChanged. With zero displays lastItem stays null and nothing is
                // checked.
                if (screens.Count == 1 && lastItem != null && AutoSelectSingleMonitor)
                {
                    lastItem.IsChecked = true;
                }

                }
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
                // Closing stops the ticks; the field keeps the closed instance, and a later
                // positive value closes it again before replacing it.
                case 0:
                    // No update 
                    if (_delayTimer != null)
                        _delayTimer.Close();
                    break;
                // A positive value is the tick period in milliseconds. The previous timer is
                // closed first so only the newest one fires, and it repeats because AutoReset
                // defaults to true.
                default:
                    if (_delayTimer != null)
                        _delayTimer.Close();
                    _delayTimer = new System.Timers.Timer(value);
                    _delayTimer.Elapsed += new System.Timers.ElapsedEventHandler(DelayTimerElapsed);
                    _delayTimer.Start();
                    break;

            };
            return;
        }

        
    }
}
