using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Tobii.ISConfig.Common.Utilities;
using Tobii.ISConfig.Common.Utilities.Configuration;
using Xunit;

namespace ISConfig.Tests
{
    [Collection("Settings files and registry")]
    public sealed class InstallationTests : IDisposable
    {
        private const string UninstallKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private readonly string _id = Guid.NewGuid().ToString("N");
        private readonly List<string> _files = new List<string>();
        private readonly List<string> _productKeys = new List<string>();

        public void Dispose()
        {
            _files.ForEach(File.Delete);
            using (var uninstall = Registry.LocalMachine.CreateSubKey(UninstallKeyName))
            {
                _productKeys.ForEach(k => uninstall.DeleteSubKeyTree(k));
            }
        }

        /// <summary>
        /// Reads the files section of a configuration file written from the given file elements;
        /// each file element's installer is created beside the common assembly.
        /// </summary>
        private FilesCollection ReadFiles(string fileElements, params string[] installers)
        {
            var folder = Path.GetDirectoryName(typeof(InstallProcessesCollector).Assembly.Location);
            foreach (var installer in installers)
            {
                _files.Add(Path.Combine(folder, installer + _id + ".cmd"));
                File.WriteAllText(_files.Last(), "exit 0");
            }

            var config = Path.Combine(Path.GetTempPath(), _id + ".config");
            _files.Add(config);
            File.WriteAllText(config,
                "<configuration><configSections><section name=\"InstallationFiles\" type=\"" + typeof(FilesSection).AssemblyQualifiedName + "\" /></configSections>" +
                "<InstallationFiles name=\"InstallationFiles\"><files><clear />" + fileElements.Replace("{id}", _id) + "</files></InstallationFiles></configuration>");
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = config }, ConfigurationUserLevel.None);
            return ((FilesSection)configuration.GetSection("InstallationFiles")).Files;
        }

        private string AddInstalledProduct(string displayName, string version)
        {
            var productCode = Guid.NewGuid().ToString("B");
            using (var product = Registry.LocalMachine.CreateSubKey(UninstallKeyName + "\\" + productCode))
            {
                product.SetValue("DisplayName", displayName);
                product.SetValue("DisplayVersion", version);
            }
            _productKeys.Add(productCode);
            return productCode;
        }

        private static List<string> Collect(InstallProcessesCollector collector)
        {
            collector.GenerateProcesses(info => new Process { StartInfo = info });
            return collector.InstallProcesses.Select(p => p.Key.DisplayName + ":" + p.Value.StartInfo.Arguments).ToList();
        }

        [Fact]
        public void InstallersRunAfterTheirPrerequisites()
        {
            var files = ReadFiles(
                "<file identifier=\"1\" displayName=\"Driver\" fileName=\"driver{id}.cmd\" relativeSize=\"3\" arguments=\"/driver\">" +
                "<prerequisiteFiles><prerequisite identifier=\"2\" /></prerequisiteFiles></file>" +
                "<file identifier=\"2\" displayName=\"Runtime\" fileName=\"runtime{id}.cmd\" relativeSize=\"5\" arguments=\"/install {fileName}\" />",
                "driver", "runtime");
            var collector = new InstallProcessesCollector(files);

            var processes = Collect(collector);

            Assert.Equal(new[] { "Runtime:/install \"" + _files[1] + "\"", "Driver:/driver" }, processes);
            Assert.Equal(8, collector.TotalInstallSize);
        }

        [Fact]
        public void InstalledProductsAreSkippedOrReplacedByVersion()
        {
            AddInstalledProduct("Same " + _id, "2.0.0");
            var older = AddInstalledProduct("Old name of Newer " + _id, "1.5");
            AddInstalledProduct("Kept " + _id, "1.0");
            var files = ReadFiles(
                "<file identifier=\"1\" displayName=\"Same {id}\" fileName=\"same{id}.cmd\" relativeSize=\"1\" version=\"2.0.0\" />" +
                "<file identifier=\"2\" displayName=\"Newer {id}\" fileName=\"newer{id}.cmd\" relativeSize=\"1\" version=\"2.0\" replacePreviousVersions=\"true\"" +
                " uninstallBeforeInstall=\"true\" uninstallArguments=\"/x {productCode}\" executor=\"msiexec\" arguments=\"/i {fileName}\">" +
                "<alternateNames><alternateName displayName=\"Old name of Newer {id}\" /></alternateNames></file>" +
                "<file identifier=\"3\" displayName=\"Kept {id}\" fileName=\"kept{id}.cmd\" relativeSize=\"1\" version=\"2.0\" />",
                "same", "newer", "kept");

            var processes = Collect(new InstallProcessesCollector(files));

            Assert.Equal(new[] { "Newer " + _id + ":/x " + older, "Newer " + _id + ":/i \"" + _files[1] + "\"" }, processes);
        }

        [Fact]
        public void AProductIsFoundUnderItsDisplayNameOrAnAlternateName()
        {
            var productCode = AddInstalledProduct("Legacy " + _id, "3.1.4");
            var element = new FileElement(1, "Current " + _id, "x.msi");
            element.AlternateNames.Add(new AlternateNameElement("Other " + _id));
            element.AlternateNames.Add(new AlternateNameElement("Legacy " + _id));

            string foundCode;
            Version version;
            Assert.True(InstallUtils.IsInstalled(element, 0, out foundCode, out version));
            Assert.Equal(productCode, foundCode);
            Assert.Equal(new Version(3, 1, 4), version);

            Assert.False(InstallUtils.IsInstalled(new FileElement(2, "Absent " + _id, "y.msi"), 0, out foundCode, out version));
            Assert.Null(foundCode);
            Assert.Equal(new Version(0, 0), InstallUtils.ParseVersion("not a version"));
            Assert.True(InstallUtils.WaitUntilWindowsInstallerServiceIsAvailable(TimeSpan.Zero));
        }
    }
}
