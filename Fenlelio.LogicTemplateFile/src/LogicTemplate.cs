/*
 * Wraps an XML device template whose root is a device element, and reads and writes its per-object
 * logic maxima, its max-ops and max-internals limits, and its sink and source signals. The file
 * constructor loads the XML and reads each of these once, so a malformed template fails at
 * construction with DeviceTemplateException. The parameterless constructor builds an empty
 * document, which AddSignal and the limit setters then fill. Every property queries the shared
 * XmlDocument again through XPath rather than caching, so edits made through XmlDoc show up on the
 * next read. Static helpers wrap these reads with null-tolerant defaults and map names between
 * system and user forms.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Fenlelio.LogicTemplateFile
{
    public class LogicTemplate
    {
        #region Delegates
        #endregion

        #region Constants
        /// <summary>
        /// Values of a logic element's name attribute; MaxTimers and MaxCounters pass the timer and
        /// counter values as keys into LogicMax.
        /// </summary>
        public const string LogicTimer = "timer";
        public const string LogicCounter = "counter";
        public const string LogicInput = "input";
        public const string LogicOutput = "output";
        public const string LogicLatch = "latch";
        public const string LogicAnd = "and";
        public const string LogicOr = "or";
        public const string LogicXor = "xor";
        public const string LogicLabel = "label";
        #endregion

        #region Private constants
        private const string RootNodeName = "device";
        private const string ObjectsName = "objects";
        private const string LimitsName = "limits";
        private const string LimitsMaxOpsName = "max-ops";
        private const string LimitsMaxInternalsName = "max-internals";
        private const string LogicName = "logic";
        private const string LogicNameAttribute = "name";
        private const string LogicMaxName = "max";
        private const string SignalsName = "signals";
        private const string SignalName = "signal";
        private const string SystemNodeName = "system";
        private const string UserNodeName = "user";
        private const string GroupNameName = "group";
        private const string IOTypeAttributeName = "type";
        private const string IOTypeSink = "sink";
        private const string IOTypeSource = "source";
        #endregion

        #region Events
        #endregion

        #region Private fields
        /// <summary>
        /// Holds the whole template; every property reads from and writes to this one DOM.
        /// </summary>
        private XmlDocument m_XmlDoc;
        #endregion

        #region Properties
        /// <summary>
        /// Builds a new map from each logic element's name attribute to its max value on every
        /// read. A repeated name keeps the last value found in document order.
        /// </summary>
        public Dictionary<string, uint> LogicMax
        {
            get
            {
                Dictionary<string, uint> Max = new Dictionary<string, uint>();
                XmlNode RootNode = m_XmlDoc.SelectSingleNode(RootNodeName);
                // The path selects max elements and then steps up to their parents, so logic
                // elements without a max child are left out of the map instead of failing.
                XmlNodeList MaxNodes = RootNode.SelectNodes(String.Format("{0}/{1}/{2}/..", ObjectsName, LogicName, LogicMaxName));
                foreach (XmlNode ParentNode in MaxNodes)
                {
                    try
                    {
                        // Convert.ToUInt32 throws on text such as "abc" or "-1", and a missing
                        // name attribute makes the indexer return null so .Value throws; the catch
                        // below rewraps both.
                        uint MaxValue = Convert.ToUInt32(ParentNode.SelectSingleNode(LogicMaxName).InnerText);
                        string ObjectName = ParentNode.Attributes[LogicNameAttribute].Value;
                        Max[ObjectName] = MaxValue;
                    }
                    catch
                    {
                        throw (new DeviceTemplateException("Error reading max value for logic object."));
                    }
                }
                return (Max);
            }
        }// LogicMax

        public int MaxOps
        {
            get
            {
                // -1 means no max-ops element exists; a present but non-numeric value throws
                // instead of falling back to -1.
                int MaxOps = -1;
                XmlNode RootNode = m_XmlDoc.SelectSingleNode(RootNodeName);
                XmlNode MaxOpsNode = RootNode.SelectSingleNode(String.Format("{0}/{1}", LimitsName, LimitsMaxOpsName));
                if (MaxOpsNode != null)
                {
                    try
                    {
                        MaxOps = Convert.ToInt32(MaxOpsNode.InnerText);
                    }
                    catch
                    {
                        throw (new DeviceTemplateException("Error reading max ops for logic."));
                    }
                }
                return (MaxOps);
            }
            set
            {
                // Creates the limits and max-ops elements when they are absent, so this also works
                // on a template built by the parameterless constructor; null comes back only when
                // the document has no device root.
                XmlElement LimitsMaxOpsElement = FetchLimitSubElement(LimitsMaxOpsName, true);
                if (LimitsMaxOpsElement != null) LimitsMaxOpsElement.InnerText = value.ToString();
            }
        }//MaxOps

        public int MaxInternals
        {
            get
            {
                // Same -1 convention as MaxOps.
                int MaxInternals = -1;
                XmlNode Root = m_XmlDoc.SelectSingleNode(RootNodeName);
                XmlNode MaxInternalsNode = Root.SelectSingleNode(String.Format("{0}/{1}", LimitsName, LimitsMaxInternalsName));
                if (MaxInternalsNode != null)
                {
                    try
                    {
                        MaxInternals = Convert.ToInt32(MaxInternalsNode.InnerText);
                    }
                    catch { throw new DeviceTemplateException("Error reading max internals for logic."); }
                }
                return (MaxInternals);
            }
            set
            {
                XmlElement LimitsMaxInternalsElement = FetchLimitSubElement(LimitsMaxInternalsName, true);
                if (LimitsMaxInternalsElement != null) LimitsMaxInternalsElement.InnerText = value.ToString();
            }
        }//MaxInternals

        public SchemeIOTemplateIO[] TemplateIO
        {
            get
            {
                List<SchemeIOTemplateIO> IOList = new List<SchemeIOTemplateIO>();
                // Sinks come first, then sources; each call parses the signal elements again into
                // new objects, so editing the returned items does not change the document.
                IOList.AddRange(ListOfType(eIOTemplateIOType.Sink).ToArray());
                IOList.AddRange(ListOfType(eIOTemplateIOType.Source).ToArray());
                return (IOList.ToArray());
            }
        }//TemplateIO

        public SchemeIOTemplateIO[] TemplateIOSinks
        {
            get
            {
                SchemeIOTemplateIO[] Sinks = ListOfType(eIOTemplateIOType.Sink).ToArray();
                return (Sinks);
            }
        }//TemplateIOSinks

        public SchemeIOTemplateIO[] TemplateIOSources
        {
            get
            {
                SchemeIOTemplateIO[] Sources = ListOfType(eIOTemplateIOType.Source).ToArray();
                return (Sources);
            }
        }//TemplateIOSources

        public bool MaxTimersDefined
        {
            // MaxTimers is -1 both when no timer entry exists and when reading LogicMax throws, so
            // either case reads as not defined.
            get { return (MaxTimers >= 0); }
        }//MaxTimersDefined

        public bool MaxCountersDefined
        {
            get { return (MaxCounters >= 0); }
        }//MaxCountersDefined

        public int MaxTimers
        {
            get { return (GetMaxLogic(this, LogicTimer)); }
        }//MaxTimers

        public int MaxCounters
        {
            get { return (GetMaxLogic(this, LogicCounter)); }
        }//MaxCounters

        /// <summary>
        /// Exposes the live document rather than a copy, so changes made through it affect every
        /// later property read.
        /// </summary>
        public XmlDocument XmlDoc { get { return (m_XmlDoc); } }
        #endregion

        #region Construction destruction
        /// <summary>
        /// Loads the file, then reads TemplateIO, LogicMax, MaxOps and MaxInternals only so that
        /// bad content throws here. Any failure, including a missing file or malformed XML, is
        /// rewrapped as DeviceTemplateException, and only the message is kept.
        /// </summary>
        public LogicTemplate(string FilePath)
        {
            // Init a new document fromthe file specified.
            try
            {
                m_XmlDoc = new XmlDocument();
                // A null resolver stops Load from fetching external resources, such as a DTD or
                // entities, that the file refers to.
                m_XmlDoc.XmlResolver = null;
                m_XmlDoc.Load(FilePath);

                // Try some stuff to see if the file valid.
                SchemeIOTemplateIO[] IO = TemplateIO;
                Dictionary<string, uint> MaxDict = LogicMax;
                int MaxOps = this.MaxOps;
                int MaxInternals = this.MaxInternals;
            }
            catch (Exception e)
            {
                throw (new DeviceTemplateException(e.Message));
            }
        }//LogicTemplate

        public LogicTemplate()
        {
            // Create a logic template DOM from nothing.
            m_XmlDoc = new XmlDocument();
            // The empty standalone argument leaves that attribute out of the declaration. The
            // device root added next is the element that AddSignal and FetchLimitSubElement look
            // for.
            m_XmlDoc.AppendChild(m_XmlDoc.CreateXmlDeclaration("1.0", "utf-8", string.Empty));
            m_XmlDoc.AppendChild(m_XmlDoc.CreateElement(RootNodeName));
        }//LogicTemplate
        #endregion

        #region Public methods
        /// <summary>
        /// Appends a signal element under device/signals and creates signals on first use. Returns
        /// false only when the device root is absent. Signals are not checked for duplicates, so
        /// adding the same system name twice gives two entries, and DoNameMapping matches the first
        /// one.
        /// </summary>
        public bool AddSignal(SchemeIOTemplateIO NewSignal)
        {
            bool Succeed;

            // Get a handle to the root element.
            XmlElement Root = (XmlElement)m_XmlDoc.SelectSingleNode(String.Format("{0}", RootNodeName));
            if (Root == null)
            {
                // Root element (Device) is missing in DOM.
                Succeed = false;
                return (Succeed);
            }

            // Fetch the signals declaration.
            XmlElement SignalsElement = (XmlElement)Root.SelectSingleNode(String.Format("{0}", SignalsName));
            if (SignalsElement == null)
                SignalsElement = (XmlElement)Root.AppendChild(m_XmlDoc.CreateElement(SignalsName));

            // Create new signal and append it to the list of signals.
            XmlElement Signal = (XmlElement)SignalsElement.AppendChild(XmlDoc.CreateElement(SignalName));
            // Create and assign Type attribute.
            XmlAttribute TypeAtt = Signal.Attributes.Append(XmlDoc.CreateAttribute(IOTypeAttributeName));
            // Any IOType other than Sink is written as source.
            TypeAtt.Value = (NewSignal.IOType == eIOTemplateIOType.Sink ? IOTypeSink : IOTypeSource);

            // Create and append system name.
            XmlElement SystemNameElement = (XmlElement)Signal.AppendChild(XmlDoc.CreateElement(SystemNodeName));
            // Names are written as given, but ListOfType trims them on read and throws if either
            // is empty, so an empty name here makes later TemplateIO reads fail.
            SystemNameElement.InnerText = NewSignal.SystemName;
            // Create and append user name.
            XmlElement UserNameElement = (XmlElement)Signal.AppendChild(XmlDoc.CreateElement(UserNodeName));
            UserNameElement.InnerText = NewSignal.UserName;
            // Create and append list of groups.
            foreach (string Group in NewSignal.Groups)
            {
                XmlElement GroupElement = (XmlElement)Signal.AppendChild(XmlDoc.CreateElement(GroupNameName));
                GroupElement.InnerText = Group;
            }

            Succeed = true;
            return (Succeed);
        }//AddSignal

        /// <summary>
        /// This static method will return a LogicTemplate for the specified device file and will return null
        /// if any errors occur.
        /// </summary>
        /// <param name="Filename">Full path name to the device template file to use.</param>
        /// <returns>A fully constructed LogicTemplate for the device.</returns>
        public static LogicTemplate CreateIOTemplateOrNull(string Filename)
        {
            // The catch takes every exception, not only DeviceTemplateException.
            try
            {
                return (new LogicTemplate(Filename));
            }
            catch { }
            return (null);
        }//CreateIOTemplateOrNull

        public static SchemeIOTemplateIO[] GetIOListOrEmpty(LogicTemplate IOTemplate, eIOTemplateIOType Type)
        {
            // Returns an empty array rather than null for a null template or a Type other than
            // Sink and Source. A template with an unnamed signal still throws
            // DeviceTemplateException from ListOfType.
            SchemeIOTemplateIO[] IOList = new SchemeIOTemplateIO[0];
            if (IOTemplate != null)
            {
                if (Type == eIOTemplateIOType.Sink) IOList = IOTemplate.TemplateIOSinks;
                else if (Type == eIOTemplateIOType.Source) IOList = IOTemplate.TemplateIOSources;
            }
            return (IOList);
        }//GetIOListOrEmpty

        // Return a User Name for a IO point given the system name. System name wil be return by default if the
        // system name can't be mapped.
        public static string GetUserNameFromTemplate(LogicTemplate IOTemplate, string SystemName, eIOTemplateIOType Type)
        {
            return (DoNameMapping(IOTemplate, SystemName, Type, true));
        }//GetUserNameFromTemplate

        // Return a System Name for a IO point given the user name. User name wil be return by default if the
        // user name can't be mapped.
        public static string GetSystemNameFromTemplate(LogicTemplate IOTemplate, string UserName, eIOTemplateIOType Type)
        {
            return (DoNameMapping(IOTemplate, UserName, Type, false));
        }//GetSystemNameFromTemplate

        /// <summary>
        /// Returns -1 when the template is null, when the name has no max entry, or when reading
        /// LogicMax throws, because the empty catch turns those exceptions into the default. For
        /// example, a logic element named timer with max 8 gives 8, and a template with no such
        /// element gives -1.
        /// </summary>
        public static int GetMaxLogic(LogicTemplate IOTemplate, string ObjectName)
        {
            int MaxLogic = -1;
            try
            {
                if (IOTemplate.LogicMax.ContainsKey(ObjectName)) MaxLogic = (int)IOTemplate.LogicMax[ObjectName];
            }
            catch { }
            return (MaxLogic);
        }
        #endregion

        #region Event handlers
        #endregion

        #region Private methods
        /// <summary>
        /// Falls back to the input name when the template is null, when the type is neither Sink
        /// nor Source, or when no signal matches. Comparison is exact and case-sensitive, and the
        /// first match wins. For example, with a sink whose system name is IN1 and user name is
        /// Start, mapping IN1 system-to-user gives Start, while IN2 comes back unchanged.
        /// </summary>
        private static string DoNameMapping(LogicTemplate IOTemplate, string InputName, eIOTemplateIOType Type, bool SystemToUser)
        {
            string OutputName = InputName;
            if (IOTemplate != null)
            {
                // Select on IO type required.
                SchemeIOTemplateIO[] List;
                switch (Type)
                {
                    case eIOTemplateIOType.Sink:
                        List = IOTemplate.TemplateIOSinks;
                        break;
                    case eIOTemplateIOType.Source:
                        List = IOTemplate.TemplateIOSources;
                        break;
                    default:
                        // No lists to examine.
                        return (OutputName);
                }

                // Search thtough the list and map the name.
                foreach (SchemeIOTemplateIO IO in List)
                {
                    // Convert direction.
                    if ((SystemToUser && (InputName == IO.SystemName)) || (!SystemToUser && (InputName == IO.UserName)))
                    {
                        OutputName = (SystemToUser ? IO.UserName : IO.SystemName);
                        break;
                    }
                }
            }
            return (OutputName);
        }//DoNameMapping

        /// <summary>
        /// Parses each signal whose type attribute equals sink or source, as requested. Signals
        /// with any other type, or with no type, appear in neither list.
        /// </summary>
        private List<SchemeIOTemplateIO> ListOfType(eIOTemplateIOType TypeToLookFor)
        {
            // Create the list and assign some default values.
            XmlNode Root = m_XmlDoc.SelectSingleNode(RootNodeName);
            List<SchemeIOTemplateIO> ResultList = new List<SchemeIOTemplateIO>();
            if (Root == null)
            {
                // Return empty list.
                return (ResultList);
            }

            // Search for signals matching the type requested.
            XmlNodeList SignalNodes = Root.SelectNodes(String.Format("{0}/{1}[@{2}='{3}']", SignalsName, SignalName,
                IOTypeAttributeName, TypeToLookFor == eIOTemplateIOType.Sink ? IOTypeSink : IOTypeSource));
            foreach (XmlNode Signal in SignalNodes)
            {
                // Cleanup temp variables.
                string SystemName = "";
                string UserName = "";
                List<string> Groups = new List<string>();

                XmlNode SystemNameNode = Signal.SelectSingleNode(SystemNodeName);
                XmlNode UserNameNode = Signal.SelectSingleNode(UserNodeName);
                XmlNodeList GroupsNodes = Signal.SelectNodes(GroupNameName);
                // Lookups and trimming sit in a try with an empty catch, so a missing system or
                // user element, or one with no child, leaves that name empty and triggers the
                // throw below.
                try
                {
                    // Only the first child's value is read. If that child is a nested element, its
                    // Value is null, Trim throws, and the name is treated as empty. Group text,
                    // unlike the names, is kept untrimmed.
                    SystemName = SystemNameNode.FirstChild.Value.Trim();
                    UserName = UserNameNode.FirstChild.Value.Trim();
                    foreach (XmlNode GroupNode in GroupsNodes) Groups.Add(GroupNode.InnerText);
                }
                catch { }

                // Cancel upon error.
                if ((SystemName == "") || (UserName == "")) throw (new DeviceTemplateException("User Name or System Name for IO point was empty."));

                ResultList.Add(new SchemeIOTemplateIO(TypeToLookFor, SystemName, UserName, Groups));
            }
            return (ResultList);
        }//ListOfType

        /// <summary>
        /// Walks device/limits/SubElementName, creating limits and then the sub-element when asked.
        /// Without creation it returns null as soon as a level is missing. With creation, null
        /// comes back only when the device root is absent. If duplicates exist, SelectSingleNode
        /// takes the first, which matches the element the getters read.
        /// </summary>
        private XmlElement FetchLimitSubElement(string SubElementName, bool CreateIfDoesntExist)
        {
            // Get a handle to the root element.
            XmlElement Root = (XmlElement)m_XmlDoc.SelectSingleNode(RootNodeName);
            if (Root == null) return (null);

            XmlElement LimitsElement = (XmlElement)Root.SelectSingleNode(LimitsName);
            if (LimitsElement == null)
            {
                if (CreateIfDoesntExist) LimitsElement = (XmlElement)Root.AppendChild(m_XmlDoc.CreateElement(LimitsName));
                else return (null);
            }

            XmlElement ElementToReturn = (XmlElement)LimitsElement.SelectSingleNode(SubElementName);
            if (ElementToReturn == null)
            {
                if (CreateIfDoesntExist) ElementToReturn = (XmlElement)LimitsElement.AppendChild(m_XmlDoc.CreateElement(SubElementName));
                else return (null);
            }
            return (ElementToReturn);
        }//FetchLimitSubElement
        #endregion
    }//LogicTemplate

    /// <summary>
    /// This exception class is used to signal errors in this class back to the client.
    /// </summary>
    public class DeviceTemplateException : Exception
    {
        /// <summary>
        /// Initialise a new exception.
        /// </summary>
        public DeviceTemplateException(string Message)
            : base(Message) { }
    }//DeviceTemplateException

    /// <summary>
    /// Holds one signal, either as parsed or as it will be added. The Groups list is stored by
    /// reference, so changing the list that was passed in, or the one Groups returns, changes this
    /// object.
    /// </summary>
    public class SchemeIOTemplateIO
    {
        #region Private fields
        private eIOTemplateIOType m_IOType;
        private string m_SystemName;
        private string m_UserName;
        private List<string> m_Groups;
        #endregion

        #region Properties
        public eIOTemplateIOType IOType { get { return (m_IOType); } }
        public string SystemName { get { return (m_SystemName); } }
        public string UserName { get { return (m_UserName); } }
        public List<string> Groups { get { return (m_Groups); } }
        #endregion

        #region Construct destruct
        /// <summary>
        /// Starts with an empty group list, which AddSignal writes as no group elements.
        /// </summary>
        public SchemeIOTemplateIO(eIOTemplateIOType IOType, string SystemName, string UserName) :
            this(IOType, SystemName, UserName, new List<string>()) { }

        public SchemeIOTemplateIO(eIOTemplateIOType IOType, string SystemName, string UserName, List<string> Groups)
        {
            m_IOType = IOType;
            m_SystemName = SystemName;
            m_UserName = UserName;
            m_Groups = Groups;
        }
        #endregion
    }//SchemeIOTemplateIO

    /// <summary>
    /// AddSignal and ListOfType treat any value other than Sink as source.
    /// </summary>
    public enum eIOTemplateIOType
    {
        Sink = 0,
        Source = 1
    }//eIOTemplateIOType
}
