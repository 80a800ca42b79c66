/*
 * Wraps any reference object so that XmlSerializer-driven XML can carry it through
 * DataContractSerializer, recording the object's type name in a type attribute so it can be
 * rebuilt later. WriteXml writes the object's start element, raises Serializing so a handler can
 * rewrite the type string, then writes the attribute and the content. ReadXml steps into the
 * wrapper element, resolves the attribute through TypeNameUtils.FindType and deserializes with
 * SerializationHelper's shared settings. Implicit conversions let a T and its container stand in
 * for each other; the non-generic subclass wraps a plain object.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Tobii.ISConfig.Common.Utilities.Serialization
{
    public class SerializableContainer : SerializableContainer<object>
    {
        public SerializableContainer()
        {}
        public SerializableContainer(object @object)
            : base(@object)
        { }
    }
    public class SerializableContainer<T> : IXmlSerializable where T : class
    {
        private T _object;
        public event EventHandler<SerializingEventArgs> Serializing;

        /// <summary>
        /// XmlSerializer needs this constructor; _object stays null until ReadXml fills it.
        /// </summary>
        public SerializableContainer()
        {}
        public SerializableContainer(T @object)
        {
            if (@object == null)
            {
                throw new ArgumentNullException("object");
            }

            _object = @object;
        }

        public T Object
        {
            get { return _object; }
        }

        /// <summary>
        /// Converting a null T throws ArgumentNullException through the constructor.
        /// </summary>
        public static implicit operator SerializableContainer<T>(T o)
        {
            return new SerializableContainer<T>(o);
        }
        public static implicit operator T(SerializableContainer<T> o)
        {
            // A null container converts to null rather than throwing.
            return o == null ? default(T) : o.Object;
        }

        private void OnSerializing(SerializingEventArgs e)
        {
            if (Serializing != null)
            {
                Serializing(this, e);
            }
        }

        #region Implementation of IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Consumes the container's own start tag, so the reader lands on the contained
            // object's element, which carries the type attribute.
            reader.ReadStartElement();
            reader.MoveToContent();
            
            if (reader.MoveToAttribute("type"))
            {
                var type = TypeNameUtils.FindType(reader.Value);
                if (type == null)
                {
                    string typeAttributeValue = reader.Value;
                    // Returns to the element so the message reports the element's name rather than
                    // the attribute's.
                    reader.MoveToElement();
                    throw new Exception(
                        string.Format(
                            "Unable to create type information for the contained object with type string '{0}' and element name '{1}'.",
                            typeAttributeValue, reader.Name));
                }
                // The serializer has to start reading on the element node, not on the attribute.
                reader.MoveToElement();

                _object = (T)SerializationHelper.Deserialize(reader, type);
            }
            else
            {
                throw new Exception("Attribute 'type' needed for SerializableContainer was not found in XML.");
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // _object must be set; a container made with the parameterless constructor and never
            // read has nothing to write.
            var serializer = SerializationHelper.GetSerializer(_object.GetType());
            serializer.WriteStartObject(writer, _object);
            
            // Serialize event
            var typeString = _object.GetType().AssemblyQualifiedName;
            var args = new SerializingEventArgs(typeString);
            OnSerializing(args);

            // The attribute is written after WriteStartObject and before the content because
            // attributes can only join an open start tag.
            writer.WriteAttributeString("type", args.TypeString);
            serializer.WriteObjectContent(writer, _object);
            serializer.WriteEndObject(writer);
        }
        #endregion
    }
}
