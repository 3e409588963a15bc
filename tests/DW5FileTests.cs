/*
 * Tests for DW5File: loading from a path, a stream or string lines, reading lines through
 * StreamParser, joining global comments, looking up config ids, collecting column widths and
 * writing back to disk. Each round-trip check turns the loaded file back into text and compares it
 * with the lines it came from.
 */
using System.IO;
using System.Linq;
using System.Text;
using ALDARIO.DW5;
using StreamUtilities;
using Xunit;

namespace ALDARIO.DW5.Tests
{
	public class DW5FileTests
	{
		/// <summary>
		/// A comment line followed by two parameter lines. Every round-trip assertion compares line
		/// for line against this array.
		/// </summary>
		private static readonly string[] content = { ";pump", "0,7,100,0", "12,345,1,0" };

		/// <summary>
		/// Materialises ConvertToText so that Assert.Equal compares arrays element by element.
		/// </summary>
		private static string[] textOf(DW5File file)
		{
			return file.ConvertToText().ToArray();
		}

		[Fact]
		public void LoadKeepsTheLinesInOrder()
		{
			string path = Path.GetTempFileName();
			try
			{
				File.WriteAllLines(path, content);

				Assert.Equal(content, textOf(DW5File.FromFile(path)));
				Assert.Equal(content, textOf(new DW5File(content)));
				Assert.Equal(content, StreamParser.ReadLinesFromFile(path));
				// the files opened while loading are closed again
				File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
				Assert.Equal(content, StreamParser.ReadLinesFromStream(new MemoryStream(File.ReadAllBytes(path))));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void FromStreamDisposesTheStreamOnlyWhenAsked()
		{
			// The lines are joined with CRLF and the last line has no terminator, so the loader
			// must still keep that final line.
			byte[] bytes = Encoding.UTF8.GetBytes(string.Join("\r\n", content));
			MemoryStream kept = new MemoryStream(bytes);
			MemoryStream disposed = new MemoryStream(bytes);

			Assert.Equal(content, textOf(DW5File.FromStream(kept, false)));
			Assert.True(kept.CanRead);
			Assert.Equal(content, textOf(DW5File.FromStream(disposed, true)));
			Assert.False(disposed.CanRead);
		}

		[Fact]
		public void GlobalCommentJoinsCommentLinesAndRoundTripsFromComment()
		{
			// The second line has a semicolon but starts as a parameter entry, so its comment is
			// left out. Leading spaces before ';' still mark a comment line.
			DW5File file = new DW5File(new[] { ";first", "1,2,0,0;not global", " ;second" });
			Assert.Equal("first\r\nsecond", file.GetGlobalComment());

			string text = "pump A\r\n\r\nrevised";
			// The empty middle line must survive the round trip through FromComment.
			Assert.Equal(text, new DW5File(DW5Line.FromComment(text)).GetGlobalComment());
		}

		[Fact]
		public void ConfigIdsAreFoundOrMinusOne()
		{
			DW5File file = new DW5File(new[] { DW5Line.FromOperatorConfigId(9), new DW5Line("1,2,0,0"), DW5Line.FromDeviceConfigId(7) });

			Assert.Equal(7, file.GetInverterConfigId());
			Assert.Equal(9, file.GetOperatorConfigId());
			Assert.Equal(-1, new DW5File(new[] { "1,2,0,0" }).GetInverterConfigId());
			Assert.Equal(-1, new DW5File(new[] { "1,2,0,0" }).GetOperatorConfigId());
		}

		[Fact]
		public void ColumnWidthsComeInColumnOrderWithTheFirstEntryKept()
		{
			// Expected {10, 30}: column 0 has width 10 and column 2 keeps 30 rather than the later
			// 99. The parameter line is skipped.
			DW5File file = new DW5File(new[] { "2,30,101,0", "1,2,0,0", "0,10,101,0", "2,99,101,0" });

			Assert.Equal(new[] { 10, 30 }, file.GetColumnWidths());
		}

		[Fact]
		public void WriteToFileReplacesALongerFileAndLoadsAgain()
		{
			string path = Path.GetTempFileName();
			try
			{
				// The file starts longer than the new content, so any leftover bytes would show up
				// as extra lines.
				File.WriteAllText(path, new string('x', 1000));
				new DW5File(content).WriteToFile(path);

				Assert.Equal(content, File.ReadAllLines(path));
				Assert.Equal(content, textOf(DW5File.FromFile(path)));
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
