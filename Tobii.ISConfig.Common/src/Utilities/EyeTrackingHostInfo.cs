/*
 * Data contract grouping a host's name, computer system information and monitor measurement
 * settings, serialized in that order with an empty namespace.
 */
using System.Runtime.Serialization;

using Tobii.ISConfig.Common.Utilities.Setting;


namespace Tobii.ISConfig.Common.Utilities
{
    [DataContract(Namespace = "")]
    public class EyeTrackingHostInfo
    {
        [DataMember(Order = 0)]
        public string Name { get; set; }

        [DataMember(Order = 1)]
        public ComputerSystemInfo ComputerSystemInfo { get; set; }

        [DataMember(Order = 2)]
        public MonitorMeasurementSettings MonitorMeasurement { get; set; }
    }
}
