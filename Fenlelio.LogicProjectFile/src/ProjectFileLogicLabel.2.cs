/*
 * Represents a label logic object. It carries only the common fields, and its text is the base
 * class's label comment. Both its XML constructor and LogicNode check that the type attribute is
 * exactly "label"; LogicNode adds that attribute before the check, so its own output passes.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Fenlelio.LogicProjectFile
{
    public class ProjectFileLogicLabel : ProjectFileLogicBase
    {
        #region Constants

        public const string TypeString = "label";

        #endregion //Constants

        #region From XML

        public ProjectFileLogicLabel(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            ValidateNode(LogicObjectNode);

        }

        #endregion //From XML

        #region Create XML

        public override System.Xml.XmlNode LogicNode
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

        /// <summary>
        /// Throws ProjectFileExceptionParseError for a wrong or missing type attribute and reads
        /// nothing else.
        /// </summary>
        private void ValidateNode(XmlNode LogicObjectNode)
        {
            try
            {
                if (LogicObjectNode.Attributes[LogicObjectAttribute_Type].Value != ProjectFileLogicLabel.TypeString)
                {
                    throw new Exception(String.Format("Was expecting '{0}' type attribute.", TypeString));
                }
              
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }

        /// <summary>
        /// When built in code, the label text is passed as Comment; a blank Comment writes no label
        /// element.
        /// </summary>
        public ProjectFileLogicLabel(uint ID, uint X, uint Y, string Comment) : base(ID, X, Y, Comment)
        {
    
        }
    }
}
