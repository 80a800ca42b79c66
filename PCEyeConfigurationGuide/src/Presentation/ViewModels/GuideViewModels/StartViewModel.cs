/*
 * Implements the welcome page. It is valid from the start, so the guide can go forward at once. On
 * entering, it copies whether the display settings or the eye tracker have changed from the screen
 * settings service. On leaving, it logs and calls ScreenShotUtils.InitScreenShots.
 */
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Services;
using TobiiPeltemex.SharedComponents;
using TobiiPeltemex.SharedComponents.Logging;
using Tobii.ISConfig.Common.Utilities;
using Tobii.PCEye.ConfigurationGuide.Model;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels
{
    /// <summary>
    /// The config guide page when starting the guide.
    /// </summary>
    public class StartViewModel : ConfigurationGuideViewModel
    {
        private readonly IScreenSettings _screenSettings;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="localizedResources">The localized resources.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="screenSettings">The screen settings.</param>
        public StartViewModel(ILocalizedResources localizedResources, IDialogService dialogService, IScreenSettings screenSettings)
            : base(localizedResources, dialogService)
        {
            IsValid = true;
            _screenSettings = screenSettings;
        }

        /// <summary>
        /// The heading of the page.
        /// </summary>
        public override string Heading
        {
            get { return GetTranslation("ConfigurationGuide_Start_Title"); }
        }

        /// <summary>
        /// True when either of the two flags taken on entering is set.
        /// </summary>
        public bool HasSettingsChanged { get { return HasDisplaySettingsChanged || HasEyeTrackerChanged; } }

        public bool HasDisplaySettingsChanged { get; private set; }

        public bool HasEyeTrackerChanged { get; private set; }

        protected override void EnterOverride(bool firstTime)
        {
            Log.Info("Entering welcome page");
            HasDisplaySettingsChanged = _screenSettings.HasDisplaySettingsChanged;
            HasEyeTrackerChanged = _screenSettings.HasEyeTrackerChanged;
            // Only HasSettingsChanged is announced; the two flags behind it raise no change of
            // their own.
            NotifyPropertyChanged(() => HasSettingsChanged);
        }

        protected override void LeaveOverride(bool exit)
        {
            Log.Info("Leaving welcome page");
            // Runs on every leave, whether the guide moves on or exits.
            ScreenShotUtils.InitScreenShots();
        }
    }
}
