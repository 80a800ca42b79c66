using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using Tobii.ISConfig.Common.Navigation;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.Configuration;
using Tobii.ISConfig.Common.Utilities.Setting;
using Tobii.PCEye.InstallationGuide.Model;
using Tobii.PCEye.InstallationGuide.Presentation.ViewModels;
using Tobii.PCEye.InstallationGuide.Presentation.ViewModels.GuideViewModels;
using Xunit;

namespace ISConfig.Tests
{
    /// <summary>
    /// The installation guide's pages with the real settings, runner and timer. The runner reads
    /// the installers from the running program's configuration file, which these tests extend for
    /// the time of a test.
    /// </summary>
    [Collection("Settings files and registry")]
    public sealed class InstallationGuideTests : IDisposable
    {
        private readonly string _id = Guid.NewGuid().ToString("N");
        private readonly List<string> _files = new List<string>();
        private readonly FileRestorer _restorer = new FileRestorer();
        private readonly RecordingDialogService _dialogs = new RecordingDialogService();

        public void Dispose()
        {
            _files.ForEach(File.Delete);
            _restorer.Dispose();
        }

        /// <summary>The folder that the runner looks for installers in.</summary>
        private static string InstallerFolder => Path.GetDirectoryName(typeof(InstallationRunner).Assembly.Location);

