/*
 * Collects processes to start at shutdown, plus a flag to log off.
 */
using System.Diagnostics;

namespace Tobii.PCEye.ConfigurationGuide.Model
{
    public interface IShutdownActions
    {
        void AddShutdownAction(ProcessStartInfo info);
        bool LogOffUser { get; set; }
        void InvokeShutdownActions();
    }
}
