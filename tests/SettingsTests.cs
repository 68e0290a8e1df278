/*
 * Exercises CSettingsFile end to end. An XML template with per-group values is parsed into typed
 * settings, display rules turn stored values into text, changes are saved as Groups.rsf3 with a
 * trailing CRC and read back, and files of other kinds are rejected. Further tests cover
 * name-based comparison and value migration between two files, dependency rules that show a
 * setting per group, and reading a device template folder into its mapping. SettingEditorTests
 * reuses Template, WriteTemplate and NewFolder, and the temporary folders made here are not
 * deleted.
 */
using System.IO;
using System.Linq;
using System.Text;
using Fenlelio.Settings;
using Fenlelio.Settings.SettingTypes;
using Fenlelio.SolmeRen.Templates;
using Xunit;

namespace Fenlelio.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The template has two groups: non-common settings hold a Value per group, and common ones
        /// hold a single group 0 value. Options read index{"text"}. PICKUP carries the rule PROT 1
        /// ==, and NAME allows 12 characters from the listed set. INPUTS is four bits stored as
        /// hex, so 5 (bits 0 and 2) reads IN1,IN3 and E (bits 1 to 3) reads IN2-4.
        /// </summary>
        internal const string Template =
@"<SettingsTemplate groups='2'>
  <Device>7SR45 2.1#0000 1.0 8 4 2 2</Device>
  <SystemInfo>MLFB:7SR4503-1GA20-1CA0</SystemInfo>
  <Notes>first notes</Notes>
  <Setting type='menu' isHidden='0' unit='' isCommon='1' isReadOnly='0' isLocked='1' index='0'>
    <Id>SYS</Id><Name>SYSTEM CONFIG</Name><DisplayRule>[[MENU]][][]</DisplayRule><DependencyRule></DependencyRule>
    <Values><Value group='0'>1</Value></Values>
    <Setting type='simple' isHidden='0' unit='' isCommon='0' isReadOnly='0' isLocked='0' index='1'>
      <Id>PROT</Id><Name>Protection</Name><DisplayRule>[[0{""Disabled""}1{""Enabled""}]][][]</DisplayRule><DependencyRule></DependencyRule>
      <Values><Value group='0'>1</Value><Value group='1'>0</Value></Values>
    </Setting>
    <Setting type='simple' isHidden='0' unit='A' isCommon='0' isReadOnly='0' isLocked='0' index='2'>
      <Id>PICKUP</Id><Name>Pickup</Name><DisplayRule>[[0{""0.5""}1{""1.0""}2{""1.5""}]][][]</DisplayRule><DependencyRule>PROT 1 ==</DependencyRule>
      <Values><Value group='0'>0</Value><Value group='1'>1</Value></Values>
    </Setting>
    <Setting type='sizedstring' isHidden='0' unit='' isCommon='1' isReadOnly='0' isLocked='1' index='3'>
      <Id>NAME</Id><Name>Relay Name</Name><DisplayRule>[[$12{""ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789 ""}]][][]</DisplayRule><DependencyRule></DependencyRule>
      <Values><Value group='0'>FEEDER 1</Value></Values>
    </Setting>
    <Setting type='bitfield' isHidden='0' unit='' isCommon='0' isReadOnly='0' isLocked='0' index='4'>
      <Id>INPUTS</Id><Name>Inputs</Name><DisplayRule>[[#4[F]{""IN1""}{""IN2""}{""IN3""}{""IN4""}]][][]</DisplayRule><DependencyRule></DependencyRule>
      <Values><Value group='0'>5</Value><Value group='1'>E</Value></Values>
    </Setting>
  </Setting>
</SettingsTemplate>";

        /// <summary>
        /// Always writes Device.SettingsTemplate, overwriting any earlier one in the folder, and
        /// returns its path for the CSettingsFile constructor.
        /// </summary>
        internal static string WriteTemplate(string folder, string text = Template)
        {
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Device.SettingsTemplate");
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// Returns the full path of a newly created folder with a random name under the temp path.
        /// </summary>
        internal static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        [Fact]
        public void TemplateIsReadIntoSettingsWithValuesPerGroup()
        {
            string folder = NewFolder();
            CSettingsFile file = new CSettingsFile(WriteTemplate(folder), folder);

            Assert.Equal(2, file.NumGroups);
            Assert.Equal("7SR4503-1GA20-1CA0", file.GetMLFB());
            // A simple setting with two options is typed Boolean, and one with three options is
            // typed Setting List.
            Assert.Equal(new[] { "Menu", "Boolean", "Setting List", "String", "Bitfield" }, file.SettingsList.Select(s => s.SettingType));
            CSettingBase pickup = file.SettingsList.GetSetting("SYSTEM CONFIG", "Pickup");
            // The non-common setting gets the Gn prefix and its unit in parentheses.
            Assert.Equal("Gn Pickup (A)", pickup.Title);
            // Group 0 stores index 0 and group 1 stores index 1, giving 0.5 and 1.0.
            Assert.Equal(new[] { "0.5", "1.0" }, new[] { pickup.GetSettingDisplayValue(0), pickup.GetSettingDisplayValue(1) });
            // NAME is common, so group 1 yields the value stored for group 0.
            Assert.Equal("FEEDER 1", file.SettingsList.GetSetting("NAME").GetValueString(1));
            Assert.Equal(new[] { "IN1,IN3", "IN2-4" }, new[] { 0, 1 }.Select(g => file.SettingsList[4].GetValueString(g)));
            Assert.Equal(1, file.SettingsList[0].MenuLevel);
            // Only PICKUP's isHidden is flipped, and ToXml must write it back out as 1.
            CSettingsFile hidden = new CSettingsFile(WriteTemplate(NewFolder(), Template.Replace("isHidden='0' unit='A'", "isHidden='1' unit='A'")), folder);
            Assert.Equal("1", hidden.SettingsList.GetSetting("PICKUP").ToXml().Attribute("isHidden").Value);
        }

        [Fact]
        public void OptionsOfARangeWithArithmeticAreReckonedFromTheIndex()
        {
            string folder = NewFolder();
            // The rule becomes three options whose text is computed from the index: index 0 gives
            // 0*10+5 = 5 and index 1 gives 1*10+5 = 15.
            CSettingsFile file = new CSettingsFile(WriteTemplate(folder, Template.Replace(@"0{""0.5""}1{""1.0""}2{""1.5""}", "3{?*10+5}")), folder);
            CSettingBase pickup = file.SettingsList.GetSetting("PICKUP");
            Assert.Equal(new[] { "5", "15" }, new[] { pickup.GetSettingDisplayValue(0), pickup.GetSettingDisplayValue(1) });
        }

        [Fact]
        public void ABitListWithMoreNamesThanItsDefaultDigitsHoldIsRead()
        {
            string folder = NewFolder();
            // The default F is one hex digit and so covers four bits, yet a fifth name is
            // accepted. IN5 is bit 4, which is clear in both 5 and E, so the expected text is
            // unchanged.
            CSettingsFile file = new CSettingsFile(WriteTemplate(folder, Template.Replace("#4[F]", "#5[F]").Replace(@"{""IN4""}", @"{""IN4""}{""IN5""}")), folder);
            Assert.Equal(new[] { "IN1,IN3", "IN2-4" }, new[] { 0, 1 }.Select(g => file.SettingsList[4].GetValueString(g)));
        }

        [Fact]
        public void ChangedValueIsSavedAsGroupsRsf3AndReadBack()
        {
            string folder = NewFolder();
            CSettingsFile file = new CSettingsFile(WriteTemplate(folder), folder);
            Assert.False(file.HaveChanged());

            // SetValue takes the option's display text; group 1 moves from 1.0 to 1.5.
            Assert.True(file.SettingsList.GetSetting("PICKUP").SetValue("1.5", 1));
            Assert.True(file.SettingsList.GetSetting("PROT").SetValue("Enabled", 1));
            // Notes count as a change too and are saved with the values.
            file.Notes = "changed";
            Assert.True(file.HaveChanged());
            file.SaveFiles();
            Assert.False(file.HaveChanged());

            string saved = Path.Combine(folder, "Groups.rsf3");
            Assert.Equal(EFiletype.Rsf3, CSettingsFile.IsSettingsFile(saved));
            CSettingsFile reread = new CSettingsFile(saved, folder);
            Assert.Equal(2, reread.NumGroups);
            Assert.Equal("changed", reread.Notes);
            Assert.Equal("7SR4503-1GA20-1CA0", reread.GetMLFB());
            Assert.Equal(file.SettingsList.Select(s => s.Title), reread.SettingsList.Select(s => s.Title));
            // SettingsList indexes count the menu as 0, so [2] is PICKUP; group 0 keeps its
            // template value.
            Assert.Equal(new[] { "0.5", "1.5" }, new[] { 0, 1 }.Select(g => reread.SettingsList[2].GetSettingDisplayValue(g)));
            Assert.Equal("Enabled", reread.SettingsList[1].GetSettingDisplayValue(1));
            // Read back from Groups.rsf3, the 12-character NAME comes padded: FEEDER 1 plus four
            // spaces.
            Assert.Equal("FEEDER 1    ", reread.SettingsList[3].GetValueString(1));
            Assert.Equal(new[] { "IN1,IN3", "IN2-4" }, new[] { 0, 1 }.Select(g => reread.SettingsList[4].GetValueString(g)));
            Assert.Equal(1, reread.SettingsList[0].MenuLevel);
        }

        [Fact]
        public void ACommonSettingOfTheShippedTemplatesIsSavedWithTheValueGivenInAnyGroup()
        {
            string folder = NewFolder();
            string template = Path.Combine(folder, "Device.SettingsTemplate");
            // Uses a template copied from the build output. PRETRIG is common there, so a value
            // set through group 1 must show in both groups after saving.
            File.Copy(Path.Combine(SolmeRenItemsTests.BinDir, "Templates", "7SR45", "2.1", "7SR4503-1GA20", "Device.SettingsTemplate"), template);
            CSettingsFile file = new CSettingsFile(template, folder);

            Assert.True(file.SettingsList.GetSetting("PRETRIG").SetValue("50", 1));
            file.SaveFiles();

            CSettingsFile reread = new CSettingsFile(Path.Combine(folder, "Groups.rsf3"), folder);
            CSettingBase preTrigger = reread.SettingsList.GetSetting("WAVEFORM STORAGE", "Pre-trigger Storage");
            Assert.Equal(new[] { "50", "50" }, new[] { 0, 1 }.Select(g => preTrigger.GetSettingDisplayValue(g)));
        }

        [Fact]
        public void SettingsFilesAreToldFromOtherFiles()
        {
            string folder = NewFolder();
            string other = Path.Combine(folder, "notes.txt");
            File.WriteAllText(other, "Fenlelio Protection but no settings");
            string xml = Path.Combine(folder, "other.xml");
            File.WriteAllText(xml, "<Project/>");

            Assert.Equal(EFiletype.SettingsTemplate, CSettingsFile.IsSettingsFile(WriteTemplate(folder)));
            // Plain text without settings and XML with another root element are both Unknown, and
            // constructing from such a file throws CExceptionSettings.
            Assert.Equal(EFiletype.Unknown, CSettingsFile.IsSettingsFile(other));
            Assert.Equal(EFiletype.Unknown, CSettingsFile.IsSettingsFile(xml));
            Assert.Throws<CExceptionSettings>(() => new CSettingsFile(other, folder));
        }

        [Fact]
        public void CrcCoversTheSettingsDefinitions()
        {
            byte[] check = Encoding.ASCII.GetBytes("123456789");
            // The nine ASCII digits are the customary CRC check input, and the expected 0x4B37
            // fixes which 16-bit CRC variant CalculateCRC computes.
            Assert.Equal(0x4B37, CSettingsFile.CalculateCRC(check, check.Length));

            string folder = NewFolder();
            string template = WriteTemplate(folder);
            CSettingsFile file = new CSettingsFile(template, folder);
            file.SettingsList.GetSetting("PICKUP").SetValue("1.5", 0);
            file.SaveFiles();
            string saved = Path.Combine(folder, "Groups.rsf3");

            // The saved PICKUP value differs from the template, yet the settings CRC is equal, so
            // the CRC covers definitions and not values. Changing an option text in a display rule
            // (1.5 to 2.0) does change it.
            Assert.Equal(CSettingsFile.GetSettingsCRC(template), CSettingsFile.GetSettingsCRC(saved));
            string otherFolder = NewFolder();
            Assert.NotEqual(CSettingsFile.GetSettingsCRC(template), CSettingsFile.GetSettingsCRC(WriteTemplate(otherFolder, Template.Replace("1.5", "2.0"))));

            byte[] data = File.ReadAllBytes(saved);
            // The last two bytes of Groups.rsf3 are the CRC over all bytes before them, low byte
            // first.
            ushort crc = CSettingsFile.CalculateCRC(data, data.Length - 2);
            Assert.Equal(new[] { (byte)(crc & 0xFF), (byte)(crc >> 8) }, data.Skip(data.Length - 2));
        }

        [Fact]
        public void ComparisonListsWhatDiffersAndValuesAreApplied()
        {
            string folderA = NewFolder();
            string folderB = NewFolder();
            CSettingsFile fileA = new CSettingsFile(WriteTemplate(folderA), folderA);
            CSettingsFile fileB = new CSettingsFile(WriteTemplate(folderB, Template.Replace("Relay Name", "Station Name")), folderB);
            // The same template in different folders gives matching values.
            Assert.True(new QuickValueComparison(fileA, new CSettingsFile(WriteTemplate(NewFolder()), folderB)).DoAllSettingValuesMatch(false));
            Assert.False(new QuickValueComparison(fileA, fileB).DoAllSettingValuesMatch(false));

            CompareSettings comparison = new CompareSettings(fileA, fileB);
            comparison.Compare();
            // Settings pair up by name, so the renamed NAME setting is unmatched on each side. The
            // other four, menu included, match.
            Assert.Equal("Relay Name", Assert.Single(comparison.NonMatchesFileA).Name);
            Assert.Equal("Station Name", Assert.Single(comparison.NonMatchesFileB).Name);
            Assert.Equal(4, comparison.Matches.Count);

            fileA.SettingsList.GetSetting("PICKUP").SetValue("1.5", 1);
            string log = Path.Combine(folderB, "migration.txt");
            // Copies fileA's values into fileB and logs applied values to migration.txt in the
            // line format checked below.
            fileB.ApplySettingValuesToSettingsFile(fileA, log);
            Assert.Equal("1.5", fileB.SettingsList.GetSetting("PICKUP").GetSettingDisplayValue(1));
            Assert.Contains("Pickup - Group 1 - Type: Setting List, Applying setting value: 1.5", File.ReadAllText(log));
        }

        [Fact]
        public void DependenciesShowASettingOnlyWhereTheRuleHolds()
        {
            string folder = NewFolder();
            CSettingsFile file = new CSettingsFile(WriteTemplate(folder), folder);
            CSettingBase pickup = file.SettingsList.GetSetting("PICKUP");

            Assert.True(pickup.AnyDependenciesEnabled());
            // PROT is 1 in group 0 and 0 in group 1, so the rule PROT 1 == holds only in group 0.
            Assert.Equal(new object[] { true, false }, new[] { pickup.IsDependencyVisible[0], pickup.IsDependencyVisible[1] });
            // With PROT 0 in both groups, the rule holds nowhere. Re-enabling group 1 with
            // lower-case text makes it hold again.
            file.SettingsList.GetSetting("PROT").SetValue("Disabled", 0);
            Assert.False(pickup.AnyDependenciesEnabled());
            Assert.True(file.SettingsList.GetSetting("PROT").SetValue("enabled", 1));
            Assert.True(pickup.AnyDependenciesEnabled());
            file.SettingsList.UseDependencies(false);
            Assert.True(pickup.AnyDependenciesEnabled());
        }

        [Fact]
        public void DeviceTemplateFolderIsReadIntoItsMapping()
        {
            string root = NewFolder();
            string capabilities = Directory.CreateDirectory(Path.Combine(root, "Capabilities")).FullName;
            // Builds the layout Templates/family/version/variant. The capability file goes both in
            // the shared Capabilities folder and in the variant folder, and the .inf files sit in
            // the version folder.
            string device = Path.Combine(root, "Templates", "7SR45", "2.1", "7SR4503-1GA20");
            WriteTemplate(device);
            string capability = "<capability name='Settings'><send index='Settings.idx'><file>*.rsf3</file></send><device-files><file>*.SettingsTemplate</file></device-files></capability>";
            File.WriteAllText(Path.Combine(capabilities, "Settings.cd"), capability);
            File.WriteAllText(Path.Combine(device, "Settings.cd"), capability);
            // MinorRevision is quoted and TemplateVersion is not; the mapping is expected to yield
            // 3 and 2.1.0 from them.
            File.WriteAllText(Path.Combine(root, "Templates", "7SR45", "2.1", "MinorRevision.inf"), "MinorRevision = \"3\"\n");
            File.WriteAllText(Path.Combine(root, "Templates", "7SR45", "2.1", "TemplateVersion.inf"), "TemplateVersion=2.1.0\n");

            // The variant path is relative to Templates and written with backslashes.
            DeviceTemplateMapping mapping = new DeviceTemplateMapping(Path.Combine(root, "Templates"), @"7SR45\2.1\7SR4503-1GA20", capabilities);

            Assert.Equal("7SR4503-1GA20", mapping.TemplateName.Variant);
            Assert.Equal("3", mapping.TemplateRevision);
            Assert.Equal("2.1.0", mapping.TemplateVersion);
            Assert.Equal("Settings", Assert.Single(mapping.Capabilities).Name);
            // The group count of 2 comes from the template's groups attribute.
            Assert.Equal(2u, mapping.NumberOfSettingGroups);
        }
    }
}
