/*
 * Exposes an SDK object, flags for whether it is loaded or installed, and a call to unload it.
 */
namespace Tobii.ISConfig.Common.Utilities.TecSdk
{
    public interface ITecSdkProvider
    {
        Tobii.ISConfig.TecSDK.Common.ITecSdk TecSdk { get; }

        bool IsSdkLoaded { get; }

        bool IsSdkInstalled { get; }

        void UnloadSdk();
    }
}
