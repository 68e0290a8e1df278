/*
 * Extends the shared settings template with a nested menu of ratio, password, inverted-bool and
 * address settings, then sets group values directly on the setting objects. It saves to
 * Groups.rsf3 and compares the display strings read back. Group 0 must match the edited list in
 * full, and group 1 must match a fixed list.
 */
using System.IO;
using System.Linq;
using Fenlelio.Settings;
using Fenlelio.Settings.SettingTypes;
using Xunit;

namespace Fenlelio.Tests
{
    /// <summary>
    /// SettingEditor (WPF, not run here) edits a setting through its editor's bindings: Value[N]
    /// (ValueMinor[N] of a ratio, Options[N] bits of a bit list) of group N; it saves with SaveFiles
    /// and asks on exit when HaveChanged.
    /// </summary>
    public class SettingEditorTests
    {
        /// <summary>
        /// Replaces the template's closing tags, so it ends by closing the nested MORE menu, the
        /// outer SYSTEM CONFIG menu and the root. Its indices continue from 5 after the template's
        /// 0 to 4.
        /// </summary>
        private const string MoreKinds =
@"<Setting type='menu' isHidden='0' unit='' isCommon='1' isReadOnly='0' isLocked='1' index='5'>
      <Id>MORE</Id><Name>MORE</Name><DisplayRule>[[MENU]][][]</DisplayRule><DependencyRule></DependencyRule>
      <Values><Value group='0'>1</Value></Values>
      <Setting type='ratio' isHidden='0' unit='' isCommon='0' isReadOnly='0' isLocked='0' index='6'>
        <Id>CT</Id><Name>CT Ratio</Name><DisplayRule>[[[4]0{""1""}1{""5""}][[4]0{""1""}1{""2""}]][][]</DisplayRule><DependencyRule></DependencyRule>
        <Values><Value group='0'>1 : 0</Value><Value group='1'>1 : 1</Value></Values>
      </Setting>
      <Setting type='password' isHidden='0' unit='' isCommon='1' isReadOnly='0' isLocked='1' index='7'>
        <Id>PASS</Id><Name>Password</Name><DisplayRule>[[PASSWORD]][][]</DisplayRule><DependencyRule></DependencyRule>
        <Values><Value group='0'>mcE9YQ==</Value></Values>
      </Setting>
      <Setting type='simple' isHidden='0' unit='' isCommon='0' isReadOnly='0' isLocked='0' index='8'>
        <Id>BLOCK</Id><Name>Block</Name><DisplayRule>[[0{""Enabled""}1{""Disabled""}]][][]</DisplayRule><DependencyRule></DependencyRule>
        <Values><Value group='0'>1</Value><Value group='1'>1</Value></Values>
      </Setting>
      <Setting type='simple' isHidden='0' unit='' isCommon='1' isReadOnly='0' isLocked='1' index='9'>
        <Id>ADDR</Id><Name>Address</Name><DisplayRule>[[254]][][]</DisplayRule><DependencyRule></DependencyRule>
        <Values><Value group='0'>3</Value></Values>
      </Setting>
    </Setting>
  </Setting>
</SettingsTemplate>";

        /// <summary>
        /// Menus carry no value to compare. Trim drops padding, such as the spaces a sized string
        /// is filled out with.
        /// </summary>
        private static string[] Shown(CSettingsList list, int group)
        {
            return list.Where(s => !(s is CSettingMenu)).Select(s => s.GetSettingDisplayValue(group).Trim()).ToArray();
        }

        [Fact]
        public void ValuesSetAsTheEditorsBindThemAreSavedAndReadBack()
        {
            string folder = SettingsTests.NewFolder();
            // Both line-ending forms are tried because the verbatim template keeps whatever line
            // endings the source file has; only one Replace matches.
            string template = SettingsTests.Template.Replace("  </Setting>\r\n</SettingsTemplate>", MoreKinds).Replace("  </Setting>\n</SettingsTemplate>", MoreKinds);
            CSettingsFile file = new CSettingsFile(SettingsTests.WriteTemplate(folder, template), folder);
            CSettingsList list = file.SettingsList;
            // Skip(6) passes the five template settings and the MORE menu.
            Assert.Equal(new[] { "Ratio", "Password", "Inverted Bool", "Address" }, list.Skip(6).Select(s => s.SettingType));
            Assert.False(file.HaveChanged());

            list.GetSetting("PROT").Value[1] = true;
            list.GetSetting("PICKUP").Value[1] = 2;
            list.GetSetting("NAME").Value[0] = "BAY 2";
            ((CSettingBitList)list.GetSetting("INPUTS")).Options[1][0].IsChecked = true;
            // Group 1 of INPUTS started as E (IN2 to IN4), so the bit checked above makes it
            // IN1-4. Major and minor are set separately; index 0 picks "1" in both halves of the
            // ratio rule, so group 1 shows 1 : 1.
            list.GetSetting("CT").Value[1] = 0;
            ((CSettingRatio)list.GetSetting("CT")).ValueMinor[1] = 0;
            list.GetSetting("PASS").Value[0] = "AB12";
            // BLOCK lists Enabled first, so true in group 1 is shown as Disabled, which is why it
            // is typed Inverted Bool.
            list.GetSetting("BLOCK").Value[1] = true;
            list.GetSetting("ADDR").Value[0] = 247;
            // Lower-case text still matches the Enabled option.
            Assert.True(list.GetSetting("BLOCK").SetValue("enabled", 0));
            Assert.Equal("Enabled", list.GetSetting("BLOCK").GetSettingDisplayValue(0));
            Assert.True(file.HaveChanged());
            file.SaveFiles();

            CSettingsList reread = new CSettingsFile(Path.Combine(folder, "Groups.rsf3"), folder).SettingsList;
            Assert.Equal(Shown(list, 0), Shown(reread, 0));
            // NAME, PASS and ADDR are common, so their group 0 values also show in group 1.
            Assert.Equal(new[] { "Enabled", "1.5", "BAY 2", "IN1-4", "1 : 1", "AB12", "Disabled", "247" }, Shown(reread, 1));
        }
    }
}
