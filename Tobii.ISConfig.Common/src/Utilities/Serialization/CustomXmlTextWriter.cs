/*
 * Indented UTF-8 XML text writer that drops repeated namespace declarations. When an xmlns:prefix
 * attribute starts, it holds the prefix back until the namespace value arrives in WriteString. If
 * LookupPrefix already maps that namespace to the same prefix, the start, value and end of the
 * attribute are all skipped; otherwise the attribute is written as usual. The value is expected in
 * a single WriteString call.
 */
using System;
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
        private string _xmlnsPrefix;

        public override void WriteStartAttribute(string prefix, string localName, string ns)
        {
            if (Equals(prefix, "xmlns"))
            {
                // Written in WriteString, unless the prefix is already bound to that namespace here
                _xmlnsPrefix = localName;
                return;
            }

            base.WriteStartAttribute(prefix, localName, ns);
        }

        public override void WriteEndAttribute()
        {
            // Consumes the end call that belongs to a suppressed declaration and resets the flag
            // for the next attribute.
            if (_skipXmlns)
            {
                _skipXmlns = false;
                return;
            }

            base.WriteEndAttribute();
        }

        public override void WriteString(string text)
        {
            if (_xmlnsPrefix != null)
            {
                // For example, if xmlns:a already binds namespace N in scope, a second xmlns:a
                // with value N is suppressed.
                _skipXmlns = LookupPrefix(text) == _xmlnsPrefix;
                if (!_skipXmlns) base.WriteStartAttribute("xmlns", _xmlnsPrefix, null);
                _xmlnsPrefix = null;
            }
            if (_skipXmlns) return;
            base.WriteString(text);
        }
    }
}
