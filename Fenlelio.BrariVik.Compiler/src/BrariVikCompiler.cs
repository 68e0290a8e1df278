using System;
using System.Collections.Generic;
using System.IO;

namespace Fenlelio.BrariVik.Compiler
{
    /// <summary>
    /// This is the BrariVik compiler, which takes an outputfile and inputfile(s) as inputs and generates an rls file.
    /// </summary>
    public class BrariVikCompiler
    {
        //attributes for compiler 
        private string m_CompileLog = "";
        /// <summary>
        /// Flags are sent to the compiler only through OptionalArguments.
        /// </summary>
        private bool m_TimestampsInOutput = true;
        private bool m_DiagramsInOutput = false;
        private bool m_DiagramSizeAndCrcInOutput = true;
        private bool m_WarningsAsErrors = false;
        private bool m_SymbolIDsInLog = false;

        /// <summary>
        /// Joined in front of the child's PATH so a PrinoroComp.exe found there is used before the
        /// system PATH; empty adds only a leading separator.
        /// </summary>
        protected string m_AdditionalPath = "";

        /// <summary>
        /// Swapped for a new list when clearing, so a list taken earlier keeps the old messages.
        /// </summary>
        protected List<CompilerMessage> m_CompilerMessages = new List<CompilerMessage>();
        
        /// <summary>
        /// gets the PrinoroCompiler CompileLog (the content of the .log file if generated)
        /// </summary>
        public string CompileLog { get { return m_CompileLog; } }

        /// <summary>
        /// Toggles the inclusion of timestamps the .rls file
        /// </summary>
        public bool TimestampsInOutput
        {
            get
            {
                return m_TimestampsInOutput;
            }
            set
            {
                m_TimestampsInOutput = value;
            }
        }

        /// <summary>
        /// Toggles the inclusion diagrams in the .rls file. Note that an DLF file is not created with this switch, only the diagram in view type 0 is
        /// included due to limitations of the DLF and RLS formats
        /// </summary>
        public bool DiagramsInOutput
        {
            get { return m_DiagramsInOutput; }
            set { m_DiagramsInOutput = value; }
        }

        /// <summary>
        /// Toggles the inclusion of sizing and CRC of diagram only when flag above is check
        /// </summary>

        public bool DiagramSizeAndCrcInOutput
        {
            get { return m_DiagramSizeAndCrcInOutput; }
            set { m_DiagramSizeAndCrcInOutput = value; }
        }

        /// <summary>
        /// Toggles the inclusion of symbol ids in the log
        /// </summary>
        public bool SymbolIdsInLog
        {
            get { return m_SymbolIDsInLog; }
            set { m_SymbolIDsInLog = value; }
        }

        /// <summary>
        /// gets the line of optional arguments for the PrinoroCompiler (eg "-X -Q")
        /// </summary>
        public string OptionalArguments
        {
            get
            {
                string S = "";
                // Each switch ends with a space because OpLine is appended directly after.
                // Example: diagrams on and timestamps off gives "-X -D ".
                S = S + (DiagramsInOutput ? "-X " : "");
                // Inverted flags: the switch is sent when the feature is off.
                S = S + (TimestampsInOutput ? "" : "-D ");
                S = S + (DiagramSizeAndCrcInOutput ? "" : "-S ");
                S = S + (SymbolIdsInLog ? "-I " : "");
                return S;
            }
        }

        /// <summary>
        /// Gets/sets the WarningsAsErrors flag
        /// </summary>
        public bool WarningsAsErrors
        {
            get { return m_WarningsAsErrors; }
            set { m_WarningsAsErrors = value; }
        }

        /// <summary>
        /// returns a collection of error type CompilerMetssages
        /// </summary>
        public List<CompilerMessage> Errors
        {
            get
            {
                return GetErrorsWarningsOfType(m_CompilerMessages, eCompilerMessageType.Error);
            }
        }

        /// <summary>
        /// returns a collection of warning type CompilerMetssages
        /// </summary>
        public List<CompilerMessage> Warnings
        {
            get
            {
                return GetErrorsWarningsOfType(m_CompilerMessages, eCompilerMessageType.Warning);
            }
        }

