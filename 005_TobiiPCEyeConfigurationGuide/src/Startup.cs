using System;
using System.Threading;
using TobiiPeltemex.SharedComponents.Application;

namespace Tobii.PCEye.ConfigurationGuide
{
    internal class Startup
    {
        [STAThread]
        private static void Main(string[] args)
        {
            System.Threading.Thread.CurrentThread.Name = "Tobii_PCEye_ConfigurationGuide_STAThread";

            new App().RunAsSingleInstance("21E75FA3-A721-429D-BDAA-610D4AED6BE6", args);
        }
    }
}
