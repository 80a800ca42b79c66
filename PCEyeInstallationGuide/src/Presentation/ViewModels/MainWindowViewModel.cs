/*
 * Page navigator for the guide window. It lets the current page veto an application shutdown and
 * shuts the application down when the guide finishes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.ViewModel;

namespace Tobii.PCEye.InstallationGuide.Presentation.ViewModels
{
    public sealed class MainWindowViewModel : PageNavigatorViewModel
    {
        private readonly IApplication _application;

        public MainWindowViewModel(IEnumerable<PageViewModel> pages, IApplication application)
            : base(pages)
        {
            _application = application;
            // A null application is allowed, and then all shutdown handling is skipped.
            if (_application != null)
            {
                _application.ShuttingDown += ApplicationShuttingDown;
            }
        }

        protected override void FinishOverride()
        {
            if (_application != null)
            {
                // Detaching first means this handler cannot veto the shutdown requested on the
                // next line.
                _application.ShuttingDown -= ApplicationShuttingDown;
                _application.Shutdown();
            }
        }

        private void ApplicationShuttingDown(object sender, CancelEventArgs e)
        {
            if (Current != null)
            {
                // If the page returns false, Cancel is set and the application keeps running. With
                // no current page, nothing is vetoed.
                e.Cancel = !Current.RequestCancel();
            }
        }
    }
}
