/*
 * Central data-contract serialization: objects are written to a file, stream or XmlWriter and read
 * back from a file, stream or XmlReader. Every path builds its serializer through GetSerializer,
 * so writing and reading share the same settings and a CustomSurrogate. Writing to a file creates
 * the file with an access rule for the local built-in Users group, then writes through
 * CustomXmlTextWriter for indented UTF-8 output; creation failures are logged and rethrown.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities.Serialization
{
    public static class SerializationHelper
    {
        public static void Serialize(object item, string filename)
        {
            try
            {

            var fSec = new FileSecurity();
            // Let every local user read and write the shared settings, but not change their rights or owner
            var rule = new FileSystemAccessRule(GetUsersSid(), FileSystemRights.Modify, AccessControlType.Allow);
            fSec.AddAccessRule(rule);
            // Create file first
            using (var fs = File.Create(filename, 32, FileOptions.None, fSec))
            {
                Serialize(item, fs);
            }
            }
            catch (Exception e)
            {
                Log.Error("Error creating file: " + filename, e );
                throw;
            }
        }

        private static string GetUsersSid()
        {
            // Translates the well-known Users SID to its account name on this machine, so the rule
            // also works where the group name is localized.
            return (new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof(NTAccount)) as NTAccount).ToString();
        }

        public static void Serialize(object item, Stream stream)
        {
            // Disposing the XmlTextWriter flushes it and also closes the passed stream, so callers
            // cannot use the stream afterwards.
            using (var xmlWriter = new CustomXmlTextWriter(stream))
            {
                Serialize(item, xmlWriter);
            }
        }

        public static void Serialize(object item, XmlWriter writer)
        {
            var serializer = GetSerializer(item.GetType());
            serializer.WriteStartObject(writer, item);
            serializer.WriteObjectContent(writer, item);
            serializer.WriteEndObject(writer);
        }

        public static DataContractSerializer GetSerializer(Type type)
        {
            // In order: no known types, an item limit of int.MaxValue, extension data kept, object
            // references not preserved, and a new CustomSurrogate.
            return new DataContractSerializer(type, null, int.MaxValue, false, false, new CustomSurrogate());
        }

        public static T Deserialize<T>(string filename)
        {
            // Checks for the file first so that the exception message names the missing file.
            if (!File.Exists(filename))
            {
                throw new Exception(String.Format("File '{0}' does not exist.", filename));
            }
            
            using (var stream = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                return Deserialize<T>(stream);
            }
        }

        public static T Deserialize<T>(Stream stream)
        {
            using (var reader = XmlReader.Create(stream))
            {
                return (T)Deserialize(reader, typeof(T));
            }
        }

        public static object Deserialize(XmlReader reader, Type type)
        {
            return GetSerializer(type).ReadObject(reader);
        }
    }

    /// <summary>
    /// Carries the type string that WriteXml is about to write; a Serializing handler may replace
    /// TypeString, and the internal constructor keeps creation inside this assembly.
    /// </summary>
    public class SerializingEventArgs : EventArgs
    {
        internal SerializingEventArgs(string typeString)
        {
            TypeString = typeString;
        }

        public string TypeString { get; set; }
    }
}
