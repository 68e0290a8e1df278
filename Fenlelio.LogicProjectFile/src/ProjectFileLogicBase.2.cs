/*
 * Supplies what every logic object shares: ID, X and Y position, class and label comment, read
 * from an object element and written back to one. When loading, subclasses pass the node through
 * base(...) and then run their own type checks; when building objects in code, they use the value
 * constructor. Their LogicNode overrides start from this class's element and append their own
 * children and type attribute. Missing or bad common values fall back to defaults instead of
 * failing, while the static Parse helpers turn conversion errors into
 * ProjectFileExceptionParseError naming the data.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Fenlelio.LogicProjectFile
{
    [System.Diagnostics.DebuggerDisplay("ID:{ID}, {X},{Y}  {Comment}")]
    public partial class ProjectFileLogicBase
    {
        #region Static helper methods

        /// <summary>
        /// Converts Value to an int and wraps any conversion error in a parse error whose message
        /// names DataName; a null Value gives 0, as Convert.ToInt32 does for null strings.
        /// </summary>
        public static int ParseInt(string Value, string DataName)
        {
            try
            {
                return Convert.ToInt32(Value);
            }
            catch(Exception ex)
            {
                throw new ProjectFileExceptionParseError(String.Format("Error parsing '{0}' data from project file.", DataName), ex);
            }
        }

        /// <summary>
        /// The same for a byte, in the range 0 to 255; "256" overflows and becomes a parse error
        /// naming DataName.
        /// </summary>
        public static Byte ParseByte(string Value, string DataName)
        {
            try
            {
                return Convert.ToByte(Value);
            }
            catch(Exception ex)
            {
                throw new ProjectFileExceptionParseError(String.Format("Error parsing '{0}' data from project file.", DataName), ex);
            }
        }

        #endregion //Static helper methods
        #region Constants

        public const string LogicObjectAttribute_ID = "id";
        /// <summary>
        /// Element name for the free-text comment. The label logic type uses the same word as its
        /// type value, but that value is an attribute, not this element.
        /// </summary>
        public const string LogicObjectElement_Label = "label";

        #endregion //Constants

        #region Private members

        private uint m_ID;
        public uint ID
        { get { return m_ID; } }

        /// <summary>
        /// Public field that defaults to user; loading overwrites it only when the class attribute
        /// parses.
        /// </summary>
        public eInputOutputClass m_Class = eInputOutputClass.user;
        public eInputOutputClass Class
        { get { return m_Class; } }

        private string m_Comment = "";
        public string Comment
        { get { return m_Comment; }
            set { m_Comment = value;} }

        private uint m_X = 0;
        public uint X
        { get { return m_X; } }

        private uint m_Y = 0;
        public uint Y
        { get { return m_Y; } }

        #endregion //Private members

        #region Abstract Methods

        /// <summary>
        /// Creates the object element in a new, separate document on each read. Overrides use its
        /// OwnerDocument to create their children, and anyone appending the result elsewhere has to
        /// import it first.
        /// </summary>
        public virtual XmlNode LogicNode
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                XmlNode LogicElement = doc.CreateElement("object");

                ProjectFile.CreateSimpleAttribute((XmlElement)LogicElement,
                    LogicObjectAttribute_ID,
                    m_ID.ToString());

                XmlElement XPos = ProjectFile.CreateSimpleElement(doc, LogicObjectElement_X, m_X.ToString());
                XmlElement YPos = ProjectFile.CreateSimpleElement(doc, LogicObjectElement_Y, m_Y.ToString());
                // Y is appended before X; the loader looks each one up by name, so the order does
                // not affect reading.
                LogicElement.AppendChild(YPos);
                LogicElement.AppendChild(XPos);

                // Both the user and the device class are written out, so the loader reads the
                // class back as it was saved.
                if(m_Class == eInputOutputClass.user || m_Class == eInputOutputClass.device)
                {
                    ProjectFile.CreateSimpleAttribute((XmlElement)LogicElement,
                        LogicObjectAttribute_Class,
                        m_Class.ToString());
                }
                // A comment that is only whitespace writes no label element, so it loads back as
                // an empty string.
                if(m_Comment.Trim().Length > 0)
                {
                    XmlElement Comm = ProjectFile.CreateSimpleElement(doc, LogicObjectElement_Label, m_Comment);


                    LogicElement.AppendChild(Comm);
                }
                return LogicElement;
            }
        }
        #endregion //Abstract Methods

        #region From XML

        /// <summary>
        /// Reads the common fields without throwing on bad values: a TryParse that fails sets its
        /// field to 0.
        /// </summary>
        public ProjectFileLogicBase(XmlNode LogicObjectNode)
        {
            ValidateNode(LogicObjectNode);

            // A missing id becomes "", which TryParse rejects, so ID is 0; "abc" and "-5" also
            // give 0.
            UInt32.TryParse(LogicObjectNode.Attributes[LogicObjectAttribute_ID] == null ? "" : LogicObjectNode.Attributes[LogicObjectAttribute_ID].Value, out m_ID);
            // A missing X or Y element reads as "0", and present but invalid text also gives 0.
            UInt32.TryParse(LogicObjectNode.SelectSingleNode(LogicObjectElement_X) == null ? "0" : LogicObjectNode.SelectSingleNode(LogicObjectElement_X).InnerText, out m_X);
            UInt32.TryParse(LogicObjectNode.SelectSingleNode(LogicObjectElement_Y) == null ? "0" : LogicObjectNode.SelectSingleNode(LogicObjectElement_Y).InnerText, out m_Y);

            m_Comment = LogicObjectNode.SelectSingleNode(LogicObjectElement_Label) == null ? "" : LogicObjectNode.SelectSingleNode(LogicObjectElement_Label).InnerText;

            eInputOutputClass devout;
            // A missing class attribute reads as "user". Enum.TryParse is case-sensitive here and
            // also accepts numeric text, and when it fails m_Class keeps its default of user.
            if (Enum.TryParse(LogicObjectNode.Attributes[LogicObjectAttribute_Class] == null ? "user" : LogicObjectNode.Attributes[LogicObjectAttribute_Class].Value, out devout))
            {
                m_Class = devout;
            }
        }

        private void ValidateNode(XmlNode LogicObjectNode)
        {

        }

        #endregion //From XML

        #region To XML

        //Project the Logic Object into An XML Contruct
        public XmlNode ContentsNode(XmlNode diagramLogicNode)
        {
            
            return null;
        }

        #endregion //To XML

        #region New

        /// <summary>
        /// Builds an object in code; the class stays at its default of user because no argument
        /// sets it.
        /// </summary>
        public ProjectFileLogicBase(uint ID, uint X, uint Y, string Comment)
        {
            m_ID = ID;
            m_X = X;
            m_Y = Y;
            m_Comment = Comment;
            
        }

        #endregion //New
    }

    /// <summary>
    /// Input object with an order number, a slot number and an output index, each read leniently.
    /// </summary>
    public class ProjectFileLogicInput : ProjectFileLogicBase
    {
        #region Constants

        public const string TypeString = "input";
        public const string LogicObjectElement_OrderNumber = "orderno";
        public const string LogicObjectElement_SlotNumber = "slotno";
        public const string LogicObjectElement_OutputIndex = "outputindex";

        #endregion //Constants

        #region Properties

        private uint m_OrderNumber = 0;
        public uint OrderNumber
        { get { return m_OrderNumber; } set { m_OrderNumber = value; } }

        private uint m_SlotNumber = 0;
        public uint SlotNumber
        { get { return m_SlotNumber; } set { m_SlotNumber = value; } }

        private uint m_OutputIndex = 0;
        public uint OutputIndex
        { get { return m_OutputIndex; } set { m_OutputIndex = value; } }

        #endregion //Properties

        #region From XML

        public ProjectFileLogicInput(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            ValidateNode(LogicObjectNode);
        }

        private void ValidateNode(XmlNode LogicObjectNode)
        {
            try
            {
                // The type must be exactly "input"; a missing type attribute throws a null
                // reference, which is wrapped the same way as a wrong value.
                if (LogicObjectNode.Attributes[LogicObjectAttribute_Type].Value != ProjectFileLogicInput.TypeString)
                {
                    throw new Exception(String.Format("Was expecting '{0}' type attribute.", TypeString));
                }

                // TryParse writes straight into the fields, so a missing element (read as "") or
                // unparseable text sets the field to 0 instead of failing.
                UInt32.TryParse(LogicObjectNode.SelectSingleNode(LogicObjectElement_OrderNumber) == null ? "" : LogicObjectNode.SelectSingleNode(LogicObjectElement_OrderNumber).InnerText , out m_OrderNumber);
                UInt32.TryParse(LogicObjectNode.SelectSingleNode(LogicObjectElement_SlotNumber) == null ? "" : LogicObjectNode.SelectSingleNode(LogicObjectElement_SlotNumber).InnerText, out m_SlotNumber);
                UInt32.TryParse(LogicObjectNode.SelectSingleNode(LogicObjectElement_OutputIndex) == null ? "" : LogicObjectNode.SelectSingleNode(LogicObjectElement_OutputIndex).InnerText, out m_OutputIndex);
            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }

        #endregion //From XML
    }

    /// <summary>
    /// Output object with no data beyond the common fields; it only checks that the type is
    /// "output".
    /// </summary>
    public class ProjectFileLogicOutput : ProjectFileLogicBase
    {
        #region Constants

        public const string TypeString = "output";

        #endregion //Constants

        #region From XML

        public ProjectFileLogicOutput(XmlNode LogicObjectNode) : base(LogicObjectNode)
        {
            ValidateNode(LogicObjectNode);
        }

        private void ValidateNode(XmlNode LogicObjectNode)
        {
            try
            {
                if (LogicObjectNode.Attributes[LogicObjectAttribute_Type].Value != TypeString)
                {
                    throw new Exception(String.Format("Was expecting '{0}' type attribute.", TypeString));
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
