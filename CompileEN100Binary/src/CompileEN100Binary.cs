/*
 * A command-line tool that checks its arguments and then calls the native CreateBin export in
 * ToolThunk.dll to build a binary output file from an IXD file, an SCD or CID file, a CHR XML file
 * and an IED name. Main first runs ProcessCommandLineArguments, which fills the static fields and
 * then calls ValidateParameters; the native call happens only if every check passes. The static
 * fields are the only state shared between these steps. Validation and native error codes both
 * become the process exit code.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace CompileEN100Binary
{
    public class CompileEN100Binary
    {
        private const string EN100_FILENAME = "IEC61850Binary.En100Bin";
        private const string DEFAULT_CHR_FILE = "sip4_CHR_en-GB.xml";

        /// <summary>
        /// Codes 0 to -6 come back from the native call or from CHR validation; validation failures
        /// use the -10, -20 and -30 bands.
        /// </summary>
        public const int    COMPILE_EN100_SUCCESS                  = 0;
        public const int    COMPILE_EN100_ERROR                    =-1;
        public const int    COMPILE_FAILED_TO_FIND_CREATE_MAP_FUNCTION = -3;
        public const int    COMPILE_LOADING_CHR_FILE_FAILED        = -4;
        public const int    COMPILE_UNLOADING_CHR_FILE_FAILED      =-5;
        public const int    COMPILE_CHR_FILE_NOT_FOUND             = -6;
   
        public const int    IXD_FILE_NOT_SPECIFIED                = -10;
        public const int    IXD_FILE_NOT_FOUND                    = -11;
        public const int    IXD_IED_NAME_NOT_FOUND                = -12;

        public const int    SCD_FILE_NOT_SPECIFIED                = -20;
        public const int    SCD_FILE_NOT_FOUND                    = -21;
        public const int    SCD_IED_NAME_NOT_FOUND                = -22;
        
        public const int    IED_NOT_SPECIFIED                     = -30;
    
        private static string iedName                              = string.Empty;
        private static string ixdFileName                          = string.Empty;
        private static string scdFileName                          = string.Empty;
        /// <summary>
        /// The default CHR path points to a file next to the executing assembly, so it works from
        /// any current directory; an .xml argument replaces it.
        /// </summary>
        private static string chrFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DEFAULT_CHR_FILE);
        /// <summary>
        /// A bare file name with no directory part is resolved by the native code, so it likely
        /// lands relative to the current directory.
        /// </summary>
        private static string outputFileName                       = EN100_FILENAME;
        private static bool   keepOpenOnCompletion;
        private static bool   verboseMode;


        /// <summary>
        /// Each path is passed as a StringBuilder, which marshals as a writable character buffer.
        /// The int result is the tool's exit code.
        /// </summary>
        [DllImport("ToolThunk.dll", EntryPoint = "CreateBin")]
        private static extern int CreateBIN( 
            StringBuilder IedName,
            StringBuilder FilePathCHR,
            StringBuilder FilePathIXD,
            StringBuilder FilePathSCD,
            StringBuilder FilePathBIN);

        private static int Main(string[] args)
        {
            // A nonzero result here means validation already printed a message and usage text, so
            // the native call is skipped.
            int retVal = ProcessCommandLineArguments(args);

            if (retVal == COMPILE_EN100_SUCCESS)
            {
                try
                {
                    // A missing DLL or entry point throws here rather than returning a code; the
                    // catch below maps that to -1.
                    retVal = CreateBIN(new StringBuilder(iedName),
                                              new StringBuilder(chrFileName),
                                              new StringBuilder(ixdFileName),
                                              new StringBuilder(scdFileName),
                                              new StringBuilder (outputFileName));
                    if (verboseMode)
                    {
                        // Without /V the native result is only visible as the exit code.
                        DisplayResultOfCompilation(retVal);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    retVal = COMPILE_EN100_ERROR;
                }
            }
                        
            // The pause runs on every path, including validation failure, so a console window
            // opened by double-click stays visible.
            if (keepOpenOnCompletion)
            {
                Console.WriteLine("Press any key to continue . . .");
                Console.ReadKey();
            }

            return retVal;
        }


        private static int ProcessCommandLineArguments(string[] args)
        {
            int result = COMPILE_EN100_SUCCESS;

            // Arguments may come in any order, and a later duplicate overwrites an earlier one.
            foreach (string arg in args)
            {
                // Trim strips quote characters from both ends only. For /ied="TEMPLATE", which
                // reaches here with its quotes, only the trailing quote is removed, giving
                // /ied="TEMPLATE; the inner quote is skipped further down.
                string a = arg.Trim(new char[] { '\"', '\'' });
                
                // This is a prefix match, so /verbose or -Vx also turns on verbose mode.
                if (a.StartsWith("/V", StringComparison.InvariantCultureIgnoreCase) ||
                    a.StartsWith("-V", StringComparison.InvariantCultureIgnoreCase))
                {
                    verboseMode = true;
                }
                else if (a.StartsWith("/K", StringComparison.InvariantCultureIgnoreCase) ||
                    a.StartsWith("-K", StringComparison.InvariantCultureIgnoreCase))
                {
                    keepOpenOnCompletion = true;
                }
                else if (a.EndsWith(".ixd", StringComparison.InvariantCultureIgnoreCase))
                {
                    ixdFileName = a;
                }
                else if (a.EndsWith(".scd", StringComparison.InvariantCultureIgnoreCase) ||
                         a.EndsWith(".cid", StringComparison.InvariantCultureIgnoreCase))
                {
                    scdFileName = a;
                }
                else if (a.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase))
                {
                    chrFileName = a;
                }
                else if (a.StartsWith("/ied=", StringComparison.InvariantCultureIgnoreCase) ||
                         a.StartsWith("-ied=", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Five is the length of "/ied=" or "-ied=". For /ied="TEMPLATE, index 5 holds
                    // the quote, so the start moves to 6 and the name becomes TEMPLATE.
                    int startOfName = 5;
                    int nameLength = a.Length;

                    if ((a.Length > startOfName) && (a[startOfName] == '\"'))
                    {
                        startOfName++;
                    }

                    // With nothing after the prefix, such as /ied=, the name keeps its old value,
                    // and validation reports it if it is still empty.
                    if (nameLength > startOfName)
                    {
                        iedName = a.Substring(startOfName, nameLength - startOfName);
                    }
                }
                else if (a.StartsWith("/output=", StringComparison.InvariantCultureIgnoreCase) ||
                    a.StartsWith("-output=", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Eight is the length of "/output=" or "-output=". Quote skipping works the
                    // same way as for the IED name.
                    int startOfName = 8;
                    int nameLength = a.Length;

                    if ( (a.Length > startOfName) && (a[startOfName] == '\"'))
                    {
                        startOfName++;
                    }

                    if (nameLength > startOfName)
                    {
                        outputFileName = a.Substring(startOfName, nameLength - startOfName);
                    }
                }
                else
                {
                    // Unknown arguments are reported but do not fail the run on their own.
                    string txt = string.Format("Unknown argument \"{0}\"", arg);
                    Console.WriteLine(txt);
                }
            }

            // Validation runs even with no arguments, so an empty command line fails on the
            // missing IXD file first.
            result = ValidateParameters();
            if (result != COMPILE_EN100_SUCCESS)
            {
                Console.WriteLine("Error with parameters. Usage is: CompileEN100Binary.exe IXDFileName SCDFileName /ied=IEDName [/output=\"\"] [CHRFileName]");
                Console.WriteLine("Example: CompileEN100Binary.exe \"MyIXDFile.ixd\" \"MyStation.scd\" /ied=\"TEMPLATE\"");
            }

            return result;
        }
        
        private static int ValidateParameters()
        {
            // Only the first failing check is reported. The order is IXD, SCD, IED name, CHR, then
            // IED lookup in IXD and SCD, so the costly XML loads run only after every file is
            // known to exist.
            int returnVal = COMPILE_EN100_SUCCESS;

            if (string.IsNullOrEmpty(ixdFileName))
            {
                Console.WriteLine("IXD file not specified.");
                returnVal = IXD_FILE_NOT_SPECIFIED;
            }
            else if (!File.Exists(ixdFileName))
            {
                Console.WriteLine("IXD file \"" + ixdFileName + "\" not found.");
                returnVal = IXD_FILE_NOT_FOUND;
            }
            else if (string.IsNullOrEmpty(scdFileName))
            {
                Console.WriteLine("SCD file not specified.");
                returnVal = SCD_FILE_NOT_SPECIFIED;
            }
            else if (!File.Exists(scdFileName))
            {
                Console.WriteLine("SCD file \"" + scdFileName + "\" not found.");
                returnVal = SCD_FILE_NOT_FOUND;
            }
            else if (string.IsNullOrEmpty(iedName))
            {
                Console.WriteLine("IED name not specified.");
                returnVal = IED_NOT_SPECIFIED;
            }
            else if (string.IsNullOrEmpty(chrFileName))
            {
                Console.WriteLine("CHR file not specified.");
                returnVal = COMPILE_CHR_FILE_NOT_FOUND;
            }
            else if (!File.Exists(chrFileName))
            {
                Console.WriteLine("CHR file \"" + chrFileName + "\" not found.");
                returnVal = COMPILE_CHR_FILE_NOT_FOUND;
            }
            else if (!SclFileContainsIedNode(ixdFileName, iedName))
            {
                Console.WriteLine("IXD file \"" + ixdFileName + "\" does not contain IED named \"" + iedName + "\".");
                returnVal = IXD_IED_NAME_NOT_FOUND;
            }
            else if (!SclFileContainsIedNode(scdFileName, iedName))
            {
                Console.WriteLine("SCD file \"" + scdFileName + "\" does not contain IED named \"" + iedName + "\".");                
                returnVal = SCD_IED_NAME_NOT_FOUND;
            }

            return returnVal;
        }


        /// <summary>
        /// Loads the whole file and looks for an IED element with an exactly matching,
        /// case-sensitive name attribute, anywhere in the SCL namespace. Elements outside that
        /// namespace are never matched.
        /// </summary>
        private static bool SclFileContainsIedNode(string sclFileName, string iedName)
        {
            bool sclFileContainsIed = false;
            XmlDocument scdDoc = new XmlDocument();

            try
            {
                // Any load or parse failure goes to the empty catch and returns false, so a
                // malformed file is reported as not containing the IED.
                scdDoc.Load(sclFileName);
                
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(scdDoc.NameTable);
                nsmgr.AddNamespace("Scl", "http://www.iec.ch/61850/2003/SCL");
                
                XmlNodeList iedNodes = scdDoc.SelectNodes("//Scl:IED", nsmgr);

                foreach (XmlNode iedNode in iedNodes)
                {
                    XmlAttribute nameAttribute = iedNode.Attributes != null ? iedNode.Attributes["name"] : null;
                    if (nameAttribute != null && nameAttribute.Value == iedName)
                    {
                        sclFileContainsIed = true;
                        // The first match is enough, so the loop stops there.
                        break;
                    }
                }
            }
            catch
            {
            }

            return sclFileContainsIed;
        }

        private static void DisplayResultOfCompilation(int retVal)
        {
            Console.WriteLine("Compiler returned: " + retVal);

            // Codes not listed here, including the validation codes below -7, print only the
            // number line above.
            switch (retVal)
            {
                case COMPILE_EN100_SUCCESS:     Console.WriteLine("EN100 Binary \"" + outputFileName + "\" created successfully.");break;
                case COMPILE_EN100_ERROR:    Console.WriteLine("Error updating binary. See \"device.ixd.ERR\" in the device folder.");break;
                case COMPILE_FAILED_TO_FIND_CREATE_MAP_FUNCTION:    Console.WriteLine("Failed to find CreateMap function");break;
                case COMPILE_LOADING_CHR_FILE_FAILED:
                // -7 shares the CHR loading failure message with -4.
                case -7:    Console.WriteLine("Loading CHR file failed");break;
                case COMPILE_UNLOADING_CHR_FILE_FAILED:    Console.WriteLine("Unloading CHR file failed");break;
                case COMPILE_CHR_FILE_NOT_FOUND:    Console.WriteLine("CHR file not found");break;
            }
        }
    }
}
