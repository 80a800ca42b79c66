/*
 * Gathers fixed names used across the tools into nested static classes: company and folder names,
 * settings file names, event source names and executable names. Only Paths does work at run time.
 * It reads install locations from a machine-wide registry key on every access and caches nothing.
 */
namespace Tobii.ISConfig.Common.Utilities
{
    public static class NameHelper
    {
        public const string CompanyName = "Tobii Peltemex";
        public const string LegacyCompanyName = "Tobii";
        public const string ConfigurationGuideSettingsFolderName = "PCEye Configuration Guide";

        /// <summary>
        /// The location registry key.
        /// </summary>
        private const string LocationRegistryKey = @"SOFTWARE\Tobii\ISConfig";

        /// <summary>
        /// The PCEyeConfigurationGuide location registry value name.
        /// </summary>
        private const string ConfigurationGuideLocationRegistryValueName = "TobiiConfigurationGuidePath";

        /// <summary>
        /// The Notifier location registry value name.
        /// </summary>
        private const string NotifierLocationRegistryValueName = "TobiiNotifierPath";

        /// <summary>
        /// Both properties share GetPath and differ only in which value name they read under the
        /// same key.
        /// </summary>
        public static class Paths
        {
            /// <summary>
            /// Gets the PCEye Configuration Guide Path from the registry.
            /// </summary>
            public static string ConfigurationGuidePath
            {
                get
                {
                    return GetPath(ConfigurationGuideLocationRegistryValueName);
                }
            }

            /// <summary>
            /// Gets the Notifier Path from the registry.
            /// </summary>
            public static string NotifierPath
            { 
                get
                {
                    return GetPath(NotifierLocationRegistryValueName);
                }
            }

            /// <summary>
            /// Returns an empty string when the key is missing. Returns null when the key exists
            /// but the value is absent or is not a string, such as a DWORD, because of the as cast.
            /// </summary>
            private static string GetPath(string registryValueName)
            {
                var path = string.Empty;

                // OpenSubKey opens the key read-only, and the using block closes the handle. A
                // 32-bit process is shown the registry's 32-bit view of this path under WOW64
                // redirection.
                using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(LocationRegistryKey))
                {
                    if (key != null)
                    {
                        path = key.GetValue(registryValueName) as string;
                    }
                }

                return path;
            }
        }

        public static class EventSource
        {
            public const string Notifier = "Tobii Notifier";
            public const string ConfigurationGuide = "PCEye Configuration Guide";
        }

        public static class Files
        {
            public const string RegistrationSettingsFileName = "RegistrationSettings.xml";
            public const string EyeTrackerSettingsFileName = "EyeTrackerSettings.xml";
            public const string SystemSetupSettingsFileName = "SystemSetupSettings.xml";
            public const string PcEyeModeSettingsFileName = "PcEyeModeSettings.xml";
        }

        /// <summary>
        /// These are executable file names, including the .exe extension.
        /// </summary>
        public static class TecClientName
        {
            public const string Notifier = "Notifier.exe";
            public const string ConfigurationGuide = "PCEyeConfigurationGuide.exe";
        }
    }
}
