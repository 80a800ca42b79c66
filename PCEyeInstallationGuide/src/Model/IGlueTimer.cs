/*
 * Contract for a pausable countdown that reports remaining-time changes and signals when it
 * reaches zero.
 */
using System;

namespace Tobii.PCEye.InstallationGuide.Model
{
    public interface IGlueTimer
    {
        event EventHandler<EventArgs> TimeLeftChanged;
        event EventHandler<EventArgs> Ended;

        void Start();
        void Paus();
        void Reset();

        bool IsStarted { get; }
        TimeSpan TimeLeft { get; }
    }
}
