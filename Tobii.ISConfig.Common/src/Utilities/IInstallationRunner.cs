using System;

namespace Tobii.ISConfig.Common.Utilities
{
    public interface IInstallationRunner
    {
        /// <summary>
        /// Occurs when install has started.
        /// </summary>
        event EventHandler<InstallEventArgs> InstallStarted;

        /// <summary>
        /// Occurs when any install process has started .
        /// </summary>
        event EventHandler<InstallProcessStartedEventArgs> InstallProcessStarted;

        /// <summary>
        /// Occurs when install was cancelled.
        /// </summary>
        event EventHandler<InstallEventArgs> InstallCancelled;

        /// <summary>
        /// Event when the installation completed.
        /// </summary>
        event EventHandler<InstallEventArgs> InstallCompleted;

        /// <summary>
        /// Occurs when progress has changed.
        /// </summary>
        event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Occurs when an installer files was not found.
        /// </summary>
        event EventHandler<InstallerFileNotFoundEventArgs> InstallerFileNotFound;

        /// <summary>
        /// Occurs when one of the installation procecess failed to start.
        /// </summary>
        event EventHandler<EventArgs> InstallationIncomplete;

        /// <summary>
        /// Occurs when the Windows Installer service is blocked by another installation happening
        /// </summary>
        event EventHandler<EventArgs> WindowsInstallerServiceBusy;

        /// <summary>
        /// Occurs when the Windows Installer service is still busy while trying to close it (process not responding)
        /// </summary>
        event EventHandler<EventArgs> CancelInstallationWindowsInstallerServiceBusyTimeout;

        /// <summary>
        /// Indicates that we are currently waiting for a process to close before continuing with the installation
        /// </summary>
        event EventHandler<WaitingForProcessToExitEventArgs> WaitingForProcessToExit;

        /// <summary>
        /// Gets whether the application is currently running an installation or not.
        /// </summary>
        bool IsInstalling { get; }

        /// <summary>
        /// Gets whether the application needs a reboot.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is reboot required; otherwise, <c>false</c>.
        /// </value>
        bool IsRebootRequired { get; }

        /// <summary>
        /// Gets or sets the current progress.
        /// </summary>
        /// <value>
        /// The current progress.
        /// </value>
        double CurrentProgress { get; set; }

        /// <summary>
        /// Starts the installation process.
        /// </summary>
        void StartInstallationProcess();

        /// <summary>
        /// Cancels the installation process.
        /// </summary>
        void CancelInstallationProcess();
    }
}
