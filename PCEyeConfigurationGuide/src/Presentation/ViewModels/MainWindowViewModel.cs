/*
 * Drives the guide's page navigation and controls how the application closes. A shutdown request
 * is first offered to the current page, which can veto it; otherwise the handler detaches and
 * shuts the application down. Finishing the guide may first ask the user whether to log off, when
 * the screen settings require it, and records the answer in the shutdown actions before shutting
 * down the same way.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Services;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.ViewModel;
using Tobii.PCEye.ConfigurationGuide.Model;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels
{
    public class MainWindowViewModel : PageNavigatorViewModel
    {
        private readonly IApplication _application;
        private readonly IShutdownActions _shutdownActions;
        private readonly IScreenSettings _screenSettings;
        private readonly ILocalizedResources _localizedResources;
        
        public MainWindowViewModel(IEnumerable<PageViewModel> pages, IApplication application, IShutdownActions shutdownActions, IScreenSettings screenSettings, IDialogService dialogService, ILocalizedResources localizedResources)
            : base(pages)
        {
            _application = application;

            // A null application is accepted; then no shutdown hook is attached and FinishOverride
            // returns at once.
            if (_application != null)
            {
                _application.ShuttingDown += ApplicationShuttingDown;
            }

            _shutdownActions = shutdownActions;
            _screenSettings = screenSettings;
            _localizedResources = localizedResources;
        }

        private void ApplicationShuttingDown(object sender, CancelEventArgs e)
        {
            bool cancelled = false;

            if (Current != null)
            {
                // A false result from RequestCancel means the page refused, so the shutdown is
                // cancelled.
                cancelled = !Current.RequestCancel();
                e.Cancel = cancelled;
            }

            if (!cancelled)
            {
                // Detaches first so that Shutdown, if it raises ShuttingDown again, does not
                // re-enter this handler.
                _application.ShuttingDown -= ApplicationShuttingDown;
                _application.Shutdown();
            }
        }

        protected override void FinishOverride()
        {
            if (_application == null)
            {
                return;
            }

            if (_screenSettings.RequiresLogOff)
            {
                // Only a Yes answer sets LogOffUser to true, and any other answer sets it to
                // false.
                _shutdownActions.LogOffUser = MiscUtils.ShowMessageBox(_localizedResources.GetTranslation("ConfigurationGuide_Finished_LogOffRequired_Text"), _localizedResources.GetTranslation("ConfigurationGuide_Finished_LogOffRequired_Header"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
            }

            _application.ShuttingDown -= ApplicationShuttingDown;
            _application.Shutdown();
        }
    }
}
