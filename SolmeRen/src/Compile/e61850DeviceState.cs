/*
 * Bit flags for device state conditions; each value is a distinct power of two, so several can be
 * combined with OR.
 */
using System;

namespace SolmeRen.Compile
{
    [Flags]
    enum e61850DeviceState
    {
        RecompileRequired = 1,
        IedNameMismatch = 2,
        IxdFileNotFound = 4,
        IxdChecksumDifferent = 8,
        ScdFileNotFound = 16,
        ScdChecksumDifferent = 32,
        KpfFileNotFound = 64,
        KpfChecksumDifferent = 128,
    }
}
