/*
 * Records the finish page's two launch choices, Windows Control (on by default) and Gaze
 * Interaction Settings. When the guide exits, it turns them into a command line and a program path
 * read from the registry, then queues a process start in the shutdown actions. Nothing is started
 * directly, and nothing happens when the page is left without exiting.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Services;
using Tobii.PCEye.ConfigurationGuide.Model;
using Tobii.ISConfig.Common.Utilities;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels
{
    /// <summary>
    /// The final page of the guide.
    /// </summary>
    public class FinishViewModel : ConfigurationGuideViewModel
    {
        /// <summary>
        /// Key under HKEY_LOCAL_MACHINE; its EyeControlOptionsPath value gives the executable that
        /// the queued process will run.
        /// </summary>
        private const string EyeControlSuiteRegKey = @"Software\Tobii\Eye Control Suite";
        private const string EyeControlOptionsPathValueName = "EyeControlOptionsPath";
        private readonly IShutdownActions _shutdownActions;
        private bool _launchWindowsControl;
        private bool _launchGazeInteractionSettings;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="localizedResources">The localized resources.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="shutdownActions">The actions to run on shutdown.</param>
        public FinishViewModel(ILocalizedResources localizedResources, IDialogService dialogService, IShutdownActions shutdownActions)
            : base(localizedResources, dialogService)
        {
            _shutdownActions = shutdownActions;
            // Windows Control starts checked, while Gaze Interaction Settings keeps the bool
            // default of false.
            LaunchWindowsControl = true;
        }

        /// <summary>
        /// The heading of the page.
        /// </summary>
        public override string Heading
        {
            get { return GetTranslation("ConfigurationGuide_Finished_Title"); }
        }

        /// <summary>
        /// Gets a value indicating if a render tier warning should be shown.
        /// </summary>
        public bool RenderTierWarning
        {
            // True whenever MiscUtils.RenderTier is below 1, for example 0.
            get { return MiscUtils.RenderTier < 1; }
        }

        /// <summary>
        /// Gets or sets whether to launch Windows Control.
        /// </summary>
        public bool LaunchWindowsControl
        {
            get { return _launchWindowsControl; }
            set
            {
                _launchWindowsControl = value;
                // Raises the change on every set, even when the value is unchanged.
                NotifyPropertyChanged("LaunchWindowsControl");
            }
        }

        /// <summary>
        /// Gets or sets whether to launch Gaze Interaction Settings.
        /// </summary>
        public bool LaunchGazeInteractionSettings
        {
            get { return _launchGazeInteractionSettings; }
            set
            {
                _launchGazeInteractionSettings = value;
                NotifyPropertyChanged(() => LaunchGazeInteractionSettings);
            }
        }

        protected override void LeaveOverride(bool exit)
        {
            // Leaving the page without exiting the guide, such as going back a page, queues
            // nothing.
            if (!exit)
            {
                return;
            }

            var arguments = new List<string>();
            if (LaunchGazeInteractionSettings)
            {
                arguments.Add("-ShowSettings");
            }
            if (LaunchWindowsControl)
            {
                arguments.Add("-StartWindowsControl");
            }

            // Each argument is appended with a trailing space and the last space is trimmed, so
            // both options give "-ShowSettings -StartWindowsControl" and a single option gives
            // just that flag.
            var argumentstring =
                arguments.Aggregate(string.Empty, (a, b) => string.Format("{0}{1} ", a, b)).TrimEnd(' ');

            // With both options off, no process is queued.
            if (LaunchWindowsControl || LaunchGazeInteractionSettings)
            {
                var psi = new ProcessStartInfo {Arguments = argumentstring};

                using (var regKey = Registry.LocalMachine.OpenSubKey(EyeControlSuiteRegKey))
                {
                    // A missing key is logged and the method returns, so no shutdown action is
                    // added even though an option was chosen.
                    if (regKey == null)
                    {
                        Log.Error("Unable to locate EyeControlSuite executable for windows control startup.");
                        return;
                    }

                    var fileName = regKey.GetValue(EyeControlOptionsPathValueName) as string;

                    // If the value is missing or not a string, FileName is set to an empty string
                    // rather than null.
                    psi.FileName = fileName ?? string.Empty;
                }

                // The process runs at shutdown, not here.
                _shutdownActions.AddShutdownAction(psi);
            }
        }
    }
}
