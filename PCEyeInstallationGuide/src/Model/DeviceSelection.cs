/*
 * Holds the chosen device mode as a plain, settable value shared through IDeviceSelection.
 */
using Tobii.ISConfig.Common.Utilities.Setting;

namespace Tobii.PCEye.InstallationGuide.Model
{
    public class DeviceSelection : IDeviceSelection
    {
        public DeviceMode Mode { get; set; }
    }
}
