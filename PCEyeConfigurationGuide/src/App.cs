/*
 * A WPF application that builds one Ninject kernel on demand from a GuideModule and resolves all
 * its services, window included, from it. Initialize configures logging and localized resources,
 * then sets up the TecSdk client. ParseArgs copies command-line flags into the resolved
 * IScreenSettings, and arguments sent by a second instance go through the dispatcher to
 * ParseArgsAndExecute. The main window's Closing event is forwarded as ShuttingDown.
 * IApplication.Shutdown unhooks that event, closes the dispatcher, unloads the SDK and runs the
 * shutdown actions before the WPF shutdown.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Ninject;
using TobiiPeltemex.SharedComponents.Application;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.TecSdk;
using Tobii.ISConfig.Common.ViewModel;
using Tobii.ISConfig.TecSDK.Common;
using Tobii.PCEye.ConfigurationGuide.Model;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.PCEye.ConfigurationGuide
{
    public class App : WindowApplicationBase, IApplication, ISingleInstanceApplication
    {
        GuideModule guideModule;
        IKernel kernel;
        IScreenSettings screenSettings;
        ArgumentInputDispatcher argumentInputDispatcher;
        public event EventHandler<CancelEventArgs> ShuttingDown;

        public App()
            : base(StartupOptions.LocalizedResourcesFromFolder)
        {
        }

        /// <summary>
        /// Created on first access and kept, so every kernel built here shares one module that is
        /// handed this application.
        /// </summary>
        private GuideModule GuideModule
        {
            get { return guideModule ?? (guideModule = new GuideModule(this)); }
        }

        private IKernel Kernel
        {
            // Every Kernel.Get in this class goes through this one kernel, so the bindings always
            // come from GuideModule.
            get { return kernel ?? (kernel = new StandardKernel(GuideModule)); }
        }

        #region IApplication

        public ILocalizedResources CreateResources()
        {
            // Each call builds a fresh manager and replaces ResourceManager, so earlier references
            // keep the old instance.
            ResourceManager = new LocalizedResourceManager(LocalizedResourceManager.ResourceSource.PCEye);

            ResourceManager.ApplyResources(System.Globalization.CultureInfo.CurrentCulture, Resources);

            return ResourceManager;
        }

        public string GetConfigurationFilePath(string fileId)
        {
            // Only the measurement configuration id maps to a file; any other id, null included,
            // yields null.
            if (fileId == FileMeasurementConfigurationProvider.ConfigurationFileId)
                return GetApplicationPath("MeasurementConfiguration.xml");
            return null;
        }

        protected override void Initialize()
        {
            Log.Configure(NameHelper.EventSource.ConfigurationGuide);

            Log.Info("Logging configured");

            CreateResources();

            var tecSdk = Kernel.Get<ITecSdkProvider>().TecSdk;

            // When Init fails the method returns early, so the visibility and window-control
            // settings below are never applied.
            if (!tecSdk.Init(NameHelper.TecClientName.ConfigurationGuide))
            {
                Log.Error("Failed to initialize TecClient.");
                return;
            }

            //Prevent from appearing on TecClient list:
            if (tecSdk.IsPubliclyVisible)
            {
                tecSdk.IsPubliclyVisible = false;
            }

            if (!tecSdk.SupportsWindowsControl)
            {
                tecSdk.SupportsWindowsControl = true;
            }
        }

        public void InitializeArgumentInputDispatching(ArgumentInputDispatcher dispatcher)
        {
            // Kept so IApplication.Shutdown can close and dispose it.
            argumentInputDispatcher = dispatcher;
            argumentInputDispatcher.Open();
            argumentInputDispatcher.ArgumentInputReceived += OnNewInputArgumentReceivedFromOtherInstance;
        }

        protected override void ParseArgs(string[] args)
        {
            // Both flags are reassigned on every parse, so an argument list without a flag resets
            // it to false. For example, {"-eyeTrackerChanged"} gives HasDisplaySettingsChanged
            // false and HasEyeTrackerChanged true. Matching is exact and case-sensitive.
            screenSettings = Kernel.Get<IScreenSettings>();

            screenSettings.HasDisplaySettingsChanged = args.Any(a => a == "-displaySettingsChanged");
            screenSettings.HasEyeTrackerChanged = args.Any(a => a == "-eyeTrackerChanged");
        }

        protected override Window CreateMainWindow(LocalizedResourceManager resourceManager)
        {
            var window = Kernel.Get<Window>();

            // Closing is forwarded as ShuttingDown, so subscribers can cancel the close.
            window.Closing += WindowClosing;

            return window;
        }

        private void OnNewInputArgumentReceivedFromOtherInstance(object sender, ArgumentInputReceivedEventArgs inputArgumentReceivedEventArgs)
        {
            // Arguments passed by another instance go through the full parse-and-execute path, as
            // if given at startup.
            ParseArgsAndExecute(inputArgumentReceivedEventArgs.Arguments.ToArray());
        }

        #endregion

        void IApplication.Shutdown()
        {
            // Unhooked first, so closing the window during this shutdown no longer raises
            // ShuttingDown.
            MainWindow.Closing -= WindowClosing;

            // Null when InitializeArgumentInputDispatching was never called.
            if (argumentInputDispatcher != null)
            {
                argumentInputDispatcher.Close();
                argumentInputDispatcher.Dispose();
            }

            Kernel.Get<ITecSdkProvider>().UnloadSdk();
            Kernel.Get<IShutdownActions>().InvokeShutdownActions();
            Shutdown();
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            if (ShuttingDown != null)
            {
                // Handlers get the window's own CancelEventArgs, so setting Cancel stops the
                // close.
                ShuttingDown(this, e);
            }
        }

        #region ISingleInstanceApplication implementation

        int ISingleInstanceApplication.Run()
        {
            return Run();
        }

        #endregion
    }
}
