/*
 * Plain holder for the three flags, each defaulting to false.
 */
namespace Tobii.PCEye.ConfigurationGuide.Model
{
    public class ScreenSettings : IScreenSettings
    {
        public bool RequiresLogOff { get; set; }

        public bool HasDisplaySettingsChanged { get; set; }

        public bool HasEyeTrackerChanged { get; set; }
    }
}
