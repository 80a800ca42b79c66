// Stand-in for the Windows Control engine that creates and drives the mouse cursor (see the
// README): the engine's interfaces and settings, with only the members that MouseCursor uses, and
// plain implementations of the server facade and the error reporting service that the host start
// (stubs/WindowsControlHost) hands to the cursor.
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace Tobii.TecSDK.Common
{
    /// <summary>The mouse cursor as the engine drives it.</summary>
    public interface IMouseCursor
    {
        bool IsDraggingAllowed { get; }
        string Cursor { get; set; }
        Point GetPosition();
        void SetPosition(Point pointOnScreen);
        void Click(MouseButton button);
        void DoubleClick(MouseButton button);
        void ButtonDown(MouseButton button);
        void ButtonUp(MouseButton button);
    }

    /// <summary>The engine's error reporting.</summary>
    public interface IErrorReportingService
    {
        void LogWarn(string message, Exception exception);
        void LogError(string message);
        void LogErrorFormat(Exception exception, string format, params object[] args);
    }

    /// <summary>The engine's server, as far as its Windows Control settings go.</summary>
    public interface IServerFacade
    {
        event EventHandler<Data.InteractionSettingsEventArgs> EffectiveInteractionSettingsChanged;

        Data.WindowsControlSettings GetEffectiveWindowsControlSettings();
    }

    /// <summary>The engine's server: it holds the effective Windows Control settings.</summary>
    public class ServerFacade : IServerFacade
    {
        private Data.WindowsControlSettings _windowsControlSettings = new Data.WindowsControlSettings();

        public event EventHandler<Data.InteractionSettingsEventArgs> EffectiveInteractionSettingsChanged;

        /// <summary>Gets or sets the effective settings; setting them tells whoever follows them.</summary>
        public Data.WindowsControlSettings WindowsControlSettings
        {
            get { return _windowsControlSettings; }
            set
            {
                _windowsControlSettings = value;
                var handler = EffectiveInteractionSettingsChanged;
                if (handler != null)
                {
                    handler(this, new Data.InteractionSettingsEventArgs());
                }
            }
        }

        public Data.WindowsControlSettings GetEffectiveWindowsControlSettings()
        {
            return _windowsControlSettings;
        }
    }

    /// <summary>The engine's error reporting, written through Trace.</summary>
    public class ErrorReportingService : IErrorReportingService
    {
        public void LogWarn(string message, Exception exception)
        {
            Trace.TraceWarning("{0} {1}", message, exception);
        }

        public void LogError(string message)
        {
            Trace.TraceError(message);
        }

        public void LogErrorFormat(Exception exception, string format, params object[] args)
        {
            Trace.TraceError("{0} {1}", string.Format(format, args), exception);
        }
    }
}

namespace Tobii.TecSDK.Common.Data
{
    public class MouseEmulationSettings
    {
        /// <summary>Milliseconds between the button going down and up in a click.</summary>
        public int MouseClickDelayMouseUp { get; set; }
    }

    public class WindowsControlSettings
    {
        public MouseEmulationSettings MouseEmulationSettings { get; set; } = new MouseEmulationSettings();
    }

    public class InteractionSettingsEventArgs : EventArgs
    {
    }
}
