using System.Collections.Generic;
using System.IO;
using System.Text;

namespace StreamUtilities
{
    public class StreamParser
    {
        public static IEnumerable<string> ReadLinesFromStream(Stream stream)
        {
            return ReadLinesFromStream(stream, Encoding.Default);
        }

        public static IEnumerable<string> ReadLinesFromFile(string filePath)
        {
            return ReadLinesFromFile(filePath, Encoding.Default);
        }

        public static IEnumerable<string> ReadLinesFromStream(Stream stream, Encoding encoding)
        {
            // Lines are yielded lazily, so the reader and the stream stay open until enumeration
            // ends, and disposing the reader also disposes the passed stream.
            using (StreamReader sr = new StreamReader(stream, encoding))
            {
                while (!sr.EndOfStream)
                {
                    yield return sr.ReadLine();
                }
            }
        }

        public static IEnumerable<string> ReadLinesFromFile(string filePath, Encoding encoding)
        {
            // The opened file is closed only when the returned sequence is enumerated to its end
            // or disposed.
            return ReadLinesFromStream(File.OpenRead(filePath), encoding);
        }
    }
}
