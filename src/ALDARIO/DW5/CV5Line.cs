/*
 * Wraps one trimmed text line split into comma or semicolon separated parts, and reads the
 * address, set code and comment from them; subclasses choose which parts hold address and set code
 * and whether the line is in CANopen mode. Init must run before any part is read, as the split
 * list is built only there.
 */
using System.Collections.Generic;
using System.Linq;

namespace ALDARIO.DW5
{
    public abstract class CV5Line
	{
		protected string _content = string.Empty;
		protected List<string> _splitContent;

		protected CV5Line()
		{
		}

		protected CV5Line(string content)
		{
			Init (content);
		}

		public void Init (string content)
		{
			_content = content.Trim ();
			_splitContent = splitContent();
		}

		protected List<string> splitContent()
		{
			// Both separators split alike, so "1,2,0,3;text" gives parts "1", "2", "0", "3" and
			// "text".
			List<string> l = _content.Split (new char[] { ',', ';' }).ToList ();
			for (int i = 0; i < l.Count; i++)
			{
				l[i] = l[i].Trim();
			}
			return l;
		}

		protected string getContentPart (int index)
		{
			// A missing part comes back empty, so int.Parse in callers throws FormatException
			// rather than an index error.
			if (_splitContent.Count > index)
			{
				return _splitContent [index];
			}

			return string.Empty;
		}

        public virtual bool IsCANopenMode()
        {
            return false;
        }

		public int GetParameterAddress ()
		{
			return int.Parse(getParameterAddressString());
		}

        public int GetSetCode()
        {
            return int.Parse(getSetCodeString());
        }

        /// <summary>
        /// Outside CANopen mode the set code column means -1 indirect, 0 active, any other value a
        /// direct set code.
        /// </summary>
        public bool IsIndirectSet()
        {
            return !IsCANopenMode() && GetSetCode() == -1;
        }

        public bool IsActiveSet()
        {
            return !IsCANopenMode() && GetSetCode() == 0;
        }

        public byte GetDirectSetCode ()
		{
            if (IsCANopenMode() || IsActiveSet () || IsIndirectSet ())
			{
				throw new System.InvalidOperationException ("Direct setcode is not available!");
			}

            return (byte)GetSetCode();
		}

		public string GetComment ()
		{
            if (_content.Contains(";"))
			{
                int commentStart = _content.IndexOf(';');
                // Returns the text after the first semicolon, e.g. "0,5,0,1;speed" gives "speed".
                return _content.Substring(commentStart + 1, _content.Length - 1 - commentStart);
			}

			return string.Empty;
		}

        public string ToContentString ()
        {
            return _content;
        }

        protected abstract string getParameterAddressString();

        protected abstract string getSetCodeString();
    }
}
