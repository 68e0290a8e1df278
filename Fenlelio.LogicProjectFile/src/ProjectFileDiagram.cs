using System.Collections.Generic;
using System.Xml;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// Represents a project file logic diagram.
    /// </summary>
    public class ProjectFileDiagram
    {
        private string m_Name;
        private string m_Prefix;

        private List<ProjectFileConnection> m_Connections = new List<ProjectFileConnection>();
        private List<ProjectFileLogicBase> m_Objects = new List<ProjectFileLogicBase>();

        /// <summary>
        /// The diagram name.
        /// </summary>
        public string Name
        {
            // Trim is applied on read, so the stored value keeps its whitespace while every caller
            // sees it trimmed; a null name throws here.
            get { return m_Name.Trim(); }
            set { m_Name = value; }
        }
        /// <summary>
        /// The diagram string prefix to be used when 'calling' settings over MMS.
        /// </summary>
        public string Prefix
        {
            // A null prefix throws on read, and DiagramNode reads it, so a diagram built with a
            // null prefix cannot be saved.
            get { return m_Prefix.Trim(); }
            set { m_Prefix = value; }
        }
        /// <summary>
        /// The connections used by the diagram.
        /// </summary>
        public List<ProjectFileConnection> Connections
        {
            // The live list is returned, so callers add and remove connections through it
            // directly.
            get { return m_Connections; }
        }
        /// <summary>
        /// An upcast list of the Inputs used by the diagram.
        /// </summary>
        public List<ProjectFileLogicInput> Inputs
        {
            get
            {
                // Each call builds a new filtered list; adding to it does not add to the diagram,
                // and only Objects is the live collection.
                List<ProjectFileLogicInput> Accepted = new List<ProjectFileLogicInput>();

                foreach (ProjectFileLogicBase Item in m_Objects)
                {
                    if (Item is ProjectFileLogicInput)
                        Accepted.Add((ProjectFileLogicInput)Item);
                }

                return Accepted;
            }
        }
        /// <summary>
        /// An upcast list of the Outputs used by the diagram.
        /// </summary>
        public List<ProjectFileLogicOutput> Outputs
        {
            get
            {
                List<ProjectFileLogicOutput> Accepted = new List<ProjectFileLogicOutput>();

                foreach (ProjectFileLogicBase Item in m_Objects)
                {
                    if (Item is ProjectFileLogicOutput)
                        Accepted.Add((ProjectFileLogicOutput)Item);
                }

                return Accepted;
            }
        }
        /// <summary>
        /// An upcast list of the And gates used by the diagram.
        /// </summary>
        public List<ProjectFileLogicAnd> AndGates
        {
            get
            {
                List<ProjectFileLogicAnd> Accepted = new List<ProjectFileLogicAnd>();

                foreach (ProjectFileLogicBase Item in m_Objects)
                {
                    if (Item is ProjectFileLogicAnd)
                        Accepted.Add((ProjectFileLogicAnd)Item);
                }

                return Accepted;
            }
        }
        /// <summary>
        /// An upcast list of the Or gates used by the diagram.
        /// </summary>
        public List<ProjectFileLogicOr> OrGates
        {
            get
            {
                List<ProjectFileLogicOr> Accepted = new List<ProjectFileLogicOr>();

                foreach (ProjectFileLogicBase Item in m_Objects)
                {
                    if (Item is ProjectFileLogicOr)
                        Accepted.Add((ProjectFileLogicOr)Item);
                }

                return Accepted;
            }
        }
        /// <summary>
        /// An upcast list of the XOr gates used by the diagram.
        /// </summary>
        public List<ProjectFileLogicXOr> XOrGates
        {
            get
            {
                List<ProjectFileLogicXOr> Accepted = new List<ProjectFileLogicXOr>();

                foreach (ProjectFileLogicBase Item in m_Objects)
                {
                    if (Item is ProjectFileLogicXOr)
                        Accepted.Add((ProjectFileLogicXOr)Item);
                }

                return Accepted;
            }
        }
        /// <summary>
        /// An upcast list of the Not gates used by the diagram.
        /// </summary>
        public List<ProjectFileLogicNotGate> NotGates
        {
            get
            {
                List<ProjectFileLogicNotGate> Accepted = new List<ProjectFileLogicNotGate>();

                foreach (ProjectFileLogicBase Item in m_Objects)
                {
                    if (Item is ProjectFileLogicNotGate)
                        Accepted.Add((ProjectFileLogicNotGate)Item);
                }

                return Accepted;
            }
        }
        /// <summary>
        /// An upcast list of the Timers used by the diagram.
        /// </summary>
        public List<ProjectFileLogicTimer> Timers
        {
            get
            {
                List<ProjectFileLogicTimer> Accepted = new List<ProjectFileLogicTimer>();

                foreach (ProjectFileLogicBase Item in m_Objects)
                {
                    if (Item is ProjectFileLogicTimer)
                        Accepted.Add((ProjectFileLogicTimer)Item);
                }

                return Accepted;
            }
        }
        /// <summary>
        /// An upcast list of the Latches used by the diagram.
        /// </summary>
        public List<ProjectFileLogicLatch> Latches
        {
            get
            {
                List<ProjectFileLogicLatch> Accepted = new List<ProjectFileLogicLatch>();

                foreach (ProjectFileLogicBase Item in m_Objects)
                {
                    if (Item is ProjectFileLogicLatch)
                        Accepted.Add((ProjectFileLogicLatch)Item);
                }

                return Accepted;
            }
        }
        /// <summary>
        /// An upcast list of the Counters used by the diagram.
        /// </summary>
        public List<ProjectFileLogicCounter> Counters
        {
            get
            {
                List<ProjectFileLogicCounter> Accepted = new List<ProjectFileLogicCounter>();

                foreach (ProjectFileLogicBase Item in m_Objects)
                {
                    if (Item is ProjectFileLogicCounter)
                        Accepted.Add((ProjectFileLogicCounter)Item);
                }

                return Accepted;
            }
        }
        /// <summary>
        /// An upcast list of the Labels used by the diagram.
        /// </summary>
        public List<ProjectFileLogicLabel> Labels
        {
            get
            {
                List<ProjectFileLogicLabel> Accepted = new List<ProjectFileLogicLabel>();

                foreach (ProjectFileLogicBase Item in m_Objects)
                {
                    if (Item is ProjectFileLogicLabel)
                        Accepted.Add((ProjectFileLogicLabel)Item);
                }

                return Accepted;
            }
        }
        /// <summary>
        /// The logic objects used by this diagram.
        /// </summary>
        public List<ProjectFileLogicBase> Objects
        {
            // This is the only live list of elements; the typed lists above are snapshots taken
            // from it.
            get { return m_Objects; }
        }
        /// <summary>
        /// Gets the diagram xml node.
        /// </summary>
        public XmlNode DiagramNode
        {
            get
            {
                XmlDocument node = new XmlDocument();
                XmlElement Root = node.CreateElement("diagram");
                // The root is attached to its document so that imported children share one owner
                // and the node can be serialised as a whole.
                node.AppendChild(Root);

                XmlElement Name = node.CreateElement("name");
                XmlText NameText = node.CreateTextNode(this.Name);
                Name.AppendChild(NameText);
                Root.AppendChild(Name);

                XmlElement Prefix = node.CreateElement("prefix");
                XmlText PrefixText = node.CreateTextNode(this.Prefix);
                Prefix.AppendChild(PrefixText);
                Root.AppendChild(Prefix);

                XmlElement Logic = node.CreateElement("logic");
                foreach (ProjectFileLogicBase LogicObject in this.Objects)
                {
                    // Each element is created in its own document, so it must be imported before
                    // it can be appended here; building the node also validates it and may throw a
                    // parse error.
                    Logic.AppendChild(node.ImportNode(LogicObject.LogicNode, true));
                }
                Root.AppendChild(Logic);

                XmlElement Connections = node.CreateElement("connections");
                foreach (ProjectFileConnection Connection in this.Connections)
                {
                    // Import works as for the elements; connections are written after every logic
                    // element.
                    Connections.AppendChild(node.ImportNode(Connection.ConnectionNode, true));
                }
                Root.AppendChild(Connections);

                return Root;
            }
        }
        /// <summary>
        /// Creates a new project file diagram.
        /// </summary>
        /// <param name="Name">The diagram name.</param>
        /// <param name="Prefix">The diagram string prefix to be used when 'calling' settings over MMS.</param>
        public ProjectFileDiagram(string Name, string Prefix)
        {
            m_Name = Name;
            m_Prefix = Prefix;
        }
    }
}
