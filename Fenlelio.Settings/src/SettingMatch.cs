namespace Fenlelio.Settings
{
    /// <summary>
    /// A setting of file A paired with the setting of file B that matched it.
    /// </summary>
    public class SettingMatch
    {
        public SettingMatch(CSettingBase FileASetting, CSettingBase FileBSetting, SettingMatchType MatchType)
        {
            this.FileASetting = FileASetting;
            this.FileBSetting = FileBSetting;
            this.MatchType = MatchType;
        }

        public CSettingBase FileASetting { get; private set; }
        public CSettingBase FileBSetting { get; private set; }
        public SettingMatchType MatchType { get; private set; }
    }
}
