/*
 * Tests for DW5Line. They check how a line is classified by its first character and by the mode in
 * its third comma field, how the address, value, mode and fourth field are read, and how the
 * access flags and the set code or sub-index are decided. They also check how a trailing comment
 * is taken from the line.
 */
using System;
using System.Linq;
using ALDARIO.DW5;
using Xunit;

namespace ALDARIO.DW5.Tests
{
	public class DW5LineTests
	{
		/// <summary>
		/// Modes 0–3 and 200–203 give parameter entries, while 5, 10 and 100–103 give special line
		/// types. Mode 4, fewer than four fields, a non-numeric field or a number beyond int range
		/// all give Invalid. A line of only whitespace gives None.
		/// </summary>
		[Theory]
		[InlineData(";pump settings", DW5LineType.GlobalComment)]
		[InlineData("   ;indented", DW5LineType.GlobalComment)]
		[InlineData("1,2,0,0", DW5LineType.ParameterEntry)]
		[InlineData("1,2,3,0", DW5LineType.ParameterEntry)]
		[InlineData("1,2,200,0", DW5LineType.ParameterEntry)]
		[InlineData("1,2,203,0", DW5LineType.ParameterEntry)]
		[InlineData("0,0,5,0", DW5LineType.BlankLine)]
		[InlineData("0,0,10,0", DW5LineType.PauseUserInput)]
		[InlineData("0,1,100,0", DW5LineType.InverterSoftwareId)]
		[InlineData("0,1,101,0", DW5LineType.ColumnFormat)]
		[InlineData("0,1,102,0", DW5LineType.OperatorListIdentifier)]
		[InlineData("0,1,103,0", DW5LineType.OperatorSoftwareId)]
		[InlineData("   ", DW5LineType.None)]
		[InlineData("1,2,4,0", DW5LineType.Invalid)]
		[InlineData("1,2", DW5LineType.Invalid)]
		[InlineData("1,2,x,0", DW5LineType.Invalid)]
		[InlineData("1,2,99999999999,0", DW5LineType.Invalid)]
		public void GetLineTypeClassifiesByFirstCharacterAndMode(string content, DW5LineType expected)
		{
			Assert.Equal(expected, new DW5Line(content).GetLineType());
		}

		[Fact]
		public void ParameterEntryReadsItsColumns()
		{
			// Spaces around the fields and a trailing comment do not affect parsing. Mode 1 is
			// read-only and below 200, so the fourth field 7 is read as a direct set code.
			DW5Line line = new DW5Line(" 12, 345, 1, 7 ;limit");

			Assert.Equal(12, line.GetParameterAddress());
			Assert.Equal(345, line.GetValue());
			Assert.Equal(1, line.GetMode());
			Assert.True(line.IsReadOnly());
			Assert.False(line.IsCANopenMode());
			Assert.Equal(7, line.GetDirectSetCode());
		}

		/// <summary>
		/// CANopen modes map onto the plain ones by subtracting 200. For example, 202 gives access
		/// 2, so only IsWriteAlways is true.
		/// </summary>
		[Theory]
		[InlineData(0, 0)]
		[InlineData(1, 1)]
		[InlineData(2, 2)]
		[InlineData(3, 3)]
		[InlineData(200, 0)]
		[InlineData(201, 1)]
		[InlineData(202, 2)]
		[InlineData(203, 3)]
		public void AccessModeIsTheSameInPlainAndCANopenModes(int mode, int access)
		{
			DW5Line line = new DW5Line(string.Format("1,2,{0},1", mode));
			bool[] flags = { line.IsReadWrite(), line.IsReadOnly(), line.IsWriteAlways(), line.IsWriteOnly() };

			// Exactly one of the four flags holds, the one at index access.
			Assert.Equal(Enumerable.Range(0, 4).Select(i => i == access), flags);
		}

		[Fact]
		public void SetCodeDistinguishesActiveIndirectDirectAndCANopen()
		{
			// The fourth field means active (0) or indirect (-1) in plain mode, and it is the
			// sub-index in CANopen mode. GetDirectSetCode throws in all three cases, and
			// GetSubIndex throws outside CANopen mode.
			DW5Line active = new DW5Line("1,2,0,0");
			DW5Line indirect = new DW5Line("1,2,0,-1");
			DW5Line canopen = new DW5Line("1,2,200,5");

			Assert.True(active.IsActiveSet());
			Assert.False(active.IsIndirectSet());
			Assert.True(indirect.IsIndirectSet());
			Assert.False(indirect.IsActiveSet());
			Assert.True(canopen.IsCANopenMode());
			Assert.False(canopen.IsActiveSet() || canopen.IsIndirectSet());
			Assert.Equal(5, canopen.GetSubIndex());
			Assert.Throws<InvalidOperationException>(() => active.GetDirectSetCode());
			Assert.Throws<InvalidOperationException>(() => indirect.GetDirectSetCode());
			Assert.Throws<InvalidOperationException>(() => canopen.GetDirectSetCode());
			Assert.Throws<InvalidOperationException>(() => new DW5Line("1,2,0,5").GetSubIndex());
		}

		[Fact]
		public void CommentIsTheTextAfterTheFirstSemicolon()
		{
			// Only the first semicolon splits the line, so later ones stay in the comment. A line
			// with no comment returns an empty string.
			Assert.Equal("max; see manual", new DW5Line("1,2,0,0;max; see manual").GetComment());
			Assert.Equal(string.Empty, new DW5Line("1,2,0,0").GetComment());
		}
	}
}
