/*
 * Holds shared static settings: file names, allowed-character sets, a fixed culture and option
 * lists grouped under DNP3, Modbus and 103. All are mutable static fields and collections, so a
 * change through any reference is seen everywhere in the program.
 */
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows;
using System.Globalization;


namespace Comms_Editor2
{
    #region COMMON_DATA
    static class UsefulGlobals
    {
        public static string advNameDnp3 = "CFG-DNP3.inf";
        public static string advNameI101 = "CFG-IEC101.inf";
        /// <summary>
        /// These are character sets only and say nothing about order, so "1-." passes the float
        /// set.
        /// </summary>
        public static string AllowedCharsUnsignedInteger = "0123456789";
        public static string AllowedCharsFloat = "-.0123456789";

        /// <summary>
        /// A fixed en-GB culture uses '.' as decimal separator, so FileUtils parses and formats
        /// numbers alike whatever the machine's regional settings.
        /// </summary>
        public static System.Globalization.CultureInfo GB_Culture = new System.Globalization.CultureInfo("en-GB");

        // DNP3
        public static ObservableCollection<string> DNP3_Classes = new ObservableCollection<string> { "1", "2", "3" };
        public static ObservableCollection<string> DNP3_VAR_1_2 = new ObservableCollection<string> { "1", "2" };
        public static ObservableCollection<string> DNP3_VAR_1_2_3 = new ObservableCollection<string> { "1", "2", "3" };
        public static ObservableCollection<string> DNP3_VAR_1_2_3_4_5 = new ObservableCollection<string> { "1", "2", "3", "4", "5"};
        public static ObservableCollection<string> DNP3_VAR_1_2_3_4_5_7 = new ObservableCollection<string> { "1", "2", "3", "4", "5", "7" };
        public static ObservableCollection<string> DNP3_VAR_1_2_5_6 = new ObservableCollection<string> { "1", "2", "5", "6" };
        public static ObservableCollection<string> DNP3_VAR_1_2_5_6_9_10 = new ObservableCollection<string> { "1", "2", "5", "6", "9", "10"};
        public static ObservableCollection<string> DNP3_CROBs = new ObservableCollection<string> { "Pulse On", "Pulse Off", "Latch On", "Latch Off", "Paired Close", "Paired Trip" };

        // Modbus
        public static ObservableCollection<string> MODBUS_IR_FORMATS = new ObservableCollection<string>() { "EVENTCOUNT", "EVENT", "FLOAT_IEEE_754", "FP_32BITS_3DP", "UINT16", "UINT32", "STR32", "STR64", "TIME_METER", "BITSTRING" };
        /// <summary>
        /// Parallel to MODBUS_IR_FORMATS by index, e.g. UINT32 pairs with 2 and STR64 with 32; both
        /// hold ten entries and must stay aligned.
        /// </summary>
        public static ObservableCollection<int> MODBUS_IR_SIZES = new ObservableCollection<int>() { 1, 8, 2, 2, 1, 2, 16, 32, 4, 1 };

        // 103
        public static ObservableCollection<string> I101_GROUP_MASK = new ObservableCollection<string> { "General", "G1", "G2", "G3", "G4", "G5", "G6", "G7", "G8", "G9", "G10", "G11", "G12", "G13", "G14", "G15", "G16", "P1", "P2", "P3", "P4", "P5", "P6", "P7", "P8", "P9", "P10", "P11", "Cyclic", "Background" };
    }
    #endregion

}
