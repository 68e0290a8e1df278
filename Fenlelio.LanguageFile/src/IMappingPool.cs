/*
 * Resolves a mapping file name to a LanguageMapping; callers treat null as not found.
 */
namespace Fenlelio.LanguageFile
{
    public interface IMappingPool
    {
        LanguageMapping LoadMappingFile(string MappingFileName);
    }
}
