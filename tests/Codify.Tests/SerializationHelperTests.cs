/*
 * Tests that SerializationHelper turns a string dictionary into XML and back without losing
 * entries. The tests cover two entries, an empty dictionary and keys and values with non-ASCII
 * characters.
 */
using System;
using Xunit;

namespace Codify.Tests
{
    public class SerializationHelperTests
    {
        /// <summary>
        /// Serializes the dictionary to a string and deserializes that string as the same type.
        /// Each check below therefore covers both directions at once.
        /// </summary>
        private static SerializableDictionary<string, string> RoundTrip(SerializableDictionary<string, string> dictionary)
        {
            return (SerializableDictionary<string, string>)SerializationHelper.Deserialize(
                typeof(SerializableDictionary<string, string>), SerializationHelper.Serialize(dictionary));
        }

        [Fact]
        public void DictionariesComeBack()
        {
            var two = RoundTrip(new SerializableDictionary<string, string> { { "String 1", "Value 1" }, { "String 2", "Value 2" } });

            Assert.Equal(2, two.Count);
            Assert.Equal("Value 1", two["String 1"]);
            Assert.Equal("Value 2", two["String 2"]);
            // An empty dictionary must also come back, as an empty one rather than failing.
            Assert.Empty(RoundTrip(new SerializableDictionary<string, string>()));

            // Umlauts and other non-ASCII text must appear unescaped inside string elements and
            // read back unchanged.
            string xml = SerializationHelper.Serialize(new SerializableDictionary<string, string> { { "Grüße", "Ærø €" } });
            Assert.StartsWith("<?xml", xml, StringComparison.Ordinal);
            Assert.Contains("<string>Grüße</string>", xml);
            Assert.Equal("Ærø €", ((SerializableDictionary<string, string>)SerializationHelper.Deserialize(
                typeof(SerializableDictionary<string, string>), xml))["Grüße"]);
        }
    }
}
