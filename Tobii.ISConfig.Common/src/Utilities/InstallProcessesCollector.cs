/*
 * Builds the ordered list of installer processes from configured FileElements. Each file path is
 * resolved against the executing assembly's directory. Files that exist yield zero to two start
 * infos, an optional uninstall followed by the install, depending on what is already on the
 * machine. A caller-supplied factory turns each start info into a Process, and the file's
 * RelativeSize is summed per process. Missing files raise InstallerFileNotFound and are skipped.
 * The list is then reordered so each entry follows its prerequisites; PrerequisitesException is
 * thrown when that cannot be done.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Tobii.ISConfig.Common.Utilities.Configuration;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities
{
    public class InstallProcessesCollector
    {
        private readonly FilesCollection _filesCollection;

        /// <summary>
        /// Null until GenerateProcesses reaches the ordering step; replaced on each call, and after
        /// a PrerequisitesException it holds the entries that could be placed.
        /// </summary>
        private List<KeyValuePair<FileElement, Process>> _installProcessList;

        public InstallProcessesCollector(FilesCollection filesCollection)
        {
            _filesCollection = filesCollection;
        }

        public event EventHandler<InstallerFileNotFoundEventArgs> InstallerFileNotFound;

        public IList<KeyValuePair<FileElement, Process>> InstallProcesses
        {
            get
            {
                return _installProcessList;
            }
        }

        public int TotalInstallSize { get; private set; }

        /// <summary>
        /// The size is added once per process, so a file that is uninstalled then installed counts
        /// twice. Example: RelativeSize 10 with an uninstall step adds 20.
        /// </summary>
        public void GenerateProcesses(Func<ProcessStartInfo, Process> processFactory)
        {
            TotalInstallSize = 0;
            var installProcessList = new List<KeyValuePair<FileElement, Process>>();

            foreach (FileElement installerFile in _filesCollection)
            {
                string fullInstallerPath = AppendCurrentDirectoryToPath(installerFile.FileName);

                if (File.Exists(fullInstallerPath))
                {
                    foreach (Process process in CreateInstallProcessesInfo(installerFile).Select(processFactory))
                    {
                        installProcessList.Add(new KeyValuePair<FileElement, Process>(installerFile, process));
                        TotalInstallSize += installerFile.RelativeSize;
                    }
                }
                else
                {
                    // A missing file does not stop generation; it is reported by the event and the
                    // log, and processing moves on to the next file.
                    var fileNotFound = InstallerFileNotFound;
                    if (fileNotFound != null)
                    {
                        fileNotFound(this, new InstallerFileNotFoundEventArgs(installerFile));
                    }
                    Log.Warn("File does not exist: " + fullInstallerPath);
                }
            }

            FillInstallProcessListAccordingToPrerequisites(installProcessList);
        }

        private static string GetInstallationPath(FileElement fileElement)
        {
            if (fileElement == null)
            {
                return string.Empty;
            }

            return AppendCurrentDirectoryToPath(fileElement.FileName);
        }

        /// <summary>
        /// Trimming backslashes keeps a leading "\" from making Path.Combine treat the name as
        /// rooted. Example: "\Drivers\setup.exe\" becomes "&lt;assembly dir&gt;\Drivers\setup.exe".
        /// A null path yields the assembly directory itself, and a drive-qualified name still
        /// replaces the directory.
        /// </summary>
        private static string AppendCurrentDirectoryToPath(string path)
        {
            if (path == null)
            {
                path = string.Empty;
            }

            // App path without file name
            string currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            if (currentDirectory == null)
            {
                return path;
            }

            return Path.Combine(currentDirectory, path.Trim('\\'));
        }

        private void FillInstallProcessListAccordingToPrerequisites(ICollection<KeyValuePair<FileElement, Process>> installProcessList)
        {
            // Files present on disk that produced no process were skipped as already installed.
            // They count as satisfied prerequisites alongside entries already placed in the list.
            _installProcessList = new List<KeyValuePair<FileElement, Process>>();

            // An installer that is present but skipped as already installed meets the prerequisites that name it.
            var installedIdentifiers = _filesCollection.Cast<FileElement>()
                .Where(file => File.Exists(GetInstallationPath(file)) && installProcessList.All(kvp => kvp.Key.Identifier != file.Identifier))
                .Select(file => file.Identifier).ToList();
            Predicate<PrerequisiteFileElement> listContainsPrereq =
                prereq => _installProcessList.Exists(kvp => kvp.Key.Identifier == prereq.Identifier) || installedIdentifiers.Contains(prereq.Identifier);

            // Each pass appends the first unplaced entry whose prerequisites are all satisfied.
            // Example: A needs B and both install, so the first pass picks B, the second picks A,
            // and the result is [B, A]. With no entries, the first pass finds none and exits.
            do
            {
                var installProcess = installProcessList.FirstOrDefault(kvp => !_installProcessList.Contains(kvp) && kvp.Key.PrerequisiteFiles.GetEnumerator().All(listContainsPrereq));
                if (installProcess.Key == null)
                {
                    break;
                }
                _installProcessList.Add(installProcess);
            } while (_installProcessList.Count < installProcessList.Count);

            // Stopping short means some prerequisite is in a cycle, is absent from disk without
            // being installed here, or names no configured file.
            if (_installProcessList.Count != installProcessList.Count)
            {
                Log.Warn("Could not satisfy all installation prerequisites.");
                throw new PrerequisitesException();
            }
        }

        /// <summary>
        /// Returns an empty list when the file is missing. .NET 3.5 entries get an install only if
        /// that framework is not already present. For other files ShouldInstall decides, and an
        /// installed product with UninstallBeforeInstall gets an uninstall first, with
        /// {productCode} expanded. Executor, when set, runs instead of the installer. Example:
        /// Executor msiexec with Arguments "/i {fileName} /qn" becomes /i "&lt;full path&gt;" /qn.
        /// Any failure, including a null element, is logged and rethrown.
        /// </summary>
        private static IEnumerable<ProcessStartInfo> CreateInstallProcessesInfo(FileElement fileElement)
        {
            try
            {
                if (fileElement == null)
                {
                    throw new ArgumentException("fileElement");
                }

                var processInfos = new List<ProcessStartInfo>(2);

                // Full path
                string installPath = GetInstallationPath(fileElement);
                if (!File.Exists(installPath))
                {
                    return processInfos;
                }

                if (fileElement.IsDotNet35)
                {
                    var dotnetInstall = new DotNet35Installation(installPath, fileElement.Arguments);
                    if (!dotnetInstall.IsInstalled())
                    {
                        processInfos.Add(dotnetInstall.GetInstallStartInfo());
                    }
                    return processInfos;
                }

                var installationInfo = SoftwareInstallationInfo.FromFileElement(fileElement);
                if (ShouldInstall(fileElement, installationInfo))
                {
                    Log.Info("Creating processes to install " + fileElement.DisplayName + " " + fileElement.Version + ".");

                    if (fileElement.UninstallBeforeInstall && installationInfo.IsInstalled)
                    {
                        Log.Info("Previously installed " + fileElement.DisplayName + " " + installationInfo.InstalledVersion + " will be uninstalled.");

                        processInfos.Add(new ProcessStartInfo
                        {
                            FileName = string.IsNullOrEmpty(fileElement.Executor) ? installPath : fileElement.Executor,
                            Arguments = ExpandVariable(fileElement.UninstallArguments, "{productCode}", installationInfo.ProductCode)
                        });
                    }

                    processInfos.Add(new ProcessStartInfo
                    {
                        FileName = string.IsNullOrEmpty(fileElement.Executor) ? installPath : fileElement.Executor,
                        Arguments = ExpandVariable(fileElement.Arguments, "{fileName}", string.Format("\"{0}\"", installPath))
                    });
                }

                return processInfos;
            }
            catch (Exception ex)
            {
                Log.Error("Failed to create install process", ex);
                throw;
            }
        }

        private static bool ShouldInstall(FileElement fileElement, SoftwareInstallationInfo installationInfo)
        {
            Version currentVersion = InstallUtils.ParseVersion(fileElement.Version);
            if (fileElement.IsDirectX)
            {
                // DirectX entries compare only against the installed DirectX version and ignore
                // the product-installation check.
                return currentVersion.IsNewerThan(InstalledSoftware.DirectXVersion);
            }
            // && binds tighter than ||, so an installed product is replaced only when this version
            // is newer and ReplacePreviousVersions is set. Example: installed 1.2, file 1.3, flag
            // false gives false; not installed gives true.
            return !installationInfo.IsInstalled || currentVersion.IsNewerThan(installationInfo.InstalledVersion) && fileElement.ReplacePreviousVersions;
        }

        /// <summary>
        /// Null or empty arguments become an empty string. Every occurrence of the placeholder is
        /// replaced, and a null replacement value removes it.
        /// </summary>
        private static string ExpandVariable(string arguments, string identifier, string replaceValue)
        {
            if (string.IsNullOrEmpty(arguments))
            {
                return string.Empty;
            }

            if (arguments.Contains(identifier))
            {
                arguments = arguments.Replace(identifier, replaceValue);
            }

            return arguments;
        }
    }
}
