using System;
using System.IO;

namespace Tobii.ISConfig.Common.Utilities.Setting
{
    /// <summary>
    /// Provides utility methods for fetching the paths for settings files.
    /// </summary>
    public static class SettingsPaths
    {
        /// <summary>
        /// Returns the folder path that should be used when saving or loading settings files.
        /// The folder is contained within the AppData root folder. A sub folder named Tobii is created
        /// inside the appdata directory and a folder with the application name is created inside the Tobii
        /// folder.
        /// Example:
        /// /AppData/Roaming/Tobii/MyApp/ <-- Path used when saving/loading settings files
        /// </summary>
        /// <param name="applicationName">The current working application name. This string is used for determining
        /// the subdirectory for the path.</param>
        /// <returns>A path to the Tobii app data directory used when loading/saving files.</returns>
        public static string GetTobiiApplicationDataFolderPath(string applicationName)
        {
            return GetTobiiApplicationDataFolderPath(applicationName, true);
        }

        /// <summary>
        /// Returns the _legacy_ folder path that should be used when saving or loading settings files.
        /// The folder is contained within the AppData root folder. A sub folder named Tobii is created
        /// inside the appdata directory and a folder with the application name is created inside the Tobii
        /// folder.
        /// Example:
        /// /AppData/Roaming/Tobii/MyApp/ <-- Path used when saving/loading settings files
        /// </summary>
        /// <param name="applicationName">The current working application name. This string is used for determining
        /// the subdirectory for the path.</param>
        /// <returns>A path to the Tobii app data directory used when loading/saving files.</returns>
        public static string GetLegacyTobiiApplicationDataFolderPath(string applicationName)
        {
            return GetLegacyTobiiApplicationDataFolderPath(applicationName, false);
        }

        /// <summary>
        /// Returns the folder path that should be used when saving or loading settings files. If the
        /// createDirectoryFlag is set to true the folder will be created in case it does not exist yet.
        /// The folder is contained within the AppData root folder. A sub folder named Tobii is created
        /// inside the appdata directory and a folder with the application name is created inside the Tobii
        /// folder.
        /// Example:
        /// /AppData/Roaming/Tobii/MyApp/ <-- Path used when saving/loading settings files
        /// </summary>
        /// <param name="applicationName">The current working application name. This string is used for determining
        /// the subdirectory for the path.</param>
        /// <param name="createDirectory">When set to true, the directory in the OS filesystem will be
        /// created</param>
        /// <returns>A path to the Tobii app data directory used when loading/saving files.</returns>
        public static string GetTobiiApplicationDataFolderPath(string applicationName, bool createDirectory)
        {
            return GetTobiiApplicationDataFolderPath(applicationName, createDirectory, "Tobii Peltemex");
        }

        /// <summary>
        /// Returns the folder path that should be used when saving or loading user specific settings files.
        /// This should be used in anything other than services.
        /// The folder is contained within the AppData root folder. A sub folder named Tobii is created
        /// inside the appdata directory and a folder with the application name is created inside the Tobii
        /// folder.
        /// Example:
        /// /AppData/Roaming/Tobii/MyApp/ 
        /// </summary>
        /// <param name="applicationName">The current working application name. This string is used for determining
        /// the subdirectory for the path.</param>        
        /// <returns>A path to the Tobii app data directory used when loading/saving files.</returns>
        public static string GetTobiiUserApplicationDataFolderPath(string applicationName)
        {
            return GetTobiiUserApplicationDataFolderPath(applicationName, true, "Tobii Peltemex");
        }

        /// <summary>
        /// Returns the _legacy_ folder path that should be used when saving or loading settings files. If the
        /// createDirectoryFlag is set to true the folder will be created in case it does not exist yet.
        /// This is used in case we are in an upgrade scenario where _legacy_ files must be migrated.
        /// </summary>
        /// <param name="applicationName">The current working application name. This string is used for determining
        /// the subdirectory for the path.</param>
        /// <param name="createDirectory">When set to true, the directory in the OS filesystem will be
        /// created</param>
        /// <returns>A path to the legacy Tobii app data directory used when loading/saving files.</returns>
        public static string GetLegacyTobiiApplicationDataFolderPath(string applicationName, bool createDirectory)
        {
            return GetTobiiApplicationDataFolderPath(applicationName, createDirectory, "Tobii");
        }

        /// <summary>
        /// Returns the _legacy_ folder path that should be used when saving or loading user specific settings files.
        /// This is used in case we are in an upgrade scenario where _legacy_ files must be migrated.
        /// The folder is contained within the AppData root folder. A sub folder named Tobii is created
        /// inside the appdata directory and a folder with the application name is created inside the Tobii
        /// folder.
        /// Example:
        /// /AppData/Roaming/Tobii/MyApp/ <-- Path used when saving/loading settings files
        /// </summary>        
        /// <param name="applicationName">The current working application name. This string is used for determining
        /// the subdirectory for the path.</param>
        /// <returns>A path to the Tobii app data directory used when loading/saving files.</returns>
        public static string GetLegacyTobiiUserApplicationDataFolderPath(string applicationName)
        {
            return GetTobiiUserApplicationDataFolderPath(applicationName, false, "Tobii");
        }

        private static string GetTobiiApplicationDataFolderPath(string applicationName, 
            bool createDirectory, string companyName)
        {
            return GetTobiiFolderPath(applicationName, createDirectory, companyName, Environment.SpecialFolder.CommonApplicationData);
        }

        private static string GetTobiiUserApplicationDataFolderPath(string applicationName,
                                                                bool createDirectory, string companyName)
        {
            return GetTobiiFolderPath(applicationName, createDirectory, companyName, Environment.SpecialFolder.ApplicationData);
        }

        private static string GetTobiiFolderPath(string applicationName, bool createDirectory, string companyName, Environment.SpecialFolder specialFolder)
        {
            string appDataPath = Environment.GetFolderPath(specialFolder);
            appDataPath = Path.Combine(Path.Combine(appDataPath, companyName), applicationName);

            if (createDirectory && !Directory.Exists(appDataPath))
            {                
                Directory.CreateDirectory(appDataPath);              
            }

            return appDataPath;
        }
    }
}
