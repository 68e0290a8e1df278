/*
 * Runs three round trips on fixed inputs. Bytes packed by the local LZW encoder must come back
 * unchanged from UnCompresser. A folder tree must survive ZipArchiver archiving and extraction.
 * XmlUtilities must set, read, timestamp and remove attributes consistently. The encoder lets the
 * decompressor be tested without a stored sample file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Xunit;

namespace Fenlelio.Tests
{
    public class FenlelioTests
    {
        // LZW as UnCompresser reads it: code = byte + 1, new entries from 257, 12-bit codes packed
        // high nibble first; when entry 4095 is taken, the next code is sent and the table restarts.
        private static byte[] Compress(byte[] data)
        {
            var dict = new Dictionary<int, int>();
            var codes = new List<int>();
            int next = 257, w = -1;
            foreach (byte b in data)
            {
                int c;
                if (w < 0) { w = b + 1; continue; }
                // The key is the current code shifted above the next byte, so with codes under
                // 4096 no two pairs share a key.
                if (dict.TryGetValue((w << 8) | b, out c)) { w = c; continue; }
                codes.Add(w);
                // Once next reaches 4096, this pair gets no entry; the table is cleared instead
                // and refills from 257.
                if (next < 4096) dict[(w << 8) | b] = next++; else { dict.Clear(); next = 257; }
                w = b + 1;
            }
            if (w >= 0) codes.Add(w);
            var output = new List<byte>(Encoding.ASCII.GetBytes(";FenlelioCompressedFile-2\0"));
            for (int i = 0; i < codes.Count; i += 2)
            {
                // Two 12-bit codes share three bytes: 0x123 and 0x456 give 0x12, 0x34, 0x56. A
                // lone last code is paired with 0 and written as two bytes, with its low nibble in
                // the high half of the second byte.
                int c2 = i + 1 < codes.Count ? codes[i + 1] : 0;
                output.Add((byte)(codes[i] >> 4));
                output.Add((byte)(((codes[i] & 0xf) << 4) | (c2 >> 8)));
                if (i + 1 < codes.Count) output.Add((byte)c2);
            }
            return output.ToArray();
        }

        [Fact]
        public void UnCompresserRestoresLzwFileAcrossTableResets()
        {
            var rnd = new Random(1);
            byte[] data = new byte[20000];
            // The 3000-byte run of 'a' builds long chains. The random tail then emits far more
            // codes than the 3839 entries from 257 to 4095 can hold, so the table restarts. Seed 1
            // keeps the data fixed.
            for (int i = 0; i < data.Length; i++) data[i] = i < 3000 ? (byte)'a' : (byte)rnd.Next(256);
            byte[] packed = Compress(data);
            Assert.Equal(data, UnCompresser.Uncompress(packed, packed.Length));
        }

        [Fact]
        public void ZipArchiverArchivesAndExtractsFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string src = Path.Combine(root, "src"), dst = Path.Combine(root, "out"), zip = Path.Combine(root, "a.zip");
            Directory.CreateDirectory(Path.Combine(src, "sub dir"));
            File.WriteAllText(Path.Combine(src, "top.txt"), "top");
            File.WriteAllBytes(Path.Combine(src, "sub dir", "b c.bin"), new byte[] { 1, 2, 3 });
            try
            {
                var archive = new ZipArchiver(src);
                archive.AddDirectory(src, true);
                Assert.True(archive.Compress(zip));
                Assert.True(ZipArchiver.IsArchive(zip));
                Assert.True(ZipArchiver.Decompress(zip, dst));
                Assert.Equal("top", File.ReadAllText(Path.Combine(dst, "top.txt")));
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dst, "sub dir", "b c.bin")));
            }
            finally { Directory.Delete(root, true); }
        }

        [Fact]
        public void XmlUtilitiesSetsReadsAndStampsXmlAttributes()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<P name=\"A\"><S name=\"B\"><D/></S></P>");
            XmlNode node = doc.SelectSingleNode("//D");
            XmlUtilities.SetXmlAttribute(node, "name", "C");
            Assert.Equal("A / B / C", XmlUtilities.GetXmlNodeHierarchy(node, " / "));
            var when = new DateTime(2024, 3, 5, 14, 7, 9, 123);
            XmlUtilities.CreateInitialTimeStampAttributes(node, when);
            // The timestamp must round-trip through the attribute text down to the 123
            // milliseconds.
            Assert.Equal(when, XmlUtilities.ConvertDateTimeFromAttributeFormat(XmlUtilities.GetXmlAttribute(node, "lastModified")));
            XmlUtilities.RemoveNamedAttribute(node, "name");
            // A missing attribute reads back as an empty string.
            Assert.Equal("", XmlUtilities.GetXmlAttribute(node, "name"));
        }
    }
}
