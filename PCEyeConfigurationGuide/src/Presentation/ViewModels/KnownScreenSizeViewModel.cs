/*
 * Screen-size step for a host computer that the measurement configuration recognizes. Initialize
 * must run before the view shows values: it reads the host's manufacturer and model, chooses a
 * display name, and sets IsDeviceDetected and HasValidMeasurements. GoToMeasurementCommand does
 * nothing but raise DiscardKnownScreenSize for subscribers. On leaving, the stored monitor
 * measurement for the host is adjusted for the selected device mode and passed to
 * SaveMeasurements.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Windows.Input;
using Tobii.ISConfig.Common;
using Tobii.ISConfig.Common.Commands;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.Setting;
using Tobii.ISConfig.Common.Utilities.TecSdk;
using Tobii.ISConfig.TecSDK.Common;
using Tobii.PCEye.ConfigurationGuide.Model;
using TobiiPeltemex.SharedComponents.EyeTrackerDevices;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels
{
    public class KnownScreenSizeViewModel : ScreenSizeViewModel
    {
        /// <summary>
        /// Fetched once in the constructor and shared by Initialize, UpdateIsDeviceDetected and
        /// OnLeave.
        /// </summary>
        private readonly EyeTrackingMeasurementConfiguration _measurementConfiguration;
        private bool _isDeviceDetected;

        /// <summary>
        /// Raised only through GoToMeasurementCommand, and nothing happens when no handler is
        /// attached.
        /// </summary>
        public event EventHandler<EventArgs> DiscardKnownScreenSize;

        public ICommand GoToMeasurementCommand { get; private set; }

        public KnownScreenSizeViewModel(ITecSdkProvider provider, IMeasurementConfigurationProvider measurementConfigurationProvider)
            : base(provider)
        {
            GoToMeasurementCommand = new RelayCommand(DiscardDetectedEyeTrackingHost);
            _measurementConfiguration = measurementConfigurationProvider.GetConfiguration();
        }

        public string DetectedDeviceName { get; private set; }

        public string DetectedDeviceDetails { get; private set; }

        public bool IsDeviceDetected
        {
            get { return _isDeviceDetected; }
            private set
            {
                if (_isDeviceDetected != value)
                {
                    _isDeviceDetected = value;
                    NotifyPropertyChanged(() => IsDeviceDetected);
                }
            }
        }

        public void Initialize()
        {
            var hostSystemInfo = ComputerSystemInfo.GetHostComputerSystemInfo();
            var isKnownHost = _measurementConfiguration.IsKnownComputerSystem(hostSystemInfo);

            // For example, manufacturer "A" and model "B" give "A B".
            DetectedDeviceDetails = string.Format("{0} {1}", hostSystemInfo.Manufacturer, hostSystemInfo.Model);
            // Known hosts show the configured device name, and unknown hosts fall back to the raw
            // manufacturer and model text.
            DetectedDeviceName = isKnownHost ? _measurementConfiguration.GetKnownDeviceName(hostSystemInfo) : DetectedDeviceDetails;
            
            UpdateIsDeviceDetected();

            // Set to true whether or not the host is known.
            HasValidMeasurements = true;
        }

        private void DiscardDetectedEyeTrackingHost(object obj)
        {
            if (DiscardKnownScreenSize != null)
            {
                DiscardKnownScreenSize(this, new EventArgs());
            }
        }

        private void UpdateIsDeviceDetected()
        {
            var hostSystemInfo = ComputerSystemInfo.GetHostComputerSystemInfo();
            var isKnownHost = _measurementConfiguration.IsKnownComputerSystem(hostSystemInfo);

            // Requires exactly one attached screen, so a known host with a second monitor gives
            // false.
            IsDeviceDetected = isKnownHost && Screen.AllScreens.Length == 1;
        }

        public override void OnLeave()
        {
            try
            {
                var monitorSettings = _measurementConfiguration.GetMonitorMeasurement(ComputerSystemInfo.GetHostComputerSystemInfo());
                var eyeTrackerDeviceMode = PcEyeModeSettingsHelper.GetSettings(NameHelper.ConfigurationGuideSettingsFolderName, NameHelper.Files.PcEyeModeSettingsFileName);
                // The version is only used by the ApplyTrackerDefaultPosition branch.
                var version = EyeTrackerDeviceHelper.GetEyeTrackerIntegratedSystemVersion(TecSdk.EyeTrackerSerialNumber);
                
                // In PC9 mode both distances drop by a fixed 8.8; for example, 10.0 becomes 1.2.
                if (eyeTrackerDeviceMode.SelectedDeviceMode == DeviceMode.PC9)
                {
                    monitorSettings.DistanceBetweenScreenAndTracker -= 8.8;
                    monitorSettings.DistanceBetweenScreenLowerEdgeAndTracker -= 8.8;
                }
                else if (eyeTrackerDeviceMode.SelectedDeviceMode != DeviceMode.Unknown)
                {
                    monitorSettings.ApplyTrackerDefaultPosition(version, eyeTrackerDeviceMode.SelectedDeviceMode, 0.0);
                }

                SaveMeasurements(monitorSettings);
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so the caller still sees the failure.
                Log.Error("Failed to save screen parameters to eye tracker and settings file.", ex);
                throw;
            }
        }
    }
}
