/*
 * Entry point that names the STA thread and runs the application as a single instance, handing the
 * command-line arguments over.
 */
using System;
using System.Threading;
using Tobii.ISConfig.Common.Utilities.SingleInstanceApplication;
using TobiiPeltemex.SharedComponents.Application;

namespace Tobii.PCEye.ConfigurationGuide
{
    internal class Startup
    {
        [STAThread]
        private static void Main(string[] args)
        {
            System.Threading.Thread.CurrentThread.Name = "Tobii_PCEye_ConfigurationGuide_STAThread";

            // UniqueId.ConfigurationGuide identifies this application across instances.
            new App().RunAsSingleInstance(UniqueId.ConfigurationGuide, args);
        }
    }
}
