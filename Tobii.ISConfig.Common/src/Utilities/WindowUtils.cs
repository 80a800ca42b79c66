using System;
using System.Windows;
using System.Windows.Interop;
using Tobii.ISConfig.Common.Win32;

namespace Tobii.ISConfig.Common.Utilities
{
    public static class WindowUtils
    {
        private const int GWL_STYLE = -16;
        private const int GWL_EXSTYLE = -20;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;
        private const int WS_EX_DLGMODALFRAME = 0x1;
        private const uint SWP_NOSIZE = 0x1;
        private const uint SWP_NOMOVE = 0x2;
        private const uint SWP_NOZORDER = 0x4;
        private const uint SWP_FRAMECHANGED = 0x20;

        /// <summary>
        /// Gives a shown window the standard dialog look: a modal frame without icon and without
        /// minimize and maximize boxes.
        /// </summary>
        public static void SetDialogStyle(Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            User32.SetWindowLong(handle, GWL_STYLE, User32.GetWindowLong(handle, GWL_STYLE) & ~(WS_MAXIMIZEBOX | WS_MINIMIZEBOX));
            User32.SetWindowLong(handle, GWL_EXSTYLE, User32.GetWindowLong(handle, GWL_EXSTYLE) | WS_EX_DLGMODALFRAME);
            User32.SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
        }
    }
}
