using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Services;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels
{
    /// <summary>
    /// Base class for the pages of the configuration guide.
    /// </summary>
    public abstract class ConfigurationGuideViewModel : PageViewModel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="localizedResources">The localized resources.</param>
        /// <param name="dialogService">The dialog service.</param>
        protected ConfigurationGuideViewModel(ILocalizedResources localizedResources, IDialogService dialogService)
            : base(localizedResources)
        {
            DialogService = dialogService;
        }

        /// <summary>
        /// Gets the dialog service.
        /// </summary>
        protected IDialogService DialogService { get; private set; }

        /// <summary>
        /// Asks the user whether the guide should be closed.
        /// </summary>
        public override bool RequestCancel()
        {
            return DialogService.ShowOptionDialog(
                GetTranslation("ConfigurationGuide_Common_Close_Message_Header"),
                GetTranslation("ConfigurationGuide_Common_Close_Message_Text"));
        }
    }
}
