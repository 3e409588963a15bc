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
            // Lines are yielded lazily, so the reader stays open until enumeration ends; the
            // passed stream is left open for its owner to dispose.
            using (StreamReader sr = new StreamReader(stream, encoding, true, 1024, true))
            {
                while (!sr.EndOfStream)
                {
                    yield return sr.ReadLine();
                }
            }
        }

        public static IEnumerable<string> ReadLinesFromFile(string filePath, Encoding encoding)
        {
            // The file is opened when enumeration starts and closed when the returned sequence is
            // enumerated to its end or disposed.
            using (FileStream fs = File.OpenRead(filePath))
            {
                foreach (string line in ReadLinesFromStream(fs, encoding))
                {
                    yield return line;
                }
            }
        }
    }
}
