/*
 * Represents a counter logic object with a pulse count and a reset type, read strictly from its
 * object element and written back to one. The XML constructor lets the base read the common fields
 * and then calls ValidateNode with ExtractData true, which checks the type and stores both values.
 * LogicNode builds the element, adds the type, pulse count and reset type, and runs the same
 * ValidateNode with ExtractData false over its own output. Both values go through
 * ProjectFileLogicTimer.ParseUint, so a missing or non-numeric value stops the load.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Fenlelio.LogicProjectFile
{
    public class ProjectFileLogicCounter : ProjectFileLogicBase
    {
        #region Constants

        public const string TypeString = "counter";
        /// <summary>
        /// The element name is taken from the base class constant
        /// LogicObjectAttribute_PulsesToCount, so the two always match.
        /// </summary>
        public const string LogicObjectElement_PulsesToCountElement = LogicObjectAttribute_PulsesToCount;
        public const string LogicObjectElement_ResetTypeElement = "resettype";

        #endregion //Constants

        #region Properties

        /// <summary>
        /// Has no initializer and stays 0 until a constructor, ValidateNode or the setter assigns
        /// it.
        /// </summary>
        private uint m_PulsesToCount;
        public uint PulsesToCount
        {get{return m_PulsesToCount;} set { m_PulsesToCount = value; } }

        private uint m_ResetType = 0;
        public uint ResetType
        { get { return m_ResetType; } set { m_ResetType = value; } }

        #endregion //Properties

        #region Create XML

        public override System.Xml.XmlNode LogicNode
        {
            get
            {
                XmlNode NewNode = base.LogicNode;

                // Create the Type atribute
                ProjectFile.CreateSimpleAttribute((XmlElement)NewNode, LogicObjectAttribute_Type, TypeString);

                // Create Pulses To Count atribute
                XmlElement PulsesToCountElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_PulsesToCountElement, m_PulsesToCount.ToString());
                // After the common fields, the children come in the order pulse count, then reset
                // type.
                NewNode.AppendChild(PulsesToCountElement);

                // Create Reset Type atribute
                XmlElement ResetTypeElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_ResetTypeElement, m_ResetType.ToString());
                NewNode.AppendChild(ResetTypeElement);

                // Validate the node
                ValidateNode(NewNode, false);

                return NewNode;
            }
        }

        #endregion //Create XML

        #region New

        public ProjectFileLogicCounter(uint ID, uint X, uint Y, string Comment, uint PulsesToCount , uint Reset ) : base(ID, X, Y, Comment)
        {
            m_PulsesToCount = PulsesToCount;
            m_ResetType = Reset;

        }


        #endregion //New

        #region From XML

        public ProjectFileLogicCounter(XmlNode LogicObjectNode) : base(LogicObjectNode)
        {
            ValidateNode(LogicObjectNode, true);
        }

        /// <summary>
        /// This method will validate a project file node and return the model
        /// </summary>
        /// <param name="LogicObjectNode"></param>
        private void ValidateNode(XmlNode LogicObjectNode, bool ExtractData)
        {
            // Example: a reset type element with text "2" gives ResetType 2 when ExtractData is
            // true. Text "x" makes ParseUint throw, and the catch wraps that as
            // ProjectFileExceptionParseError.
            try
            {
                if (LogicObjectNode.Attributes[LogicObjectAttribute_Type].Value != ProjectFileLogicCounter.TypeString)
                {
                    throw new Exception(String.Format("Was expecting '{0}' type attribute.", TypeString));
                }
                uint PulsesToCount;
                
                // A missing element makes SelectSingleNode return null, and InnerText throws
                // before ParseUint runs; either failure ends in the catch below.
                PulsesToCount = ProjectFileLogicTimer.ParseUint(LogicObjectNode.SelectSingleNode(LogicObjectElement_PulsesToCountElement).InnerText ,LogicObjectElement_PulsesToCountElement );
                
                uint ResetType;
                ResetType = ProjectFileLogicTimer.ParseUint(LogicObjectNode.SelectSingleNode(LogicObjectElement_ResetTypeElement).InnerText ,LogicObjectElement_ResetTypeElement );


                // Values are stored only after both have parsed, so a failure leaves the fields as
                // they were.
                if (ExtractData)
                {
                   m_PulsesToCount = PulsesToCount;
                   m_ResetType = ResetType;
                }
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }

        #endregion //From XML
    }
}
