/*
 * Implements a bit-field setting whose bits are named check items. The constructor parses a bit
 * count, a default hex mask and the bit names from the extended definition, then builds one
 * CBitCollection per group with one CCheckedItem per name. Bits are loaded from and written to
 * packed bytes, lowest bit first, and OriginalBits keeps each group's state from the last load so
 * HasChanged and RestoreOriginalValue work per bit. Text such as "GI7-14" is checked by
 * TrySetValue and applied by SetValue, both of which look names up by position in m_BitNames.
 * While the setting is locked, group 0's bits are mirrored into the other groups through
 * UpdateLock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingBitList : CSettingBase
    {
        public override string SettingType { get { return "Bitfield"; } }
        public CBitCollection[] Options { get { return m_Options; } }
        /// <summary>
        /// Because it is declared with the same name, this hides the base property instead of
        /// overriding it. Only access through a CSettingBitList reference runs UpdateLock, and the
        /// base constructor's assignment uses the base property.
        /// </summary>
        public bool IsLocked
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
        /// For each group, the checked state of every item as read by the last
        /// SetValueFromByteStream; this is the baseline for change detection and restore.
        /// </summary>
        List<bool>[] OriginalBits;
        CBitCollection[] m_Options;

        /// <summary>
        /// Bit names in definition order; a name's index is both its bit position and its item
        /// index in every group's collection.
        /// </summary>
        List<string> m_BitNames = new List<string>();
        //*********************************************************
        //
        //*********************************************************
        public CSettingBitList(byte[] bVal, int Offset, int Length, string sTitle, string sFlags,
                               string sExBnf, string sTail, int NumGroups, CSettingsList SetsList) :
                               base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            m_Options     = new CBitCollection[NumGroups];
            OriginalBits  = new List<bool>[NumGroups];

            // Expects "[#", a bit count, a bracketed hex default mask and then the names. If the
            // text does not match, Options and OriginalBits keep null entries.
            Regex       r1 = new Regex(@"\[\#([0-9]+)\[{1}([0-9,A-F,a-f]+)\]{1}([^\]]+).*");
            Match       m1 = r1.Match(sExBnf);
            

            if (m1.Success == true)
            {
                ushort NumberOfBits = Convert.ToUInt16(m1.Groups[1].ToString());

                // Rounds the bit count up to whole 16-bit words and converts that to bytes; 20
                // bits gives (20+15)/16 = 2 words, so DataLength is 4.
                DataLength          = ((NumberOfBits + 15) / 16);

                DataLength         *= 2;

                string Bits         = m1.Groups[2].ToString();

                Regex r2 = new Regex("(\\x7b\\x22)(.+?)(\\x22\\x7d)");

                MatchCollection matches = r2.Matches(m1.Groups[3].ToString());

                for (int Count = 0; Count < NumGroups; Count++)
                {
                    Options[Count] = new CBitCollection();
                    OriginalBits[Count] = new List<bool>();
                }

                // Reads the default mask from its rightmost hex digit, four bits per digit, lowest
                // bit first. mask starts above 0x0F so the first name loads a digit, and names
                // beyond the last digit get 0. With "A5", names 0-3 take 5 (0101), turning on
                // names 0 and 2, and names 4-7 take A (1010), turning on names 5 and 7.
                int sp = Bits.Length - 1;
                short hv = 0;
                short mask = 0x10;

                foreach (Match mp in matches)
                {
                    // Each match's second group is taken as one bit name.
                    m_BitNames.Add(mp.Groups[2].Value);

                    if (mask > 0x0F)
                    {
                        hv = (sp >= 0) ? Convert.ToInt16(Bits.Substring(sp, 1), 16) : (short)0;
                        sp--;
                        mask = 0x01;
                    }

                    bool vt = ((hv & mask) == 0 ? false : true);

                    // Every group gets its own item for this name; only group 0's items raise
                    // OnCheckedItemChangedGroup1, and all others raise OnCheckedItemChangedGroupN.
                    bool firstGroup = true;

                    foreach (CBitCollection bcs in Options)
                    {
                        CCheckedItem cci = new CCheckedItem(mp.Groups[2].Value, false, vt);

                        if (firstGroup == true)
                        {
                            cci.CiChanged += OnCheckedItemChangedGroup1;
                            firstGroup     = false;
                        }
                        else
                        {
                            cci.CiChanged += OnCheckedItemChangedGroupN;
                        }

                        bcs.Add(cci);
                    }

                    mask <<= 1;
                }
            }
        }
        //*********************************************************
        //
        //*********************************************************
        public void OnCheckedItemChangedGroup1(object Sender, EventArgs e)
        {
            Value[0] = Options[0].ToString();
            UpdateLock(0);
        }
        //*********************************************************
        //
        //*********************************************************
        public void OnCheckedItemChangedGroupN(object Sender, EventArgs e)
        {
            for (int i = 1; i < Options.Length; i++)
            {
                Value[i] = Options[i].ToString();
            }
        }
        //*********************************************************
        //
        //*********************************************************
        public override int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {
            byte mask = 0x01;

            if (BySrc[Offset] == 0xFF)
            {
                byte xx = BySrc[Offset + 1];
            }

            // Clearing first keeps the snapshot aligned with item positions when a group is loaded
            // again.
            OriginalBits[Index].Clear();

            foreach (CCheckedItem cki in Options[Index])
            {
                if (mask == 0)
                {
                    mask = 0x01;
                    Offset++;
                }

                cki.IsChecked = (mask & BySrc[Offset]) == 0 ? false : true;

                // Original bits are recorded afresh on each load of this group.
                OriginalBits[Index].Add(cki.IsChecked);

                mask <<= 1;
            }

            Value[Index]         = Options[Index].ToString();
            OriginalValue[Index] = Value[Index];

            return DataLength;
        }

        //***********************************************************
        //
        //***********************************************************
        public override int HasChanged()
        {
            int uRetVal = 0x0000;
            int uChanged = 0x0001;

            for (int i = 0; i < Options.Length; i++)
            {
                for (int i2 = 0; i2 < OriginalBits[i].Count; i2++)
                {
                    if (Options[i][i2].IsChecked != OriginalBits[i][i2])
                    {
                        uRetVal |= uChanged;
                        break;
                    }
                }

                uChanged <<= 1;
            }

            return uRetVal;
        }
        //******************************************************************
        //
        //******************************************************************
        public override void WriteValue(BinaryWriter wtr, int Index)
        {
            byte mask   = 0x01;
            byte val    = 0x00;
            int  length = DataLength;

            foreach (CCheckedItem cki in Options[Index])
            {
                if (cki.IsChecked == true)
                {
                    val |= mask;
                }

                mask <<= 1;

                if (mask == 0)
                {
                    wtr.Write(val);
                    mask = 0x01;
                    val  = 0x00;
                    length--;
                }
            }

            while (length>0)
            {
                wtr.Write(val);
                val = 0;
                length--;
            }
        }
        //******************************************************************
        //
        //******************************************************************
        public override string ToString()
        {
            string Retval = string.Empty;

            foreach (CBitCollection bc in m_Options)
            {
                Retval = Retval + bc.ToString() + " ";
            }

            return Retval;
        }

        public override string GetValueString(int GroupNumber)
        {
            return m_Options[GroupNumber].ToString();
        }

        /// <summary>
        /// The cast requires the other setting to be a CSettingBitList, otherwise it throws
        /// InvalidCastException. Assigning IsLocked here goes through this class's property, so
        /// when locked, group 0's bits are mirrored before this group's bits are copied; the value
        /// text is then rebuilt from the copied bits.
        /// </summary>
        public override bool SetValue(CSettingBase setting, int GroupNumber)
        {
            bool Retval = false;

            if (GroupNumber < Value.Length && GroupNumber < ((CSettingBitList)setting).Value.Length)
            {
                IsLocked   = setting.IsLocked;

                IsGroup    = setting.IsGroup;

                IsHidden   = setting.IsHidden;

                IsVisible  = setting.IsVisible;

                IsReadOnly = setting.IsReadOnly;

                Options[GroupNumber].CopyBitList(((CSettingBitList)setting).Options[GroupNumber]);
                Value[GroupNumber] = Options[GroupNumber].ToString();

                Retval = true;
            }

            return Retval;
        }

        public override SettingMatchType IsMatch(CSettingBase setting)
        {
            return base.IsMatch(setting);
        }

        /// <summary>
        /// Only checks whether SetValue-style text would be accepted; no bits change.
        /// </summary>
        public override bool TrySetValue(string settingValue)
        {
            bool Retval = IsSettingValueValidForSettingValueString(settingValue);

            return Retval;
        }

        /// <summary>
        /// Builds a fresh on/off array over all names and, when any token is valid, assigns it to
        /// every item of the group, so names not mentioned are cleared. "NONE" or an empty string
        /// counts as valid with nothing set, which unchecks every bit; null or an out-of-range
        /// group returns false and changes nothing.
        /// </summary>
        public override bool SetValue(string value, int groupNumber)
        {
            bool isStringValueValid = false;

            if (groupNumber >= 0 && groupNumber < Value.Length && value != null)
            {
                bool[] setArray = new bool[m_BitNames.Count];

                //A value of NONE or Nulll string means: set nothing
                if (value == "NONE" || value == string.Empty)
                {
                    isStringValueValid = true;
                }
                else if (value != null)
                {

                    // Tokens are a letter prefix with a numeric range, a letter-and-number name,
                    // or other text caught by the last alternative; the regex ignores case, but
                    // the IndexOf name lookups do not.
                    var regex = new Regex("([A-Z]+)(\\d+)-(\\d+)|[A-Z]+\\d+|[\\w-/ ]+", RegexOptions.IgnoreCase);
                    var matches = regex.Matches(value);

                    foreach (Match m in matches)
                    {
                        if (!m.Success)
                        {
                            throw new FormatException($"Input string was invalid: {value}");
                        }

                        // Without a prefixed range, the whole token must be a bit name; otherwise
                        // a bare range such as "1-8" sets the names "1" through "8".
                        if (m.Groups[2].Value == string.Empty)
                        {
                            //Lines /1 seen as one 'Word'
                            var indexOfItemInBitNames = m_BitNames.IndexOf(m.Groups[0].Value);

                            if (indexOfItemInBitNames >= 0)
                            {
                                setArray[indexOfItemInBitNames] = true;
                                isStringValueValid = true;
                            }
                            else if (Regex.Match(m.Value, @"(\d+)-(\d+)") is Match rm
                                   && rm.Success
                                   && rm.Groups.Count == 3)
                            {
                                //ex: input "1-8" -> ["1","8"]
                                isStringValueValid |= SetRangeOfBools(string.Empty, Int32.Parse(rm.Groups[1].Value), Int32.Parse(rm.Groups[2].Value), setArray);
                            }
                        }
                        else
                        {
                            //ex: input "GI7-14" -> ["GI","7","14"]
                            int rangeStart = int.Parse(m.Groups[2].Value);
                            int rangeEnd = int.Parse(m.Groups[3].Value);
                            // Numbers in the range that do not form an existing name are skipped,
                            // and the token counts as valid if at least one did.
                            isStringValueValid |= SetRangeOfBools(m.Groups[1].Value, rangeStart, rangeEnd, setArray);
                        }
                    }
                }

                if (isStringValueValid)
                {
                    for (int i = 0; i < setArray.Length; i++)
                    {
                        Options[groupNumber][i].IsChecked = setArray[i];
                    }
                }
            }

            return isStringValueValid;
        }

        /// <summary>
        /// Returns each item to its loaded state and rebuilds the value text from those bits.
        /// </summary>
        public override bool RestoreOriginalValue(int groupNumber)
        {
            bool Retval = false;

            if (groupNumber < Value.Length)
            {
                for (int i = 0; i < OriginalBits[groupNumber].Count; i++)
                {
                    m_Options[groupNumber][i].IsChecked = OriginalBits[groupNumber][i];
                }

                Value[groupNumber] = Options[groupNumber].ToString();

                Retval = true;
            }

            return Retval;
        }

        //*******************************************************************
        //
        //*******************************************************************
        private void UpdateLock(int Index)
        {
            if (IsLocked == true)
            {
                for (int i = 1; i < Options.Length; i++)
                {
                    Options[i].CopyBitList(Options[0]);
                }
            }
        }

        /// <summary>
        /// Accepts the text as soon as one token qualifies: an exact bit name, a bare range whose
        /// start number is itself a name (so "1-4" needs a name "1"), or a prefixed range whose
        /// first element is a name (so "GI1-8" needs "GI1"). Null returns false.
        /// </summary>
        private bool IsSettingValueValidForSettingValueString(string settingValue)
        {
            bool isSettingValueValidForSettingValueString = false;

            if (settingValue == null)
            {
                isSettingValueValidForSettingValueString = false;
            }
            //A value of NONE or Nulll string means: set nothing
            else if (settingValue == "NONE" || settingValue == string.Empty)
            {
                isSettingValueValidForSettingValueString = true;
            }
            else
            {

                var regex = new Regex("([A-Z]+)(\\d+)-(\\d+)|[A-Z]+\\d+|[\\w-/ ]+", RegexOptions.IgnoreCase);
                var matches = regex.Matches(settingValue);

                foreach (Match m in matches)
                {
                    if (m.Success)
                    {
                        if (m.Groups[2].Value == string.Empty)
                        {
                            //ex. One word, like "GI13", or could be a range (ex. "1-4").  Test both cases
                            var indexOfItemInBitNames = m_BitNames.IndexOf(m.Groups[0].Value);

                            if (indexOfItemInBitNames >= 0)
                            {
                                isSettingValueValidForSettingValueString = true;
                                break;
                            }


                            if (Regex.Match(m.Value, @"(\d+)-(\d+)") is Match rm
                                && rm.Success
                                && rm.Groups.Count == 3
                                && m_BitNames.Contains(rm.Groups[1].Value))
                            {
                                isSettingValueValidForSettingValueString = true;
                                break;

                            }
                        }
                        else
                        {
                            //More than one word. Ex. "GI1-8". Be sure is a valid 'header'
                            if (m_BitNames.Contains(m.Groups[1].Value + m.Groups[2].Value))
                            {
                                isSettingValueValidForSettingValueString = true;
                                break;
                            }
                        }
                    }
                }
            }

            return isSettingValueValidForSettingValueString;
        }

        /// <summary>
        /// Marks each existing name from prefix+startValue to prefix+endValue, inclusive, in
        /// checkArray and returns true if any was found; a start above the end sets nothing.
        /// </summary>
        private bool SetRangeOfBools(string prefix, int startValue, int endValue, bool[] checkArray)
        {
            bool setResult = false;

            for (int i = startValue; i <= endValue; i++)
            {
                string values = prefix + i.ToString();

                int index = m_BitNames.IndexOf(values);

                if (index >= 0)
                {
                    checkArray[index] = true;
                    setResult = true;
                }
            }

            return setResult;
        }
    }
}
