/*
 * Last guide page. It is valid from construction, shows the glue timer while it is displayed and
 * asks for confirmation before closing. Timer tracking starts on each entry and stops on each
 * leave, as on the configuration page.
 */
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Services;
using Tobii.PCEye.InstallationGuide.Model;

namespace Tobii.PCEye.InstallationGuide.Presentation.ViewModels.GuideViewModels
{
    public class FinalizeViewModel : PageViewModel
    {
        private readonly IDialogService _dialogService;

        public FinalizeViewModel(ILocalizedResources localizedResources, IGlueTimer glueTimer, IDialogService dialogService)
            : base(localizedResources)
        {
            IsValid = true;
            GlueTimer = new GlueTimerViewModel(glueTimer);
            _dialogService = dialogService;
        }

        public override string Heading
        {
            get { return GetTranslation("InstallationGuide_Finalize_Title"); }
        }

        public GlueTimerViewModel GlueTimer { get; private set; }

        public override bool RequestCancel()
        {
            // A true answer lets the application shut down, and false keeps it open.
            return _dialogService.ShowOptionDialog(GetTranslation("InstallationGuide_Common_Close_Message_Header"), GetTranslation("InstallationGuide_Finalize_Cancel_Confirmation_Text"));
        }

        protected override void EnterOverride(bool firstTime)
        {
            GlueTimer.StartTracking();
        }

        protected override void LeaveOverride(bool exit)
        {
            // Without this, the timer's event would go on updating this page after it is hidden.
            GlueTimer.StopTracking();
        }
    }
}
