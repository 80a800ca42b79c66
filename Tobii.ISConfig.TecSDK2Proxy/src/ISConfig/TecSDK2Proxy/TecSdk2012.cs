using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Tobii.EyeTracking;
using Tobii.EyeTracking.Common;
using Tobii.EyeTracking.Presentation.Wpf.Controls;
using Tobii.EyeTracking.Utilities;
using Tobii.ISConfig.TecSDK.Common;
using Tobii.TecSDK.Client;
using Tobii.TecSDK.Client.Interaction;
using Size = System.Windows.Size;
using Timer = System.Timers.Timer;
using TobiiPeltemex.SharedComponents.Logging;
using ConnectionStateChangedEventArgs = Tobii.ISConfig.TecSDK.Common.ConnectionStateChangedEventArgs;
using EyeValidity = Tobii.TecSDK.Client.EyeValidity;
using TetEyeValidity = Tobii.EyeTracking.TetEyeValidity;

namespace Tobii.ISConfig.TecSDK2Proxy
{
	/// <summary>
	/// Implementation of the ITecSdk Interface that should be compatible with TecSDK 2.5.1 or later.
	/// </summary>
	public class TecSdk2012 : ITecSdk
	{
		#region Private members

		/// <summary>
		/// The track status control that displays the actual track state 
		/// </summary>
		private TetTrackStatusControl _trackStatusControl;

		/// <summary>
		/// The timer to regularly get information about the trackbox
		/// </summary>
		private Timer _refreshTrackStatusControlDistancesTimer = new Timer(10000);
		private TrackStatusDataProvider _trackStatusDataProvider;
		private double _currentMinDistance;
		private double _currentMaxDistance;
    	private bool _isSubscribedToRawGazeData;
        private EventHandler<CalibrationCompletedEventArgs> _calibrationCompleted;
        private EventHandler<IsWindowsControlAutoStartEnabledChangedEventArgs> _isWindowsControlAutoStartEnabledChanged;
		#endregion

		#region ITecClient Implementation

		/// <summary>
        /// Creates the tec sdk2012 proxy;
		/// </summary>
		public TecSdk2012()
		{
			_refreshTrackStatusControlDistancesTimer.Elapsed += TimerElapsedHandler;
			_refreshTrackStatusControlDistancesTimer.Start();
		}

		
		/// <summary>
		/// Event risen when connection to the eye tracker changes
		/// </summary>
		public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

		/// <summary>
		/// Event risen when the TEC calibration is completed
		/// </summary>
        public event EventHandler<CalibrationCompletedEventArgs> CalibrationCompleted
        {
			add 
			{ 
				if (_calibrationCompleted == null)
				{
					SubscribeToCalibrationCompletedEvent();
				}
				_calibrationCompleted += value;
			}
			remove 
			{ 
				_calibrationCompleted -= value;
				if (_calibrationCompleted == null)
				{
					UnsubscribeToCalibrationCompletedEvent();
				}
			}
		}

        public event EventHandler<IsWindowsControlAutoStartEnabledChangedEventArgs> IsWindowsControlAutoStartEnabledChanged
        {
			add 
			{ 
				if (_isWindowsControlAutoStartEnabledChanged == null)
				{
					SubscribeToUserProfileEvents();
				}
				_isWindowsControlAutoStartEnabledChanged += value;
			}
			remove 
			{ 
				_isWindowsControlAutoStartEnabledChanged -= value;
				if (_isWindowsControlAutoStartEnabledChanged == null)
				{
					UnsubscribeToUserProfileEvents();
				}
			}
		}

        /// <summary>
        /// Event risen when TecClient is about to shut down.
        /// </summary>
	    public event EventHandler<EventArgs> ServerIsShuttingDown
	    {
            add { TecClient.ServerIsShuttingDown += value; }
            remove { TecClient.ServerIsShuttingDown -= value; }
	    }

