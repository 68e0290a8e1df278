/*
 * Bit flags choosing which setting attributes to compare; All combines the six single bits.
 */
using System;

namespace Fenlelio.Settings
{
    [Flags]
    public enum SettingMatchType
    {
        None = 0b0,
        Name = 0b1,
        Type = 0b10,
        Title = 0b100,
        DataLength = 0b1000,
        DisplayRule = 0b10000,
        ParentMenu = 0b100000,
        All = 0b111111,
    }
}
