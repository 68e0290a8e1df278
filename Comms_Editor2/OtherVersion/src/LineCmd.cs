/*
 * Parses one comma-separated command line into a name, an INF byte and a FUN byte, with an
 * optional comment after ';'. Get rebuilds the line text. UpdateFunInf replaces both bytes only
 * when the given key equals this line's IEC 103 key.
 */
using System;
using Fenlelio.Comms.Utils;

namespace Comms_Editor2
{
    internal class LineCmd : LineFields
    {
        byte Fun;
        byte Inf;

        public override void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
        {
            if (iKey == KeyIec103)
            {
                Fun = FunNew;
                Inf = InfNew;
            }
        }

        public LineCmd(string l, bool IsEnabled)
        {
            this.IsEnabled = IsEnabled;
            // The comment is taken only when the line holds exactly one ';'; with two or more, no
            // comment is set.
            string[] splitComment = l.Split(new char[] { ';' });
            if (splitComment.Length == 2)
            {
                Comment = splitComment[1];
            }

            Fields = splitComment[0].Split(new char[] { ',' });

            if (Fields.Length < 6)
                throw new Exception("Not Enough Fields\r\n\r\n" + l);

            // common fields
            Name = this.Fields[0];
            Inf = byte.Parse(this.Fields[1]);
            Fun = byte.Parse(this.Fields[2]);
            SetKeyIec103(Fun, Inf);
        }

        public override string Get()
        {
            Fields[0] = Name;
            // Each number is left-padded to the width it had when read, so a field " 12" that
            // becomes 5 is written as "  5".
            Fields[1] = Inf.ToString().PadLeft(Fields[1].Length);
            Fields[2] = Fun.ToString().PadLeft(Fields[2].Length);

            // A disabled line is written behind ";//".
            string s = (IsEnabled ? "" : ";//") + GetFields();

            if ((Comment != null) && (Comment.Length > 0))
            {
                s += " ; " + Comment;
            }
            return s;
        }
    }
}
