/*
 * XmlSerializer-based helpers that turn objects into XML strings and XML strings or nodes back
 * into objects. Utf8StringWriter reports UTF-8, so the XML declaration says utf-8 instead of
 * StringWriter's default utf-16, even though the result is a .NET string.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZenmeNex.Common.Tools
{
    class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
    }

    public static class XmlHelper
    {
        /// <summary>
        /// The serializer is built for the runtime type of obj, so a null obj throws. Mapping the
        /// empty prefix to the empty namespace drops the xsi and xsd namespace declarations from
        /// the root element.
        /// </summary>
        public static string SerializeToString(object obj, bool removeSchemas = false)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(obj.GetType());

            if (removeSchemas)
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("", "");
                using (var writer = new Utf8StringWriter())
                {
                    serializer.Serialize(writer, obj, namespaces);
                    return writer.ToString();
                }
            }

            using (var writer = new Utf8StringWriter())
            {
                serializer.Serialize(writer, obj);
                return writer.ToString();
            }
        }

        #region Serialize/Deserialize
        /// <summary>
        /// LoadXml throws on malformed input. The returned element still belongs to its new
        /// XmlDocument.
        /// </summary>
        public static XmlElement ElementCreate(string value)
        {
            var document = new XmlDocument();
            document.LoadXml(value);
            return document.DocumentElement;
        }

        /// <summary>
        /// A null value returns null. The serializer uses the declared type T, not the runtime
        /// type.
        /// </summary>
        public static string Serialize<T>(T value)
        {
            if (value == null)
            {
                return null;
            }

            var serializer = new XmlSerializer(typeof(T));
            // When the writer wraps a TextWriter, the declaration's encoding comes from
            // Utf8StringWriter rather than this Encoding setting.
            var settings = new XmlWriterSettings
            {
                Encoding = new UTF8Encoding(false),
                Indent = false,
                OmitXmlDeclaration = false
            };
            var textWriter = new Utf8StringWriter();

            // Disposing the XmlWriter flushes it, which must happen before textWriter.ToString is
            // read.
            using (var xmlWriter = XmlWriter.Create(textWriter, settings))
            {
                serializer.Serialize(xmlWriter, value);
            }

            return textWriter.ToString();
        }

        /// <summary>
        /// Lenient defaults: invalid XML characters are not rejected, whitespace, comments and
        /// processing instructions are skipped, and no schema validation is done.
        /// </summary>
        public static T Deserialize<T>(string xml) where T : class, new()
        {
            var settings = new XmlReaderSettings
            {
                CheckCharacters = false,
                IgnoreWhitespace = true,
                IgnoreProcessingInstructions = true,
                IgnoreComments = true,
                ValidationFlags = XmlSchemaValidationFlags.None,
                ValidationType = ValidationType.None
            };

            return Deserialize<T>(xml, settings);
        }

        public static T Deserialize<T>(string xml, XmlReaderSettings settings) where T : class, new()
        {
            // A null or empty string returns null instead of throwing.
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            var serializer = new XmlSerializer(typeof(T));

            using (var xmlReader = XmlReader.Create(new StringReader(xml), settings))
            {
                return (T)serializer.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// A null node returns null. The reader created from the node is not disposed.
        /// </summary>
        public static T Deserialize<T>(XNode data) where T : class, new()
        {
            if (data == null)
            {
                return null;
            }

            var serializer = new XmlSerializer(typeof(T));
            var reader = data.CreateReader();
            return (T)serializer.Deserialize(reader);
        }
        #endregion
    }
}
