using System;
using System.Threading;
using Microsoft.Win32;
using Tobii.ISConfig.Common.Utilities.Configuration;

namespace Tobii.ISConfig.Common.Utilities
{
    public static class InstallUtils
    {
        private static readonly string[] UninstallKeyNames =
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        // Held by the Windows Installer while it runs an installation.
        private const string WindowsInstallerExecuteMutexName = @"Global\_MSIExecute";

        /// <summary>
        /// Looks for the element's product among the installed programs of the Windows uninstall
        /// registry key, first under the name at nameIndex (0 is the display name, n the n-th
        /// alternate name), then under the names after it. The product code is the name of the
        /// program's key, the version its DisplayVersion.
        /// </summary>
        public static bool IsInstalled(FileElement element, int nameIndex, out string productCode, out Version installedVersion)
        {
            productCode = null;
            installedVersion = null;
            if (element == null || nameIndex > element.AlternateNames.Count)
            {
                return false;
            }

            var name = nameIndex == 0 ? element.DisplayName : element.AlternateNames[nameIndex - 1].DisplayName;
            return IsInstalled(name, out productCode, out installedVersion)
                || IsInstalled(element, nameIndex + 1, out productCode, out installedVersion);
        }

        public static Version ParseVersion(string version)
        {
            Version parsed;
            return Version.TryParse(version, out parsed) ? parsed : new Version(0, 0);
        }

        /// <summary>
        /// Waits until no Windows Installer installation runs; false when one still runs at the timeout.
        /// </summary>
        public static bool WaitUntilWindowsInstallerServiceIsAvailable(TimeSpan timeout)
        {
            Mutex mutex;
            if (!Mutex.TryOpenExisting(WindowsInstallerExecuteMutexName, out mutex))
            {
                return true;
            }

            using (mutex)
            {
                try
                {
                    if (!mutex.WaitOne(timeout))
                    {
                        return false;
                    }
                }
                catch (AbandonedMutexException)
                {
                    // The installer ended without releasing it; the mutex is ours now.
                }

                mutex.ReleaseMutex();
                return true;
            }
        }

        private static bool IsInstalled(string displayName, out string productCode, out Version installedVersion)
        {
            foreach (var uninstallKeyName in UninstallKeyNames)
            {
                using (var uninstallKey = Registry.LocalMachine.OpenSubKey(uninstallKeyName))
                {
                    if (uninstallKey == null)
                    {
                        continue;
                    }

                    foreach (var productKeyName in uninstallKey.GetSubKeyNames())
                    {
                        using (var productKey = uninstallKey.OpenSubKey(productKeyName))
                        {
                            if (productKey != null && string.Equals(productKey.GetValue("DisplayName") as string, displayName, StringComparison.OrdinalIgnoreCase))
                            {
                                productCode = productKeyName;
                                installedVersion = ParseVersion(productKey.GetValue("DisplayVersion") as string);
                                return true;
                            }
                        }
                    }
                }
            }

            productCode = null;
            installedVersion = null;
            return false;
        }
    }
}
