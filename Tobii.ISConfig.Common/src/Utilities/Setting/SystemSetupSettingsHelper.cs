/*
 * Works out which display configuration the machine is in now and ties it to saved measurements.
 * GetCurrentSetup asks Win32 for each display adapter and its first monitor, builds an identifier
 * from the primary display, and returns the matching stored SystemSetup if the settings file has
 * one. SaveSetup loads the stored list, moves the given setup to its front and writes the list
 * back. SetCalibrationPlane sends a measurement set to a connected tracker through the SDK.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using Tobii.ISConfig.Common.Win32;
using TobiiPeltemex.SharedComponents.Logging;
using Tobii.ISConfig.TecSDK.Common;

namespace Tobii.ISConfig.Common.Utilities.Setting
{
    /// <summary>
    /// Convenience methods for reading/writing system setup settings.
    /// </summary>
    public class SystemSetupSettingsHelper
    {        
        // types for querying screen information
        #region Struct and Enum

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        struct DisplayDevice
        {
            /// <summary>
            /// cb must hold the struct's marshalled size before each EnumDisplayDevices call; the
            /// strings are fixed-length inline buffers matching the native layout.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int cb;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;
            [MarshalAs(UnmanagedType.U4)]
            public DisplayDeviceStateFlags StateFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;
        }

        [Flags, System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027")]
        enum DisplayDeviceStateFlags
        {
            /// <summary>The device is part of the desktop.</summary>
            AttachedToDesktop = 0x1,
            MultiDriver = 0x2,
            /// <summary>The device is the primary desktop.</summary>
            PrimaryDevice = 0x4,
            /// <summary>Represents a pseudo device used to mirror application drawing for remoting or other purposes.</summary>
            MirroringDriver = 0x8,
            /// <summary>The device is VGA compatible.</summary>
            VGACompatible = 0x16,
            /// <summary>The device is removable; it cannot be the primary display.</summary>
            Removable = 0x20,
            /// <summary>The device has more display modes than its output devices support.</summary>
            ModesPruned = 0x8000000,
            Remote = 0x4000000,
            Disconnect = 0x2000000
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called with a null device it enumerates adapters by index, and called with an adapter
        /// name it enumerates the monitors on that adapter; it returns false once the index runs
        /// past the last device.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DisplayDevice lpDisplayDevice,
                                              uint dwFlags);

        private static SystemSetupSettings TryGetSettings(string applicationName, string fileName,
                                                          SystemSetupSettings defaultValue)
        {
            return SettingsHelper<SystemSetupSettings>.TryGetSettings(applicationName, fileName, defaultValue);
        }

        private static void SaveSettings(SystemSetupSettings settings, string applicationName, string fileName)
        {
            SettingsHelper<SystemSetupSettings>.SaveSettings(settings, applicationName, fileName);
        }

        /// <summary>
        /// Reads the file on every access; any read failure yields an empty SystemSetupSettings
        /// instead of an exception.
        /// </summary>
        private static SystemSetupSettings CurrentSettings
        {
            get
            {
                return TryGetSettings(NameHelper.ConfigurationGuideSettingsFolderName, NameHelper.Files.SystemSetupSettingsFileName,
                                      new SystemSetupSettings());
            }
        }

        public static SystemSetup GetCurrentSetup()
        {
            string primaryDisplayId = string.Empty;
            List<string> displayIds = new List<string>();
            string defaultDisplayDeviceName;

            try
            {
                DisplayDevice d = new DisplayDevice();
                // The struct is sized before the first call; the loop resets the size after each
                // pair of calls.
                d.cb = Marshal.SizeOf(d);

                // A major version above 5 selects the Screen device name, such as \\.\DISPLAY1;
                // otherwise the size string from GetMonitorNameForWindowsXP is used, and the
                // adapter loop below matches it only if a device name contains it.
                if (Environment.OSVersion.Version.Major > 5)
                {
                    // Vista and greater
                    //
                    defaultDisplayDeviceName = Screen.PrimaryScreen.DeviceName;
                }
                else
                {
                    // XP
                    //
                    defaultDisplayDeviceName = GetMonitorNameForWindowsXP();
                }

                for (uint id = 0; EnumDisplayDevices(null, id, ref d, 0); id++)
                {
                    // Overwrites d with the first monitor of this adapter, so the ID recorded next
                    // is the monitor's; the monitor's device name extends the adapter name with a
                    // monitor suffix, which is why the primary check uses Contains.
                    EnumDisplayDevices(d.DeviceName, 0, ref d, 0);

                    displayIds.Add(d.DeviceID);

                    if (d.DeviceName != null && d.DeviceName.Contains(defaultDisplayDeviceName))
                    {
                        primaryDisplayId = d.DeviceID;
                    }

                    // Restored before the next adapter query, since the same struct is reused for
                    // every call.
                    d.cb = Marshal.SizeOf(d);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get current display settings", ex);
                // On any failure the fresh default setup is returned without a lookup in the saved
                // settings.
                return new SystemSetup();
            }

            SystemSetup currentSetup = new SystemSetup()
            {
                PrimaryDisplayId = primaryDisplayId,
                PrimaryDeviceName = defaultDisplayDeviceName,
                DisplayIds = displayIds,
            };

            // A saved setup with the same identifier, carrying its stored measurements, takes
            // precedence; otherwise the new setup has default measurements.
            return CurrentSettings.GetSetup(currentSetup.Identifier) ?? currentSetup;
        }

        /// <summary>
        /// Is used to fetch monitor information for computers that utilize win xp, since win xp
        /// is not compatible with the Screen.PrimaryScreen.DeviceName string (such as \DISPLAY1) type of string.
        /// This will return the physical screen size as a string such as "width/height" in millimeters.
        /// </summary>
        /// <returns>Monitor Name</returns>
        private static string GetMonitorNameForWindowsXP()
        {
            // Takes a device context for the whole screen, reads two physical sizes in millimetres
            // and releases the context before returning; for example, values 340 and 270 give
            // "340/270".
            IntPtr hdc = User32.GetDC(IntPtr.Zero);
            int height = Gdi32.GetDeviceCaps(hdc, Gdi32.DeviceCap.HorizontalSizeInMillimeters);
            int width = Gdi32.GetDeviceCaps(hdc, Gdi32.DeviceCap.VerticalSizeInMillimeters);
            User32.ReleaseDC(IntPtr.Zero, hdc);
            return (height + "/" + width);
        }

        #endregion

        #region Internal Methods

        public static void SaveSetup(SystemSetup setup)
        {
            // Read, modify, write: the stored list is loaded, the setup is moved to the front with
            // the list trimmed to ten, and the whole list is saved; a write failure is logged and
            // rethrown by SettingsHelper.
            var settings = CurrentSettings;
            settings.SetSetup(setup);
            SaveSettings(settings, NameHelper.ConfigurationGuideSettingsFolderName, NameHelper.Files.SystemSetupSettingsFileName);
        }

        public static void SetCalibrationPlane(ITecSdk tecSdk, MonitorMeasurementSettings settings)
        {
            // Without a tracker connection nothing is sent or logged.
            if (tecSdk.IsConnectedToTracker)
            {
                System.Windows.Size screenSize = new Size(settings.PhysicalMonitorWidthInMillimeters,
                                                          settings.PhysicalMonitorHeightInMillimeters);

                double distanceScreenToTracker = settings.DistanceBetweenScreenAndTracker;
                double distanceScreenLowerEdgeToTracker = settings.DistanceBetweenScreenLowerEdgeAndTracker;
                double angleStand = settings.AngleTrackerStand;

                double offsetMountX = settings.OffsetMountX;
                double offsetMountY = settings.OffsetMountY;
                double offsetMountZ = settings.OffsetMountZ;
                double angleMount = settings.AngleMount;

                // Log the calibration settings that we are sending down to the tracker.
                Log.InfoFormat(

                        "Setting calibration plane{0}Screen size: {1}, {2}{0}Distance screen to tracker: {3}{0}Distance screen lower edge to tracker: {4}{0}Angle stand: {5}{0}" +
                        "Angle mount: {6}{0}Offset (X,Y,Z): {7},{8},{9}", Environment.NewLine, screenSize.Width,
                        screenSize.Height, distanceScreenToTracker, distanceScreenLowerEdgeToTracker, angleStand,
                        angleMount, offsetMountX, offsetMountY, offsetMountZ);

                // Argument order matters: the stand angle comes before the three mount offsets,
                // and the mount angle is last.
                tecSdk.SetCalibrationPlane(
                    screenSize,
                    distanceScreenToTracker,
                    distanceScreenLowerEdgeToTracker,
                    angleStand,
                    offsetMountX,
                    offsetMountY,
                    offsetMountZ,
                    angleMount);
            }
        }
        #endregion

    }
}
