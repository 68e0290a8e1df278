using System;
using System.Collections.ObjectModel;
using Fenlelio.Settings.SettingTypes;
using System.Text;
using Logger;
using Fenlelio.Settings.Utility;

namespace Fenlelio.Settings
{
    /// <summary>
    /// Class containing a collection of strings.
    /// Strings that can be represented in a bitmask.
    /// The class is used to copy bitmask information between a setting and its copy.
    /// </summary>
    public class CBitCollection : Collection<CCheckedItem>
    {
        /// <summary>
        /// Method to copy check states from another collection of items
        /// </summary>
        /// <param name="Src">Source collection</param>
        public void CopyBitList(CBitCollection Src)
        {
            // Review each item in setting's bitmap
            foreach (CCheckedItem Chk in Items)
            {
                // Items with no same-named entry in Src end up unchecked, and for duplicate names
                // only the first match in Src counts.
                Chk.IsChecked = false;  // Assume the item is not checked in the source

                // Review each item in the source
                foreach (CCheckedItem SrcChk in Src.Items)
                {
                    // If we have found an item that matches
                    if (Chk.Name == SrcChk.Name)
                    {
                        // Update the bit in this item
                        Chk.IsChecked = SrcChk.IsChecked;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Method to represent bitmask as a string
        /// Similar items are grouped with means that they all have a numeric
        /// component and are consequective.
        /// e.g. Item11, Item12, Item23, Item24, Item28 are represented as
        /// "Item11-12,Item23-24,Item28"
        /// </summary>
        /// <returns>string representation of bitmask</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            int Index = 0;             // starting index for range check
            int SpIndex = 0;           // Numeric suffix for thing we are interested in
            // Holds the suffix parsed for the item being tested; when a test fails it keeps the
            // failed item's value, which is harmless because SpIndex is reset by the next
            // SplitAtNumber call.
            int LastSpIndex = -1;     // Numeric suffix of the last matched prefix.
            
            while (Index < Items.Count)
            {
                if (Items[Index].IsChecked == true)
                {
                    sb.Append(Items[Index].Name);
                    // SpIndex becomes the item's numeric suffix, or -1 if it has none. With -1 the
                    // next item can only join the run if its suffix is 0 with the same prefix.
                    string Prefix = SplitAtNumber(Items[Index].Name, ref SpIndex);
                    Index++;        // move to next item
                    int chkidx = Index;
                    // A run continues only while items are checked, consecutive in list order,
                    // share the prefix and each suffix is one more than the last. With Item11,
                    // Item12, Item13 checked, this loop ends with SpIndex 13.
                    while(chkidx < Items.Count &&   
                        Items[chkidx].IsChecked == true &&
                        SamePrefixAndNextIndex(Prefix, Items[chkidx].Name, SpIndex, ref LastSpIndex))
                    {
                        SpIndex = LastSpIndex;
                        chkidx++;       // move to next item to test
                    }

                    // If no following items match
                    if (chkidx == Index)
                    {
                        // Start next entry...
                        sb.Append(',');
                    }
                    else
                    {
                        // Skips over the items folded into the run so they are not printed again.
                        Index = chkidx;
                        // Otherwise just append a '-' char and the suffix of the last matched prefix
                        sb.Append('-');
                        // Only the final suffix is added after '-', so a run "Item11..Item13"
                        // becomes "Item11-13".
                        sb.Append(SpIndex.ToString());
                        sb.Append(',');
                    }
                }
                else
                {
                    // move to next item
                    Index++;
                }
            }

            // Every entry ends with ',', so the last one is dropped; if nothing was checked the
            // result is "NONE".
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);  // Remove last ','
            }
            else
            {
                sb.Append("NONE");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Private helper method to extract the first
        /// sequence of characters that comprize a decimal number
        /// from the first part of the string.  The numeric value is also 
        /// returned.
        /// </summary>
        /// <param name="s"> string contianing the numeric</param>
        /// <param name="Index">The value of the numeric at the start of the string</param>
        /// <returns>
        /// The first part of the string upto but not including the numeric
        /// </returns>
        private string SplitAtNumber(string s, ref int Index)
        {
            // -1 marks "no numeric suffix" for the caller.
            Index = -1;
            string ReturnValue;
            // s[0] throws on an empty name. A name starting with a digit is returned whole with
            // Index -1.
            if (Char.IsDigit(s[0]) == false)
            {
                for (int i = 0; i < s.Length; i++)
                {
                    if (Char.IsDigit(s[i]))
                    {
                        try
                        {
                            // Only the first digit run is considered, and it must reach the end of
                            // the string. "A1B" fails conversion and the whole name is returned,
                            // so such names never join a range.
                            Index = Convert.ToInt32(s.Substring(i));
                            ReturnValue = s.Substring(0, i);
                        }

                        catch (Exception)
                        {
                            // The remainder is not a plain number,
                            // stop searching and return the whole string
                            i = s.Length ;
                            continue;
                        }

                        return ReturnValue;
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Private helper method to check if to string compare and 
        /// numeric values of string is same as next expected
        /// </summary>
        /// <param name="Prefix"> Prefix this should match</param>
        /// <param name="Item"> The item to check</param>
        /// <param name="LastIndex"> expected numeric value</param>
        /// <param name="Index"> The value of the item's numeric at the start of the string.
        /// </param>
        /// <returns> 
        /// True if item matches last index else false
        ///</returns>
        private bool SamePrefixAndNextIndex(string Prefix, string Item, int LastIndex, ref int Index)
        {
            // Index is set to the item's suffix even when false is returned.
            return  (SplitAtNumber(Item, ref Index) == Prefix && Index == LastIndex + 1)? true: false;
        }
    }
}
