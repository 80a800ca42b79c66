namespace Tobii.ISConfig.Notifier
{
    using System;
    using System.Threading;
    using TobiiPeltemex.SharedComponents.Application;

    class Startup
    {
        [STAThread]
        static void Main(string[] args)
        {
            Thread.CurrentThread.Name = "Notifier_STAThread";
            new App().RunAsSingleInstance("83F5AC51-2D56-4221-808E-9CD7FA93DFA4", args);
        }
    }
}
