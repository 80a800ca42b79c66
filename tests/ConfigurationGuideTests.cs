using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.Setting;
using Tobii.PCEye.ConfigurationGuide.Model;
using Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels;
using Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels;
using Xunit;

namespace ISConfig.Tests
{
    /// <summary>
    /// The configuration guide's pages with the real settings files of the guide, which each test
    /// puts back as they were. The screen is the X display that the tests run on. Under Mono nothing
    /// can implement ITecSdk (it names a WPF control), so the pages that need a tracker are tested
    /// only where they do without one.
    /// </summary>
    [Collection("Settings files and registry")]
    public sealed class ConfigurationGuideTests : IDisposable
    {
        private const string Guide = "PCEye Configuration Guide";
        private readonly FileRestorer _restorer = new FileRestorer();
        private readonly RecordingDialogService _dialogs = new RecordingDialogService();

        public ConfigurationGuideTests()
        {
            _restorer.Keep(Path.Combine(SettingsPaths.GetTobiiApplicationDataFolderPath(Guide), "SystemSetupSettings.xml"));
            _restorer.Keep(Path.Combine(SettingsPaths.GetTobiiApplicationDataFolderPath(Guide), "PcEyeModeSettings.xml"));
            _restorer.Keep(Path.Combine(SettingsPaths.GetTobiiUserApplicationDataFolderPath(Guide), "RegistrationSettings.xml"));
        }

        public void Dispose() => _restorer.Dispose();

        [Fact]
        public void ClosingTheWindowAsksTheCurrentPageAndShutsDownOnYes()
        {
            var application = new FakeApplication();
            var page = new StartViewModel(new KeyTranslations(), _dialogs, new ScreenSettings());
            // Under Mono the navigation commands cannot announce a page, so the page is made current by hand.
            var window = new MainWindowViewModel(new PageViewModel[0], application, new RecordingShutdownActions(), new ScreenSettings(), _dialogs, new KeyTranslations()) { Current = page };

            Assert.False(application.RequestClose());
            Assert.Equal(new[] { "option: ConfigurationGuide_Common_Close_Message_Header" }, _dialogs.Shown);
            Assert.Equal(0, application.ShutdownCount);

            _dialogs.Answer = true;
            Assert.True(application.RequestClose());
            Assert.Equal(1, application.ShutdownCount);
        }

        [Fact]
        public void TheUsagePageSavesThePrimaryMonitorAsTheEyeTrackedOne()
        {
            var usage = new UsageViewModel(new KeyTranslations(), _dialogs) { MonitorSelection = new MonitorSelectionViewModel() };
            usage.Enter();
            Assert.Equal(-1, usage.MonitorSelection.RefreshInterval);

            usage.MonitorSelection.SelectedMonitor = Screen.PrimaryScreen;
            Assert.True(usage.IsValid);
            usage.Leave(false);

            Assert.Equal(0, usage.MonitorSelection.RefreshInterval);
            var saved = SettingsHelper<SystemSetupSettings>.GetSettings(Guide, "SystemSetupSettings.xml").SystemSetups[0];
            Assert.Equal(Screen.PrimaryScreen.GetFriendlyScreenDeviceId(), saved.EyeTrackedMonitorDeviceName);
        }

        private static MeasureViewModel Measure(MeasurementUnits unit)
        {
            // The page's constructor needs a tracker; its measures need only its unit and texts.
            var page = (ManualScreenSizeViewModel)FormatterServices.GetUninitializedObject(typeof(ManualScreenSizeViewModel));
            typeof(ManualScreenSizeViewModel).GetField("_localizedResources", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, new KeyTranslations());
            var measure = new MeasureViewModel(page);
            page.MeasurementAndPresentationUnit = unit;
            Assert.Equal(unit, measure.MeasurementUnits);
            return measure;
        }

        [Theory]
        [InlineData(MeasurementUnits.Metric, "10", "", 100)]
        [InlineData(MeasurementUnits.Imperial, "3", "15", 100)]
        public void AMeasureNeedsANumberWithAPointAndIsTakenInItsUnit(MeasurementUnits unit, string length, string fractions, double millimeters)
        {
            Assert.False(Measure(unit).Validate());

            var comma = Measure(unit);
            comma.Measure = "1,5";
            Assert.Equal("Failed", comma["Measure"]);
            Assert.Equal(new[] { DisplayNotification.IncorrectDecimalSeparator }, comma.ValidationErrors.ToArray());

            var word = Measure(unit);
            word.Fractions = "a";
            word.Measure = "ten";
            Assert.Equal("Failed", word["Measure"]);
            Assert.Equal(unit == MeasurementUnits.Imperial ? "Failed" : null, word["Fractions"]);
            Assert.Equal(new[] { DisplayNotification.MissingData }, word.ValidationErrors.ToArray());
            Assert.False(word.Validate());

            var measure = Measure(unit);
            measure.Measure = length;
            measure.Fractions = fractions;
            Assert.Null(measure["Measure"] ?? measure["Fractions"]);
            Assert.True(measure.Validate());
            Assert.Equal(millimeters, measure.LineLength);
        }

