/*
 * Represents a timer logic object with on time, off time, pulse, run count, start trigger and
 * reset trigger, all required in its object element. ValidateNode parses the six values strictly
 * through ParseUint and stores them only when ExtractData is true, as in the XML constructor.
 * LogicNode builds the element with the type and six children and runs ValidateNode with false
 * over it. The counter class also uses ParseUint, and both static helpers report failures as a
 * plain Exception whose message names the data; ValidateNode wraps that in
 * ProjectFileExceptionParseError.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Fenlelio.LogicProjectFile
{
    public class ProjectFileLogicTimer : ProjectFileLogicBase
    {
        #region Constants

        public const string TypeString = "timer";
        public const string LogicObjectElement_OnTimeElement = "ontime";
        /// <summary>
        /// The off time element name comes from the base class constant
        /// LogicObjectAttribute_OffTime.
        /// </summary>
        public const string LogicObjectElement_OffTimeElement = LogicObjectAttribute_OffTime;
        public const string LogicObjectElement_PulseElement = "pulse";
        public const string LogicObjectElement_RunCountElement = "runcount";
        /// <summary>
        /// The start and reset triggers are written under the short element names trigger and
        /// reset.
        /// </summary>
        public const string LogicObjectElement_StartTriggerElement = "trigger";
        public const string LogicObjectElement_ResetTriggerElement = "reset";

        #endregion //Constants

        #region Properties

        private uint m_OnTime;
        public uint OnTime
        {get{return m_OnTime;} set { m_OnTime = value; } }

        private uint m_OffTime;
        public uint OffTime
        {get{return m_OffTime;} set { m_OffTime = value; } }

        private uint m_Pulse;
        public uint Pulse
        { get { return m_Pulse; } set { m_Pulse = value; } }

        private uint m_RunCount;
        public uint RunCount
        { get { return m_RunCount; } set { m_RunCount = value; } }

        private uint m_StartTrigger =0;
        public uint StartTrigger
        { get { return m_StartTrigger; } set { m_StartTrigger = value; } }

        private uint m_ResetTrigger = 0;
        public uint ResetTrigger
        { get { return m_ResetTrigger; } set { m_ResetTrigger = value; } }

        #endregion //Properties

        #region Create XML
        public override System.Xml.XmlNode LogicNode
        {
            get 
            { 
                XmlNode NewNode = base.LogicNode;

                // Create the Type atribute
                ProjectFile.CreateSimpleAttribute((XmlElement)NewNode, LogicObjectAttribute_Type, TypeString);

                // Create On Time atribute
                XmlElement OnTimeElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_OnTimeElement, m_OnTime.ToString());
                // The children are appended in the order on time, off time, pulse, run count,
                // start trigger, reset trigger; the loader finds them by name.
                NewNode.AppendChild(OnTimeElement);

                // Create Off Time atribute
                XmlElement OffTimeElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_OffTimeElement, m_OffTime.ToString());
                NewNode.AppendChild(OffTimeElement);

                // Create Pulse atribute
                XmlElement PulseTimeElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_PulseElement, m_Pulse.ToString());
                NewNode.AppendChild(PulseTimeElement);

                // Create Run Count atribute
                XmlElement RunCountElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_RunCountElement, m_RunCount.ToString());
                NewNode.AppendChild(RunCountElement);

                // Create Start Trigger atribute
                XmlElement StartTriggerElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_StartTriggerElement, m_StartTrigger.ToString());
                NewNode.AppendChild(StartTriggerElement);

                // Create Reset Trigger atribute
                XmlElement ResetTriggerElement = ProjectFile.CreateSimpleElement(NewNode.OwnerDocument, LogicObjectElement_ResetTriggerElement, m_ResetTrigger.ToString());
                NewNode.AppendChild(ResetTriggerElement);

                // Validate the node
                ValidateNode(NewNode, false);

                return NewNode;
            }
        }

        #endregion //Create XML

        #region From XML

        public ProjectFileLogicTimer(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            ValidateNode(LogicObjectNode, true );
        }

        #endregion //From XML

        #region New

        /// <summary>
        /// Arguments follow the same order as the children written by LogicNode.
        /// </summary>
        public ProjectFileLogicTimer(uint ID, uint X, uint Y, string Comment, uint OnTime, uint OffTime, uint Pulse, uint RunCount, uint StartTrigger, uint ResetTrigger)
            : base(ID, X, Y, Comment)
        {
            m_OnTime = OnTime;
            m_OffTime = OffTime;
            m_Pulse = Pulse;
            m_RunCount = RunCount;
            m_StartTrigger = StartTrigger;
            m_ResetTrigger = ResetTrigger;
        }
        #endregion //New

        #region Static helpers

        /// <summary>
        /// Converts Value to a uint. Empty text, non-digits, negatives or values above 4294967295
        /// throw an Exception whose message names DataName, such as "Error parsing 'Timer Pulse'
        /// data from project file.".
        /// </summary>
        public static uint ParseUint(string Value , string DataName)
        {
            try
            {
                return Convert.ToUInt32(Value);
            }
            catch(Exception x)
            {
                throw new Exception(String.Format("Error parsing '{0}' data from project file.", DataName));
            }
        }

        /// <summary>
        /// Parses Value as a member name or numeric string of EnumType and returns its numeric
        /// value as a uint. An unknown name, or a member with a negative value, throws an Exception
        /// naming DataName.
        /// </summary>
        public static uint ParseEnum<T>(string Value, string DataName, Type EnumType)
        {
            try
            {
                return Convert.ToUInt32( Enum.Parse(EnumType, Value));
            }
            catch
            {
                throw new Exception(String.Format("Error parsing '{0}' data from project file.", DataName));
            }
        }
        #endregion // Static helpers

        #region private

        /// <summary>
        /// A missing element gives a null reference before ParseUint runs. The first value that
        /// fails, in the order below, stops validation.
        /// </summary>
        private void ValidateNode(XmlNode LogicObjectNode ,  bool ExtractData)
        {
            try
            {
                if (LogicObjectNode.Attributes[LogicObjectAttribute_Type].Value != ProjectFileLogicTimer.TypeString)
                {
                    throw new Exception(String.Format("Was expecting '{0}' type attribute.", TypeString));
                }
                uint OnTime;

                // Labels such as "Timer On Time" differ from the element names and appear only in
                // the inner exception's message.
                OnTime = ParseUint(LogicObjectNode.SelectSingleNode(LogicObjectElement_OnTimeElement).InnerText , "Timer On Time");

                uint OffTime;

                OffTime = ParseUint( LogicObjectNode.SelectSingleNode(LogicObjectElement_OffTimeElement).InnerText ,"Timer Off Time" );

                uint Pulse;

                Pulse = ParseUint(LogicObjectNode.SelectSingleNode(LogicObjectElement_PulseElement).InnerText , "Timer Pulse");

                uint RunCount;

                RunCount = ParseUint( LogicObjectNode.SelectSingleNode(LogicObjectElement_RunCountElement).InnerText, "Timer Run Count");

                uint StartTrigger;

                StartTrigger = ParseUint( LogicObjectNode.SelectSingleNode(LogicObjectElement_StartTriggerElement).InnerText, "Timer Start Trigger");

                uint ResetTrigger;

                ResetTrigger = ParseUint ( LogicObjectNode.SelectSingleNode(LogicObjectElement_ResetTriggerElement).InnerText , "Timer Reset Trigger");


                // The fields are assigned only after all six values parse, so a failure never
                // leaves the timer partly updated.
                if (ExtractData)
                {
                    m_OnTime = OnTime;
                    m_OffTime = OffTime;
                    m_Pulse = Pulse;
                    m_RunCount = RunCount;
                    m_StartTrigger = StartTrigger;
                    m_ResetTrigger = ResetTrigger;
                }
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }


        #endregion // private
    }
}
