// Stand-in for the Windows Control engine that creates and drives the mouse cursor (see the
// README): the engine's interfaces and settings, with only the members that MouseCursor uses.
using System;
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
