using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Utilities.TecSdk;
using Tobii.ISConfig.Common.Services;
using Tobii.ISConfig.Common.Commands;
using Tobii.ISConfig.TecSDK.Common;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.Setting;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels
{
    /// <summary>
    /// The calibration page.
    /// </summary>
    public class CalibrationViewModel : ConfigurationGuideViewModel
    {
        private readonly ITecSdkProvider _tecSdkProvider;
        private bool _isCalibrated;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="localizedResources">The localized resources.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="tecSdkProvider">The TEC SDK provider.</param>
        public CalibrationViewModel(ILocalizedResources localizedResources,
            IDialogService dialogService,
            ITecSdkProvider tecSdkProvider) : base(localizedResources, dialogService)
        {
            _tecSdkProvider = tecSdkProvider;
            CalibrationCommand = new RelayCommand(OnCalibrationExecuted, OnCalibrationCanExecute);
            TecSdk.ConnectionStateChanged += OnConnectionStateChanged;
        }

        /// <summary>
        /// The heading of the page.
        /// </summary>
        public override string Heading
        {
            get { return GetTranslation("ConfigurationGuide_Calibration_Title");  }
        }

        /// <summary>
        /// Gets a reference to the current TEC SDK.
        /// </summary>
        private ITecSdk TecSdk { get { return _tecSdkProvider.TecSdk; } }

        /// <summary>
        /// Gets whether the TEC SDK is loaded or not.
        /// </summary>
        private bool IsTecSdkLoaded { get { return _tecSdkProvider.IsSdkLoaded; } }

        /// <summary>
        /// Gets the calibration command.
        /// </summary>
        public RelayCommand CalibrationCommand { get; private set; }

        /// <summary>
        /// Gets the Track Status control.
        /// </summary>
        public Control TrackStatusControl { get; private set; }

        /// <summary>
        /// Gets whether no tracker has been detected or not.
        /// </summary>
        public bool NoTrackerConnectedWarning
        {
            get { return !TecSdk.IsConnectedToTracker; }
        }

        private void OnCalibrationExecuted(object param)
        {
            TecSdk.Calibrate();
        }

        private void CalibrationCompleted(object sender, CalibrationCompletedEventArgs e)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                //Check if the tracker asynchronously reports being calibrated for up to 5 seconds.
                for (var i = 0; i < 5 && !_isCalibrated; i++)
                {
                    _isCalibrated = TecSdk.IsCalibrated;
                    UpdateCanMoveForward();
                    Thread.Sleep(1000);
                }
            });
        }

        private bool OnCalibrationCanExecute(object param)
        {
            return IsTecSdkLoaded && TecSdk.IsConnectedToTracker;
        }

        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            NotifyPropertyChanged("NoTrackerConnectedWarning");
            CalibrationCommand.OnCanExecuteChanged();
        }

        protected override void EnterOverride(bool firstTime)
        {
            if (IsTecSdkLoaded)
            {
                TecSdk.CalibrationCompleted += CalibrationCompleted;
                _isCalibrated = IsCalibrated();
            }
            TrackStatusControl = TecSdk.TrackStatusControl;
            NotifyPropertyChanged("TrackStatusControl");
            UpdateCanMoveForward();
        }
        protected override void LeaveOverride(bool exit)
        {
            if (IsTecSdkLoaded)
            {
                TecSdk.CalibrationCompleted -= CalibrationCompleted;
            }
        }

        private void UpdateCanMoveForward()
        {
            var canMoveNext = _isCalibrated;
            IsValid = canMoveNext;
        }

        private bool IsCalibrated()
        {
            return IsTecSdkLoaded && TecSdk.IsInitialized && TecSdk.IsCalibrated;
        }
    }
}
