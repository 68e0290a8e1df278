/*
 * Models a bitfield setting that holds one row of checkable items for each value group. A display
 * rule supplies the width, a hex flag pattern and the bit labels. Initialise allocates the
 * per-group arrays and ParseDisplayRule fills them, so both constructors run it before any values
 * are applied. Values arrive as XML hex strings, as a byte stream (which also records OriginalBits
 * for change detection and restore), or as text naming bits and ranges. They leave packed
 * least-significant bit first through WriteValue, GetBitfield and GetRSF4ValueString, while item
 * change events keep the Value strings current and a lock copies group 0 into the other groups.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using Comms_Editor2;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingBitList : CSettingBase
    {
        /// <summary>
        /// One collection per value group, each holding one item per bit label in label order, so
        /// item i of every group stands for the same bit.
        /// </summary>
        private CBitCollection[] m_Options;
        /// <summary>
        /// Bit states captured per group by the last SetValueFromByteStream; HasChanged and
        /// RestoreOriginalValue compare against or copy from these, and a group never loaded this
        /// way has an empty list.
        /// </summary>
        private List<bool>[] OriginalBits;
        /// <summary>
        /// Label names in parse order; a name's index is the item index in each group and the bit
        /// position used when packing bytes.
        /// </summary>
        private List<string> m_BitNames = new List<string>();

        #region Properties

        /// <summary>
        /// Hands out the live array, so changes made through it act on this setting's items
        /// directly.
        /// </summary>
        public CBitCollection[] Options { get { return m_Options; } }

        /// <summary>
        /// Hides the base property so that setting the lock immediately runs UpdateLock, copying
        /// group 0 into every other group when the lock is on.
        /// </summary>
        public new bool IsLocked
        {
            get
            {
                return base.IsLocked;
            }
            set
            {
                base.IsLocked = value;
                UpdateLock(0);
            }
        }

        /// <summary>
        /// User Friendly Setting Type
        /// </summary>
        public override string SettingType
        {
            get { return "Bitfield"; }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Pares a BNF BNF_BIT_LIST statement
        /// </summary>
        /// <param name="DisplayRule">String from the BNF</param>
        /// <param name="NumGroups">Number of Groups</param>
        private void ParseDisplayRule(string DisplayRule, int NumGroups)
        {
            // Captures the bit width after "[#", then a hex flag pattern in brackets, then the
            // remaining text up to the next "]", which holds the labels.
            Regex r = new Regex(@"\[\#([0-9]+)\[{1}([0-9,A-F,a-f]+)\]{1}([^\]]+).*");
            Match m = r.Match(DisplayRule);
            if (m.Success)
            {
                // [#x[y]] 16 bit wide - glass, y is a mask of 16 bits for the x bits
                ushort width = Convert.ToUInt16(m.Groups[1].ToString());

                // Number of bytes want to work in 2 byte increments
                DataLength = (width + 15) / 16;
                // Width rounds up to whole 16-bit words, two bytes each: width 16 gives 2 bytes,
                // 17 gives 4 and 40 gives 6.
                DataLength *= 2;

                // Make groups of bits
                string pattern = m.Groups[2].ToString();
                // Each label is written as {"name"}, and only the quoted name is captured.
                Regex re = new Regex("\\{\\\"(.+?)\\\"\\}");
                MatchCollection LabelMc = re.Matches(m.Groups[3].ToString());


                // Instantiate the CBitCollection for each group
                for (int i = 0; i < NumGroups; i++)
                {
                    // Options and OriginalBits must already be sized by Initialise; these writes
                    // fail otherwise.
                    Options[i] = new CBitCollection();
                    OriginalBits[i] = new List<bool>();
                }
                // Count through the bits
                int PatternChar = pattern.Length - 1; ;
                // Holds the current hex digit of the flag pattern, which supplies flags for four
                // consecutive labels.
                short mask = 0;
                // Starting above 15 forces a hex digit to be loaded on the first label; afterwards
                // it steps through 1, 2, 4 and 8 and reloads on reaching 16.
                short ShouldWeMask = 16;
                foreach (Match match in LabelMc)
                {

                    // Collect bit names
                    m_BitNames.Add(match.Groups[1].Value);

                    //Make a mask if af the 4 bit pars (16 character to the long string) are used up
                    if (ShouldWeMask > 15)
                    {
                        // Digits are consumed from the rightmost character leftwards, and labels
                        // beyond the pattern get a zero mask. With pattern "3" and four labels,
                        // labels 0 and 1 get a true flag and labels 2 and 3 false.
                        mask = (PatternChar >= 0) ? Convert.ToInt16(pattern.Substring(PatternChar, 1), 16) : (short)0;
                        PatternChar--;
                        ShouldWeMask = 1;
                    }

                    // Actual Bit Flag
                    bool BitFLag = ((mask & ShouldWeMask) == 0 ? false : true);

                    // Add a bit to map to a Collection of bits
                    bool first = true;
                    // Each label adds one item to every group, keeping all groups the same length
                    // and in the same order.
                    foreach (CBitCollection CBoc in Options)
                    {
                        CCheckedItem ci = new CCheckedItem(match.Groups[1].Value, false, BitFLag);
                        // Only the item in group 0 subscribes to the group-0 handler, so edits
                        // there refresh Value[0] and propagate under a lock; items in other groups
                        // refresh the remaining Value entries.
                        if (first == true)
                        {
                            ci.CiChanged += new CCheckedItem.CheckedItemChangedEventHandler(OnCheckedItemChangedGroup1);
                            first = false;
                        }
                        else
                            ci.CiChanged += new CCheckedItem.CheckedItemChangedEventHandler(OnCheckedItemChangedGroupN);

                        CBoc.Add(ci);
                    }
                    // Advances to the flag bit for the next label.
                    ShouldWeMask <<= 1;

                }
            }
        }
        #endregion
        #region Constructors

        public CSettingBitList(XElement SettingNode, CSettingsList SetsList, Int32 NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {

            // Every Value element needs a group attribute and hex text.
            IEnumerable<XElement> Vals = SettingNode.Descendants("Values").First().Descendants("Value");
            string BNFDisplayRule = SettingNode.Descendants("DisplayRule").First().Value;

            // The display rule must be parsed before values are read, because the loop below
            // indexes the item collections it builds.
            Initialise(BNFDisplayRule, NumGroups);
            foreach (XElement SettingValue in Vals)
            {
                int GroupNum = Int32.Parse(SettingValue.Attribute("group").Value);
                // The text is hex, and bit i maps to item i of that group: "5" checks items 0 and
                // 2. Bits beyond the item count are ignored.
                ulong t = Convert.ToUInt64(SettingValue.Value.Trim(), 16);

                ulong BitFlag = 1;
                for (int i = 0; i < Options[GroupNum].Count; i++)
                {
                    Options[GroupNum][i].IsChecked = ((t & BitFlag) == BitFlag);
                    BitFlag <<= 1;
                }
            }
        }

        public CSettingBitList(byte[] bVal, int Offset, int Length,
            string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {

            Initialise(sExBnf, NumGroups);
        }
        /// <summary>
        /// Allocates the per-group arrays before parsing fills them.
        /// </summary>
        private void Initialise(string DisplayRule, int NumGroups)
        {

            m_Options = new CBitCollection[NumGroups];
            OriginalBits = new List<bool>[NumGroups];
            ParseDisplayRule(DisplayRule, NumGroups);
        }

        #endregion
        #region Events

        /// <summary>
        /// Refreshes the group-0 value string, then mirrors group 0 into the other groups when
        /// locked.
        /// </summary>
        public void OnCheckedItemChangedGroup1(Object Sender, EventArgs e)
        {
            Value[0] = Options[0].ToString();
            UpdateLock(0);
        }
        /// <summary>
        /// Refreshes every group's value string except group 0, whichever group raised the change.
        /// </summary>
        public void OnCheckedItemChangedGroupN(Object Sender, EventArgs e)
        {
            for (int i = 1; i < Options.Length; i++)
                Value[i] = Options[i].ToString();
        }
        #endregion
        #region Abstract Method implementation
        /// <summary>
        /// Extract and set the value of the bits from a Byte stream
        /// </summary>
        /// <param name="BySrc">Byte array that holds the data</param>
        /// <param name="Offset">Where in the array the data starts</param>
        /// <param name="Index">Groups Value that is set</param>
        /// <returns>Number of bytes</returns>
        /// 
        public override int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {
            // Bits are read least-significant first within each byte, moving to the next byte
            // after eight items. With ten items and bytes 0x05, 0x02, items 0, 2 and 9 end up
            // checked.
            byte mask = 1;
            OriginalBits[Index].Clear();
            foreach (CCheckedItem CCI in Options[Index])
            {
                // The byte advance happens before reading, so a ninth item moves on to the next
                // byte only when it is actually needed.
                if (mask == 0x00)
                {
                    mask = 0x01;
                    Offset++;
                }
                CCI.IsChecked = (mask & BySrc[Offset]) == 0x00 ? false : true;
                OriginalBits[Index].Add(CCI.IsChecked);
                mask <<= 1;
            }
            Value[Index] = Options[Index].ToString();
            OriginalValue[Index] = Value[Index];
            // Returns the declared data length rather than the bytes the items span, so the caller
            // skips the full field width.
            return DataLength;
        }

        /// <summary>
        /// Returns a bitmask with one bit per group that differs from its loaded bits; changes in
        /// groups 0 and 2 give 5.
        /// </summary>
        public override int HasChanged()
        {
            int Result = 0;
            int ResultFlag = 1;
            for (int j = 0; j < Options.Length; j++)
            {
                for (int i = 0; i < OriginalBits[j].Count; i++)
                {
                    if (Options[j][i].IsChecked != OriginalBits[j][i])
                    {
                        Result |= ResultFlag;
                        break;
                    }
                }
                // Moves to the flag bit of the next group whether or not this one changed.
                ResultFlag <<= 1;
            }
            return Result;
        }

        /// <summary>
        /// Dump a bit field in an array ready for transmission
        /// NOTE: The printing order of groups and bits is the opposite
        /// from the transmitted bit order. 
        /// 
        /// I.e. Group2 Bit2 .... Group2 Bit1 ... Group1 Bit2 .. Group 1 Bit1..Group0 Bit2 .. Group 0 Bit 1
        /// this is because the bit field is handled big endien relative to the Hardware implementation
        /// </summary>
        public override void WriteValue(BinaryWriter wtr, int Index)
        {
            // Packs items least-significant bit first, writing each byte once eight bits have
            // filled it.
            byte mask = 0x01;
            byte t = 0x00;
            // Counts the bytes still owed so the output can be padded to the full data length.
            int l = this.DataLength;
            foreach (CCheckedItem CCI in Options[Index])
            {
                if (CCI.IsChecked == true)
                    t |= mask;
                mask <<= 1;
                if (mask == 0x00)
                {
                    wtr.Write(t);
                    mask = 0x01;
                    t = 0x00;
                    l--;
                }
            }
            // Pad out as an answer
            while (l > 0)
            {
                // The first pass writes any partly filled byte, and later passes write zero bytes.
                // With DataLength 2 and ten items, one full byte is written in the loop and the
                // byte holding items 8 and 9 is written here.
                wtr.Write(t);
                t = 0x00;
                l--;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Builds the same least-significant-first packing as WriteValue, but into a zeroed array
        /// of DataLength bytes.
        /// </summary>
        public byte[] GetBitfield(int Index)
        {
            byte mask = 0x01;
            byte[] BitField = new byte[this.DataLength];
            int i = 0;
            foreach (CCheckedItem CCI in Options[Index])
            {
                if (CCI.IsChecked == true)
                    BitField[i] |= mask;
                mask <<= 1;
                // After eight bits, packing moves on to the next byte.
                if (mask == 0x00)
                {
                    mask = 0x01;
                    i++;
                }
            }
            return BitField;
        }

        /// <summary>
        /// Joins every group's string with a trailing space after each one.
        /// </summary>
        public override string ToString()
        {
            string Output = string.Empty;
            foreach (CBitCollection CbitCol in m_Options)
            {
                Output += CbitCol.ToString() + " ";
            }
            return Output;
        }

        public override string GetValueString(int GroupNumber)
        {
            return m_Options[GroupNumber].ToString();
        }
        /// <summary>
        /// Packs the group's bits and formats them as a hex integer. With DataLength 2 and items 0
        /// and 9 checked, the bytes 01 02 read on a little-endian machine as 0x0201, giving "201".
        /// </summary>
        public override string GetRSF4ValueString(int GroupNumber)
        {
            byte[] b = GetBitfield(GroupNumber);
            string sReturn = "0";

            int len = this.DataLength;

            // Only 2, 4 and 8 bytes convert; a 6-byte field (widths 33 to 48) reaches the
            // exception.
            switch (len)
            {
                case 2:
                    sReturn = BitConverter.ToInt16(b, 0).ToString("X");
                    break;

                case 4:
                    sReturn = BitConverter.ToInt32(b, 0).ToString("X");
                    break;

                case 8:
                    sReturn = BitConverter.ToInt64(b, 0).ToString("X");
                    break;

                default:
                    throw new CExceptionSettings("Unable to convert Bitlist to integer");
            }

            return sReturn;
        }

        #endregion
        #region CSetting Overrides

        /// <summary>
        /// Copies the settings of an existing CSettingBitList to this setting.
        /// </summary>
        /// <param name="setting"> The CSettingBitList to clone</param>
        /// <param name="GroupNumber"> The group number to copy. 0-Setting Value, 1-Spare Value, 2-Active Value</param>
        public override bool SetValue(CSettingBase setting, int GroupNumber)
        {
            bool _returnValue = false;
            // The cast throws InvalidCastException if the supplied setting is not a
            // CSettingBitList.
            if (GroupNumber < Value.Length && GroupNumber < ((CSettingBitList)setting).Value.Length)
            {
                // This goes through the hiding IsLocked property, so a lock copies group 0 into
                // the other groups before the requested group is copied below.
                this.IsLocked = setting.IsLocked;
                this.IsGroup = setting.IsGroup;
                this.IsHidden = setting.IsHidden;
                this.IsVisible = setting.IsVisible;
                this.IsReadOnly = setting.IsReadOnly;
                this.Options[GroupNumber].CopyBitList(((CSettingBitList)setting).Options[GroupNumber]);
                this.Value[GroupNumber] = Options[GroupNumber].ToString();
                _returnValue = true;
            }

            return _returnValue;
        }

        /// <summary>
        /// Tests for duplication/matching between this setting and a supplied setting
        /// </summary>
        /// <param name="setting">The CSettingBitList to test against</param>
        public override SettingMatchType IsMatch(CSettingBase setting)
        {
            return base.IsMatch(setting);
        }
        #endregion
        #region CSetting string value functions

        /// <summary>
        /// Only validates the text; nothing is changed.
        /// </summary>
        public override Boolean TrySetValue(string settingValue)
        {
            return IsSettingValueValidForSettingValueString(settingValue);
        }


        /// <summary>
        /// Builds a full replacement bit array from the text, so bits not named in it end up
        /// cleared; the group is only touched when at least one bit was found or the text is "NONE"
        /// or empty.
        /// </summary>
        public override bool SetValue(string value, int groupNumber)
        {
            bool returnValue = false;

            if (groupNumber >= 0 && groupNumber < Value.Length && value != null)
            {
                bool[] valAsBool;
                // All entries start false, which is what clears unnamed bits.
                valAsBool = new bool[m_BitNames.Count];

                // Set bit list to empty
                if (value == "NONE" || value == string.Empty)
                {
                    // Accepted with every bit false, which clears the whole group.
                    returnValue = true;
                }
                else
                {

                    // Tokens are a letter prefix with a numeric range such as "IN2-4", a letter
                    // prefix with a number such as "IN3", or any other run of text; characters
                    // outside these, such as commas, separate tokens.
                    var regex = new Regex(@"([A-Z]+)(\d+)-(\d+)|[A-Z]+\d+|[\w-/ ]+", RegexOptions.IgnoreCase);
                    foreach (Match match in regex.Matches(value))
                    {
                        //Invalid string format
                        if (!match.Success)
                        {
                            throw new FormatException("Input string was invalid: " + value);
                        }

                        //Start-End range is not matched
                        else if (match.Groups[2].Value == string.Empty)
                        {
                            // Takes the whole token as a bit name first.
                            var bit = m_BitNames.IndexOf(match.Groups[0].Value);

                            //Found regular bit name
                            if (bit >= 0)
                            {
                                valAsBool[bit] = true;
                                returnValue = true;
                            }

                            //Check if the bit range is ONLY numeric. 
                            else
                            {
                                // A token like "1-3" is treated as a range over bits named by bare
                                // numbers.
                                Match m = Regex.Match(match.Value, @"(\d+)-(\d+)");

                                if (m.Success && m.Groups.Count == 3)
                                {
                                    returnValue |= SetRangeOfBools(string.Empty, int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), valAsBool);
                                }
                            }

                        }
                        else  //Start-End range is matched
                        {
                            // For "IN2-4" this sets IN2, IN3 and IN4, skipping any names that do
                            // not exist.
                            var rangeStart = int.Parse(match.Groups[2].Value);
                            var rangeEnd = int.Parse(match.Groups[3].Value);
                            returnValue |= SetRangeOfBools(match.Groups[1].Value, rangeStart, rangeEnd, valAsBool);
                        }
                    }

                }

                // When no token matched a bit name, the group keeps its current bits and false is
                // returned.
                if (returnValue)
                {
                    for (int bitNumber = 0; bitNumber < valAsBool.Length; bitNumber++)
                    {
                        Options[groupNumber][bitNumber].IsChecked = valAsBool[bitNumber];
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Copies the bits recorded at the last byte-stream load back into the items, then rebuilds
        /// the value string.
        /// </summary>
        public override bool RestoreOriginalValue(int groupNumber)
        {
            bool returnValue = false;

            if (groupNumber < Value.Length)
            {
                for (int i = 0; i < OriginalBits[groupNumber].Count; i++)
                {
                    m_Options[groupNumber][i].IsChecked = OriginalBits[groupNumber][i];
                }
                this.Value[groupNumber] = this.Options[groupNumber].ToString();
                returnValue = true;
            }

            return returnValue;
        }

        public override string GetSettingRsf4Type()
        {
            return "bitfield";
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The group-0 bits overwrite every other group, so edits made to those groups do not
        /// survive while locked.
        /// </summary>
        private void UpdateLock(int Index)
        {
            if (IsLocked == true)
                for (int i = 1; i < Options.Length; i++)
                    Options[i].CopyBitList(Options[0]);
        }

        /// <summary>
        /// Returns true as soon as any token names an existing bit, or is a range whose first name
        /// exists. Null gives false, while "NONE" and empty give true.
        /// </summary>
        private Boolean IsSettingValueValidForSettingValueString(String settingValue)
        {
            //The value is null
            if (settingValue == null)
            {
                return false;
            }

            //Or matches an empty string
            else if (settingValue == "NONE" || settingValue == string.Empty)
            {
                return true;
            }

            //Or there is a regex match found
            else
            {
                var regex = new Regex(@"([A-Z]+)(\d+)-(\d+)|[A-Z]+\d+|[\w-/ ]+", RegexOptions.IgnoreCase);

                foreach (Match match in regex.Matches(settingValue))
                {

                    if (match.Success)
                    {

                        //Regular bit name
                        if (match.Groups[2].Value == string.Empty)
                        {
                            //Found regular bit name
                            if (m_BitNames.IndexOf(match.Groups[0].Value) >= 0)
                            {
                                return true;
                            }

                            //Check if the bit range is ONLY numeric. 
                            else
                            {
                                // For a bare numeric range only the start number is checked as a
                                // bit name.
                                var m = Regex.Match(match.Value, @"(\d+)-(\d+)");
                                if (m.Success && m.Groups.Count == 3)
                                {
                                    if (m_BitNames.Contains(m.Groups[1].Value))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }

                        //Regex Formatted start-end bit name range
                        else if (m_BitNames.Contains(match.Groups[1].Value + match.Groups[2].Value))
                        {
                            return true;
                        }

                    }
                }
            }


            return false;
        }

        /// <summary>
        /// Sets the entry for each existing name from prefix+start to prefix+end inclusive; names
        /// that are not found are skipped. Returns whether any were found, so a start above the end
        /// gives false.
        /// </summary>
        private Boolean SetRangeOfBools(string prefix, int startValue, int endValue, bool[] checkArray)
        {
            bool returnValue = false;
            for (int i = startValue; i <= endValue; i++)
            {
                string bitName = prefix + i.ToString();
                int index = m_BitNames.IndexOf(bitName);

                if (index >= 0)
                {
                    checkArray[index] = true;
                    returnValue = true;
                }

            }
            return returnValue;

        }
        #endregion
    }
}
