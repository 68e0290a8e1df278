/*
 * Flag bits for a meter; they combine, e.g. Analogue | Resetable is 0x82.
 */
using System;

namespace Fenlelio.Comms {
    [Flags]
    public enum eMeterType {
        None = 0x00,
        Hidden = 0x01,
        Analogue = 0x02,
        Digital = 0x04,
        Counter = 0x08,
        Complex = 0x10,
        Display = 0x20,
        Comms = 0x40,
        Resetable = 0x80
    }
}
