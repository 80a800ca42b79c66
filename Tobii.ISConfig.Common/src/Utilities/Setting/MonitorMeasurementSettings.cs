using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using TobiiPeltemex.SharedComponents.EyeTrackerDevices;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities.Setting
{
    /// <summary>
    /// This class holds all the measurement values needed for correct
    /// positioning of the eye tracker and the calibration plane. The
    /// distance measurements define the distance from the tracker to the
    /// appropriate positions on the screen.
    /// 
    /// To use this class, first take a class instance and fill in all
    /// required parameters. This describes the measurements needed.
    ///
    /// Example:
    /// 
    /// MonitorMeasurementSettings settings = new MonitorMeasurementSettings();
    /// settings.DistanceBetweenScreenAndTracker = 35.1;
    /// settings.DistanceBetweenScreenLowerEdgeAndTracker = 40.7;
    /// ..etc
    /// settings.ApplyTrackerDefaultPosition(ITX40);
    /// 
    /// MonitorMeasurementSettings contains a number of default positions
    /// for different eye trackers provided by the method
    /// ApplyTrackerDefaultPosition.
    /// </summary>
    [DataContract(Namespace = "")]
    public class MonitorMeasurementSettings : IEquatable<MonitorMeasurementSettings>
    {
        /// <summary>
        /// Returns a collection of default eye tracker positions for the form factor
        /// ergo mount, includable.
        /// </summary>
        private static readonly Dictionary<IntegratedSystemVersion, MonitorMeasurementSettings>
            DefaultEyeTrackerMounting = new Dictionary<IntegratedSystemVersion, MonitorMeasurementSettings>();

        /// <summary>
        /// Returns a collection of default eye tracker positions for the form factors
        /// mobile, mobilemini &amp; slate, includable.
        /// </summary>
        private static readonly Dictionary<IntegratedSystemVersion, MonitorMeasurementSettings>
            DefaultEyeTrackerMountingMobile = new Dictionary<IntegratedSystemVersion, MonitorMeasurementSettings>();

        #region C-tor

        public MonitorMeasurementSettings()
        {
            SetDefaultValues(new StreamingContext());
        }

        /// <summary>
        /// Static constructor
        /// </summary>
        static MonitorMeasurementSettings()
        {
            InitializeEyeTrackerDefaults();
            InitializeEyeTrackerDefaultsMobile();
        }

        [OnDeserializing]
        private void SetDefaultValues(StreamingContext context)
        {
            PhysicalMonitorWidthInMillimeters = 0;
            PhysicalMonitorHeightInMillimeters = 0;
            AngleTrackerStand = 90;
            OffsetMountX = 0;
            OffsetMountY = 0;
            OffsetMountZ = 0;
        }

        #endregion

        #region Properties

        [DataMember(Order = 0)]
        public double PhysicalMonitorWidthInMillimeters { get; set; }

        [DataMember(Order = 1)]
        public double PhysicalMonitorHeightInMillimeters { get; set; }

        [DataMember(Order = 2)]
        public double DistanceBetweenScreenAndTracker { get; set; }

        [DataMember(Order = 3)]
        public double DistanceBetweenScreenLowerEdgeAndTracker { get; set; }

        [DataMember(Order = 4)]
        public double AngleTrackerStand { get; set; }

        [DataMember(Order = 5)]
        public double OffsetMountX { get; set; }

        [DataMember(Order = 6)]
        public double OffsetMountY { get; set; }

        [DataMember(Order = 7)]
        public double OffsetMountZ { get; set; }

        [DataMember(Order = 8)]
        public double AngleMount { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Calculates the tracker position from the current measurements and the modeltype.
        /// </summary>
        public void ApplyTrackerDefaultPosition(IntegratedSystemVersion integratedSystemVersion,
            DeviceMode deviceMode, double estimatedAverageMonitorFrameThickness)
        {
            Log.InfoFormat("Applying default eye tracker position for '{0}' using device mode '{1}'",
                integratedSystemVersion, deviceMode);

            MonitorMeasurementSettings settings = null;

            if (DefaultEyeTrackerMounting.ContainsKey(integratedSystemVersion))
            {
                settings = DefaultEyeTrackerMounting[integratedSystemVersion];
            }
            if (deviceMode == DeviceMode.Mobile || deviceMode == DeviceMode.MobileMini)
            {
                if (DefaultEyeTrackerMountingMobile.ContainsKey(integratedSystemVersion))
                {
                    settings = DefaultEyeTrackerMountingMobile[integratedSystemVersion];
                }
            }

            if (settings != null)
            {
                DistanceBetweenScreenAndTracker = settings.DistanceBetweenScreenAndTracker + estimatedAverageMonitorFrameThickness;
                DistanceBetweenScreenLowerEdgeAndTracker = settings.DistanceBetweenScreenLowerEdgeAndTracker;
                AngleMount = settings.AngleMount;
            }
        }

        /// <summary>
        /// Checks for the values of the current parameters and
        /// compares it to the values of the other.
        /// </summary>
        /// <param name="other">The measurement set to compare against.</param>
        /// <returns>Returns whether or not both MonitorMeasurements are equal or not.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Double.TryParse(System.String,System.Double@)",
            Justification = "These are filled before being used. If they fail parsing, they are set to default values at class init.")]
        public bool Equals(MonitorMeasurementSettings other)
        {
            return other != null &&
                   PhysicalMonitorWidthInMillimeters.Equals(other.PhysicalMonitorWidthInMillimeters) &&
                   PhysicalMonitorHeightInMillimeters.Equals(other.PhysicalMonitorHeightInMillimeters) &&
                   DoubleCompare(DistanceBetweenScreenAndTracker, other.DistanceBetweenScreenAndTracker) &&
                   DoubleCompare(DistanceBetweenScreenLowerEdgeAndTracker, other.DistanceBetweenScreenLowerEdgeAndTracker) &&
                   DoubleCompare(AngleTrackerStand, other.AngleTrackerStand) &&
                   DoubleCompare(OffsetMountX, other.OffsetMountX) &&
                   DoubleCompare(OffsetMountY, other.OffsetMountY) &&
                   DoubleCompare(OffsetMountZ, other.OffsetMountZ) &&
                   DoubleCompare(AngleMount, other.AngleMount);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initialize the lookup table for all known eye tracker positions.
        /// </summary>
        private static void InitializeEyeTrackerDefaults()
        {
            MonitorMeasurementSettings itx40 = new MonitorMeasurementSettings
                                                   {
                                                       DistanceBetweenScreenAndTracker = 45,          // GBNR FC1a
                                                       DistanceBetweenScreenLowerEdgeAndTracker = 0,  // GBNR FC1a
                                                       AngleMount = 22                                // GBNR FC1a
                                                   };
            MonitorMeasurementSettings itx30 = new MonitorMeasurementSettings
                                                   {
                                                       DistanceBetweenScreenAndTracker = 13.84,         // GBNR FC1a
                                                       DistanceBetweenScreenLowerEdgeAndTracker = 8.38, // GBNR FC1a
                                                       AngleMount = 20                                  // GBNR FC1a
                                                   };
            MonitorMeasurementSettings tx96OrMown = new MonitorMeasurementSettings
                                                        {
                                                            DistanceBetweenScreenAndTracker = 8,          // GBM VT3a
                                                            DistanceBetweenScreenLowerEdgeAndTracker = 6.5, // GBM VT3a
                                                            AngleMount = 20                               // GBM VT3a
                                                        };
            MonitorMeasurementSettings tx60 = new MonitorMeasurementSettings
                                                  {
                                                      DistanceBetweenScreenAndTracker = 4.1,          // GBM VT3a
                                                      DistanceBetweenScreenLowerEdgeAndTracker = 5.8, // GBM VT3a
                                                      AngleMount = 20                                 // GBM VT3a
                                                  };


            // Define the defaults for the eye tracker mount devices
            DefaultEyeTrackerMounting.Add(IntegratedSystemVersion.ITX30, itx30);
            DefaultEyeTrackerMounting.Add(IntegratedSystemVersion.ITX40, itx40);
            DefaultEyeTrackerMounting.Add(IntegratedSystemVersion.TX60, tx60);
            DefaultEyeTrackerMounting.Add(IntegratedSystemVersion.Tx96Or120Mown, tx96OrMown);
        }

        /// <summary>
        /// Initializes the default values for the eye trackers using the
        /// mobile or slate formfactor.
        /// </summary>
        private static void InitializeEyeTrackerDefaultsMobile()
        {
            // Define the defaults for the eye tracker mount devices
            MonitorMeasurementSettings itx30 = new MonitorMeasurementSettings
                                                   {
                                                       DistanceBetweenScreenAndTracker = 15.8,            // GBNR FC3a
                                                       DistanceBetweenScreenLowerEdgeAndTracker = 41.3,   // GBNR FC3a
                                                       AngleMount = 20                                    // GBNR FC3a
                                                   };
            
            MonitorMeasurementSettings tx60 = new MonitorMeasurementSettings
                                                  {
                                                      DistanceBetweenScreenAndTracker = 7,
                                                      DistanceBetweenScreenLowerEdgeAndTracker = 32.5,
                                                      AngleMount = 20
                                                  };

            DefaultEyeTrackerMountingMobile.Add(IntegratedSystemVersion.ITX30, itx30);
            DefaultEyeTrackerMountingMobile.Add(IntegratedSystemVersion.TX60, tx60);
        }

        /// <summary>
        /// Does a compare between two doubles to see if the values are
        /// the same.
        /// </summary>
        /// <param name="d1">The first double</param>
        /// <param name="d2">The second double</param>
        /// <returns>True when both values are equal.</returns>
        private static bool DoubleCompare(double d1, double d2)
        {
            return d1.Equals(d2);
        }

        #endregion

    }
}
