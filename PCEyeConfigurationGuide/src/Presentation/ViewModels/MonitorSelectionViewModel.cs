using System;
using System.Windows;
using System.Windows.Forms;
using System.Linq;
using Tobii.ISConfig.Common.Utilities.Setting;
using Tobii.ISConfig.Common.ViewModel;
using Tobii.ISConfig.Common.Utilities;
using TobiiPeltemex.SharedComponents;
using TobiiPeltemex.SharedComponents.Logging;


namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels
{
    /// <summary>
    /// ViewModel for selecting which screen that should be EyeTracked
    /// </summary>
    public class MonitorSelectionViewModel : ViewModelBase
    {
        private SystemSetup _systemSetup;
        private float _refreshInterval;
        private Screen _selectedMonitor;

        /// <summary>
        /// Gets or sets the refresh interval for the display selection
        /// indicators (in seconds).
        /// </summary>
        public float RefreshInterval
        {
            get { return _refreshInterval; }
            set
            {
                _refreshInterval = value;
                NotifyPropertyChanged(() => RefreshInterval);
            }
        }

        /// <summary>
        /// Gets or sets which screen that is selected for EyeTracking.
        /// </summary>
        public Screen SelectedMonitor
        {
            get { return _selectedMonitor; }
            set
            {
                _selectedMonitor = value;
                NotifyPropertyChanged(() => SelectedMonitor);
                NotifyPropertyChanged(() => IsPrimaryMonitorSelected);
                NotifyPropertyChanged(() => IsAnyMonitorSelected);
                NotifyPropertyChanged(() => IsValidSelection);
            }
        }

        /// <summary>
        /// Gets whether the selected monitor is the primary monitor.
        /// </summary>
        public bool IsPrimaryMonitorSelected
        {
            get { return SelectedMonitor != null && SelectedMonitor.Primary; }
        }

        /// <summary>
        /// Gets whether any monitor is selected.
        /// </summary>
        public bool IsAnyMonitorSelected
        {
            get { return SelectedMonitor != null; }
        }

        /// <summary>
        /// Gets whether the current selection is valid. For now, only
        /// the primary monitor may be what is selected here.
        /// </summary>
        public bool IsValidSelection
        {
            get { return IsPrimaryMonitorSelected || !IsAnyMonitorSelected; }
        }

        /// <summary>
        /// The system setup selected monitor. This setting represents the monitor 
        /// that can be eye tracked from the tracker connected to this computer.
        /// </summary>
        private SystemSetup SystemSetup
        {
            get { return _systemSetup ?? (_systemSetup = SystemSetupSettingsHelper.GetCurrentSetup()); }
        }

        /// <summary>
        /// Saves the selected monitor setting permanently.
        /// </summary>
        public void SaveSettings()
        {
            SystemSetup.EyeTrackedMonitorDeviceName = SelectedMonitor.GetFriendlyScreenDeviceId();
            try
            {
                SystemSetupSettingsHelper.SaveSetup(SystemSetup);
            }
            catch (Exception e)
            {
                Log.Error("Failed to save setup settings", e);
            }
        }

        /// <summary>
        /// Activating the selection.
        /// Starts the flash display animation, loads screens and setup monitor to eye track.
        /// </summary>
        public void Activate()
        {
            RefreshInterval = -1;
            SelectedMonitor = GetScreenFromDeviceName(SystemSetup.EyeTrackedMonitorDeviceName);
        }

        /// <summary>
        /// Deactivates the selection.
        /// Stops the flash display animation.
        /// </summary>
        public void Deactivate()
        {
            RefreshInterval = 0;
        }

        private static Screen GetScreenFromDeviceName(string deviceName)
        {
            return Screen.AllScreens.FirstOrDefault(screen => screen.GetFriendlyScreenDeviceId() == deviceName);
        }
    }
}
