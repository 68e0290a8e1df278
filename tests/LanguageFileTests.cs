/*
 * Round-trips a translation project through its .rlp file, then through a StandaloneLanguageMode
 * that writes a relay .lng file using an XML character mapping. Each test works in its own
 * temporary folder, which a finally block deletes, and compares values read back against the ones
 * written, including a fixed timestamp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Fenlelio.LanguageFile;
using Xunit;

namespace Fenlelio.Tests
{
    public class LanguageFileTests
    {
        /// <summary>
        /// Has no fraction of a second, so the saved and reloaded LastModified and
        /// ProjectLastModified values can be compared exactly with Assert.Equal.
        /// </summary>
        private static readonly DateTime Stamp = new DateTime(2024, 3, 5, 14, 7, 9);

        /// <summary>
        /// A random file name under the temp path gives each test an unused folder; the caller
        /// deletes it.
        /// </summary>
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void RlpProjectIsSavedAndLoadedBack()
        {
            string dir = NewFolder(), rlp = Path.Combine(dir, "French.rlp");
            try
            {
                // Open has an empty translation, and the test expects it among the loaded keys but
                // not in Properties.Translations, so only Close counts as translated.
                var strings = new Dictionary<string, string> { { "Open", "" }, { "Close", "Fermer" } };
                // A "; " comment inside a section is dropped, and the lines after it stay in that section.
                Assert.True(new RlpFile(rlp, "v1 first\r\n", Stamp, strings, new[] { "; a comment", "S1" }, new[] { "M1" }, null).Save());

                RlpFile back = RlpFile.Load(rlp, null);
                // Keys come back in the order they were written.
                Assert.Equal(new[] { "Open", "Close" }, back.LoadedStringTranslations.Keys);
                Assert.Equal("Fermer", back.Properties.Translations.Single(t => t.Key == "Close").Value);
                Assert.Single(back.Properties.Translations);
                Assert.Equal(new[] { "S1" }, back.SettingLines);
                Assert.Equal(new[] { "M1" }, back.MeterLines);
                // The revision history is kept verbatim, trailing CRLF included.
                Assert.Equal("v1 first\r\n", back.Properties.RevisionHistory);
                Assert.Equal(Stamp, back.Properties.LastModified);
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void SavedProjectWritesRelayLngThatOpensBack()
        {
            string dir = NewFolder(), rlp = Path.Combine(dir, "French.rlp");
            try
            {
                // Mapping table: ASCII and line breaks as themselves, 'é' as LCD byte 0x82.
                var chars = Enumerable.Range(32, 95).Concat(new[] { 9, 10, 13 }).Select(c => new XElement("AvailableCharacter",
                    new XAttribute("unicode", ((char)c).ToString()), new XAttribute("char", c.ToString("x2")))).ToList();
                chars.Add(new XElement("AvailableCharacter", new XAttribute("unicode", "é"), new XAttribute("char", "82")));
                // The mapping is saved as lcd.xml next to the project. The same name is passed to
                // the mode and later read back from the project by GetMappingFileUsedByProject.
                new XDocument(new XElement("Mapping", new XAttribute("version", "1.2"), chars)).Save(Path.Combine(dir, "lcd.xml"));
                // Close is saved untranslated, so the mode has a key to fill in.
                new RlpFile(rlp, "", Stamp, new Dictionary<string, string> { { "Close", "" } }, new string[0], new string[0], null).Save();

                var mode = new StandaloneLanguageMode(rlp, dir, "lcd.xml");
                mode.Translations = new Dictionary<string, string> { { "Close", "Fermé" } };
                Assert.True(mode.Save());

                // The raw bytes contain 0x82, showing that the 'é' in Fermé was written as its
                // mapped LCD byte.
                Assert.Contains((byte)0x82, File.ReadAllBytes(mode.FullPathRelayLanguageFile));
                Assert.Equal("lcd.xml", RlpFile.GetMappingFileUsedByProject(rlp));
                // The file is reopened with the mode's MappingPool, so the same mapping decodes
                // it. It also records the project's file name, without its folder, and the
                // project's LastModified stamp.
                LngUtf8AndLcdFormat lng = LngUtf8AndLcdFormat.Open(mode.MappingPool, mode.FullPathRelayLanguageFile);
                Assert.Equal("Fermé", lng.Properties.Translations["Close"]);
                Assert.Equal("French.rlp", lng.Properties.ProjectFileName);
                Assert.Equal(Stamp, lng.Properties.ProjectLastModified);
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
