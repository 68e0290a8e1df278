using System;
using System.Linq;
using System.Xml;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// A logic element representing a Label.
    /// </summary>
    public class ProjectFileLogicLabel : ProjectFileLogicBase
    {
        /// <summary>
        /// The name of the logic type of this element.
        /// </summary>
        public const string TypeString = "label";

        /// <summary>
        /// The element defining the string the label will use.
        /// </summary>
        public const string LogicLabelElement_Text = "text";

        private string m_Text;

        /// <summary>
        /// The string the label will use.
        /// </summary>
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        /// <summary>
        /// Gets the logic node for the element.
        /// </summary>
        public override XmlNode LogicNode
        {
            get
            {
                XmlNode Root = base.LogicNode;

                // Unlike the counter, a label never checks this type attribute when loading, so
                // the type alone does not stop a label from reading another element's node.
                ProjectFile.CreateSimpleAttribute((XmlElement)Root, LogicObjectAttribute_Type, TypeString);

                // A null text writes an element with no content, which reads back as an empty
                // string.
                XmlElement PersistentElement = ProjectFile.CreateSimpleElement(Root.OwnerDocument, LogicLabelElement_Text, m_Text);
                Root.AppendChild(PersistentElement);

                ValidateNode(Root, false);

                return Root;
            }
        }
        /// <summary>
        /// Creates a new label object.
        /// </summary>
        /// <param name="ID">The numeric ID of object.</param>
        /// <param name="X">The X axis position of logic element.</param>
        /// <param name="Y">The Y axis position of logic element.</param>
        /// <param name="Comment">The comment associated with the logic element.</param>
        /// <param name="Text">The string the label will use.</param>
        public ProjectFileLogicLabel(uint ID, uint X, uint Y, string Comment, string Text)
            : base(ID, X, Y, Comment)
        {
            m_Text = Text;
        }
        /// <summary>
        /// Opens the object from an xml node.
        /// </summary>
        /// <param name="LogicObjectNode">The label node.</param>
        public ProjectFileLogicLabel(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            // The base constructor has already read the id, position and comment; this step adds
            // only the label text.
            ValidateNode(LogicObjectNode, true);
        }

        /// <summary>
        /// Validates the xml node and optionally extracts the data.
        /// </summary>
        /// <param name="LogicObjectNode">The label node.</param>
        /// <param name="ExtractData">Whether or not to extract data.</param>
        /// <exception cref="ProjectFileExceptionParseError">If the xml node structure is invalid.</exception>
        private void ValidateNode(XmlNode LogicObjectNode, bool ExtractData)
        {
            try
            {
                // InnerText concatenates all descendant text, so any markup nested inside the text
                // element is flattened on load.
                string sText = LogicObjectNode.SelectSingleNode(LogicLabelElement_Text).InnerText;

                if (ExtractData)
                {
                    m_Text = sText;
                }

            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }
    }
    
}
