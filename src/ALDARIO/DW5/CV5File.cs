/*
 * Holds a parameter file as an ordered list of typed lines, built from ready line objects or from
 * raw strings that each become a new TLine initialised with its text. Subclasses pick which lines
 * form the global comment; ConvertToText and WriteToFile emit each line's trimmed content in list
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using StreamUtilities;

namespace ALDARIO.DW5
{
    public abstract class CV5File<TLine> where TLine: CV5Line, new ()
    {
        protected abstract IEnumerable<TLine> getGlobalCommentLines ();

        protected List<TLine> _lines = new List<TLine>();

        protected CV5File(IEnumerable<TLine> lines)
        {
            _lines = lines.ToList();
        }

        /// <summary>
        /// The source is materialised with ToList before conversion, so a lazily read sequence is
        /// consumed completely inside this constructor.
        /// </summary>
        public CV5File(IEnumerable<string> lines) :
            this(lines.ToList().ConvertAll(lineContent =>
                                  {
                                      TLine l = new TLine();
                                      l.Init(lineContent);

                                      return l;
                                  }))
        {
        }

        public List<TLine> Lines
        {
            get
            {
                return _lines;
            }
            set
            {
                _lines = value;
            }
        }

        public string GetGlobalComment()
        {
            string ret = string.Empty;

            foreach (CV5Line l in getGlobalCommentLines())
            {
                ret += l.GetComment() + "\r\n";
            }

            // Trims every trailing CR and LF, so empty comment lines at the end vanish too: lines
            // ";a" and ";" give "a".
            return ret.TrimEnd('\r', '\n');
        }

        public IEnumerable<string> ConvertToText ()
        {
            foreach (TLine l in _lines)
            {
                yield return l.ToContentString ();
            }
        }

        public void WriteToFile (string fileName)
		{
            // File.OpenWrite does not truncate, so deleting first keeps the tail of a longer old
            // file from surviving after the new text.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            using (FileStream fs = File.OpenWrite (fileName))
			{
				using (StreamWriter sw = new StreamWriter (fs, Encoding.Default))
				{
					foreach (string line in ConvertToText ())
					{
						sw.WriteLine (line);
					}
				}
			}
		}
    }
}
