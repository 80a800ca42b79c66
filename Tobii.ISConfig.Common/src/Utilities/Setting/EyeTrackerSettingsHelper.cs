namespace Tobii.ISConfig.Common.Utilities.Setting
{
    public static class EyeTrackerSettingsHelper
    {
        /// <summary>
        /// Retrieves the EyeTracker settings. The settings are retrieved from the file specified
        /// with the help of the application name and file name. If the file can not be read, the
        /// provided fallback value is returned.
        /// </summary>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <param name="defaultValue">The settings instance to use if the file can not be read.</param>        
        /// <returns>EyeTrackerSettings object with saved or default settings.</returns>
        public static EyeTrackerSettings TryGetSettings(string applicationName, string fileName, EyeTrackerSettings defaultValue)
        {
            return SettingsHelper<EyeTrackerSettings>.TryGetSettings(applicationName, fileName, defaultValue);
        }

        /// <summary>
        /// Retrieves the settings for the specified application and file name.
        /// </summary>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <returns>EyeTrackerSettings object with saved settings or a new instance.</returns>
        public static EyeTrackerSettings GetSettings(string applicationName, string fileName)
        {
            return SettingsHelper<EyeTrackerSettings>.GetSettings(applicationName, fileName);
        }

        /// <summary>
        /// Saves the specified settings to the specified file name under the current user's
        /// settings directory.
        /// </summary>
        /// <param name="settings">The settings instance to save.</param>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        public static void SaveSettings(EyeTrackerSettings settings, string applicationName, string fileName)
        {
            SettingsHelper<EyeTrackerSettings>.SaveSettings(settings, applicationName, fileName);
        }
    }
}
