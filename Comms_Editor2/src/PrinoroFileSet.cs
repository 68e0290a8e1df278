/*
 * Loads every supported configuration file in one folder into PrinoroFile objects, then sorts
 * their parsed lines by protocol and point kind into public lists. The constructor filters folder
 * entries by extension, builds each file, fills the per-type lists and then sets the DNP3 and
 * Modbus version flags from them. Saving goes through WriteFileSet, which first pushes IEC 103 FUN
 * and INF values from the event file into every other file's lines. It then checks Modbus address
 * ranges and duplicate point numbers, and writes the files and clears their change flags only if
 * both checks pass. The lists hold the same line objects as the files, so an edit made through
 * either is seen by both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Comms_Editor2
{
    public class PrinoroFileSet
    {
        /// <summary>
        /// Keeps files in the order Directory.GetFiles returned them; GetUploadFileList takes the
        /// folder from the first entry.
        /// </summary>
        List<PrinoroFile> FileList = new List<PrinoroFile>();

        /// <summary>
        /// Filled by InitDnp3Lists with references to the LineDnp objects in each file's Lines, so
        /// edits here are what WriteFile later saves.
        /// </summary>
        public List<LineDnp> dnp3BinOut = new List<LineDnp>();
        public List<LineDnp> dnp3BinInp = new List<LineDnp>();
        public List<LineDnp> dnp3AnaInp = new List<LineDnp>();
        public List<LineDnp> dnp3DblInp = new List<LineDnp>();
        public List<LineDnp> dnp3Countr = new List<LineDnp>();

        /// <summary>
        /// Event-file points; CheckForDuplicates103 checks their FUN and INF pairs.
        /// </summary>
        public List<LineEvt> i103events = new List<LineEvt>();

        /// <summary>
        /// OutOfRange expects coils strictly between 0 and 10000, inputs between 10000 and 20000,
        /// input registers between 30000 and 40000, and holding registers between 40000 and 50000.
        /// </summary>
        public List<LineModbus> modbusCoils = new List<LineModbus>();
        public List<LineModbus> modbusInputs = new List<LineModbus>();
        public List<LineModbus> modbusInputRegs = new List<LineModbus>();
        public List<LineModbus> modbusHoldingRegs = new List<LineModbus>();

        public List<LineI01> i101events = new List<LineI01>();

        /// <summary>
        /// Option strings gathered from the IEC 101 lines, with repeats removed each time a 101
        /// file is loaded.
        /// </summary>
        public List<String> MeasTypes = new List<String>();
        public List<String> CmdTypes = new List<String>();

        // when ever a file is added, add it to the relevent list
        private void InitDnp3Lists(LineDnp d)
        {
            // A line whose type is none of these five kinds is not added to any list.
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
            else if (d.eType == LineDnp.EntryType.ET_BDBINP)
            {
                dnp3DblInp.Add(d);
            }

            else if (d.eType == LineDnp.EntryType.ET_COUNTR)
            {
                dnp3Countr.Add(d);
            }
        }
        private void InitModbusLists(LineModbus d)
        {
            // Entries of any other type stay only in their file's Lines.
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

        /// <summary>
        /// If array list has duplicate entries, then this removes them based on string comparison
        /// </summary>
        /// <param name="lst"></param>
        private void RemoveDuplicates(List<String> lst)
        {
            // Keeps the first occurrence of each string and their order. After a removal n is not
            // advanced, because the next item has shifted into slot n. E.g. {"a","b","a","a"}: at
            // i=0, index 2 is removed twice, leaving {"a","b"}.
            for (int i = 0; i < lst.Count - 1; i++)
            {
                int n = i + 1;
                while (n < lst.Count)
                {
                    if (lst[i] == lst[n])
                        lst.RemoveAt(n);
                    else
                        n++;
                }
            }
        }

        // Need to switch DNP3 to v2 if any single point has been set to v2
        private bool AnyIsDnpV2(List<LineDnp> dnp3List)
        {
            // Returns on the first entry with IsV2 set; an empty list gives false.
            foreach (LineDnp dnp3Entry in dnp3List)
            {
                if (dnp3Entry.IsV2)
                    return true;
            }
            return false;
        }

        // Need to switch modbus to v2 if any single entry has a mutiple defined
        private bool AnyHasModbusMult(List<LineModbus> modbusList)
        {
            foreach (LineModbus modbusEntry in modbusList)
            {
                if (modbusEntry.HasMult)
                    return true;
            }
            return false;
        }

        // In the DNP3 and Modbus sections, check which entries have mulitple defined
        private void SetupVersionInfo()
        {
            // Only the binary output, binary input and analog input lists are searched. The flag
            // is only ever set to true, never cleared.
            if (AnyIsDnpV2(dnp3BinOut))
                m_HasDnp3v2 = true;
            else if (AnyIsDnpV2(dnp3BinInp))
                m_HasDnp3v2 = true;
            else if (AnyIsDnpV2(dnp3AnaInp))
                m_HasDnp3v2 = true;

            // Only the input and holding register lists are searched for entries with a multiple.
            if (AnyHasModbusMult(modbusInputRegs))
            {
                m_HasModbusMult = true;
            }
            else if (AnyHasModbusMult(modbusHoldingRegs))
            {
                m_HasModbusMult = true;
            }
        }

        /// <summary>
        /// This extension list must stay in step with PrinoroFile's constructor. An extension accepted
        /// here but not there would load as FT_UNKNOWN and show "Not Handled".
        /// </summary>
        public PrinoroFileSet(string SrcFolder)
        {
            // Only the supported file types are kept from the folder
            List<String> fList = new List<string>(Directory.GetFiles(SrcFolder));

            // Removes unsupported names in place. n advances only when an entry is kept, because
            // RemoveAt shifts the next entry into slot n. Names are lowercased first, so ".CMD" is
            // accepted.
            int n = 0;
            while (n < fList.Count)
            {
                String FileName = fList[n].ToLower();

                if (FileName.EndsWith(".2.dnp3"))
                    n++;
                else if (FileName.EndsWith(".cmd"))
                    n++;
                else if (FileName.EndsWith(".2.evt"))
                    n++;
                else if (FileName.EndsWith(".2.i01"))
                    n++;
                else if (FileName.EndsWith(".idr"))
                    n++;
                else if (FileName.EndsWith(".modbus"))
                    n++;
                else
                    fList.RemoveAt(n);
            }

            foreach (string FileName in fList)
            {
                // Each PrinoroFile reads and parses its file in its constructor. A read error is
                // shown there in a message box, and the file is still added here with whatever
                // lines were read.
                PrinoroFile f = new PrinoroFile(FileName);
                FileList.Add(f);

                if (f.Type == PrinoroFile.FileType.FT_DNP3)
                {
                    HasDnp3 = true;
                    foreach (LineBlankComment Line in f.Lines)
                    {
                        // Only parsed point lines go into the lists; blank and comment lines stay
                        // only in the file.
                        if (Line is LineDnp)
                            InitDnp3Lists((LineDnp)Line);
                    }
                }
                else if (f.Type == PrinoroFile.FileType.FT_EVT)
                {
                    Has103 = true;
                    foreach (LineBlankComment Line in f.Lines)
                    {
                        if (Line is LineEvt)
                            i103events.Add((LineEvt)Line);
                    }
                }
                else if (f.Type == PrinoroFile.FileType.FT_MODBUS)
                {
                    HasModbus = true;
                    foreach (LineBlankComment Line in f.Lines)
                    {
                        if (Line is LineModbus)
                            InitModbusLists((LineModbus)Line);
                    }
                }
                else if (f.Type == PrinoroFile.FileType.FT_I101)
                {
                    Has101 = true;
                    foreach (LineBlankComment Line in f.Lines)
                    {
                        if (Line is LineI01)
                            i101events.Add((LineI01)Line);
                    }
                    // This walks every 101 event gathered so far, including those from earlier 101
                    // files, so their options are added again for each later 101 file;
                    // RemoveDuplicates then collapses the repeats.
                    foreach (LineI01 Line in i101events)
                    {
                        MeasTypes.AddRange(Line.OptMeasurand);
                        CmdTypes.AddRange(Line.OptCommand);
                    }
                    RemoveDuplicates(MeasTypes);
                    RemoveDuplicates(CmdTypes);
                }
            }
            // set up version info
            SetupVersionInfo();
        }

        /// <summary>
        /// Sets FUN & INF of all Common protocols to be the same as the IEC103 element that has changed.
        /// </summary>
        /// <param name="evt103"></param>
        /// <param name="evt"></param>
        private void UpdateCommonIecPointsToFile(PrinoroFile evt103, LineEvt evt)
        {
            // Every line of every file other than the event file is handed the event's key, FUN
            // and INF through UpdateFunInf. The event file is recognised by reference.
            foreach (PrinoroFile file in this.FileList)
            {
                if (file != evt103)
                {
                    foreach (LineBlankComment inputLine in file.Lines)
                    {
                        inputLine.UpdateFunInf(evt.KeyIec103, evt.FUN, evt.INF);
                    }
                }
            }
        }

        // As the 103 list should be the master, all elements might have changed, so update all at 
        // one time if required
        private void UpdateCommonIecPoints()
        {
            // Only the first event file in FileList is used as the source; with no event file
            // nothing changes. Each of its event lines triggers a pass over all lines of the other
            // files, so the work grows with event count times total lines.
            PrinoroFile evt103 = null;
            foreach (PrinoroFile f in FileList)
            {
                if (f.Type == PrinoroFile.FileType.FT_EVT)
                {
                    evt103 = f;
                    break;
                }
            }
            if (evt103 != null)
            {
                foreach (LineBlankComment Line in evt103.Lines)
                {
                    if (Line is LineEvt)
                        UpdateCommonIecPointsToFile(evt103, (LineEvt)Line);
                }
            }
        }

        /// <summary>
        /// Enables/Disables all lines in the given source
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="IsEnabled"></param>
        public void DoEnableAll(System.Collections.IEnumerable Source, bool IsEnabled)
        {
            // Each item in Source is cast to LineBlankComment by the foreach, so every item must
            // be one or a subclass.
            foreach (LineBlankComment Line in Source)
                Line.IsEnabled = IsEnabled;
        }

        private bool CheckForDuplicates103(List<LineEvt> pts103)
        {
            // Compares every pair whether enabled or not, unlike the DNP3, Modbus and 101 checks.
            // It stops and reports at the first pair with equal FUN and INF.
            for (int n = 0; n < pts103.Count - 1; n++)
            {
                for (int m = n + 1; m < pts103.Count; m++)
                {
                    if (pts103[n].FUN == pts103[m].FUN &&
                        pts103[n].INF == pts103[m].INF)
                    {
                        System.Windows.MessageBox.Show("103 FUN & INF Numbers Cannot Be Equal\r\n\r\n" + pts103[n].Name + "==" + pts103[m].Name,
                            "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return true;
                    }
                }
            }
            return false;
        }
        private bool CheckForDuplicatesDNP3(List<LineDnp> ptsdnp3)
        {
            // Disabled points are skipped on both sides, so two points may share a number if one
            // is disabled. Only the first clash is reported.
            for (int n = 0; n < ptsdnp3.Count - 1; n++)
            {
                if (ptsdnp3[n].IsEnabled)
                {
                    for (int m = n + 1; m < ptsdnp3.Count; m++)
                    {
                        if (ptsdnp3[m].IsEnabled && ptsdnp3[n].PointNum == ptsdnp3[m].PointNum)
                        {
                            System.Windows.MessageBox.Show("DNP3 Point Numbers Cannot Be Equal\r\n\r\n" + ptsdnp3[n].Name + "==" + ptsdnp3[m].Name,
                                "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        private bool CheckForDuplicatesMODBUS(List<LineModbus> ptsMODBUS, bool IsSizeValid)
        {
            for (int n = 0; n < ptsMODBUS.Count - 1; n++)
            {
                if (ptsMODBUS[n].IsEnabled)
                {
                    // maxAdd is the last address taken by entry n. With IsSizeValid the span comes
                    // from MODBUS_IR_SIZES at the entry's InstIndex; e.g. if that size is 2 and
                    // the address is 30005, n covers 30005 to 30006. Without it, each entry takes
                    // one address.
                    int maxAdd;
                    if (IsSizeValid)
                    {
                        maxAdd = ptsMODBUS[n].Address + UsefulGlobals.MODBUS_IR_SIZES[ptsMODBUS[n].InstIndex] - 1;
                    }
                    else
                    {
                        maxAdd = ptsMODBUS[n].Address;
                    }

                    // Spans [a1,e1] and [a2,e2] overlap when a1 <= e2 and a2 <= e1. E.g. n at
                    // 30005 to 30006 and m at 30006 clash, since 30005 <= m's end and 30006 <=
                    // 30006.
                    for (int m = n + 1; m < ptsMODBUS.Count; m++)
                    {
                        // checks to see whether the two addresses over lay with one another.
                        if (ptsMODBUS[m].IsEnabled &&
                            ptsMODBUS[n].Address <= (IsSizeValid ? ptsMODBUS[m].Address + UsefulGlobals.MODBUS_IR_SIZES[ptsMODBUS[m].InstIndex] - 1 : ptsMODBUS[m].Address) &&
                            ptsMODBUS[m].Address <= maxAdd)
                        {
                            System.Windows.MessageBox.Show("MODBUS Address Numbers Cannot Be Equal or overlap\r\n\r\n" + ptsMODBUS[n].Name + "==" + ptsMODBUS[m].Name,
                                "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        private bool CheckForDuplicates101(List<LineI01> pts101)
        {
            for (int n = 0; n < pts101.Count - 1; n++)
            {
                if (pts101[n].IsEnabled)
                {
                    for (int m = n + 1; m < pts101.Count; m++)
                    {
                        if (pts101[m].IsEnabled && pts101[n].IOA == pts101[m].IOA)
                        {
                            System.Windows.MessageBox.Show("101 IOA Numbers Cannot Be Equal\r\n\r\n" + pts101[n].Name + "==" + pts101[m].Name,
                                "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        private bool CheckForDuplicates()
        {
            // Lists are checked in a fixed order and the first failure stops the rest, so at most
            // one error box appears per save.
            if (CheckForDuplicates103(i103events))
                return true;
            if (CheckForDuplicatesDNP3(dnp3BinOut))
                return true;
            if (CheckForDuplicatesDNP3(dnp3BinInp))
                return true;
            if (CheckForDuplicatesDNP3(dnp3AnaInp))
                return true;
            if (CheckForDuplicatesDNP3(dnp3DblInp))
                return true;
            if (CheckForDuplicatesDNP3(dnp3Countr))
                return true;
            if (CheckForDuplicatesMODBUS(modbusCoils, false))
                return true;
            if (CheckForDuplicatesMODBUS(modbusInputs, false))
                return true;
            if (CheckForDuplicatesMODBUS(modbusInputRegs, true))
                return true;
            if (CheckForDuplicatesMODBUS(modbusHoldingRegs, true))
                return true;
            if (CheckForDuplicates101(i101events))
                return true;
            return false;
        }

        private bool OutOfRangeModbus(List<LineModbus> ptsMODBUS, ushort Min, ushort Max, string Type)
        {
            foreach (LineModbus modbusEntry in ptsMODBUS)
            {
                // Both bounds are excluded: with Min 10000 and Max 20000, addresses 10000 and
                // 20000 fail and 10001 passes. Every entry is checked, enabled or not, and the
                // first bad one ends the scan.
                if (Min >= modbusEntry.Address || modbusEntry.Address >= Max)
                {
                    string ErrorMsg = "MODBUS Address Must Be In Range " + Min + " < a < " + Max;
                    System.Windows.MessageBox.Show(ErrorMsg, "Error in Address of " + Type + " '" + modbusEntry.Name + "'",
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return true;
                }
            }
            return false;
        }
        private bool OutOfRange()
        {
            bool bRetVal = true;

            // Nested so that each list is checked only if the earlier ones pass; true means some
            // address is out of range.
            if (OutOfRangeModbus(modbusCoils, 0, 10000, "Coil") == false)
            {
                if (OutOfRangeModbus(modbusInputs, 10000, 20000, "Input") == false)
                {
                    if (OutOfRangeModbus(modbusInputRegs, 30000, 40000, "Input Register") == false)
                    {
                        if (OutOfRangeModbus(modbusHoldingRegs, 40000, 50000, "Holding Register") == false)
                        {
                            bRetVal = false;
                        }
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Returns true only when validation passed and the files were written.
        /// </summary>
        public bool WriteFileSet(bool ManagerMode)
        {
            // As the 103 list should be the master, all elements might have changed, so update all at 
            // one time if required
            UpdateCommonIecPoints();

            // By this point the FUN and INF propagation has already changed lines in memory, even
            // if validation fails and nothing is written. PrinoroFile.WriteFile skips sources
            // whose names end in ".bak".
            if ((OutOfRange() == false) && (CheckForDuplicates() == false))
            {
                foreach (PrinoroFile file in FileList)
                    file.WriteFile(ManagerMode);

                // Clears flags on every line, including lines in files whose content matched and
                // was not rewritten, so HasChanged is false until the next edit.
                ClearHasChanged();

                return true;
            }
            return false;
        }

        public void PrintItem(object item, List<string> Titles, Grid grd)
        {
            // Tests the types in order; any other item shows a message and nothing is printed.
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

        public List<string> GetUploadFileList()
        {
            // The folder comes from the first loaded file, so at least one file must be loaded;
            // with none, FileList[0] throws ArgumentOutOfRangeException.
            List<string> uploadFileNames = new List<string>();

            // Get the Bootup information which is currentl in the data directory
            string sourceFolder = Path.GetDirectoryName(FileList[0].FileName);
            DirectoryInfo d = new DirectoryInfo(sourceFolder);
            // Files matching "cfg-*.inf" are listed first, then each loaded file's path as passed
            // to its constructor.
            FileInfo[] Files_inf = d.GetFiles("cfg-*.inf");

            foreach (FileInfo file in Files_inf)
            {
                uploadFileNames.Add(file.FullName);
            }

            // add all our config file for the current data set.
            foreach (PrinoroFile file in FileList)
            {
                uploadFileNames.Add(file.FileName);
            }


            return uploadFileNames;
        }

        /// <summary>
        /// Set by the constructor when a file of this type loads; never reset.
        /// </summary>
        public bool HasDnp3 = false;
        public int Count { get { return FileList.Count; } }
        public bool HasDnpDoubleBits
        {
            get
            {
                // True when at least one double-bit input was loaded.
                if (dnp3DblInp.Count > 0)
                    return true;
                return false;
            }
        }
        public bool HasDnpCounters
        {
            get
            {
                if (dnp3Countr.Count > 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Set only by SetupVersionInfo during construction.
        /// </summary>
        bool m_HasDnp3v2 = false;
        public bool IsDnpV2 { get { return m_HasDnp3v2; } }

        public bool HasModbus = false;

        bool m_HasModbusMult = false;
        public bool IsModbusV2 { get { return m_HasModbusMult; } }

        public bool Has101 = false;
        public bool Has103 = false;

        /// <summary>
        /// Resets every line, comment lines included, and always returns false.
        /// </summary>
        public bool ClearHasChanged()
        {
            foreach (PrinoroFile file in this.FileList)
            {
                foreach (LineBlankComment inputLine in file.Lines)
                {
                    inputLine.HasChanged = false;
                }
            }
            return false;
        }
        /// <summary>
        /// Stops at the first changed line found.
        /// </summary>
        public bool HasChanged()
        {
            foreach (PrinoroFile file in this.FileList)
            {
                foreach (LineBlankComment inputLine in file.Lines)
                {
                    if (inputLine.HasChanged)
                        return true;
                }
            }
            return false;
        }
    }
}
