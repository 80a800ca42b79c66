using System.Configuration;

namespace Tobii.ISConfig.Common.Utilities.Configuration
{
    /// <summary>
    /// Another display name under which an installer's product may be installed.
    /// </summary>
    public class AlternateNameElement : ConfigurationElement
    {
        public AlternateNameElement()
        {
        }

        public AlternateNameElement(string displayName)
        {
            DisplayName = displayName;
        }

        [ConfigurationProperty("displayName", IsKey = true, IsRequired = true)]
        public string DisplayName
        {
            get { return (string)this["displayName"]; }
            set { this["displayName"] = value; }
        }
    }
}
