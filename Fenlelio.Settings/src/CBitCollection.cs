using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Comms_Editor2;

namespace Fenlelio.Settings
{
    public class CBitCollection : Collection<CCheckedItem>
    {

        /// <summary>
        /// Items are paired by Name. An item with no same-named source ends unchecked, and if
        /// source names repeat, the first one wins.
        /// </summary>
        public void CopyBitList( CBitCollection Src )
        {
            foreach (CCheckedItem Dest in this.Items)
            {
                // start with all unchecked
                Dest.IsChecked = false;
                foreach (CCheckedItem Check in Src.Items )
                {
                    // if the item IsChecked copy otherwise leave item unchecked
                    if (Dest.Name == Check.Name)
                    {
                        Dest.IsChecked = Check.IsChecked;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds range text from the checked items: with A1 to A4 and B2 checked it gives
        /// "A1-4,B2". A run needs adjacent positions, the same prefix and an index exactly one
        /// higher. With nothing checked it gives "NONE".
        /// </summary>
        public override string ToString()
        {
            string str = "";
            int X = 0 ;
            int NextIndex = -1;
            int LastIndex = -1;

            while ( X < Items.Count)
            {
                if (Items[X].IsChecked)
                {
                    str = str + Items[X].Name;  // copy first item
                    //      then search for consequtive ones
                    string Prefix = SplitAtNumber(Items[X].Name, out LastIndex);
                    X++ ;       // skip first item and continue
                    // LastIndex ends on the last index that joined the run, because the increment
                    // runs only after the test passes.
                    int Y = X;
                    // This for loop tests for sequential IsChecked items
                    // stopping at the first not checked item, then
                    // appends any range, then a comma to seperate items
                    for (; Y < Items.Count && (Items[Y].IsChecked 
                        && SamePrefixAndNextIndex(Prefix, Items[Y].Name, LastIndex, out NextIndex));
                        LastIndex = NextIndex, Y++);
                    //      Exited for loop check if LastIndex has 
                    //      advanced past start. It has then add range
                    if (Y == X)
                    {
                        // just add comma since no range available
                        str = str + ",";
                    }
                    else
                    {
                        // remove exited Forloop item from consideration
                        X = Y;                      
                        // Only the final number goes after '-', since the whole run shares one
                        // prefix.
                        str = str + "-" + LastIndex.ToString() + ",";
                    }
                }
                else
                {
                    X++;                            // item not checked next item
                }
            }
            if (str.Length > 0)
            {
                // Drops the trailing comma that every entry leaves.
                str = str.Remove(str.Length-1, 1);
            }
            else
            {
                str = str + "NONE";
            }
            return ( str );
        }

        /// <summary>
        /// Splits "A12" into "A" and 12. A name that starts with a digit, has no digit, or whose
        /// text from its first digit is not a whole Int32 (e.g. "A1B") comes back whole with Index
        /// -1. An empty name throws.
        /// </summary>
        private string SplitAtNumber(string s,  out int Index)
        {
            Index = -1;         // no index number identified yet

            if (!Char.IsDigit(s[0]))
            {
                for (int x = 0; x < s.Length; x++)
                {
                    if (Char.IsDigit(s[x]))
                    {
                        try
                        {
                            if (Int32.TryParse(s.Substring(x), out Index))
                            {
                                return s.Substring(0, x);
                            }
                            x = s.Length;
                        }
                        catch (Exception )
                        {
                            // not a number,so stop for loop
                            x = s.Length;
                        }
                    }
                }
            }
            return ( s );
        }

        private bool SamePrefixAndNextIndex( string Prefix, string Item, int LastIndex, out int Index )
        {
            bool Result = false;

            // LastIndex + 1 is never below 0, so a name without a number (Index -1) never joins a
            // range.
            if (SplitAtNumber(Item, out Index) == Prefix
                && Index == (LastIndex + 1))
            {
                Result = true;
            }
 
            return ( Result );
        }
    }
}
