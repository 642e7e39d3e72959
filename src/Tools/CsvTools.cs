/*
 * Reads delimited text from a stream into one string array per record. An empty stream yields an
 * empty list.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace ZenmeNex.Common.Tools
{
    public static class CsvTools
    {
        public static List<string[]> Parse(Stream fs, string delimeter = "|")
        {
            var result = new List<string[]>();

            using (var parser = new TextFieldParser(fs))
            {
                parser.TextFieldType = FieldType.Delimited;
                // A null or empty delimiter falls back to "|". Any other value is used as given.
                parser.SetDelimiters(new string[] {string.IsNullOrEmpty(delimeter) ? "|" : delimeter});
                while (!parser.EndOfData)
                {
                    var fields = parser.ReadFields();
                    result.Add(fields);
                }
            }

            return result;
        }
    }
}
