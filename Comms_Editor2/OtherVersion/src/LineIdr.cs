/*
 * Reads an identification line whose INF and FUN sit in the third and fourth comma fields, keeping
 * the name from the first. Get rewrites only INF and FUN, padded to their original widths, and
 * UpdateFunInf changes the pair only when the given key equals the line's key.
 */
using System;
using System.Windows;
using Fenlelio.Comms.Utils;

namespace Comms_Editor2
{
    internal class LineIdr : LineFields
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

        public LineIdr(string l, bool IsEnabled)
        {
            this.IsEnabled = IsEnabled;
            string[] splitComment = l.Split(new char[] { ';' });
            if (splitComment.Length == 2)
            {
                Comment = splitComment[1];
            }

            this.Fields = splitComment[0].Split(new char[] { ',' });

            // Four fields are the minimum because FUN is read from index 3; shorter lines throw
            // with the line text attached.
            if (Fields.Length >= 4)
            {
                this.Name = this.Fields[0];

                this.Inf = byte.Parse(this.Fields[2]);
                this.Fun = byte.Parse(this.Fields[3]);
                SetKeyIec103(Fun, Inf);
            }
            else
            {
                throw new Exception("Not Enough Fields\r\n\r\n" + l);
            }
        }

        public override string Get()
        {
            Fields[2] = Inf.ToString().PadLeft(Fields[2].Length);
            Fields[3] = Fun.ToString().PadLeft(Fields[3].Length);

            if (Comment.Length > 0)
                return GetFields() + "; " + Comment;

            return GetFields();
        }
    }
}
