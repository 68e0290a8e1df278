using System;
using System.Linq;
using System.Xml;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// Represents a connection between a start (the source/start) and an end (the destination/target).
    /// </summary>
    public class ProjectFileConnection
    {
        /// <summary>
        /// The element defining the root of a connection.
        /// </summary>
        public const string LogicConnectionElement_Root = "connection";
        /// <summary>
        /// The attribute defining the numeric ID of a connection.
        /// </summary>
        public const string LogicConnectionAttribute_ID = "id";
        /// <summary>
        /// The attribute defining the start ID of a connection.
        /// </summary>
        public const string LogicConnectionAttribute_Start = "start";
        /// <summary>
        /// The attribute defining the end ID of a connection.
        /// </summary>
        public const string LogicConnectionAttribute_End = "end";
        /// <summary>
        /// The attribute defining the input numeric ID of a connection.
        /// </summary>
        public const string LogicConnectionAttribute_Input = "input";
        /// <summary>
        /// The attribute defining the mid-point ID of a connection.
        /// </summary>
        public const string LogicConnectionAttribute_MidPoint = "midpoint";

        private uint m_ID;
        private uint m_Start;
        private uint m_End;
        private uint m_Input;
        /// <summary>
        /// Null means no mid point; the attribute is then left out of the file and reads back as
        /// null.
        /// </summary>
        private uint? m_MidPoint = null;

        /// <summary>
        /// Gets or sets the ID of the connection.
        /// </summary>
        public uint ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        /// <summary>
        /// Gets or sets the start (source) element ID.
        /// </summary>
        public uint Start
        {
            get { return m_Start; }
            set { m_Start = value; }
        }
        /// <summary>
        /// Gets or sets the end (destination) element ID.
        /// </summary>
        public uint End
        {
            get { return m_End; }
            set { m_End = value; }
        }
        /// <summary>
        /// Gets or sets the input ID used by an element.
        /// </summary>
        /// <remarks>For example if the output of one element (the start) is connected to
        /// input number 2 on an and gate (the end) then the input number is 2.</remarks>
        public uint Input
        {
            get { return m_Input; }
            set { m_Input = value; }
        }
        /// <summary>
        /// Gets or sets the optional mid point ID.
        /// </summary>
        public uint? MidPoint
        {
            get { return m_MidPoint; }
            set { m_MidPoint = value; }
        }
        /// <summary>
        /// Gets the xml connection node.
        /// </summary>
        public XmlNode ConnectionNode
        {
            get
            {
                XmlDocument node = new XmlDocument();
                XmlElement Root = node.CreateElement(LogicConnectionElement_Root);

                ProjectFile.CreateSimpleAttribute(Root, LogicConnectionAttribute_ID, m_ID.ToString());
                ProjectFile.CreateSimpleAttribute(Root, LogicConnectionAttribute_Start, m_Start.ToString());
                ProjectFile.CreateSimpleAttribute(Root, LogicConnectionAttribute_End, m_End.ToString());
                ProjectFile.CreateSimpleAttribute(Root, LogicConnectionAttribute_Input, m_Input.ToString());

                // The attribute is written only when a value is present, so a file without it
                // loads with MidPoint null.
                if (MidPoint.HasValue)
                    ProjectFile.CreateSimpleAttribute(Root, LogicConnectionAttribute_MidPoint, m_MidPoint.Value.ToString());

                return Root;
            }
        }
        /// <summary>
        /// Creates a new file connection.
        /// </summary>
        /// <param name="ID">The ID of the connection to be created.</param>
        /// <param name="Start">The start (source) element ID.</param>
        /// <param name="End">The end (destination) element ID.</param>
        /// <param name="Input">The input ID associated.</param>
        public ProjectFileConnection(uint ID, uint Start, uint End, uint Input)
            : this(ID, Start, End, Input, null)
        {
        }
        /// <summary>
        /// Creates a new file connection.
        /// </summary>
        /// <param name="ID">The ID of the connection to be created.</param>
        /// <param name="Start">The start (source) element ID.</param>
        /// <param name="End">The end (destination) element ID.</param>
        /// <param name="MidPoint">An optional mid point ID.</param>
        /// <param name="Input">The input ID associated.</param>
        public ProjectFileConnection(uint ID, uint Start, uint End, uint Input, uint? MidPoint)
        {
            m_ID = ID;
            m_Start = Start;
            m_End = End;
            // Mid point is optional and may be null; the other IDs are not checked against the
            // diagram's elements.
            m_MidPoint = MidPoint;
            m_Input = Input;
        }
        /// <summary>
        /// Creates a connection from an XML node.
        /// </summary>
        /// <param name="ConnectionNode">The XML node containing the connection description.</param>
        public ProjectFileConnection(XmlNode ConnectionNode)
        {
            // Unlike the element classes, this constructor does not wrap its failures; a missing
            // attribute throws NullReferenceException and bad text throws FormatException or
            // OverflowException.
            m_ID = Convert.ToUInt32(ConnectionNode.Attributes[LogicConnectionAttribute_ID].Value);
            m_Start = Convert.ToUInt32(ConnectionNode.Attributes[LogicConnectionAttribute_Start].Value);
            m_End = Convert.ToUInt32(ConnectionNode.Attributes[LogicConnectionAttribute_End].Value);
            m_Input = Convert.ToUInt32(ConnectionNode.Attributes[LogicConnectionAttribute_Input].Value);

            // The indexer returns null for a missing attribute, which is how a connection without
            // a mid point is detected.
            XmlAttribute MidPointAtt = ConnectionNode.Attributes[LogicConnectionAttribute_MidPoint];

            if (MidPointAtt != null)
                m_MidPoint = Convert.ToUInt32(MidPointAtt.Value);
        }
    }
}
