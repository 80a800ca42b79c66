using System;
using System.Windows;
using Tobii.ISConfig.Common.Presentation;

namespace Tobii.ISConfig.Common.Services
{
    /// <summary>
    /// Shows the dialogs with the common MessageBox, on the UI thread, owned by the main window.
    /// </summary>
    public class DialogService : IDialogService
    {
        public void ShowMessage(string title, string message)
        {
            Show(message, title, MessageBoxButton.OK, MessageBoxSeverity.Information);
        }

        public void ShowWarningMessage(string title, string message)
        {
            Show(message, title, MessageBoxButton.OK, MessageBoxSeverity.Warning);
        }

        public void ShowErrorMessage(string title, string message)
        {
            Show(message, title, MessageBoxButton.OK, MessageBoxSeverity.Error);
        }

        public bool ShowOptionDialog(string title, string message)
        {
            return Show(message, title, MessageBoxButton.YesNo, MessageBoxSeverity.Question) == true;
        }

        private static bool? Show(string message, string caption, MessageBoxButton button, MessageBoxSeverity severity)
        {
            var application = Application.Current;
            if (application != null && !application.Dispatcher.CheckAccess())
            {
                return (bool?)application.Dispatcher.Invoke(new Func<bool?>(() => Show(message, caption, button, severity)));
            }

            return Presentation.MessageBox.Show(message, caption, button, severity, application == null ? null : application.MainWindow);
        }
    }
}
