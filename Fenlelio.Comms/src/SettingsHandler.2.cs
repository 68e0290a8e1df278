/*
 * Builds an in-memory settings file from three relay responses. It writes a header naming the
 * model, then the text after the first NUL in SiBuffer, then IsBuffer and the raw SsBuffer bytes,
 * with control characters between sections and a two-byte CRC at the end. The stream is rewound
 * before return, and any failure returns null.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using Fenlelio.Settings;

namespace Fenlelio.Comms
{
    static class SettingsHandler
    {
        public static MemoryStream CreateRSFFileFromCommandBuffers(int RsfFileVersion, byte[] SiBuffer, String IsBuffer, byte[] SsBuffer)
        {
            MemoryStream TheStream = new MemoryStream(10 * 1024 * 1024);      // Default to 10 Mb

            try
            {
                byte[] DataForCRC;
                UInt16 CrcValue;

                // Get the relay product model
                string Model = Encoding.ASCII.GetString(SiBuffer);

                // The first seven space-separated words form the model. With fewer than seven
                // words, String.Join throws and null is returned.
                string[] ModelSplit = Model.Split(new Char[] { ' ' }, 8);
                string ModelOnly = String.Join(" ", ModelSplit, 0, 7);

                // The text after the model up to the first NUL becomes Liability, so "A B C D E F
                // G xyz\0..." gives "xyz". With no NUL, IndexOf returns -1, the negative length
                // throws and null is returned.
                string Liability = Model.Substring(ModelOnly.Length + 1, Model.IndexOf('\0') - ModelOnly.Length - 1);     // Relay responses should be NULL terminated - Limit length

                // Drops one W, I, O or G that follows digits after a space, so " 40W" becomes "
                // 40".
                ModelOnly = Regex.Replace(ModelOnly, " (\\d+)[WIOG]", " $1");

                WriteStringToStream(TheStream, String.Format("Fenlelio Protection\r\n{0} Settings for :- {1}\r\n", RsfFileVersion, ModelOnly));
                WriteStringToStream(TheStream, String.Format("From :- {0}\r\n", Liability));
                WriteStringToStream(TheStream, String.Format("{0}{1}Written by Fenlelio.Settings.dll.{1}{2}{1}{2}{1}", (char)0x1A, (char)0x02, (char)0x03));
                WriteStringToStream(TheStream, Model.Substring(Model.IndexOf('\0') + 1));
                WriteStringToStream(TheStream, String.Format("{0}{1}", (char)0x03, (char)0x01));
                WriteStringToStream(TheStream, IsBuffer);
                WriteStringToStream(TheStream, ((char)0x1A).ToString());
                TheStream.Write(SsBuffer, 0, SsBuffer.Length);

                // Need CRC for data to date
                TheStream.Seek(0, SeekOrigin.Begin);

                DataForCRC = new byte[TheStream.Length];

                TheStream.Read(DataForCRC, 0, (int)TheStream.Length);

                CrcValue = CSettingsFile.CalculateCRC(DataForCRC, DataForCRC.Length);

                // The CRC covers every byte written so far and is appended low byte first.
                TheStream.Write(new byte[] { (byte)(CrcValue & 0x00FF), (byte)((CrcValue & 0xFF00) >> 8) }, 0, 2);
                TheStream.Seek(0, SeekOrigin.Begin);
            }
            catch
            {
                TheStream = null;
            }

            return TheStream;
        }

        private static void WriteStringToStream(Stream TheStream, String TheString)
        {
            // Using the string's length as the byte count works because ASCII encodes one byte per
            // character.
            TheStream.Write(Encoding.ASCII.GetBytes(TheString), 0, TheString.Length);
        }
    }
}
