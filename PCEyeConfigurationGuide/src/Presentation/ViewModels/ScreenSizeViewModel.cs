/*
 * Base for the screen size steps. It tracks whether the entered measurements are valid and
 * forwards tracker connection changes as IsConnectedToTracker. When saving, it applies the
 * measurements to the tracker and then stores them in the system setup. Derived pages set
 * HasValidMeasurements, which the display page watches to set its own validity, and may override
 * OnLeave and OnConnectionStateChanged.
 */
using Tobii.ISConfig.Common.Utilities.Setting;
using Tobii.ISConfig.Common.Utilities.TecSdk;
using Tobii.ISConfig.Common.ViewModel;
using TobiiPeltemex.SharedComponents;
using TobiiPeltemex.SharedComponents.Logging;
using Tobii.ISConfig.TecSDK.Common;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels
{
    /// <summary>
    /// Base class for Screen Size Step validation
    /// </summary>
    public abstract class ScreenSizeViewModel : ViewModelBase
    {
        private bool _hasValidMeasurements;
        private readonly ITecSdkProvider _provider;

        protected ScreenSizeViewModel(ITecSdkProvider provider)
        {
            _provider = provider;
            // Subscribes using the provider's TecSdk as it is at construction, and the
            // subscription is never removed here.
            TecSdk.ConnectionStateChanged += OnConnectionStateChanged;
        }

        public bool HasValidMeasurements
        {
            get { return _hasValidMeasurements; }
            set
            {
                // Unchanged values raise no PropertyChanged, so listeners recompute validity only
                // on a real change.
                if (value == _hasValidMeasurements)
                {
                    return;
                }
                _hasValidMeasurements = value;
                NotifyPropertyChanged(() => HasValidMeasurements);
            }
        }

        public bool IsConnectedToTracker
        {
            get { return TecSdk.IsConnectedToTracker; }
        }

        protected ITecSdk TecSdk
        {
            get { return _provider.TecSdk; }
        }

        protected bool IsTecSdkLoaded
        {
            get { return _provider.IsSdkLoaded; }
        }

        public virtual void OnLeave()
        {
        }

        protected void SaveMeasurements(MonitorMeasurementSettings measurementSettings)
        {
            // The calibration plane is set on the tracker first, then the same settings are
            // written to the stored setup; exceptions from either step reach the caller.
            SystemSetupSettingsHelper.SetCalibrationPlane(TecSdk, measurementSettings);

            var systemSetup = SystemSetupSettingsHelper.GetCurrentSetup();
            systemSetup.MeasurementSettings = measurementSettings;
            SystemSetupSettingsHelper.SaveSetup(systemSetup);
        }

        /// <summary>
        /// Overrides should call this base method to keep IsConnectedToTracker notifications.
        /// </summary>
        protected virtual void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            NotifyPropertyChanged(() => IsConnectedToTracker);
        }
    }
}
