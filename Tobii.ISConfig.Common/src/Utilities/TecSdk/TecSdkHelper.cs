using System;
using System.Linq;
using Tobii.ISConfig.TecSDK.Common;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities.TecSdk
{
    public static class TecSdkHelper
    {
        // Newest SDK first: the newer proxy needs SDK 2.5.1 or later, the older one the SDK before it.
        private static readonly TecSdkPackage[] Packages =
        {
            new TecSdkPackage("Tobii.EyeTracking", "Tobii.ISConfig.TecSDK2Proxy", "Tobii.ISConfig.TecSDK2Proxy.TecSdk"),
            new TecSdkPackage("Tobii.TecSDK", "Tobii.ISConfig.TecSDKProxy", "Tobii.ISConfig.TecSDKProxy.TecSdk")
        };

        public static bool IsSdkInstalled
        {
            get { return Packages.Any(package => package.IsInstalled); }
        }

        /// <summary>
        /// Creates the proxy of the newest installed SDK that loads; TecSdkDummy when there is none.
        /// </summary>
        public static ITecSdk LoadSdk()
        {
            foreach (var package in Packages.Where(package => package.IsInstalled))
            {
                try
                {
                    Log.Info("Loading " + package.ProxyAssemblyName + " for the installed " + package.SdkAssemblyName);
                    return package.CreateTecSdk();
                }
                catch (Exception e)
                {
                    Log.Error("Failed to load " + package.ProxyAssemblyName, e);
                }
            }

            Log.Info("No eye tracking SDK is installed.");
            return new TecSdkDummy();
        }
    }
}
