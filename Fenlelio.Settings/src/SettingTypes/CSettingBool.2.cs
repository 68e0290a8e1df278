/*
 * Maps a two-byte field to a bool for each group and shows it as Enabled or Disabled. Reading
 * treats any nonzero 16-bit value as true, and writing stores 1 or 0. Text input must be one of
 * the two display words, not True or False.
 */
using System;
using System.IO;
using System.Text;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingBool : CSettingBase
    {
        public override string SettingType => "Boolean";

        public CSettingBool(byte[] bVal, int Offset, int Length, string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList) :
            base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {

        }

        /// <summary>
        /// BitConverter uses the machine's byte order. The value is also copied to OriginalValue,
        /// and the returned 2 is the number of bytes consumed from the stream.
        /// </summary>
        public override int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {
            bool bval = BitConverter.ToUInt16(BySrc, Offset) == 0u ? false : true;
            Value[Index] = bval;
            OriginalValue[Index] = bval;
            return 2;
        }

        public override void WriteValue(BinaryWriter wtr, int Index)
        {
            UInt16 val = ((bool)Value[Index]) ? (UInt16)1 : (UInt16)0;
            wtr.Write(BitConverter.GetBytes(val), 0, 2);
        }

        public override string GetValueString(int GroupNumber)
        {
            string sReturn = Value[GroupNumber].ToString();

            return sReturn;
        }

        /// <summary>
        /// GetValueString yields the bool's text, True or False, which is compared here ignoring
        /// case.
        /// </summary>
        public override string GetSettingDisplayValue(int GroupNumber)
        {
            string sReturn = "Disabled";

            if (String.Compare(GetValueString(GroupNumber), "true", true) == 0)
            {
                sReturn = "Enabled";
            }

            return sReturn;
        }

        /// <summary>
        /// Any accepted text other than Enabled stores false. Rejected text, or a group outside
        /// Value, returns false and leaves the value as it was.
        /// </summary>
        public override bool SetValue(string value, int groupNumber)
        {
            bool bReturn = false;
            bool val = false;

            if ((groupNumber >= 0) && (groupNumber < Value.Length) && TrySetValue(value))
            {
                // TrySetValue ignores case, and so does the check for "Enabled" here.
                if (String.Compare(value, "Enabled", true) == 0)
                {
                    val = true;
                }


                Value[groupNumber] = val;

                bReturn = true;
            }

            return bReturn;
        }


        public override bool TrySetValue(string settingValue)
        {
            bool bReturn = false;

            if (String.Compare(settingValue, "Enabled", true) == 0 ||
                String.Compare(settingValue, "Disabled", true) == 0)
            {
                bReturn = true;
            }

            return bReturn;
        }
    }
}
