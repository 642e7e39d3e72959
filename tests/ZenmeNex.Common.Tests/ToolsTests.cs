/*
 * Tests the shared text and XML helpers: delimited parsing with quoting and a choice of delimiter,
 * diacritic removal, XML round trips and namespace options, null input, and building an element
 * from a string.
 */
using System.IO;
using System.Text;
using System.Xml.Linq;
using Xunit;
using ZenmeNex.Common.Tools;

namespace ZenmeNex.Common.Tests
{
    public class Person
    {
        public string Name { get; set; }
        public int Age { get; set; }
    }

    public class ToolsTests
    {
        /// <summary>
        /// Wraps the text as a UTF-8 memory stream, the input that CsvTools.Parse reads.
        /// </summary>
        private static Stream Text(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        [Fact]
        public void CsvParseSplitsRowsOnTheDelimiter()
        {
            // With no delimiter argument the text splits on the pipe, and quotes keep a pipe
            // inside one field, so b|c stays whole.
            var rows = CsvTools.Parse(Text("a|\"b|c\"\nd|e\n"));
            Assert.Equal(new[] { "a", "b|c" }, rows[0]);
            Assert.Equal(new[] { "d", "e" }, rows[1]);

            Assert.Equal(new[] { "a", "b|c" }, CsvTools.Parse(Text("a;b|c"), ";")[0]);
            // An empty delimiter is expected to fall back to the pipe, giving a and b.
            Assert.Equal(new[] { "a", "b" }, CsvTools.Parse(Text("a|b"), "")[0]);
        }

        [Fact]
        public void RemoveDiacriticsKeepsTheBaseLetters()
        {
            // Each accented letter maps to its base letter, for example Ž to Z and ň to n, and
            // spaces are kept.
            Assert.Equal("Zlty kon upel", StringHelper.RemoveDiacritics("Žltý kôň úpel"));
        }

        [Fact]
        public void XmlSerializeThenDeserializeGivesTheValuesBack()
        {
            var xml = XmlHelper.Serialize(new Person { Name = "Ján", Age = 42 });
            var person = XmlHelper.Deserialize<Person>(xml);

            Assert.Equal("Ján", person.Name);
            Assert.Equal(42, person.Age);
        }

        [Fact]
        public void SerializeToStringWithoutSchemasWritesNoSchemaNamespaces()
        {
            // Passing true is expected to leave the xsi and xsd namespace declarations out of the
            // output.
            var xml = XmlHelper.SerializeToString(new Person { Name = "Eva" }, true);

            Assert.Contains("<Name>Eva</Name>", xml);
            Assert.DoesNotContain("xmlns:xsi", xml);
            Assert.DoesNotContain("xmlns:xsd", xml);
        }

        [Fact]
        public void DeserializeOfNothingGivesNull()
        {
            Assert.Null(XmlHelper.Deserialize<Person>(""));
            Assert.Null(XmlHelper.Deserialize<Person>((XNode)null));
        }

        [Fact]
        public void ElementCreateGivesTheRootElement()
        {
            var element = XmlHelper.ElementCreate("<root><child/></root>");

            Assert.Equal("root", element.Name);
            Assert.Equal("child", element.FirstChild.Name);
        }
    }
}
