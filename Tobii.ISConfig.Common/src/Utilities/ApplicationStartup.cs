/*
 * Base WPF application that runs a subclass's Initialize and then ParseArgsAndExecute with the
 * command-line arguments, turning any startup exception into an error box and exit code -1.
 * Exceptions that reach the UI dispatcher later are logged rather than ending the process.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Presentation;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities
{
    public abstract class ApplicationStartup : Application
    {
        protected LocalizedResourceManager ResourceManager { get; set; }
        protected abstract void Initialize();
        protected abstract void ParseArgsAndExecute(string[] args);

        protected ApplicationStartup()
        {
            // Each exception in the InnerException chain is logged separately, outermost first;
            // marking it handled keeps the application running after the error.
            DispatcherUnhandledException += (s, e) => {
                for (var exception = e.Exception; exception != null; exception = exception.InnerException)
                {
                    Log.Error("Unhandled exception", exception);
                }                                                   
                e.Handled = true;
            };
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            try
            {
                // Initialize runs first so argument handling can rely on what it sets up; if it
                // throws, the arguments are never parsed.
                Initialize();
                ParseArgsAndExecute(e.Args);
            }
            catch (Exception ex)
            {
                Presentation.MessageBox.ShowError("Error during application initialization." + Environment.NewLine +
                                     ex.Message + Environment.NewLine +
                                     ex.StackTrace);
                Shutdown(-1);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);


            try
            {
                CleanUp();
            }
            catch (Exception ex)
            {
                Log.Error("Error during application cleanup", ex);
            }
        }

        protected void CleanUp()
        {
        }

        /// <summary>
        /// The path is resolved as a relative URI, and for equal keys a dictionary merged later
        /// takes precedence over earlier ones.
        /// </summary>
        protected void LoadResourceDictionary(string resourceFile)
        {
            var resourceDir = new ResourceDictionary { Source = new Uri(resourceFile, UriKind.Relative) };
            Resources.MergedDictionaries.Add(resourceDir);
        }
    }
}
