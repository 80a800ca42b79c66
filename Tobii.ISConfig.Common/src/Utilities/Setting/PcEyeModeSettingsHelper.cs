namespace Tobii.ISConfig.Common.Utilities.Setting
{
    /// <summary>
    /// Convenience methods for reading/writing PCEye mode settings.
    /// </summary>
    public static class PcEyeModeSettingsHelper
    {
        /// <summary>
        /// Retrieves the PCEye device mode settings. The settings are retrieved from the file specified
        /// with the help of the application name and file name. If the file can not be read, the
        /// provided fallback value is returned.
        /// </summary>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <param name="defaultValue">The settings instance to use if the file can not be read.</param>        
        /// <returns>PcEyeModeSettings object with saved or default settings.</returns>
        public static PcEyeModeSettings TryGetSettings(string applicationName, string fileName, PcEyeModeSettings defaultValue)
        {
            return SettingsHelper<PcEyeModeSettings>.TryGetSettings(applicationName, fileName, defaultValue);
        }

        /// <summary>
        /// Retrieves the settings for the specified file name and application.
        /// </summary>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <returns>PcEyeModeSettings object with saved settings or a new instance.</returns>
        public static PcEyeModeSettings GetSettings(string applicationName, string fileName)
        {
            return SettingsHelper<PcEyeModeSettings>.GetSettings(applicationName, fileName);
        }

        /// <summary>
        /// Saves the specified settings to the specified file name under the current user's
        /// settings directory.
        /// </summary>
        /// <param name="settings">The settings instance to save.</param>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        public static void SaveSettings(PcEyeModeSettings settings, string applicationName, string fileName)
        {
            SettingsHelper<PcEyeModeSettings>.SaveSettings(settings, applicationName, fileName);
        }
    }
}
