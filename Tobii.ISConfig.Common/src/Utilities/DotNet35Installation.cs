/*
 * Decides whether .NET Framework 3.5 with at least Service Pack 1 is present and, when it is not,
 * builds the start information for getting it: on Windows 7 and later it enables the NetFx3
 * feature through DISM, on older systems it runs the installer path and arguments given to the
 * constructor. Starting the process is left to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Tobii.ISConfig.Common.Utilities
{
    public class DotNet35Installation
    {
        private const string DotNet35InstalledKeyName = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5";

        private readonly string _installerPath;
        private readonly string _installerArgs;

        public DotNet35Installation(string installerPath, string installerArgs)
        {
            _installerPath = installerPath;
            _installerArgs = installerArgs;
        }

        public bool IsInstalled()
        {
            // A missing key, a missing SP value or one not stored as an integer all yield false,
            // so 3.5 without a service pack counts as not installed.
            using (var key = Registry.LocalMachine.OpenSubKey(DotNet35InstalledKeyName))
            {
                if (key != null)
                {
                    var servicePackRegistryValue = key.GetValue("SP");
                    if (servicePackRegistryValue is int)
                    {
                        return (int)servicePackRegistryValue >= 1;
                    }
                }
            }

            return false;
        }

        public ProcessStartInfo GetInstallStartInfo()
        {
            if (!IsDotNetWindowsFeature())
            {
                return Install();
            }

            return EnableWindowsFeature();
        }

        private static bool IsDotNetWindowsFeature()
        {
            // Windows 7 and later is OS versions 6.1 and up and should support DISM.
            return Environment.OSVersion.Version >= new Version(6, 1);
        }

        private ProcessStartInfo Install()
        {
            return new ProcessStartInfo(_installerPath, _installerArgs);
        }

        private static ProcessStartInfo EnableWindowsFeature()
        {
            // /norestart leaves any needed reboot to the caller, and no console window is
            // requested for dism.
            return new ProcessStartInfo(GetDismPath(), "/online /enable-feature /featurename:NetFx3 /norestart")
                       {
                           CreateNoWindow = true
                       };
        }

        private static string GetDismPath()
        {
            var windowsPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            // A 32-bit process on a 64-bit Windows reaches the native dism only through SysNative.
            var dismPath = Path.Combine(windowsPath, "SysNative", "dism.exe");

            // system32 is the fallback for when SysNative does not exist, as for a 64-bit process
            // or 32-bit Windows; if neither holds dism.exe the FileNotFoundException reaches the
            // caller of GetInstallStartInfo.
            if (!File.Exists(dismPath))
            {
                dismPath = Path.Combine(windowsPath, "system32", "dism.exe");
                if (!File.Exists(dismPath))
                {
                    throw new FileNotFoundException("Unable to locate dism executable");
                }
            }

            return dismPath;
        }
    }
}
