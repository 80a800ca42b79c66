// Stand-in for the eye tracking data types of the newer eye tracking SDK (see the README): only
// the members that the SDK proxy (Tobii.ISConfig.TecSDK2Proxy) uses.
using System;

namespace Tobii.EyeTracking
{
    public enum TetEyeValidity
    {
        TrackedWhereFarthestFromCamera,
        TrackedWhereClosestToCamera,
        TrackedWhereUnknightEdistance,
        TrackedOutsideTrackBox,
        NotTracked
    }

    public interface ITetGazeData
    {
        long TimestampMicroSec { get; }
        Common.Point3D LeftEyePos { get; }
        Common.Point3D RightEyePos { get; }
        Common.Point3D LeftEyeRelativePos { get; }
        Common.Point3D RightEyeRelativePos { get; }
        Common.Point3D LeftEyeGazePoint { get; }
        Common.Point3D RightEyeGazePoint { get; }
        Common.Point2D LeftEyeRelativeGazePoint { get; }
        Common.Point2D RightEyeRelativeGazePoint { get; }
        TetEyeValidity ValidityLeftEye { get; }
        TetEyeValidity ValidityRightEye { get; }
        double LeftEyePupilDiameter { get; }
        double RightEyePupilDiameter { get; }
    }

    public class TetGazeDataEventArgs : EventArgs
    {
        public TetGazeDataEventArgs(ITetGazeData gazeData)
        {
            GazeData = gazeData;
        }

        public ITetGazeData GazeData { get; private set; }
    }

    public class TetConnectionStateChangedEventArgs : EventArgs
    {
    }

    public class TetErrorEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The events that feed a track status view.
    /// </summary>
    public interface ITetClientEvents
    {
        event EventHandler<TetGazeDataEventArgs> GazeData;
        event EventHandler<EventArgs> TrackingStarted;
        event EventHandler<EventArgs> TrackingStopped;
        event EventHandler<TetConnectionStateChangedEventArgs> ConnectionStateChanged;
        event EventHandler<TetErrorEventArgs> Error;
    }
}

namespace Tobii.EyeTracking.Common
{
    public struct Point3D
    {
        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public struct Point2D
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace Tobii.EyeTracking.Utilities
{
    public enum TrackingStatus
    {
        NoEyesTracked,
        BothEyesTracked,
        OnlyLeftEyeTracked,
        OnlyRightEyeTracked,
        OneEyeTrackedProbablyLeft,
        OneEyeTrackedProbablyRight,
        OneEyeTrackedUnknownWhich
    }
}

namespace Tobii.EyeTracking.Presentation.Wpf.Controls
{
    /// <summary>
    /// Stand-in for the SDK's track status view: a control that keeps its data provider and the
    /// distances of the track box, and draws nothing.
    /// </summary>
    public class TetTrackStatusControl : System.Windows.Controls.Control
    {
        public ITetClientEvents DataProvider { get; private set; }

        public double MinDistance { get; set; }

        public double MaxDistance { get; set; }

        public void SetDataProvider(ITetClientEvents dataProvider)
        {
            DataProvider = dataProvider;
        }
    }
}
