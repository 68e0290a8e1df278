/*
 * Checks a scheme of logic diagrams against the active device template and, if it passes, turns
 * each diagram into an RLD file and runs the inherited compiler over them. A public Compile
 * overload either loads the diagrams from a project file or takes them directly. CompileScheme
 * then validates them, writes one temporary .rld per diagram under a relative "tmp" folder, and
 * calls the base Compile to build the output there. It next rewrites log messages that name an
 * .rld file into object-reference messages, and copies the result to the requested output file
 * only when its text differs. The template is fetched through a global notification and cached for
 * the rest of one compile, while per-type counters and an internal-signal name map are shared
 * across all diagrams so generated names stay unique and linked. Problems are reported as messages
 * in m_CompilerMessages, and a StopCompilerException ends the compile and is turned into a message
 * by the public overloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using System.Windows.Forms;

using Fenlelio.RLD;
using Fenlelio.LogicProjectFile;
using Fenlelio.LogicTemplateFile;
using Fenlelio.Notification;

/*
 * A compiler for turning LogicProjectFiles into RLD files.
 */

namespace Fenlelio.BrariVik.Compiler
{
    /// <summary>Either compiles a .lpf file to an RLD file or produces a set of messages    
    /// relating to the compilation of a .lpf file.</summary>
    public class BrarivikExpressCompiler : BrariVikCompiler
    {
        // A class and an array of them holding the range details for the test points.
        private class RangeEntry
        {
            /// <summary>
            /// Lower end of the band; times in the band are snapped down to Bottom plus a whole
            /// number of Steps.
            /// </summary>
            public uint Bottom;
            /// <summary>
            /// Upper end of the band; a time equal to Top belongs to this band rather than the
            /// next, since DoTimerRounding picks the first band whose Top is not below the input.
            /// </summary>
            public uint Top;
            public uint Step;

            public RangeEntry(uint NewBottom, uint NewTop, uint NewStep)
            {
                Bottom = NewBottom;
                Top = NewTop;
                Step = NewStep;
            }
        }
        // Used to round the extended timers to allowed values.
        private readonly RangeEntry[] ExtendedRanges = new BrarivikExpressCompiler.RangeEntry[]
        {
            new RangeEntry(0, 100, 5),
            new RangeEntry(100, 1000, 10),
            new RangeEntry(1000, 60000, 100),
            new RangeEntry(60000, 600000, 1000),
            new RangeEntry(600000, 3600000, 10000),
            new RangeEntry(3600000, 86400000, 60000),
            new RangeEntry(86400000, 864000000, 3600000),
        };
        // Used to round the timers to values allowed by the GUI
        private readonly RangeEntry[] SimpleRanges = new BrarivikExpressCompiler.RangeEntry[]
        {
            new RangeEntry(0, 1000, 1),
            new RangeEntry(1000, 10000, 10),
            new RangeEntry(10000, 60000, 100),
        };

        // Cache the template so that it is retrieved from the parent only once.
        LogicTemplate m_CachedLogicTemplate = null;

        // Holds an output object from a specific diagram, used in checking for clashing output names 
        //    which would mean the same signal being driven from multiple places.
        struct tOutputToDiagramMap
        {
            /// <summary>
            /// The first output seen with a given user name, kept so that a later clash can also
            /// report where the name was first driven.
            /// </summary>
            public ProjectFileLogicOutput TheOutput;
            /// <summary>
            /// Diagram holding that first output; its Prefix locates the object in the clash
            /// message.
            /// </summary>
            public ProjectFileDiagram TheDiagram;
        }

        // Like the output map above but for INPUTS. Only added to the dictionary if it is an INTERNAL input.
        struct DiagramObjectHolder
        {
            /// <summary>
            /// Prefix of the diagram the user-class input or output sits on, used to point the
            /// clash message at it.
            /// </summary>
            public string DiagramPrefix;
            public ProjectFileLogicInputOutput InputOutput;

            public DiagramObjectHolder(string Prefix, ProjectFileLogicInputOutput IO)
            {
                DiagramPrefix = Prefix;
                InputOutput = IO;
            }
        }

        /// <summary>Default constructor.</summary>
        public BrarivikExpressCompiler()
        {
            // Sets inherited output switches: no diagrams, timestamps or size and CRC in the
            // output, and symbol IDs written to the log.
            DiagramsInOutput = false;
            TimestampsInOutput = false;
            DiagramSizeAndCrcInOutput = false;
            SymbolIdsInLog = true;
        }

        /// <summary>Compile the given file using the given options, get the compiled signal names 
        /// and their associated user names back.</summary>
        /// <param name="SchemeFilename">Input file to compile.</param>
        /// <param name="Options">Options to use for compilation.</param>
        /// <param name="CompiledNameToUserName">Compiled names back with associated user names.</param>
        public void Compile(string SchemeFilename, BrarivikExpressCompilerOptions Options, out Dictionary<string, string> CompiledNameToUserName)
        {
            // Any StopCompilerException raised during loading, validation or conversion ends the
            // compile here; its message is kept and the caller gets an empty name map instead of a
            // partial one.
            try
            {
                CompileScheme(SchemeFilename, Options, out CompiledNameToUserName);
            }
            catch (StopCompilerException Err)
            {
                m_CompilerMessages.Add(Err.CompilerMessage);
                CompiledNameToUserName = new Dictionary<string, string>();
            }
        }

        /// <summary>Compile the given set of diagrams using the given options, get the compiled signal names 
        /// and their associated user names back.</summary>
        /// <param name="TheDiagrams">Input file to compile.</param>
        /// <param name="Options">Options to use for compilation.</param>
        /// <param name="CompiledNameToUserName">Compiled names back with associated user names.</param>
        public void Compile(List<ProjectFileDiagram> TheDiagrams, BrarivikExpressCompilerOptions Options, out Dictionary<string, string> CompiledNameToUserName)
        {
            // Same handling as the file-based overload: a stopped compile yields its message and
            // an empty name map.
            try
            {
                CompileScheme(TheDiagrams, Options, out CompiledNameToUserName);
            }
            catch (StopCompilerException Err)
            {
                m_CompilerMessages.Add(Err.CompilerMessage);
                CompiledNameToUserName = new Dictionary<string, string>();
            }
        }

