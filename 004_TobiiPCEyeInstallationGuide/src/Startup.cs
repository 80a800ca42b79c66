using System.Threading;
using TobiiPeltemex.SharedComponents.Application;

namespace Tobii.PCEye.InstallationGuide
{
	class Startup
	{
		[System.STAThreadAttribute()]
		static void Main(string[] args)
		{
			Thread.CurrentThread.Name = "PCEyeInstallationGuide_STAThread";

			new App().RunAsSingleInstance("7167D5FF-A80A-4BB9-83C2-FD24FA20F9AF", args);
		}
	}
}
