using System;
using System.Linq;
using System.Xml;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// Base class for generic logic element.
    /// </summary>
    public abstract class ProjectFileLogicBase
    {
        /// <summary>
        /// The element defining the root of a generic logic element.
        /// </summary>
        public const string LogicObjectElement_Root = "object";
        /// <summary>
        /// The attribute defining the numeric ID of a generic logic element.
        /// </summary>
        public const string LogicObjectAttribute_ID = "id";
        /// <summary>
        /// The attribute defining the X axis position of a generic logic element.
        /// </summary>
        public const string LogicObjectAttribute_X = "x";
        /// <summary>
        /// The attribute defining the Y axis position of generic logic element.
        /// </summary>
        public const string LogicObjectAttribute_Y = "y";
        /// <summary>
        /// The element defining the comment belonging the generic logic element.
        /// </summary>
        public const string LogicObjectElement_Comment = "comment";
        /// <summary>
        /// The attribute defining the object type of a generic logic element. 
        /// </summary>
        public const string LogicObjectAttribute_Type = "type";

        private uint m_ID;
        private uint m_X;
        private uint m_Y;
        private string m_Comment;

        /// <summary>
        /// The numeric ID of a generic logic element.
        /// </summary>
        public uint ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        /// <summary>
        /// The X axis position of logic element.
        /// </summary>
        public uint X
        {
            get { return m_X; }
            set { m_X = value; }
        }
        /// <summary>
        /// The Y axis position of logic element.
        /// </summary>
        public uint Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }
        /// <summary>
        /// The comment associated with the logic element.
        /// </summary>
        public string Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; }
        }
        /// <summary>
        /// Gets the generic logic element node.
        /// </summary>
        public virtual XmlNode LogicNode
        {
            get
            {

                // Each call builds a fresh XmlDocument, so the returned element belongs to a
                // throwaway owner document; callers that place it into another document must
                // import it first, as the diagram does.
                XmlDocument node = new XmlDocument();
                XmlElement Root = node.CreateElement(LogicObjectElement_Root);

                ProjectFile.CreateSimpleAttribute(Root, LogicObjectAttribute_ID, m_ID.ToString());
                ProjectFile.CreateSimpleAttribute(Root, LogicObjectAttribute_X, m_X.ToString());
                ProjectFile.CreateSimpleAttribute(Root, LogicObjectAttribute_Y, m_Y.ToString());
                // The comment element is always written, even when the comment is empty, because
                // the reader selects it and dereferences it without a null check.
                XmlElement CommentElement = ProjectFile.CreateSimpleElement(node, LogicObjectElement_Comment, m_Comment);
                Root.AppendChild(CommentElement);

                // Re-reading the node just built makes a save fail with the same parse error a
                // load would, so a value that cannot round-trip is caught before it is written.
                ValidateNode(Root, false);

                return Root;
            }
        }

        /// <summary>
        /// Creates a new project file logic.
        /// </summary>
        /// <param name="ID">The numeric ID of object.</param>
        /// <param name="X">The X axis position of logic element.</param>
        /// <param name="Y">The Y axis position of logic element.</param>
        /// <param name="Comment">The comment associated with the logic element.</param>
        public ProjectFileLogicBase(uint ID, uint X, uint Y, string Comment)
        {
            m_ID = ID;
            m_X = X;
            m_Y = Y;
            m_Comment = Comment;
        }
        /// <summary>
        /// Opens the file from an xml node.
        /// </summary>
        /// <param name="LogicObjectNode">The generic logic element node.</param>
        public ProjectFileLogicBase(XmlNode LogicObjectNode)
        {
            // Fields stay at their defaults until validation passes; a missing attribute or a
            // non-numeric ID, X or Y throws before any field is assigned.
            ValidateNode(LogicObjectNode, true);
        }
        /// <summary>
        /// Validates the xml node and optionally extracts the data.
        /// </summary>
        /// <param name="LogicObjectNode">The generic logic element node.</param>
        /// <param name="ExtractData">Whether or not to extract data.</param>
        /// <exception cref="ProjectFileExceptionParseError">If the xml node structure is invalid.</exception>
        private void ValidateNode(XmlNode LogicObjectNode, bool ExtractData)
        {
            try
            {
                if (LogicObjectNode.Name != LogicObjectElement_Root)
                    throw new ProjectFileExceptionParseError(String.Format("Node name ({0}) not valid.", LogicObjectNode.Name));

                // Convert.ToUInt32 rejects negative numbers and values above 4294967295, and a
                // missing attribute gives a null reference; the catch below turns each of these
                // into one parse error.
                uint nID = Convert.ToUInt32(LogicObjectNode.Attributes[LogicObjectAttribute_ID].Value);
                uint nX = Convert.ToUInt32(LogicObjectNode.Attributes[LogicObjectAttribute_X].Value);
                uint nY = Convert.ToUInt32(LogicObjectNode.Attributes[LogicObjectAttribute_Y].Value);
                string sComment = LogicObjectNode.SelectSingleNode(LogicObjectElement_Comment).InnerText;

                if (ExtractData)
                {
                    // All values are parsed before any is assigned, so a failed load never leaves
                    // the object half filled.
                    m_ID = nID;
                    m_X = nX;
                    m_Y = nY;
                    m_Comment = sComment;
                }

            }
            catch (Exception ex)
            {
                // The original failure is kept as the inner exception, because the message alone
                // does not say which attribute or element was bad.
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }
    }
}
