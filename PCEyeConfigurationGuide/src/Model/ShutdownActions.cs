/*
 * Queues ProcessStartInfo entries and starts them in the order added when InvokeShutdownActions
 * runs, then logs the user off if LogOffUser is set.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Tobii.PCEye.ConfigurationGuide.Model
{
    public class ShutdownActions : IShutdownActions
    {
        private readonly IList<ProcessStartInfo> _shutdownActions = new List<ProcessStartInfo>();

        public void AddShutdownAction(ProcessStartInfo info)
        {
            _shutdownActions.Add(info);
        }

        public bool LogOffUser { get; set; }

        public void InvokeShutdownActions()
        {
            foreach (var info in _shutdownActions)
            {
                Process.Start(info);
            }

            if (LogOffUser)
            {
                // Runs after the queued processes are started but not awaited; shutdown -l logs
                // off the current Windows user.
                Process.Start("shutdown", "-l");
            }
        }
    }
}
