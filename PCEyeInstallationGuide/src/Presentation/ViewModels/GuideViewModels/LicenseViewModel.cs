/*
 * License page whose IsValid always equals whether the license is accepted. Accepted and declined
 * are two views of one field, and a change through either one notifies both.
 */
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Services;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.Setting;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.PCEye.InstallationGuide.Presentation.ViewModels.GuideViewModels
{
    public class LicenseViewModel : PageViewModel
    {
        private readonly IDialogService _dialogService;
        private bool _licenseAccepted;

        public LicenseViewModel(ILocalizedResources localizedResources, IDialogService dialogService)
            : base(localizedResources)
        {
            // The field still holds its default of false here, so the page starts out invalid.
            IsValid = _licenseAccepted;
            _dialogService = dialogService;
        }

        public override string Heading
        {
            get { return GetTranslation("InstallationGuide_License_Title"); }
        }

        public bool IsLicenseDeclined
        {
            get { return !IsLicenseAccepted; }
            // Stores the inverse. For example, setting declined to false accepts the license.
            set { IsLicenseAccepted = !value; }
        }

        public bool IsLicenseAccepted
        {
            get { return _licenseAccepted; }
            set
            {
                // The early return stops repeated sets from raising duplicate notifications.
                if (value == _licenseAccepted)
                {
                    return;
                }

                _licenseAccepted = value;
                // Validity is updated before the notifications go out, so listeners see a state
                // that agrees with the new value.
                IsValid = _licenseAccepted;

                NotifyPropertyChanged(() => IsLicenseDeclined);
                NotifyPropertyChanged(() => IsLicenseAccepted);
            }
        }

        public override bool RequestCancel()
        {
            return _dialogService.ShowOptionDialog(GetTranslation("InstallationGuide_Common_Close_Message_Header"), GetTranslation("InstallationGuide_Common_Close_Message_Text"));
        }
    }
}
