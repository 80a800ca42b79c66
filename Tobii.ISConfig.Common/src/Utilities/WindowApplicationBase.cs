using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using Tobii.ISConfig.Common.LocalizedResources;

namespace Tobii.ISConfig.Common.Utilities
{
    /// <summary>
    /// Base of the guides' applications: each start (and each hand-over of arguments from a later
    /// start) parses the arguments, then the main window is created and shown, or brought forward.
    /// </summary>
    public abstract class WindowApplicationBase : ApplicationStartup
    {
        private readonly StartupOptions _options;
        private Window _mainWindow;

        protected WindowApplicationBase(StartupOptions options)
        {
            _options = options;
            if ((options & StartupOptions.UnexpectedError) != 0)
            {
                DispatcherUnhandledException += (s, e) => Presentation.MessageBox.ShowError(e.Exception.Message);
            }
        }

        protected abstract Window CreateMainWindow(LocalizedResourceManager resourceManager);

        protected virtual void ParseArgs(string[] args)
        {
        }

        protected override void ParseArgsAndExecute(string[] args)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(() => ParseArgsAndExecute(args)));
                return;
            }

            ParseArgs(args);
            if (_mainWindow != null)
            {
                if (_mainWindow.WindowState == WindowState.Minimized)
                {
                    _mainWindow.WindowState = WindowState.Normal;
                }

                _mainWindow.Activate();
                return;
            }

            if ((_options & StartupOptions.LocalizedResourcesFromFolder) != 0)
            {
                MergeLocalizedResourcesFromFolder();
            }

            _mainWindow = CreateMainWindow(ResourceManager);
            MainWindow = _mainWindow;
            _mainWindow.Show();
        }

        /// <summary>
        /// Gives the full path of a file beside the program.
        /// </summary>
        protected static string GetApplicationPath(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        private void MergeLocalizedResourcesFromFolder()
        {
            var folder = GetApplicationPath("LocalizedResources");
            if (!Directory.Exists(folder))
            {
                return;
            }

            foreach (var file in Directory.GetFiles(folder, "*.xaml"))
            {
                using (var stream = File.OpenRead(file))
                {
                    Resources.MergedDictionaries.Add((ResourceDictionary)XamlReader.Load(stream));
                }
            }
        }
    }
}
