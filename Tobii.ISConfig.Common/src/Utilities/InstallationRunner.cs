/*
 * Runs a configured list of installers one after another while reporting progress and state
 * through events. StartInstallationProcess collects the processes from the "InstallationFiles"
 * configuration section, starts a background loop that advances the progress bar on its own, and
 * starts the first installer; each installer's Exited handler queues StartNextProcess on the
 * thread pool, which starts the next one until the list is empty. CancelInstallationProcess clears
 * IsInstalling, stops the progress loop and kills the running installer, so the chain ends at its
 * next step. Events can therefore be raised on thread-pool threads as well as on the calling
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Tobii.ISConfig.Common.Utilities.Configuration;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities
{
    public class InstallationRunner : IInstallationRunner
    {
        private int _installedSize;
        private int _totalInstallSize;
        private Process _currentInstallProcess;
        /// <summary>
        /// Ceiling, in percent, that the background loop may step the progress up to while the
        /// current installer runs; set just under the share reached once that installer is done.
        /// </summary>
        private double _maxAutomaticallySteppedProgress;
        private double _currentProgress;
        private readonly double _writeSpeed;
        private readonly double _progressbarResolution;
        /// <summary>
        /// Set by CancelInstallationProcess and cleared by the progress loop when it stops on it.
        /// </summary>
        private bool _isCancellationPending;

        public event EventHandler<InstallEventArgs> InstallStarted;
        public event EventHandler<InstallProcessStartedEventArgs> InstallProcessStarted;
        public event EventHandler<InstallEventArgs> InstallCancelled;
        public event EventHandler<InstallEventArgs> InstallCompleted;
        public event EventHandler<ProgressEventArgs> ProgressChanged;
        public event EventHandler<InstallerFileNotFoundEventArgs> InstallerFileNotFound;
        public event EventHandler<EventArgs> InstallationIncomplete;
        public event EventHandler<EventArgs> WindowsInstallerServiceBusy;
        public event EventHandler<EventArgs> CancelInstallationWindowsInstallerServiceBusyTimeout;
        public event EventHandler<WaitingForProcessToExitEventArgs> WaitingForProcessToExit;

        public bool IsInstalling { get; private set; }
        public bool IsRebootRequired { get; private set; }

        public double CurrentProgress
        {
            get { return _currentProgress; }
            set
            {
                _currentProgress = value;
                InvokeEventHandler(ProgressChanged, this, new ProgressEventArgs(_currentProgress));
            }
        }

        /// <summary>
        /// Pending installers in run order, each paired with the Process that will run it; the head
        /// is removed only when it is started.
        /// </summary>
        private readonly List<KeyValuePair<FileElement, Process>> _installProcessList = new List<KeyValuePair<FileElement, Process>>();

        public InstallationRunner()
        {
            // Added to the progress percentage on every loop iteration; with the 0.5 resolution
            // below, about 100,000,000 iterations pass between posted updates.
            _writeSpeed = 0.000000005f; //5 nanoseconds
            _progressbarResolution = 0.5; // 0.5 % in progressbar
        }

        public void StartInstallationProcess()
        {
            Log.Info("Initiating installers...");
            _totalInstallSize = 0;
            _installedSize = 0;

            IsInstalling = true;
            IsRebootRequired = false;
            InvokeEventHandler(InstallStarted, this, new InstallEventArgs(IsInstalling));

            BeginProgress();

            //create all the processes
            var collector = new InstallProcessesCollector(FileConfigurationHelper.GetCollectionInFilesSection("InstallationFiles"));
            try
            {
                collector.InstallerFileNotFound += OnInstallerFileNotFound;
                // CreateProcess is passed as the factory so that every collected process gets the
                // Exited handler that drives the chain.
                collector.GenerateProcesses(CreateProcess);
                _totalInstallSize = collector.TotalInstallSize;

                _installProcessList.Clear();
                _installProcessList.AddRange(collector.InstallProcesses);
            }
            catch (PrerequisitesException)
            {
                // Missing prerequisites stop the run before any installer starts:
                // InstallationIncomplete is raised, followed by the same cancellation as a user
                // cancel.
                InvokeEventHandler(InstallationIncomplete, this, EventArgs.Empty);
                CancelInstallationProcess();
                return;
            }
            finally
            {
                collector.InstallerFileNotFound -= OnInstallerFileNotFound;
            }

            StartNextProcess();
        }

        public void CancelInstallationProcess()
        {
            Log.Info("Cancelling install");
            try
            {
                _isCancellationPending = true;
                IsInstalling = false;
                InvokeEventHandler(InstallCancelled, this, new InstallEventArgs(IsInstalling));
                // Killing the installer raises its Exited event, whose queued StartNextProcess
                // then returns at once because IsInstalling is already false.
                if (_currentInstallProcess != null && !_currentInstallProcess.HasExited)
                {
                    _currentInstallProcess.Kill();
                }
            }
            catch (Exception e)
            {
                Log.Error("Error in CancelInstallationProcess", e);
            }
        }

        private Process CreateProcess(ProcessStartInfo startInfo)
        {
            // EnableRaisingEvents is needed for Exited to fire; with UseShellExecute false the
            // file is started directly rather than through the shell.
            var process = new Process
            {
                EnableRaisingEvents = true
            };
            process.Exited+= OnCurrentInstallProcessExited;
            startInfo.UseShellExecute = false;
            process.StartInfo = startInfo;
            return process;
        }

        private void OnInstallerFileNotFound(object sender, InstallerFileNotFoundEventArgs e)
        {
            InvokeEventHandler(InstallerFileNotFound, this, e);
        }

        private void StartNextProcess()
        {
            try
            {
                // Guards every re-entry: after a cancel, calls queued by Exited handlers or by the
                // one-second retry stop here.
                if (!IsInstalling)
                {
                    return;
                }

                if (_installProcessList.Count == 0)
                {
                    SetProgressDone();
                    IsInstalling = false;
                    InvokeEventHandler(InstallCompleted, this, new InstallEventArgs(IsInstalling));
                    return;
                }

                // A one-second check comes first so WindowsInstallerServiceBusy is raised only
                // when the service is actually busy; the wait is then extended to 30 minutes
                // before the run is cancelled.
                if (!InstallUtils.WaitUntilWindowsInstallerServiceIsAvailable(new TimeSpan(0, 0, 1)))
                {
                    InvokeEventHandler(WindowsInstallerServiceBusy, this, new EventArgs());
                    if (!InstallUtils.WaitUntilWindowsInstallerServiceIsAvailable(new TimeSpan(0, 30, 0)))
                    {
                        Log.Warn("Windows installer did not become available during the timeout, closing program...");
                        InvokeEventHandler(CancelInstallationWindowsInstallerServiceBusyTimeout, this, new EventArgs());
                        CancelInstallationProcess();
                        return;
                    }
                }

                var processFileObject = _installProcessList[0];
                var process = processFileObject.Value;
                var file = processFileObject.Key;

                // While the named process runs, the installer stays at the head of the list, and
                // WaitingForProcessToExit is raised again on every one-second retry.
                if (!String.IsNullOrEmpty(file.RequireProcessClosed) && Process.GetProcessesByName(file.RequireProcessClosed).Length > 0)
                {
                    Log.InfoFormat("The process {0} is running, the installation of {1} requires it to be closed before continuing", file.RequireProcessClosed, file.DisplayName);
                    InvokeEventHandler(WaitingForProcessToExit, this, new WaitingForProcessToExitEventArgs(file));
                    // Look again in a second, on a new stack
                    ThreadPool.QueueUserWorkItem(o => { Thread.Sleep(1000); StartNextProcess(); });
                    return;
                }

                _installProcessList.RemoveAt(0);

                // Example: with a total size of 200, 50 already installed and this file's
                // RelativeSize 100, the bar is set to 25% and may creep up to 74.9% while the
                // installer runs, and the next installer starts from 75%. With a total of 0 no
                // progress is set and the installed size does not advance.
                var relativeInstallSize = file.RelativeSize + _installedSize;
                if (_totalInstallSize > 0)
                {
                    var currentAsPercentage = ((double)_installedSize / _totalInstallSize) * 100;
                    var maxAutomaticallySteppedTo = ((double)relativeInstallSize / _totalInstallSize) * 100;
                    UpdateProgress(currentAsPercentage, maxAutomaticallySteppedTo - 0.1);
                    _installedSize = relativeInstallSize;
                }
                
                // Kept so CancelInstallationProcess can kill the installer that is running.
                _currentInstallProcess = process;

                if (process != null)
                {
                    var processName = process.StartInfo.FileName + " " + process.StartInfo.Arguments;
                    process.Start();

                    InvokeEventHandler(InstallProcessStarted, this, new InstallProcessStartedEventArgs(file));
                    Log.Info("New install process started for \"" + file.DisplayName + "\": " + processName);
                }
                else
                {
                    Log.Error("Install process could not be started, was null.");
                }
            }
            catch (Exception e)
            {
                Log.Error("Failed to execute installation process.", e);
                throw;
            }
        }

        private void BeginProgress()
        {
            var backgroundWorker = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };

            // The loop spins without sleeping, raising the private field toward the ceiling and
            // posting its value to the UI dispatcher at Render priority each time another 0.5
            // percentage points of steps have accumulated; the property setter on the UI thread
            // then raises ProgressChanged. It ends when CurrentProgress reaches 100, as
            // SetProgressDone makes it, or on cancellation.
            backgroundWorker.DoWork += (s, args) =>
                {
                    var progressBarResolutionTime = 0.0;
                    while (CurrentProgress < 100)
                    {
                        if (_isCancellationPending || backgroundWorker.CancellationPending)
                        {
                            _isCancellationPending = false;
                            args.Cancel = true;
                            return;
                        }
                        _currentProgress += _writeSpeed;
                        // Counted even while the value is held at the ceiling, so updates keep
                        // being posted at the same pace.
                        progressBarResolutionTime += _writeSpeed;

                        if (_currentProgress > _maxAutomaticallySteppedProgress)
                        {
                            _currentProgress = _maxAutomaticallySteppedProgress;
                        }

                        if (progressBarResolutionTime >= _progressbarResolution)
                        {
                            progressBarResolutionTime -= _progressbarResolution;
                            // Requires Application.Current to exist; the posted lambda reads the
                            // field when it runs, not when it is posted.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    CurrentProgress = _currentProgress;
                                }), DispatcherPriority.Render);
                        }
                    }
                };

            backgroundWorker.RunWorkerAsync();
        }
        private void UpdateProgress(double newCurrentProgress, double newMaxAutmaticallySteppedProgress)
        {
            // A negative ceiling is raised to 0; the new current value is set directly and
            // reported through ProgressChanged.
            _maxAutomaticallySteppedProgress = Math.Max(newMaxAutmaticallySteppedProgress,0);
            CurrentProgress = newCurrentProgress;
        }

        private void SetProgressDone()
        {
            // Setting both to 100 also ends the background loop.
            UpdateProgress(100, 100);
        }

        private void OnCurrentInstallProcessExited(object sender, EventArgs e)
        {
            var process = sender as Process;
            // Once any installer exits with 3010, IsRebootRequired stays true until
            // StartInstallationProcess resets it; the process is disposed here because the runner
            // created it.
            if (process != null)
            {
                // 3010 means reboot required
                IsRebootRequired |= process.ExitCode == 3010;
                _currentInstallProcess = null;
                process.Dispose();
            }

            // Invoke in background
            ThreadPool.QueueUserWorkItem(o => StartNextProcess());
        }

        /// <summary>
        /// Raises synchronously on the current thread; an exception from a subscriber propagates to
        /// the caller.
        /// </summary>
        private static void InvokeEventHandler<THandler>(EventHandler<THandler> handler, object source,
            THandler eventArgs)
            where THandler : EventArgs
        {
            if (handler != null)
                handler(source, eventArgs);
        }
    }

    /// <summary>
    /// Carries the value of IsInstalling at the moment the event is raised.
    /// </summary>
    public class InstallEventArgs : EventArgs
    {
        public bool IsInstalling { get; private set; }

        public InstallEventArgs(bool installing)
        {
            IsInstalling = installing;
        }
    }

    public class ProgressEventArgs : EventArgs
    {
        public double Progress { get; private set; }

        public ProgressEventArgs(double progress)
        {
            Progress = progress;
        }
    }

    public class InstallerFileNotFoundEventArgs : EventArgs
    {
        public FileElement FileElement { get; private set; }

        public InstallerFileNotFoundEventArgs(FileElement fileElement)
        {
            FileElement = fileElement;
        }
    }

    public class WaitingForProcessToExitEventArgs : EventArgs
    {
        public FileElement FileElement { get; private set; }

        public WaitingForProcessToExitEventArgs(FileElement fileElement)
        {
            FileElement = fileElement;
        }
    }

    public class InstallProcessStartedEventArgs : EventArgs
    {
        public FileElement FileElement { get; private set; }

        public InstallProcessStartedEventArgs(FileElement fileElement)
        {
            FileElement = fileElement;
        }
    }
}
