/*
 * Builds a COMFEDE XML document from records read off a device through a Class103 object, and
 * saves that device's waveform files to disk. DownloadComfedeFull creates an empty document and
 * asks each Download...Section method for one Log element: event, general interrogation,
 * spontaneous annunciation, trip and statistics. It appends the logs that were built, then
 * LinkWaveformsWithTrips writes waveform file names into the trip and event logs. The Create...
 * helpers turn raw records into Entry and EntryData elements and share one entry-id counter, so
 * ids keep counting across every log built since the last reset. A Location element, taken from an
 * existing document or built from the device's system info, is added to each log, and progress is
 * reported through ProgressUpdateEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace Fenlelio.Comms
{
    /// <summary>
    /// Holds one document and the Class103 link it reads from; the section builders also share the
    /// cached Location element and the running entry-id counter, so calls on one instance affect
    /// each other.
    /// </summary>
    public class ComfedeDocument
    {        
        public delegate void ProgressUpdateEventHandle(object Sender, CommsProgressEventArgs EventArgs);
        /// <summary>
        /// Handlers get a CommsProgressEventArgs whose total is set when a download starts and
        /// whose Done count rises by one per step; DownloadComfedeFull and DownloadWaveforms finish
        /// with a fresh args object whose total is zero.
        /// </summary>
        public event ProgressUpdateEventHandle ProgressUpdateEvent;

        /// <summary>
        /// Device link that every Download method and the location lookup call through.
        /// </summary>
        private Class103 m_Obj103 = null;
        private XDocument m_Document = null;
        /// <summary>
        /// Next entryId to assign; each Create...Log loop advances it once per entry, and only the
        /// constructor and DownloadComfedeFull set it back to 1.
        /// </summary>
        private uint m_CurEventId = 1;
        /// <summary>
        /// Cached Location element; it stays null if the device's system info could not be read,
        /// and the sections are then built without a Location.
        /// </summary>
        private XElement m_LocationNode = null;
        /// <summary>
        /// Retries building the Location element while it is still null, so a read after a failed
        /// first attempt asks the device again.
        /// </summary>
        public XElement LocationNode { 
            get {
                if (m_LocationNode == null)
                {
                    m_LocationNode = CreateLocationNode();
                }

                return m_LocationNode;
            }
        }

        /// <summary>
        /// Replacing the document here leaves m_LocationNode as it was; the Location is not re-read
        /// from the new document.
        /// </summary>
        public XDocument ComfedeXmlDocument 
        {
            get { return m_Document; }
            set { m_Document = value; }
        }

        /// <summary>
        /// Default namespace of every element this class creates and of every lookup it does;
        /// FindLog and LinkWaveformsWithTrips match no element in another namespace.
        /// </summary>
        private static readonly XNamespace m_xmlns = "http://www.pes-psrc.org/Subcommittee/H/COMFEDE";
        /// <summary>
        /// Used only for the IEDNameplate element inside Location; the root declares it under the
        /// sch prefix.
        /// </summary>
        private static readonly XNamespace m_sch = "http://www.pes-psrc.org/Subcommittee/H/CommonTypes";

        /// <summary>
        /// When ComfedeDoc is given, its first Location element is reused; otherwise, or when it
        /// has none, the constructor requests system info from the device at once.
        /// </summary>
        public ComfedeDocument(Class103 Obj103, XDocument ComfedeDoc = null)
        {
            m_Obj103 = Obj103;
            m_CurEventId = 1;
            m_Document = ComfedeDoc;
            m_LocationNode = CreateLocationNode();
        }

        /// <summary>
        /// Rebuilds the whole document from the device in a fixed order, stores it in m_Document
        /// and returns it. Progress has seven steps: the empty document, the five sections and the
        /// waveform linking. A section whose download failed comes back null, and XContainer.Add
        /// ignores null, so the document then lacks that Log. The trip log is added to the root
        /// before LinkWaveformsWithTrips runs, because that method reaches the event log through
        /// the trip log's parent.
        /// </summary>
        public XDocument DownloadComfedeFull()
        {
            // Restarting the counter makes the new document number its entries from 000001.
            m_CurEventId = 1;
            m_Document = null;
            CommsProgressEventArgs Progress = new CommsProgressEventArgs(7);

            OnProgressUpdateEvent(Progress);

            m_Document = GetEmptyComfedeDocument();

            IncrementProgress(Progress);

            XElement EventLog = DownloadEventLogSection();
            m_Document.Root.Add(EventLog);

            IncrementProgress(Progress);

            XElement GeneralInterrogation = DownloadGeneralInterrogationLogSection();
            m_Document.Root.Add(GeneralInterrogation);

            IncrementProgress(Progress);

            XElement SpontaneousAnnunciation = DownloadSpontaneousAnnunciationLogSection();
            m_Document.Root.Add(SpontaneousAnnunciation);

            IncrementProgress(Progress);

            XElement TripLog = DownloadTripLogSection();
            m_Document.Root.Add(TripLog);

            IncrementProgress(Progress);

            XElement StatisticsLog = DownloadStatisticsLogSection();
            m_Document.Root.Add(StatisticsLog);

            IncrementProgress(Progress);

            LinkWaveformsWithTrips(TripLog);

            IncrementProgress(Progress);

            ResetProgress();

            return m_Document;
        }

        /// <summary>
        /// Returns a new document without touching m_Document: an XML declaration, an
        /// xml-stylesheet processing instruction pointing at COMFEDE.xslt, and an empty COMFEDE
        /// root in the default namespace with the sch prefix declared.
        /// </summary>
        public XDocument GetEmptyComfedeDocument()
        {
            XDocument Document = new XDocument(
                                    new XDeclaration("1.0", "UTF-8", ""));

            Document.Add(new XProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"COMFEDE.xslt\""));

            Document.Add(
                new XElement(m_xmlns + "COMFEDE",
                    new XAttribute(XNamespace.Xmlns + "sch", "http://www.pes-psrc.org/Subcommittee/H/CommonTypes")
                ));

            return Document;
        }

        /// <summary>
        /// These getters search the current m_Document by logName and return null when there is no
        /// document or no Log with that name; they never contact the device.
        /// </summary>
        public XElement GetEventLogSection()
        {
            return FindLog("Event Log");        
        }

        public XElement GetGeneralInterrogationLogSection()
        {
            return FindLog("General Interrogation");
        }

        public XElement GetSpontaneousAnnunciationLogSection()
        {
            return FindLog("Spontaneous Annunciation");
        }

        public XElement GetTripLogSection()
        {
            return FindLog("Trip Log");
        }

        public XElement GetStatisticsLogSection()
        {
            return FindLog("Statistics");
        }

        /// <summary>
        /// Needs both the event descriptions and the event list. The two command results are
        /// combined with a bitwise AND, and the log is built only when that combined value equals
        /// Success and both lists are non-null; otherwise null is returned.
        /// </summary>
        public XElement DownloadEventLogSection()
        {
            XElement EventLog = null;
            List<EventState> Events = null;
            List<EventDescription> EventDescriptions = null;
            Class103.eCommandResult Result = m_Obj103.GetInformationAboutEvents(out EventDescriptions);
            Result &= m_Obj103.GetEvents(out Events);
             
            if (Result == Class103.eCommandResult.Success 
                && EventDescriptions != null && Events != null)
            {
                EventLog = CreateEventLog(Events, EventDescriptions);
                // The Create helpers leave logName empty, so the section name is set here.
                SetLogName(EventLog, "Event Log");
                // Once the location element has a parent, LINQ to XML adds a copy of it, so each
                // section carries its own Location; a null location adds nothing.
                EventLog.Add(m_LocationNode);
            }

            return EventLog;
        }

        /// <summary>
        /// Same pattern as the event log, but the entries come from a general interrogation and
        /// carry the reported value instead of a raised or cleared state.
        /// </summary>
        public XElement DownloadGeneralInterrogationLogSection()
        {
            XElement GeneralInterrogationLog = null;
            List<ExtendedEventData> ExtendedEvents = null;
            List<EventDescription> EventDescriptions = null;
            Class103.eCommandResult Result = m_Obj103.PerformGeneralInterrogation(out ExtendedEvents);
            Result &= m_Obj103.GetInformationAboutEvents(out EventDescriptions);

            if (Result == Class103.eCommandResult.Success 
                && ExtendedEvents != null && EventDescriptions != null)
            {
                GeneralInterrogationLog = CreateExtendedEventLog(ExtendedEvents, EventDescriptions);
                SetLogName(GeneralInterrogationLog, "General Interrogation");
                GeneralInterrogationLog.Add(m_LocationNode);
            }

            return GeneralInterrogationLog;
        }

        /// <summary>
        /// Events come from SpontaneousEventListener's collected list instead of a device request;
        /// only the descriptions are fetched from the device.
        /// </summary>
        public XElement DownloadSpontaneousAnnunciationLogSection()
        {
            XElement SpontaneousAnnunciationLog = null;
            List<ExtendedEventData> ExtendedEvents = SpontaneousEventListener.GetEvents().ToList();
            List<EventDescription> EventDescriptions = null;
            Class103.eCommandResult Result = m_Obj103.GetInformationAboutEvents(out EventDescriptions);

            if (Result == Class103.eCommandResult.Success 
                && ExtendedEvents != null && EventDescriptions != null)
            {
                SpontaneousAnnunciationLog = CreateExtendedEventLog(ExtendedEvents, EventDescriptions);
                SetLogName(SpontaneousAnnunciationLog, "Spontaneous Annunciation");
                SpontaneousAnnunciationLog.Add(m_LocationNode);
            }

            return SpontaneousAnnunciationLog;
        }

        /// <summary>
        /// Each string from GetFaults becomes one Entry through FaultRecord; an empty list gives a
        /// Trip Log with no entries rather than null.
        /// </summary>
        public XElement DownloadTripLogSection()
        {
            XElement TripLog = null;
            List<string> Faults = null;
            Class103.eCommandResult Result = m_Obj103.GetFaults(out Faults);

            if (Result == Class103.eCommandResult.Success 
                && Faults != null)
            {
                TripLog = CreateTripLog(Faults);
                SetLogName(TripLog, "Trip Log");
                TripLog.Add(m_LocationNode);
            }

            return TripLog;
        }


        /// <summary>
        /// The first string of the data log is not an entry of its own; see CreateStatisticsLog.
        /// </summary>
        public XElement DownloadStatisticsLogSection()
        {
            XElement StatisticsLog = null;
            List<string> Data = null;
            Class103.eCommandResult Result = m_Obj103.GetDataLog(out Data);

            if (Result == Class103.eCommandResult.Success 
                && Data != null)
            {
                StatisticsLog = CreateStatisticsLog(Data);
                SetLogName(StatisticsLog, "Statistics");
                StatisticsLog.Add(m_LocationNode);
            }

            return StatisticsLog;
        }

        /// <summary>
        /// Saves each waveform in the device's data dictionary under FilePath and returns the last
        /// command result. Each waveform gets an extension-less base path and is skipped when its
        /// .cfg and .dat files both already exist. The loop stops at the first failed download and
        /// returns that failure, and the progress reset is sent either way. If the dictionary read
        /// fails, no progress total is announced and the failing result is returned.
        /// </summary>
        public Class103.eCommandResult DownloadWaveforms(string FilePath)
        {
            Dictionary<int, string> WaveformsDictionary = null;
            Class103.eCommandResult Result = m_Obj103.GetDataDictionary(out WaveformsDictionary);

            if (Result == Class103.eCommandResult.Success
                && WaveformsDictionary != null)
            {
                // One progress step per dictionary entry, counted whether the file was downloaded
                // or skipped.
                CommsProgressEventArgs Progress = new CommsProgressEventArgs(WaveformsDictionary.Count);

                OnProgressUpdateEvent(Progress);

                foreach (KeyValuePair<int, string> Waveform in WaveformsDictionary)
                {
                    string RawFileName = GetWaveformFileName(Waveform.Value);

                    string DiskFilePath = Path.Combine(FilePath, RawFileName);

                    // GetWaveformFileName leaves no path separators in the name, so this only
                    // creates FilePath when it is missing.
                    Directory.CreateDirectory(Path.GetDirectoryName(DiskFilePath));

                    if (CheckIfWaveformFileAlreadyDownloaded(DiskFilePath) == false)
                    {
                        Result = m_Obj103.DownloadWaveform(Waveform.Key, DiskFilePath);

                        if (Result != Class103.eCommandResult.Success)
                            break;
                    }

                    IncrementProgress(Progress);
                }
            }

            ResetProgress();

            return Result;
        }

        /// <summary>
        /// For each waveform, takes its trigger time from its name and writes file names in two
        /// places. In the trip log, the entry whose timeOfEntry equals that time plus 5 ms gets its
        /// cfg and dat ComtradeFileName values set. In the sibling Event Log, each entry stamped
        /// with the exact trigger time and named "Trigger Storage" gets a new PayloadData holding
        /// both names. For example, a waveform stamped at ...:30.400 matches a trip entry at
        /// ...:30.405.
        /// </summary>
        public void LinkWaveformsWithTrips(XElement TripLog)
        {
            Dictionary<int, string> WaveformsDictionary = null;
            Class103.eCommandResult Result = m_Obj103.GetDataDictionary(out WaveformsDictionary);

            if (Result == Class103.eCommandResult.Success 
                && WaveformsDictionary != null && TripLog != null)
            {
                foreach (KeyValuePair<int, string> Waveform in WaveformsDictionary)
                {
                    DateTime WaveformTimeStamp = GetWaveformTimeStamp(Waveform.Value);
                    // The trip time is compared as text in the format CreateFaultNode writes, so
                    // only an exact millisecond match counts.
                    DateTime FaultTimeStamp = WaveformTimeStamp + new TimeSpan(0, 0, 0, 0, 5);
                    string WaveformFileName = GetWaveformFileName(Waveform.Value);

                    IEnumerable<XElement> EventElements = from x in TripLog.Elements(m_xmlns + "Entry")
                                                          where x.Attribute("timeOfEntry").Value == FaultTimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff")
                                                          select x;

                    // Only the first matching trip entry is updated. The Where/First chain stops
                    // at the first EntryData with faultTrigger="true", and CreateFaultNode puts
                    // that element first. That order matters because the value EntryData elements
                    // after it carry no faultTrigger attribute.
                    if (EventElements != null && EventElements.Count() != 0)
                    {
                        XElement FirstEvent = EventElements.First();
                        XElement PayloadElement = FirstEvent.Elements(m_xmlns + "EntryData")
                                                    .Where(x => x.Attribute("faultTrigger").Value == "true")
                                                    .First()
                                                    .Element(m_xmlns + "PayloadData");

                        XElement CFGFile = PayloadElement.Elements(m_xmlns + "ComtradeFileName")
                                                    .Where(x => x.Attribute("ext").Value == "cfg")
                                                    .First();

                        XElement DATFile = PayloadElement.Elements(m_xmlns + "ComtradeFileName")
                                                    .Where(x => x.Attribute("ext").Value == "dat")
                                                    .First();

                        // These fill the empty slots CreateFaultNode left; the names get
                        // upper-case extensions.
                        CFGFile.Value = WaveformFileName + ".CFG";
                        DATFile.Value = WaveformFileName + ".DAT";
                    }

                    // Looked up again for every waveform; it must be a Log named "Event Log" under
                    // the same parent as the trip log.
                    XElement EventLog = TripLog.Parent.Elements(m_xmlns + "Log")
                                        .Where(x => x.Attribute("logName").Value == "Event Log").FirstOrDefault();

                    if (EventLog != null)
                    {
                        IEnumerable<XElement> EventLogEntries = EventLog.Elements(m_xmlns + "Entry");

                        foreach (XElement EventLogEntry in EventLogEntries)
                        {
                            // The t text is parsed back to a DateTime, so this is a comparison of
                            // time values, not text, and it must equal the waveform time exactly,
                            // without the 5 ms offset used for trips.
                            if (DateTime.Parse(EventLogEntry.Element(m_xmlns + "EntryData").Attribute("t").Value) == WaveformTimeStamp
                                && EventLogEntry.Element(m_xmlns + "EntryData").Element(m_xmlns + "DataRef").Value == "Trigger Storage")
                            {
                                XElement Payload = EventLogEntry.Element(m_xmlns + "EntryData");
                                Payload.Add(new XElement(m_xmlns + "PayloadData",
                                                            new XElement(m_xmlns + "ComtradeFileName",
                                                                new XAttribute("ext", "cfg"), WaveformFileName + ".CFG"),
                                                            new XElement(m_xmlns + "ComtradeFileName",
                                                                new XAttribute("ext", "dat"), WaveformFileName + ".DAT")
                                                        ));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first Log anywhere in the document with the given logName, or null; each Log
        /// it passes must have a logName attribute, as every log built here does.
        /// </summary>
        private XElement FindLog(string LogName)
        {
            XElement Log = null;

            if (m_Document != null && m_Document.Root != null)
            {
                Log = m_Document.Descendants(m_xmlns + "Log").FirstOrDefault(L => L.Attribute("logName").Value == LogName);
            }

            return Log;
        }
                
        #region "Event Handlers and Event Raisers"

        /// <summary>
        /// Nothing is raised when no handler is attached.
        /// </summary>
        private void OnProgressUpdateEvent(CommsProgressEventArgs EventArgs)
        {
            if (ProgressUpdateEvent != null)
                ProgressUpdateEvent(this, EventArgs);
        }

        #endregion

        #region "Helper Methods"

        /// <summary>
        /// Signals completion with a new args object whose total is zero instead of reusing the
        /// running one.
        /// </summary>
        private void ResetProgress()
        {
            OnProgressUpdateEvent(new CommsProgressEventArgs(0));
        }

        /// <summary>
        /// Changes the shared args object and raises the event with that same instance, so handlers
        /// see the running count.
        /// </summary>
        private void IncrementProgress(CommsProgressEventArgs Progress)
        {
            Progress.Done += 1;
            OnProgressUpdateEvent(Progress);
        }

        /// <summary>
        /// Builds one Entry per EventState, in list order, each with a single EntryData whose t is
        /// the event time. The matching description text is used when one has the event's FUN and
        /// INF. Otherwise the two numbers are joined: FUN 160 and INF 4 give "160, 4". logName
        /// starts empty and is set by the caller.
        /// </summary>
        private XElement CreateEventLog(IList<EventState> Events, IList<EventDescription> Descriptions)
        {
            XElement EventLog = new XElement(m_xmlns + "Log", 
                                    new XAttribute("logName", ""),
                                    new XAttribute("version", "2010"),
                                    new XAttribute("revision", "A"));

            // The counter advances in the loop header after each entry, so the next section
            // continues from where this one stopped.
            for(int i = 0; i < Events.Count; i++, m_CurEventId++)
            {
                EventState Event = Events[i];
                EventDescription Desc = FindEventDescription(Descriptions, Event);

                XElement EventEntry = new XElement(m_xmlns + "Entry", 
                                        new XAttribute("entryId",
                                            m_CurEventId.ToString().PadLeft(6, '0')));

                string TimeStamp = GetEventTimeStamp(Event);

                XElement EventData = new XElement(m_xmlns + "EntryData",
                                        new XAttribute("t", TimeStamp),
                                        new XAttribute("eventType", "SysEvent"));
                
                XElement DataRef = new XElement(m_xmlns + "DataRef");
                // String concatenation binds tighter than ?:, so the fallback is the whole "FUN,
                // INF" text.
                DataRef.Value = (Desc != null) ? Desc.Description : Event.FUN
                                                + ", " + Event.INF;
                EventData.Add(DataRef);

                XElement Val = new XElement(m_xmlns + "Val");
                // Only State 1 is written as "Cleared"; every other value, 0 or 2 alike, is
                // written as "Raised".
                Val.Value = (Event.State == 1 ? "Cleared" : "Raised");
                EventData.Add(Val);

                EventEntry.Add(EventData);
                EventLog.Add(EventEntry);
            }

            return EventLog;
        }

        /// <summary>
        /// Same shape as CreateEventLog, but Val holds the event's own value text and the time
        /// comes from GetExtendedEventTimeStamp.
        /// </summary>
        private XElement CreateExtendedEventLog(IList<ExtendedEventData> Events, List<EventDescription> Descriptions)
        {
            XElement EventLog = new XElement(m_xmlns + "Log",
                                    new XAttribute("logName", ""),
                                    new XAttribute("version", "2010"),
                                    new XAttribute("revision", "A"));

            for (int i = 0; i < Events.Count; i++, m_CurEventId++)
            {
                ExtendedEventData Event = Events[i];
                EventDescription Desc = FindExtentendedEventDescription(Descriptions, Event);

                XElement EventEntry = new XElement(m_xmlns + "Entry",
                                        new XAttribute("entryId",
                                            m_CurEventId.ToString().PadLeft(6, '0')));

                string TimeStamp = GetExtendedEventTimeStamp(Event);

                XElement EventData = new XElement(m_xmlns + "EntryData",
                                        new XAttribute("t", TimeStamp),
                                        new XAttribute("eventType", "SysEvent"));

                XElement DataRef = new XElement(m_xmlns + "DataRef");
                DataRef.Value = (Desc != null) ? Desc.Description : Event.FUN
                                                + ", " + Event.INF;
                EventData.Add(DataRef);

                XElement Val = new XElement(m_xmlns + "Val");
                Val.Value = Event.Value;
                EventData.Add(Val);

                EventEntry.Add(EventData);
                EventLog.Add(EventEntry);
            }

            return EventLog;
        }

        /// <summary>
        /// Each fault string is parsed by FaultRecord, and CreateFaultNode reads m_CurEventId
        /// before the loop header advances it.
        /// </summary>
        private XElement CreateTripLog(IList<string> Faults)
        {
            XElement TripLog = new XElement(m_xmlns + "Log",
                                    new XAttribute("logName", ""),
                                    new XAttribute("version", "2010"),
                                    new XAttribute("revision", "A"));

            for (int i = 0; i < Faults.Count; i++, m_CurEventId++)
            {
                FaultRecord Fault = new FaultRecord(Faults[i]);
                XElement FaultNode = CreateFaultNode(Fault);
                TripLog.Add(FaultNode);
            }
            
            return TripLog;
        }

        /// <summary>
        /// DataLog[0] is passed along with every later row to DataRecordLog. A list of n strings
        /// therefore gives n - 1 entries, and a list holding one string gives an empty log.
        /// </summary>
        private XElement CreateStatisticsLog(IList<string> DataLog)
        {
            XElement StatisticsLog = new XElement(m_xmlns + "Log",
                                    new XAttribute("logName", "Statistics"),
                                    new XAttribute("version", "2010"),
                                    new XAttribute("revision", "A"));

            for (int i = 1; i < DataLog.Count; i++, m_CurEventId++)
            {
                DataRecordLog RecordLog = new DataRecordLog(DataLog[i], DataLog[0]);
                XElement StatNode = CreateStatNode(RecordLog);
                StatisticsLog.Add(StatNode);
            }

            return StatisticsLog;
        }

        /// <summary>
        /// One EntryData per named value, each stamped with the entry time and given a unit chosen
        /// from the value's name by UnitLookUp.
        /// </summary>
        private XElement CreateStatNode(DataRecordLog Log)
        {
            string TimeStamp = GetDataTimeStamp(Log);

            XElement StatEntry = new XElement(m_xmlns + "Entry",
                                    new XAttribute("entryId", m_CurEventId.ToString().PadLeft(6, '0')),
                                    new XAttribute("timeOfEntry", TimeStamp));

            foreach(KeyValuePair<string, float> Data in Log.Data)
            {
                StatEntry.Add(CreateEntryDataNode(Data.Value, Data.Key, UnitLookUp(Data.Key), TimeStamp));
            }

            return StatEntry;
        }

        /// <summary>
        /// The first EntryData marks the fault: its value is the fault number followed by " - ON"
        /// and it carries faultTrigger="true". It also holds a PayloadData with empty cfg and dat
        /// ComtradeFileName slots and the settings group; LinkWaveformsWithTrips fills the slots
        /// later. The fault's measured values follow as further EntryData elements.
        /// </summary>
        private XElement CreateFaultNode(FaultRecord Fault)
        {
            string TimeStamp = GetFaultTimeStamp(Fault);

            XElement FaultEntry = new XElement(m_xmlns + "Entry",
                                    new XAttribute("entryId", m_CurEventId.ToString().PadLeft(6, '0')),
                                    new XAttribute("timeOfEntry", TimeStamp));

            XElement FaultEvent = CreateEntryDataNode(Fault.FaultNumber, "Fault Event", " - ON", TimeStamp);
            FaultEvent.Add(new XAttribute("faultTrigger", "true"));

            // Payload is the same element as FaultEvent, not a child of it.
            XElement Payload = FaultEvent;
            Payload.Add(new XElement(m_xmlns + "PayloadData", 
                            new XElement(m_xmlns + "ComtradeFileName", new XAttribute("ext", "cfg")),
                            new XElement(m_xmlns + "ComtradeFileName", new XAttribute("ext", "dat")),
                            new XAttribute("sGroup", Fault.SettingsGroup)));

            FaultEntry.Add(FaultEvent);

            foreach (KeyValuePair<string, ValueAndUnit<float>> Val in Fault.Values)
            {
                FaultEntry.Add(CreateEntryDataNode(Val.Value.Value, Val.Key, Val.Value.Unit, TimeStamp));
            }

            return FaultEntry;
        }

        /// <summary>
        /// Val is the value's text with the unit appended directly, e.g. 1.25 and "kA" give
        /// "1.25kA"; Value must not be null.
        /// </summary>
        private XElement CreateEntryDataNode(object Value, string Name, string Unit, string TimeStamp)
        {
            XElement EventData = new XElement(m_xmlns + "EntryData",
                                    new XAttribute("t", TimeStamp),
                                    new XAttribute("eventType", "SysEvt"),
                                    new XElement(m_xmlns + "DataRef", Name),
                                    new XElement(m_xmlns + "Val", (Value.ToString() + Unit)));

            return EventData;
        }

        /// <summary>
        /// Prefers a Location already in m_Document, so a loaded document keeps its own; otherwise
        /// it asks the device, which can yield null.
        /// </summary>
        private XElement CreateLocationNode()
        {
            XElement LocationNode = null;

            if(m_Document != null)
            {
                LocationNode = m_Document.Descendants(m_xmlns + "Location").FirstOrDefault();
            }

            if(LocationNode == null)
            {
                LocationNode = DownloadLocationNode();
            }

            return LocationNode;
        }

        /// <summary>
        /// Returns null unless the system info was read. A successful read must contain every key
        /// the two builders use, or the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        private XElement DownloadLocationNode()
        {
            XElement Location = null;
            XElement SystemInfoNode = null;

            Dictionary<string, string> SystemInfo = null;
            Class103.eCommandResult Result = m_Obj103.GetSystemInfo(out SystemInfo);

            if (Result == Class103.eCommandResult.Success
                && SystemInfo != null)
            {
                SystemInfoNode = GetSystemInfoAsComfedeXML(SystemInfo, m_sch);
                Location = GetLocationInfoAsComfedeXML(SystemInfo, m_xmlns);
                // The nameplate sits inside Location but in the sch namespace.
                Location.Add(SystemInfoNode);
            }

            return Location;
        }

        /// <summary>
        /// Takes the first dd/dd/yyyy hh:mm:ss.fff run in the name and parses it with
        /// Convert.ToDateTime, which follows the current culture's day and month order. Without a
        /// match it returns DateTime.MinValue.
        /// </summary>
        private DateTime GetWaveformTimeStamp(string WaveformName)
        {
            DateTime WaveformDate = DateTime.MinValue;

            Regex regex = new Regex(@"\d{2}/\d{2}/\d{4} \d{2}:\d{2}:\d{2}\.\d{3}");

            Match match = regex.Match(WaveformName);

            if(match.Success)
            {
                WaveformDate = Convert.ToDateTime(match.Value);
            }

            return WaveformDate;  
        }

        /// <summary>
        /// Keeps only word characters, dots, @ and hyphens, then removes the dots and the first
        /// character left; a time such as 10:20:30.400 thus becomes 102030400. Something must
        /// remain after filtering, or Substring throws.
        /// </summary>
        private string GetWaveformFileName(string WaveformName)
        {
            string FileName = Regex.Replace(WaveformName, @"[^\w\.@-]", "")
                                    .Replace(".", "")
                                    .Substring(1);

            return FileName;
        }

        /// <summary>
        /// Path is the extension-less base path; both the .cfg and the .dat file must exist for it
        /// to count as downloaded.
        /// </summary>
        private bool CheckIfWaveformFileAlreadyDownloaded(string Path)
        {
            return File.Exists(Path + ".cfg") && File.Exists(Path + ".dat");
        }

        /// <summary>
        /// Attributes are created empty, then overwritten from four system-info entries.
        /// </summary>
        private XElement GetSystemInfoAsComfedeXML(Dictionary<string, string> SystemInfo, XNamespace xmlns)
        {
            XElement SystemInfoNode = new XElement(xmlns + "IEDNameplate",
                                        new XAttribute("name", ""),
                                        new XAttribute("vendor", "Fenlelio"),
                                        new XAttribute("serNum", ""),
                                        new XAttribute("hwRev", ""),
                                        new XAttribute("swRev", ""));

            SystemInfoNode.SetAttributeValue("swRev", SystemInfo["Software Revision"]);
            SystemInfoNode.SetAttributeValue("hwRev", SystemInfo["Firmware Revision"]);
            SystemInfoNode.SetAttributeValue("serNum", SystemInfo["Serial Number"]);
            SystemInfoNode.SetAttributeValue("name", SystemInfo["Relay Type"]);

            return SystemInfoNode;
        }

        /// <summary>
        /// Station and bay names come from the "Circuit Identifier" and "User Information" entries.
        /// </summary>
        private XElement GetLocationInfoAsComfedeXML(Dictionary<string, string> SystemInfo, XNamespace xmlns)
        {
            XElement LocationInfoNode = new XElement(xmlns + "Location",
                                                        new XAttribute("companyName", "Siemens"),
                                                        new XAttribute("companyIdentificationCode", "00"),
                                                        new XAttribute("stationName", SystemInfo["Circuit Identifier"]),
                                                        new XAttribute("bayName", SystemInfo["User Information"]));

            return LocationInfoNode;
        }

        /// <summary>
        /// Returns the first description whose FUN and INF both match, or null; the two overloads
        /// below only unpack the event.
        /// </summary>
        private EventDescription FindEventDescription(IList<EventDescription> EventDescriptions, int FUN, int INF)
        {
            EventDescription EventDescription = EventDescriptions.FirstOrDefault(Desc => 
                                                    Desc.FUN == FUN && Desc.INF == INF);

            return EventDescription;
        }

        private EventDescription FindEventDescription(IList<EventDescription> EventDescriptions, EventState Event)
        {
            EventDescription EventDescription = FindEventDescription(EventDescriptions, Event.FUN, Event.INF);

            return EventDescription;
        }

        private EventDescription FindExtentendedEventDescription(IList<EventDescription> EventDescriptions, ExtendedEventData Event)
        {
            EventDescription EventDescription = FindEventDescription(EventDescriptions, Event.FUN, Event.INF);

            return EventDescription;
        }

        /// <summary>
        /// ms carries seconds and milliseconds together: 12345 gives 12 s and 345 ms. The DateTime
        /// constructor throws when any part is out of range, e.g. ms of 60000 or more.
        /// </summary>
        private string GetEventTimeStamp(EventState Event)
        {
            DateTime EventTime = new DateTime(Event.Years, Event.Months, Event.Days,
                                                Event.Hours, Event.Mins, (Event.ms / 1000), (Event.ms % 1000));

            return EventTime.ToString("yyyy-MM-ddTHH:mm:ss.fff");
        }

        /// <summary>
        /// The event gives only a time of day, so the local date at call time is put in front.
        /// Year, month and day are not zero-padded, so month 3 and day 7 give "-3-7T".
        /// </summary>
        private string GetExtendedEventTimeStamp(ExtendedEventData Event)
        {
            string CurrentTime = String.Format("{0}-{1}-{2}T{3}", DateTime.Now.Year, DateTime.Now.Month,
                                                                    DateTime.Now.Day, Event.Time);

            return CurrentTime;
        }

        /// <summary>
        /// Same text format that the trip matching in LinkWaveformsWithTrips compares against.
        /// </summary>
        private string GetFaultTimeStamp(FaultRecord Fault)
        {
            return Fault.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
        }

        private string GetDataTimeStamp(DataRecordLog DataLog)
        {
            return DataLog.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
        }

        /// <summary>
        /// SetAttributeValue replaces the empty logName set when the log was created.
        /// </summary>
        private void SetLogName(XElement LogNode, string Name)
        {
            LogNode.SetAttributeValue("logName", Name);
        }

        /// <summary>
        /// Matches the value name without regard to case, so "IA" gives "kA"; any name not listed,
        /// such as "F", gets an empty unit.
        /// </summary>
        private string UnitLookUp(string Name)
        {
            string Unit = "";

            switch (Name.ToLower())
            {
                case "ia":
                case "ib":
                case "ic":
                case "ig":
                    Unit = "kA";
                    break;
                case "va":
                case "vb":
                case "vc":
                case "vab":
                case "vbc":
                case "vca":
                    Unit = "kV";
                    break;
                case "p (3p)":
                    Unit = "W";
                    break;
                case "q (3p)":
                    Unit = "VAr";
                    break;
            }

            return Unit;
        }

        #endregion
    }
}
