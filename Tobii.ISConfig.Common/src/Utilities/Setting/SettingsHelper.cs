using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Tobii.ISConfig.Common.Utilities.Serialization;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities.Setting
{
    /// <summary>
    /// Helper class for loading and saving settings.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix",
        Justification = "SettingsHelper<{0}> is more appropriate naming here.")]
    public class SettingsHelper<T> where T : new()
    {
        /// <summary>
        /// Retrieves the settings. The settings are retrieved from the file specified
        /// with the help of the application name and file name. If the file can not be read, the
        /// provided fallback value is returned.
        /// </summary>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <param name="defaultValue">The settings instance to use if the file can not be read.</param>        
        /// <returns>T object with saved settings or default value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Used for leagacy...and fallback.")]
        public static T TryGetSettings(string applicationName, string fileName, T defaultValue)
        {
            return TryGetSettings(applicationName, fileName, false, defaultValue);
        }

        /// <summary>
        /// Retrieves the settings. The settings are retrieved from the file specified
        /// with the help of the application name and file name. If the file can not be read, the
        /// provided fallback value is returned.
        /// </summary>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <param name="userScope">Flag that controls if we should use user specific values, or ones from application data folder.</param>
        /// <param name="defaultValue">The settings instance to use if the file can not be read.</param>        
        /// <returns>T object with saved settings or default value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Used for leagacy...and fallback.")]
        public static T TryGetSettings(string applicationName, string fileName, bool userScope, T defaultValue)
        {
            try
            {
                return GetSettings(applicationName, fileName, userScope);
            }
            catch
            {
                // Failed. Use defaultValue instead.
                return defaultValue;
            }
        }

        /// <summary>
        /// Retrieves the settings for the specified file name and application name.
        /// </summary>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <returns>T object with saved settings or new instance.</returns>
        public static T GetSettings(string applicationName, string fileName)
        {
            return GetSettings(applicationName, fileName, false);
        }

        /// <summary>
        /// Retrieves the settings for the specified file name and application name.
        /// </summary>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <param name="userScope">Flag that controls if we should use user specific values, or ones from application data folder.</param>
        /// <returns>T object with saved settings or new instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static T GetSettings(string applicationName, string fileName, bool userScope)
        {
            T settings = new T();
            string filePath = string.Empty;

            try
            {
                filePath = GetFilePath(applicationName, fileName, userScope);

                if (File.Exists(filePath))
                {
                    settings = SerializationHelper.Deserialize<T>(filePath);
                }
                else
                {
                    // Try Legacy directory
                    filePath = GetLegacyFilePath(applicationName, fileName, userScope);
                    if (File.Exists(filePath))
                    {
                        settings = SerializationHelper.Deserialize<T>(filePath);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Failed to read file: " + filePath, e);
                throw;
            }

            return settings;
        }

        /// <summary>
        /// Saves the specified settings to the specified file name under the current user's
        /// settings directory.
        /// </summary>
        /// <param name="settings">The settings instance to save.</param>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>        
        public static void SaveSettings(T settings, string applicationName, string fileName)
        {
            SaveSettings(settings, applicationName, fileName, false);
        }

        /// <summary>
        /// Saves the specified settings to the specified file name under the current user's
        /// settings directory.
        /// </summary>
        /// <param name="settings">The settings instance to save.</param>
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <param name="userScope">Flag that controls if we should use user specific values, or ones from application data folder.</param>        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void SaveSettings(T settings, string applicationName, string fileName, bool userScope)
        {
            string filePath = string.Empty;
            try
            {
                filePath = GetFilePath(applicationName, fileName, userScope);

                Log.Info("Saving file: " + filePath);                
                SerializationHelper.Serialize(settings, filePath);
            }
            catch (Exception e)
            {
                Log.Error("Faile to save settings file: " + filePath, e);
                throw;
            }
        }

        /// <summary>
        /// Returns the file path for the file to use when saving/reading.
        /// </summary>        
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <param name="userScope">Flag that controls if we should use user specific values, or ones from application data folder.</param>
        /// <returns>A full path to where the file is saved.</returns>
        private static string GetFilePath(string applicationName, string fileName, bool userScope)
        {
            return Path.Combine(userScope ?
                SettingsPaths.GetTobiiUserApplicationDataFolderPath(applicationName) :
                SettingsPaths.GetTobiiApplicationDataFolderPath(applicationName), fileName);
        }

        /// <summary>
        /// Returns the _legacy_ file path for the file to use when saving/reading.
        /// </summary>        
        /// <param name="applicationName">Application name used to resolve the settings file location.</param>
        /// <param name="fileName">The settings file name.</param>
        /// <param name="userScope">Flag that controls if we should use user specific values, or ones from application data folder.</param>
        /// <returns>A full path to where the file is saved.</returns>
        private static string GetLegacyFilePath(string applicationName, string fileName, bool userScope)
        {
            return Path.Combine(userScope ?
                SettingsPaths.GetLegacyTobiiUserApplicationDataFolderPath(applicationName) :
                SettingsPaths.GetLegacyTobiiApplicationDataFolderPath(applicationName), fileName);
        }
    }
}
