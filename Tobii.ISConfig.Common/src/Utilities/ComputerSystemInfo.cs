/*
 * Serializable record of the host's manufacturer and model, read from the WMI Win32_ComputerSystem
 * class. The data contract uses an empty namespace and a fixed member order, Model then
 * Manufacturer. GetHostComputerSystemInfo runs one WMI query per property, and either value is
 * null when that query fails.
 */
namespace Tobii.ISConfig.Common.Utilities
{
    using System.Linq;
    using System.Management;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "")]
    public class ComputerSystemInfo
    {
        public ComputerSystemInfo()
        {
        }

        public ComputerSystemInfo(string manufacturer, string model)
        {
            this.Manufacturer = manufacturer;
            this.Model = model;
        }

        [DataMember(Order = 0)]
        public string Model { get; set; }

        [DataMember(Order = 1)]
        public string Manufacturer { get; set; }

        public static ComputerSystemInfo GetHostComputerSystemInfo()
        {
            return new ComputerSystemInfo(GetManagementInfo("Manufacturer"), GetManagementInfo("Model"));
        }

        /// <summary>
        /// Compares both fields with ordinal string equality, with two nulls counting as equal.
        /// This is an overload, not an override of object.Equals, and other must be non-null.
        /// </summary>
        public bool Equals(ComputerSystemInfo other)
        {
            return string.Equals(this.Model, other.Model) && string.Equals(this.Manufacturer, other.Manufacturer);
        }

        /// <summary>
        /// Reads the property from the first instance only; returns null when there is no instance,
        /// the property value is null, or WMI throws ManagementException.
        /// </summary>
        private static string GetManagementInfo(string key)
        {
            try
            {
                // A little ugly but less messy than writing it with a while loop
                using (var cs = new ManagementClass("Win32_ComputerSystem"))
                using (var instances = cs.GetInstances())
                {
                    return instances.OfType<ManagementBaseObject>().Select(o => o[key]?.ToString()).FirstOrDefault();
                }
            }
            catch (ManagementException)
            {
                // Probably removed "Windows Management Instrumentation" service
                return null;
            }
        }
    }
}