        /// <summary>
        /// returns a collection of info type CompilerMetssages
        /// </summary>
        public List<CompilerMessage> Info
        {
            get
            {
                return GetErrorsWarningsOfType(m_CompilerMessages, eCompilerMessageType.Info);
            }
        }

        /// <summary>
        /// returns a collection of all CompilerMetssages
        /// </summary>
        public List<CompilerMessage> CompilerMessages { get { return m_CompilerMessages; } }

        /// <summary>
        /// gets whether the compile finished successfully
        /// </summary>
        public bool Success
        {
            get
            {
                // Warnings only fail the build when WarningsAsErrors is set; each call filters the
                // whole list again.
                bool BoolWarns = (this.m_WarningsAsErrors) ? (Warnings.Count == 0) : true;
                bool BoolErr = (Errors.Count == 0);
                return (BoolWarns && BoolErr);
            }
        }

        /// <summary>
        /// compiles a number of input files to an output file
        /// </summary>
        /// <param name="OutputFile">the absolute path of the output file</param>
        /// <param name="InputFiles">the absoluate paths of the input files</param>
        /// <param name="ClearWarningsErrors">whether Warnings and errors are cleared previous to compiling</param>
        public void Compile(string OutputFile, string[] InputFiles, bool ClearWarningsErrors)
        {
            // When false, messages from earlier runs stay and will also count against Success.
            if (ClearWarningsErrors)
            {
                m_CompilerMessages = new List<CompilerMessage>();
            }
            try
            {


                // ToUpper lets ".rls" and ".Rls" pass; a path with no extension fails.
                if (Path.GetExtension(OutputFile).ToUpper() != ".RLS")
                {
                    throw new StopCompilerException(new CompilerErrorOutputNotRls(OutputFile));
                }

                //remove the log file if it exists
                string LogFile = GetLogFileName(OutputFile);
                // The log is tied to the output path, so a leftover log would be parsed into this
                // run's messages.
                if (File.Exists(LogFile))
                {
                    try { File.Delete(LogFile); }
                    catch { throw new StopCompilerException(new CompilerErrorCannotRemoveLogFile(LogFile)); }
                }

                CompileBrariVik(OutputFile, InputFiles);
            }
            catch (StopCompilerException Ex)
            {
                // Failures end up as messages, not exceptions, so callers must inspect Success or
                // Errors.
                m_CompilerMessages.Add(Ex.CompilerMessage);
            }
            catch
            {
                m_CompilerMessages.Add(new CompilerErrorUnknown());
            }
        }

        /// <summary>
        /// compile a single input file to an output file
        /// </summary>
        /// <param name="OutputFile">the absolute path of the output file</param>
        /// <param name="InputFile">the absolute path to the input file</param>
        /// <param name="ClearWarningsErrors">whether Warnings and errors are cleared previous to compiling</param>
        public void Compile(string OutputFile, string InputFile, bool ClearWarningsErrors)
        {
            Compile(OutputFile, new string[] { InputFile }, ClearWarningsErrors);
        }

