/*
 * Defines the configuration schema for a section that lists files. A FilesSection holds a
 * FilesCollection of FileElement entries keyed by FileName. Each entry carries attributes such as
 * identifier, display name, executor, arguments, uninstall and version settings and a relative
 * size, plus nested collections of alternate names and prerequisite identifiers.
 * FileConfigurationHelper reads such a section by name from the running executable's configuration
 * file. GetCollectionInFilesSection returns an empty collection when the section is missing, so
 * callers can iterate it straight away, while GetFilesSection returns null in that case.
 */
using System.Configuration;
using System.Xml;


namespace Tobii.ISConfig.Common.Utilities.Configuration
{
    public static class FileConfigurationHelper
    {
        public static FilesSection GetFilesSection(string name)
        {
            // Opens the configuration anew on each call; the as cast gives null when the section
            // is absent or is not a FilesSection.
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection(name) as FilesSection;
        }

        public static FilesCollection GetCollectionInFilesSection(string name)
        {
            var section = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection(name) as FilesSection;
            if (section == null)
            {
                // The empty fallback is detached from any configuration, so changes to it are not
                // saved anywhere.
                return new FilesCollection();
            }
            return section.Files;
        }
    }

    /// <summary>
    /// Stores its values in the base class property bag under the attribute names given in the
    /// ConfigurationProperty attributes; each getter casts whatever the configuration system
    /// stored.
    /// </summary>
    public class FileElement : ConfigurationElement
    {
        /// <summary>
        /// FilesCollection.CreateNewElement uses this constructor when it loads entries from XML.
        /// </summary>
        public FileElement()
        {
        }

        /// <summary>
        /// Properties not passed in keep the defaults that the configuration system supplies.
        /// </summary>
        public FileElement(int identifier, string displayName, string fileName)
        {
            Identifier = identifier;
            DisplayName = displayName;
            FileName = fileName;
        }

        public FileElement(int identifier, string displayName, string fileName, string executor)
        {
            Identifier = identifier;
            DisplayName = displayName;
            FileName = fileName;
            Executor = executor;
        }

        public FileElement(int identifier, string displayName, string fileName, string executor, string arguments)
        {
            Identifier = identifier;
            DisplayName = displayName;
            FileName = fileName;
            Executor = executor;
            Arguments = arguments;
        }

        /// <summary>
        /// Both identifier and fileName are marked as keys, but FilesCollection.GetElementKey keys
        /// only on FileName, so two entries with the same file name and different identifiers
        /// collide.
        /// </summary>
        [ConfigurationProperty("identifier", IsKey = true, IsRequired = true)]
        public int Identifier
        {
            get { return (int)this["identifier"]; }
            set { this["identifier"] = value; }
        }

        [ConfigurationProperty("displayName", IsRequired = true)]
        public string DisplayName
        {
            get { return (string)this["displayName"]; }
            set { this["displayName"] = value; }
        }

        [ConfigurationProperty("fileName", IsKey = true, IsRequired = true)]
        public string FileName
        {
            get { return (string)this["fileName"]; }
            set { this["fileName"] = value; }
        }

        [ConfigurationProperty("executor", IsKey = false, IsRequired = false)]
        public string Executor
        {
            get { return (string)this["executor"]; }
            set { this["executor"] = value; }
        }

        [ConfigurationProperty("arguments", IsKey = false, IsRequired = false)]
        public string Arguments
        {
            get { return (string)this["arguments"]; }
            set { this["arguments"] = value; }
        }

        /// <summary>
        /// Optional bool attributes read as false when absent, because the configuration system
        /// supplies the type's default.
        /// </summary>
        [ConfigurationProperty("uninstallBeforeInstall", IsKey = false, IsRequired = false)]
        public bool UninstallBeforeInstall
        {
            get { return (bool)this["uninstallBeforeInstall"]; }
            set { this["uninstallBeforeInstall"] = value; }
        }

        [ConfigurationProperty("uninstallArguments", IsKey = false, IsRequired = false)]
        public string UninstallArguments
        {
            get { return (string)this["uninstallArguments"]; }
            set { this["uninstallArguments"] = value; }
        }

        [ConfigurationProperty("version", IsKey = false, IsRequired = false)]
        public string Version
        {
            get { return (string)this["version"]; }
            set { this["version"] = value; }
        }

        /// <summary>
        /// Required although it is not a key, so every file entry in the XML must give
        /// relativeSize.
        /// </summary>
        [ConfigurationProperty("relativeSize", IsKey = false, IsRequired = true)]
        public int RelativeSize
        {
            get { return (int)this["relativeSize"]; }
            set { this["relativeSize"] = value; }
        }

        /// <summary>
        /// The property name and the XML attribute name differ in word order; the XML must use
        /// requireClosedProcess.
        /// </summary>
        [ConfigurationProperty("requireClosedProcess", IsKey = false, IsRequired = false)]
        public string RequireProcessClosed
        {
            get { return (string)this["requireClosedProcess"]; }
            set { this["requireClosedProcess"] = value; }
        }

        [ConfigurationProperty("isDirectX", IsKey = false, IsRequired = false)]
        public bool IsDirectX
        {
            get { return (bool)this["isDirectX"]; }
            set { this["isDirectX"] = value; }
        }

        [ConfigurationProperty("isDotNet35", IsKey = false, IsRequired = false)]
        public bool IsDotNet35
        {
            get { return (bool)this["isDotNet35"]; }
            set { this["isDotNet35"] = value; }
        }

