/*
 * Parses one command line of at least six comma fields (name, Inf, Fun, direction, on command, off
 * command) with an optional comment after the first ';'. Fun and Inf form the line's key, and Get
 * writes the same fields back in the same order with aligned columns.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace Comms_Editor2
{
    class LineCmd : LineBlankComment
    {
        /// <summary>
        /// Direction and the two commands are kept as read, untrimmed, and written back unchanged.
        /// </summary>
        private string Direction;
        private string OnCommand;
        private string OffCommand;
        
        private byte Fun;
        private byte Inf;

        /// <summary>
        /// The key is not recomputed here, so later calls still match the key the line was built
        /// with.
        /// </summary>
        public override void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
        {
            if(iKey == KeyIec103)
            {
                Fun = FunNew;
                Inf = InfNew;
            }
        }

        public LineCmd(string l, bool IsEnabled)
        {
            this.IsEnabled = IsEnabled;

            // The limit of two parts lets the comment itself contain ';'.
            string[] parts = l.Split(new char[] { ';' }, 2);

            if (parts.Length == 2)
            {
                // With no ';', Comment stays the empty string set by the base constructor.
                Comment = parts[1].Trim();
            }

            string[] subparts = parts[0].Split(new char[] { ',' });

            if (subparts.Length < 6)
            {
                throw (new Exception("Not Enough Fields" + "\r\n\r\n" + l));
            }

            Name      = subparts[0];
            // In the file Inf comes before Fun, while the key takes Fun first.
            Inf       = byte.Parse(subparts[1]);
            Fun       = byte.Parse(subparts[2]);
            SetKeyIec103(Fun, Inf);
            Direction = subparts[3];
            OnCommand = subparts[4];
            OffCommand = subparts[5];
            
            // Fields after the sixth are kept as an unparsed suffix.
            MakeSuffix(subparts, 6);
            
        }

        public override string Get()
        {
            // Name is padded to fixed width, and Inf and Fun are padded to keep columns aligned; a
            // name over 30 characters pushes the rest right. A disabled line is written behind
            // ";//".
            string str = (IsEnabled ? "" : ";//") + (Name+",").PadRight(31) + 
                          Inf.ToString().PadLeft(3) + "," +
                          Fun.ToString().PadLeft(8) + "," +
                          Direction + "," +
                          OnCommand + "," +
                          OffCommand + 
                          Suffix;

            // " ; " and the comment are added only when there is a comment.
            if ((Comment!=null) && (Comment.Length>0))
            {
                str = str + " ; " + Comment;
            }
            return str;
        }
    }
}