        /// <summary>Not implemented at this level.</summary>
        public new void Compile(string OutputFile, string[] InputFiles, bool ClearWarningsErrors)
        {
            // Declared with new, so it hides rather than overrides the base method: a call through
            // a BrariVikCompiler reference still reaches the base version, while a call on this
            // type throws.
            throw new NotImplementedException("This override of Compile() is not implemented at this level. Use another Compile() override.");
        }
        /// <summary>Not implemented at this level.</summary>
        public new void Compile(string OutputFile, string InputFile, bool ClearWarningsErrors)
        {
            throw new NotImplementedException("This override of Compile() is not implemented at this level. Use another Compile() override.");
        }


        /// <summary>
        /// Loads the project file and hands its diagram list to the list-based CompileScheme; a
        /// missing file or a ProjectFileException becomes a StopCompilerException, which the public
        /// Compile overload catches and records.
        /// </summary>
        private void CompileScheme(string SchemeFilename, BrarivikExpressCompilerOptions Options, out Dictionary<string, string> CompiledNameToUserName)
        {
            if (!File.Exists(SchemeFilename))
                throw new StopCompilerException(new ExpressCompilerMessage_InputFileDoesNotExists(SchemeFilename));
            try
            {
                ProjectFile ThisFile = ProjectFile.CreateProjectFile(SchemeFilename, false);

                CompileScheme(ThisFile.Diagrams, Options, out CompiledNameToUserName);
            }
            catch (ProjectFileException PFEx)
            {
                throw new StopCompilerException(new ExpressCompilerMessage_ProjectFileError(PFEx));
            }
        }


