/*
 * Kinds of setting entry, each with an explicit integer code; UNKNOWN is -1 and the others run
 * from 0 to 13.
 */
namespace Fenlelio.LanguageFile
{
    public enum SettingTypes
    {
        UNKNOWN = -1,
        SIMPLE = 0,
        BITFIELD = 1,
        STRING = 2,
        DATE = 3,
        TIME = 4,
        MENU = 5,
        ACTION = 6,
        RATIO = 7,
        COPYGROUP = 8,
        PASSWORD = 9,
        BIG_BITFIELD = 10,
        SIZED_STRING = 11,
        EQUATION_STRING = 12,
        OPTION = 13,
    }
}
