/*
 * Turns objects into XML and back with XmlSerializer, going through XDocument in both directions.
 * Save writes any object into a new XDocument. Load parses a string with restricted reader
 * settings, then deserializes from the document and adds the inner exception's message to any
 * failure. SerializableDictionary lets a Dictionary field take part in this, writing each entry as
 * an item holding key and value elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace EvidenciaUctov.Utils
{
    public static class XmlUtils
    {
        public static XDocument Save(object value)
        {
            var document = new XDocument();
            var serializer = new XmlSerializer(value.GetType());
            // Disposing the writer completes the write into the document, so the document is
            // returned only after the using block ends.
            using (var xmlWriter = document.CreateWriter())
            {
                serializer.Serialize(xmlWriter, value);
            }
            return document;
        }

        public static T Load<T>(string xml)
        {
            // DTDs are refused and no external resolver is used while parsing the stored XML; the
            // indentation that XDocument.ToString() writes is skipped.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true };
            using (var xmlReader = XmlReader.Create(new StringReader(xml), settings))
            {
                return Load<T>(XDocument.Load(xmlReader));
            }
        }

        public static T Load<T>(XContainer element)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                using (var xmlReader = element.CreateReader())
                {
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
            catch (Exception ex)
            {
                // The inner message is appended so the cause shows in one text, as in "outer
                // message [inner message]". Exceptions without an inner one are rethrown
                // unchanged.
                if (ex.InnerException != null)
                {
                    throw new Exception(ex.Message + " [" + ex.InnerException.Message + "]", ex);
                }
                throw;
            }
        }
    }

    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue>
        : Dictionary<TKey, TValue>, IXmlSerializable
    {
        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // An empty element such as <Filtre/> has no children and no end tag. Reading past it
            // and returning leaves the dictionary empty.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // Each pass consumes one item, <item><key>…</key><value>…</value></item>, in the
            // layout WriteXml uses. A key that appears twice makes Add throw.
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                this.Add(key, value);

                reader.ReadEndElement();
                // Skips whitespace so the loop test sees either the next item or the wrapper's end
                // tag.
                reader.MoveToContent();
            }
            // Consumes the wrapper's end tag, leaving the reader after this element for the outer
            // serializer.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only the items; the enclosing element comes from the caller's XmlSerializer. The
        /// key and value serializers are built for the declared types, so a PolozkaFiltra key
        /// depends on its XmlInclude list to store subclasses.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (TKey key in this.Keys)
            {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                TValue value = this[key];
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
        #endregion IXmlSerializable Members
    }
}
