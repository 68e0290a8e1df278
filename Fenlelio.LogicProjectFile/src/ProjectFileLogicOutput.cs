using System;
using System.Linq;
using System.Xml;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// A logic element representing a Logic Output.
    /// </summary>
    public class ProjectFileLogicOutput : ProjectFileLogicInputOutput
    {
        /// <summary>
        /// Gets the logic node for the element.
        /// </summary>
        public override XmlNode LogicNode
        {
            get
            {
                XmlNode Root = base.LogicNode;

                // This attribute is added after the base validation, so only the check below
                // covers it.
                ProjectFile.CreateSimpleAttribute((XmlElement)Root, LogicObjectAttribute_Type, "output");

                ValidateNode(Root);

                return Root;
            }
        }
        /// <summary>
        /// Opens the file from an xml node.
        /// </summary>
        /// <param name="OutputNode">The generic output logic element node.</param>
        public ProjectFileLogicOutput(XmlNode OutputNode)
            : base(OutputNode)
        {
            // The generic fields are read first, and only then is the node rejected if its type
            // attribute is not "output".
            ValidateNode(OutputNode);
        }

        /// <summary>
        /// Creates a new project file output logic.
        /// </summary>
        /// <param name="ID">The numeric ID of object.</param>
        /// <param name="X">The X axis position of logic element.</param>
        /// <param name="Y">The Y axis position of logic element.</param>
        /// <param name="Comment">The comment associated with the logic element.</param>
        /// <param name="UserName">The Username of the generic user-defined logic element.</param>
        /// <param name="Class">The type of input/output.</param>
        /// <param name="SettingName">The name of the input/output setting file object.</param>
        /// <param name="CreateSetting">Whether the setting file object should be created.</param>
        public ProjectFileLogicOutput(uint ID, uint X, uint Y, string Comment, string UserName, 
                                        eInputOutputClass Class, string SettingName, bool CreateSetting)
            : base(ID, X, Y, Comment, UserName, Class, SettingName, CreateSetting)
        {
        }

        /// <summary>
        /// Validates the xml node.
        /// </summary>
        /// <param name="OutputNode">The generic output logic element node.</param>
        /// <exception cref="ProjectFileExceptionParseError">If the xml node structure is invalid.</exception>
        private void ValidateNode(XmlNode OutputNode)
        {
            try
            {
                // A missing type attribute gives a null reference, which is reported through the
                // same parse error.
                if (OutputNode.Attributes["type"].Value != "output")
                    throw new Exception("Was expecting output type attribute.");

            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }
    }
}
