using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// This class is a private implementation class of XML serialization 
/// and should not be used on its own.
/// </summary>
/// <seealso cref="T:System.SerializationHelper"/>
[XmlRoot("dictionary")]
public class SerializableDictionary<TKey, TValue>
    : Dictionary<TKey, TValue>, IXmlSerializable
{
    #region IXmlSerializable Members

    /// <summary>
    /// Gets the schema.
    /// </summary>
    public XmlSchema GetSchema()
    {
        // No schema is offered; the XML shape is defined only by ReadXml and WriteXml.
        return null;
    }

    /// <summary>
    /// Reads the specified reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    public void ReadXml(XmlReader reader)
    {
        XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

        // Checked before Read, because after it the flag describes the next node. An empty
        // dictionary element has no end tag, so reading on would consume whatever follows it.
        bool wasEmpty = reader.IsEmptyElement;
        reader.Read();

        if (wasEmpty)
            return;

        // Iterate through the items (represented by XML nodes)
        while (reader.NodeType != XmlNodeType.EndElement)
        {
            #region Read the item
            // Throws XmlException if the next element is not named item.
            reader.ReadStartElement("item");

            // Read the key
            reader.ReadStartElement("key");
            // The key serializer reads its own root element inside key, the one WriteXml wrote.
            TKey key = (TKey)keySerializer.Deserialize(reader);
            reader.ReadEndElement();

            // Read the value
            reader.ReadStartElement("value");
            TValue value = (TValue)valueSerializer.Deserialize(reader);
            reader.ReadEndElement();

            // Add it to the local dictionary.
            this.Add(key, value);

            reader.ReadEndElement();
            #endregion

            // Skips whitespace so the loop test sees either the next item or the closing
            // dictionary tag.
            reader.MoveToContent();
        }

        // Consumes the closing tag so the outer reader continues after this dictionary.
        reader.ReadEndElement();
    }

    /// <summary>
    /// Writes the specified writer.
    /// </summary>
    /// <param name="writer">The writer.</param>
    public void WriteXml(XmlWriter writer)
    {
        // The root element comes from XmlRoot and is written by the caller; this writes only the
        // items.
        XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

        // For each item in the dictionary, create an XML node to store it.
        foreach (TKey key in this.Keys)
        {
            writer.WriteStartElement("item");

            // Write the key
            writer.WriteStartElement("key");
            // Each key and value is wrapped in its serializer's own root element inside key and
            // value.
            keySerializer.Serialize(writer, key);
            writer.WriteEndElement();

            // Write the value
            writer.WriteStartElement("value");
            TValue value = this[key];
            valueSerializer.Serialize(writer, value);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }

    #endregion
}
