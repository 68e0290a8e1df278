using System;

namespace Comms_Editor2
{ 
    /// <summary>
    /// The Type of table displayed.
    /// </summary>
    public enum TabType
    {
        /// <summary>
        /// Numeric values are explicit; keep them unchanged if they are stored or compared as
        /// integers.
        /// </summary>
        UNDEFINED = 0,
        DNP3_BININP = 1,
        DNP3_BINOUT = 2,
        DNP3_ANAINP = 3,

        IEC103_EVENTS = 4,

        MODBUS_COILS = 5,
        MODBUS_INPUTS =6 ,
        IEC101_EVENTS = 7, 
    }
}
