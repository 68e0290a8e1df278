using System;
using System.Linq;
using System.Xml;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// A logic element representing a Persistent or Resetting Latch.
    /// </summary>
    public class ProjectFileLogicLatch : ProjectFileLogicUserBase
    {
        /// <summary>
        /// The name of the logic type of this element.
        /// </summary>
        public const string TypeString = "latch";

        /// <summary>
        /// The element defining the persistent state of this logic element.
        /// </summary>
        public const string LogicLatchElement_Persistent = "persistent";

        private bool m_Persistent;

        /// <summary>
        /// The persistent state of this logic element. True for persistent otherwise false for resetting.
        /// </summary>
        public bool Persistent
        {
            get { return m_Persistent; }
            set { m_Persistent = value; }
        }

        /// <summary>
        /// Gets the logic node for the element.
        /// </summary>
        public override XmlNode LogicNode
        {
            get
            {
                XmlNode Root = base.LogicNode;

                // The type attribute is added only by the concrete class, so the base overrides
                // never see it and never check it.
                ProjectFile.CreateSimpleAttribute((XmlElement)Root, LogicObjectAttribute_Type, TypeString);

                // The bool is lowercased to write "true" or "false"; Convert.ToBoolean accepts
                // either case on reading, so both forms load.
                XmlElement PersistentElement = ProjectFile.CreateSimpleElement(Root.OwnerDocument, LogicLatchElement_Persistent, m_Persistent.ToString().ToLower());
                Root.AppendChild(PersistentElement);

                // This validation is public, unlike the private checks in the other element
                // classes, so callers can re-run it on any node.
                ValidateNode(Root, false);

                return Root;
            }
        }
        /// <summary>
        /// Creates a new Latch object.
        /// </summary>
        /// <param name="ID">The numeric ID of object.</param>
        /// <param name="X">The X axis position of logic element.</param>
        /// <param name="Y">The Y axis position of logic element.</param>
        /// <param name="Comment">The comment associated with the logic element.</param>
        /// <param name="UserName">The Username of the generic user-defined logic element.</param>
        /// <param name="Persistent">The persistent state of this logic element. True for persistent otherwise false for resetting.</param>
        public ProjectFileLogicLatch(uint ID, uint X, uint Y, string Comment, string UserName, bool Persistent)
            : base(ID, X, Y, Comment, UserName)
        {
            m_Persistent = Persistent;
        }
        /// <summary>
        /// Opens the object from an xml node.
        /// </summary>
        /// <param name="LogicObjectNode">The object node.</param>
        public ProjectFileLogicLatch(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            // A missing or non-boolean persistent element makes the whole latch fail to load with
            // a parse error.
            ValidateNode(LogicObjectNode, true);
        }
        /// <summary>
        /// Validates the xml node and optionally extracts the data.
        /// </summary>
        /// <param name="LogicObjectNode">The object node.</param>
        /// <param name="ExtractData">Whether or not to extract data.</param>
        /// <exception cref="ProjectFileExceptionParseError">If the xml node structure is invalid.</exception>
        public void ValidateNode(XmlNode LogicObjectNode, bool ExtractData)
        {
            try
            {
                // Convert.ToBoolean takes only "true" or "false", ignoring case and surrounding
                // whitespace; "1", "yes" or empty text throw.
                bool bPersistent = Convert.ToBoolean(LogicObjectNode.SelectSingleNode(LogicLatchElement_Persistent).InnerText);

                if (ExtractData)
                {
                    m_Persistent = bPersistent;
                }

            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }
    }
}
