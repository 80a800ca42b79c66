/*
 * Entry point: names the STA main thread, then runs App as a single instance keyed by
 * UniqueId.InstallationGuide, passing args.
 */
using System.Threading;
using Tobii.ISConfig.Common.Utilities.SingleInstanceApplication;
using TobiiPeltemex.SharedComponents.Application;

namespace Tobii.PCEye.InstallationGuide
{
	class Startup
	{
		[System.STAThreadAttribute()]
		static void Main(string[] args)
		{
			Thread.CurrentThread.Name = "PCEyeInstallationGuide_STAThread";

			new App().RunAsSingleInstance(UniqueId.InstallationGuide, args);
		}
	}
}
