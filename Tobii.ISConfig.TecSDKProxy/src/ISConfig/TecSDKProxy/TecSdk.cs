/*
 * Wraps the static TecSDK client utilities behind the ITecSdk interface, so the rest of the
 * program reads tracker, calibration and profile state through one instance. Init starts the
 * client once and subscribes to connection, calibration and user-profile events. The private
 * handlers then re-raise those events as this class's own events, using the program's
 * event-argument types. Disconnect removes the same handlers and then closes the client. Two
 * getters catch SDK exceptions, log a warning and fall back to false. The setters write into the
 * SDK settings or the user profile and then persist them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using TecS = Tobii.TecSDK.Client;
using TecSCommon = Tobii.TecSDK.Core;
using TecSInteraction = Tobii.TecSDK.Core.Interaction.Contracts;

using Tobii.ISConfig.TecSDK.Common;

using Logger = TobiiPeltemex.SharedComponents.Logging.Log;

namespace Tobii.ISConfig.TecSDKProxy
{
    public sealed class TecSdk : ITecSdk
    {
        /// <summary>
        /// Raised from TecClient_ConnectionStateChanged with the SDK's sender passed through, not
        /// this instance.
        /// </summary>
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        public event EventHandler<CalibrationCompletedEventArgs> CalibrationCompleted;
        /// <summary>
        /// Raised whenever any profile changes or the current profile switches, carrying the
        /// autostart value read at that moment, so it can fire even when the value stayed the same.
        /// </summary>
        public event EventHandler<IsWindowsControlAutoStartEnabledChangedEventArgs> IsWindowsControlAutoStartEnabledChanged;
        public event EventHandler<EventArgs> ServerIsShuttingDown;

        public bool IsInitialized
        {
            get { return TecS.Utilities.TecClient.IsInitialized; }
        }

        public bool IsConnectedToTracker
        {
            get 
            {
                // Starts as false so that an exception from the SDK reports "not connected"
                // instead of reaching the caller.
                bool isConnected = false;

                try
                {
                    isConnected = TecS.Utilities.TecClient.IsConnectedToTracker;
                }
                catch (Exception e)
                {
                    Logger.Warn("Failed to get TecClient.IsConnectedToTracker property", e);
                }

                return isConnected;
            }
        }

        public string EyeTrackerSerialNumber
        {
            get { return TecS.Utilities.TecClient.EyeTrackerSerialNumber; }
        }

        public bool IsCalibrated
        {
            get { return TecS.Utilities.UserProfile.Current.HasCalibration; }
        }

        public bool IsWindowsControlAutostartEnabled
        {
            get 
            {
                try
                {
                    // Reads the WindowsControlSettings object from the user profile; if this
                    // throws, the warning is logged and control falls through to return false.
                    return TecS.Utilities.UserProfile.GetObject<TecSInteraction.WindowsControlSettings>().AutoStart;
                }
                catch(Exception e)
                {
                    Logger.Warn("Failed to get IsWindowsControlAutostartEnabled property", e);
                }

                return false;
            }
            set
            {
                // Read-modify-write: the whole settings object is fetched, only AutoStart is
                // changed, and the same object is passed back to SetObject so its other fields
                // keep the values just read.
                TecSInteraction.WindowsControlSettings windowsControlSettings = TecS.Utilities.UserProfile.GetObject<TecSInteraction.WindowsControlSettings>();

                windowsControlSettings.AutoStart = value;

                TecS.Utilities.UserProfile.SetObject(windowsControlSettings);
            }
        }

        private TecS.Presentation.Controls.TrackStatusControl _trackStatusControl;
        public System.Windows.Controls.Control TrackStatusControl
        {
            get
            {
                // Created on first access and cached in the field, so every later read returns the
                // same control instance; Focusable is false so the control does not take keyboard
                // focus.
                return _trackStatusControl ?? (_trackStatusControl = new TecS.Presentation.Controls.TrackStatusControl { Focusable = false});
            }
        }

        public bool IsPubliclyVisible
        {
            get
            {
                return TecS.Utilities.TecClient.ClientSettings.PubliclyVisible;
            }
            set
            {
                TecS.Utilities.TecClient.ClientSettings.PubliclyVisible = value;
                // Save is called right after each change so the new value is persisted along with
                // the rest of the client settings.
                TecS.Utilities.TecClient.SettingsManager.Save();
            }
        }

        public bool SupportsWindowsControl
        {
            get 
            {
                return TecS.Utilities.TecClient.ClientSettings.SupportsWindowsControl;
            }
            set 
            {
                TecS.Utilities.TecClient.ClientSettings.SupportsWindowsControl = value;
                TecS.Utilities.TecClient.SettingsManager.Save();
            }
        }

        public double TrackBoxNearLimit
        {
            get 
            {
                // When EyeTrackerInfo is null the limit is reported as 0.0; otherwise the SDK
                // distance is divided by ten, so a DynamicMinDistance of 450 gives 45.0.
                if (TecS.Utilities.TecClient.EyeTrackerInfo != null)
                {
                    return TecS.Utilities.TecClient.EyeTrackerInfo.DynamicMinDistance / 10.0;
                }

                return 0.0;
            }
        }

        public double TrackBoxFarLimit
        {
            get 
            {
                if (TecS.Utilities.TecClient.EyeTrackerInfo != null)
                {
                    // Same scaling as the near limit: a DistanceToFarLimitOfBox of 700 gives 70.0,
                    // and a null EyeTrackerInfo gives 0.0.
                    return TecS.Utilities.TecClient.EyeTrackerInfo.DistanceToFarLimitOfBox / 10.0;
                }

                return 0.0; 
            }
        }

        public bool Init(string applicationName)
        {
            try
            {
                // Repeated calls do nothing once the client reports initialized, so the handlers
                // are not added a second time, which would make each forwarded event fire twice.
                if (!IsInitialized)
                {
                    // Fixed identifier passed to TecClient.Init together with the caller's
                    // application name.
                    const string ConfigGuid = "F745BBB7-C4E8-48dc-9832-346B9EAE9E89";
                    TecS.Utilities.TecClient.Init(applicationName, ConfigGuid);
                    // The subscriptions run only if TecClient.Init returns without throwing; if it
                    // throws, no handler is added and the error is logged below.
                    SubscribeToConnectionStateChangedEvent();
                    SubscribeToCalibrationCompletedEvent();
                    SubscribeToWindowsControlSettingsChangedEvents();
                }
            }
            catch (Exception e)
            {
                Logger.Error("An error occured when trying to start the TecSDK client framework", e);
            }

            // The result is read back from the SDK after the attempt, so it is false when
            // initialization failed and true when the client was already initialized before this
            // call.
            return IsInitialized;
        }

        public void Disconnect()
        {
            try
            {
                // Each unsubscribe method logs its own failures, so the remaining unsubscribes and
                // Close still run; only an exception from Close reaches the catch below.
                UnsubscribeToCalibrationCompletedEvent();
                UnsubscribeToConnectionStateChangedEvent();
                UnsubscribeToWindowsControlSettingsChangedEvents();
                TecS.Utilities.TecClient.Close();
            }
            catch (Exception e)
            {
                Logger.Error("An error occured when trying to gracefully close the TecSDK client framework", e);
            }
        }

        public void Calibrate()
        {
            // Starts calibration with the SDK's current calibration settings; the outcome is
            // reported later through Calibration_Completed rather than returned here.
            TecS.Utilities.Calibration.Calibrate(TecS.Utilities.Calibration.Settings);
        }

        public void SetCalibrationPlane(Size screenSize, double distance, double height, double angle, double mountOffsetX, double mountOffsetY, double mountOffsetZ, double mountAngle)
        {
            // Passes every argument to the SDK unchanged, with no validation or conversion in this
            // class.
            TecS.Utilities.TecClient.SetCalibrationPlane(screenSize, distance, height, angle, mountOffsetX, mountOffsetY, mountOffsetZ, mountAngle);
        }

        private void UnsubscribeToConnectionStateChangedEvent()
        {
            try
            {
                // A new delegate for the same instance method compares equal to the one added at
                // subscription, because delegate equality checks target and method, so this
                // detaches that earlier handler.
                TecS.Utilities.TecClient.ConnectionStateChanged -= new EventHandler<TecSCommon.Utilities.ParameterizedEventArgs<bool>>(TecClient_ConnectionStateChanged);
            }
            catch (Exception e)
            {
                Logger.Error("Could not unsubscribe from ConnectionStateChanged.", e);
            }
        }

        private void UnsubscribeToCalibrationCompletedEvent()
        {
            try
            {
                TecS.Utilities.Calibration.Completed -= new EventHandler<TecSCommon.Calibration.CalibrationCompletedEventArgs>(Calibration_Completed);
            }
            catch (Exception e)
            {
                Logger.Error("Could not unsubscribe from CalibrationCompleted.", e);
            }
        }

        private void SubscribeToConnectionStateChangedEvent()
        {
            try
            {
                TecS.Utilities.TecClient.ConnectionStateChanged += new EventHandler<TecSCommon.Utilities.ParameterizedEventArgs<bool>>(TecClient_ConnectionStateChanged);
            }
            catch (Exception e)
            {
                Logger.Error("Could not subscribe to ConnectionStateChanged.", e);
            }
        }

        private void SubscribeToCalibrationCompletedEvent()
        {
            try
            {
                TecS.Utilities.Calibration.Completed += new EventHandler<TecSCommon.Calibration.CalibrationCompletedEventArgs>(Calibration_Completed);
            }
            catch (Exception e)
            {
                Logger.Error("Could not subscribe to CalibrationCompleted.", e);
            }
        }

        private void SubscribeToWindowsControlSettingsChangedEvents()
        {
            try
            {
                // Both profile events lead to the same notification, so editing any profile and
                // switching the current profile both re-announce the autostart state.
                TecS.Utilities.UserProfile.ProfileChanged += new EventHandler<TecSCommon.Utilities.ParameterizedEventArgs<TecSCommon.Utilities.Tuple<TecSInteraction.UserProfileProperties, TecSInteraction.UserProfileChangeType>>>(UserProfile_ProfileChanged_Handler);
                TecS.Utilities.UserProfile.CurrentProfileChanged += new EventHandler<TecSCommon.Utilities.ParameterizedEventArgs<TecSInteraction.UserProfileProperties>>(UserProfile_CurrentProfileChanged_Handler);
            }
            catch (Exception e)
            {
                Logger.Error("Could not subscribe to UserProfile changed events.", e);
            }
        }

        private void UnsubscribeToWindowsControlSettingsChangedEvents()
        {
            try
            {
                TecS.Utilities.UserProfile.ProfileChanged -= new EventHandler<TecSCommon.Utilities.ParameterizedEventArgs<TecSCommon.Utilities.Tuple<TecSInteraction.UserProfileProperties, TecSInteraction.UserProfileChangeType>>>(UserProfile_ProfileChanged_Handler);
                TecS.Utilities.UserProfile.CurrentProfileChanged -= new EventHandler<TecSCommon.Utilities.ParameterizedEventArgs<TecSInteraction.UserProfileProperties>>(UserProfile_CurrentProfileChanged_Handler);
            }
            catch (Exception e)
            {
                Logger.Error("Could not unsubscribe from UserProfile changed events.", e);
            }
        }

        private void UserProfile_CurrentProfileChanged_Handler(object sender, TecSCommon.Utilities.ParameterizedEventArgs<TecSInteraction.UserProfileProperties> e)
        {
            OnIsWindowsControlAutoStartEnabled();
        }

        private void UserProfile_ProfileChanged_Handler(object sender, TecSCommon.Utilities.ParameterizedEventArgs<TecSCommon.Utilities.Tuple<TecSInteraction.UserProfileProperties, TecSInteraction.UserProfileChangeType>> e)
        {
            OnIsWindowsControlAutoStartEnabled();
        }

        private void OnIsWindowsControlAutoStartEnabled()
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null reference.
            var isWindowsAutoStartEnabledChanged = IsWindowsControlAutoStartEnabledChanged;
            if (isWindowsAutoStartEnabledChanged != null)
            {
                // The value comes from the IsWindowsControlAutostartEnabled getter, so if the
                // profile read fails, subscribers receive false.
                isWindowsAutoStartEnabledChanged(this, new IsWindowsControlAutoStartEnabledChangedEventArgs(IsWindowsControlAutostartEnabled));
            }
        }

        private void Calibration_Completed(object sender, TecSCommon.Calibration.CalibrationCompletedEventArgs e)
        {
            var calibrationCompleted = CalibrationCompleted;
            if (calibrationCompleted != null)
            {
                // Copies the SDK's Succeeded and WasInterruptedByUser flags into the program's own
                // event arguments.
                calibrationCompleted(sender, new CalibrationCompletedEventArgs(e.Succeeded, e.WasInterruptedByUser));
            }
        }

        private void TecClient_ConnectionStateChanged(object sender, TecSCommon.Utilities.ParameterizedEventArgs<bool> e)
        {
            var connectionStateChanged = ConnectionStateChanged;
            if (connectionStateChanged != null)
            {
                // e.Value is the SDK's boolean connection state, wrapped unchanged in the
                // program's event arguments.
                connectionStateChanged(sender, new ConnectionStateChangedEventArgs(e.Value));
            }
        }
    }
}
