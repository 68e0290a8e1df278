/*
 * Loads a folder's protocol configuration files into editable line objects and saves them back.
 * PrinoroFile picks a line parser from the file-name suffix. HandleLine turns each raw line into a
 * blank, comment, disabled or enabled entry in Lines, and WriteFile reproduces that order with a
 * timestamp line at the top. PrinoroFileSet loads every matching file in a folder and sorts the
 * typed entries into per-protocol lists that hold the same objects as the files' Lines, so edits
 * made through either are saved. WriteFileSet copies 103 FUN/INF values across files, refuses to
 * save on any numbering clash, then writes each file and clears the changed flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;
namespace Comms_Editor2
{
    /// <summary>
    /// One configuration file held as an ordered list of parsed lines; the constructor does all the
    /// loading.
    /// </summary>
    class PrinoroFile
    {
        public enum FileType
        {
            FT_UNKNOWN,
            FT_DNP3,
            FT_CMD,
            FT_EVT,
            FT_IDR,
            FT_MODBUS,
            FT_I101
        } ;
        /// <summary>
        /// Stays FT_UNKNOWN when the constructor does not recognise the suffix, in which case
        /// nothing is read and Lines stays empty.
        /// </summary>
        public FileType Type = FileType.FT_UNKNOWN;
        /// <summary>
        /// Keeps the path exactly as passed in; the constructor lowercases only its local copy for
        /// suffix matching.
        /// </summary>
        private string SrcFileName;
        /// <summary>
        /// Every line of the file in order, including blanks and comments, as LineBlankComment or a
        /// subclass; WriteFile emits them in this order through Get.
        /// </summary>
        public List<LineBlankComment> Lines = new List<LineBlankComment>();


        public string FileName
        {
            get { return SrcFileName; }
        }

        /// <summary>
        /// Per-type parser for one trimmed, non-empty line that is not a plain comment; Enabled is
        /// false when the line carried the ';//' disable prefix, which has already been stripped.
        /// </summary>
        private delegate void ProcessLine(string s, bool Enabled);
        
        /// <summary>
        /// DNP3 and CMD lines get no END or '#' handling, so every entry line becomes a typed
        /// object.
        /// </summary>
        private void HandleDnpLine(string Line, bool Enabled)
        {
            Lines.Add(new LineDnp(Line,Enabled)); 
        }
        private void HandleCmdLine(string Line, bool Enabled)
        {
            Lines.Add(new LineCmd(Line, Enabled)); 
        }
        /// <summary>
        /// '#' lines are stored unchanged as comments, with no ';//' re-added even when Enabled is
        /// false. END markers are kept as comments with ';//' put back when disabled, e.g. ';//END'
        /// arrives here as ('END', false) and is stored as ';//END'.
        /// </summary>
        private void HandleEvtLine(string Line, bool Enabled)
        {
            if (Line.Trim().StartsWith("#"))
            {
                Lines.Add(new LineBlankComment(Line));
                return;
            }
            if (Line.Trim().StartsWith("END"))
            {
                Lines.Add(new LineBlankComment(Enabled ? Line : ";//" + Line));
                return;
            }
            Lines.Add(new LineEvt(Line,Enabled));
        }
        /// <summary>
        /// Same END rule as HandleEvtLine, but without the '#' comment handling.
        /// </summary>
        private void HandleI01Line(string Line, bool Enabled)
        {
            if (Line.Trim().StartsWith("END"))
            {
                Lines.Add(new LineBlankComment(Enabled ? Line : ";//" + Line));
                return;
            }
            Lines.Add(new LineI01(Line, Enabled));
        }
        /// <summary>
        /// Same END rule as HandleI01Line; every other line becomes a LineModbus entry.
        /// </summary>
        private void HandleModbusLine(string Line, bool Enabled)
        {
            if (Line.Trim().StartsWith("END"))
            {
                Lines.Add(new LineBlankComment(Enabled ? Line : ";//" + Line));
                return;
            }
            Lines.Add(new LineModbus(Line, Enabled));
        }
        /// <summary>
        /// Same '#' and END rules as HandleEvtLine, producing LineIdr entries.
        /// </summary>
        private void HandleIdrLine(string Line, bool Enabled)
        {
            if (Line.Trim().StartsWith("#"))
            {
                Lines.Add(new LineBlankComment(Line));
                return;
            }
            if (Line.Trim().StartsWith("END"))
            {
                Lines.Add(new LineBlankComment(Enabled ? Line : ";//" + Line));
                return;
            }
            Lines.Add(new LineIdr(Line, Enabled));
        }
        /// <summary>
        /// Classifies one raw line. The ';//' test must come before the plain ';' test because
        /// every disabled line also starts with ';'. After trimming, e.g. '  ;//12 Trip' reaches
        /// the parser as ('12 Trip', false), while '; note' is kept whole as a comment.
        /// </summary>
        private void HandleLine(string Line, ProcessLine ProcLine)
        {
            Line = Line.Trim();
            if (Line.StartsWith(";//"))
            {
                ProcLine(Line.Substring(3),false);
                return;
            }
            if (Line.StartsWith(";"))
            {
                Lines.Add(new LineBlankComment(Line));
                return;
            }
            // Whitespace-only lines are empty after Trim and are kept as blank entries in their
            // position.
            if (Line.Length == 0)
            {
                Lines.Add(new LineBlankComment());
                return;
            }
            ProcLine(Line, true);
        }
        /// <summary>
        /// Feeds each line to HandleLine until Peek reports the end of the stream. Any exception,
        /// whether from opening the file or from a parser, is shown in a message box titled with
        /// the file name and ends reading; lines parsed before it stay in Lines.
        /// </summary>
        private void ReadFile(string FileName, ProcessLine ProcLine)
        {
            try
            {
                FileStream f = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                StreamReader strm = new StreamReader(f);
                while (strm.Peek() >= 0)
                {
                    HandleLine(strm.ReadLine(),ProcLine);
                }
                strm.Close();
                f.Close();
            }
            catch( Exception ee )
            {
                MessageBox.Show("Error Opening File\r\n\r\n" + ee.ToString(),FileName);
            }
        }
        /// <summary>
        /// Writes every entry of Lines to FileName, replacing any existing file; errors are
        /// reported in a message box rather than thrown.
        /// </summary>
        public void WriteFile(string FileName)
        {
            try
            {
                FileStream f = new FileStream(FileName, FileMode.Create, FileAccess.Write);
                StreamWriter strm = new StreamWriter(f);
                // If the first line is already a timestamp it is overwritten in place; otherwise a
                // new timestamp line is inserted at index 0. The insert changes Lines itself, so
                // every entry shifts down by one in memory as well as in the output.
                if (Lines.Count > 0 && FileUtils.IsTimeStamp(Lines[0].Comment))
                {
                    Lines[0].Comment = FileUtils.GetLastSavedTime();
                }
                else
                {
                    Lines.Insert(0,new LineBlankComment(FileUtils.GetLastSavedTime()));
                }
                foreach(LineBlankComment lbc in Lines)
                {
                    string s = lbc.Get();
                    strm.WriteLine( s );
                }
                strm.Close();
                f.Close();
            }
            catch (Exception ee)
            {
                MessageBox.Show("Opening File\r\n\r\n" + ee.ToString(), FileName);
            }
        }
        /// <summary>
        /// Saves to the original path unless it ends in .bak in any letter case, in which case
        /// nothing is written and no message is shown.
        /// </summary>
        public void WriteFile()
        {
            if (!SrcFileName.ToLower().EndsWith(".bak")) // don't overwrite backups !!!!
            {
                WriteFile(SrcFileName);
            }
        }

        /// <summary>
        /// Suffix tests run on the lowercased name, so 'Site.2.EVT' loads as FT_EVT, while a plain
        /// '.dnp3' or '.evt' name without the '.2' part falls through to the Not Handled message.
        /// SrcFileName keeps the original case for FileName and for saving.
        /// </summary>
        public PrinoroFile(string FileName)
        {
            SrcFileName = FileName;
            FileName = FileName.ToLower();
            if (FileName.EndsWith(".2.dnp3") )
            {
                Type = FileType.FT_DNP3;
                ReadFile(FileName, HandleDnpLine);
            }
            else if (FileName.EndsWith(".cmd"))
            {
                Type = FileType.FT_CMD;
                ReadFile(FileName, HandleCmdLine);
            }
            else if (FileName.EndsWith(".2.evt"))
            {
                Type = FileType.FT_EVT;
                ReadFile(FileName, HandleEvtLine);
            }
            else if (FileName.EndsWith(".2.i01"))
            {
                Type = FileType.FT_I101;
                ReadFile(FileName, HandleI01Line);
            }
            else if (FileName.EndsWith(".idr"))
            {
                Type = FileType.FT_IDR;
                ReadFile(FileName, HandleIdrLine);
            }
            else if (FileName.EndsWith(".modbus"))
            {
                Type = FileType.FT_MODBUS;
                ReadFile(FileName, HandleModbusLine);
            }
            else
            {
                MessageBox.Show(FileName, "Not Handled"); 
            }
        }
    }
    /// <summary>
    /// Loads every supported file in one folder and gathers their typed entries by protocol, so
    /// they can be edited, validated and saved as a group.
    /// </summary>
    public class PrinoroFileSet
    {
        /// <summary>
        /// Each flag is set once at least one file of the matching type has loaded; Has103 comes
        /// from .2.evt files and Has101 from .2.i01 files.
        /// </summary>
        public bool HasDnp3 = false;
        public bool HasModbus = false;
        public bool Has101 = false;
        public bool Has103 = false;

        /// <summary>
        /// Files in the order Directory.GetFiles returned them, which is also the order they are
        /// saved in.
        /// </summary>
        List<PrinoroFile> FileList = new List<PrinoroFile>();
        public int Count
        {
            get {return FileList.Count;}
        }
        /// <summary>
        /// Entry objects shared with the owning file's Lines, split by eType; an entry with any
        /// other eType stays in Lines but appears in none of these lists.
        /// </summary>
        public List<LineDnp> dnp3BinOut = new List<LineDnp>();
        public List<LineDnp> dnp3BinInp = new List<LineDnp>();
        public List<LineDnp> dnp3AnaInp = new List<LineDnp>();

        private void InitDnp3Lists(LineDnp d)
        {
            if (d.eType == LineDnp.EntryType.ET_BINOUT)
            {
                dnp3BinOut.Add(d);
            }
            else if (d.eType == LineDnp.EntryType.ET_BININP)
            {
                dnp3BinInp.Add(d);
            }
            else if (d.eType == LineDnp.EntryType.ET_ANAINP)
            {
                dnp3AnaInp.Add(d);
            }
        }

        public List<LineEvt> i103events = new List<LineEvt>();

        /// <summary>
        /// Split by eType as for the DNP3 lists; coils and inputs are later checked as single
        /// addresses, and the two register lists as address ranges.
        /// </summary>
        public List<LineModbus> modbusCoils = new List<LineModbus>();
        public List<LineModbus> modbusInputs = new List<LineModbus>();
        public List<LineModbus> modbusInputRegs = new List<LineModbus>();
        public List<LineModbus> modbusHoldingRegs = new List<LineModbus>();

        private void InitModbusLists(LineModbus d)
        {
            if (d.eType == LineModbus.EntryType.ET_COIL)
            {
                modbusCoils.Add(d);
            }
            else if (d.eType == LineModbus.EntryType.ET_INPUT)
            {
                modbusInputs.Add(d);
            }
            else if (d.eType == LineModbus.EntryType.ET_INPUT_REG)
            {
                modbusInputRegs.Add(d);
            }
            else if (d.eType == LineModbus.EntryType.ET_HOLDING_REG)
            {
                modbusHoldingRegs.Add(d);
            }
        }
        public List<LineI01> i101events = new List<LineI01>();

        /// <summary>
        /// Option strings collected from all IEC 101 entries, with each string kept once in
        /// first-seen order.
        /// </summary>
        public List<string> MeasTypes = new List<string>();
        public List<string> CmdTypes = new List<string>();

        /// <summary>
        /// Removes later copies of each string in place, keeping the first occurrence and the
        /// order. j advances only when nothing was removed, because RemoveAt shifts the next item
        /// into j. E.g. [A,B,A,C,B] becomes [A,B,C,B] at i=0 and [A,B,C] at i=1. Comparison is
        /// ordinal and case-sensitive.
        /// </summary>
        private void RemoveDuplicates(List<string> lst)
        {
            for ( int i = 0 ; i < lst.Count-1 ; i++ )
            {
                int j = i + 1;
                while ( j < lst.Count )
                {
                    if (lst[i] == lst[j])
                    {
                        lst.RemoveAt(j);
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }
        /// <summary>
        /// Only the top level of SrcFolder is searched. The loop removes unsupported names in place
        /// and increments i only when a name is kept, so the name after a removal is not skipped.
        /// </summary>
        public PrinoroFileSet(string SrcFolder)
        {
            List<string> FileNames = new List<string>(Directory.GetFiles(SrcFolder));
            
            int i=0;
            while ( i < FileNames.Count )
            {
                string s = FileNames[i].ToLower();  // ignore case when comparing extensions
                if (s.EndsWith(".2.dnp3"))
                {
                    i++;
                }
                else if (s.EndsWith(".cmd"))
                {
                    i++;
                }
                else if (s.EndsWith(".2.evt"))
                {
                    i++;
                }
                else if (s.EndsWith(".2.i01"))
                {
                    i++;
                }
                else if (s.EndsWith(".idr"))
                {
                    i++;
                }
                else if (s.EndsWith(".modbus"))
                {
                    i++;
                }
                else
                {
                    FileNames.RemoveAt(i);
                }
            }
            // CMD and IDR files are loaded and saved with the set but set no flag and fill no
            // list.
            foreach (string fn in FileNames)
            {
                PrinoroFile rf = new PrinoroFile(fn);
                FileList.Add( rf );
                if (rf.Type == PrinoroFile.FileType.FT_DNP3)
                {
                    HasDnp3 = true;
                    foreach (LineBlankComment lbc in rf.Lines)
                    {
                        if (lbc is LineDnp)
                        {
                            InitDnp3Lists((LineDnp)lbc);
                        }
                    }
                }
                else if (rf.Type == PrinoroFile.FileType.FT_EVT)
                {
                    Has103 = true;
                    foreach (LineBlankComment lbc in rf.Lines)
                    {
                        if (lbc is LineEvt)
                        {
                            i103events.Add((LineEvt)lbc);
                        }
                    }
                }
                else if (rf.Type == PrinoroFile.FileType.FT_MODBUS)
                {
                    HasModbus = true;
                    foreach (LineBlankComment lbc in rf.Lines)
                    {
                        if (lbc is LineModbus)
                        {
                            InitModbusLists((LineModbus)lbc);
                        }
                    }

                }
                else if (rf.Type == PrinoroFile.FileType.FT_I101)
                {
                    Has101 = true;
                    foreach (LineBlankComment lbc in rf.Lines)
                    {
                        if (lbc is LineI01)
                        {
                            i101events.Add((LineI01)lbc);
                        }
                    }
                    // Rebuilt from all IEC 101 entries gathered so far, so with several I01 files
                    // the earlier options are added again; the RemoveDuplicates calls then drop
                    // the repeats.
                    foreach (LineI01 lbc in i101events)
                    {
                        MeasTypes.AddRange(lbc.OptMeasurand);
                        CmdTypes.AddRange(lbc.OptCommand);
                    }
                    RemoveDuplicates(MeasTypes);
                    RemoveDuplicates(CmdTypes);
                }
            }

        }
        /// <summary>
        /// Passes one 103 event's key and FUN/INF to UpdateFunInf on every line of every other
        /// file; the event file itself is skipped by reference.
        /// </summary>
        private void UpdateCommonIecPointsToFile(PrinoroFile evt103, LineEvt evt)
        {
            foreach (PrinoroFile file in FileList)
            {
                if ( file != evt103 )
                {
                    foreach(LineBlankComment lbc in file.Lines)
                    {
                        lbc.UpdateFunInf(evt.KeyIec103, evt.FUN, evt.INF);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first FT_EVT file in FileList is used as the source. Each of its LineEvt
        /// entries is pushed to all other files, so the work grows with the number of events times
        /// the total lines elsewhere.
        /// </summary>
        private void UpdateCommonIecPoints()
        {
            PrinoroFile evt103 = null;
            foreach (PrinoroFile rf in FileList)
            {
                if (rf.Type == PrinoroFile.FileType.FT_EVT)
                {
                    evt103 = rf;
                    break;
                }
            }
            if (evt103 != null)
            {
                foreach (LineBlankComment lbc in evt103.Lines)
                {
                    if (lbc is LineEvt)
                    {
                        LineEvt evt = (LineEvt)lbc;
                        UpdateCommonIecPointsToFile(evt103, evt);
                    }
                }
            }
        }
        /// <summary>
        /// Every item of Source must be a LineBlankComment, because foreach casts each one and
        /// throws InvalidCastException otherwise.
        /// </summary>
        public void DoEnableAll(System.Collections.IEnumerable Source, bool IsEnabled)
        {
            foreach (LineBlankComment lbc in Source)
            {
                lbc.IsEnabled = IsEnabled;
            }
        }
        /// <summary>
        /// Reports the first pair with equal FUN and INF. Unlike the other checks, it compares
        /// every pair whether or not the entries are enabled.
        /// </summary>
        private bool CheckForDuplicates103(List<LineEvt> pts103)
        {
            for ( int i = 0 ; i < (pts103.Count-1) ; i++)
            {
                for ( int j = i+1 ; j < pts103.Count ; j++)
                {
                    if ((pts103[i].FUN == pts103[j].FUN) && (pts103[i].INF == pts103[j].INF))
                    {
                        MessageBox.Show("103 FUN & INF Numbers Cannot Be Equal\r\n\r\n" + 
                                        pts103[i].Name + "==" + pts103[j].Name,
                                        "Error",
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Warning);
                        return true;
                    }

                }
            }
            return false;
        }
        /// <summary>
        /// Only pairs where both entries are enabled are compared, so a disabled point may share a
        /// number with an enabled one.
        /// </summary>
        private bool CheckForDuplicatesDNP3(List<LineDnp> ptsdnp3)
        {
            for (int i = 0; i < (ptsdnp3.Count - 1); i++)
            {
                if (ptsdnp3[i].IsEnabled)
                {
                    for (int j = i + 1; j < ptsdnp3.Count; j++)
                    {
                        if (ptsdnp3[j].IsEnabled && ptsdnp3[i].PointNum == ptsdnp3[j].PointNum)
                        {
                            MessageBox.Show("DNP3 Point Numbers Cannot Be Equal\r\n\r\n" +
                                            ptsdnp3[i].Name + "==" + ptsdnp3[j].Name,
                                            "Error",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Warning);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        // ModbusInputs do not have a size 
        private bool CheckForDuplicatesMODBUS(List<LineModbus> ptsMODBUS, bool IsSizeValid)
        {
            // Each enabled entry covers Address through Address + size - 1, with size taken from
            // UsefulGlobals.MODBUS_IR_SIZES by InstIndex, or just Address when IsSizeValid is
            // false. Two inclusive ranges overlap when each starts at or before the other's end.
            // E.g. 100 with size 2 (100..101) and 101 with size 1 (101..101) give 100 <= 101 and
            // 101 <= 101, a clash, while 100..101 and 102..103 do not clash.
            for (int i = 0; i < (ptsMODBUS.Count - 1); i++)
            {
                if (ptsMODBUS[i].IsEnabled)
                {
                    int EndAddress;
                    if (IsSizeValid)
                    {
                        EndAddress = ptsMODBUS[i].Address + UsefulGlobals.MODBUS_IR_SIZES[ptsMODBUS[i].InstIndex] - 1;
                    }
                    else
                    {
                        EndAddress = ptsMODBUS[i].Address;
                    }
                    for (int j = i + 1; j < ptsMODBUS.Count; j++)
                    {
                        if (ptsMODBUS[j].IsEnabled)
                        {
                            // Check the two address ranges for overlap
                            if ((ptsMODBUS[i].Address <= ptsMODBUS[j].Address + (IsSizeValid ? UsefulGlobals.MODBUS_IR_SIZES[ptsMODBUS[j].InstIndex] - 1 : 0)) &&
                                (ptsMODBUS[j].Address <= EndAddress))
                            {
                                MessageBox.Show("MODBUS Address Numbers Cannot Be Equal or overlap\r\n\r\n" +
                                                ptsMODBUS[i].Name + "==" + ptsMODBUS[j].Name,
                                                "Error",
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Warning);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same enabled-only rule as the DNP3 check, keyed on IOA.
        /// </summary>
        private bool CheckForDuplicates101(List<LineI01> pts101)
        {
            for (int i = 0; i < (pts101.Count - 1); i++)
            {
                if (pts101[i].IsEnabled)
                {
                    for (int j = i + 1; j < pts101.Count; j++)
                    {
                        if (pts101[j].IsEnabled && pts101[i].IOA == pts101[j].IOA)
                        {
                            MessageBox.Show("101 IOA Numbers Cannot Be Equal\r\n\r\n" +
                                            pts101[i].Name + "==" + pts101[j].Name,
                                            "Error",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Warning);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first clash, so at most one warning is
        /// shown per save attempt. Each DNP3 and Modbus list is checked only against itself, so
        /// equal numbers in different lists are allowed.
        /// </summary>
        private bool CheckForDuplicates()
        {
            if (CheckForDuplicates103(i103events))
            {
                return true;
            }
            if (CheckForDuplicatesDNP3(dnp3BinOut))
            {
                return true;
            }
            if (CheckForDuplicatesDNP3(dnp3BinInp))
            {
                return true;
            }
            if (CheckForDuplicatesDNP3(dnp3AnaInp))
            {
                return true;
            }

            if (CheckForDuplicatesMODBUS(modbusCoils, false))
            {
                return true;
            }
            if (CheckForDuplicatesMODBUS(modbusInputs, false))
            {
                return true;
            }
            if (CheckForDuplicatesMODBUS(modbusInputRegs, true))
            {
                return true;
            }
            if (CheckForDuplicatesMODBUS(modbusHoldingRegs, true))
            {
                return true;
            }
            if (CheckForDuplicates101(i101events))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Copies 103 FUN/INF values first, then validates; on any clash nothing is written and
        /// false is returned. Otherwise every file is saved, except .bak files, and all changed
        /// flags are cleared and true returned even if a write failed, since WriteFile only reports
        /// errors.
        /// </summary>
        public bool WriteFileSet()
        {
            UpdateCommonIecPoints();
            if (!CheckForDuplicates())
            {
                foreach (PrinoroFile rf in FileList)
                {
                    rf.WriteFile();
                }
                ClearHasChanged();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Dispatches on the runtime type of a grid item; plain blank or comment entries reach the
        /// message box.
        /// </summary>
        public void PrintItem(object item, List<string> Titles, Grid grd)
        {
            if (item is LineDnp)
            {
                ((LineDnp)item).DoPrint(Titles, grd);
            }
            else if (item is LineEvt)
            {
                ((LineEvt)item).DoPrint(Titles, grd);
            }
            else if (item is LineModbus)
            {
                ((LineModbus)item).DoPrint(Titles, grd);
            }
            else if (item is LineI01)
            {
                ((LineI01)item).DoPrint(Titles, grd);
            }
            else
            {
                MessageBox.Show("Can't handle line");
            }
        }

        /// <summary>
        /// Needs at least one loaded file, since FileList[0] throws on an empty set. Returns the
        /// cfg-*.inf files from the first file's folder, followed by each loaded file's original
        /// path.
        /// </summary>
        public List<string> GetUploadFileList()
        {
            List<string> Files = new List<string>();
            DirectoryInfo d = new DirectoryInfo(Path.GetDirectoryName(FileList[0].FileName));
            FileInfo[] cfgFiles = d.GetFiles("cfg-*.inf");
            foreach (FileInfo fi in cfgFiles)
            {
                Files.Add(fi.FullName);
            }
            foreach (PrinoroFile rf in FileList)
            {
                Files.Add(rf.FileName);
            }
            return Files;
        }
        /// <summary>
        /// Clears the flag on every line of every file, then always returns false.
        /// </summary>
        public bool ClearHasChanged()
        {
            foreach (PrinoroFile rf in FileList)
            {
                foreach (LineBlankComment lbc in rf.Lines)
                {
                    lbc.HasChanged = false;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true as soon as any line in any file has HasChanged set.
        /// </summary>
        public bool HasChanged()
        {
            foreach (PrinoroFile rf in FileList)
            {
                foreach (LineBlankComment lbc in rf.Lines)
                {
                    if (lbc.HasChanged)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
