/*
 * Contract for writing LanguageFileProperties to a named language file, reporting success.
 */
namespace Fenlelio.LanguageFile
{
    public interface ILngFileWriter
    {
        LanguageFileProperties Properties { get; set; }

        bool WriteLanguageFile(string fileName);
    }
}