        private string AddInstaller(string name, string script)
        {
            var path = Path.Combine(InstallerFolder, name + _id + ".sh");
            _files.Add(path);
            File.WriteAllText(path, "#!/bin/sh\n" + script + "\n");
            Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        private void ListInstallers(string fileElements)
        {
            var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            _restorer.Keep(configFile);
            var config = File.Exists(configFile) ? XDocument.Load(configFile) : new XDocument(new XElement("configuration"));
            var sections = config.Root.Element("configSections");
            if (sections == null)
            {
                config.Root.AddFirst(sections = new XElement("configSections"));
            }
            sections.Add(XElement.Parse("<section name=\"InstallationFiles\" type=\"" + typeof(FilesSection).AssemblyQualifiedName + "\" />"));
            config.Root.Add(XElement.Parse("<InstallationFiles name=\"InstallationFiles\"><files><clear />" + fileElements.Replace("{id}", _id) + "</files></InstallationFiles>"));
            config.Save(configFile);
        }

        private static void WaitUntil(Func<bool> condition)
        {
            var timeout = DateTime.UtcNow.AddSeconds(30);
            while (!condition() && DateTime.UtcNow < timeout)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        private InstallationViewModel CreateInstallationPage(InstallationRunner runner)
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            return new InstallationViewModel(new KeyTranslations(), new GlueTimer(), runner, new DeviceSelection(), _dialogs);
        }

        [Fact]
        public void TheChosenDeviceModeIsSavedOnLeavingTheWelcomePage()
        {
            _restorer.Keep(Path.Combine(SettingsPaths.GetTobiiApplicationDataFolderPath("PCEye Configuration Guide"), "PcEyeModeSettings.xml"));
            var welcome = new WelcomeViewModel(new KeyTranslations(), new DeviceSelection(), _dialogs);
            Assert.False(welcome.IsValid);

            welcome.IsMobileModeSelected = true;
            welcome.IsExploreModeSelected = true;
            Assert.True(welcome.IsValid);
            Assert.False(welcome.IsMobileModeSelected);
            welcome.Leave(false);

            Assert.Equal(DeviceMode.Explore, PcEyeModeSettingsHelper.GetSettings("PCEye Configuration Guide", "PcEyeModeSettings.xml").SelectedDeviceMode);
        }

        [Fact]
        public void TheLicensePageIsValidOnlyOnceTheLicenseIsAccepted()
        {
            var license = new LicenseViewModel(new KeyTranslations(), _dialogs);
            Assert.False(license.IsValid);

            license.IsLicenseAccepted = true;
            Assert.True(license.IsValid);
            Assert.False(license.IsLicenseDeclined);

            license.IsLicenseDeclined = true;
            Assert.False(license.IsValid);
        }

        [Fact]
        public void ClosingTheWindowGoesOnOnlyWhenTheCurrentPageIsAnswered()
        {
            var application = new FakeApplication();
            // Under Mono the navigation commands cannot announce a page, so the page is made current by hand.
            var window = new MainWindowViewModel(new PageViewModel[0], application) { Current = new LicenseViewModel(new KeyTranslations(), _dialogs) };

            Assert.False(application.RequestClose());
            Assert.Equal(new[] { "option: InstallationGuide_Common_Close_Message_Header" }, _dialogs.Shown);

            _dialogs.Answer = true;
            Assert.True(application.RequestClose());
        }

        [Fact]
        public void TheInstallationPageRunsTheInstallersAndIsValidOnceTheyAreDone()
        {
            var marker = AddInstaller("runtime", "sleep 1; touch \"$0.ran\"") + ".ran";
            _files.Add(marker);
            ListInstallers("<file identifier=\"1\" displayName=\"Runtime\" fileName=\"runtime{id}.sh\" relativeSize=\"2\" />");
            var runner = new InstallationRunner();
            var page = CreateInstallationPage(runner);
            var installing = new List<bool>();
            page.PropertyChanged += (s, e) => { if (e.PropertyName == "IsInstalling") installing.Add(page.IsInstalling); };

            page.Enter();
            Assert.False(page.IsValid);
            WaitUntil(() => page.IsValid);

            Assert.True(File.Exists(marker));
            Assert.Equal(new[] { true, false }, installing);
            Assert.Equal("InstallationGuide_Mounting_Installing_Progress_Complete_Header", page.CurrentInstallInfo);
            Assert.Equal(100, runner.CurrentProgress);
            Assert.False(runner.IsRebootRequired);
            Assert.Empty(_dialogs.Shown);
        }

        [Fact]
        public void AnInstallerWaitsForTheProcessItNeedsClosedAndCancellingStopsTheRest()
        {
            var holder = Path.Combine(InstallerFolder, "hold" + _id);
            _files.Add(holder);
            File.Copy("/bin/sleep", holder);
            var first = AddInstaller("runtime", "sleep 3; touch \"$0.ran\"") + ".ran";
            var second = AddInstaller("driver", "touch \"$0.ran\"") + ".ran";
            _files.AddRange(new[] { first, second });
            ListInstallers(
                "<file identifier=\"1\" displayName=\"Runtime\" fileName=\"runtime{id}.sh\" relativeSize=\"2\" requireClosedProcess=\"hold{id}\" />" +
                "<file identifier=\"2\" displayName=\"Driver\" fileName=\"driver{id}.sh\" relativeSize=\"2\" />");
            var runner = new InstallationRunner();
            var page = CreateInstallationPage(runner);
            var started = new ManualResetEventSlim();
            runner.InstallProcessStarted += (s, e) => started.Set();
            Process.Start(holder, "3");

            page.Enter();
            Assert.True(started.Wait(TimeSpan.FromSeconds(30)));
            // The runner looks for the process once a second until it has gone.
            Assert.InRange(_dialogs.Shown.Count, 1, 3);
            Assert.All(_dialogs.Shown, shown => Assert.Equal("warning: InstallationGuide_Mounting_Installing_WaitingUntilProcessClosed_Caption", shown));

            runner.CancelInstallationProcess();
            Thread.Sleep(4000);
            Assert.False(File.Exists(first));
            Assert.False(File.Exists(second));
            Assert.False(page.IsInstalling);
        }

        [Fact]
        public void AMissingInstallerAndAnUnmetPrerequisiteAreReported()
        {
            var nothingListed = CreateInstallationPage(new InstallationRunner());
            nothingListed.Enter();
            WaitUntil(() => nothingListed.IsValid);
            Assert.Empty(_dialogs.Shown);

            AddInstaller("driver", "exit 0");
            ListInstallers(
                "<file identifier=\"1\" displayName=\"Runtime\" fileName=\"missing{id}.sh\" relativeSize=\"2\" />" +
                "<file identifier=\"2\" displayName=\"Driver\" fileName=\"driver{id}.sh\" relativeSize=\"2\">" +
                "<prerequisiteFiles><prerequisite identifier=\"1\" /></prerequisiteFiles></file>");
            var runner = new InstallationRunner();
            var page = CreateInstallationPage(runner);
            var cancelled = new ManualResetEventSlim();
            runner.InstallCancelled += (s, e) => cancelled.Set();

            page.Enter();
            Assert.True(cancelled.Wait(TimeSpan.FromSeconds(30)));

            Assert.Equal(new[]
            {
                "error: InstallationGuide_Mounting_Installing_Error_FileIsMissing_Title",
                "error: InstallationGuide_Mounting_Installing_Error_Incomplete_Caption"
            }, _dialogs.Shown);
            Assert.False(page.IsValid);
            Assert.False(page.IsInstalling);
        }

        [Fact]
        public void AnInstalledPrerequisiteIsMetAndItsDependantRuns()
        {
            var marker = AddInstaller("driver", "touch \"$0.ran\"") + ".ran";
            _files.Add(marker);
            AddInstaller("runtime", "exit 1");
            var productKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + _id;
            using (var product = Registry.LocalMachine.CreateSubKey(productKey))
            {
                product.SetValue("DisplayName", "Runtime " + _id);
                product.SetValue("DisplayVersion", "2.0");
            }
            try
            {
                ListInstallers(
                    "<file identifier=\"1\" displayName=\"Runtime {id}\" fileName=\"runtime{id}.sh\" relativeSize=\"2\" version=\"2.0\" />" +
                    "<file identifier=\"2\" displayName=\"Driver\" fileName=\"driver{id}.sh\" relativeSize=\"2\">" +
                    "<prerequisiteFiles><prerequisite identifier=\"1\" /></prerequisiteFiles></file>");
                var page = CreateInstallationPage(new InstallationRunner());

                page.Enter();
                WaitUntil(() => page.IsValid);

                Assert.True(File.Exists(marker));
                Assert.Empty(_dialogs.Shown);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(productKey);
            }
        }

        [Fact]
        public void TheGlueTimerCountsDownAndEnds()
        {
            var timer = new GlueTimer();
            var configuration = new ConfigurationViewModel(new KeyTranslations(), timer, new DeviceSelection(), _dialogs);
            configuration.Enter();
            Assert.Equal("01:00:00", configuration.GlueTimer.TimeLeft);

            timer.Start();
            WaitUntil(() => configuration.GlueTimer.TimeLeft == "00:59:59");
            Assert.True(configuration.GlueTimer.IsTimerTicking);
            timer.Paus();
            Assert.Throws<InvalidOperationException>(() => { timer.Start(); timer.Start(); });
            timer.Paus();

            var ended = new ManualResetEventSlim();
            timer.Ended += (s, e) => ended.Set();
            typeof(GlueTimer).GetProperty("TimeLeft").SetValue(timer, TimeSpan.FromSeconds(1));
            timer.Start();

            Assert.True(ended.Wait(TimeSpan.FromSeconds(10)));
            WaitUntil(() => configuration.GlueTimer.IsTimerEnded);
            Assert.Equal("00:00:00", configuration.GlueTimer.TimeLeft);
            Assert.False(configuration.GlueTimer.IsTimerTicking);
        }
    }
}
