/*
 * Sets up the installation guide's Ninject bindings. The application object passed to the
 * constructor becomes a constant, and five page view models share the PageViewModel service. The
 * device selection, installation runner, timer, localized resources and main window are each
 * created once per kernel. The window is built on first request, with its view model resolved from
 * the same kernel.
 */
using System.Windows;
using Ninject;
using Ninject.Activation;
using Ninject.Modules;
using Tobii.PCEye.InstallationGuide.Model;
using Tobii.PCEye.InstallationGuide.Presentation.ViewModels;
using Tobii.PCEye.InstallationGuide.Presentation.ViewModels.GuideViewModels;
using Tobii.PCEye.InstallationGuide.Presentation.Views;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Services;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.ViewModel;

namespace Tobii.PCEye.InstallationGuide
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
			Bind<IApplication>().ToConstant(_application);

			// These five bindings all register under PageViewModel, so in Ninject a request for a
			// single PageViewModel is ambiguous and the pages can only be resolved as a
			// collection.
			Bind<PageViewModel>().To<WelcomeViewModel>();
			Bind<PageViewModel>().To<LicenseViewModel>();
			Bind<PageViewModel>().To<InstallationViewModel>();
			Bind<PageViewModel>().To<ConfigurationViewModel>();
			Bind<PageViewModel>().To<FinalizeViewModel>();

			Bind<IDialogService>().To<DialogService>();
			Bind<IDeviceSelection>().To<DeviceSelection>().InSingletonScope();
			Bind<IInstallationRunner>().To<InstallationRunner>().InSingletonScope();
			Bind<IGlueTimer>().To<GlueTimer>().InSingletonScope();
			// Resources are created through the application on first request, not while Load runs.
			Bind<ILocalizedResources>().ToMethod(c => _application.CreateResources()).InSingletonScope();
			Bind<Window>().ToMethod(CreateMainWindow).InSingletonScope();
		}

		/// <summary>
		/// KernelInstance is the kernel this module is loaded into, so the view model's
		/// dependencies come from these bindings.
		/// </summary>
		private Window CreateMainWindow(IContext context)
		{
			var window = new MainWindow
			{
				DataContext = KernelInstance.Get<MainWindowViewModel>()
			};
			return window;
		}
	}
}
