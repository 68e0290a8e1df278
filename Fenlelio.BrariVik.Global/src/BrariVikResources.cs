/*
 * Holds shared values for the logic diagram editor: a copy and paste data key, diagram colours,
 * tree node keys, file names, a templates directory and default base names for new logic objects.
 * Each is static, so one set of values serves the whole process. The consts cannot change, but the
 * colour and base name fields can be reassigned at run time.
 */
using System.Drawing;

namespace Fenlelio.BrariVik.Global
{
    public static class BrariVikResources
    {
        /// <summary>
        /// Copy and paste must use this same string, or pasted data will not be found.
        /// </summary>
        public const string CopyPasteObjectConnectionDataKey = "BrariVikObjectConnectionCopy";

        /// <summary>
        /// These are fields rather than constants, so a reassignment here changes the colour for
        /// every later reader.
        /// </summary>
        public static Color ColourDiagramBackground = Color.White;
        public static Color ColourDiagramGridColour = Color.Silver;


        /// <summary>
        /// Being const, these strings are compiled into each assembly that uses them, so a changed
        /// value needs those assemblies rebuilt.
        /// </summary>
        public const string TreeNodeKeySystemIO = "Device Signals";
        public const string TreeNodeKeySystemIOInputs = "Inputs";
        public const string TreeNodeKeySystemIOOutputs = "Outputs";
        public const string TreeNodeKeyUserIO = "Scheme Signals";
        public const string TreeNodeKeyNewLogic = "Logic";
        public const string TreeNodeKeyNewLogicInput="Input";
        public const string TreeNodeKeyNewLogicOutput="Output";
        public const string TreeNodeKeyNewLogicAnd="And Gate";
        public const string TreeNodeKeyNewLogicOr="Or Gate";
        public const string TreeNodeKeyNewLogicXOr="XOr Gate";
        public const string TreeNodeKeyNewLogicNot="Not Gate";
        public const string TreeNodeKeyNewLogicTimer="Pickup/Dropoff Timer";
        public const string TreeNodeKeyNewLogicLatch="Set/Reset Latch";
        public const string TreeNodeKeyNewLogicCounter="Counter";
        public const string TreeNodeKeyNewLogicLabel = "Label";
        public const string TreeNodeKeyDiagrams = "Logic Diagrams";

        public const string FilenameUserLogicProject = "UserLogic.rlep";
        public const string FilenameUserLogicCompiledScheme = "UserLogic.rls";
        public const string FilenameLogicTemplate = "LogicTemplate.rlet";

        /// <summary>
        /// A fixed absolute path, not worked out from where the program actually runs.
        /// </summary>
        public const string TemplatesDirectoryAssumed = @"C:\Program Files\Fenlelio Protection\Cyteno Manager\Templates";


        //Default blank names for objects
        public static string UserLogicOutputBaseName = "UserLogic_Output";
        /// <summary>
        /// These base names are mutable statics, so a reassignment affects all later uses.
        /// </summary>
        public static string UserLogicInputBaseName = "UserLogic_Input";
        public static string UserLogicAndBaseName = "UserLogic_And";
        public static string UserLogicCounterBaseName = "UserLogic_Counter";
        public static string UserLogicLabelBaseName = "UserLogic_Label";
        public static string UserLogicLatchBaseName = "UserLogic_Latch";
        public static string UserLogicNotBaseName = "UserLogic_Not";
        public static string UserLogicOrBaseName = "UserLogic_Or";
        public static string UserLogicTimerBaseName = "UserLogic_Timer";
        public static string UserLogicXOrBaseName = "UserLogic_XOr";
        

        /// <summary>
        /// The system and user values have underlying numbers 0 and 1.
        /// </summary>
        public enum eObjectNameType { system, user };
    }
}
