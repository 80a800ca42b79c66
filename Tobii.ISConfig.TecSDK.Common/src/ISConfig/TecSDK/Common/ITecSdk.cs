/*
 * Defines the contract for an eye-tracker SDK wrapper, the event argument types it uses, and an
 * implementation that reports no tracker. Callers pass an application name to Init, query
 * connection and calibration state, call Calibrate or SetCalibrationPlane, and subscribe to
 * connection, calibration, autostart and shutdown events. TecSdkDummy answers every query with
 * false, an empty serial number or fixed track box limits. It ignores every command and supplies a
 * DummyTrackStatus as its track status control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

// ReSharper disable once CheckNamespace
namespace Tobii.ISConfig.TecSDK.Common
{
    /// <summary>
    /// Holds the connection state given at construction, which cannot be changed afterwards.
    /// </summary>
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionStateChangedEventArgs(bool curConnState)
        {
            ConnectionState = curConnState;
        }

        public bool ConnectionState { get; private set; }
    }

    public class CalibrationCompletedEventArgs : EventArgs
    {
        public CalibrationCompletedEventArgs(bool succeded, bool wasInteruptedByUser)
        {
            Succeded = succeded;
            WasInteruptedByUser = wasInteruptedByUser;
        }

        public bool Succeded { get; private set; }
        /// <summary>
        /// Unlike Succeded, this flag has a public setter, so any holder of the arguments can
        /// change it after construction.
        /// </summary>
        public bool WasInteruptedByUser { get; set; }
    }

    public class IsWindowsControlAutoStartEnabledChangedEventArgs : EventArgs
    {
        public IsWindowsControlAutoStartEnabledChangedEventArgs(bool isAutoStartEnabled)
        {
            IsAutoStartEnabled = isAutoStartEnabled;
        }

        public bool IsAutoStartEnabled { get; private set; }
    }

    public interface ITecSdk
    {
        event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        event EventHandler<CalibrationCompletedEventArgs> CalibrationCompleted;
        event EventHandler<IsWindowsControlAutoStartEnabledChangedEventArgs> IsWindowsControlAutoStartEnabledChanged;
        event EventHandler<EventArgs> ServerIsShuttingDown;

        bool IsInitialized { get; }
        bool IsConnectedToTracker { get; }
        string EyeTrackerSerialNumber { get; }
        bool IsCalibrated { get; }
        bool IsWindowsControlAutostartEnabled { get; set; }
        Control TrackStatusControl { get; }
        bool IsPubliclyVisible { get; set; }
        bool SupportsWindowsControl { get; set; }
        double TrackBoxNearLimit { get; }
        double TrackBoxFarLimit { get; }

        bool Init(string applicationName);
        void Disconnect();
        void Calibrate();
        void SetCalibrationPlane(Size screenSize, double distance, double height, double angle, double mountOffsetX, double mountOffsetY, double mountOffsetZ, double mountAngle);
    }

    public sealed class TecSdkDummy : ITecSdk
    {
        #region Constructors

        public TecSdkDummy()
        {
            // Each instance creates its own DummyTrackStatus. A WPF element can have only one
            // parent, so each SDK instance's control can appear in one place at a time.
            TrackStatusControl = new DummyTrackStatus();
        }
        #endregion

        #region Methods

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        public event EventHandler<CalibrationCompletedEventArgs> CalibrationCompleted;
        public event EventHandler<IsWindowsControlAutoStartEnabledChangedEventArgs> IsWindowsControlAutoStartEnabledChanged;
        public event EventHandler<EventArgs> ServerIsShuttingDown;

        /// <summary>
        /// Ignores the application name and returns false, which matches IsInitialized staying
        /// false.
        /// </summary>
        public bool Init(string applicationName)
        {
            return false;
        }

        public void Calibrate()
        {

        }

        public void Disconnect()
        {

        }

        public string EyeTrackerSerialNumber
        {
            get { return string.Empty; }
        }

        public void SetCalibrationPlane(Size screenSize, double distance, double height, double angle,
                                        double mountOffsetX, double mountOffsetY, double mountOffsetZ,
                                        double mountAngle)
        {
            
        }

        #endregion

        #region Properties

        public bool IsInitialized
        {
            get { return false; }
        }

        public bool IsConnectedToTracker
        {
            get { return false; }
        }

        public bool IsCalibrated
        {
            get { return false; }
        }

        /// <summary>
        /// The getter always returns false and the setter discards its value, so reading after a
        /// set still gives false.
        /// </summary>
        public bool IsWindowsControlAutostartEnabled
        {
            get { return false; }
            set { return; }
        }

        /// <summary>
        /// This and the next two are auto-properties, so unlike the fixed members around them they
        /// keep and return whatever is assigned.
        /// </summary>
        public Control TrackStatusControl { get; set; }

        public bool IsPubliclyVisible { get; set; }

        public bool SupportsWindowsControl { get; set; }

        /// <summary>
        /// Fixed values, with the near limit (45) below the far limit (80), and no tracker is
        /// consulted.
        /// </summary>
        public double TrackBoxNearLimit
        {
            get
            {
                return 45;
            }
        }

        public double TrackBoxFarLimit
        {
            get
            {
                return 80;
            }
        }

        #endregion

    }
}
