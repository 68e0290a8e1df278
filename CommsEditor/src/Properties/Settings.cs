namespace CommsEditor.Properties
{
    using System.Configuration;
    using System.Drawing;

    /// <summary>
    /// The editor's user options: relay check on load, grid font and cell colours. Save() keeps
    /// them for the next start.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono's settings provider writes every setting but leaves blank those still at their
        /// default, which read back as empty colours and no font, so each value is set again first.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsPropertyValue Value in PropertyValues)
            {
                Value.PropertyValue = Value.PropertyValue;
            }
            base.Save();
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool CheckRelay
        {
            get { return ((bool)(this["CheckRelay"])); }
            set { this["CheckRelay"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Microsoft Sans Serif, 8.25pt")]
        public Font DefaultFont
        {
            get { return ((Font)(this["DefaultFont"])); }
            set { this["DefaultFont"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("White")]
        public Color DefaultCellBGround
        {
            get { return ((Color)(this["DefaultCellBGround"])); }
            set { this["DefaultCellBGround"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Yellow")]
        public Color EditedCellBGround
        {
            get { return ((Color)(this["EditedCellBGround"])); }
            set { this["EditedCellBGround"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Silver")]
        public Color DisabledCellBGround
        {
            get { return ((Color)(this["DisabledCellBGround"])); }
            set { this["DisabledCellBGround"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Control")]
        public Color ReadOnlyColour
        {
            get { return ((Color)(this["ReadOnlyColour"])); }
            set { this["ReadOnlyColour"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Black")]
        public Color TextColour
        {
            get { return ((Color)(this["TextColour"])); }
            set { this["TextColour"] = value; }
        }
    }
}
