using System;
using System.Linq;
using System.Xml;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// A logic element representing a Pickup/Dropoff Timer.
    /// </summary>
    public class ProjectFileLogicTimer : ProjectFileLogicUserBase
    {
        /// <summary>
        /// The name of the logic type of this element.
        /// </summary>
        public const string TypeString = "timer";

        /// <summary>
        /// The element defining the pickup timer.
        /// </summary>
        public const string LogicTimerElement_Pickup = "pickup";
        /// <summary>
        /// The element defining the dropoff timer.
        /// </summary>
        public const string LogicTimerElement_Dropoff = "dropoff";

        /// <summary>
        /// The attribute defining the name of the pickup/dropoff timer.
        /// </summary>
        public const string LogicTimerAttribute_PUDOName = "name";
        /// <summary>
        /// The attribute defining the time of the pickup/dropoff timer.
        /// </summary>
        public const string LogicTimerAttribute_PUDOTime = "time";
        /// <summary>
        /// The attribute defining the visibility of the pickup/dropoff timer.
        /// </summary>
        public const string LogicTimerAttribute_PUDOShow = "show";

        /// <summary>
        /// Pickup and dropoff are kept as separate fields but written as twin child elements with
        /// the same three attributes.
        /// </summary>
        private string m_PickupName;
        private string m_DropoffName;
        private uint m_PickupTime;
        private uint m_DropoffTime;
        private bool m_PickupShow;
        private bool m_DropoffShow;

        /// <summary>
        /// The pickup timer label.
        /// </summary>
        public string PickupName
        {
            get { return m_PickupName; }
            set { m_PickupName = value; }
        }
        /// <summary>
        /// The dropoff timer label.
        /// </summary>
        public string DropoffName
        {
            get { return m_DropoffName; }
            set { m_DropoffName = value; }
        }
        /// <summary>
        /// The pickup timer time (in milliseconds)
        /// </summary>
        public uint PickupTime
        {
            get { return m_PickupTime; }
            set { m_PickupTime = value; }
        }
        /// <summary>
        /// The dropoff timer time (in milliseconds).
        /// </summary>
        public uint DropoffTime
        {
            get { return m_DropoffTime; }
            set { m_DropoffTime = value; }
        }
        /// <summary>
        /// The pickup timer status (visible or hidden).
        /// </summary>
        public bool PickupShow
        {
            get { return m_PickupShow; }
            set { m_PickupShow = value; }
        }
        /// <summary>
        /// The dropoff timer status (visible or hidden).
        /// </summary>
        public bool DropoffShow
        {
            get { return m_DropoffShow; }
            set { m_DropoffShow = value; }
        }
        /// <summary>
        /// Gets the logic node for the element.
        /// </summary>
        public override XmlNode LogicNode
        {
            get
            {
                XmlNode Root = base.LogicNode;

                ProjectFile.CreateSimpleAttribute((XmlElement)Root, LogicObjectAttribute_Type, TypeString);

                // Both elements are created from the root's owner document, because a node from
                // another document cannot be appended.
                XmlElement Pickup = Root.OwnerDocument.CreateElement(LogicTimerElement_Pickup);
                XmlElement Dropoff = Root.OwnerDocument.CreateElement(LogicTimerElement_Dropoff);

                // A null name produces an attribute whose value reads back as empty, assuming the
                // helper writes the attribute anyway.
                ProjectFile.CreateSimpleAttribute(Pickup, LogicTimerAttribute_PUDOName, m_PickupName);
                ProjectFile.CreateSimpleAttribute(Dropoff, LogicTimerAttribute_PUDOName, m_DropoffName);

                ProjectFile.CreateSimpleAttribute(Pickup, LogicTimerAttribute_PUDOTime, m_PickupTime.ToString());
                ProjectFile.CreateSimpleAttribute(Dropoff, LogicTimerAttribute_PUDOTime, m_DropoffTime.ToString());

                // Lowercased so the file holds "true" or "false"; reading is case-insensitive.
                ProjectFile.CreateSimpleAttribute(Pickup, LogicTimerAttribute_PUDOShow, m_PickupShow.ToString().ToLower());
                ProjectFile.CreateSimpleAttribute(Dropoff, LogicTimerAttribute_PUDOShow, m_DropoffShow.ToString().ToLower());

                // Pickup is appended before dropoff, but reading selects each by name, so the
                // order does not matter on load.
                Root.AppendChild(Pickup);
                Root.AppendChild(Dropoff);

                ValidateNode(Root, false);

                return Root;
            }
        }
        /// <summary>
        /// Creates a new timer object.
        /// </summary>
        /// <param name="ID">The numeric ID of object.</param>
        /// <param name="X">The X axis position of logic element.</param>
        /// <param name="Y">The Y axis position of logic element.</param>
        /// <param name="Comment">The comment associated with the logic element.</param>
        /// <param name="UserName">The Username of the generic user-defined logic element.</param>
        /// <param name="PickupName">The pickup timer label.</param>
        /// <param name="PickupTime">The pickup timer time (in milliseconds).</param>
        /// <param name="PickupShow">The pickup timer status (visible or hidden).</param>
        /// <param name="DropoffName">The dropoff timer label.</param>
        /// <param name="DropoffTime">The dropoff timer time (in milliseconds).</param>
        /// <param name="DropoffShow">The dropoff timer status (visible or hidden).</param>
        public ProjectFileLogicTimer(uint ID, uint X, uint Y, string Comment, string UserName,
                                     string PickupName, uint PickupTime, bool PickupShow,
                                     string DropoffName, uint DropoffTime, bool DropoffShow)
            : base(ID, X, Y, Comment, UserName)
        {
            m_PickupName = PickupName;
            m_PickupTime = PickupTime;
            m_PickupShow = PickupShow;
            m_DropoffName = DropoffName;
            m_DropoffTime = DropoffTime;
            m_DropoffShow = DropoffShow;
        }
        /// <summary>
        /// Opens the object from an xml node.
        /// </summary>
        /// <param name="LogicObjectNode">The object node.</param>
        public ProjectFileLogicTimer(XmlNode LogicObjectNode)
            : base(LogicObjectNode)
        {
            // A timer needs both pickup and dropoff elements with all three attributes each; if
            // either is missing, the load fails.
            ValidateNode(LogicObjectNode, true);
        }
        /// <summary>
        /// Validates the xml node and optionally extracts the data.
        /// </summary>
        /// <param name="LogicObjectNode">The object node.</param>
        /// <param name="ExtractData">Whether or not to extract data.</param>
        /// <exception cref="ProjectFileExceptionParseError">If the xml node structure is invalid.</exception>
        private void ValidateNode(XmlNode LogicObjectNode, bool ExtractData)
        {
            try
            {
                // SelectSingleNode returns only the first match, so a duplicate pickup or dropoff
                // element is ignored.
                XmlNode Pickup = LogicObjectNode.SelectSingleNode(LogicTimerElement_Pickup);
                XmlNode Drop = LogicObjectNode.SelectSingleNode(LogicTimerElement_Dropoff);

                // Times are unsigned milliseconds, from 0 to 4294967295; a negative or fractional
                // value throws.
                uint nPTime = Convert.ToUInt32(Pickup.Attributes[LogicTimerAttribute_PUDOTime].Value);
                uint nDTime = Convert.ToUInt32(Drop.Attributes[LogicTimerAttribute_PUDOTime].Value);

                string sPName = Pickup.Attributes[LogicTimerAttribute_PUDOName].Value;
                string sDName = Drop.Attributes[LogicTimerAttribute_PUDOName].Value;

                bool bPShow = Convert.ToBoolean(Pickup.Attributes[LogicTimerAttribute_PUDOShow].Value);
                bool bDShow = Convert.ToBoolean(Drop.Attributes[LogicTimerAttribute_PUDOShow].Value);

                // All six values are parsed before any is stored, so a failed load leaves no
                // partly updated timer.
                if (ExtractData)
                {
                    m_PickupTime = nPTime;
                    m_PickupName = sPName;
                    m_PickupShow = bPShow;
                    m_DropoffTime = nDTime;
                    m_DropoffName = sDName;
                    m_DropoffShow = bDShow;
                }

            }
            catch (Exception ex)
            {
                throw new ProjectFileExceptionParseError("Invalid object properties.", ex);
            }
        }
    }
}