        /// <summary>
        /// Runs the whole pipeline for a list of diagrams: validate, write one temporary .rld per
        /// diagram, compile them together with the base compiler, then update the output file.
        /// </summary>
        private void CompileScheme(List<ProjectFileDiagram> TheDiagrams, BrarivikExpressCompilerOptions Options, out Dictionary<string, string> CompiledNameToUserName)
        {
            string RldFileText, RldFilename, OutputFilename;
            // Paths of the written .rld files in diagram order, passed to the base compiler as its
            // input list.
            List<string> TempDirRldFilenames = new List<string>();
            // A relative folder name, so the temporary files land under the process's current
            // working directory.
            string AnyExistingName_TemporaryDirName = "tmp";
            // Per-object-type counters shared by every diagram in this compile, so a second
            // diagram's first AND gate continues the numbering instead of restarting at And0.
            Dictionary<Type, int> TypeCounts = new Dictionary<Type, int>();
            // Maps an internal signal's user name to its generated name across all diagrams, which
            // links a user-class signal on one diagram to a like-named one on another.
            Dictionary<string, string> LinkedSignals = new Dictionary<string, string>();

            // Clearing the cache makes each compile request the template afresh rather than reuse
            // one from an earlier compile.
            m_CachedLogicTemplate = null;
            // A null Options falls back to default options.
            Options = Options ?? new BrarivikExpressCompilerOptions();
            CompiledNameToUserName = new Dictionary<string, string>();
            // Set before base.Compile runs; holds the folder the application started from.
            m_AdditionalPath = Application.StartupPath;

            // Only an empty list is replaced; a new list is built, so the caller's list is left
            // unchanged.
            if ((Options.AddBlankDiagramIfEmptyScheme) && (TheDiagrams.Count == 0))
            {
                // Scheme needs at least one diagram to compile properly so if there isn't one (new schemes) - add a blank one before going further.
                TheDiagrams = new List<ProjectFileDiagram>();
                TheDiagrams.Add(new ProjectFileDiagram("EMPTY", "EMPTY"));
            }

            // When ClearMessagesBefore is false, messages from earlier compiles stay and the new
            // ones are appended after them.
            if (Options.ClearMessagesBefore)
                m_CompilerMessages.Clear();

            // Validation runs before any file is written; on failure the method returns an empty
            // name map and leaves the messages the checks added. Validation can also change timer
            // values in the diagrams, and the conversion below uses the changed values.
            if (!PreCompileValidation(TheDiagrams))
            {
                CompiledNameToUserName = new Dictionary<string, string>();
                return;
            }

            if (!Directory.Exists(AnyExistingName_TemporaryDirName))
                Directory.CreateDirectory(AnyExistingName_TemporaryDirName);

            if (TheDiagrams != null)
            {
                foreach (ProjectFileDiagram ThisDiagram in TheDiagrams)
                {
                    // Each diagram's Prefix names its temporary file, so diagrams keep separate
                    // files only when their prefixes differ.
                    RldFilename = ThisDiagram.Prefix + ".rld";
                    RldFile TheRldFile = CreateRldFileFromProjectFileDiagram(ThisDiagram, TypeCounts, LinkedSignals, CompiledNameToUserName);
                    RldFileText = TheRldFile.SaveString;
                    RldFilename = Path.Combine(AnyExistingName_TemporaryDirName, RldFilename);

                    // A failed write stops the compile before the base compiler runs; files
                    // already written for earlier diagrams stay in the folder.
                    if (BrariVikCompiler.WriteFile(RldFilename, RldFileText, true) == false)
                    {
                        m_CompilerMessages.Add(new CompilerMessage(string.Format("File access violation for: '{0}'", RldFilename), eCompilerMessageType.Error));
                        return;
                    }
                    TempDirRldFilenames.Add(RldFilename);
                }

                // The base compiler writes into the temporary folder first; the requested output
                // path is only updated afterwards.
                OutputFilename = Path.Combine(AnyExistingName_TemporaryDirName, Options.OutputFilename);

                // Passing false keeps the validation messages already collected instead of
                // clearing them.
                base.Compile(OutputFilename, TempDirRldFilenames.ToArray(), false);
                // Must run after base.Compile, since the messages it rewrites come from the base
                // compiler's log.
                CreateObjectReferenceMessages();

                {
                    bool CopyRequired, DiskFileExists, DiskRldFileExists, DiskFileReadError, DiskRldFileReadError;
                    string DiskFileContents, DiskRldFilenameContents;

                    // Nothing is copied when the base compiler produced no output file.
                    if (File.Exists(OutputFilename))
                    {
                        CopyRequired = true;
                        // Reads both the existing destination file and the freshly built file so
                        // their texts can be compared.
                        DiskFileContents = ReadFile(Options.OutputFilename, out DiskFileExists, out DiskFileReadError);
                        DiskRldFilenameContents = ReadFile(OutputFilename, out DiskRldFileExists, out DiskRldFileReadError);

                        // The copy is skipped only when the destination exists, both reads
                        // succeeded and the texts match, so an unchanged build leaves the
                        // destination file untouched.
                        if (DiskFileExists && DiskFileReadError == false && DiskRldFileReadError == false && DiskFileContents == DiskRldFilenameContents)
                            CopyRequired = false;

                        // If the copy fails, errors are logged for both the source and the
                        // destination path.
                        if (CopyRequired && (BrariVikCompiler.CopyFile(OutputFilename, Options.OutputFilename, true, true) == false))
                        {
                            m_CompilerMessages.Add(new CompilerMessage(string.Format("File access violation for: '{0}'", OutputFilename), eCompilerMessageType.Error));
                            m_CompilerMessages.Add(new CompilerMessage(string.Format("File access violation for: '{0}'", Options.OutputFilename), eCompilerMessageType.Error));
                            return;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Combines results with &amp;=, which for bool is the non-short-circuit &amp; operator, so
        /// every check runs and reports its messages even after an earlier one fails.
        /// </summary>
        private bool PreCompileValidation(List<ProjectFileDiagram> SchemeDiagrams)
        {
            bool Retvalue = true;

            Retvalue &= CheckForActiveTemplate();
            Retvalue &= CheckSystemIOInTemplate(SchemeDiagrams);
            Retvalue &= CheckForMaxNumberOfObjects(SchemeDiagrams);
            Retvalue &= CheckForOutputsWithSameName(SchemeDiagrams);
            // Rounds timer values in place; these rounded values are what the later conversion
            // writes into the RLD files.
            Retvalue &= CheckForGoodPdTimerValues(SchemeDiagrams);
            Retvalue &= CheckForInternalSignalUsingExternalSignalName(SchemeDiagrams);
            Retvalue &= CheckForMaxOperations(SchemeDiagrams);
            Retvalue &= CheckForMaxInternals(SchemeDiagrams);
            // Guards against a check returning false without adding an error, so a failed
            // validation still reports at least one message.
            if ((Retvalue == false) && (Errors.Count == 0))
            {
                Console.Error.WriteLine("Error: BrarivikExpressCompiler.PreCompileValidation() reported a compile fail but didn't procude an error message.");
                m_CompilerMessages.Add(new CompilerErrorUnknown());
            }

            return Retvalue;
        }

        /// <summary>
        /// Replaces base-compiler log messages that name an .rld file with object-reference
        /// messages carrying the diagram prefix and object ID.
        /// </summary>
        private void CreateObjectReferenceMessages()
        {
            // This creates new messages out of messages that contain reference a .rld file. This means
            // the original messages have to be replaced by CompilerMessageObjectReference containing 
            // messages so they should be easier to understand.

            Regex MessageRx = new Regex(@"^(WARNING|ERROR) : (.+?)\.rld : ""(.+?)"" (\d*)\((\d+),(\d+)\) :-? (.+)$");
            // The pattern's groups are: 1 the level, 2 the diagram prefix before .rld, 3 the
            // quoted object name, 4 the numeric ID, 5 and 6 a bracketed pair of numbers, 7 the
            // text. For example, 'ERROR : Main.rld : "And0" 12(3,4) : text' gives prefix Main,
            // name And0, ID 12 and text 'text'.
            Match MessageMatch;
            // Collected first because the loop below removes from and inserts into
            // m_CompilerMessages, which would break an enumerator running over that list.
            List<CompilerMessageFromLog> ListToRemove = new List<CompilerMessageFromLog>();

            foreach (CompilerMessage Msg in m_CompilerMessages)
                if (Msg is CompilerMessageFromLog)
                    ListToRemove.Add((CompilerMessageFromLog)Msg);

            foreach (CompilerMessageFromLog Msg in ListToRemove)
            {
                MessageMatch = MessageRx.Match(Msg.Message);

                // Log messages that do not match the pattern are left as they are.
                if (MessageMatch.Success)
                {
                    string DiagramPrefix, IdAsString, TextOfMessage;
                    uint ID;
                    CompilerMessageObjectReference NewMessage;
                    int IndexOfOriginalMessage;

                    DiagramPrefix = MessageMatch.Groups[2].Value;
                    IdAsString = MessageMatch.Groups[3].Value;
                    // Converted as a 16-bit value and then widened to uint; an ID above 65535
                    // makes Convert throw an OverflowException.
                    ID = Convert.ToUInt16(MessageMatch.Groups[4].Value);
                    TextOfMessage = MessageMatch.Groups[7].Value;
                    NewMessage = new CompilerMessageObjectReference(TextOfMessage, Msg.MessageType, IdAsString, DiagramPrefix, ID);

                    // Replacing at the same index keeps the message order the log produced.
                    IndexOfOriginalMessage = m_CompilerMessages.IndexOf(Msg);
                    m_CompilerMessages.RemoveAt(IndexOfOriginalMessage);
                    m_CompilerMessages.Insert(IndexOfOriginalMessage, NewMessage);
                }
            }
        }

        /// <summary>
        /// Reports a missing template once; CheckSystemIOInTemplate then fails for device signals
        /// without a message of its own.
        /// </summary>
        private bool CheckForActiveTemplate()
        {
            bool TemplateActive;
            LogicTemplate Template = GetDeviceTemplate(out TemplateActive);

            if (TemplateActive == false)
                m_CompilerMessages.Add(new ExpressCompilerMessage_NoActiveLogicTemplate());

            return TemplateActive;
        }


        /// <summary>
        /// Every device-class input must name a source and every device-class output a sink in the
        /// template; user-class signals are not checked here.
        /// </summary>
        private bool CheckSystemIOInTemplate(List<ProjectFileDiagram> SchemeDiagrams)
        {
            bool TemplateActive, Retvalue = true;
            LogicTemplate Template = GetDeviceTemplate(out TemplateActive);

            foreach (ProjectFileDiagram CurrentDiagram in SchemeDiagrams)
            {
                foreach (ProjectFileLogicBase CurrentObject in CurrentDiagram.Objects)
                {
                    if (CurrentObject is ProjectFileLogicInputOutput)
                    {
                        ProjectFileLogicInputOutput InputOutput = (ProjectFileLogicInputOutput)CurrentObject;

                        if (InputOutput.InputOutputClass == eInputOutputClass.device)
                        {
                            // Without a template the check fails for each device signal without
                            // adding a message, since the missing template is reported by
                            // CheckForActiveTemplate.
                            if (TemplateActive == false)
                            {
                                Retvalue = false;
                                continue;
                            }

                            eIOTemplateIOType Task;
                            SchemeIOTemplateIO[] IOTable;

                            // Figure out what template IO list needs to be checked and check it

                            Task = (CurrentObject is ProjectFileLogicInput) ? eIOTemplateIOType.Source : eIOTemplateIOType.Sink;
                            // Inputs are looked up among the template's sources and outputs among
                            // its sinks.
                            IOTable = (Task == eIOTemplateIOType.Sink) ? Template.TemplateIOSinks : Template.TemplateIOSources;
                            if (NameExistsInTemplate(InputOutput.UserName, IOTable) == false)
                            {
                                Retvalue = false;
                                m_CompilerMessages.Add(new ExpressCompilerMessage_SignalNotInLogicTemplate(InputOutput.UserName, CurrentDiagram.Prefix, CurrentObject.ID));
                            }
                        }
                    }
                }
            }

            return Retvalue;
        }


        /// <summary>
        /// Reports each output user name that is driven by more than one output object anywhere in
        /// the scheme. The first clash for a name reports both the new and the first occurrence,
        /// and later clashes report only themselves: for three outputs named Trip on diagrams A, B
        /// and C the messages point at B, then A, then C.
        /// </summary>
        private bool CheckForOutputsWithSameName(List<ProjectFileDiagram> SchemeDiagrams)
        {
            CompilerMessageObjectReference NewMessage;
            Dictionary<string, tOutputToDiagramMap> OutputDictionary = new Dictionary<string, tOutputToDiagramMap>();
            List<string> NamesInError = new List<string>();

            bool Retvalue = true;

            foreach (ProjectFileDiagram CurrentDiagram in SchemeDiagrams)
            {
                foreach (ProjectFileLogicOutput CurrentOutput in CurrentDiagram.Outputs)
                {
                    if (OutputDictionary.ContainsKey(CurrentOutput.UserName))
                    {
                        // This exact name has been used before

                        Retvalue = false;

                        // Current occurrence message:
                        tOutputToDiagramMap TheOutputHolder;

                        TheOutputHolder = OutputDictionary[CurrentOutput.UserName];

                        NewMessage = new ExpressCompilerMessage_SignalDrivenInMultiplePlaces(
                            CurrentOutput.UserName, CurrentDiagram.Prefix, CurrentOutput.ID);
                        m_CompilerMessages.Add(NewMessage);

                        // Message for where it was previously used:
                        if (NamesInError.Contains(CurrentOutput.UserName) == false)
                        {
                            NewMessage = new ExpressCompilerMessage_SignalDrivenInMultiplePlaces(
                                TheOutputHolder.TheOutput.UserName, TheOutputHolder.TheDiagram.Prefix, TheOutputHolder.TheOutput.ID);
                            m_CompilerMessages.Add(NewMessage);
                            // Recorded so that the first occurrence is reported only once per
                            // name.
                            NamesInError.Add(CurrentOutput.UserName);
                        }
                    }
                    else
                    {
                        tOutputToDiagramMap TheOutputHolder;

                        TheOutputHolder.TheOutput = CurrentOutput;
                        TheOutputHolder.TheDiagram = CurrentDiagram;
                        // Only the first output with each name is stored, so every later clash
                        // refers back to it.
                        OutputDictionary.Add(CurrentOutput.UserName, TheOutputHolder);
                    }
                }
            }

            return Retvalue;
        }


        /// <summary>
        /// Rounds each timer's pickup and dropoff times to values the extended bands allow, writes
        /// the rounded value back into the diagram object and adds a message for each change.
        /// Rounding alone never fails validation, so the method returns true.
        /// </summary>
        private bool CheckForGoodPdTimerValues(List<ProjectFileDiagram> SchemeDiagrams)
        {
            bool Retvalue = true;
            CompilerMessageObjectReference NewMessage;

            foreach (ProjectFileDiagram Diagram in SchemeDiagrams)
            {
                foreach (ProjectFileLogicBase ThisObject in Diagram.Objects)
                {
                    if (ThisObject is ProjectFileLogicTimer)
                    {
                        ProjectFileLogicTimer ThisTimer = (ProjectFileLogicTimer)ThisObject;
                        // The old times are kept so each message can show the value before
                        // rounding.
                        uint OldPickup = ThisTimer.PickupTime, OldDropoff = ThisTimer.DropoffTime, NewTime;

                        if (DoTimerRounding(true, OldPickup, out NewTime))
                        {
                            ThisTimer.PickupTime = NewTime;
                            NewMessage = new ExpressCompilerMessage_TimerRoundedTime(ExpressCompilerMessage_TimerRoundedTime.Timer.Pickup,
                                ThisTimer, OldPickup, Diagram.Prefix);
                            m_CompilerMessages.Add(NewMessage);
                        }

                        if (DoTimerRounding(true, OldDropoff, out NewTime))
                        {
                            ThisTimer.DropoffTime = NewTime;
                            NewMessage = new ExpressCompilerMessage_TimerRoundedTime(ExpressCompilerMessage_TimerRoundedTime.Timer.Dropoff,
                                ThisTimer, OldDropoff, Diagram.Prefix);
                            m_CompilerMessages.Add(NewMessage);
                        }
                    }
                }
            }

            return Retvalue;
        }


        /// <summary>
        /// Fails when a user-class input or output shares its user name with any signal in the
        /// active template.
        /// </summary>
        private bool CheckForInternalSignalUsingExternalSignalName(List<ProjectFileDiagram> SchemeDiagrams)
        {
            LogicTemplate Template;
            bool TemplateActive, Retvalue = true;
            CompilerMessageObjectReference NewMessage;
            Dictionary<string, DiagramObjectHolder> InternalInputDictionary = new Dictionary<string, DiagramObjectHolder>();

            foreach (ProjectFileDiagram Diagram in SchemeDiagrams)
            {
                foreach (ProjectFileLogicBase ThisObject in Diagram.Objects)
                {
                    if ((ThisObject is ProjectFileLogicInputOutput) && (((ProjectFileLogicInputOutput)ThisObject).InputOutputClass == eInputOutputClass.user))
                    {
                        // The indexer overwrites, so with several user-class objects of one name
                        // only the last one seen is kept and reported.
                        InternalInputDictionary[((ProjectFileLogicInputOutput)ThisObject).UserName] = new DiagramObjectHolder(Diagram.Prefix, (ProjectFileLogicInputOutput)ThisObject);
                    }
                }
            }

            // With no active template there is nothing to clash with and the check passes.
            Template = GetDeviceTemplate(out TemplateActive);
            if (TemplateActive)
            {
                // If the template is active, check to make sure an internal signal hasn't been clashed with it (UserName) by clashing
                // with the Label in the template.

                foreach (SchemeIOTemplateIO Signal in Template.TemplateIO)
                {
                    if (InternalInputDictionary.ContainsKey(Signal.UserName))
                    {
                        DiagramObjectHolder Offender = InternalInputDictionary[Signal.UserName];

                        Retvalue = false;

                        NewMessage = new ExpressCompilerMessage_SignalNameClashesWithTemplate(Offender.InputOutput.UserName,
                            Offender.DiagramPrefix, Offender.InputOutput.ID);
                        m_CompilerMessages.Add(NewMessage);
                    }
                }
            }

            return Retvalue;
        }


        /// <summary>
        /// Estimates the operations the scheme needs and compares the total with the template's
        /// MaxOps. For a diagram with two outputs, one 3-input AND gate, one NOT gate and one latch
        /// the count is 2 + 3 + 1 + 2 = 8.
        /// </summary>
        private bool CheckForMaxOperations(List<ProjectFileDiagram> SchemeDiagrams)
        {
            // Starts false and is set true only on the no-limit path or when the total fits.
            bool Retvalue = false, TemplateActive;
            int CurrentOps = 0;
            LogicTemplate Template = GetDeviceTemplate(out TemplateActive);

            // A null template means none is active, and a MaxOps of -1 means the template sets no
            // limit; either way the check passes.
            if ((Template == null) || (Template.MaxOps == -1))
            {
                // Nothing to do if the template doesn't have a limit for this number.
                Retvalue = true;
                return Retvalue;
            }

            // Calculate required # of operations.
            foreach (ProjectFileDiagram CurrentDiagram in SchemeDiagrams)
            {
                // All userdefined outputs (simple and compound) generate an operation of some sort.
                CurrentOps += CurrentDiagram.Outputs.Count;

                // AND, OR and XOR gates are gathered into one list because each costs as many
                // operations as it has inputs.
                List<ProjectFileLogicGate> GatesList = new List<ProjectFileLogicGate>();
                foreach (ProjectFileLogicAnd Gate in CurrentDiagram.AndGates)
                    GatesList.Add(Gate);
                foreach (ProjectFileLogicOr Gate in CurrentDiagram.OrGates)
                    GatesList.Add(Gate);
                foreach (ProjectFileLogicXOr Gate in CurrentDiagram.XOrGates)
                    GatesList.Add(Gate);

                // AND/OR/XOrs take as many operations as they have inputs.
                foreach (ProjectFileLogicGate G in GatesList)
                    CurrentOps += (int)G.Inputs;

                // Each inverter takes one operation.
                foreach (ProjectFileLogicNotGate Inv in CurrentDiagram.NotGates)
                    CurrentOps++;

                foreach (ProjectFileLogicLatch Latch in CurrentDiagram.Latches)
                    CurrentOps += 2; // Latches take two operations.
            }

            // A total equal to MaxOps still passes.
            if (CurrentOps > Template.MaxOps)
            {
                // Create message and add to errors list.
                ExpressCompilerMessage_MaxOperationsError Err = new ExpressCompilerMessage_MaxOperationsError();
                m_CompilerMessages.Add(Err);
            }
            else
                Retvalue = true;

            return Retvalue;
        }


        /// <summary>
        /// Counts internal points: one per NOT, AND, OR and XOR gate and per latch, plus one per
        /// user-class input or output, while device-class signals are not counted. One diagram with
        /// two AND gates, one latch, one user-class input and one device-class output gives 2 + 1 +
        /// 1 = 4.
        /// </summary>
        private bool CheckForMaxInternals(List<ProjectFileDiagram> SchemeDiagrams)
        {
            bool TemplateActive, Retvalue = true;
            int CurrentInternals = 0;
            LogicTemplate Template = GetDeviceTemplate(out TemplateActive);

            if ((Template == null) || (Template.MaxInternals == -1))
            {
                // Nothing to do if the template doesn't have a limit for this number.
                return Retvalue;
            }

            foreach (ProjectFileDiagram CurrentDiagram in SchemeDiagrams)
            {
                CurrentInternals += CurrentDiagram.NotGates.Count; // each NotGate needs an output from the PLD.
                CurrentInternals += CurrentDiagram.AndGates.Count; // each AndGate needs an output from the PLD.
                CurrentInternals += CurrentDiagram.Latches.Count; // each Latch needs an output from the PLD.
                CurrentInternals += CurrentDiagram.OrGates.Count; // each OrGate needs an output from the PLD.
                CurrentInternals += CurrentDiagram.XOrGates.Count; // each XOrGate needs an output from the PLD.

                List<ProjectFileLogicInputOutput> InternalInputsAndOutputs = new List<ProjectFileLogicInputOutput>();
                foreach (ProjectFileLogicInput Input in CurrentDiagram.Inputs)
                    InternalInputsAndOutputs.Add(Input);
                foreach (ProjectFileLogicOutput Output in CurrentDiagram.Outputs)
                    InternalInputsAndOutputs.Add(Output);

                // Only internal inputs and outputs use up PLD points.
                foreach (ProjectFileLogicInputOutput Out in InternalInputsAndOutputs)
                    CurrentInternals += (Out.InputOutputClass == eInputOutputClass.user) ? 1 : 0;
            }

            // A total equal to MaxInternals still passes.
            if (CurrentInternals > Template.MaxInternals)
            {
                ExpressCompilerMessage_MaxInternalsError Mess = new ExpressCompilerMessage_MaxInternalsError();
                m_CompilerMessages.Add(Mess);

                Retvalue = false;
            }

            return Retvalue;
        }


        /// <summary>Given the input value, output a value that should be suitable for the RLD file.
        /// (i.e. because only times that can be displayed by the LCD are allowed).</summary>
        /// <param name="Extended">If true, has range of 0ms to 10 days. Smaller resolution if lower, larger resolution as higher. If false, has 
        /// range of 0ms to 60s, smaller resolution if lower, larger resolution as higher.</param>
        /// <param name="Input">Time to be changed (ms).</param>
        /// <param name="Output">Returns the changed time.</param>
        /// <returns>True if unallowable time had to be changed. False if allowable time was input originally.</returns>
        private bool DoTimerRounding(bool Extended, uint Input, out uint Output)
        {
            // Finds the first band whose Top is at or above Input, then snaps Input down to that
            // band's Bottom plus a whole number of Steps. With the extended bands, 1234 falls in
            // 1000 to 60000 with step 100: 1234 - 1000 = 234, 234 / 100 = 2 in integer division,
            // and 2 * 100 + 1000 = 1200, so Output is 1200 and the method returns true. An input
            // of 1200 comes back unchanged and returns false.
            uint RetValue = Input;
            RangeEntry RangeResult = null;
            RangeEntry[] UsedRanges = Extended ? ExtendedRanges : SimpleRanges;
            // The last band, whose Top is the largest time allowed.
            RangeEntry BigRange = UsedRanges[UsedRanges.Length - 1];

            Output = Input;

            // Find the range the intput time falls into
            for (int i = 0; i < UsedRanges.Length; i++)
            {
                // A value equal to a band's Top belongs to that band; 100 matches the first
                // extended band and stays 100, as it is a multiple of that band's step of 5.
                if (Input <= UsedRanges[i].Top)
                {
                    RangeResult = UsedRanges[i];
                    break;
                }
            }
            // Only reached when Input is above every Top; the time is clamped to the last Top, so
            // 900000000 becomes 864000000.
            if (RangeResult == null)
            {
                if (Input > BigRange.Top)
                    Output = BigRange.Top;
            }
            else
            {
                // With the bands as defined, each band's Bottom equals the previous band's Top and
                // the first Bottom is 0, so Input already lies within the chosen band and these
                // two lines leave it unchanged.
                RetValue = System.Math.Min(RangeResult.Top, RetValue);
                RetValue = System.Math.Max(RangeResult.Bottom, RetValue);

                RetValue = RetValue - RangeResult.Bottom;
                // Integer division drops the remainder, so the value is rounded down and never up.
                RetValue = RangeResult.Step * (RetValue / RangeResult.Step);
                RetValue = RetValue + RangeResult.Bottom;
                Output = RetValue;
            }

            // Reports whether rounding changed the time.
            return (Input != Output);
        }


        /// <summary>
        /// Compares the scheme-wide number of timers and counters with the template's limits; with
        /// no active template the check passes.
        /// </summary>
        private bool CheckForMaxNumberOfObjects(List<ProjectFileDiagram> SchemeDiagrams)
        {
            bool Retvalue = true;
            bool TemplateActive;
            LogicTemplate Template;
            uint ActualTimers = 0, ActualCounters = 0;
            uint TimersLimit, CountersLimit;
            Dictionary<Type, int> TypeCounts = new Dictionary<Type, int>();

            Template = GetDeviceTemplate(out TemplateActive);

            // No need to check if no template
            if (TemplateActive)
            {
                // When the template defines no limit, -1 converted to uint in the default
                // unchecked context becomes uint.MaxValue, so the count cannot exceed it.
                TimersLimit = (uint)(Template.MaxTimersDefined ? Template.MaxTimers : -1);
                CountersLimit = (uint)(Template.MaxCountersDefined ? Template.MaxCounters : -1);

                foreach (ProjectFileDiagram Diagram in SchemeDiagrams)
                {
                    ActualTimers += (uint)Diagram.Timers.Count;
                    ActualCounters += (uint)Diagram.Counters.Count;
                }

                // Timer and counter limits are checked separately, and each limit exceeded adds
                // its own message.
                if (ActualTimers > TimersLimit)
                {
                    m_CompilerMessages.Add(new ExpressCompilerMessage_MaxOfObjectType(eBrariVikObjectType.PDTimer, TimersLimit, ActualTimers));
                    Retvalue = false;
                }
                if (ActualCounters > CountersLimit)
                {
                    m_CompilerMessages.Add(new ExpressCompilerMessage_MaxOfObjectType(eBrariVikObjectType.Counter, CountersLimit, ActualCounters));
                    Retvalue = false;
                }
            }

            return Retvalue;
        }


        /// <summary>
        /// Builds one RldFile for a diagram. The shared TypeCounts, LinkedSignals and
        /// CompiledNameToUserName carry on from diagram to diagram, so the names created here
        /// depend on the diagrams converted before it.
        /// </summary>
        private RldFile CreateRldFileFromProjectFileDiagram(ProjectFileDiagram TheDiagram, Dictionary<Type, int> TypeCounts, Dictionary<string, string> LinkedSignals, Dictionary<string, string> CompiledNameToUserName)
        {
            RldFile NewFile = new RldFile();

            foreach (ProjectFileLogicBase CurrentObject in TheDiagram.Objects)
            {
                // Create appropriate RLD file objects base on what is stored in the project file.
                AddProjectObjectToRldFile(NewFile, CurrentObject, TypeCounts, LinkedSignals, CompiledNameToUserName);
            }

            // Once all the objects are there some connections can be made by attaching the end of one to the 
            // start of another.
            foreach (ProjectFileConnection CurrentConnection in TheDiagram.Connections)
            {
                // The first number targets the end, the second number targets the start
                // the third number is an index on that object, the fourth is an id for
                // the connection.
                RldConnection Connection = new RldConnection((int)CurrentConnection.End, (int)CurrentConnection.Start, (int)CurrentConnection.Input, (int)CurrentConnection.ID);

                NewFile.Add(Connection);
            }

            return NewFile;
        }

        /// <summary>
        /// Gives each distinct user name a generated InternalSignal name and reuses it when the
        /// same name appears again. The search starts at 0 for every new name and skips any value
        /// already handed out, so Trip, Alarm, Trip yield InternalSignal0, InternalSignal1,
        /// InternalSignal0.
        /// </summary>
        private string GetNewOrAddNameLinkedSignals(Dictionary<string, string> LinkedSignals, string UserName)
        {
            string RetValue = string.Empty;
            string brand = "InternalSignal";
            int i = 0;

            if (LinkedSignals.ContainsKey(UserName))
            {
                RetValue = LinkedSignals[UserName];
            }
            else
            {
                string PossName;
                do
                {
                    PossName = string.Format("{0}{1}", brand, i);
                    i++;
                } while (LinkedSignals.ContainsValue(PossName));

                LinkedSignals[UserName] = PossName;
                RetValue = PossName;
            }

            return RetValue;
        }


        /// <summary>
        /// Maps a device signal's user name to the template's system name, looking among sinks for
        /// outputs and among sources for anything else. A name that is not found raises a plain
        /// Exception, which the public Compile overloads' StopCompilerException handler does not
        /// catch.
        /// </summary>
        private string GetNameFromTemplate(string UserName, eBrariVikObjectType IOType)
        {
            string RetValue;
            bool TemplateActive;
            LogicTemplate Template = GetDeviceTemplate(out TemplateActive);

            RetValue = LogicTemplate.GetSystemNameFromTemplate(Template, UserName, (IOType == eBrariVikObjectType.Output) ? eIOTemplateIOType.Sink : eIOTemplateIOType.Source);

            if (RetValue == string.Empty)
                throw new Exception(string.Format("Device Template Error, couldn't find {0} in active template", UserName));
            
            return RetValue;
        }


        /// <summary>
        /// Converts one diagram object into an RldObject, gives it a compiled name and records that
        /// name against a user-facing name in CompiledNameToUserName.
        /// </summary>
        private void AddProjectObjectToRldFile(RldFile NewFile, ProjectFileLogicBase CurrentObject, Dictionary<Type, int> TypeCounts, Dictionary<string, string> LinkedSignals, Dictionary<string, string> CompiledNameToUserName)
        {
            string ObjectPrefix = "UserLogic_";
            int NumThisObject;
            bool SettingNameRequired = true;
            
            RldObject NewPrinoroRLogicObject = null;
            string BrariVikName = string.Empty;

            if (TypeCounts.ContainsKey(CurrentObject.GetType()) == false)
                TypeCounts[CurrentObject.GetType()] = 0;

            // Post-increment: this object takes the current count and the counter moves on, so the
            // first AND gate of the compile is numbered 0. Every type is counted, including
            // inputs, outputs and labels, though only some branches use the number.
            NumThisObject = TypeCounts[CurrentObject.GetType()]++;

            //
            // Create the new RLD object correctly based on which ProjectFileObject it is converting from.
            //
            if (CurrentObject is ProjectFileLogicInputOutput)
            {
                ProjectFileLogicInputOutput CompoundObject = (ProjectFileLogicInputOutput)CurrentObject;
                eBrariVikObjectType IOType = (CurrentObject is ProjectFileLogicInput) ? eBrariVikObjectType.Input : eBrariVikObjectType.Output;
                
                NewPrinoroRLogicObject = new RldObject((int)CompoundObject.ID, IOType, 0, (int)CompoundObject.X, (int)CompoundObject.Y);
                NewPrinoroRLogicObject.External = CompoundObject.CreateSetting;
                NewPrinoroRLogicObject.SettingName = CompoundObject.SettingName;

                // User-class signals get a linked internal name such as UserLogic_InternalSignal0,
                // so like-named signals on different diagrams share one name; device signals take
                // their system name from the template.
                if (CompoundObject.InputOutputClass == eInputOutputClass.user)
                    BrariVikName = ObjectPrefix + GetNewOrAddNameLinkedSignals(LinkedSignals, CompoundObject.UserName);
                else
                    BrariVikName = GetNameFromTemplate(CompoundObject.UserName, IOType);

                // Objects sharing one compiled name share one entry, since the indexer overwrites
                // instead of throwing on a duplicate.
                CompiledNameToUserName[BrariVikName] = CompoundObject.UserName;
            }

            else if (CurrentObject is ProjectFileLogicAnd)
            {
                ProjectFileLogicAnd Gate = (ProjectFileLogicAnd)CurrentObject;

                NewPrinoroRLogicObject = new RldObject((int)Gate.ID, eBrariVikObjectType.And, 0, (int)Gate.X, (int)Gate.Y);
                NewPrinoroRLogicObject.NumberOfInputs = (int)Gate.Inputs;

                BrariVikName = ObjectPrefix + "And" + NumThisObject;
                // Gates carry no user name, so a fixed description is recorded for them.
                CompiledNameToUserName[BrariVikName] = "And Gate";
            }
            
            else if (CurrentObject is ProjectFileLogicOr)
            {
                ProjectFileLogicOr Gate = (ProjectFileLogicOr)CurrentObject;

                NewPrinoroRLogicObject = new RldObject((int)Gate.ID, eBrariVikObjectType.Or, 0, (int)Gate.X, (int)Gate.Y);
                NewPrinoroRLogicObject.NumberOfInputs = (int)Gate.Inputs;

                BrariVikName = ObjectPrefix + "Or" + NumThisObject;
                CompiledNameToUserName[BrariVikName] = "Or Gate";
            }
            
            else if (CurrentObject is ProjectFileLogicXOr)
            {
                ProjectFileLogicXOr Gate = (ProjectFileLogicXOr)CurrentObject;

                NewPrinoroRLogicObject = new RldObject((int)Gate.ID, eBrariVikObjectType.Xor, 0, (int)Gate.X, (int)Gate.Y);
                NewPrinoroRLogicObject.NumberOfInputs = (int)Gate.Inputs;

                BrariVikName = ObjectPrefix + "XOr" + NumThisObject;
                CompiledNameToUserName[BrariVikName] = "XOr Gate";
            }
            
            else if (CurrentObject is ProjectFileLogicNotGate)
            {
                NewPrinoroRLogicObject = new RldObject((int)CurrentObject.ID, eBrariVikObjectType.Not, 0, (int)CurrentObject.X, (int)CurrentObject.Y);

                BrariVikName = ObjectPrefix + "Not" + NumThisObject;
                CompiledNameToUserName[BrariVikName] = "Not Gate";
            }

            else if (CurrentObject is ProjectFileLogicCounter)
            {
                ProjectFileLogicCounter Counter = (ProjectFileLogicCounter)CurrentObject;

                NewPrinoroRLogicObject = new RldObject((int)Counter.ID, eBrariVikObjectType.Counter, 0, (int)Counter.X, (int)Counter.Y);
                NewPrinoroRLogicObject.CounterPersistent = Counter.Persistent;
                NewPrinoroRLogicObject.CounterThreshold = (int)Counter.Threshold;
                NewPrinoroRLogicObject.CounterSettingVisible = false;

                // The first counter is named UserLogic_Counter with no number and later ones
                // UserLogic_Counter1, UserLogic_Counter2 and so on; its description is the name
                // plus _Count.
                BrariVikName = ObjectPrefix + "Counter" + ((NumThisObject == 0) ? "" : NumThisObject.ToString());
                NewPrinoroRLogicObject.CounterDescription = BrariVikName + "_Count";
                CompiledNameToUserName[BrariVikName] = Counter.UserName;
            }

            else if (CurrentObject is ProjectFileLogicLabel)
            {
                ProjectFileLogicLabel Label = (ProjectFileLogicLabel)CurrentObject;

                NewPrinoroRLogicObject = new RldObject((int)Label.ID, eBrariVikObjectType.Label, 0, (int)Label.X, (int)Label.Y);
                NewPrinoroRLogicObject.LabelText = Label.Text;
                NewPrinoroRLogicObject.LabelWidth = 0;
                NewPrinoroRLogicObject.LabelHeight = 0;
                SettingNameRequired = false; // don't add name or comment if label
            }
            
            else if (CurrentObject is ProjectFileLogicLatch)
            {
                ProjectFileLogicLatch Latch = (ProjectFileLogicLatch)CurrentObject;

                NewPrinoroRLogicObject = new RldObject((int)Latch.ID, eBrariVikObjectType.Latch, 0, (int)Latch.X, (int)Latch.Y);
                NewPrinoroRLogicObject.LatchPersistent = Latch.Persistent;

                BrariVikName = ObjectPrefix + "Latch" + NumThisObject;
                CompiledNameToUserName[BrariVikName] = Latch.UserName;
            }
            
            else if (CurrentObject is ProjectFileLogicTimer)
            {
                ProjectFileLogicTimer Timer = (ProjectFileLogicTimer)CurrentObject;

                NewPrinoroRLogicObject = new RldObject((int)Timer.ID, eBrariVikObjectType.PDTimer, 0, (int)Timer.X, (int)Timer.Y);
                NewPrinoroRLogicObject.TimerPickupTime = (int)Timer.PickupTime;
                NewPrinoroRLogicObject.TimerPickupSettingVisible = true;
                NewPrinoroRLogicObject.TimerDropoffTime = (int)Timer.DropoffTime;
                NewPrinoroRLogicObject.TimerDropoffSettingVisible = true;
                NewPrinoroRLogicObject.TimerUseExtendedTimers = true;

                // Named like counters: UserLogic_Timer, then UserLogic_Timer1 and onwards, with
                // _PU and _DO descriptions for the pickup and dropoff settings. The times written
                // above are those already rounded by CheckForGoodPdTimerValues.
                BrariVikName = ObjectPrefix + "Timer" + ((NumThisObject == 0) ? "" : NumThisObject.ToString());
                NewPrinoroRLogicObject.TimerPickupDescription = BrariVikName + "_PU";
                NewPrinoroRLogicObject.TimerDropoffDescription = BrariVikName + "_DO";
                CompiledNameToUserName[BrariVikName] = Timer.UserName;
            }
            
            // Any other object type stops the whole compile; the exception reaches the public
            // Compile overload, which records its message.
            if (NewPrinoroRLogicObject == null)
                throw new StopCompilerException(new CompilerMessage("Cannot write unknown object: " + CurrentObject.ToString(), eCompilerMessageType.Error));

            // Labels skip this step, so they get neither a compiled name nor a comment.
            if (SettingNameRequired)
            {
                NewPrinoroRLogicObject.BrariVikName = BrariVikName;
                NewPrinoroRLogicObject.Comment = CurrentObject.Comment;
            }

            NewFile.Add(NewPrinoroRLogicObject);
        }

        /// <summary>
        /// Fetches the template once per compile by sending a request through the global
        /// notification manager, whose handler fills in LogicTemplate. A null result is not cached,
        /// so each later call asks again, and TemplateActive is true exactly when a template came
        /// back.
        /// </summary>
        private LogicTemplate GetDeviceTemplate(out bool TemplateActive)
        {
            TemplateActive = false;

            if (m_CachedLogicTemplate == null)
            {
                NotificationLogicTemplateRequest LogicTemplateRequest = new NotificationLogicTemplateRequest(this);
                NotificationManager.GlobalNotificationManagerMakeNotification(LogicTemplateRequest);

                m_CachedLogicTemplate = LogicTemplateRequest.LogicTemplate;
            }

            TemplateActive = (m_CachedLogicTemplate != null);
            return m_CachedLogicTemplate;
        }

        /// <summary>
        /// Compares user names with ordinary case-sensitive string equality and stops at the first
        /// match; an empty table gives false.
        /// </summary>
        private bool NameExistsInTemplate(string UserName, SchemeIOTemplateIO[] Points)
        {
            bool RetValue = false;

            foreach (SchemeIOTemplateIO IO in Points)
                if (IO.UserName == UserName)
                {
                    RetValue = true;
                    break;
                }

            return RetValue;
        }
    }
}
