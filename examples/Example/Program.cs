/*
 * Reads a delimited text file named on the command line, strips diacritics from every cell and
 * prints the rows as XML; the delimiter is the optional second argument, otherwise a pipe.
 */
using System;
using System.IO;
using System.Linq;
using ZenmeNex.Common.Tools;

namespace Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Example FILE [DELIMITER]");
                // Exit code 1 marks a missing file argument, while a completed run returns 0.
                return 1;
            }

            using (var file = File.OpenRead(args[0]))
            {
                var rows = CsvTools.Parse(file, args.Length > 1 ? args[1] : "|")
                    .Select(row => row.Select(StringHelper.RemoveDiacritics).ToArray())
                    .ToList();

                Console.WriteLine(XmlHelper.Serialize(rows));
            }

            return 0;
        }
    }
}
