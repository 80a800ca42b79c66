/*
 * Describes one display configuration, identified by its primary display ID and device name,
 * together with the monitor measurements saved for it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Tobii.ISConfig.Common.Utilities.Setting
{
    [DataContract(Namespace = "")]
    public class SystemSetup
    {
        public SystemSetup()
        {
            SetDefaultValues(new StreamingContext());
        }

        #region Properties

        [DataMember(Order = 0)]
        public string PrimaryDisplayId { get; set; }
        [DataMember(Order = 1)]
        public string PrimaryDeviceName { get; set; }

        [DataMember(Order = 2)]
        public List<string> DisplayIds { get; set; }

        [DataMember(Order = 3)]
        public string EyeTrackedMonitorDeviceName { get; set; }

        [DataMember(Order = 4)]
        public MonitorMeasurementSettings MeasurementSettings { get; set; }

        public bool IsKnownSetup
        {
            get
            {
                // Requires a positive physical width and height and a non-empty tracked monitor
                // name; a fresh instance, with zero sizes and an empty name, gives false.
                return (MeasurementSettings != null && 
                        MeasurementSettings.PhysicalMonitorWidthInMillimeters > 0 && 
                        MeasurementSettings.PhysicalMonitorHeightInMillimeters > 0 &&
                        !string.IsNullOrEmpty(EyeTrackedMonitorDeviceName));
            }
        }

        public string Identifier
        {
            // With the defaults both parts are empty, so the identifier is just ", "; lookups in
            // SystemSetupSettings compare this string exactly.
            get { return this.PrimaryDisplayId + ", " + this.PrimaryDeviceName; }
        }

        #endregion

        /// <summary>
        /// Also runs on deserialization, so a stored setup lacking DisplayIds or
        /// MeasurementSettings gets an empty list and default measurements instead of null.
        /// </summary>
        [OnDeserializing]
        private void SetDefaultValues(StreamingContext context)
        {            
            EyeTrackedMonitorDeviceName = string.Empty;            
            PrimaryDisplayId = string.Empty;
            PrimaryDeviceName = string.Empty;
            DisplayIds = new List<string>();
            MeasurementSettings = new MonitorMeasurementSettings();
        }
    }
}
