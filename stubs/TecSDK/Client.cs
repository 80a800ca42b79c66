// Stand-in for the client API of the older eye tracking SDK and for its eye tracker (see the
// README): an in-memory tracker with only the members that the SDK proxy (Tobii.ISConfig.TecSDKProxy) calls. From Init
// to Close the tracker follows the tracker file (../TrackerFile.cs). Calibration succeeds while
// it is connected and marks the user profile calibrated; the client settings and the user
// profile are kept in memory.
using System;
using System.Collections.Generic;
using System.Windows;
using EyeTrackerStandIn;
using Tobii.TecSDK.Core.Calibration;
using Tobii.TecSDK.Core.Interaction.Contracts;
using Tobii.TecSDK.Core.Utilities;

namespace Tobii.TecSDK.Client.Utilities
{
    public class ClientSettings
    {
        public bool PubliclyVisible { get; set; } = true;

        public bool SupportsWindowsControl { get; set; }
    }

    public class SettingsManager
    {
        // The client settings live in memory only, so the live object is the saved one.
        public void Save()
        {
        }
    }

    public class EyeTrackerInfo
    {
        public double DynamicMinDistance { get; internal set; }

        public double DistanceToFarLimitOfBox { get; internal set; }
    }

    public static class TecClient
    {
        private static TrackerFile _trackerFile;

        public static event EventHandler<ParameterizedEventArgs<bool>> ConnectionStateChanged;

        public static bool IsInitialized { get; private set; }

        public static bool IsConnectedToTracker { get; private set; }

        public static string EyeTrackerSerialNumber { get; private set; } = string.Empty;

        public static EyeTrackerInfo EyeTrackerInfo { get; private set; }

        public static ClientSettings ClientSettings { get; private set; } = new ClientSettings();

        public static SettingsManager SettingsManager { get; } = new SettingsManager();

        /// <summary>The last calibration plane sent to the tracker: screen width and height, then the seven distances and angles.</summary>
        internal static double[] CalibrationPlane { get; private set; }

        public static void Init(string applicationName, string configurationId)
        {
            IsInitialized = true;
            ClientSettings = new ClientSettings();
            _trackerFile = new TrackerFile(Connect);
            Connect(_trackerFile.SerialNumber);
        }

        public static void Close()
        {
            if (_trackerFile != null)
            {
                _trackerFile.Dispose();
            }

            IsInitialized = false;
            Connect(null);
        }

        public static void SetCalibrationPlane(Size screenSize, double distance, double height, double angle, double mountOffsetX, double mountOffsetY, double mountOffsetZ, double mountAngle)
        {
            if (!IsConnectedToTracker)
            {
                throw new InvalidOperationException("No eye tracker is connected.");
            }

            CalibrationPlane = new[] { screenSize.Width, screenSize.Height, distance, height, angle, mountOffsetX, mountOffsetY, mountOffsetZ, mountAngle };
        }

        // Another serial number is one tracker unplugged and another plugged in; none or null is no tracker.
        private static void Connect(string serialNumber)
        {
            serialNumber = serialNumber ?? string.Empty;
            if (IsConnectedToTracker && serialNumber != EyeTrackerSerialNumber)
            {
                SetConnected(false);
            }

            EyeTrackerSerialNumber = serialNumber;
            if (!IsConnectedToTracker && serialNumber.Length > 0)
            {
                SetConnected(true);
            }
        }

        private static void SetConnected(bool connected)
        {
            EyeTrackerInfo = connected ? new EyeTrackerInfo { DynamicMinDistance = 450, DistanceToFarLimitOfBox = 800 } : null;
            IsConnectedToTracker = connected;
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler(null, new ParameterizedEventArgs<bool>(connected));
            }
        }
    }

    public static class UserProfile
    {
        private static readonly Dictionary<Type, object> Objects = new Dictionary<Type, object>();

        public static event EventHandler<ParameterizedEventArgs<Core.Utilities.Tuple<UserProfileProperties, UserProfileChangeType>>> ProfileChanged;

        public static event EventHandler<ParameterizedEventArgs<UserProfileProperties>> CurrentProfileChanged;

        public static UserProfileProperties Current { get; } = new UserProfileProperties();

        public static T GetObject<T>() where T : new()
        {
            object value;
            return Objects.TryGetValue(typeof(T), out value) ? (T)value : new T();
        }

        public static void SetObject(object value)
        {
            Objects[value.GetType()] = value;
            OnProfileChanged();
        }

        internal static void OnProfileChanged()
        {
            var handler = ProfileChanged;
            if (handler != null)
            {
                handler(null, new ParameterizedEventArgs<Core.Utilities.Tuple<UserProfileProperties, UserProfileChangeType>>(
                    new Core.Utilities.Tuple<UserProfileProperties, UserProfileChangeType>(Current, UserProfileChangeType.Modified)));
            }
        }
    }

    public class CalibrationSettings
    {
    }

    public static class Calibration
    {
        public static event EventHandler<CalibrationCompletedEventArgs> Completed;

        public static CalibrationSettings Settings { get; } = new CalibrationSettings();

        public static void Calibrate(CalibrationSettings settings)
        {
            var succeeded = TecClient.IsConnectedToTracker;
            if (succeeded)
            {
                UserProfile.Current.HasCalibration = true;
                UserProfile.OnProfileChanged();
            }

            var handler = Completed;
            if (handler != null)
            {
                handler(null, new CalibrationCompletedEventArgs(succeeded, false));
            }
        }
    }
}

namespace Tobii.TecSDK.Client.Presentation.Controls
{
    /// <summary>
    /// Stand-in for the SDK's track status view: an empty control.
    /// </summary>
    public class TrackStatusControl : System.Windows.Controls.Control
    {
    }
}
