/*
 * Screen helpers: a device name trimmed at its first null character, the current display's
 * rotation in degrees, and whether the primary screen is landscape.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using FormScreen = System.Windows.Forms.Screen;
using Tobii.ISConfig.Common.Win32;

namespace Tobii.ISConfig.Common.Utilities
{
    public static class ScreenUtils
    {
        public static string GetFriendlyScreenDeviceId(this FormScreen screen)
        {
            var screenDeviceName = screen == null || screen.DeviceName == null
                                       ? String.Empty
                                       : screen.DeviceName;
            // Text after the first '\0' is dropped; a null screen or name gives an empty string,
            // and a name that starts with '\0' is returned unchanged.
            var indexOfFirstNull = screenDeviceName.IndexOf('\0');
            if (indexOfFirstNull > 0)
            {
                screenDeviceName = screenDeviceName.Substring(0, indexOfFirstNull);
            }

            return screenDeviceName;
        }

        public static int ScreenRotation
        {
            get
            {
                var dispDevMode = new User32.DEVMODE();
                // dmSize must be set before the call; the orientation 0 to 3 times 90 gives 0, 90,
                // 180 or 270 degrees.
                dispDevMode.dmSize = (ushort)Marshal.SizeOf(dispDevMode);
                if (User32.EnumDisplaySettings(null, User32.ENUM_CURRENT_SETTINGS, ref dispDevMode) == false)
                    throw new Win32Exception("Cannot retreive display settings.");

                return Convert.ToInt32(dispDevMode.dmDisplayOrientation * 90);
            }
        }

        public static bool IsLandscapeOrientation
        {
            get
            {
                var screenHeight = FormScreen.PrimaryScreen.Bounds.Height;
                // A square screen counts as landscape.
                return (FormScreen.PrimaryScreen.Bounds.Width >= screenHeight);
            }
        }
    }
}
