/*
 * Runs the installation page. When the page is entered before any install has completed, it starts
 * the installer run. It shows the runner's events as progress, status text and dialogs, and it
 * lets the user start the glue timer. The runner is started from a thread-pool thread, so its
 * events can arrive off the UI thread. For that reason progress and the installing flag are passed
 * to the UI thread through the context captured at construction. Moving on is allowed only after
 * an install has completed and while none is running.
 */
using System;
using System.Threading;
using System.Windows.Input;
using Tobii.ISConfig.Common.Commands;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Services;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.Setting;
using Tobii.PCEye.InstallationGuide.Model;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.PCEye.InstallationGuide.Presentation.ViewModels.GuideViewModels
{
    public class InstallationViewModel : PageViewModel
    {
        /// <summary>
        /// Captured from the thread that runs the constructor. It is null if that thread has no
        /// context, and UpdateIsInstalling falls back to a direct set in that case.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext;
        private readonly IGlueTimer _glueTimer;
        private readonly IInstallationRunner _installationRunner;
        private readonly IDeviceSelection _deviceSelection;
        private readonly IDialogService _dialogService;
        private double _currentProgress;
        private string _timeLeft;
        private bool _isInstalling;
        /// <summary>
        /// Becomes true when the runner reports completion. It prevents a new run on re-entry and,
        /// together with IsInstalling, decides IsValid.
        /// </summary>
        private bool _hasAlreadyInstalled;
        private string _currentlyInstallingProgram;

        public InstallationViewModel(ILocalizedResources localizedResources, IGlueTimer glueTimer, IInstallationRunner installationRunner, IDeviceSelection deviceSelection, IDialogService dialogService)
            : base(localizedResources)
        {
            _synchronizationContext = SynchronizationContext.Current;
            _glueTimer = glueTimer;
            _installationRunner = installationRunner;
            _deviceSelection = deviceSelection;
            _dialogService = dialogService;
            // The command is enabled only until the timer reports that it has started.
            StartTimerCommand = new RelayCommand(o => StartTimer(), o => CanStartTimer());
            _hasAlreadyInstalled = false;

            // These handlers are attached once and not removed anywhere in this class, so runner
            // events are still handled while another page is shown.
            _installationRunner.InstallStarted               += OnInstallStarted;
            _installationRunner.InstallProcessStarted        += OnInstallProcessStarted;
            _installationRunner.ProgressChanged              += OnProgressChanged;
            _installationRunner.InstallCancelled             += OnInstallCancelled;
            _installationRunner.InstallCompleted             += OnInstallCompleted;
            _installationRunner.InstallerFileNotFound        += OnInstallerFileNotFound;
            _installationRunner.InstallationIncomplete       += OnInstallationIncomplete;
            _installationRunner.WindowsInstallerServiceBusy  += OnWindowsInstallerServiceBusy;
            _installationRunner.CancelInstallationWindowsInstallerServiceBusyTimeout += OnWindowsInstallerServiceBusyTimeout;
            _installationRunner.WaitingForProcessToExit      += OnWaitingForProcessToExit;
        }

        public override string Heading
        {
            get { return GetTranslation("InstallationGuide_Installation_Title"); }
        }

        public ICommand StartTimerCommand { get; private set; }

        public string TimeLeft
        {
            get { return _timeLeft; }
            set
            {
                if (value == _timeLeft)
                {
                    return;
                }

                _timeLeft = value;
                NotifyPropertyChanged(() => TimeLeft);
            }
        }

        public bool IsInstalling
        {
            get { return _isInstalling; }
            // Every set raises a notification and re-evaluates IsValid, even when the value has
            // not changed.
            private set
            {
                _isInstalling = value;
                NotifyPropertyChanged("IsInstalling");

                UpdateCanMove();
            }
        }

        public string CurrentInstallInfo
        {
            get { return _currentlyInstallingProgram; }
            private set
            {
                _currentlyInstallingProgram = value;
                NotifyPropertyChanged("CurrentInstallInfo");
            }
        }

        public double CurrentProgress
        {
            get { return _currentProgress; }
            private set
            {
                _currentProgress = value;
                NotifyPropertyChanged("CurrentProgress");
            }
        }

        public bool IsGoModeSelected
        {
            get { return _deviceSelection.Mode == DeviceMode.Go; }
        }

        public bool IsExploreModeSelected
        {
            get { return _deviceSelection.Mode == DeviceMode.Explore; }
        }

        public bool IsMiniModeSelected
        {
            get { return _deviceSelection.Mode == DeviceMode.Mini; }
        }

        public bool IsMobileModeSelected
        {
            get { return _deviceSelection.Mode == DeviceMode.Mobile; }
        }

        public bool IsMobileMiniModeSelected
        {
            get { return _deviceSelection.Mode == DeviceMode.MobileMini; }
        }

        public bool IsPcEyeModeSelected
        {
            get
            {
                return _deviceSelection.Mode == DeviceMode.Go ||
                    _deviceSelection.Mode == DeviceMode.Explore ||
                    _deviceSelection.Mode == DeviceMode.Mini;
            }
        }

        /// <summary>
        /// True for Mobile and MobileMini. Together with IsPcEyeModeSelected it covers all five
        /// named modes.
        /// </summary>
        public bool IsEyeMobileModeSelected
        {
            get
            {
                return _deviceSelection.Mode == DeviceMode.Mobile ||
                    _deviceSelection.Mode == DeviceMode.MobileMini;
            }
        }

        public override bool RequestCancel()
        {
            // Uses the common close text, unlike the configuration and finalize pages. A true
            // answer lets the shutdown go ahead.
            return _dialogService.ShowOptionDialog(GetTranslation("InstallationGuide_Common_Close_Message_Header"), GetTranslation("InstallationGuide_Common_Close_Message_Text"));
        }

        protected override void EnterOverride(bool firstTime)
        {
            Log.Info("Entering install/mounting page");
            // Re-evaluated on every entry, so coming back after a completed install allows moving
            // on at once.
            UpdateCanMove();

            // Once completion has been recorded, re-entering the page skips starting the runner.
            if (!_hasAlreadyInstalled)
            {
                // A small delay here because it has to be (otherwise the installer sometimes starts before computer is ready, odd bugs appear).
                ThreadPool.QueueUserWorkItem(o =>
                    {
                        // The sleep runs on a thread-pool thread, so the UI stays responsive for
                        // the two seconds and the runner starts off the UI thread.
                        Thread.Sleep(2000);
                        _installationRunner.StartInstallationProcess();
                    });
            }

            // Takes a reading before subscribing, so the view shows a value even if the timer
            // never changes again.
            TimeLeft = _glueTimer.TimeLeft.ToString("c");
            _glueTimer.TimeLeftChanged += TimeLeftChanged;
        }

        protected override void LeaveOverride(bool exit)
        {
            SetEventLogOverflowAction();
            Log.Info("Leaving install/mounting page");
            
            // Matches the subscription in EnterOverride. Without it, each re-entry would add
            // another handler.
            _glueTimer.TimeLeftChanged -= TimeLeftChanged;
        }

        private void UpdateCanMove()
        {
            // For example, with one install finished and none running this is true, and while
            // another run is in progress it is false.
            var isValid = !IsInstalling && _hasAlreadyInstalled;
            IsValid = isValid;
        }

        private void StartTimer()
        {
            _glueTimer.Start();
        }

        private bool CanStartTimer()
        {
            return !_glueTimer.IsStarted;
        }

        private void OnProgressChanged(object sender, ProgressEventArgs e)
        {
            // Send blocks the runner's thread until the UI thread has stored the value. The value
            // is read from the runner, not from the event arguments.
            _synchronizationContext.Send(
                state => { CurrentProgress = _installationRunner.CurrentProgress; }, null);
        }

        private void OnInstallCancelled(object sender, InstallEventArgs e)
        {
            // The flag is read back from the runner rather than assumed, so cancel, start and
            // complete all copy the runner's own state.
            UpdateIsInstalling(_installationRunner.IsInstalling);
        }

        private void OnInstallStarted(object sender, InstallEventArgs e)
        {
            UpdateIsInstalling(_installationRunner.IsInstalling);
        }

        private void OnInstallCompleted(object sender, InstallEventArgs e)
        {
            // Set before UpdateIsInstalling so that the IsValid check it triggers already sees the
            // completion.
            _hasAlreadyInstalled = true;
            UpdateIsInstalling(_installationRunner.IsInstalling);
            CurrentInstallInfo = GetTranslation("InstallationGuide_Mounting_Installing_Progress_Complete_Header");
        }

        private void UpdateIsInstalling(bool isInstalling)
        {
            // With no captured context, the value is set on whichever thread raised the event.
            if (_synchronizationContext != null)
            {
                // Send is synchronous, so IsValid is already updated when the runner's handler
                // returns.
                _synchronizationContext.Send(state => { IsInstalling = isInstalling; }, null);
            }
            else
            {
                IsInstalling = isInstalling;
            }
        }

        private void OnInstallerFileNotFound(object sender, InstallerFileNotFoundEventArgs e)
        {
            // The missing file's display name fills the placeholder in the message.
            _dialogService.ShowErrorMessage(
                GetTranslation("InstallationGuide_Mounting_Installing_Error_FileIsMissing_Title"),
                string.Format(GetTranslation("InstallationGuide_Mounting_Installing_Error_FileIsMissing_Message"), e.FileElement.DisplayName));
        }

        private void OnInstallationIncomplete(object sender, EventArgs e)
        {
            _dialogService.ShowErrorMessage(
                GetTranslation("InstallationGuide_Mounting_Installing_Error_Incomplete_Caption"),
                GetTranslation("InstallationGuide_Mounting_Installing_Error_Incomplete_Message"));
        }

        private void OnWindowsInstallerServiceBusy(object sender, EventArgs e)
        {
            // Only the status line changes here, and the run itself is left alone.
            CurrentInstallInfo = GetTranslation("InstallationGuide_Mounting_Installing_WaitingForWindowsInstaller_Message");
        }

        private void OnWindowsInstallerServiceBusyTimeout(object sender, EventArgs e)
        {
			// Shows a warning only, and this page changes none of its own state on the timeout.
			_dialogService.ShowWarningMessage(
				GetTranslation("InstallationGuide_Mounting_Installing_WindowsInstallerTimeoutAborting_Caption"),
				GetTranslation("InstallationGuide_Mounting_Installing_WindowsInstallerTimeoutAborting_Message"));
		}

		private void OnWaitingForProcessToExit(object sender, WaitingForProcessToExitEventArgs e)
		{
			_dialogService.ShowWarningMessage(
				GetTranslation("InstallationGuide_Mounting_Installing_WaitingUntilProcessClosed_Caption"),
				GetTranslation("InstallationGuide_Mounting_Installing_WaitingUntilProcessClosed_Message"));
		}

        private void OnInstallProcessStarted(object sender, InstallProcessStartedEventArgs e)
        {
            // This text is shown when the event carries no file element.
            var installingProgram = "???";
            if (e.FileElement != null)
            {
                // Looks up a translation for each program by its display name. For example, a
                // display name X gives the key InstallationGuide_Installing_Application_X.
                installingProgram = GetTranslation("InstallationGuide_Installing_Application_" + e.FileElement.DisplayName);

                // If the lookup returns null or empty text, the raw display name is shown instead.
                if (string.IsNullOrEmpty(installingProgram))
                {
                    installingProgram = e.FileElement.DisplayName;
                }
            }

           // The chosen program name fills the placeholder in the progress header.
           CurrentInstallInfo = string.Format(GetTranslation("InstallationGuide_Mounting_Installing_Progress_Header"), installingProgram);
        }

        private void SetEventLogOverflowAction()
        {
        }

        private void TimeLeftChanged(object sender, EventArgs e)
        {
            // Only the text is refreshed here. Unlike GlueTimerViewModel, this page keeps no ended
            // flag.
            TimeLeft = _glueTimer.TimeLeft.ToString("c");
        }
    }
}
