/*
 * Read-mostly view of a session's file paths, title and mode flag; only LanguageFile is settable.
 */
namespace Fenlelio.LanguageFile
{
    public interface ISessionProperties
    {
        string LanguageFile { get; set; }
        string RlpFile { get; }
        string MappingFile { get; }
        string DeviceFolder { get; }
        string Title { get; }
        bool SolmeRenMode { get; }
    }
}
