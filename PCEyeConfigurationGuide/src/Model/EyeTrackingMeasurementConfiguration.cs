/*
 * Holds the list of known eye-tracking hosts read from configuration and answers lookups for a
 * given computer system by comparing each host's ComputerSystemInfo with Equals.
 * IsKnownComputerSystem uses Any, while the name and monitor-measurement lookups share a private
 * helper and return null when no host matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.Setting;

namespace Tobii.PCEye.ConfigurationGuide.Model
{
    [DataContract(Namespace="")]
    public class EyeTrackingMeasurementConfiguration
    {
        public EyeTrackingMeasurementConfiguration()
        {
            // Starts with an empty list so lookups on an instance built with new find no hosts
            // instead of failing.
            KnownEyeTrackingHosts = new List<EyeTrackingHostInfo>();
        }

        [DataMember]
        public List<EyeTrackingHostInfo> KnownEyeTrackingHosts { get; set; }

        public bool IsKnownComputerSystem(ComputerSystemInfo computerSystemInfo)
        {
            return KnownEyeTrackingHosts.Any(h => h.ComputerSystemInfo.Equals(computerSystemInfo));
        }

        public string GetKnownDeviceName(ComputerSystemInfo computerSystemInfo)
        {
            var hostInfo = GetKnownHostInfo(computerSystemInfo);
            return hostInfo == null ? null : hostInfo.Name;
        }

        public MonitorMeasurementSettings GetMonitorMeasurement(ComputerSystemInfo computerSystemInfo)
        {
            var hostInfo = GetKnownHostInfo(computerSystemInfo);
            return hostInfo == null ? null : hostInfo.MonitorMeasurement;
        }

        private EyeTrackingHostInfo GetKnownHostInfo(ComputerSystemInfo computerSystemInfo)
        {
            // SingleOrDefault gives null for no match and throws if two or more hosts match.
            return KnownEyeTrackingHosts.SingleOrDefault(h => h.ComputerSystemInfo.Equals(computerSystemInfo));
        }
    }
}
