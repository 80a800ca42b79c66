/*
 * Wraps one radio button whose content is a ScreenMonitor drawing of the assigned screen. Checking
 * or unchecking, whether by the user or through IsChecked, mirrors the state onto the monitor's
 * Selected flag and raises CheckedChanged. Screen must be assigned before IsChecked is set,
 * because the setter casts the button content to a ScreenMonitor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Forms = System.Windows.Forms;

namespace Tobii.ISConfig.Common.Presentation.UserControls
{
    public partial class ScreenMonitorOption : UserControl
    {
        ScreenMonitor _screenMonitor;

        public ScreenMonitorOption()
        {
            InitializeComponent();
        }

        public event EventHandler<EventArgs> CheckedChanged;

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, e);
            }
        }

        void Option_Unchecked(object sender, RoutedEventArgs e)
        {
            // Routing both button events through IsChecked keeps the monitor's Selected flag and
            // CheckedChanged in step with user clicks.
            IsChecked = false;
        }

        void Option_Checked(object sender, RoutedEventArgs e)
        {
            IsChecked = true;
        }

        public Forms.Screen Screen
        {
            get
            {
                return (_screenMonitor == null) ? null : _screenMonitor.Screen;
            }
            set
            {
                if (_screenMonitor != null && value == _screenMonitor.Screen)
                {
                    return;
                }

                _screenMonitor = new ScreenMonitor()
                {
                    Screen = value,
                    FadeNonPrimary = false,
                    EyeTrackerShowMode = ScreenMonitor.EyeTrackerShowModes.ShowForSelected
                };
                Option.Content = _screenMonitor;
            }
        }

        public bool? IsChecked
        {
            get
            {
                return Option.IsChecked;
            }
            set
            {
                // A null (indeterminate) value counts as not selected, and CheckedChanged fires on
                // every assignment, even when the value is unchanged.
                Option.IsChecked = value;
                ((ScreenMonitor)Option.Content).Selected = value.HasValue ? value.Value : false;
                OnCheckedChanged(EventArgs.Empty);
            }
        }
    }
}
