/*
 * Loads a DW5 parameter file from a path or stream into DW5Line objects and answers queries over
 * them: inverter and operator configuration ids, global comment lines and column widths. Each
 * query classifies lines by their mode column through GetLineType.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using StreamUtilities;

namespace ALDARIO.DW5
{
    public class DW5File : CV5File<DW5Line>
	{
        public DW5File(IEnumerable<DW5Line> lines) : base(lines)
        {
        }

        public DW5File(IEnumerable<string> lines) : base(lines)
        {
        }

        public static DW5File FromFile(string filePath)
		{
			using (FileStream s = File.OpenRead (filePath))
			{
				// The stream is read eagerly by ToList in the base constructor and left open by the
				// reader, so it is disposed here after the return.
				return FromStream (s, false);
			}
		}

		public static DW5File FromStream(Stream stream, bool disposeStream)
		{
			try
			{
                // The base constructor copies all lines with ToList, so the stream is fully read
                // before the finally block may dispose it.
                return new DW5File(StreamParser.ReadLinesFromStream(stream, Encoding.Default));
			} 
			finally
			{
				if (disposeStream)
				{
					stream.Dispose ();
				}
			}
		}

		public int GetInverterConfigId()
		{
			// The first matching line wins; -1 signals that the file has no such line.
			DW5Line line = _lines.Find (l => l.GetLineType () == DW5LineType.InverterSoftwareId);

			if (line == null)
			{
				return -1;
			}

			return line.GetValue ();
		}

		public int GetOperatorConfigId ()
		{
			DW5Line line = _lines.Find (l => l.GetLineType () == DW5LineType.OperatorSoftwareId);

			if (line == null)
			{
				return -1;
			}

			return line.GetValue ();
		}

		public List<int> GetColumnWidths ()
		{
			SortedDictionary<int, int> ret = new SortedDictionary<int, int>();
			var colFormatLines = _lines.Where (l => (l.GetLineType () == DW5LineType.ColumnFormat));

			foreach (DW5Line l in colFormatLines)
			{
				// In column format lines the address column holds the column number and the value
				// column its width.
				int colNo = l.GetParameterAddress ();
				int colWidth = l.GetValue ();

				if (!ret.ContainsKey(colNo))
					ret.Add(colNo, colWidth);
			}

			return ret.Values.ToList();
		}

        protected override IEnumerable<DW5Line> getGlobalCommentLines()
        {
            return _lines.Where (l => l.GetLineType() == DW5LineType.GlobalComment);
        }
    }
}
