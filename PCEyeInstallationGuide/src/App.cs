/*
 * Runs the PCEye installation guide as a single-instance windowed application. Initialize sets up
 * logging and localized resources. The main window is resolved from a Ninject kernel that is built
 * lazily from a GuideModule holding this App. Window closing is routed through ShuttingDown so
 * that listeners can veto it. On shutdown the app either restarts Windows or launches the
 * notifier, depending on the installation runner, and then exits.
 */
using System;
using System.ComponentModel;

using System.Diagnostics;
using System.IO;
using System.Windows;
using Ninject;
using Tobii.ISConfig.Common.Services;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.ViewModel;
using Tobii.ISConfig.Common.LocalizedResources;
using TobiiPeltemex.SharedComponents.Application;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.PCEye.InstallationGuide
{
	public class App : WindowApplicationBase, IApplication, ISingleInstanceApplication
	{
		public App()
			: base(StartupOptions.UnexpectedError)
		{
		}
		public event EventHandler<CancelEventArgs> ShuttingDown;
		private GuideModule _guideModule;
		private IKernel _kernel;
		
		private GuideModule GuideModule
		{
			get { return _guideModule ?? (_guideModule = new GuideModule(this)); }
		}

		private IKernel Kernel
		{
			// Reading Kernel also creates GuideModule on first use, so both are built once, at the
			// first window request.
			get { return _kernel ?? (_kernel = new StandardKernel(GuideModule)); }
		}

		public void InitializeArgumentInputDispatching(ArgumentInputDispatcher dispatcher)
		{
			
		}

		//
		// IApplication interface
		//
		public ILocalizedResources CreateResources()
		{
			ResourceManager = new LocalizedResourceManager(LocalizedResourceManager.ResourceSource.PCEye);

			// Resources are applied for the thread's current culture, not the UI culture.
			ResourceManager.ApplyResources(System.Globalization.CultureInfo.CurrentCulture, Resources);
			return ResourceManager;
		}

		public string GetConfigurationFilePath(string fileId)
		{
			// Returns null for every fileId.
			return null;
		}

		// Initialize the application
		protected override void Initialize()
		{

			Log.Configure("PCEye Installation Guide");
			Log.Info("Logging configured");
			CreateResources();
        }

		protected override Window CreateMainWindow(LocalizedResourceManager resourceManager)
		{
			var window = Kernel.Get<Window>();
			window.Closing += WindowClosing;

			return window;
		}

		private void WindowClosing(object sender, CancelEventArgs e)
		{
			if (ShuttingDown != null)
			{
				// Listeners get fresh args starting uncancelled; with no listeners, the close
				// proceeds untouched.
				CancelEventArgs cancelEventArgs = new CancelEventArgs(false);
				ShuttingDown(this, cancelEventArgs);
				e.Cancel = cancelEventArgs.Cancel;
			}
		}

		void IApplication.Shutdown()
		{
			Kernel.Get<Window>().Closing -= WindowClosing;
			var installationRunner = Kernel.Get<IInstallationRunner>();
			// When a reboot is required, the notifier is skipped and Windows restarts via
			// "shutdown -r".
			if (!installationRunner.IsRebootRequired)
			{
				var notifierPath = NameHelper.Paths.NotifierPath;
				if (File.Exists(notifierPath))
				{
					Process.Start(notifierPath, "-StartConfigurationGuide");
				}
				else
				{
					Log.Error("Failed to start Notifier, cannot find '" + notifierPath + "'");
				}
			}
			else
			{
				Process.Start("ShutDown", "-r");
			}
			// This calls the base Shutdown, because the explicit IApplication.Shutdown can't be
			// reached by simple name, so there is no recursion.
			Shutdown();
		}
		
		int ISingleInstanceApplication.Run()
		{
			return Run();
		}
	}
}
