/*
 * Registers the guide's services with a Ninject kernel. The bindings cover the host application
 * passed to the constructor, six page view models bound to one base type, and shared singletons
 * for resources, the SDK provider, screen settings and shutdown actions. Dialog and measurement
 * providers are created per request. The main window is built lazily by a factory that pulls its
 * view model from the same kernel, so it can only be resolved once this module is loaded.
 */
using Ninject;
using Ninject.Modules;
using Tobii.PCEye.ConfigurationGuide.Model;
using Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels;
using Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Services;
using Tobii.ISConfig.Common.Utilities.TecSdk;
using Tobii.ISConfig.Common.ViewModel;
using System.Windows;
using Tobii.PCEye.ConfigurationGuide.Presentation.Views;

namespace Tobii.PCEye.ConfigurationGuide
{
    public class GuideModule : NinjectModule
    {
        private readonly IApplication _application;

        public GuideModule(IApplication application)
        {
            _application = application;
        }

        public override void Load()
        {
            // The instance given to the constructor is returned for every request, so all
            // consumers share the one host application.
            Bind<IApplication>().ToConstant(_application);

            // Six bindings to the same base type, from StartViewModel to FinishViewModel; a
            // request for all PageViewModel instances yields a new one of each.
            Bind<PageViewModel>().To<StartViewModel>();
            Bind<PageViewModel>().To<UsageViewModel>();
            Bind<PageViewModel>().To<DisplayViewModel>();
            Bind<PageViewModel>().To<CalibrationViewModel>();
            Bind<PageViewModel>().To<RegistrationViewModel>();
            Bind<PageViewModel>().To<FinishViewModel>();

            // The factory runs on the first request only, and later requests reuse those
            // resources.
            Bind<ILocalizedResources>().ToMethod(c => _application.CreateResources()).InSingletonScope();
            Bind<ITecSdkProvider>().To<TecSdkProvider>().InSingletonScope();
            Bind<IScreenSettings>().To<Model.ScreenSettings>().InSingletonScope();
            Bind<IShutdownActions>().To<Model.ShutdownActions>().InSingletonScope();
            // No scope is set here or on the next binding, so each request creates a new dialog
            // service and measurement provider.
            Bind<IDialogService>().To<DialogService>();
            Bind<IMeasurementConfigurationProvider>().To<Model.FileMeasurementConfigurationProvider>();
            Bind<Window>().ToMethod(CreateMainWindow).InSingletonScope();
        }

        private Window CreateMainWindow(Ninject.Activation.IContext context)
        {
            // MainWindowViewModel has no explicit binding, so Ninject creates it through its
            // implicit self-binding for concrete classes; the context argument is not used.
            var mainWindow = new MainWindow { DataContext = KernelInstance.Get<MainWindowViewModel>() };

            return mainWindow;
        }
    }
}
