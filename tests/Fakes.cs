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

namespace ISConfig.Tests
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using Tobii.ISConfig.Common.Utilities.TecSdk;
    using Tobii.ISConfig.Common.ViewModel;
    using Tobii.ISConfig.TecSDK.Common;
    using Tobii.PCEye.ConfigurationGuide.Model;

    /// <summary>
    /// Gives no tracker: ITecSdk names a WPF control, so under Mono nothing can implement it.
    /// </summary>
    internal sealed class NoTecSdkProvider : ITecSdkProvider
    {
        public ITecSdk TecSdk => null;
        public bool IsSdkLoaded => false;
        public bool IsSdkInstalled => false;
        public void UnloadSdk() { }
    }

    internal sealed class FakeApplication : IApplication
    {
        public event EventHandler<CancelEventArgs> ShuttingDown;

        public string MeasurementConfigurationFile { get; set; }
        public int ShutdownCount { get; private set; }

        public void Shutdown() => ShutdownCount++;

        /// <summary>Asks, as closing the main window does, whether the application may shut down.</summary>
        public bool RequestClose()
        {
            var closing = new CancelEventArgs();
            ShuttingDown?.Invoke(this, closing);
            return !closing.Cancel;
        }
        public Tobii.ISConfig.Common.LocalizedResources.ILocalizedResources CreateResources() => new KeyTranslations();
        public string GetConfigurationFilePath(string fileId) => fileId == FileMeasurementConfigurationProvider.ConfigurationFileId ? MeasurementConfigurationFile : null;
    }

    internal sealed class RecordingShutdownActions : IShutdownActions
    {
        public System.Collections.Generic.List<ProcessStartInfo> Actions { get; } = new System.Collections.Generic.List<ProcessStartInfo>();
        public bool LogOffUser { get; set; }
        public void AddShutdownAction(ProcessStartInfo info) => Actions.Add(info);
        public void InvokeShutdownActions() { }
    }
}

namespace ISConfig.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>Puts the files that a test changes back as they were.</summary>
    internal sealed class FileRestorer : IDisposable
    {
        private readonly Dictionary<string, byte[]> _originals = new Dictionary<string, byte[]>();

        public string Keep(string file)
        {
            if (!_originals.ContainsKey(file))
            {
                _originals[file] = File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
            return file;
        }

        public void Dispose()
        {
            foreach (var original in _originals)
            {
                if (original.Value == null)
                {
                    File.Delete(original.Key);
                }
                else
                {
                    File.WriteAllBytes(original.Key, original.Value);
                }
            }
        }
    }
}
