// Stand-in for the client API of the newer eye tracking SDK and for its eye tracker (see the
// README): an in-memory tracker with only the members that the SDK proxy (Tobii.ISConfig.TecSDK2Proxy) calls. From Init
// to Close the tracker server and its tracker follow the tracker file (../TrackerFile.cs).
// Calibration succeeds while the tracker is connected and marks the user profile calibrated; the
// client settings and the user profile are kept in memory, and handed out as copies.
using System;
using System.Windows;
using EyeTrackerStandIn;
using Tobii.TecSDK.Client.Interaction;

namespace Tobii.TecSDK.Client
{
    public enum EyeValidity
    {
        EyeIsTrackedWhereFarthestFromCamera,
        EyeIsTrackedWhereClosestToCamera,
        EyeIsTrackedWhereUnknightEdistance,
        EyeOutsideTrackBox,
        EyeNotTracked
    }

    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionStateChangedEventArgs(bool isConnectedToEyeTracker)
        {
            IsConnectedToEyeTracker = isConnectedToEyeTracker;
        }

        public bool IsConnectedToEyeTracker { get; private set; }
    }

    public static class TecClient
    {
        private static TrackerFile _trackerFile;
        private static bool _isServerRunning;

        public static event EventHandler<EventArgs> ServerIsShuttingDown;

        public static bool IsInitialized { get; private set; }

        public static void Init(string applicationName, string applicationKey)
        {
            IsInitialized = true;
            _trackerFile = new TrackerFile(FollowTrackerFile);
            _isServerRunning = _trackerFile.SerialNumber != null;
            EyeTracker.Connect(_trackerFile.SerialNumber);
        }

        public static void Close()
        {
            if (_trackerFile != null)
            {
                _trackerFile.Dispose();
            }

            IsInitialized = false;
            EyeTracker.Connect(null);
        }

        // A removed file is the tracker server shutting down, which takes the tracker with it.
        private static void FollowTrackerFile(string serialNumber)
        {
            var handler = ServerIsShuttingDown;
            if (serialNumber == null && _isServerRunning && handler != null)
            {
                handler(null, EventArgs.Empty);
            }

            _isServerRunning = serialNumber != null;
            EyeTracker.Connect(serialNumber);
        }
    }

    public class DeviceInformation
    {
        public string SerialNumber { get; internal set; }

        public double DynamicMinDistance { get; internal set; }

        public double DistanceToFarLimitOfBox { get; internal set; }
    }

    public static class EyeTracker
    {
        private static DeviceInformation _deviceInformation;

        public static event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public static bool IsConnected
        {
            get { return _deviceInformation != null; }
        }

        public static DeviceInformation DeviceInformation
        {
            get
            {
                if (_deviceInformation == null)
                {
                    throw new InvalidOperationException("No eye tracker is connected.");
                }

                return _deviceInformation;
            }
        }

        /// <summary>The last calibration plane sent to the tracker: screen width and height, then the seven distances and angles.</summary>
        internal static double[] CalibrationPlane { get; private set; }

        public static void SetCalibrationPlane(Size screenSize, double distance, double height, double angle, double mountOffsetX, double mountOffsetY, double mountOffsetZ, double mountAngle)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("No eye tracker is connected.");
            }

            CalibrationPlane = new[] { screenSize.Width, screenSize.Height, distance, height, angle, mountOffsetX, mountOffsetY, mountOffsetZ, mountAngle };
        }

        // Another serial number is one tracker unplugged and another plugged in; none or null is no tracker.
        internal static void Connect(string serialNumber)
        {
            if (IsConnected && serialNumber != _deviceInformation.SerialNumber)
            {
                _deviceInformation = null;
                OnConnectionStateChanged(false);
            }

            if (!IsConnected && !string.IsNullOrEmpty(serialNumber))
            {
                _deviceInformation = new DeviceInformation { SerialNumber = serialNumber, DynamicMinDistance = 450, DistanceToFarLimitOfBox = 800 };
                OnConnectionStateChanged(true);
            }
        }

        private static void OnConnectionStateChanged(bool connected)
        {
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler(null, new ConnectionStateChangedEventArgs(connected));
            }
        }
    }

    public class ClientSettings
    {
        public bool PubliclyVisible { get; set; } = true;

        public bool SupportsWindowsControl { get; set; }

        internal ClientSettings Copy()
        {
            return (ClientSettings)MemberwiseClone();
        }
    }

    public class CurrentClientSettings
    {
        private ClientSettings _settings = new ClientSettings();

        public ClientSettings GetSettings()
        {
            return _settings.Copy();
        }

        public void UpdateSettings(ClientSettings settings)
        {
            _settings = settings.Copy();
        }
    }

    public class UserProfileChangedEventArgs : EventArgs
    {
    }

    public class UserProfileSwitchedEventArgs : EventArgs
    {
    }

    public class CurrentUserSettings
    {
        private UserProfile _profile = new UserProfile();

        public event EventHandler<UserProfileChangedEventArgs> UserProfileChanged;

        public event EventHandler<UserProfileSwitchedEventArgs> UserProfileSwitched;

        public UserProfile GetProfile()
        {
            return _profile.Copy();
        }

        public void UpdateProfile(UserProfile profile)
        {
            _profile = profile.Copy();
            var handler = UserProfileChanged;
            if (handler != null)
            {
                handler(this, new UserProfileChangedEventArgs());
            }
        }
    }

    public static class Settings
    {
        public static CurrentClientSettings CurrentClient { get; } = new CurrentClientSettings();

        public static CurrentUserSettings CurrentUser { get; } = new CurrentUserSettings();
    }

    public enum CalibrationOperationOutcome
    {
        Success,
        Failure,
        Aborted
    }

    public class CalibrationFinishedEventArgs : EventArgs
    {
        public CalibrationFinishedEventArgs(CalibrationOperationOutcome outcome)
        {
            Outcome = outcome;
        }

        public CalibrationOperationOutcome Outcome { get; private set; }
    }

    public static class Calibration
    {
        public static event EventHandler<CalibrationFinishedEventArgs> Finished;

        public static void Calibrate()
        {
            var outcome = EyeTracker.IsConnected ? CalibrationOperationOutcome.Success : CalibrationOperationOutcome.Failure;
            if (outcome == CalibrationOperationOutcome.Success)
            {
                var profile = Settings.CurrentUser.GetProfile();
                profile.HasCalibration = true;
                Settings.CurrentUser.UpdateProfile(profile);
            }

            var handler = Finished;
            if (handler != null)
            {
                handler(null, new CalibrationFinishedEventArgs(outcome));
            }
        }
    }

    public class CameraEyePosition
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Distance { get; set; }
    }

    public class RawGazeDataEventArgs : EventArgs
    {
        public CameraEyePosition CameraLeftEye { get; set; }

        public CameraEyePosition CameraRightEye { get; set; }

        public EyeValidity ValidityLeftEye { get; set; }

        public EyeValidity ValidityRightEye { get; set; }
    }

    public static class Gaze
    {
        public static event EventHandler<RawGazeDataEventArgs> RawGazeData;
    }
}

namespace Tobii.TecSDK.Client.Interaction
{
    public class WindowsControlSettings
    {
        public bool AutoStart { get; set; }
    }

    public class UserProfile
    {
        public bool HasCalibration { get; set; }

        public WindowsControlSettings WindowsControlSettings { get; set; } = new WindowsControlSettings();

        internal UserProfile Copy()
        {
            return new UserProfile { HasCalibration = HasCalibration, WindowsControlSettings = new WindowsControlSettings { AutoStart = WindowsControlSettings.AutoStart } };
        }
    }
}
