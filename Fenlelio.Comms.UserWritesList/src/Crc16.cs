/*
 * Computes a CRC-16 over a file's whole contents for comparison against recorded CRC values. The
 * algorithm is the bit-by-bit reflected form of polynomial 0x8005 (0xA001), starting from 0xFFFF,
 * with no final XOR.
 */
namespace Fenlelio.Comms.UserWritesList
{
    using System;
    using System.IO;

    internal static class Crc16
    {
        private const UInt16 POLY_CRC16 = 0xA001;

        public static bool GetFileCrc16(string fileName, ref UInt16 crc)
        {
            bool result = false;
            // On a missing file or a read failure the method returns false and crc stays 0, with
            // any exception message written to the console.
            crc = 0;
            if (File.Exists(fileName))
            {
                try
                {
                    byte[] data = File.ReadAllBytes(fileName);
                    crc = CalculateCrc16(data);
                    result = true;
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Failed to calculate CRC of file {fileName}. Error: {e.Message}");
                }
            }

            return result;
        }

        private static UInt16 CalculateCrc16(byte[] data)
        {
            // An empty file yields 0xFFFF, because the loop never runs.
            UInt16 crc = 0xFFFF;

            foreach (var b in data)
            {
                crc = UpdateCrc(crc, b);
            }

            return crc;
        }

        private static UInt16 UpdateCrc(UInt16 crcIn, byte dataIn)
        {
            UInt16 cy;

            // The byte is folded into the low eight bits, and each of the eight right shifts below
            // consumes one of those bits, least significant first.
            crcIn ^= dataIn;

            for (UInt16 i = 0; i < 8; i++)
            {
                cy = (UInt16)(crcIn & 1);
                crcIn >>= 1;

                if (cy != 0)
                {
                    crcIn ^= POLY_CRC16;
                }
            }

            return crcIn;
        }
    }
}
