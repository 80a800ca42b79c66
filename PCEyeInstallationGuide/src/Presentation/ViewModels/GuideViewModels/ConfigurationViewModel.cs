/*
 * Guide page under the connection heading that shows the selected device mode and a live glue
 * timer. The page is marked valid in the constructor, and nothing in this class changes that.
 * Entering the page starts timer tracking and leaving it stops tracking, so the wrapper listens to
 * the timer only while the page is shown. A request to close asks the user to confirm through an
 * option dialog.
 */
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Services;
using Tobii.ISConfig.Common.Utilities.Setting;
using Tobii.PCEye.InstallationGuide.Model;

namespace Tobii.PCEye.InstallationGuide.Presentation.ViewModels.GuideViewModels
{
    public class ConfigurationViewModel : PageViewModel
    {
        private readonly IDeviceSelection _deviceSelection;
        private readonly IDialogService _dialogService;

        public ConfigurationViewModel(ILocalizedResources localizedResources, IGlueTimer glueTimer, IDeviceSelection deviceSelection, IDialogService dialogService)
            : base(localizedResources)
        {
            IsValid = true;
            // This page builds its own wrapper, so starting and stopping tracking here affects
            // only this page's bindings.
            GlueTimer = new GlueTimerViewModel(glueTimer);
            _deviceSelection = deviceSelection;
            _dialogService = dialogService;
        }

        public override string Heading
        {
            get { return GetTranslation("InstallationGuide_Connection_Title"); }
        }

        public GlueTimerViewModel GlueTimer { get; private set; }

        /// <summary>
        /// Each mode flag compares the current selection on every read and raises no change
        /// notification, so a view sees a new mode only when it reads the flag again.
        /// </summary>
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

        /// <summary>
        /// True for Go, Explore and Mini, and false for Mobile, MobileMini and any other mode.
        /// </summary>
        public bool IsPcEyeModeSelected
        {
            get
            {
                return _deviceSelection.Mode == DeviceMode.Go ||
                    _deviceSelection.Mode == DeviceMode.Explore ||
                    _deviceSelection.Mode == DeviceMode.Mini;
            }
        }

        public override bool RequestCancel()
        {
            // Returns the dialog's answer. The main window sets Cancel to the negation of this
            // result, so true lets the shutdown go ahead.
            return _dialogService.ShowOptionDialog(GetTranslation("InstallationGuide_Common_Close_Message_Header"), GetTranslation("InstallationGuide_Finalize_Cancel_Confirmation_Text"));
        }

        protected override void EnterOverride(bool firstTime)
        {
            // Runs on every entry, not just the first, and takes a fresh reading each time.
            GlueTimer.StartTracking();
        }

        protected override void LeaveOverride(bool exit)
        {
            // Balances the subscription made on entry, so repeated visits don't add extra
            // handlers.
            GlueTimer.StopTracking();
        }
    }
}
