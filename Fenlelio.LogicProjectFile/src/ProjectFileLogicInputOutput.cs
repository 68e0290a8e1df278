using System;
using System.Linq;
using System.Xml;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// Base class for generic input or output logic element.
    /// </summary>
    public abstract class ProjectFileLogicInputOutput : ProjectFileLogicUserBase
    {
        /// <summary>
        /// The element defining the input/output type.
        /// </summary>
        public const string LogicInputOutputElement_Type = "type";
        /// <summary>
        /// The element defining the associated setting file object.
        /// </summary>
        public const string LogicInputOutputElement_Setting = "setting";

        /// <summary>
        /// The attribute defining the name of the input/output setting file object.
        /// </summary>
        public const string LogicInputOutputAttribute_SettingName = "name";
        /// <summary>
        /// The attribute defining whether the setting file object should be created.
        /// </summary>
        public const string LogicInputOutputAttribute_SettingCreate = "create";

        private eInputOutputClass m_InputOutputClass;
        private string m_SettingName;
        private bool m_CreateSetting;

        /// <summary>
        /// The input/output class.
        /// </summary>
        public eInputOutputClass InputOutputClass
        {
            get { return m_InputOutputClass; }
            set { m_InputOutputClass = value; }
        }
        /// <summary>
        /// The name of the input/output setting file object.
        /// </summary>
        public string SettingName
        {
            get { return m_SettingName; }
            set { m_SettingName = value; }
        }
        /// <summary>
        /// Whether the setting file object should be created.
        /// </summary>
        public bool CreateSetting
        {
            get { return m_CreateSetting; }
            set { m_CreateSetting = value; }
        }
        /// <summary>
        /// Gets the generic input or output logic element xml node.
        /// </summary>
        public override XmlNode LogicNode
        {
            get
            {
                XmlNode Root = base.LogicNode;

                // Enum.ToString writes the member name, which must stay "device" or "user" to
                // match the switch used when reading.
                XmlElement TypeElement = ProjectFile.CreateSimpleElement(Root.OwnerDocument, LogicInputOutputElement_Type, m_InputOutputClass.ToString());
                XmlElement SettingElement = Root.OwnerDocument.CreateElement(LogicInputOutputElement_Setting);

                ProjectFile.CreateSimpleAttribute(SettingElement, LogicInputOutputAttribute_SettingName, m_SettingName);
                // Lowercased so the file holds "true" or "false".
                ProjectFile.CreateSimpleAttribute(SettingElement, LogicInputOutputAttribute_SettingCreate, m_CreateSetting.ToString().ToLower());

                Root.AppendChild(TypeElement);
                Root.AppendChild(SettingElement);

                ValidateNode(Root, false);

                return Root;
            }
        }
        /// <summary>
        /// Creates a new project file input/output logic.
        /// </summary>
        /// <param name="ID">The numeric ID of object.</param>
        /// <param name="X">The X axis position of logic element.</param>
        /// <param name="Y">The Y axis position of logic element.</param>
        /// <param name="Comment">The comment associated with the logic element.</param>
        /// <param name="UserName">The Username of the generic user-defined logic element.</param>
        /// <param name="Class">The type of input/output.</param>
        /// <param name="SettingName">The name of the input/output setting file object.</param>
        /// <param name="CreateSetting">Whether the setting file object should be created.</param>
        public ProjectFileLogicInputOutput(uint ID, uint X, uint Y, string Comment, string UserName, eInputOutputClass Class, string SettingName, bool CreateSetting)
            : base(ID, X, Y, Comment, UserName)
        {
            m_SettingName = SettingName;
            m_CreateSetting = CreateSetting;
            m_InputOutputClass = Class;
        }
        /// <summary>
        /// Opens the file from an xml node.
        /// </summary>
        /// <param name="LogicObjectNode">The generic input/output logic element node.</param>
        public ProjectFileLogicInputOutput(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            // The class, setting name and create flag are read here, after the base has read the
            // username.
            ValidateNode(LogicObjectNode, true);
        }
        /// <summary>
        /// Validates the xml node and optionally extracts the data.
        /// </summary>
        /// <param name="LogicObjectNode">The generic input/output logic element node.</param>
        /// <param name="ExtractData">Whether or not to extract data.</param>
        /// <exception cref="ProjectFileExceptionParseError">If the xml node structure is invalid.</exception>
        private void ValidateNode(XmlNode LogicObjectNode, bool ExtractData)
        {
            try
            {
                XmlNode Setting = LogicObjectNode.SelectSingleNode(LogicInputOutputElement_Setting);
                bool bCreate = Convert.ToBoolean(Setting.Attributes[LogicInputOutputAttribute_SettingCreate].Value);
                string sName = Setting.Attributes[LogicInputOutputAttribute_SettingName].Value;

                // The class is read from the "type" child element, not from the "type" attribute
                // that input and output set on the same node.
                string sClass = LogicObjectNode.SelectSingleNode(LogicInputOutputElement_Type).InnerText;

                eInputOutputClass eClass;

                // The match is exact and case-sensitive; any value other than "device" or "user"
                // fails the load.
                switch (sClass)
                {
                    case "device":
                        eClass = eInputOutputClass.device;
                        break;

                    case "user":
                        eClass = eInputOutputClass.user;
                        break;

                    default:
                        // This throw is caught below and wrapped again, so the message naming the
                        // unknown class ends up as the inner exception.
                        throw new ProjectFileExceptionParseError("Unknown input/output class: " + sClass);
                }

                if (ExtractData)
                {
                    m_CreateSetting = bCreate;
                    m_SettingName = sName;
                    m_InputOutputClass = eClass;
                }

            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }
    }
}
