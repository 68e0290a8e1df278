/*
 * Loads a logic-scheme XML project file into diagrams, signals and a template name, and projects
 * them back into a new XML document. The ProjectFile constructor loads the file, finds the root
 * element and hands it to ExtractDataFromRootNode. That method checks the version attribute, reads
 * the template name and signals, and builds one ProjectFileDiagram per diagram element,
 * dispatching each logic object on its type attribute to a ProjectFileLogicBase subclass. Each of
 * those subclasses reads its own fields in its constructor and rebuilds its XML through an
 * overridden LogicNode property, re-checking the node it produced. The XmlDoc property writes
 * under the same element names the loader reads, and the static helpers create attributes and
 * elements in a given document for the logic classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// Holds the parsed project. The file constructor fills the lists and the template name once,
    /// and properties expose them afterwards; the parameterless constructor leaves both lists empty
    /// and TemplateName as an empty string.
    /// </summary>
    public class ProjectFile
    {
        #region Constants

        #region Root Node

        /// <summary>
        /// Name of the document element; the loader selects it directly under the document and
        /// XmlDoc writes it back as the root.
        /// </summary>
        public const string RootNodeName = "logic-scheme";

        #region Root Attributes

        /// <summary>
        /// Attribute on the root element that carries the file format version; when it is absent
        /// the loader treats the file as version 1.
        /// </summary>
        public const string RootAttribute_Version = "version";

        #endregion //Root Attributes

        #endregion //Root Node

        #region Template Node

        /// <summary>
        /// The template element holds the name and the signals list; the loader reaches them
        /// through the paths template/name and template/signals/signal built from these constants.
        /// </summary>
        public const string TemplateNodeName = "template";

        #region Template Child Nodes

        public const string TemplateNameNodeName = "name";

        /// <summary>
        /// Container for the signal elements; XmlDoc writes it only when there is at least one
        /// signal.
        /// </summary>
        public const string TemplateSignalsNodeName = "signals";

        public const string TemplateSignalsSignalNodeName = "signal";

        /// <summary>
        /// Child elements of each signal. ProjectFileSignal.SignalNode writes the same names as
        /// literals, so changing these constants alone makes saved signals unreadable on load.
        /// </summary>
        public const string TemplateSignalsSignalSystemNodeName = "system";

        public const string TemplateSignalsSignalUserNodeName = "user";

        #endregion //Template Child Nodes

        #endregion //Template Node

        #region Diagram Node

        /// <summary>
        /// Diagrams are read from diagrams/diagram under the root, and every diagram element needs
        /// name, prefix, logic and connections children.
        /// </summary>
        public const string DiagramsNodeName = "diagrams";

        public const string DiagramsDiagramNodeName = "diagram";

        public const string DiagramsDiagramPrefixNodeName = "prefix";

        /// <summary>
        /// Element of a diagram whose object children are the logic objects.
        /// </summary>
        public const string DiagramsDiagramContentNodeName = "logic";

        /// <summary>
        /// Element of a diagram whose connection children become ProjectFileConnection entries.
        /// </summary>
        public const string LogicConnections = "connections";

        public const string DiagramsDiagramNameNodeName = "name";

        #endregion //Diagram Node

        #endregion //Constants

        #region Public constructors

        /// <summary>
        /// Creates an empty project with no diagrams or signals; CreateProjectFile falls back to
        /// this when loading fails and the caller asked for it.
        /// </summary>
        public ProjectFile()
        {
        }

        /// <summary>
        /// Parses the project at FilePath; when it returns, the diagram and signal lists hold
        /// everything the file contained, in file order.
        /// </summary>
        public ProjectFile(string FilePath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // A missing file or malformed XML throws here, and the last catch wraps that
                // exception in ProjectFileExceptionUnknown.
                doc.Load(FilePath);

                // If the document element is not named logic-scheme this yields null.
                // ExtractDataFromRootNode then fails inside its version try block, which turns the
                // null reference into a ProjectFileExceptionParseError.
                XmlNode RootNode = doc.SelectSingleNode(ProjectFile.RootNodeName);
                ExtractDataFromRootNode(RootNode);
            }
            catch(ProjectFileException ex)
            {
                // Exceptions already of the project's own exception type pass on here instead of
                // being wrapped a second time by the general catch below.
                throw ex;
            }
            catch (Exception ex1)
            {
                // Everything else is wrapped with the original exception as its argument. This
                // includes a null reference from a diagram that lacks one of its required
                // children.
                throw new ProjectFileExceptionUnknown(ex1);
            }
        }

        #endregion //Public constructors

        #region Public static constructors

        /// <summary>
        /// Loads a project. When ReturnNewOnException is true, any failure is swallowed and an
        /// empty ProjectFile is returned; when it is false, the exception from the constructor is
        /// thrown again.
        /// </summary>
        public static ProjectFile CreateProjectFile(string ProjectFilePath, bool ReturnNewOnException)
        {
            try
            {
                return new ProjectFile(ProjectFilePath);
            }
            catch(Exception ex)
            {
                if(ReturnNewOnException)
                {
                    // The caller gets no sign of the failure, and this result looks the same as a
                    // file that held no content.
                    return new ProjectFile();
                }
                else
                {
                    throw ex;
                }
            }
        }

        #endregion //Public static constructors

        #region Public static methods

        /// <summary>
        /// Creates an XML attribute that can be issued into an XML Element
        /// </summary>
        /// <param name="XmlEl">XML element to add the new attribute to</param>
        /// <param name="Attrib">Attribute name for the new attribute</param>
        /// <param name="Value">Value for the attribute</param>
        /// <returns>The newly created attribute</returns>
        public static XmlAttribute CreateSimpleAttribute(XmlElement XmlEl, String Attrib, String Value)
        {
            //Create a new attribute, name it & set its value
            XmlDocument xdoc = XmlEl.OwnerDocument;
            // The attribute is created through the element's own document, which lets it be
            // appended to that element.
            XmlAttribute xmlTemp = CreateSimpleAttribute(xdoc, Attrib, Value);
            
            //Attach it to the document
            XmlEl.Attributes.Append(xmlTemp);
            return xmlTemp;
        }

        /// <summary>
        /// Creates an XML attribute that can be issued into an XML Element
        /// </summary>
        /// <param name="Attrib">Attribute name for the new attribute</param>
        /// <param name="Value">Value for the attribute</param>
        /// <returns>The newly created attribute</returns>
        public static XmlAttribute CreateSimpleAttribute(XmlDocument XmlDoc, String Attrib, String Value)
        {
            //Create a new attribute, name it & set its value
            XmlAttribute xmlTemp = XmlDoc.CreateAttribute(Attrib);
            // Value is stored as given; callers pass numbers already turned into text, so a
            // version of 1 is written as "1".
            xmlTemp.Value = Value;
            return xmlTemp;
        }

        /// <summary>
        /// Creates an XML Element that can be appended to an XML Document
        /// </summary>
        /// <param name="XmlDoc">The XML document that this element is destined for</param>
        /// <param name="ElementName">What should the nad of the element be</param>
        /// <param name="Contents">What content should be included in the element</param>
        /// <returns></returns>
        public static XmlElement CreateSimpleElement(XmlDocument XmlDoc, string ElementName, string Contents)
        {
            // The element is created in XmlDoc but not attached; the caller appends it where it
            // belongs.
            XmlElement newEl = XmlDoc.CreateElement(ElementName);
            // A null or empty Contents leaves the element without a text node, so it serializes as
            // an empty element. "0" is not empty and is written as text.
            if ((Contents != null) && (Contents != ""))
            {
                newEl.InnerText = Contents;
            }
            return newEl;
        }

        /// <summary>
        /// Renames an XML element gracefully saving the attributes & any child nodes.
        /// </summary>
        /// <param name="TheElement">XML element to rename</param>
        /// <param name="NewName">New name for the Element</param>
        /// <returns></returns>
        public static XmlElement RenameElement(XmlElement TheElement, string NewName)
        {
            //Create a new element
            XmlElement newEl = TheElement.OwnerDocument.CreateElement(NewName);

            //Copy over all of the attributes
            while (TheElement.Attributes.Count > 0)
            {
                // Each pass moves the first remaining attribute to the new element; the loop ends
                // only when TheElement's attribute count reaches zero.
                newEl.Attributes.Append(TheElement.Attributes[0]);
            }
            //Copy over all of the child nodes
            while (TheElement.ChildNodes.Count > 0)
            {
                // RemoveChild detaches the first child before it is appended, so the count drops
                // by one each pass and the children keep their order.
                newEl.AppendChild(TheElement.RemoveChild(TheElement.ChildNodes[0]));
            }

            // The new element is not placed in the tree. TheElement stays where it was, now
            // without attributes or children, and swapping the two is left to the caller.
            return newEl;
        }

        #endregion //Public static methods

        #region File format version
        /// <summary>
        /// Highest format version this code accepts, and also the value written as the version
        /// attribute. Field initializers run before the constructor body, so a file is always
        /// checked against 1 while it loads.
        /// </summary>
        public uint FileFormatVersion = 1;
        #endregion

        #region Private members

        /// <summary>
        /// Filled in file order by ExtractDataFromRootNode and handed out as is by Diagrams, so
        /// edits made through that property are what XmlDoc later writes.
        /// </summary>
        private List<ProjectFileDiagram> m_DiagramList = new List<ProjectFileDiagram>();

        private List<ProjectFileSignal> m_SignalList = new List<ProjectFileSignal>();

        /// <summary>
        /// Stays empty when the file has no template/name element, and an empty value makes XmlDoc
        /// skip the whole template element.
        /// </summary>
        private String m_TemplateName = "";
        #endregion

        #region Private Methods

        /// <summary>
        /// Reads everything under the root. The version comes first, so a newer file is rejected
        /// before any content is parsed; then the template name, every diagram and every signal
        /// follow.
        /// </summary>
        private void ExtractDataFromRootNode(XmlNode RootNode)
        {
            uint fileVersion = 1;
            try
            {
                // A missing attribute means version 1, and "2" gives 2. Text such as "abc" or "-1"
                // makes Convert throw, which becomes a parse error below; so does a null RootNode.
                fileVersion = RootNode.Attributes[RootAttribute_Version] == null ? 1 : Convert.ToUInt32(RootNode.Attributes[RootAttribute_Version].Value);
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError(string.Format("Error fetching file format version", ""), ex);
            }


            // Example: with FileFormatVersion 1, a file marked version="2" throws here, while
            // versions 0 and 1 are accepted.
            if (fileVersion > FileFormatVersion)
            {
                throw new ProjectFileExceptionFileVersionNewer(FileFormatVersion, fileVersion);
            }

            // Create path to the diagram lists
            String DiagramPath = String.Format("{0}/{1}", ProjectFile.DiagramsNodeName, ProjectFile.DiagramsDiagramNodeName);
            // Relative path diagrams/diagram under the root; when nothing matches, the list is
            // empty and no diagrams are added.
            XmlNodeList DiagramNodes = RootNode.SelectNodes(DiagramPath);

            //// Create path to the signals list
            String SignalPath = String.Format("{0}/{1}/{2}",
                ProjectFile.TemplateNodeName, ProjectFile.TemplateSignalsNodeName, ProjectFile.TemplateSignalsSignalNodeName);
            // Only signals inside template/signals are read; a signal element anywhere else is
            // ignored.
            XmlNodeList SignalNodes = RootNode.SelectNodes(SignalPath);

            
            //// Try to fetch template name
            String TemplateNodePath = String.Format("{0}/{1}",ProjectFile.TemplateNodeName, ProjectFile.TemplateNameNodeName);
            // SelectSingleNode returns null when the element is absent. Reading InnerText then
            // throws, the empty catch below swallows it, and m_TemplateName keeps its empty
            // string.
            XmlNode TemplateNode = RootNode.SelectSingleNode(TemplateNodePath);

            //// Ignore no template name node in file
            try { this.m_TemplateName = TemplateNode.InnerText; }
            catch { }
           
            // Any exception in this loop ends the whole load, and the diagrams already added are
            // lost with the half-built object.
            foreach(XmlNode DiagramNode in DiagramNodes)
            {
                XmlNode DiagramNameNode = DiagramNode.SelectSingleNode(ProjectFile.DiagramsDiagramNameNodeName);
                XmlNode DiagramPrefixNode = DiagramNode.SelectSingleNode(ProjectFile.DiagramsDiagramPrefixNodeName);
                XmlNode DiagramContentNode = DiagramNode.SelectSingleNode(ProjectFile.DiagramsDiagramContentNodeName);
                XmlNode DiagramConnectionsNode = DiagramNode.SelectSingleNode(ProjectFile.LogicConnections);

                // Name and prefix must both be present. A missing one gives a null node whose
                // InnerText throws a NullReferenceException, and the constructor wraps that as
                // ProjectFileExceptionUnknown.
                ProjectFileDiagram NewDiagram = new ProjectFileDiagram(DiagramNameNode.InnerText, DiagramPrefixNode.InnerText);
                // Objects are read before connections, and the logic and connections elements are
                // required in the same way as name and prefix.
                GetLogicObjects(DiagramContentNode, NewDiagram);
                GetConnectionList(DiagramConnectionsNode, NewDiagram);
          
                this.m_DiagramList.Add(NewDiagram);
            }

            foreach(XmlNode SignalNode in SignalNodes)
            {
                XmlNode SignalSystemNode = SignalNode.SelectSingleNode(ProjectFile.TemplateSignalsSignalSystemNodeName);
                XmlNode SignalUserNode = SignalNode.SelectSingleNode(ProjectFile.TemplateSignalsSignalUserNodeName);

                // ProjectFileSignal takes the user name first and the system name second, the
                // reverse of the order the two nodes were looked up.
                this.m_SignalList.Add(new ProjectFileSignal(SignalUserNode.InnerText, SignalSystemNode.InnerText));
            }

        }
        
        /// <summary>
        /// Builds one logic object per object child of the diagram's logic element and adds them to
        /// NewDiagram.Objects in document order.
        /// </summary>
        private void GetLogicObjects(XmlNode DiagramLogicNode, ProjectFileDiagram NewDiagram)
        {
            XmlNodeList LogicObjectNodes = DiagramLogicNode.SelectNodes("object");
            foreach(XmlNode LogicObjectNode in LogicObjectNodes)
            {
                
                ProjectFileLogicBase pflb;
                XmlAttribute typeAttrib = LogicObjectNode.Attributes["type"];
                // Objects with no type attribute are skipped without an error, so they are missing
                // from the loaded diagram.
                if(typeAttrib != null)
                {
                    // Matching is exact and case-sensitive. Each class's constructor runs the
                    // ProjectFileLogicBase parsing first and then its own type check and field
                    // reads, and it throws ProjectFileExceptionParseError on bad data.
                    switch (typeAttrib.Value)
                    {
                        case "input":
                            pflb = new ProjectFileLogicInput(LogicObjectNode);
                            break;
                        case "output":
                            pflb = new ProjectFileLogicOutput(LogicObjectNode);
                            break;
                        case "and":
                            pflb = new ProjectFileLogicAnd(LogicObjectNode);
                            break;
                        case "or":
                            pflb = new ProjectFileLogicOr(LogicObjectNode);
                            break;
                        case "xor":
                            pflb = new ProjectFileLogicXOr(LogicObjectNode);
                            break;
                        case "not":
                            pflb = new ProjectFileLogicNotGate(LogicObjectNode);
                            break;
                        case "latch":
                            pflb = new ProjectFileLogicLatch(LogicObjectNode);
                            break;
                        case "timer":
                            pflb = new ProjectFileLogicTimer(LogicObjectNode);
                            break;
                        case "counter":
                            pflb = new ProjectFileLogicCounter(LogicObjectNode);
                            break;
                        case "label":
                            pflb = new ProjectFileLogicLabel(LogicObjectNode);
                            break;
                        default:
                            // An unrecognised type, such as "nand", stops the load with a parse
                            // error instead of being skipped.
                            throw new ProjectFileExceptionParseError("Unknown object type: " + typeAttrib.Value);
                    }
                    NewDiagram.Objects.Add(pflb);
                }
                
            }

        }

        /// <summary>
        /// Adds one ProjectFileConnection per connection child, in document order;
        /// ProjectFileConnection parses the node itself.
        /// </summary>
        private void GetConnectionList(XmlNode DiagramConnectionsNode, ProjectFileDiagram NewDiagram)
        {
            XmlNodeList LogicConnectionNodes = DiagramConnectionsNode.SelectNodes("connection");

            foreach(XmlNode LogicConnectionNode in LogicConnectionNodes)
            {
                NewDiagram.Connections.Add(new ProjectFileConnection(LogicConnectionNode));
            }

        }
        #endregion // Private methods

        #region Public Properties

        /// <summary>
        /// Setting this to an empty string makes XmlDoc leave out the template element and every
        /// signal inside it.
        /// </summary>
        public String TemplateName
        {
            get { return m_TemplateName; }
            set { m_TemplateName = value; }
        }

        /// <summary>
        /// Builds a new document from the current state on every read, with nothing cached, so
        /// changes to the lists or the template name appear in the next read.
        /// </summary>
        public XmlDocument XmlDoc
        {
            get
            {
                //Project into XML doc & build file
                XmlDocument tmpXml = new XmlDocument();

                //Add File processing target to file
                XmlNode xnDeclaration = tmpXml.AppendChild(tmpXml.CreateXmlDeclaration("1.0", "utf-8", string.Empty));

                //Create a root node for the projection in the file.
                XmlNode xnRoot = tmpXml.AppendChild(tmpXml.CreateElement(ProjectFile.RootNodeName));
                // Writes FileFormatVersion, not the version that was in the loaded file.
                CreateSimpleAttribute((XmlElement)xnRoot, ProjectFile.RootAttribute_Version, FileFormatVersion.ToString());

                // The template element, and the signals inside it, are written only when
                // TemplateName is non-empty. With an empty name, entries in Signals are not
                // written at all.
                if(this.TemplateName != "")
                {
                    XmlNode xnTemplateNode = xnRoot.AppendChild(tmpXml.CreateElement(ProjectFile.TemplateNodeName));
                    XmlNode xnTemplateName = xnTemplateNode.AppendChild(tmpXml.CreateElement(ProjectFile.TemplateNameNodeName));
                    xnTemplateName.InnerText = TemplateName;

                    // With an empty list no signals element is written, and on load that reads the
                    // same as a signals element with no children.
                    if(this.m_SignalList.Count > 0)
                    {
                        XmlNode xnTemplateSignalsNode = xnTemplateNode.AppendChild(tmpXml.CreateElement(ProjectFile.TemplateSignalsNodeName));

                        foreach(ProjectFileSignal Signal in m_SignalList)
                        {
                            // SignalNode belongs to its own temporary document, so a deep copy is
                            // imported into tmpXml before it can be appended here.
                            xnTemplateSignalsNode.AppendChild(tmpXml.ImportNode(Signal.SignalNode, true));
                        }
                    }
                }

                // With no diagrams there is no diagrams element at all, and loading that output
                // still gives an empty diagram list.
                if(m_DiagramList.Count > 0)
                {
                    XmlNode xnDiagramsNode = xnRoot.AppendChild(tmpXml.CreateElement(ProjectFile.DiagramsNodeName));
                    foreach (ProjectFileDiagram diagram in m_DiagramList)
                    {
                        // A deep copy is imported into tmpXml, so the node the diagram handed out
                        // is not moved.
                        xnDiagramsNode.AppendChild(tmpXml.ImportNode(diagram.DiagramNode, true));
                    }
                }


                return tmpXml;
            }
        }

        /// <summary>
        /// Builds a new prefix-to-diagram map on each read. When prefixes repeat, the later diagram
        /// in the list overwrites the earlier one: two diagrams with prefix "A" map to the second.
        /// </summary>
        public Dictionary<String, ProjectFileDiagram> DiagramPrefixMappings
        {
            get
            {
                Dictionary<String, ProjectFileDiagram> DiagramMaps = new Dictionary<String, ProjectFileDiagram>();
                foreach(ProjectFileDiagram diagram in m_DiagramList)
                {
                    DiagramMaps[diagram.Prefix] = diagram;
                }


                return DiagramMaps;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; adding or removing entries changes what XmlDoc
        /// writes.
        /// </summary>
        public List<ProjectFileDiagram> Diagrams
        {
            get { return m_DiagramList; }
        }

        /// <summary>
        /// Returns the live list, not a copy; signals added here are written only when TemplateName
        /// is non-empty.
        /// </summary>
        public List<ProjectFileSignal> Signals
        {
            get { return m_SignalList; }
        }

        #endregion

    }

    /// <summary>
    /// Shared base for the multi-input gates. It adds a required inputs element holding the input
    /// count to the common object fields.
    /// </summary>
    public abstract class ProjectFileLogicGate : ProjectFileLogicBase
    {
        #region Consts

        public const string LogicGateElement_Inputs = "inputs";

        #endregion //Consts

        #region Properties

        /// <summary>
        /// Input count; it comes from the inputs element when read from XML, or from the
        /// constructor argument when built in code.
        /// </summary>
        private uint m_Inputs = 0;
        public uint Inputs
        { get { return m_Inputs; } set { m_Inputs = value; } }

        #endregion //Properties

        #region Create XML

        /// <summary>
        /// Starts from the common object element and appends inputs to it; subclasses then add the
        /// type attribute to the node this returns.
        /// </summary>
        public override XmlNode LogicNode
        {
            get
            {
                XmlNode NewNode = base.LogicNode;

                // Create inputs atribute
                XmlElement InputElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicGateElement_Inputs, m_Inputs.ToString());
                // Appended after the base children. The validation that follows reads it back with
                // ExtractData false, which checks the node without changing m_Inputs.
                NewNode.AppendChild(InputElement);

                // Validate the node
                ValidateNode(NewNode, false);

                return NewNode;
            }
        }

        #endregion //Create XML

        #region New

        public ProjectFileLogicGate(uint ID, uint X, uint Y, string Comment, uint Inputs)
            : base(ID, X, Y, Comment)
        {
            m_Inputs = Inputs;
        }

        #endregion //New

        #region From XML

        /// <summary>
        /// The base constructor has already read the ID, position, label and class; this reads
        /// inputs, and the subclass constructor checks the type afterwards.
        /// </summary>
        public ProjectFileLogicGate(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            ValidateNode(LogicObjectNode, true);
        }

        /// <summary>
        /// Reads inputs and stores it only when ExtractData is true. Example:
        /// &lt;inputs&gt;3&lt;/inputs&gt; sets Inputs to 3. A missing inputs element (null
        /// reference) or text outside the uint range, such as "-1", ends as
        /// ProjectFileExceptionParseError.
        /// </summary>
        private void ValidateNode(XmlNode LogicObjectNode, bool ExtractData)
        {
            try
            {
                uint Inputs = Convert.ToUInt32(LogicObjectNode.SelectSingleNode(LogicGateElement_Inputs).InnerText);

                if (ExtractData)
                {
                    m_Inputs = Inputs;
                }
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }

        #endregion //From XML
    }

    /// <summary>
    /// AND gate; it has no data beyond the gate's and adds only the type value "and", which it
    /// writes and checks.
    /// </summary>
    public class ProjectFileLogicAnd : ProjectFileLogicGate
    {
        #region Create XML

        public override XmlNode LogicNode
        {
            get
            {
                // base.LogicNode already holds the id, position, class, optional label and inputs,
                // and the type attribute is added last.
                XmlNode NewNode = base.LogicNode;

                // Create the Type atribute
                ProjectFile.CreateSimpleAttribute((XmlElement)NewNode, LogicObjectAttribute_Type, "and");

                // Validate the node
                ValidateNode(NewNode);

                return NewNode;
            }
        }

        #endregion //Create XML

        #region From XML

        /// <summary>
        /// Gate and base parsing run first, so a node that is not "and" and also lacks inputs
        /// reports the inputs failure, not the type.
        /// </summary>
        public ProjectFileLogicAnd(XmlNode TheObject)
            : base(TheObject)
        {
            ValidateNode(TheObject);
        }

        #endregion //From XML

        #region New

        public ProjectFileLogicAnd(uint ID, uint X, uint Y, string Comment, uint Inputs)
            : base(ID, X, Y, Comment, Inputs) {
        }

        #endregion //New

        #region Private methods

        /// <summary>
        /// This private method has a different signature from the gate's ValidateNode, so each
        /// class runs its own check. A missing type attribute gives a null reference on Value,
        /// which is wrapped the same way as a wrong value.
        /// </summary>
        private void ValidateNode(XmlNode TheObject)
        {
            try
            {
                if (TheObject.Attributes[LogicObjectAttribute_Type].Value != "and")
                {
                    throw new Exception("Was expecting and attribute.");
                }
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }

        #endregion //Private methods
    }

    /// <summary>
    /// OR gate, built like ProjectFileLogicAnd but with the type value "or".
    /// </summary>
    public class ProjectFileLogicOr : ProjectFileLogicGate
    {
        #region Create XML

        public override XmlNode LogicNode
        {
            get
            {
                XmlNode NewNode = base.LogicNode;

                // Create the Type atribute
                ProjectFile.CreateSimpleAttribute((XmlElement)NewNode, LogicObjectAttribute_Type, "or");

                // Validate the node
                ValidateNode(NewNode);

                return NewNode;
            }
        }

        #endregion //Create XML

        #region From XML

        public ProjectFileLogicOr(XmlNode TheObject)
            : base(TheObject)
        {
            ValidateNode(TheObject);
        }

        #endregion //From XML

        #region New

        public ProjectFileLogicOr(uint ID, uint X, uint Y, string Comment, uint Inputs)
            : base(ID, X, Y, Comment, Inputs)
        {
        }

        #endregion //New

        #region Private methods

        private void ValidateNode(XmlNode TheObject)
        {
            try
            {
                // The comparison is case-sensitive, so "OR" is rejected.
                if (TheObject.Attributes[LogicObjectAttribute_Type].Value != "or")
                {
                    throw new Exception("Was expecting OR attribute.");
                }
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }

        #endregion //Private methods
    }

    /// <summary>
    /// XOR gate, built the same way with the type value "xor" that GetLogicObjects maps to this
    /// class.
    /// </summary>
    public class ProjectFileLogicXOr : ProjectFileLogicGate
    {

        #region Create XML

        public override XmlNode LogicNode
        {
            get
            {
                XmlNode NewNode = base.LogicNode;

                // Create the Type atribute
                ProjectFile.CreateSimpleAttribute((XmlElement)NewNode, LogicObjectAttribute_Type, "xor");

                // Validate the node
                ValidateNode(NewNode);

                return NewNode;
            }
        }

        #endregion //Create XML

        #region From XML

        public ProjectFileLogicXOr(XmlNode TheObject)
            : base(TheObject)
        {
            ValidateNode(TheObject);
        }

        #endregion //From XML

        #region New

        public ProjectFileLogicXOr(uint ID, uint X, uint Y, string Comment, uint Inputs)
            : base(ID, X, Y, Comment, Inputs)
        {
        }

        #endregion //New

        #region Private methods

        private void ValidateNode(XmlNode TheObject)
        {
            try
            {
                if (TheObject.Attributes[LogicObjectAttribute_Type].Value != "xor")
                {
                    throw new Exception("Was expecting XOR attribute.");
                }
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }

        #endregion //Private methods
    }

    /// <summary>
    /// Pairs a user-facing name with a system name; both are fixed at construction and have no
    /// setters.
    /// </summary>
    public class ProjectFileSignal
    {
        #region Private members

        private String m_UserName;

        private String m_SystemName;

        #endregion
        #region Public methods

        public String UserName { get {return m_UserName;} }

        public String SystemName { get {return m_SystemName;} }

        /// <summary>
        /// Builds a new signal element in its own throwaway document on each read, which XmlDoc
        /// then imports. The system child is written before user, under the names the loader looks
        /// up.
        /// </summary>
        public XmlNode SignalNode
        {
            get 
            {
                XmlDocument tmpXmlDoc = new XmlDocument();
                XmlNode SignalRootNode = tmpXmlDoc.AppendChild(tmpXmlDoc.CreateElement("signal"));

                XmlNode SignalSystemNameNode = SignalRootNode.AppendChild(tmpXmlDoc.CreateElement("system"));
                XmlNode SignalUserNameNode = SignalRootNode.AppendChild(tmpXmlDoc.CreateElement("user"));

                SignalUserNameNode.InnerText = UserName;
                SignalSystemNameNode.InnerText = SystemName;

                return SignalRootNode;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Arguments come in the order user, then system, which is how the loader passes them.
        /// </summary>
        public ProjectFileSignal(String UserName, String SystemName)
        {
            this.m_UserName = UserName;
            this.m_SystemName = SystemName;
        }
        #endregion
    }

    /// <summary>
    /// Gate with no data of its own. It derives from ProjectFileLogicBase directly, so it writes no
    /// inputs element.
    /// </summary>
    public class ProjectFileLogicNotGate : ProjectFileLogicBase
    {
        public const string TypeString = "not";

        #region Create XML

        public override XmlNode LogicNode
        {
            get
            {
                XmlNode NewNode = base.LogicNode;

                // Create the Type atribute
                ProjectFile.CreateSimpleAttribute((XmlElement)NewNode, LogicObjectAttribute_Type, TypeString);

                // Validate the node
                ValidateNode(NewNode);

                return NewNode;
            }
        }

        #endregion //Create XML

        #region New

        public ProjectFileLogicNotGate(uint ID, uint X, uint Y, string Comment)
            : base(ID, X, Y, Comment)
        {
        }

        #endregion //New

        #region From XML

        /// <summary>
        /// Base parsing runs first, and then the type attribute must equal "not".
        /// </summary>
        public ProjectFileLogicNotGate(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            ValidateNode(LogicObjectNode);
        }

        private void ValidateNode(XmlNode LogicObjectNode)
        {
            try
            {
                if (LogicObjectNode.Attributes[LogicObjectAttribute_Type].Value != TypeString)
                {
                    throw new Exception(String.Format("Was expecting '{0}' type attribute.", TypeString));
                }
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }

        #endregion //From XML
    }
}
