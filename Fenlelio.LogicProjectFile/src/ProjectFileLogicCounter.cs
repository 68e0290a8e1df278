using System;
using System.Linq;
using System.Xml;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// A logic element representing a counter with persistent or resetting behaviour.
    /// </summary>
    public class ProjectFileLogicCounter : ProjectFileLogicUserBase
    {
        /// <summary>
        /// The name of the logic type of this element.
        /// </summary>
        public const string TypeString = "counter";

        /// <summary>
        /// The element defining the persistence of a counter value.
        /// </summary>
        public const string LogicCounterElement_Persistent = "persistent";
        /// <summary>
        /// The element defining the threshold value of a counter.
        /// </summary>
        public const string LogicCounterElement_Threshold = "threshold";

        private bool m_Persistent;
        private uint m_Threshold;

        /// <summary>
        /// The persistent value of the count. True for persistent otherwise false for resetting.
        /// </summary>
        public bool Persistent
        {
            get { return m_Persistent; }
            set { m_Persistent = value; }
        }
        /// <summary>
        /// The value where on reaching or exceeding, the counter value is reset.
        /// </summary>
        public uint Threshold
        {
            // The value is stored and written as it is; nothing here enforces a range, and zero is
            // accepted.
            get { return m_Threshold; }
            set { m_Threshold = value; }
        }
        /// <summary>
        /// Gets the logic node for the element.
        /// </summary>
        public override XmlNode LogicNode
        {
            get
            {
                XmlNode Root = base.LogicNode;

                ProjectFile.CreateSimpleAttribute((XmlElement)Root, LogicObjectAttribute_Type, TypeString);

                // Persistent comes before threshold in the file, but reading finds each element by
                // name.
                XmlElement PersistentElement = ProjectFile.CreateSimpleElement(Root.OwnerDocument, LogicCounterElement_Persistent, m_Persistent.ToString().ToLower());
                XmlElement ThresholdElement = ProjectFile.CreateSimpleElement(Root.OwnerDocument, LogicCounterElement_Threshold, m_Threshold.ToString());

                Root.AppendChild(PersistentElement);
                Root.AppendChild(ThresholdElement);

                ValidateNode(Root, false);

                return Root;
            }
        }
        /// <summary>
        /// Creates a new counter object.
        /// </summary>
        /// <param name="ID">The numeric ID of object.</param>
        /// <param name="X">The X axis position of logic element.</param>
        /// <param name="Y">The Y axis position of logic element.</param>
        /// <param name="Comment">The comment associated with the logic element.</param>
        /// <param name="UserName">The Username of the generic user-defined logic element.</param>
        /// <param name="Persistent">The persistent value of the count. True for persistent otherwise false for resetting.</param>
        /// <param name="Threshold">The value where on reaching or exceeding, the counter value is reset.</param>
        public ProjectFileLogicCounter(uint ID, uint X, uint Y, string Comment, string UserName, bool Persistent, uint Threshold)
            : base(ID, X, Y, Comment, UserName)
        {
            m_Persistent = Persistent;
            m_Threshold = Threshold;
        }
        /// <summary>
        /// Opens the object from an xml node.
        /// </summary>
        /// <param name="LogicObjectNode">The object node.</param>
        public ProjectFileLogicCounter(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            ValidateNode(LogicObjectNode, true);
        }
        /// <summary>
        /// Validates the xml node and optionally extracts the data.
        /// </summary>
        /// <param name="LogicObjectNode">The object node.</param>
        /// <param name="ExtractData">Whether or not to extract data.</param>
        /// <exception cref="ProjectFileExceptionParseError">If the xml node structure is invalid.</exception>
        private void ValidateNode(XmlNode LogicObjectNode, bool ExtractData)
        {
            try
            {
                // Among the element classes shown, only the counter checks its own type attribute,
                // so a node of another type fails here even if it has the right child elements.
                if(LogicObjectNode.Attributes[LogicObjectAttribute_Type].Value != TypeString)
                    throw new Exception("Was expecting counter attribute.");

                bool bPersistent = Convert.ToBoolean(LogicObjectNode.SelectSingleNode(LogicCounterElement_Persistent).InnerText);
                // The threshold must be an unsigned decimal from 0 to 4294967295, or the load
                // fails.
                uint nThreshold = Convert.ToUInt32(LogicObjectNode.SelectSingleNode(LogicCounterElement_Threshold).InnerText);

                if (ExtractData)
                {
                    m_Persistent = bPersistent;
                    m_Threshold = nThreshold;
                }

            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }
    }
}
