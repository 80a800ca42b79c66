/*
 * Supplies the eye-tracking measurement configuration of known hosts.
 */
namespace Tobii.PCEye.ConfigurationGuide.Model
{
    public interface IMeasurementConfigurationProvider
    {
        EyeTrackingMeasurementConfiguration GetConfiguration();
    }
}
