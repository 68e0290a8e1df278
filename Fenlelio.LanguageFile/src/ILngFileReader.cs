/*
 * Contract for loading a named language file into LanguageFileProperties, reporting success.
 */
namespace Fenlelio.LanguageFile
{
    public interface ILngFileReader
    {
        LanguageFileProperties Properties { get; set; }

        bool ReadLanguageFile(string fileName);
    }
}
