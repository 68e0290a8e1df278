/*
 * Holds one line of name, type, INF and FUN, with an optional ratio field, which the constructor
 * reads and Get writes back. UpdateFunInf replaces FUN and INF when its key matches the one set
 * from the parsed values.
 */
using System;
namespace Comms_Editor2
{
    class LineIdr : LineBlankComment
    {
        private string Type;
        private byte Fun;
        private byte Inf;

        public override void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
        {
            if (iKey == this.KeyIec103)
            {
                this.Fun = FunNew;
                this.Inf = InfNew;
            }
        }

        /// <summary>
        /// Stored with its leading comma so Get can append it as is. It stays empty when the line
        /// has only four fields, and fields after the fifth are not kept.
        /// </summary>
        private string Ratio = "";
        
        public LineIdr(string l, bool IsEnabled)
        {
            this.IsEnabled = IsEnabled;
            string[] rems = l.Split(';');
            if (rems.Length == 2)
            {
                Comment = rems[1].Trim();
            }
            // INF comes before FUN here, and Get keeps the same order.
            string[] p = rems[0].Split(',');
            if (p.Length >= 4)
            {
                Name = p[0];
                Type = p[1];
                Inf = byte.Parse(p[2]);
                Fun = byte.Parse(p[3]);
                SetKeyIec103(Fun, Inf);

                if (p.Length > 4)
                {
                    Ratio = "," + p[4];
                }
            }
            else
            {
                throw new Exception("Not Enough Fields\r\n\r\n" + l);
            }
        }
        
        /// <summary>
        /// Writes a comma and space before INF and FUN, so a file without those spaces changes when
        /// saved. A disabled line is written behind ";//".
        /// </summary>
        public override string Get()
        {

            return (IsEnabled ? "" : ";//") + Name
                + "," + Type
                + ", " + Inf.ToString().PadLeft(3)
                + ", " + Fun.ToString().PadLeft(3)
                + Ratio;
        }
    }
}
