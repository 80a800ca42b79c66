namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Input;
    using ConfigurationGuide.Presentation.ViewModels.GuideViewModels;
    using ISConfig.Common.Commands;
    using ISConfig.Common.LocalizedResources;
    using ISConfig.Common.Utilities;
    using ISConfig.Common.Utilities.Setting;
    using ISConfig.Common.Utilities.TecSdk;
    using ISConfig.TecSDK.Common;
    using Microsoft.Win32;
    using DisplayNotification = ConfigurationGuide.Presentation.ViewModels.GuideViewModels.DisplayNotification;
    using TobiiPeltemex.SharedComponents.EyeTrackerDevices;
    using TobiiPeltemex.SharedComponents.Logging;

    #endregion

    /// <summary>
    /// View model for the Manual screen size page.
    /// </summary>
    public class ManualScreenSizeViewModel : ScreenSizeViewModel, IDisposable
    {
        //Maximum screen width in millimeters
        private const int MaxScreenWidth = 800;

        //Maximum screen height in millimeters
        private const int MaxScreenHeight = 800;

        //Minimum screen width in millimeters
        private const int MinScreenWidth = 100;

        //Minimum screen height in millimeters
        private const int MinScreenHeight = 100;

        private readonly ILocalizedResources _localizedResources;
        private readonly IDictionary<DisplayNotification, NotificationViewModel> _notificationViewModels = new Dictionary<DisplayNotification, NotificationViewModel>();

        private ISet<DisplayNotification> _inputErrors;
        private MeasurementUnits _measurementAndPresentationUnit;
        private string _monitorWidthInformation;
        private string _monitorHeightInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualScreenSizeViewModel"/> class.
        /// </summary>
        /// <param name="provider">The eye tracker provider.</param>
        /// <param name="localizedResources">The localized resources.</param>
        public ManualScreenSizeViewModel(ITecSdkProvider provider, ILocalizedResources localizedResources)
            : base(provider)
        {
            _localizedResources = localizedResources;

            SaveMeasurementCommand = new RelayCommand(SaveMeasurementExecuted, SaveMeasurementCanExecute);
            UseMetricMeasurementCommand = new RelayCommand(o => MeasurementAndPresentationUnit = MeasurementUnits.Metric);
            UseImperialMeasurementCommand = new RelayCommand(o => MeasurementAndPresentationUnit = MeasurementUnits.Imperial);
            InitializeNotifications();
            LoadSettings();

            VerticalLineMeasure = new MeasureViewModel(this);
            VerticalLineMeasure.PropertyChanged += MeasurePropertyChanged;
            HorizontalLineMeasure = new MeasureViewModel(this);
            HorizontalLineMeasure.PropertyChanged += MeasurePropertyChanged;
            DiagonalLineMeasure = new MeasureViewModel(this);
            DiagonalLineMeasure.PropertyChanged += MeasurePropertyChanged;

            SystemEvents.DisplaySettingsChanged += OnDisplaySettingsChanged;
        }

        /// <summary>
        /// Gets a command which saves measurement.
        /// </summary>
        public RelayCommand SaveMeasurementCommand { get; private set; }

        /// <summary>
        /// Gets a command to switch the validation and 
        /// information to metric.
        /// </summary>
        public ICommand UseMetricMeasurementCommand { get; private set; }

        /// <summary>
        /// Gets a command to switch the validation and 
        /// information to imperial.
        /// </summary>
        public ICommand UseImperialMeasurementCommand { get; private set; }

        /// <summary>
        /// Gets a width string with the format "MonitorWidth cm".
        /// </summary>
        public string MonitorWidthInformation
        {
            get
            {
                return _monitorWidthInformation;
            }

            private set
            {
                _monitorWidthInformation = value;
                NotifyPropertyChanged(() => MonitorWidthInformation);
            }
        }

        /// <summary>
        /// Gets a height string with the format "MonitorHeight cm".
        /// </summary>
        public string MonitorHeightInformation
        {
            get
            {
                return _monitorHeightInformation;
            }

            private set
            {
                _monitorHeightInformation = value;
                NotifyPropertyChanged(() => MonitorHeightInformation);
            }
        }

        /// <summary>
        /// Gets a collection of notification elements to display whenever
        /// a measurement is made.
        /// </summary>
        public ObservableCollection<NotificationViewModel> Notifications { get; private set; }

        /// <summary>
        /// Gets a collection of notification elements to display whenever
        /// the measurements are saved.
        /// </summary>
        public ObservableCollection<NotificationViewModel> DataSaveNotifications { get; private set; }

        /// <summary>
        /// Gets a notification element that is always visible below the dynamic notification element.
        /// </summary>
        public NotificationViewModel InfoNotification { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the input should display warnings.
        /// </summary>
        public bool InputWarningVisible
        {
            get
            {
                return InputErrors.Any();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the screen has landscape orientation.
        /// </summary>
        public bool IsScreenOrientationCorrect
        {
            get
            {
                return ScreenUtils.IsLandscapeOrientation;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the page should allow
        /// input or be grayed out.
        /// </summary>
        public bool IsMeasurementGuiEnabled
        {
            get
            {
                return IsConnectedToTracker && IsScreenOrientationCorrect;
            }
        }

        /// <summary>
        /// Gets a view model for the measured vertical line.
        /// </summary>
        public MeasureViewModel VerticalLineMeasure { get; private set; }

        /// <summary>
        /// Gets a view model for the measured horizontal line.
        /// </summary>
        public MeasureViewModel HorizontalLineMeasure { get; private set; }

        /// <summary>
        /// Gets a view model for the measured diagonal line.
        /// </summary>
        public MeasureViewModel DiagonalLineMeasure { get; private set; }

        /// <summary>
        /// Gets or sets the length in pixels of the reference vertical line.
        /// </summary>
        public double ReferenceVerticalLineLengthInPixels { get; set; }

        /// <summary>
        /// Gets or sets the length in pixels of the reference horizontal line.
        /// </summary>
        public double ReferenceHorizontalLineLengthInPixels { get; set; }

        /// <summary>
        /// Gets or sets the measurement units type.
        /// </summary>
        public MeasurementUnits MeasurementAndPresentationUnit
        {
            get
            {
                return _measurementAndPresentationUnit;
            }

            set
            {
                _measurementAndPresentationUnit = value;
                NotifyPropertyChanged(() => MeasurementAndPresentationUnit);
                GenerateMonitorInformation();
            }
        }

        private int MeasuredScreenWidthInMillimeters
        {
            get
            {
                return (int)MonitorSizeUtilities.CalculateScreenPhysicalDimension(Screen.PrimaryScreen.Bounds.Width, ReferenceHorizontalLineLengthInPixels, HorizontalLineMeasure.LineLength);
            }
        }

        private int MeasuredScreenHeightInMillimeters
        {
            get
            {
                return (int)MonitorSizeUtilities.CalculateScreenPhysicalDimension(Screen.PrimaryScreen.Bounds.Height, ReferenceVerticalLineLengthInPixels, VerticalLineMeasure.LineLength);
            }
        }

        private IEnumerable<DisplayNotification> InputErrors
        {
            get
            {
                return _inputErrors ?? (_inputErrors = CollectValidationErrors());
            }
        }

        private string CentimeterUnitString
        {
            get
            {
                return _localizedResources.GetTranslation("ConfigurationGuide_ScreenSize_UnitMetric_Abbr");
            }
        }

        private string InchUnitString
        {
            get
            {
                return _localizedResources.GetTranslation("ConfigurationGuide_ScreenSize_UnitImperial_Abbr");
            }
        }

        /// <summary>
        /// Called when navigating away from the page.
        /// </summary>
        public override void OnLeave()
        {
            SaveSettings();
        }

        /// <summary>
        /// The event handler for the eye tracker connection state changed event.
        /// </summary>
        /// <param name="sender">The sender reference.</param>
        /// <param name="e">Event argument containing information about the connection change.</param>
        protected override void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            NotifyPropertyChanged(() => IsConnectedToTracker);
            NotifyPropertyChanged(() => IsMeasurementGuiEnabled);
            SaveMeasurementCommand.OnCanExecuteChanged();
        }

        private ISet<DisplayNotification> CollectValidationErrors()
        {
            var errors = new SortedSet<DisplayNotification>();
            errors.UnionWith(VerticalLineMeasure.ValidationErrors);
            errors.UnionWith(HorizontalLineMeasure.ValidationErrors);
            errors.UnionWith(DiagonalLineMeasure.ValidationErrors);
            return errors;
        }

        private void InitializeNotifications()
        {
            Notifications = new ObservableCollection<NotificationViewModel>();
            DataSaveNotifications = new ObservableCollection<NotificationViewModel>();

            AddNotificationDefinition(DisplayNotification.MissingData, NotificationSeverity.Warning, "ConfigurationGuide_ScreenSize_MessageMissingData");
            AddNotificationDefinition(DisplayNotification.IncorrectData, NotificationSeverity.Warning, "ConfigurationGuide_ScreenSize_MessageNotAccurate");
            AddNotificationDefinition(DisplayNotification.IncorrectDecimalSeparator, NotificationSeverity.Warning, "ConfigurationGuide_ScreenSize_MessageInvalidDecimalSeparator");
            AddNotificationDefinition(DisplayNotification.DataSaveFailure, NotificationSeverity.Error, "ConfigurationGuide_ScreenSize_SaveFailedErrorMessage");
            AddNotificationDefinition(DisplayNotification.ScreenSizeOutOfBounds, NotificationSeverity.Warning, "ConfigurationGuide_ScreenSize_MessageSizeOutOfBounds");
            AddNotificationDefinition(DisplayNotification.DataSaveSuccess, NotificationSeverity.Success, "ConfigurationGuide_ScreenSize_SaveMessage");

            InfoNotification = new NotificationViewModel
            {
                Severity = NotificationSeverity.Info,
                Message = _localizedResources.GetTranslation("ConfigurationGuide_ScreenSize_Information_Text")
            };
        }

        private void AddNotificationDefinition(DisplayNotification notification, NotificationSeverity severity, string localizedMessageId)
        {
            _notificationViewModels[notification] = new NotificationViewModel
            {
                Severity = severity,
                Message = _localizedResources.GetTranslation(localizedMessageId)
            };
        }

        private void AddDataSaveNotification(DisplayNotification notification)
        {
            ResetNotifications();
            DataSaveNotifications.Add(_notificationViewModels[notification]);
        }

        private void AddNotification(DisplayNotification notification)
        {
            Notifications.Clear();
            Notifications.Add(_notificationViewModels[notification]);
        }

        private void MeasurePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ValidationErrors")
            {
                _inputErrors = null;
            }
            ResetNotifications();
        }

        private void ResetNotifications()
        {
            Notifications.Clear();
            DataSaveNotifications.Clear();

            if (InputErrors.Any())
            {
                AddNotification(InputErrors.First());
            }
            else if (MeasuredScreenWidthInMillimeters > MaxScreenWidth || MeasuredScreenHeightInMillimeters > MaxScreenHeight)
            {
                AddNotification(DisplayNotification.ScreenSizeOutOfBounds);
            }
            NotifyPropertyChanged(() => InputWarningVisible);
        }

        private void SaveMeasurementExecuted(object param)
        {
            try
            {
                if (ValidateAllMeasurements())
                {
                    SaveSettings();
                    GenerateMonitorInformation();
                    AddDataSaveNotification(DisplayNotification.DataSaveSuccess);
                }
            }
            catch
            {
                AddDataSaveNotification(DisplayNotification.DataSaveFailure);
            }
        }

        private bool SaveMeasurementCanExecute(object param)
        {
            return IsTecSdkLoaded && TecSdk.IsConnectedToTracker;
        }

        private bool IsScreenSizeValid()
        {
            return MeasuredScreenWidthInMillimeters >= MinScreenWidth
                   && MeasuredScreenHeightInMillimeters >= MinScreenHeight
                   && MeasuredScreenWidthInMillimeters <= MaxScreenWidth
                   && MeasuredScreenHeightInMillimeters <= MaxScreenHeight;
        }

        /// <summary>
        /// Validates all measurements.
        /// </summary>
        /// <returns>True if validation succeeds; otherwise false.</returns>
        private bool ValidateAllMeasurements()
        {                                 
            var measures = new[] { VerticalLineMeasure, HorizontalLineMeasure, DiagonalLineMeasure };
            if (measures.Any(m => !m.Validate()))
            {
                AddNotification(DisplayNotification.MissingData);
                return false;
            }

            if (!IsScreenSizeValid())
            {
                AddNotification(DisplayNotification.ScreenSizeOutOfBounds);
                return false;
            }

            if (!MonitorSizeUtilities.ValidateAccuracyWithinAcceptedRange(VerticalLineMeasure.LineLength, HorizontalLineMeasure.LineLength, DiagonalLineMeasure.LineLength))
            {
                AddNotification(DisplayNotification.IncorrectData);
                return false;
            }

            return true;
        }

        private string GenerateMonitorSizeString(double metricLength, bool metric)
        {
            return metric ? string.Format("{0} {1}", MonitorSizeUtilities.ConvertBaseUnitToCentimetersString(metricLength), CentimeterUnitString)
                          : string.Format("{0} {1}", MonitorSizeUtilities.ConvertBaseUnitToInchesString(metricLength), InchUnitString);
        }

        /// <summary>
        /// Generates the monitor information.
        /// </summary>
        private void GenerateMonitorInformation()
        {
            var monitorSettings = SystemSetupSettingsHelper.GetCurrentSetup().MeasurementSettings;

            //// Helper flag that indicates whether any measurements have been saved
            HasValidMeasurements = monitorSettings.PhysicalMonitorHeightInMillimeters != 0;

            MonitorWidthInformation = GenerateMonitorSizeString(monitorSettings.PhysicalMonitorWidthInMillimeters, _measurementAndPresentationUnit == MeasurementUnits.Metric);
            MonitorHeightInformation = GenerateMonitorSizeString(monitorSettings.PhysicalMonitorHeightInMillimeters, _measurementAndPresentationUnit == MeasurementUnits.Metric);
        }

        /// <summary>
        /// Loads the saved settings.
        /// </summary>
        private void LoadSettings()
        {
            MeasurementAndPresentationUnit = RegionInfo.CurrentRegion.IsMetric ? MeasurementUnits.Metric : MeasurementUnits.Imperial;
            GenerateMonitorInformation();
        }

        /// <summary>
        /// Saves the current measurements.
        /// </summary>
        /// <exception cref="Exception" />
        private void SaveSettings()
        {
            try
            {
                var monitorSettings = SystemSetupSettingsHelper.GetCurrentSetup().MeasurementSettings;

                var mode = PcEyeModeSettingsHelper.GetSettings(NameHelper.ConfigurationGuideSettingsFolderName, NameHelper.Files.PcEyeModeSettingsFileName);

                var systemVersion = EyeTrackerDeviceHelper.GetEyeTrackerIntegratedSystemVersion(TecSdk.EyeTrackerSerialNumber);
                
                monitorSettings.ApplyTrackerDefaultPosition(systemVersion, mode.SelectedDeviceMode, 5);

                if (((MeasuredScreenHeightInMillimeters > 0) && (MeasuredScreenWidthInMillimeters > 0)) && ValidateAllMeasurements())
                {
                    monitorSettings.PhysicalMonitorHeightInMillimeters = MeasuredScreenHeightInMillimeters;
                    monitorSettings.PhysicalMonitorWidthInMillimeters = MeasuredScreenWidthInMillimeters;
                }
                SaveMeasurements(monitorSettings);
            }
            catch (Exception e)
            {
                Log.Error("Failed to save screen parameters to eye tracker and settings file.", e);
                throw;
            }
        }

        private void OnDisplaySettingsChanged(object sender, EventArgs eventArgs)
        {
            NotifyPropertyChanged(() => IsScreenOrientationCorrect);
            NotifyPropertyChanged(() => IsMeasurementGuiEnabled);
        }

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Template pattern, see http://msdn.microsoft.com/en-us/library/b1yfkh5e(vs.71).aspx for more details.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                SystemEvents.DisplaySettingsChanged -= OnDisplaySettingsChanged;
            }
        }

        #endregion
    }
}
