/*
 * Snapshot, fixed at construction, of whether a FileElement's product is installed, together with
 * its product code and installed version. All three come from InstallUtils.IsInstalled, called
 * with 0 as its second argument. InstallProcessesCollector reads them to decide on installing and
 * to expand uninstall arguments.
 */
using System;
using Tobii.ISConfig.Common.Utilities.Configuration;

namespace Tobii.ISConfig.Common.Utilities
{
    internal class SoftwareInstallationInfo
    {        
        internal SoftwareInstallationInfo(bool isInstalled, string productInfo, Version installedVersion)
        {
            IsInstalled = isInstalled;
            // The productInfo argument is what ProductCode exposes.
            ProductCode = productInfo;
            InstalledVersion = installedVersion;
        }

        internal static SoftwareInstallationInfo FromFileElement(FileElement element)
        {
            string productCode;
            Version installedVersion;
            return new SoftwareInstallationInfo(InstallUtils.IsInstalled(element, 0, out productCode, out installedVersion), productCode, installedVersion);
        }

        internal bool IsInstalled
        {
            get;
            private set;
        }

        internal string ProductCode
        {
            get;
            private set;
        }

        internal Version InstalledVersion
        {
            get;
            private set;
        }
    }
}
