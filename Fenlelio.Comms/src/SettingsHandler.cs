using System;
using System.IO;
using System.Text;

namespace Fenlelio.Comms {
    /// <summary>
    /// This class handles compression and decompression of settings also Settings RSF file manipulation 
    /// </summary>
    internal static class SettingsHandler {
        /// <summary>
        /// Output: text header, IS bytes, 0x1A, SS bytes, then a two-byte CRC over all preceding
        /// bytes. Returns the stream at position 0, or null on any failure.
        /// </summary>
        public static MemoryStream CreateRSFFileFromCommandBuffers(int RsfFileVersion, byte[] SiBuffer, string IsBuffer, byte[] SsBuffer) {
            // 10485760 bytes (10 MiB) is only the starting capacity. Length grows with the writes.
            MemoryStream SettingsMemStream = new MemoryStream(10485760);
            //Text Based Header 
            try {
                //System Id Setting File
                string sSystemId = Encoding.ASCII.GetString(SiBuffer);
                //0x00 terminates the string
                string[] Components = sSystemId.Split(new char[] {' '}, 8);
                // The first seven space-separated words form the "Settings for" line. The limit of
                // 8 keeps the rest in the eighth element. Fewer than seven spaces, or no NUL in
                // the buffer, makes the next steps throw and yields null.
                string sDevice = String.Join(" ", Components, 0, 7);
                //find 0x00 + 1 is the TimeStamp - we also lose the "." Broadcast By: 001.ASC HH:MM DD/MM/YYYY
                string sTimeStamp = sSystemId.Substring(sDevice.Length + 1, sSystemId.IndexOf('\0') - sDevice.Length - 1);
                //strip the type suffix letters from numeric fields
                sDevice = System.Text.RegularExpressions.Regex.Replace(sDevice, @" (\d+)[WIOG]", @" $1");
                // The text after the first NUL is copied unchanged further down.
                WriteStringToStream(SettingsMemStream, string.Format("{0}{1}{2} Settings for :- {3}{1}", "Fenlelio Protection", Environment.NewLine, RsfFileVersion, sDevice));
                WriteStringToStream(SettingsMemStream, string.Format("From :- {0}{1}", sTimeStamp, Environment.NewLine));
                WriteStringToStream(SettingsMemStream, string.Format("{0}{1}Written by Fenlelio.Settings.dll.{1}{2}{1}{2}{1}", ((char)0x1A), ((char)0x02), ((char)0x03)));
                WriteStringToStream(SettingsMemStream, sSystemId.Substring(sSystemId.IndexOf('\0') + 1));
                WriteStringToStream(SettingsMemStream, string.Format("{0}{1}", ((char)0x03), ((char)0x01)));
                //Binary Based Header  "IS"
                //Bytes Addressed         
                byte[] IsDataRaw = Encoding.GetEncoding("windows-1252").GetBytes(IsBuffer);
                // Windows-1252 gives one byte per character.
                SettingsMemStream.Write(IsDataRaw, 0, IsDataRaw.Length);
                //Write string terminator.
                WriteStringToStream(SettingsMemStream, ((char)0x1A).ToString());
                //Append Setting Values   SS Format
                SettingsMemStream.Write(SsBuffer, 0, SsBuffer.Length);
                //seek back to 0 to calculate CRC - and re-write it.
                SettingsMemStream.Seek(0, SeekOrigin.Begin);
                byte[] fileData = new byte[SettingsMemStream.Length];
                SettingsMemStream.Read(fileData, 0, (int)SettingsMemStream.Length);
                ushort crc = Fenlelio.Settings.CSettingsFile.CalculateCRC(fileData, fileData.Length);
                // Written after the read, which left the position at the end. Low byte first:
                // 0x1234 is written as 0x34, 0x12.
                SettingsMemStream.Write(new byte[] {((byte) (crc & 0xFF)), (byte) ((crc & 0xFF00) >> 8)}, 0,  2);
                //Return Stream to start.
                SettingsMemStream.Seek(0, SeekOrigin.Begin);           
            } catch {
                SettingsMemStream = null;            
            }
            return SettingsMemStream;
        }
        
        private static void WriteStringToStream(Stream TheStream, string TheString) {
            // Writes one byte per character. Non-ASCII characters become '?'.
            TheStream.Write(Encoding.ASCII.GetBytes(TheString), 0, TheString.Length);
        }
    }
}
