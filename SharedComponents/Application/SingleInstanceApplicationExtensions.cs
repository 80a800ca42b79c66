using System;
using System.IO;
using System.Threading;
using TobiiPeltemex.SharedComponents.Logging;

namespace TobiiPeltemex.SharedComponents.Application
{
    public static class SingleInstanceApplicationExtensions
    {
        /// <summary>
        /// Runs the application unless a process that holds the same id runs it already; in that
        /// case the arguments are handed to that process and this call returns at once.
        /// </summary>
        public static int RunAsSingleInstance(this ISingleInstanceApplication application, string id, string[] args)
        {
            bool createdNew;
            using (var mutex = new Mutex(true, id, out createdNew))
            {
                if (!createdNew)
                {
                    Log.Info("Another instance is running; handing over the arguments.");
                    try
                    {
                        ArgumentInputDispatcher.Send(id, args);
                    }
                    catch (Exception e) when (e is TimeoutException || e is IOException)
                    {
                        Log.Warn("The running instance did not take the arguments", e);
                    }

                    return 0;
                }

                try
                {
                    using (var dispatcher = new ArgumentInputDispatcher(id))
                    {
                        application.InitializeArgumentInputDispatching(dispatcher);
                        return application.Run();
                    }
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }
    }
}
