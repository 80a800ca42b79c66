// Stand-in for the engine's platform helpers (see the README): the cursor utilities, the window
// hit test and the secure desktop watcher, with only the members that MouseCursor uses. The
// cursor utilities and the hit test work through Windows itself: the cursor position through
// Windows Forms, the buttons through SendInput, the system cursors through SetSystemCursor and
// SystemParametersInfo, the hit test through WindowFromPoint and WM_NCHITTEST. The secure desktop
// never starts.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Cursor = System.Windows.Forms.Cursor;

namespace TobiiPeltemex.SharedComponents.Utilities
{
    public static class CursorUtilities
    {
        private const uint SpiSetCursors = 0x0057;
        private const uint InputMouse = 0;
        private const uint XButton1 = 0x0001;
        private const uint XButton2 = 0x0002;

        // The standard system cursors (OCR_NORMAL, OCR_IBEAM, OCR_WAIT, OCR_CROSS, OCR_UP,
        // OCR_SIZENWSE, OCR_SIZENESW, OCR_SIZEWE, OCR_SIZENS, OCR_SIZEALL, OCR_NO, OCR_HAND,
        // OCR_APPSTARTING, OCR_HELP).
        private static readonly uint[] SystemCursorIds = { 32512, 32513, 32514, 32515, 32516, 32642, 32643, 32644, 32645, 32646, 32648, 32649, 32650, 32651 };

        [Flags]
        private enum MouseEventFlags : uint
        {
            LeftDown = 0x0002,
            LeftUp = 0x0004,
            RightDown = 0x0008,
            RightUp = 0x0010,
            MiddleDown = 0x0020,
            MiddleUp = 0x0040,
            XDown = 0x0080,
            XUp = 0x0100
        }

        public static Point GetCursorPosition()
        {
            var position = Cursor.Position;
            return new Point(position.X, position.Y);
        }

        public static void SetCursorPosition(Point point)
        {
            Cursor.Position = new System.Drawing.Point((int)Math.Round(point.X), (int)Math.Round(point.Y));
        }

        /// <summary>Puts back the system cursors of the user's scheme.</summary>
        public static void ResetAllDefaultCursors()
        {
            SystemParametersInfo(SpiSetCursors, 0, IntPtr.Zero, 0);
        }

        /// <summary>Replaces every standard system cursor with the given cursor.</summary>
        public static void SetAllCursors(Cursor cursor)
        {
            ReplaceSystemCursors(cursor.Handle);
        }

        /// <summary>Replaces every standard system cursor with the cursor in the given file.</summary>
        public static void SetCursor(string cursorFile)
        {
            var cursor = LoadCursorFromFile(cursorFile);
            if (cursor == IntPtr.Zero)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Cannot load the cursor " + cursorFile + ".");
            }

            try
            {
                ReplaceSystemCursors(cursor);
            }
            finally
            {
                DestroyCursor(cursor);
            }
        }

        public static void MouseDown(MouseButton button)
        {
            SendButton(button, true);
        }

        public static void MouseUp(MouseButton button)
        {
            SendButton(button, false);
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

        private static void ReplaceSystemCursors(IntPtr cursor)
        {
            // SetSystemCursor takes the cursor it is given, so each id gets its own copy.
            foreach (var id in SystemCursorIds)
            {
                SetSystemCursor(CopyIcon(cursor), id);
            }
        }

        private static void SendButton(MouseButton button, bool down)
        {
            var input = new Input { Type = InputMouse };
            switch (button)
            {
                case MouseButton.Left:
                    input.Mouse.Flags = down ? MouseEventFlags.LeftDown : MouseEventFlags.LeftUp;
                    break;
                case MouseButton.Right:
                    input.Mouse.Flags = down ? MouseEventFlags.RightDown : MouseEventFlags.RightUp;
                    break;
                case MouseButton.Middle:
                    input.Mouse.Flags = down ? MouseEventFlags.MiddleDown : MouseEventFlags.MiddleUp;
                    break;
                default:
                    input.Mouse.Flags = down ? MouseEventFlags.XDown : MouseEventFlags.XUp;
                    input.Mouse.MouseData = button == MouseButton.XButton1 ? XButton1 : XButton2;
                    break;
            }

            SendInput(1, new[] { input }, Marshal.SizeOf(typeof(Input)));
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MouseInput
        {
            public int Dx;
            public int Dy;
            public uint MouseData;
            public MouseEventFlags Flags;
            public uint Time;
            public IntPtr ExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct Input
        {
            public uint Type;
            public MouseInput Mouse;
        }

        [DllImport("user32.dll")]
        private static extern uint SendInput(uint inputCount, Input[] inputs, int size);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadCursorFromFile(string fileName);

        [DllImport("user32.dll")]
        private static extern IntPtr CopyIcon(IntPtr icon);

        [DllImport("user32.dll")]
        private static extern bool DestroyCursor(IntPtr cursor);

        [DllImport("user32.dll")]
        private static extern bool SetSystemCursor(IntPtr cursor, uint id);

        [DllImport("user32.dll")]
        private static extern bool SystemParametersInfo(uint action, uint param, IntPtr value, uint winIni);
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
        private const uint WmNcHitTest = 0x0084;

        /// <summary>Asks the window under the point which part of it the point is over.</summary>
        public static WindowHitTestValue HitTestPoint(int x, int y)
        {
            var window = WindowFromPoint(new NativePoint { X = x, Y = y });
            if (window == IntPtr.Zero)
            {
                return WindowHitTestValue.HTNOWHERE;
            }

            var position = (IntPtr)((y << 16) | (x & 0xFFFF));
            return (WindowHitTestValue)SendMessage(window, WmNcHitTest, IntPtr.Zero, position).ToInt32();
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NativePoint
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(NativePoint point);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr window, uint message, IntPtr wParam, IntPtr lParam);
    }

    public sealed class SecureDesktopWatcher : IDisposable
    {
        public event EventHandler SecureDesktopStarted;

        public void Dispose()
        {
        }
    }
}
