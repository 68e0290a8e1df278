using System;
using System.Linq;
using System.Xml;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// Base class for generic user-defined logic element.
    /// </summary>
    public abstract class ProjectFileLogicUserBase : ProjectFileLogicBase
    {
        /// <summary>
        /// The element defining the Username of a generic user-defined logic element.
        /// </summary>
        public const string LogicObjectElement_Username = "username";

        private string m_UserName;

        /// <summary>
        /// The Username of the generic user-defined logic element.
        /// </summary>
        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }
        /// <summary>
        /// Gets the generic user-defined logic element xml node.
        /// </summary>
        public override XmlNode LogicNode
        {
            get
            {
                // The base node already holds the id, position and comment, so the username is
                // appended after them; the element order in the file follows the order of the
                // overrides.
                XmlNode Root = base.LogicNode;

                XmlElement UsernameElement = ProjectFile.CreateSimpleElement(Root.OwnerDocument, LogicObjectElement_Username, m_UserName);
                Root.AppendChild(UsernameElement);

                // Only the username is checked here; the base override has already validated its
                // own part of this same node.
                ValidateNode(Root, false);

                return Root;
            }
        }
        /// <summary>
        /// Creates a new project file user-defined logic.
        /// </summary>
        /// <param name="ID">The numeric ID of object.</param>
        /// <param name="X">The X axis position of logic element.</param>
        /// <param name="Y">The Y axis position of logic element.</param>
        /// <param name="Comment">The comment associated with the logic element.</param>
        /// <param name="UserName">The Username of the generic user-defined logic element.</param>
        public ProjectFileLogicUserBase(uint ID, uint X, uint Y, string Comment, string UserName)
            : base(ID, X, Y, Comment)
        {
            m_UserName = UserName;
        }
        /// <summary>
        /// Opens the file from an xml node.
        /// </summary>
        /// <param name="LogicObjectNode">The generic user-defined logic element node.</param>
        public ProjectFileLogicUserBase(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            // The base constructor has already filled the shared fields, so this step only reads
            // the username; a missing username element throws here.
            ValidateNode(LogicObjectNode, true);
        }
        /// <summary>
        /// Validates the xml node and optionally extracts the data.
        /// </summary>
        /// <param name="LogicObjectNode">The generic user-defined logic element node.</param>
        /// <param name="ExtractData">Whether or not to extract data.</param>
        /// <exception cref="ProjectFileExceptionParseError">If the xml node structure is invalid.</exception>
        private void ValidateNode(XmlNode LogicObjectNode, bool ExtractData)
        {
            try
            {
                string sUserName = LogicObjectNode.SelectSingleNode(LogicObjectElement_Username).InnerText;

                if (ExtractData)
                {
                    m_UserName = sUserName;
                }

            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }
    }
}
