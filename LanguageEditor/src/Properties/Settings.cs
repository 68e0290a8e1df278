/*
 * Gives the program one shared settings object, wrapped by Synchronized so that access from
 * several threads is locked. TemplateDir is application scoped, so it has only a getter.
 */
namespace LanguageEditor.Properties
{
    using System.Configuration;

    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Folder under the program's folder that holds the language project templates.
        /// </summary>
        [ApplicationScopedSetting()]
        [DefaultSettingValue("Templates")]
        public string TemplateDir
        {
            get
            {
                // Returns "Templates" when the configuration sets no value of its own.
                return ((string)(this["TemplateDir"]));
            }
        }
    }
}
