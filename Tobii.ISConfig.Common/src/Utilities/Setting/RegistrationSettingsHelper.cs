namespace Tobii.ISConfig.Common.Utilities.Setting
{
    /// <summary>
    /// Convenience methods for reading/writing registration settings.
    /// </summary>
    public static class RegistrationSettingsHelper
    {
        /// <summary>
        /// Retrieves the registration settings. The settings are retrieved from the file specified
        /// with the help of the application name and file name. If the file can not be read, the
        /// provided fallback value is returned.
        /// </summary>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <param name="defaultValue">The settings instance to use if the file can not be read.</param>
        /// <returns>RegistrationSettings object with saved or default settings.</returns>
        public static RegistrationSettings TryGetSettings(string applicationName, string fileName, RegistrationSettings defaultValue)
        {
            return SettingsHelper<RegistrationSettings>.TryGetSettings(applicationName, fileName, true, defaultValue);
        }

        /// <summary>
        /// Saves the specified settings to the specified file name under the current user's
        /// settings directory.
        /// </summary>
        /// <param name="settings">The settings instance to save.</param>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        public static void SaveSettings(RegistrationSettings settings, string applicationName, string fileName)
        {
            SettingsHelper<RegistrationSettings>.SaveSettings(settings, applicationName, fileName, true);
        }
    }
}
