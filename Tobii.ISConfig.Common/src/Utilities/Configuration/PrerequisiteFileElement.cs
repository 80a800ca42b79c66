/*
 * Configuration element for one prerequisite. It carries only a required integer identifier, which
 * is also its key in PrerequisiteFileCollection; the parameterless constructor serves loading from
 * XML, and the other builds entries in code.
 */
using System.Configuration;
using System.Xml;

namespace Tobii.ISConfig.Common.Utilities.Configuration
{
    public class PrerequisiteFileElement : ConfigurationElement
    {
        public PrerequisiteFileElement()
        {
        }

        public PrerequisiteFileElement(int identifier)
        {
            Identifier = identifier;
        }

        [ConfigurationProperty("identifier", IsKey = true, IsRequired = true)]
        public int Identifier
        {
            get { return (int)this["identifier"]; }
            set { this["identifier"] = value; }
        }

        protected override bool SerializeElement(XmlWriter writer, bool serializeCollectionKey)
        {
            return base.SerializeElement(writer, serializeCollectionKey);
        }
    }
}
