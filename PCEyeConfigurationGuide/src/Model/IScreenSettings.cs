/*
 * Flags for a needed log-off and for display or eye-tracker changes.
 */
namespace Tobii.PCEye.ConfigurationGuide.Model
{
    public interface IScreenSettings
    {
        bool RequiresLogOff { get; set; }

        bool HasDisplaySettingsChanged { get; set; }

        bool HasEyeTrackerChanged { get; set; }
    }
}