        /// <summary>
        /// Gets whether the TecClient has been properly initialized with Init()
        /// </summary>
		public bool IsInitialized
		{
            get { return TecClient.IsInitialized; }
		}

		/// <summary>
		/// Gets if pcEye is connected to the tracker
		/// </summary>
		public bool IsConnectedToTracker
		{
		    get
		    {
		        bool isConnected = false;

                try
                {
                    isConnected = EyeTracker.IsConnected;
                }
                catch (Exception ex)
                {
                    Log.Warn("Failed to get TecClient.IsConnectedToTracker property", ex);
                }
            
		        return isConnected;
		    }
		}

		/// <summary>
		/// Gets the serial number of the connected eye tracker.
        /// Or an empty string if not connected.
		/// </summary>
		public string EyeTrackerSerialNumber
		{
			get
			{
				try
				{
					if (EyeTracker.DeviceInformation != null)
					{
						return EyeTracker.DeviceInformation.SerialNumber;
					}
				}
                catch (InvalidOperationException exception)
				{
					Log.Warn("Could not get serial number from eye tracker device information", exception);
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets if the user has decided to calibrate
		/// </summary>
		public virtual bool IsCalibrated
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether the user wants the TecSDK eye tracking services to automatically run on login.
		/// </summary>
		public bool IsWindowsControlAutostartEnabled
		{
			get 
			{ 
				try
				{
					UserProfile userProfile = Settings.CurrentUser.GetProfile();
					return userProfile.WindowsControlSettings.AutoStart;
				}
				catch (Exception ex)
				{
					Log.Warn("Failed to get IsWindowsControlAutostartEnabled property", ex);
				}
				return false;
			}
			set 
			{ 
				UserProfile userProfile = Settings.CurrentUser.GetProfile(); 
				userProfile.WindowsControlSettings.AutoStart = value; 
				Settings.CurrentUser.UpdateProfile(userProfile); 
			}
		}

		/// <summary>
		/// Gets the track status control instance with the data provider set
		/// </summary>
		public Control TrackStatusControl
		{
			get
			{
				if (_trackStatusControl == null)
				{
					_trackStatusControl = new TetTrackStatusControl { Focusable = false };
					_trackStatusDataProvider = new TrackStatusDataProvider();
					_trackStatusControl.SetDataProvider(_trackStatusDataProvider);
					_trackStatusControl.MinDistance = TrackBoxNearLimit * 10.0;
					_trackStatusControl.MaxDistance = TrackBoxFarLimit * 10.0;

					_trackStatusControl.Loaded += TrackStatusControlLoadedHandler;
					_trackStatusControl.Unloaded += TrackStatusControlUnloadedHandler;
				}
				return _trackStatusControl;
			}
		}

		/// <summary>
		/// Gets or sets whether the TecSDK is allowed to advertise services on the network.
		/// </summary>
		public bool IsPubliclyVisible
		{
			get { return Settings.CurrentClient.GetSettings().PubliclyVisible; }
			set
			{
				ClientSettings settings = Settings.CurrentClient.GetSettings();
				if (settings.PubliclyVisible != value)
				{
					settings.PubliclyVisible = value;
					Settings.CurrentClient.UpdateSettings(settings);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the TecSDK is allowed to perform Windows Control actions.
		/// </summary>
		public bool SupportsWindowsControl
		{
			get { return Settings.CurrentClient.GetSettings().SupportsWindowsControl; }
			set
			{
				ClientSettings settings = Settings.CurrentClient.GetSettings();
				if (settings.SupportsWindowsControl != value)
				{
					settings.SupportsWindowsControl = value;
					Settings.CurrentClient.UpdateSettings(settings);
				}
			}
		}

		/// <summary>
		/// Gets the near limit of the current point of trackbox
		/// </summary>
		public double TrackBoxNearLimit
		{
			get
			{
				try
				{
					if (EyeTracker.DeviceInformation != null)
					{
						return EyeTracker.DeviceInformation.DynamicMinDistance / 10.0;
					}
				}
				catch (InvalidOperationException exception)
				{
					Log.Warn("Could not get track box near limit from eye tracker device information", exception);
				}
				return 0.0;
			}
		}

		/// <summary>
		/// Gets the far limit of the current point of trackbox
		/// </summary>
		public double TrackBoxFarLimit
		{
			get
			{
				try
				{
					if (EyeTracker.DeviceInformation != null)
					{
						return EyeTracker.DeviceInformation.DistanceToFarLimitOfBox / 10.0;
					}
				}
				catch (InvalidOperationException exception)
				{
					Log.Warn("Could not get track box far limit from eye tracker device information", exception);
				}
				return 0.0;
			}
		}

        /// <summary>
        /// Initializes the TecSdk.
        /// </summary>
        /// <param name="applicationName">Name of the application, shown in TecSDK Diagnostic Tool if present</param>
        /// <returns>
        /// Whether pceye SDK is initialized
        /// </returns>
        public bool Init(string applicationName)
        {
            try
            {
                if (!TecClient.IsInitialized)
                {
                    TecClient.Init(applicationName, "YOUR_APPLICATION_KEY");
                    SubscribeToConnectionStateChangedEvent();
                }
            }
            catch (Exception exception)
            {
                Log.Error("An error occured when trying to start the TecSDK client framework", exception);
            }

            return TecClient.IsInitialized;
        }

		/// <summary>
		/// Gracefully disconnects from the TecSDK
		/// Do NOT use the Dispose pattern for this since it must never be called implicitly
		/// </summary>
		public void Disconnect()
		{
		    try
		    {
				if (_refreshTrackStatusControlDistancesTimer != null)
				{
					_refreshTrackStatusControlDistancesTimer.Elapsed -= TimerElapsedHandler;
					_refreshTrackStatusControlDistancesTimer.Close();
                    _refreshTrackStatusControlDistancesTimer = null;
				}

		        UnsubscribeToConnectionStateChangedEvent();
                UnsubscribeToRawGazeDataItemReceived();
				UnsubscribeToUserProfileEvents();
                UnsubscribeToCalibrationCompletedEvent();
                
				TecClient.Close();
		    }
            catch (Exception exception)
            {
                Log.Error("An error occured when trying to gracefully close the TecSDK client framework", exception);
            }
		}

		/// <summary>
		/// Starts the TEC 1point calibration
		/// The TEC OnCalibrationCompleted callback is notified when all points are done
		/// </summary>
		public void Calibrate()
		{
			Calibration.Calibrate();
		}

		/// <summary>
		/// Sets the calibration plane, pCEye teclayer specific
		/// </summary>
		/// <param name="screenSize">The screen size</param>
		/// <param name="distance">The horizontal distance</param>
		/// <param name="height">The height</param>
		/// <param name="angle">Rotation X axis, upwards positive (P)</param>
		/// <param name="mountOffsetX">X-offset from the middle of the tracker to the middle of the screen (T.x)</param>
		/// <param name="mountOffsetY">Y-offset from the middle of the tracker to the middle of the screen (T.y)</param>
		/// <param name="mountOffsetZ">Z-offset from tracker to the screen plane (T.x/T.y/T.z) (= 0 for desktop based systems)</param>
		/// <param name="mountAngle">Angle in which the tracker is mounted (not used in our case)</param>
		public void SetCalibrationPlane(Size screenSize, double distance, double height, double angle, double mountOffsetX, double mountOffsetY, double mountOffsetZ, double mountAngle)
		{
			EyeTracker.SetCalibrationPlane(screenSize, distance, height, angle, mountOffsetX, mountOffsetY, mountOffsetZ, mountAngle);
			UpdateTrackboxLimits();
		}

		#endregion

		#region Private members

        private void SubscribeToConnectionStateChangedEvent()
        {
            try
            {
                EyeTracker.ConnectionStateChanged += TecClientConnectionStateChanged;
            }
            catch (Exception exception)
            {
                Log.Error("Could not subscribe to ConnectionStateChanged.", exception);
            }
        }

        private void UnsubscribeToConnectionStateChangedEvent()
        {
            try
            {
                EyeTracker.ConnectionStateChanged -= TecClientConnectionStateChanged;
            }
            catch (Exception exception)
            {
                Log.Error("Could not unsubscribe from ConnectionStateChanged.", exception);
            }
        }

        private void SubscribeToCalibrationCompletedEvent()
        {
            try
            {
                Calibration.Finished += OnCalibrationCompleted;
            }
            catch (Exception exception)
            {
                Log.Error("Could not subscribe to CalibrationCompleted.", exception);
            }
        }

        private void UnsubscribeToCalibrationCompletedEvent()
        {
            try
            {
                Calibration.Finished -= OnCalibrationCompleted;
            }
            catch (Exception exception)
            {
                Log.Error("Could not unsubscribe from CalibrationCompleted.", exception);
            }
        }

		private void SubscribeToRawGazeDataItemReceived()
		{
			try
			{
				if (IsInitialized && !_isSubscribedToRawGazeData)
				{
					Gaze.RawGazeData += TecClientRawGazeDataItemReceived;
					_isSubscribedToRawGazeData = true;
				}
			}
			catch (Exception exception)
			{
				Log.Error("Could not subscribe to RawGazeDataItemReceived.", exception);
			}
		}

		private void UnsubscribeToRawGazeDataItemReceived()
		{
			try
			{
                if (IsInitialized && _isSubscribedToRawGazeData)
				{
					Gaze.RawGazeData -= TecClientRawGazeDataItemReceived;
					_isSubscribedToRawGazeData = false;
				}
			}
			catch (Exception exception)
			{
				Log.Error("Could not unsubscribe from RawGazeDataItemReceived.", exception);
			}
		}

		private void SubscribeToUserProfileEvents()
		{
			try
			{
				Settings.CurrentUser.UserProfileChanged += UserProfileChangedHandler;
				Settings.CurrentUser.UserProfileSwitched += UserProfileSwitchedHandler;
			}
			catch (Exception exception)
			{
				Log.Error("Could not subscribe to UserProfile events.", exception);
			}
		}

		private void UnsubscribeToUserProfileEvents()
		{
			try
			{
				Settings.CurrentUser.UserProfileChanged -= UserProfileChangedHandler;
				Settings.CurrentUser.UserProfileSwitched -= UserProfileSwitchedHandler;
			}
			catch (Exception exception)
			{
				Log.Error("Could not unsubscribe from UserProfile events.", exception);
			}
		}

		private void UserProfileSwitchedHandler(object sender, UserProfileSwitchedEventArgs e)
		{
		    OnIsWindowsControlAutoStartEnabledChanged(new IsWindowsControlAutoStartEnabledChangedEventArgs(IsWindowsControlAutostartEnabled));
		}

        private void UserProfileChangedHandler(object sender, UserProfileChangedEventArgs e)
		{
            OnIsWindowsControlAutoStartEnabledChanged(new IsWindowsControlAutoStartEnabledChangedEventArgs(IsWindowsControlAutostartEnabled));
		}

		private void UpdateTrackboxLimits()
		{
			if (!IsInitialized)
			{
				return;
			}

			double newMinDistance = TrackBoxNearLimit;
			double newMaxDistance = TrackBoxFarLimit;
			
			if (_currentMinDistance != newMinDistance || _currentMaxDistance != newMaxDistance)
			{
				_currentMinDistance = newMinDistance;
				_currentMaxDistance = newMaxDistance;

				if (_trackStatusControl != null)
				{
					// Called from the timer's and the SDK's threads too; the control takes its values on its own thread.
					_trackStatusControl.Dispatcher.BeginInvoke(new Action(() =>
					{
						_trackStatusControl.MinDistance = _currentMinDistance * 10.0;
						_trackStatusControl.MaxDistance = _currentMaxDistance * 10.0;
					}));
				}
			}
		}

		private void OnCalibrationCompleted(object sender, CalibrationFinishedEventArgs e)
		{
            EventHandler<CalibrationCompletedEventArgs> calibrationCompleted = _calibrationCompleted;
			if (calibrationCompleted != null)
			{
				calibrationCompleted(sender, new CalibrationCompletedEventArgs(
					succeded: e.Outcome == CalibrationOperationOutcome.Success, 
					wasInteruptedByUser: e.Outcome == CalibrationOperationOutcome.Aborted));
			}
		}

        private void OnIsWindowsControlAutoStartEnabledChanged(IsWindowsControlAutoStartEnabledChangedEventArgs e)
		{
            EventHandler<IsWindowsControlAutoStartEnabledChangedEventArgs> userProfileChanged = _isWindowsControlAutoStartEnabledChanged;
			if (userProfileChanged != null)
			{
				userProfileChanged(this, e);
			}
		}

		private void TrackStatusControlUnloadedHandler(object sender, RoutedEventArgs e)
		{
			if (!_trackStatusControl.IsLoaded)
			{
				UnsubscribeToRawGazeDataItemReceived();
			}
		}

		private void TrackStatusControlLoadedHandler(object sender, RoutedEventArgs e)
		{
			if (_trackStatusControl.IsLoaded)
			{
				SubscribeToRawGazeDataItemReceived();
			}
		}

		private void TecClientRawGazeDataItemReceived(object sender, RawGazeDataEventArgs e)
		{
			if (_trackStatusDataProvider != null)
			{
				_trackStatusDataProvider.AddGazeData(e);
			}
		}

		private void TimerElapsedHandler(object sender, System.Timers.ElapsedEventArgs e)
		{
			UpdateTrackboxLimits();
		}

		private void TecClientConnectionStateChanged(object sender, Tobii.TecSDK.Client.ConnectionStateChangedEventArgs e)
		{
			EventHandler<ConnectionStateChangedEventArgs> connectionStateChanged = ConnectionStateChanged;
			if (connectionStateChanged != null)
			{
				connectionStateChanged(sender, new ConnectionStateChangedEventArgs(e.IsConnectedToEyeTracker));
			}
			if (e.IsConnectedToEyeTracker)
			{
				UpdateTrackboxLimits();
			}
		}

		#endregion
	}


	internal class TrackStatusDataProvider : ITetClientEvents
	{
		private const int MaxCountOfExtrapolatedGazeDataPosition = 10;
		private readonly List<Point3D?> _latestLeftEyePoints = new List<Point3D?>();
		private readonly List<Point3D?> _latestRightEyePoints = new List<Point3D?>();

		#region ITetClientEvents Members

		public event EventHandler<TetGazeDataEventArgs> GazeData;
		public event EventHandler<EventArgs> TrackingStarted;
		public event EventHandler<EventArgs> TrackingStopped;
		public event EventHandler<TetConnectionStateChangedEventArgs> ConnectionStateChanged;
		public event EventHandler<TetErrorEventArgs> Error;

		#endregion

		public void AddGazeData(RawGazeDataEventArgs e)
		{
			Point3D? leftEye = new Point3D(e.CameraLeftEye.X, e.CameraLeftEye.Y, e.CameraLeftEye.Distance);
			Point3D? rightEye = new Point3D(e.CameraRightEye.X, e.CameraRightEye.Y, e.CameraRightEye.Distance);

			TrackingStatus trackingStatus = TranslateValidityToTrackingStatus(e.ValidityLeftEye, e.ValidityRightEye);
			switch (trackingStatus)
			{
				case TrackingStatus.OnlyLeftEyeTracked:
				case TrackingStatus.OneEyeTrackedProbablyLeft:
					rightEye = null;
					break;
				case TrackingStatus.OnlyRightEyeTracked:
				case TrackingStatus.OneEyeTrackedProbablyRight:
					leftEye = null;
					break;
				case TrackingStatus.BothEyesTracked:
					break;
				default:
					leftEye = null;
					rightEye = null;
					break;
			}

			// Store left eye position always. 
			_latestLeftEyePoints.Add(leftEye);
			while (_latestLeftEyePoints.Count > MaxCountOfExtrapolatedGazeDataPosition)
			{
				_latestLeftEyePoints.RemoveAt(0);
			}

			// Store right eye position always. 
			_latestRightEyePoints.Add(rightEye);
			while (_latestRightEyePoints.Count > MaxCountOfExtrapolatedGazeDataPosition)
			{
				_latestRightEyePoints.RemoveAt(0);
			}

			// Then calculate left and right position separately,
			// (on maximum 10 stored elements).
			Point3D leftEyeRelativePos = ExtrapolatePosition(_latestLeftEyePoints) ?? new Point3D(-1, -1, -1);
			Point3D rightEyeRelativePos = ExtrapolatePosition(_latestRightEyePoints) ?? new Point3D(-1, -1, -1);

			TrackStatusGazeData trackStatusGazeData = new TrackStatusGazeData
			{
				LeftEyeRelativePos = leftEyeRelativePos,
				RightEyeRelativePos = rightEyeRelativePos,
				LeftEyePos = leftEyeRelativePos,
				RightEyePos = rightEyeRelativePos,
				ValidityLeftEye = TranslateEyeValidityToTetEyeValidity(e.ValidityLeftEye),
				ValidityRightEye = TranslateEyeValidityToTetEyeValidity(e.ValidityRightEye)
			};

			var handler = GazeData;
			if (handler != null)
			{
				handler(this, new TetGazeDataEventArgs(trackStatusGazeData));
			}
		}

		// Extrapolate is like this :
		// 1) look if the last point is defined, if defined, take it
		// 2) if not defined, take the two latest defined points
		// 3) extrapolate X, Y and Z using these two points and the amount of frames since then.
		// i.e. found point on frame received index 151, index 148 was it's brother (one defined, one not)
		// and frames come at current index 156
		// 
		// Z(156) = Z(151) + (Z(151) - Z(148)) * (156 - 151) / (151 - 148)
		private Point3D? ExtrapolatePosition(List<Point3D?> latestPoints)
		{
			if (latestPoints.Count == 0)
			{
				return null;
			}

			if (latestPoints.Last().HasValue)
			{
				return latestPoints.Last();
			}
            else
            {
                List<Point3D> valuesInList = latestPoints.Where(p => p.HasValue).Select(p => p.Value).ToList();
                
                if (valuesInList.Count <= 1)
                {
                    return null;
                }
                else
                {
                    // the two latest latest elements in the list.
                    Point3D rightPoint = valuesInList.Last();
                    Point3D leftPoint = valuesInList.ElementAt(valuesInList.Count - 2);

                    // We need indeces for the extrapolation so get the both of the found values.
                    int indexOfRightPoint =
                        latestPoints.FindLastIndex(
                            p => p.HasValue && p.Value.X.Equals(rightPoint.X) && p.Value.Y.Equals(rightPoint.Y));
                    int indexOfLeftPoint =
                        latestPoints.FindIndex(
                            p => p.HasValue && p.Value.X.Equals(leftPoint.X) && p.Value.Y.Equals(leftPoint.Y));

                    int curIndex = latestPoints.Count - 1;
                    int deltaIndex = indexOfRightPoint - indexOfLeftPoint;

                    return new Point3D(
                        rightPoint.X + (rightPoint.X - leftPoint.X) * (curIndex - indexOfRightPoint) / deltaIndex,
                        rightPoint.Y + (rightPoint.Y - leftPoint.Y) * (curIndex - indexOfRightPoint) / deltaIndex,
                        rightPoint.Z + (rightPoint.Z - leftPoint.Z) * (curIndex - indexOfRightPoint) / deltaIndex);
                }
            }
		}

		private TetEyeValidity TranslateEyeValidityToTetEyeValidity(EyeValidity validity)
		{
			switch (validity)
			{
				case EyeValidity.EyeIsTrackedWhereFarthestFromCamera: return TetEyeValidity.TrackedWhereFarthestFromCamera;
				case EyeValidity.EyeIsTrackedWhereClosestToCamera: return TetEyeValidity.TrackedWhereClosestToCamera;
				case EyeValidity.EyeIsTrackedWhereUnknightEdistance: return TetEyeValidity.TrackedWhereUnknightEdistance;
				case EyeValidity.EyeOutsideTrackBox: return TetEyeValidity.TrackedOutsideTrackBox;
				case EyeValidity.EyeNotTracked: return TetEyeValidity.NotTracked;
				default: return TetEyeValidity.NotTracked;
			}
		}

		private TrackingStatus TranslateValidityToTrackingStatus(EyeValidity leftEyeValidity, EyeValidity rightEyeValidity)
		{
			// Both positions are valid
			if (leftEyeValidity == EyeValidity.EyeIsTrackedWhereFarthestFromCamera &&
				rightEyeValidity == EyeValidity.EyeIsTrackedWhereFarthestFromCamera)
			{
				return TrackingStatus.BothEyesTracked;
			}
			// We got only one eye and its quite sure that its the left Eye
			if (leftEyeValidity == EyeValidity.EyeIsTrackedWhereClosestToCamera &&
				rightEyeValidity == EyeValidity.EyeOutsideTrackBox)
			{
				return TrackingStatus.OneEyeTrackedProbablyLeft;
			}

			// We got only one eye and its quite sure that its the right Eye
			if (leftEyeValidity == EyeValidity.EyeOutsideTrackBox &&
				rightEyeValidity == EyeValidity.EyeIsTrackedWhereClosestToCamera)
			{
				return TrackingStatus.OneEyeTrackedProbablyRight;
			}

			// We got know idea which Eye it was
			if (leftEyeValidity == EyeValidity.EyeIsTrackedWhereUnknightEdistance &&
				rightEyeValidity == EyeValidity.EyeIsTrackedWhereUnknightEdistance)
			{
				return TrackingStatus.OneEyeTrackedUnknownWhich;
			}

			// We got only the left Eye
			if (leftEyeValidity == EyeValidity.EyeIsTrackedWhereFarthestFromCamera &&
				rightEyeValidity == EyeValidity.EyeNotTracked)
			{
				return TrackingStatus.OnlyLeftEyeTracked;
			}

			// We got only the right Eye
			if (leftEyeValidity == EyeValidity.EyeNotTracked &&
				rightEyeValidity == EyeValidity.EyeIsTrackedWhereFarthestFromCamera)
			{
				return TrackingStatus.OnlyRightEyeTracked;
			}
			return TrackingStatus.NoEyesTracked;
		}
	}

	internal class TrackStatusGazeData : ITetGazeData
	{
		public long TimestampMicroSec
		{
			get { return Environment.TickCount * 1000L; }
		}

		public Point3D LeftEyePos { get; set; }

		public Point3D RightEyePos { get; set; }

		public Point3D LeftEyeRelativePos { get; set; }

		public Point3D RightEyeRelativePos { get; set; }

		public Point3D LeftEyeGazePoint { get; set; }

		public Point3D RightEyeGazePoint { get; set; }

		public Point2D LeftEyeRelativeGazePoint { get; set; }

		public Point2D RightEyeRelativeGazePoint { get; set; }

		public TetEyeValidity ValidityLeftEye { get; set; }

		public TetEyeValidity ValidityRightEye { get; set; }

		public double LeftEyePupilDiameter
		{
			get { return 0.0; }
		}

		public double RightEyePupilDiameter
		{
			get { return 0.0; }
		}
	}
}