        /// <summary>
        /// Returns false on any failure instead of throwing; the read-only attribute is cleared
        /// first only when asked.
        /// </summary>
        public static bool WriteFile(string File, string Contents, bool OverrideAccessFlags)
        {
            try
            {
                if (System.IO.File.Exists(File))
                {
                    if (OverrideAccessFlags)
                    {
                        System.IO.File.SetAttributes(File, System.IO.FileAttributes.Normal);
                    }
                }

                System.IO.File.WriteAllText(File, Contents);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string both when the file is missing and when reading fails; check
        /// Exists and ReadError to tell them apart.
        /// </summary>
        public static string ReadFile(string Filename, out bool Exists, out bool ReadError)
        {
            string S = string.Empty;
            ReadError = false;
            Exists = System.IO.File.Exists(Filename);
            if (Exists)
            {
                try
                {
                    S = System.IO.File.ReadAllText(Filename);
                }
                catch (Exception Ex)
                {
                    System.Console.Error.WriteLine("Error: {0}", Ex.Message);
                    ReadError = true;
                }
            }

            return S;
        }

        /// <summary>
        /// Attributes on both files are reset to Normal so a read-only destination can be
        /// overwritten when Overwrite is true.
        /// </summary>
        public static bool CopyFile(string Source, string Destination, bool OverrideAccessFlags, bool Overwrite)
        {
            bool B = false;
            try
            {
                if (OverrideAccessFlags)
                {
                    if (System.IO.File.Exists(Destination))
                    {
                        System.IO.File.SetAttributes(Destination, System.IO.FileAttributes.Normal);
                    }

                    if (System.IO.File.Exists(Source))
                    {
                        System.IO.File.SetAttributes(Source, System.IO.FileAttributes.Normal);
                    }
                }

                System.IO.File.Copy(Source, Destination, Overwrite);

                B = true;
            }
            catch (Exception Ex)
            {
                System.Console.Error.WriteLine("Error: {0}", Ex.Message);
                B = false;
            }

            return B;
        }

        private void CompileBrariVik(string OutputFile, string[] InputFiles)
        {
            string IpLine = "";
            // Paths are quoted so those with spaces stay one argument. Example: C:\a b\x.rls
            // becomes -F:"C:\a b\x.rls".
            string OpLine = string.Format("-F:{0}{1}{0}", '"', OutputFile);

            foreach (string InputFile in InputFiles)
            {
                // Each input gets a trailing space, so the options follow without a separator.
                IpLine += string.Format("{0}{1}{0} ", '"', InputFile);
                if (!File.Exists(InputFile))
                {
                    throw new StopCompilerException(new CompilerErrorInputFileNotFound(InputFile));
                }
            }

            System.Diagnostics.ProcessStartInfo PStart = new System.Diagnostics.ProcessStartInfo(File.Exists(Path.Combine(m_AdditionalPath, "PrinoroComp.exe")) ? Path.Combine(m_AdditionalPath, "PrinoroComp.exe") : "PrinoroComp.exe");
            System.Diagnostics.Process P = new System.Diagnostics.Process();

            // Required for the process to use the changed EnvironmentVariables; also keeps it from
            // opening a window.
            PStart.UseShellExecute = false;
            PStart.CreateNoWindow = true;
            PStart.EnvironmentVariables["PATH"] = string.Join(";", m_AdditionalPath, PStart.EnvironmentVariables.ContainsKey("PATH") ? PStart.EnvironmentVariables["PATH"] : string.Empty);
            PStart.Arguments = IpLine + OptionalArguments + OpLine;
            PStart.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

            P.StartInfo = PStart;

            try
            {
                P.Start();
                // Blocks with no timeout until the compiler exits.
                P.WaitForExit();
            }
            catch
            {
                throw new StopCompilerException(new CompilerErrorFailedToLaunch());
            }

            // The log is read before the exit code is checked, so its lines are recorded even when
            // the compiler fails.
            GetBrariVikCompileLog(OutputFile);

            // A nonzero code adds one more error after the log's own messages.
            if (P.ExitCode != 0)
            {
                throw new StopCompilerException(new CompilerErrorReturnCode(P.ExitCode));
            }
        }

        private void GetBrariVikCompileLog(string CompilerOutputFile)
        {
            m_CompileLog = "";
            string LogFile = GetLogFileName(CompilerOutputFile);
            if (File.Exists(LogFile))
            {
                // Not wrapped in using, so a read exception leaves the file open; it then reaches
                // Compile as CompilerErrorUnknown.
                StreamReader sr = new StreamReader(LogFile);
                m_CompileLog = sr.ReadToEnd();
                sr.Close();
                // Splitting on both CR and LF with empty entries removed yields one message per
                // non-blank line under any line-ending style.
                string[] SArray = m_CompileLog.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string S in SArray)
                {
                    m_CompilerMessages.Add(new CompilerMessageFromLog(S));
                }
            }
        }

        private List<CompilerMessage> GetErrorsWarningsOfType(List<CompilerMessage> AllErrorsWarnings, eCompilerMessageType FilterType)
        {
            List<CompilerMessage> ReturnList = new List<CompilerMessage>();
            foreach (CompilerMessage CM in AllErrorsWarnings)
            {
                if (CM.MessageType == FilterType)
                {
                    ReturnList.Add(CM);
                }
            }
            return ReturnList;
        }

        private string GetLogFileName(string OutputFileName)
        {
            // Example: C:\out\UserLogic.rls gives C:\out\UserLogic.log.
            return Path.ChangeExtension(OutputFileName, ".log");
        }
    }
}
