/*
 * Shared static lists and constants for the editors: file names, character sets for checking typed
 * input, and the option lists behind variation drop-downs and bit-mask pickers. The lists are
 * mutable and shared by reference, so any change is seen by every line that refers to them. A
 * list's order matters: LineDnp stores variations as positions in these lists, and CBitwise gives
 * each title the bit at its position.
 */
using System.Collections.ObjectModel;

namespace Comms_Editor2
{
    static class UsefulGlobals
    {
        /// <summary>
        /// File names held as constants for the two protocol configurations.
        /// </summary>
        public static string advNameDnp3 = @"CFG-DNP3.inf";
        public static string advNameI101 = @"CFG-IEC101.inf";
        
        // Allowed Characters for checking input strings
        public static string AllowedCharsUnsignedInteger = "0123456789";
        /// <summary>
        /// The float set allows '-' and '.' anywhere; this string lists only the characters
        /// allowed.
        /// </summary>
        public static string AllowedCharsFloat = "-.0123456789";

        /// <summary>
        /// Positions 0, 1 and 2 become bits 1, 2 and 4 of a DNP3 class mask.
        /// </summary>
        public static ObservableCollection<string> DNP3_Classes = new ObservableCollection<string>{"1","2","3"};

        public static ObservableCollection<string> DNP3_VAR_1_2 = new ObservableCollection<string> { "1", "2" };

        public static ObservableCollection<string> DNP3_VAR_1_2_3 = new ObservableCollection<string> { "1", "2", "3" };

        public static ObservableCollection<string> DNP3_VAR_1_2_3_4_5 = new ObservableCollection<string> { "1", "2", "3", "4", "5" };

        /// <summary>
        /// Variation 6 is absent, so the text at index 5 is "7".
        /// </summary>
        public static ObservableCollection<string> DNP3_VAR_1_2_3_4_5_7 = new ObservableCollection<string> { "1", "2", "3", "4", "5", "7" };

        /// <summary>
        /// Six options, so CROB masks use bits 0 to 5.
        /// </summary>
        public static ObservableCollection<string> DNP3_CROBs = new ObservableCollection<string>
            {"Pulse On", "Pulse Off", "Latch On", "Latch Off", "Paired Close", "Paired Trip"};

        public static ObservableCollection<string> MODBUS_IR_FORMATS = new ObservableCollection<string>
            {
            "EVENTCOUNT",
            "EVENT",
            "FLOAT_IEEE_754",
            "FP_32BITS_3DP",
            "UINT16",
            "UINT32",
            "STR32",
            "STR64",
            "TIME_METER"
            };

        /// <summary>
        /// Matched to MODBUS_IR_FORMATS by position; both lists have nine entries, so a change to
        /// one needs the same change to the other.
        /// </summary>
        public static ObservableCollection<int> MODBUS_IR_SIZES = new ObservableCollection<int>
            {1, 8, 2, 2, 1, 2, 16, 32, 4};

        /// <summary>
        /// Thirty entries, from "General" at position 0 to "Background" at position 29.
        /// </summary>
        public static ObservableCollection<string> I101_GROUP_MASK = new ObservableCollection<string>
        {
            "General",
            "G1",
            "G2",
            "G3",
            "G4",
            "G5",
            "G6",
            "G7",
            "G8",
            "G9",
            "G10",
            "G11",
            "G12",
            "G13",
            "G14",
            "G15",
            "G16",
            "P1",
            "P2",
            "P3",
            "P4",
            "P5",
            "P6",
            "P7",
            "P8",
            "P9",
            "P10",
            "P11",
            "Cyclic",
            "Background"
        };
    }
}
