namespace Tobii.ISConfig.Notifier
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using TecSDK.Common;
    using Common.Utilities.TecSdk;
    using Common.Utilities.Setting;
    using Common;
    using Common.LocalizedResources;
    using Common.Utilities;
    using Common.Win32;
    using Cx.Popup.Common.ServiceBase;
    using TobiiPeltemex.SharedComponents.Application;
    using TobiiPeltemex.SharedComponents.Logging;
    using Application = System.Windows.Application;
    using EyeTrackerSettings = Common.Utilities.Setting.EyeTrackerSettings;
    using EyeTrackerSettingsHelper = Common.Utilities.Setting.EyeTrackerSettingsHelper;
    using MonitorMeasurementSettings = Common.Utilities.Setting.MonitorMeasurementSettings;
    using RegistrationSettings = Common.Utilities.Setting.RegistrationSettings;
    using StreamResourceInfo = System.Windows.Resources.StreamResourceInfo;
    using UserInfo = Cx.Popup.Common.ServiceBase.Contracts.UserInfo;

    public class App : ApplicationStartup, ISingleInstanceApplication
    {
        private static ITecSdk _tecSdk;
        private NotifyIcon _notifyIcon;
        private bool _configuratorIsRunning;
        private Process _configurator;
        private bool _isLoaded;
        private ArgumentInputDispatcher _argumentInputDispatcher;

        protected override void Initialize()
        {
            Log.Configure(NameHelper.EventSource.Notifier);
            Log.Info("Logging configured");

            if (TecSdk is TecSdkDummy)
            {
                Log.Info("Eye tracking not installed, closing application...");
                Environment.Exit(0);
            }

            // Set the shutdown mode to explicit so we can control when the application shutdown.
            // Reference: http://msdn.microsoft.com/en-us/library/system.windows.shutdownmode.aspx
            ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;

            // Set the correct resource manager
            ResourceManager = new LocalizedResourceManager(LocalizedResourceManager.ResourceSource.PCEye);
            ResourceManager.ApplyResources(CurrentCulture, Resources);

            CreateNotifyIcon();

            SendCalibPlaneToEyeTracker();

            ResaveRegistrationSettingsIfNeeded();

            HookOnToChangeEvents();
        }

        public void InitializeArgumentInputDispatching(ArgumentInputDispatcher dispatcher)
        {
            _argumentInputDispatcher = dispatcher;
            _argumentInputDispatcher.Open();
            _argumentInputDispatcher.ArgumentInputReceived += OnNewInputArgumentReceivedFromOtherInstance;
        }

        protected override void ParseArgsAndExecute(string[] args)
        {
            ParseArgsAndExecute(false, args);
        }

        private void ParseArgsAndExecute(bool forwardedArgs, string[] args)
        {
            var arg1 = args.Length != 0 ? args[0] : string.Empty;
            if (!forwardedArgs || !string.IsNullOrEmpty(arg1))
            {
                var explicitStartOfGuide = arg1 == "-StartConfigurationGuide";

                CheckForChangesAndStartConfigurationGuideIfNeeded(explicitStartOfGuide);
            }
        }

        private void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            Thread.Sleep(5000);
            
            Log.Info("Display settings changed");

            CheckForChangesAndStartConfigurationGuideIfNeeded(false);
        }

        private void OnEyeTrackerChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            Log.Info("Eye tracker connection changed, connected: " + e.ConnectionState);

            // Only start configuration guide if we reconnect to the eye tracker,
            // Server flips to connecting immediately after shutting down,
            // Configuration guide takes care of this case.
            if (e.ConnectionState)
            {
                CheckForChangesAndStartConfigurationGuideIfNeeded(false);
                SendCalibPlaneToEyeTracker();
            }
        }

        private void TecSdkOnServerIsShuttingDown(object sender, EventArgs eventArgs)
        {
            // Ideally we want to avoid this, but since it isn't this application's
            // responsibility to start the server (server) and we can't let this
            // stick around if someone uninstalls, so this crude method of shutting
            // down will have to do.
            Log.Info("TGIS server is shutting down, closing application...");
            CleanUpAndShutdown();
        }

        private void CleanUpAndShutdown()
        {
            SystemEvents.DisplaySettingsChanged -= OnDisplaySettingsChanged;

            if (_argumentInputDispatcher != null)
            {
                _argumentInputDispatcher.Close();
                _argumentInputDispatcher.Dispose();
            }

            try
            {
                TecSdk.ConnectionStateChanged -= OnEyeTrackerChanged;
                TecSdk.ServerIsShuttingDown -= TecSdkOnServerIsShuttingDown;
                TecSdk.Disconnect();
            }
            catch (Exception e)
            {
                Log.Error("Could not disconnect from eye tracker on exit.", e);
            }

            _notifyIcon.Visible = false;
            Shutdown();
        }

        private void OnTrayDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ExecuteConfigurationGuide();  
            }
        }

        private void OnStartConfigurationGuide(object sender, EventArgs e)
        {
            ExecuteConfigurationGuide();
        }

        private void OnConfiguratorExited(object sender, EventArgs e)
        {
            _configuratorIsRunning = false;

            ResaveRegistrationSettingsIfNeeded();
        }

        private void OnNewInputArgumentReceivedFromOtherInstance(object sender, ArgumentInputReceivedEventArgs inputArgumentReceivedEventArgs)
        {
            ParseArgsAndExecute(true, inputArgumentReceivedEventArgs.Arguments.ToArray());
        }

        private static CultureInfo CurrentCulture
        {
            get { return CultureInfo.CurrentCulture; }
        }

        private void CreateNotifyIcon()
        {
            _notifyIcon = new NotifyIcon
                          {
                              ContextMenu = CreateTrayMenu(),
                              Text = GetResourceString("Common_NotifyIconTitle"),
                              Visible = true
                          };
            StreamResourceInfo streamResourceInfo = GetResourceStream(new Uri("/Icon.ico", UriKind.Relative));
            if (streamResourceInfo != null)
            {
                _notifyIcon.Icon = new System.Drawing.Icon(streamResourceInfo.Stream);
            }
            _notifyIcon.MouseDoubleClick += OnTrayDoubleClick;
            _notifyIcon.MouseClick += (sender, args) =>
            {
                var taskBarHandle = User32.FindWindow("Shell_TrayWnd", null);
                User32.SetForegroundWindow(taskBarHandle);
            };
        }

        private ContextMenu CreateTrayMenu()
        {
            var contextMenu = new ContextMenu();

            var menuItem = new MenuItem(GetResourceString("Common_Configure"), OnStartConfigurationGuide);
            contextMenu.MenuItems.Add(menuItem);

            return contextMenu;
        }

        private static ITecSdk InitTecSdk()
        {
            if (Current.Dispatcher.CheckAccess())
            {
                var tecSdk = TecSdkHelper.LoadSdk();

                if (!tecSdk.Init(NameHelper.TecClientName.Notifier))
                {
                    Log.Error("Failed to initialize TecClient.");
                }

                if (tecSdk.IsPubliclyVisible)
                {
                    tecSdk.IsPubliclyVisible = false;
                }

                return tecSdk;
            }

            return (ITecSdk)Current.Dispatcher.Invoke(new Func<ITecSdk>(InitTecSdk));
        }

        internal static ITecSdk TecSdk
        {
            get { return _tecSdk ?? (_tecSdk = InitTecSdk()); }
        }

        private void ExecuteConfigurationGuide(bool displaySettingsChanged = false, bool eyeTrackerChanged = false)
        {
            if (!_configuratorIsRunning)
            {
                _configurator = new Process { EnableRaisingEvents = true };
                _configurator.Exited += OnConfiguratorExited;

                var monitorChanged    = displaySettingsChanged ? "-displaySettingsChanged" : string.Empty;
                var trackerChanged    = eyeTrackerChanged      ? "-eyeTrackerChanged"      : string.Empty;
                var arguments         = string.Format("{0} {1}", monitorChanged, trackerChanged).Trim();

                try
                {
                    _configurator.StartInfo.FileName = NameHelper.Paths.ConfigurationGuidePath;
                    _configurator.StartInfo.Arguments = arguments;
                    _configuratorIsRunning = _configurator.Start();
                    Log.Info("Started Configuration Guide");
                }
                catch (Exception e)
                {
                    Log.Warn("Could not init the configurator", e);
                }
            }
        }

        private void CheckForChangesAndStartConfigurationGuideIfNeeded(bool forceGuideStart)
        {
            var serialNumber = EyeTrackerSerialNumber;

            var isConnectedToTracker = IsConnectedToTracker;
            if (isConnectedToTracker && string.IsNullOrEmpty(serialNumber))
            {
                for (var i = 0; string.IsNullOrEmpty(serialNumber) && i < 5; ++i, serialNumber = EyeTrackerSerialNumber)
                {
                    Log.Info("Waiting for serial number...");
                    Thread.Sleep(1000);
                }
            }

            if (forceGuideStart || (isConnectedToTracker && !string.IsNullOrEmpty(serialNumber)))
            {
                // NOTE, execution of operators is left to right.
                var systemSetupWasUnknown       = !ValidateSystemSetup(SystemSetupSettingsHelper.GetCurrentSetup());
                var eyeTrackerSettingsHasChanged = EyeTrackerSettingsHasChanged;

                if (systemSetupWasUnknown || eyeTrackerSettingsHasChanged || forceGuideStart)
                {
                    Log.InfoFormat("Attempting to start Configuration Guide, because 1) display settings is unknown: {0}, or 2) eye tracker changed: {1}, or 3) forced start: {2}",
                                   systemSetupWasUnknown ? "yes" : "no",
                                   eyeTrackerSettingsHasChanged ? "yes (new serial number: " + serialNumber + ")" : "no",
                                   forceGuideStart ? "yes" : "no");

                    ExecuteConfigurationGuide(systemSetupWasUnknown && !forceGuideStart, 
                                              eyeTrackerSettingsHasChanged && !forceGuideStart);
                    
                    if (eyeTrackerSettingsHasChanged)
                    {
                        try
                        {
                            EyeTrackerSettingsHelper.SaveSettings(new EyeTrackerSettings(serialNumber), 
                                                                  NameHelper.ConfigurationGuideSettingsFolderName,
                                                                  NameHelper.Files.EyeTrackerSettingsFileName);
                        }
                        catch (Exception e)
                        {
                            Log.Error("Failed to save eye tracker settings, continuing...", e);
                        }
                    }
                }
            }
            else if (!isConnectedToTracker)
            {
                Log.Info("Eye tracker not present, no check for setup/configuration changes will be done.");
            }
            else if (string.IsNullOrEmpty(serialNumber))
            {
                Log.Info("Eye tracker serial number not present, no check for setup/configuration changes will be done.");
            }
        }

        private void HookOnToChangeEvents()
        {
            SystemEvents.DisplaySettingsChanged += OnDisplaySettingsChanged;

            try
            {
                TecSdk.ConnectionStateChanged += OnEyeTrackerChanged;
                TecSdk.ServerIsShuttingDown += TecSdkOnServerIsShuttingDown;
            }
            catch (Exception e)
            {
                Log.Error("Failed to hook on to subscription events", e);
                throw;
            }
        }

        private static void SendCalibPlaneToEyeTracker()
        {
            SendCalibPlaneToEyeTracker(SystemSetupSettingsHelper.GetCurrentSetup().MeasurementSettings);
        }

        private static void SendCalibPlaneToEyeTracker(MonitorMeasurementSettings measurements)
        {
            if (measurements != null &&
                measurements.PhysicalMonitorHeightInMillimeters != 0 &&
                measurements.PhysicalMonitorWidthInMillimeters != 0)
            {
                try
                {
                    SystemSetupSettingsHelper.SetCalibrationPlane(TecSdk, measurements);
                }
                catch (Exception e)
                {
                    Log.Warn("Failed to set calibration plane", e);
                }
            }
        }

        private static void ResaveRegistrationSettingsIfNeeded()
        {
            var registrationSettings = RegistrationSettingsHelper.TryGetSettings(NameHelper.ConfigurationGuideSettingsFolderName,
                                                                    NameHelper.Files.RegistrationSettingsFileName,
                                                                    new RegistrationSettings());

            if (!registrationSettings.SettingsAreUpdatedOnVipServer)
            {
                try
                {
                    var userInfo = new UserInfo
                    {
                        ID = registrationSettings.Id,
                        FirstName = registrationSettings.FirstName,
                        LastName = registrationSettings.LastName,
                        EMailAddress = registrationSettings.EMailAddress,
                        DeviceSerialNumber = registrationSettings.DeviceSerialNumber,
                        EmailOptOut = registrationSettings.EMailOptOut,
                        LeadSource = registrationSettings.LeadSource,
                        UniqueID = registrationSettings.Guid,
                        UserCategory = registrationSettings.UserCategory
                    };

                    var dontSend = string.IsNullOrEmpty(userInfo.EMailAddress) && string.IsNullOrEmpty(registrationSettings.Guid);
                    Log.Info("Send VIP settings to server? " + (dontSend ? "No!" : "Yes!"));

                    if (!dontSend)
                    {
                        if (string.IsNullOrEmpty(registrationSettings.Guid))
                        {
                            var guid = Guid.NewGuid().ToString();
                            registrationSettings.Guid = guid;
                            userInfo.UniqueID = guid;
                        }

                        using (var service = new UserRegistrationServiceClient())
                        {
                            registrationSettings.Id = service.UpdateVipUser(userInfo);
                        }

                        registrationSettings.CultureString = userInfo.CultureString;
                        registrationSettings.SettingsAreUpdatedOnVipServer = true;

                        RegistrationSettingsHelper.SaveSettings(registrationSettings,
                                                    NameHelper.ConfigurationGuideSettingsFolderName,
                                                    NameHelper.Files.RegistrationSettingsFileName);
                    }                    
                }
                catch (Exception e)
                {
                    Log.Error("Unable to send VIP registration to server", e);
                }
            }
        }

        private static bool ValidateSystemSetup(SystemSetup setup)
        {
            if (string.IsNullOrEmpty(setup.PrimaryDisplayId))
            {
                Log.Info("Current system display setup does not have a primary device.");
                return true;
            }

            if (setup.IsKnownSetup)
            {
                Log.Info("System display setup changed to a known setup.");

                SendCalibPlaneToEyeTracker(setup.MeasurementSettings);
            }
            else
            {
                Log.Info("System display setup changed to an unknown setup.");
            }

            return setup.IsKnownSetup;
        }

        private static string EyeTrackerSerialNumber
        {
            get
            {
                try
                {
                    return TecSdk.EyeTrackerSerialNumber;
                }
                catch (Exception e)
                {
                    
                    Log.Error("Failed to get eye tracker serial number", e);
                    throw;
                }
            }
        }

        private static bool IsConnectedToTracker
        {
            get
            {
                try
                {
                    return TecSdk.IsConnectedToTracker;
                }
                catch (Exception e)
                {
                    Log.Error("Failed to get is connected to tracker property", e);
                    throw;
                }
            }
        }

        private static bool EyeTrackerSettingsHasChanged
        {
            get
            {
                var serialNumber = EyeTrackerSerialNumber;
                if (string.IsNullOrEmpty(serialNumber))
                {
                    return false;
                }

                EyeTrackerSettings savedSettings;
                var currentSettings = new EyeTrackerSettings(serialNumber);
                try
                {
                    savedSettings = EyeTrackerSettingsHelper.GetSettings(NameHelper.ConfigurationGuideSettingsFolderName, NameHelper.Files.EyeTrackerSettingsFileName);
                }
                catch (System.Runtime.Serialization.SerializationException serEx)
                {
                    savedSettings = null;
                    Log.Warn("SerializationException while getting settings file. Attempting to repair corrupt setting file...", serEx);
                    EyeTrackerSettingsHelper.SaveSettings(currentSettings, NameHelper.ConfigurationGuideSettingsFolderName, NameHelper.Files.EyeTrackerSettingsFileName);
                }
                catch (Exception ex)
                {
                    Log.Warn("Exception while getting setting file.", ex);
                    savedSettings = null;
                }

                if (savedSettings == null)
                {
                    return false;
                }

                return !savedSettings.Equals(currentSettings);
            }
        }

        private string GetResourceString(string name)
        {
            if (ResourceManager == null)
            {
                Log.WarnFormat("Resource manager was null when trying to receive translation for '{0}', for process {1}", name, Process.GetCurrentProcess().Id);
                return name;
            }
            return ResourceManager.GetTranslation(name);
        }

        int ISingleInstanceApplication.Run()
        {
            return base.Run();
        }
    }
}
