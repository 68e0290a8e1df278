/*
 * Represents a latch logic object with three trigger settings, read leniently from its object
 * element and written back to one. The XML constructor checks the type and stores all three values
 * through ValidateNode with ExtractData true. LogicNode adds the type and the three elements to
 * the base element, then runs ValidateNode with ExtractData false over its own output. Each
 * setting defaults to 0 when its element is absent or is not a valid unsigned number, so only a
 * missing or wrong type attribute makes the load fail.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Fenlelio.LogicProjectFile
{
    public class ProjectFileLogicLatch : ProjectFileLogicBase
    {
        #region Constants

        public const string TypeString = "latch";
        public const string LogicObjectElement_SetResetTriggerTypeElement = "setenabletriggertype";
        /// <summary>
        /// The ClockTriggerOn value is stored under the element name "clear", both when it is read
        /// and when it is written.
        /// </summary>
        public const string LogicObjectElement_ClockTriggerOnElement = "clear"; // Legacy
        public const string LogicObjectElement_ResetTriggerTypeElement = "resetenabletriggertype";
        
        #endregion //Constants

        #region Properties

        private uint m_SetResetTriggerType = 0;
        public uint SetResetTriggerType
        { get { return m_SetResetTriggerType; } set { m_SetResetTriggerType = value; } }

        private uint m_ClockTriggerOn = 0;
        public uint ClockTriggerOn
        { get { return m_ClockTriggerOn; } set { m_ClockTriggerOn = value; } }

        private uint m_ResetTriggerType = 0;
        public uint ResetTriggerType
        { get { return m_ResetTriggerType; } set { m_ResetTriggerType = value; } }

        #endregion //Properties

        #region From XML

        public ProjectFileLogicLatch(XmlNode LogicObjectNode):base(LogicObjectNode)
        {
            ValidateNode(LogicObjectNode,true);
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

                // Create Set Reset Type atribute
                XmlElement SetResetTriggerTypeElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_SetResetTriggerTypeElement, m_SetResetTriggerType.ToString());
                // After the common fields, the three settings are appended in the order set-reset,
                // clock, reset.
                NewNode.AppendChild(SetResetTriggerTypeElement);

                // Create Clock Trigger On atribute
                XmlElement ClockTriggerOnElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_ClockTriggerOnElement, m_ClockTriggerOn.ToString());
                NewNode.AppendChild(ClockTriggerOnElement);

                // Create Reset Type atribute
                XmlElement ResetTriggerTypeElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_ResetTriggerTypeElement, m_ResetTriggerType.ToString());
                NewNode.AppendChild(ResetTriggerTypeElement);

                // Validate the node
                ValidateNode(NewNode,false);

                return NewNode;
            }
        }

        #endregion //Create XML

        #region New

        /// <summary>
        /// Arguments come in the order set-reset, clock, reset.
        /// </summary>
        public ProjectFileLogicLatch(uint ID, uint X, uint Y, string Comment, uint SetReset, uint Clock, uint Reset)
            :base(ID,X,Y,Comment)
        {
            m_SetResetTriggerType = SetReset;
            m_ClockTriggerOn = Clock;
            m_ResetTriggerType = Reset;
          
        }

        #endregion //New
        /// <summary>
        /// Parses into locals and copies them to the fields only when ExtractData is true. Example:
        /// &lt;setenabletriggertype&gt;2&lt;/setenabletriggertype&gt; with no reset element gives
        /// SetResetTriggerType 2 and ResetTriggerType 0.
        /// </summary>
        private void ValidateNode(XmlNode LogicObjectNode , bool ExtractData)
        {
            try
            {
                if (LogicObjectNode.Attributes[LogicObjectAttribute_Type].Value != ProjectFileLogicLatch.TypeString)
                {
                    throw new Exception(String.Format("Was expecting '{0}' type attribute.", TypeString));
                }
                uint SetReset;
                // TryParse's return value is ignored, and a failed parse leaves the local at 0, so
                // text such as "-1" is read as 0 instead of raising an error.
                UInt32.TryParse(
                    LogicObjectNode.SelectSingleNode(LogicObjectElement_SetResetTriggerTypeElement) == null ?
                    "" :
                    LogicObjectNode.SelectSingleNode(LogicObjectElement_SetResetTriggerTypeElement).InnerText,
                    out SetReset);

                uint Clock;
                // Legacy projects used the Clear trigger type instead of a new ClockTriggerOn
                UInt32.TryParse(LogicObjectNode.SelectSingleNode(LogicObjectElement_ClockTriggerOnElement) == null ?
                  "" :
                  LogicObjectNode.SelectSingleNode(LogicObjectElement_ClockTriggerOnElement).InnerText,
                  out Clock);

                uint Reset;
                UInt32.TryParse(LogicObjectNode.SelectSingleNode(LogicObjectElement_ResetTriggerTypeElement) == null ?
                  "" :
                  LogicObjectNode.SelectSingleNode(LogicObjectElement_ResetTriggerTypeElement).InnerText,
                  out Reset);


                if (ExtractData)
                {
                    m_SetResetTriggerType = SetReset;
                    m_ClockTriggerOn = Clock;
                    m_ResetTriggerType = Reset;
                }
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }

    }
}
