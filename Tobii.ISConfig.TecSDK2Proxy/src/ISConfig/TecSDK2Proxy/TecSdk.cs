using Tobii.TecSDK.Client;

namespace Tobii.ISConfig.TecSDK2Proxy
{
	/// <summary>
	/// Implementation of the ITecSdk Interface that should be compatible with 2.5.1 or later.
	/// </summary>
	public sealed class TecSdk : TecSdk2012
	{
		#region ITecSdk Implementation

		/// <summary>
		/// Gets if the connected eye tracker has a calibration stored.
		/// This information is stored in the user profile independent of the eye tracker.
		/// </summary>
		public override bool IsCalibrated
		{
			get { return Settings.CurrentUser.GetProfile().HasCalibration; }
		}

		#endregion
	}
}
