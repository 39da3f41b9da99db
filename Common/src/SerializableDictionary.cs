/*
 * Makes a generic dictionary serializable with XmlSerializer by writing each entry as an item
 * element that holds key and value elements, and by reading that layout back into this dictionary.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.CompilerServices;

namespace Common
{
    [XmlRoot("dictionary")]
    [Serializable]
    public class SerializableDictionary<TKey, TValue>
: Dictionary<TKey, TValue>, IXmlSerializable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SerializableDictionary()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlSchema GetSchema() { return null; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // An empty root such as <dictionary /> has no end tag, so after stepping past it the
            // method must return before the loop looks for one.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                // Each key and value sits inside its own type's element, such as
                // <key><string>a</string></key> for a string key.
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                // Add throws on a repeated key, and read entries join whatever the dictionary
                // already holds.
                this.Add(key, value);

                reader.ReadEndElement();
                // Skipping whitespace here lets the loop test see the next item or the closing
                // root tag.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteXml(System.Xml.XmlWriter writer)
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
    }
}
