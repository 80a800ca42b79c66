/*
 * Declares titled message dialogs at three levels, and an option dialog whose answer comes back as
 * a boolean.
 */
#region Using Directives


#endregion

namespace Tobii.ISConfig.Common.Services
{
    public interface IDialogService
    {
        void ShowMessage(string title, string message);

        void ShowWarningMessage(string title, string message);

        void ShowErrorMessage(string title, string message);

        bool ShowOptionDialog(string title, string message);
    }
}
