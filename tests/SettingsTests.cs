using System;
using System.IO;
using System.Linq;
using Tobii.ISConfig.Common.Utilities.Setting;
using TobiiPeltemex.SharedComponents.EyeTrackerDevices;
using Xunit;

namespace ISConfig.Tests
{
    public sealed class SettingsTests : IDisposable
    {
        private readonly string _application = "ISConfig.Tests." + Guid.NewGuid();

        public void Dispose()
        {
            Directory.Delete(SettingsPaths.GetTobiiApplicationDataFolderPath(_application), true);
            Directory.Delete(SettingsPaths.GetTobiiUserApplicationDataFolderPath(_application), true);
        }

        [Fact]
        public void EachSettingsTypeIsReadBackAsSaved()
        {
            var registration = new RegistrationSettings { FirstName = "Ada", LastName = "Lovelace", EMailAddress = "ada@example.org", Id = 42, Guid = "g", UserCategory = "End user" };
            RegistrationSettingsHelper.SaveSettings(registration, _application, "Registration.xml");
            Assert.True(File.Exists(Path.Combine(SettingsPaths.GetTobiiUserApplicationDataFolderPath(_application), "Registration.xml")));
            Assert.True(registration.Equals(RegistrationSettingsHelper.TryGetSettings(_application, "Registration.xml", null)));

            EyeTrackerSettingsHelper.SaveSettings(new EyeTrackerSettings("TX60-123"), _application, "EyeTracker.xml");
            Assert.Equal("TX60-123", EyeTrackerSettingsHelper.GetSettings(_application, "EyeTracker.xml").SerialNumber);

            PcEyeModeSettingsHelper.SaveSettings(new PcEyeModeSettings(DeviceMode.MobileMini), _application, "Mode.xml");
            Assert.Equal(DeviceMode.MobileMini, PcEyeModeSettingsHelper.GetSettings(_application, "Mode.xml").SelectedDeviceMode);

            var setups = new SystemSetupSettings();
            setups.SetSetup(new SystemSetup
            {
                PrimaryDisplayId = "MONITOR\\A",
                PrimaryDeviceName = "\\\\.\\DISPLAY1",
                EyeTrackedMonitorDeviceName = "\\\\.\\DISPLAY1",
                MeasurementSettings = new MonitorMeasurementSettings { PhysicalMonitorWidthInMillimeters = 510, PhysicalMonitorHeightInMillimeters = 290, AngleMount = 20 }
            });
            SettingsHelper<SystemSetupSettings>.SaveSettings(setups, _application, "Setup.xml");
            var setup = SettingsHelper<SystemSetupSettings>.GetSettings(_application, "Setup.xml").GetSetup("MONITOR\\A, \\\\.\\DISPLAY1");
            Assert.True(setup.IsKnownSetup);
            Assert.True(setups.SystemSetups[0].MeasurementSettings.Equals(setup.MeasurementSettings));
        }

        [Fact]
        public void AMissingFileGivesNewSettingsAndABrokenOneTheFallback()
        {
            var fallback = new EyeTrackerSettings("fallback");
            Assert.Equal(string.Empty, EyeTrackerSettingsHelper.TryGetSettings(_application, "EyeTracker.xml", fallback).SerialNumber);

            File.WriteAllText(Path.Combine(SettingsPaths.GetTobiiApplicationDataFolderPath(_application), "EyeTracker.xml"), "<EyeTrackerSettings><Serial");
            Assert.Same(fallback, EyeTrackerSettingsHelper.TryGetSettings(_application, "EyeTracker.xml", fallback));
            Assert.ThrowsAny<Exception>(() => EyeTrackerSettingsHelper.GetSettings(_application, "EyeTracker.xml"));

            File.WriteAllText(Path.Combine(SettingsPaths.GetTobiiApplicationDataFolderPath(_application), "Mode.xml"),
                "<PcEyeModeSettings><SelectedDeviceMode>Hovercraft</SelectedDeviceMode></PcEyeModeSettings>");
            Assert.Equal(DeviceMode.Unknown, PcEyeModeSettingsHelper.GetSettings(_application, "Mode.xml").SelectedDeviceMode);
        }

        [Fact]
        public void SystemSetupsKeepTheTenNewestFirst()
        {
            var settings = new SystemSetupSettings();
            for (var i = 0; i < 12; i++)
            {
                settings.SetSetup(new SystemSetup { PrimaryDisplayId = "display" + i });
            }
            settings.SetSetup(new SystemSetup { PrimaryDisplayId = "display5", EyeTrackedMonitorDeviceName = "again" });

            Assert.Equal(10, settings.SystemSetups.Count);
            Assert.Equal(new[] { "display5", "display11", "display10", "display9", "display8", "display7", "display6", "display4", "display3", "display2" },
                settings.SystemSetups.Select(s => s.PrimaryDisplayId).ToArray());
            Assert.Equal("again", settings.GetSetup("display5, ").EyeTrackedMonitorDeviceName);
            Assert.Null(settings.GetSetup("display0, "));
        }

        [Theory]
        [InlineData("tx60-1234", DeviceMode.Mobile, 12, 32.5, 20)]
        [InlineData("ITX40-1234", DeviceMode.Mobile, 50, 0, 22)]
        [InlineData("XYZ-1234", DeviceMode.Go, 1, 2, 3)]
        public void DefaultTrackerPositionsFollowTheModelAndTheDeviceMode(string serial, DeviceMode mode, double distance, double lowerEdge, double angle)
        {
            var settings = new MonitorMeasurementSettings { DistanceBetweenScreenAndTracker = 1, DistanceBetweenScreenLowerEdgeAndTracker = 2, AngleMount = 3 };
            settings.ApplyTrackerDefaultPosition(EyeTrackerDeviceHelper.GetEyeTrackerIntegratedSystemVersion(serial), mode, 5);

            Assert.Equal(distance, settings.DistanceBetweenScreenAndTracker, 6);
            Assert.Equal(lowerEdge, settings.DistanceBetweenScreenLowerEdgeAndTracker, 6);
            Assert.Equal(angle, settings.AngleMount, 6);
        }
    }
}
