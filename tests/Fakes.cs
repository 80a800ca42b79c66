using System.Collections.Generic;
using Tobii.ISConfig.Common.LocalizedResources;
using Tobii.ISConfig.Common.Services;

namespace ISConfig.Tests
{
    /// <summary>Translates every key to itself.</summary>
    internal sealed class KeyTranslations : ILocalizedResources
    {
        public string GetTranslation(string key) => key;
    }

    /// <summary>Records the dialogs instead of showing them; option dialogs get the given answer.</summary>
    internal sealed class RecordingDialogService : IDialogService
    {
        public bool Answer { get; set; }
        public List<string> Shown { get; } = new List<string>();

        public void ShowMessage(string title, string message) => Shown.Add("message: " + title);
        public void ShowWarningMessage(string title, string message) => Shown.Add("warning: " + title);
        public void ShowErrorMessage(string title, string message) => Shown.Add("error: " + title);

        public bool ShowOptionDialog(string title, string message)
        {
            Shown.Add("option: " + title);
            return Answer;
        }
    }
}
