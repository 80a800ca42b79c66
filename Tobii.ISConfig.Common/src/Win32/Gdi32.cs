using System;
using System.Runtime.InteropServices;

namespace Tobii.ISConfig.Common.Win32
{
    /// <summary>
    /// The gdi32.dll functions that the programs call.
    /// </summary>
    public static class Gdi32
    {
        public enum DeviceCap
        {
            HorizontalSizeInMillimeters = 4,
            VerticalSizeInMillimeters = 6,
            LogicalPixelsX = 88,
            LogicalPixelsY = 90
        }

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, DeviceCap index);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public static int HorizontalPixelPerInch()
        {
            return GetScreenDeviceCaps(DeviceCap.LogicalPixelsX);
        }

        public static int VerticalPixelPerInch()
        {
            return GetScreenDeviceCaps(DeviceCap.LogicalPixelsY);
        }

        private static int GetScreenDeviceCaps(DeviceCap index)
        {
            var hdc = User32.GetDC(IntPtr.Zero);
            try
            {
                return GetDeviceCaps(hdc, index);
            }
            finally
            {
                User32.ReleaseDC(IntPtr.Zero, hdc);
            }
        }
    }
}
