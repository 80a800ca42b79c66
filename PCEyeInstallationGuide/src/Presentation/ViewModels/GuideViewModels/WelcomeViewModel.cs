/*
 * Lets the user pick a device mode through five boolean properties, each tied to one DeviceMode
 * value in the shared IDeviceSelection, so at most one reads true. Selecting one writes the mode
 * and notifies all five so bound controls refresh together. The page is valid only while the mode
 * is not Unknown. Leaving the page saves the mode to a settings file, and cancelling first asks
 * the user through a dialog.
 */
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Services;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.Setting;
using Tobii.PCEye.InstallationGuide.Model;

namespace Tobii.PCEye.InstallationGuide.Presentation.ViewModels.GuideViewModels
{
    public class WelcomeViewModel : PageViewModel
    {
        private readonly IDeviceSelection _deviceSelection;
        private readonly IDialogService _dialogService;

        public WelcomeViewModel(ILocalizedResources localizedResources, IDeviceSelection deviceSelection, IDialogService dialogService)
            : base(localizedResources)
        {
            IsValid = true;
            _deviceSelection = deviceSelection;
            _dialogService = dialogService;
            // A mode chosen earlier, for example when the user returns to this page, makes the
            // page valid at once.
            IsValid = (_deviceSelection.Mode != DeviceMode.Unknown);
        }

        public override string Heading
        {
            get { return GetTranslation("InstallationGuide_Welcome_Title"); }
        }

        public bool IsGoModeSelected
        {
            get
            {
                return (_deviceSelection.Mode == DeviceMode.Go);
            }
            set
            {
                // Assigning the current value does nothing, so repeated bindings raise no extra
                // notifications.
                if (value == IsGoModeSelected)
                {
                    return;
                }
                // Setting false is ignored: a mode is cleared only by selecting another one, as
                // with radio buttons.
                if (value)
                {
                    SetDeviceMode(DeviceMode.Go);
                }
            }
        }

        public bool IsExploreModeSelected
        {
            get
            {
                return (_deviceSelection.Mode == DeviceMode.Explore);
            }
            set
            {
                if (value == IsExploreModeSelected)
                {
                    return;
                }
                // Same pattern as the Go property: only a true value changes the mode.
                if (value)
                {
                    SetDeviceMode(DeviceMode.Explore);
                }
            }
        }
        public bool IsMiniModeSelected
        {
            get
            {
                return (_deviceSelection.Mode == DeviceMode.Mini);
            }
            set
            {
                if (value == IsMiniModeSelected)
                {
                    return;
                }
                // Same pattern as the Go property: only a true value changes the mode.
                if (value)
                {
                    SetDeviceMode(DeviceMode.Mini);
                }
            }
        }

        public bool IsMobileModeSelected
        {
            get
            {
                return (_deviceSelection.Mode == DeviceMode.Mobile);
            }
            set
            {
                if (value == IsMobileModeSelected)
                {
                    return;
                }
                // Same pattern as the Go property: only a true value changes the mode.
                if (value)
                {
                    SetDeviceMode(DeviceMode.Mobile);
                }
            }
        }
        public bool IsMobileMiniModeSelected
        {
            get
            {
                return (_deviceSelection.Mode == DeviceMode.MobileMini);
            }
            set
            {
                if (value == IsMobileMiniModeSelected)
                {
                    return;
                }
                // Same pattern as the Go property: only a true value changes the mode.
                if (value)
                {
                    SetDeviceMode(DeviceMode.MobileMini);
                }
            }
        }

        protected override void LeaveOverride(bool exit)
        {
            // Saves whether or not the page is left by exit, because the exit argument is not
            // read.
            PcEyeModeSettingsHelper.SaveSettings(new PcEyeModeSettings(_deviceSelection.Mode), NameHelper.ConfigurationGuideSettingsFolderName, NameHelper.Files.PcEyeModeSettingsFileName);
        }

        public override bool RequestCancel()
        {
            // The dialog's result is returned directly as the cancel decision.
            return _dialogService.ShowOptionDialog(GetTranslation("InstallationGuide_Common_Close_Message_Header"), GetTranslation("InstallationGuide_Common_Close_Message_Text"));
        }

        /// <summary>
        /// All five flags are notified because changing the mode can change every getter's result,
        /// for example from Go to Mini flips two of them.
        /// </summary>
        private void SetDeviceMode(DeviceMode mode)
        {
            _deviceSelection.Mode = mode;
            NotifyPropertyChanged(() => IsGoModeSelected);
            NotifyPropertyChanged(() => IsExploreModeSelected);
            NotifyPropertyChanged(() => IsMiniModeSelected);
            NotifyPropertyChanged(() => IsMobileModeSelected);
            NotifyPropertyChanged(() => IsMobileMiniModeSelected);
            // Every caller here passes a concrete mode, so this makes the page valid.
            IsValid = (mode != DeviceMode.Unknown);
        }
    }
}