        [Fact]
        public void KnownComputerModelsAreLookedUpInTheMeasurementConfiguration()
        {
            EyeTrackingMeasurementConfiguration Read(string content)
            {
                var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
                if (content != null)
                {
                    File.WriteAllText(file, content);
                }
                var read = new FileMeasurementConfigurationProvider(new FakeApplication { MeasurementConfigurationFile = file }).GetConfiguration();
                File.Delete(file);
                return read;
            }

            var configuration = Read(
                "<EyeTrackingMeasurementConfiguration><KnownEyeTrackingHosts><EyeTrackingHostInfo><Name>Slate 12</Name>" +
                "<ComputerSystemInfo><Model>S12</Model><Manufacturer>Maker</Manufacturer></ComputerSystemInfo>" +
                "<MonitorMeasurement><PhysicalMonitorWidthInMillimeters>260</PhysicalMonitorWidthInMillimeters>" +
                "<PhysicalMonitorHeightInMillimeters>170</PhysicalMonitorHeightInMillimeters></MonitorMeasurement>" +
                "</EyeTrackingHostInfo></KnownEyeTrackingHosts></EyeTrackingMeasurementConfiguration>");

            var slate = new ComputerSystemInfo("Maker", "S12");
            Assert.True(configuration.IsKnownComputerSystem(slate));
            Assert.Equal("Slate 12", configuration.GetKnownDeviceName(slate));
            Assert.Equal(260, configuration.GetMonitorMeasurement(slate).PhysicalMonitorWidthInMillimeters);
            Assert.Equal(90, configuration.GetMonitorMeasurement(slate).AngleTrackerStand);
            Assert.False(configuration.IsKnownComputerSystem(new ComputerSystemInfo("Maker", "S13")));
            Assert.Null(configuration.GetKnownDeviceName(new ComputerSystemInfo("Other", "S12")));

            Assert.Empty(Read("<EyeTrackingMeasurementConfiguration><KnownEyeTrackingHosts>").KnownEyeTrackingHosts);
            Assert.Empty(Read(null).KnownEyeTrackingHosts);
        }

        [Fact]
        public void TheRegistrationFormChecksTheEMailWhenMailIsWantedOrAnAddressGiven()
        {
            var registration = new RegistrationViewModel(new KeyTranslations(), _dialogs, new NoTecSdkProvider());
            registration.ValidateForm();
            Assert.True(registration.IsFormValid);
            Assert.True(registration.IsEmailValidationEnabled);

            registration.MailNotification = true;
            registration.ValidateForm();
            Assert.False(registration.IsFormValid);
            Assert.Equal("ConfigurationGuide_Register_EmailValidation", registration["Email"]);

            registration.MailNotification = false;
            registration.Email = " ada@ ";
            Assert.False(registration.IsEmailValidationEnabled);
            registration.ValidateForm();
            Assert.False(registration.IsFormValid);

            registration.Email = " ada.lovelace@example.org ";
            registration.ValidateForm();
            Assert.True(registration.IsFormValid);
            Assert.Equal("ada.lovelace@example.org", registration.Email);
        }

        [Fact]
        public void ClosingTheFinishPageStartsTheEyeControlOptionsWithTheChosenArguments()
        {
            const string key = @"Software\Tobii\Eye Control Suite";
            var actions = new RecordingShutdownActions();
            var finish = new FinishViewModel(new KeyTranslations(), _dialogs, actions) { LaunchGazeInteractionSettings = true };
            var existed = Registry.LocalMachine.OpenSubKey(key) != null;
            try
            {
                using (var suite = Registry.LocalMachine.CreateSubKey(key))
                {
                    suite.SetValue("EyeControlOptionsPath", "/opt/eye-control/EyeControlOptions.exe");
                }

                finish.Leave(false);
                Assert.Empty(actions.Actions);

                finish.Leave(true);
                var action = Assert.Single(actions.Actions);
                Assert.Equal("/opt/eye-control/EyeControlOptions.exe", action.FileName);
                Assert.Equal("-ShowSettings -StartWindowsControl", action.Arguments);

                finish.LaunchWindowsControl = false;
                finish.LaunchGazeInteractionSettings = false;
                finish.Leave(true);
                Assert.Single(actions.Actions);
            }
            finally
            {
                if (!existed)
                {
                    Registry.LocalMachine.DeleteSubKeyTree(key);
                }
            }
        }
    }
}