        [ConfigurationProperty("replacePreviousVersions", IsKey = false, IsRequired = false)]
        public bool ReplacePreviousVersions
        {
            get { return (bool)this["replacePreviousVersions"]; }
            set { this["replacePreviousVersions"] = value; }
        }

        /// <summary>
        /// Child tags inside alternateNames are named alternateName, and each child is keyed by its
        /// DisplayName in AlternateNameCollection.
        /// </summary>
        [ConfigurationCollection(typeof (AlternateNameCollection), AddItemName = "alternateName")]
        [ConfigurationProperty("alternateNames", IsKey = false, IsRequired = false)]
        public AlternateNameCollection AlternateNames
        {
            get { return (AlternateNameCollection)this["alternateNames"]; }
            set { this["alternateNames"] = value; }
        }

        /// <summary>
        /// Child tags inside prerequisiteFiles are named prerequisite; each holds only an integer
        /// identifier, which is also its key.
        /// </summary>
        [ConfigurationCollection(typeof(PrerequisiteFileCollection), AddItemName = "prerequisite")]
        [ConfigurationProperty("prerequisiteFiles", IsKey = false, IsRequired = false)]
        public PrerequisiteFileCollection PrerequisiteFiles
        {
            get { return (PrerequisiteFileCollection)this["prerequisiteFiles"]; }
            set { this["prerequisiteFiles"] = value; }
        }

        protected override bool SerializeElement(XmlWriter writer, bool serializeCollectionKey)
        {
            return base.SerializeElement(writer, serializeCollectionKey);
        }
    }

    /// <summary>
    /// Typed add/remove/clear map of FileElement entries keyed by FileName, with the same shape as
    /// AlternateNameCollection.
    /// </summary>
    public class FilesCollection : ConfigurationElementCollection
    {
        public FilesCollection()
        {
        }

        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.AddRemoveClearMap;

        public new string RemoveElementName => base.RemoveElementName;

        public new int Count => base.Count;

        public FileElement this[int index]
        {
            get { return (FileElement)BaseGet(index); }
            set
            {
                // Replaces the element at index by removing any current one, then inserting value
                // at the same position.
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        /// <summary>
        /// Looks up by the FileName key and returns null when no entry has that file name.
        /// </summary>
        public new FileElement this[string fileName] => (FileElement)BaseGet(fileName);

        public new string AddElementName
        {
            get { return base.AddElementName; }
            set { base.AddElementName = value; }
        }

        public new string ClearElementName
        {
            get { return base.ClearElementName; }
            set { base.ClearElementName = value; }
        }

        public int IndexOf(FileElement file)
        {
            return BaseIndexOf(file);
        }

        public void Add(FileElement file)
        {
            BaseAdd(file);
        }

        public void Remove(FileElement file)
        {
            // Removes by FileName only when BaseIndexOf finds a matching element; otherwise it
            // does nothing.
            if (BaseIndexOf(file) >= 0)
            {
                BaseRemove(file.FileName);
            }
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        public new void Remove(string fileName)
        {
            BaseRemove(fileName);
        }

        public void Clear()
        {
            BaseClear();
        }

        protected sealed override ConfigurationElement CreateNewElement()
        {
            return new FileElement();
        }

        /// <summary>
        /// These overloads mirror FileElement's constructors for building entries in code.
        /// </summary>
        protected ConfigurationElement CreateNewElement(int identifier, string displayName, string fileName)
        {
            return new FileElement(identifier, displayName, fileName);
        }

        protected ConfigurationElement CreateNewElement(int identifier, string displayName, string fileName, string executor)
        {
            return new FileElement(identifier, displayName, fileName, executor);
        }

        protected ConfigurationElement CreateNewElement(int identifier, string displayName, string fileName, string executor, string arguments)
        {
            return new FileElement(identifier, displayName, fileName, executor, arguments);
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // FileName is the key used by the string indexer, Remove(string) and
            // Remove(FileElement).
            return ((FileElement)element).FileName;
        }

        protected override void BaseAdd(ConfigurationElement element)
        {
            // Passing false means that adding a second element with an existing FileName does not
            // throw.
            BaseAdd(element, false);
        }
    }

    /// <summary>
    /// Section root with three parts: a validated name, one standalone file element exposed as
    /// Simple, and the files collection.
    /// </summary>
    public class FilesSection : ConfigurationSection
    {
        /// <summary>
        /// name must be 1 to 60 characters and contain none of the listed characters, space
        /// included; the default "files" meets these limits.
        /// </summary>
        [StringValidator(InvalidCharacters = " ~!@#$%^&*()[]{}/;'\"|\\", MinLength = 1, MaxLength = 60)]
        [ConfigurationProperty("name", IsRequired = true, IsKey = false, DefaultValue = "files")]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        /// <summary>
        /// A single file element written directly in the section, separate from the files
        /// collection.
        /// </summary>
        [ConfigurationProperty("file", IsDefaultCollection = false)]
        public FileElement Simple => (FileElement)this["file"];

        /// <summary>
        /// The files collection, whose children use the tag file and are keyed by fileName.
        /// </summary>
        [ConfigurationProperty("files", IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(FilesCollection), AddItemName = "file")]
        public FilesCollection Files => (FilesCollection)this["files"];

        protected override string SerializeSection(ConfigurationElement parentElement, string name, ConfigurationSaveMode saveMode)
        {
            return base.SerializeSection(parentElement, name, saveMode);
        }
    }
}
