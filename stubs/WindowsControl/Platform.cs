// Stand-in for the engine's platform helpers (see the README): the cursor utilities, the window
// hit test and the secure desktop watcher, with only the members that MouseCursor uses. The cursor
// position is the real one, through Windows Forms; the cursors that are set are kept in memory;
// the hit test sees one maximized window with a standard title bar on the primary screen; the
// secure desktop never starts.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Cursor = System.Windows.Forms.Cursor;
using Screen = System.Windows.Forms.Screen;

namespace TobiiPeltemex.SharedComponents.Utilities
{
    public static class CursorUtilities
    {
        /// <summary>The cursor file that replaces the system cursors, or null for the default cursors.</summary>
        internal static string CurrentCursorFile { get; private set; }

        /// <summary>The cursor that replaces all system cursors, or null.</summary>
        internal static Cursor CurrentCursor { get; private set; }

        public static Point GetCursorPosition()
        {
            var position = Cursor.Position;
            return new Point(position.X, position.Y);
        }

        public static void SetCursorPosition(Point point)
        {
            Cursor.Position = new System.Drawing.Point((int)Math.Round(point.X), (int)Math.Round(point.Y));
        }

        public static void ResetAllDefaultCursors()
        {
            CurrentCursorFile = null;
            CurrentCursor = null;
        }

        public static void SetAllCursors(Cursor cursor)
        {
            CurrentCursorFile = null;
            CurrentCursor = cursor;
        }

        public static void SetCursor(string cursorFile)
        {
            CurrentCursor = new Cursor(cursorFile);
            CurrentCursorFile = cursorFile;
        }

        public static void MouseDown(MouseButton button)
        {
        }

        public static void MouseUp(MouseButton button)
        {
        }

        public static void Click(MouseButton button, int mouseUpDelay)
        {
            MouseDown(button);
            Thread.Sleep(mouseUpDelay);
            MouseUp(button);
        }

        public static void DoubleClick(MouseButton button, int mouseUpDelay)
        {
            Click(button, mouseUpDelay);
            Click(button, mouseUpDelay);
        }
    }
}

namespace Tobii.TecSDK.PlatformServices.Win32
{
    /// <summary>The parts of a window that a point can be over, as Windows names them.</summary>
    public enum WindowHitTestValue
    {
        HTNOWHERE = 0,
        HTCLIENT = 1,
        HTCAPTION = 2,
        HTSYSMENU = 3,
        HTMINBUTTON = 8,
        HTMAXBUTTON = 9,
        HTCLOSE = 20
    }

    public static class WindowHitTest
    {
        private const int CaptionHeight = 30;
        private const int ButtonWidth = 46;

        public static WindowHitTestValue HitTestPoint(int x, int y)
        {
            var window = Screen.PrimaryScreen.Bounds;
            if (!window.Contains(x, y))
            {
                return WindowHitTestValue.HTNOWHERE;
            }

            if (y >= window.Top + CaptionHeight)
            {
                return WindowHitTestValue.HTCLIENT;
            }

            if (x < window.Left + CaptionHeight)
            {
                return WindowHitTestValue.HTSYSMENU;
            }

            switch ((window.Right - 1 - x) / ButtonWidth)
            {
                case 0:
                    return WindowHitTestValue.HTCLOSE;
                case 1:
                    return WindowHitTestValue.HTMAXBUTTON;
                case 2:
                    return WindowHitTestValue.HTMINBUTTON;
                default:
                    return WindowHitTestValue.HTCAPTION;
            }
        }
    }

    public sealed class SecureDesktopWatcher : IDisposable
    {
        public event EventHandler SecureDesktopStarted;

        public void Dispose()
        {
        }
    }
}
