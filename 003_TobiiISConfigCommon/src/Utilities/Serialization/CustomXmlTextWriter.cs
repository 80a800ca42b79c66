using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Tobii.ISConfig.Common.Utilities.Serialization
{
    public class CustomXmlTextWriter : XmlTextWriter
    {
        public CustomXmlTextWriter(Stream stream)
            : base(stream, Encoding.UTF8)
        {
            Formatting = Formatting.Indented;
        }

        private bool _skipXmlns;
        private readonly List<string> _namespaces = new List<string>();

        public override void WriteStartAttribute(string prefix, string localName, string ns)
        {
            if (Equals(prefix, "xmlns"))
            {
                if (!_namespaces.Contains(localName))
                {
                    _namespaces.Add(localName);
                }
                else
                {
                    _skipXmlns = true;
                    return;
                }
            }

            base.WriteStartAttribute(prefix, localName, ns);
        }

        public override void WriteEndAttribute()
        {
            if (_skipXmlns)
            {
                _skipXmlns = false;
                return;
            }

            base.WriteEndAttribute();
        }

        public override void WriteString(string text)
        {
            if (_skipXmlns) return;
            base.WriteString(text);
        }
    }
}
