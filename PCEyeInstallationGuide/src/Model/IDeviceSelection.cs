/*
 * Contract for the shared device mode that guide pages read and update.
 */
using Tobii.ISConfig.Common.Utilities.Setting;

namespace Tobii.PCEye.InstallationGuide.Model
{
    public interface IDeviceSelection
    {
        DeviceMode Mode { get; set; }
    }
}
