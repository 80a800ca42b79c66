namespace Tobii.ISConfig.Notifier
{
    using System;
    using System.Threading;
    using Common.Utilities.SingleInstanceApplication;
    using TobiiPeltemex.SharedComponents.Application;

    class Startup
    {
        [STAThread]
        static void Main(string[] args)
        {
            Thread.CurrentThread.Name = "Notifier_STAThread";
            new App().RunAsSingleInstance(UniqueId.Notifier, args);
        }
    }
}
