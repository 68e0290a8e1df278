using System;
using System.IO;
using System.Xml.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingPassword : CSettingBase
    {
        private String m_AllowedChars; // Characters allowed within a password

        /// <summary>
        /// Get the characters that are allowed within the password setting
        /// </summary>
        public String AllowedChars { get { return m_AllowedChars; } }

        /// <summary>
        /// User Friendly Setting Type
        /// </summary>
        public override string SettingType
        {
            get { return "Password"; }
        }
        #region Constructors
         private void Initilise()
        {
            //Set storage size
            DataLength = 4;
            // Standard allowed chars in a password
            m_AllowedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-+ /";
        }
        
        /// <summary>
        /// Constructor for the CSettingPassword object
        /// </summary>
        /// <param name="SettingNode">The section of the settings XML document from the start of the setting node</param>
        /// <param name="SetsList">The SetsList for this device</param>
        /// <param name="NumGroups">The number of Setting/Spare/Active groups</param>
        public CSettingPassword(XElement SettingNode, CSettingsList SetsList, Int32 NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {
            Initilise();

            //Get the settings options list from the XML document
            List<XElement> settingValue = SettingNode.Descendants("Values").First().Descendants("Value").ToList();
            for(int index = 0; index != settingValue.Count; index++)
            {
                byte[] valueAsBytes = Convert.FromBase64String(settingValue[index].Value.Trim());
                SetValueFromByteStream(valueAsBytes, 0 , index);
            }      
        }

        /// <summary>
        /// Constructor for the CSettingPassword object
        /// This constructor is rarely used
        /// </summary>
        /// <param name="bVal">The byte value of this setting. NOTE: Not used</param>
        /// <param name="Offset">The offset into the settings file of this setting</param>
        /// <param name="Length">The length in bytes of this setting.NOTE: Not used</param>
        /// <param name="sTitle">The title for this setting</param>
        /// <param name="sFlags">NOTE: Not Used</param>
        /// <param name="sExBnf">NOTE: Not Used</param>
        /// <param name="sTail">The part of the header line after the BNF section</param>
        /// <param name="NumGroups">The numberof setting/Spare/Active groups</param>
        /// <param name="SetsList">The SetsList for this device</param>
        public CSettingPassword(byte[] bVal, int Offset, int Length,
            string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            Initilise();
        }
        #endregion

        #region Abstract Method implementations

        /// <summary>
        /// The the encoded value of the setting to the device (file)
        /// </summary>
        /// <param name="wtr">The file being written to</param>
        /// <param name="Index">The setting/Spare/Active index to write</param>
        public override void WriteValue(BinaryWriter wtr, int Index)
        {
            string encodeString = (string)Value[Index];
            wtr.Write(EncodePassword(encodeString), 0, DataLength);
        }

        // loadtime
        public override int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {

            Value[Index] = DecodePassword(BySrc, Offset);
            OriginalValue[Index] = Value[Index];
            return DataLength;
        }

        #endregion

        public override string GetValueString(int GroupNumber)
        {
            return Value[GroupNumber].ToString();
        }

        public String GetEncodedValueString(int GroupNumber)
        {
            return Convert.ToBase64String(this.EncodePassword(Value[GroupNumber].ToString()));
        }

        public override string GetRSF4ValueString(int GroupNumber)
        {
            return (GetEncodedValueString(GroupNumber));
        }

        public override Boolean TrySetValue(string settingValue)
        {
            //Ensure any special chars are escaped for the regex ^[set]*$
            string charsWithEscapes = Regex.Escape(this.AllowedChars);

            //Check if any literal chars needs to be manually escaped
            charsWithEscapes = charsWithEscapes.Replace("-", @"\-");
            charsWithEscapes = charsWithEscapes.Replace("]", @"\]");
            charsWithEscapes = charsWithEscapes.Replace("}", @"\}");
            charsWithEscapes = charsWithEscapes.Replace(")", @"\)");
            string regexPattern = string.Format("^[{0}]*$", charsWithEscapes);

            return Regex.IsMatch(settingValue, regexPattern) & (settingValue.Length <= this.DataLength);
        }

        #region Private methods
        /// <summary>
        /// Encode a password
        /// </summary>
        /// <param name="Src">Original password</param>
        /// <returns>Encoded password to be stored</returns>
        /// 
        private byte[] EncodePassword(string Src)
        {
            byte[] returnBytes = new byte[this.DataLength];
            if (Src.Length < DataLength)
                Src = Src.PadRight(DataLength, ' ');

            if (Src.Length == DataLength)
            {
                byte[] b = Encoding.ASCII.GetBytes(Src);
                // encode
                byte newBytes = b[0];
                b[0] = (byte)(b[2] ^ 0xAA);
                b[2] = (byte)(b[1] ^ 0x0F);
                b[1] = (byte)(newBytes ^ 0xF0);
                b[3] = (byte)(b[3] ^ 0x55);
                returnBytes = b;
            }
            return returnBytes;
        }

        /// <summary>
        /// Decode a string password
        /// </summary>
        /// <param name="Src">Encode password</param>
        /// <returns>Original password</returns>
        /// 
        private string DecodePassword(string Src)
        {
            if (Src.Length != DataLength)
                throw new CExceptionSettings(string.Format("A Password must be {0} chars long to be decoded", DataLength));
            else
                return DecodePassword(Encoding.ASCII.GetBytes(Src), 0);
        }

        /// <summary>
        /// Decode an array of bytes representing a password
        /// </summary>
        /// <param name="BySrc">Array of encryptedpassword bytes</param>
        /// <param name="Offset">Offset in array of password</param>
        /// <returns>Original password</returns>
        private string DecodePassword(byte[] BySrc, int Offset)
        {
            byte[] b = new byte[8];
            Array.Copy(BySrc, Offset, b, 0, DataLength);
            byte swap = b[0];
            b[0] = (byte)(b[1] ^ 0xF0);
            b[1] = (byte)(b[2] ^ 0x0F);
            b[2] = (byte)(swap ^ 0xAA);
            b[3] = (byte)(b[3] ^ 0x55);
            return Encoding.ASCII.GetString(b, 0, DataLength);
        }
        #endregion

        public override string GetSettingRsf4Type()
        {
            return "password";
        }

    }
}
