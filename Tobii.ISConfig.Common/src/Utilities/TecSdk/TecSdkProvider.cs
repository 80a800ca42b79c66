using Tobii.ISConfig.TecSDK.Common;

namespace Tobii.ISConfig.Common.Utilities.TecSdk
{
    /// <summary>
    /// Loads the SDK proxy once, on first use.
    /// </summary>
    public class TecSdkProvider : ITecSdkProvider
    {
        private ITecSdk _tecSdk;

        public ITecSdk TecSdk
        {
            get { return _tecSdk ?? (_tecSdk = TecSdkHelper.LoadSdk()); }
        }

        public bool IsSdkLoaded
        {
            get { return !(TecSdk is TecSdkDummy); }
        }

        public bool IsSdkInstalled
        {
            get { return TecSdkHelper.IsSdkInstalled; }
        }

        public void UnloadSdk()
        {
            if (_tecSdk != null)
            {
                _tecSdk.Disconnect();
            }
        }
    }
}
