/*
 * Contract for one language-editing session over a project. It exposes the project's properties,
 * translations, meter and setting lines, mapping pool and output folder, and it offers saving and
 * string validation. In StandaloneLanguageMode, FullPathRelayLanguageFile is built from
 * RelayLanguageFileFolder and LanguageName, so changing either one moves where Save writes.
 * WriteLog receives Save's progress and error messages.
 */
using System.Collections.Generic;

namespace Fenlelio.LanguageFile
{
    public interface ILanguageMode
    {
        bool EnableLanguageSupport
        {
            get;
            set;
        }

        bool ShowLanguageNameToolbar
        {
            get;
        }

        LanguageFileProperties Properties
        {
            get;
        }

        Dictionary<string, string> Translations
        {
            get;
            set;
        }

        string RelayLanguageFileFolder
        {
            get;
            set;
        }

        string FullPathRelayLanguageFile
        {
            get;
        }

        string Title
        {
            get;
        }

        IMappingPool MappingPool
        {
            get;
        }

        string[] MeterLines
        {
            get;
        }

        string[] SettingLines
        {
            get;
        }

        string Filename
        {
            get;
            set;
        }

        string LanguageName
        {
            get;
            set;
        }

        DelegateWriteLog WriteLog
        {
            get;
            set;
        }

        bool Save();

        bool Save(bool forceSave);

        string GetValidatedString(string s);

        Dictionary<string, string> GetStringsAvailableForTranslation();
    }
}
