/*
 * Classifies one DW5 line by its third column, the mode, and reads its value, mode and set code or
 * subindex. Modes 0 to 3 and 200 to 203 are parameter entries, the latter in CANopen mode where
 * the fourth column is a subindex; modes 5, 10 and 100 to 103 mark special lines. Static helpers
 * build comment and configuration id lines in the same format.
 */
using System;
using System.Collections.Generic;

namespace ALDARIO.DW5
{
    public enum DW5LineType
	{
		None, GlobalComment, ParameterEntry, BlankLine, PauseUserInput, InverterSoftwareId, OperatorSoftwareId, ColumnFormat, OperatorListIdentifier,
		Invalid
	}

	public class DW5Line : CV5Line
	{
		public const int COLUMN_INDEX_PARMETERADDRESS = 0;
		public const int COLUMN_INDEX_VALUE = 1;
		public const int COLUMN_INDEX_MODE = 2;
		public const int COLUMN_INDEX_SETCODE = 3;

		public const int COLUMN_COUNT_MAX = 4;

		public DW5Line() : base()
		{
		}

		public DW5Line(string content) : base(content)
		{
		}

		public DW5LineType GetLineType()
		{
			// Content is trimmed in Init, so a whitespace-only line also counts as None.
			if (string.IsNullOrEmpty (_content))
			{
				return DW5LineType.None;
			} 
			else
			{
				if (_content.StartsWith (";"))
				{
					return DW5LineType.GlobalComment;
				} 
				else
				{
					int mode = -1;

					// A missing or non-numeric mode makes int.Parse throw, which classifies the
					// line as Invalid instead of failing.
					try
					{
						mode = GetMode ();
					} 
					catch (FormatException)
					{
						return DW5LineType.Invalid;
					}
					catch (ArgumentNullException)
					{
						return DW5LineType.Invalid;
					}
					catch (OverflowException)
					{
						return DW5LineType.Invalid;
					}

                    switch (mode)
					{
						case 5:
							return DW5LineType.BlankLine;
						case 10:
							return DW5LineType.PauseUserInput;
						case 100:
							return DW5LineType.InverterSoftwareId;
						case 101:
							return DW5LineType.ColumnFormat;
						case 102:
							return DW5LineType.OperatorListIdentifier;
						case 103:
							return DW5LineType.OperatorSoftwareId;

						default:
							// Mode 4 or 104, for example, falls outside both ranges and is
							// Invalid.
							if ((0 <= mode && mode <= 3) ||
								(200 <= mode && mode <= 203))
							{
								return DW5LineType.ParameterEntry;
							}
									
							return DW5LineType.Invalid;
					}
				}
			}					
		}

		public int GetValue ()
		{
			return int.Parse(getParameterValueString());
		}

		public int GetMode ()
		{
			return int.Parse(getModeString());
		}

        /// <summary>
        /// Unlike GetLineType, this and the access checks below let int.Parse exceptions escape for
        /// lines without a numeric mode.
        /// </summary>
        public override bool IsCANopenMode()
        {
            int mode = GetMode ();
            return (200 <= mode && mode <= 203);
        }

        public byte GetSubIndex()
        {
            if (IsCANopenMode())
            {
                return (byte)GetSetCode();
            }
            else
            {
                throw new System.InvalidOperationException ("SubIndex is not available!");
            }
        }

        public bool IsReadWrite()
		{
			int mode = GetMode ();
			// Each access kind pairs a plain mode with the CANopen mode 200 higher, e.g. read-only
			// is 1 or 201.
			return mode == 0 || mode == 200;
		}

		public bool IsReadOnly()
		{
			int mode = GetMode ();
			return mode == 1 || mode == 201;
		}

		public bool IsWriteAlways()
		{
			int mode = GetMode ();
			return mode == 2 || mode == 202;
		}

		public bool IsWriteOnly()
		{
			int mode = GetMode ();
			return mode == 3 || mode == 203;
		}

		public static IEnumerable<DW5Line> FromComment(string comment)
		{
			int count = 0;

            // Each piece becomes its own line prefixed with ';', so "a" and "b" on two lines yield
            // ";a" and ";b", and an empty comment yields a single ";".
            foreach (string l in comment.Split(new string[] {"\n\r", "\r\n", "\r", "\n"}, System.StringSplitOptions.None))
			{
				count++;

                yield return new DW5Line(';' + l);
			}

			if (count == 0)
			{
				yield return new DW5Line(";");
			}
		}

		public static DW5Line FromDeviceConfigId(int deviceConfigId)
		{
			// With id 7 this gives "0,7,100,0;", which splits into address 0, value 7, mode 100
			// and set code 0; GetLineType reads it as InverterSoftwareId and GetInverterConfigId
			// returns 7.
			return new DW5Line (string.Format ("0,{0},100,0;", deviceConfigId));
		}

		public static DW5Line FromOperatorConfigId(int operatorConfigId)
		{
			return new DW5Line (string.Format ("0,{0},103,0;", operatorConfigId));
		}
			
		protected override string getParameterAddressString()
		{
			return getContentPart (COLUMN_INDEX_PARMETERADDRESS);
		}

		private string getParameterValueString()
		{
			return getContentPart (COLUMN_INDEX_VALUE);
		}

		private string getModeString()
		{
			return getContentPart (COLUMN_INDEX_MODE);
		}

        protected override string getSetCodeString()
        {
            return getContentPart(COLUMN_INDEX_SETCODE);
        }
    }
}
