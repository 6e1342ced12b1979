using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace System
{
    /// <summary>
    /// A helper class for serializing and deserializing to and from XML.
    /// </summary>
    /// <example>
    /// XML File
    /// <code lang="none">
    /// <?xml version="1.0" encoding="utf-8" ?> 
    /// <dictionary>
    ///   <item>
    ///     <key>String 1</key>
    ///     <value>String 1</value>
    ///   </item>
    ///   <item>
    ///     <key>String 2</key>
    ///     <value>String 2</value>
    ///   </item>
    /// </dictionary>
    /// </code>
    /// Code
    /// <code>
    /// // Create a dictionary and add some items
    /// SerializableDictionary<string, string> dictionary = new SerializableDictionary<string, string>(); 
    /// dictionary.Add("String 1", "String 1");
    /// dictionary.Add("String 2", "String 2");
    /// 
    /// // Serialize the dictionary
    /// string xml = SerializationHelper.Serialize(dictionary);
    /// 
    /// // Deserialize the string/string dictionary.
    /// SerializableDictionary<string, string> deserialized = 
    ///     (SerializableDictionary<string, string>)SerializationHelper.Deserialize(
    ///     typeof(SerializableDictionary<string, string>), xml);
    /// </code>
    /// </example>
    public class SerializationHelper
    {
        /// <summary>
        /// Serializes an object and returns an XML string.
        /// </summary>
        /// <param name="o">The object to serialize.</param>
        /// <returns>An XML representation of the object.</returns>
        public static string Serialize(object o)
        {
            // The serializer is built for the runtime type of o, so o must not be null and a
            // derived type is written as itself.
            XmlSerializer xmlserializer = new XmlSerializer(o.GetType());

            using (MemoryStream ms = new MemoryStream())
            {
                xmlserializer.Serialize(ms, o);

                // Get the data.
                ms.Position = 0;
                byte[] bytes = new byte[ms.Length];
                ms.Read(bytes, 0, bytes.Length);
                ms.Close();

                // The serializer writes UTF-8, perhaps with a byte-order mark; Deserialize turns the
                // string back into UTF-8 bytes, so the two methods must keep using the same encoding.
                return System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
            }
        }

        /// <summary>
        /// Deserializes an object from an xml string.
        /// </summary>
        /// <param name="type">The type of object to deserialize.</param>
        /// <param name="xml">The xml string that represents the object.</param>
        /// <returns>An object based on the xml string.</returns>
        public static object Deserialize(Type type, string xml)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes(xml);
                ms.Write(data, 0, data.Length);
                // Rewind after writing, or the serializer starts at the end of the stream and
                // finds no root element.
                ms.Position = 0;
                // The caller casts the result; type must match the root written by Serialize.
                return new XmlSerializer(type).Deserialize(ms);
            }
        }
    }
}
