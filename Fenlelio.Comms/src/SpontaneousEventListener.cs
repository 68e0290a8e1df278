/*
 * Collects events pushed by a Class103 instance into one process-wide list. Start subscribes a
 * handler to that instance's EventReceivedUpdateEvent and Stop removes it, each acting only when
 * the started flag allows. Each event arrives as XML text, is parsed into an ExtendedEventData and
 * appended; the list grows until ClearEvents.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Fenlelio.Comms {
    public static class SpontaneousEventListener {
        private static bool m_Started = false;

        private static List<ExtendedEventData> m_EventList = new List<ExtendedEventData>();

        private static Class103 m_Object103;

        public static int Count { get { return m_EventList.Count; } }

        /// <summary>
        /// A second Start while running is ignored, even with a different object.
        /// </summary>
        public static void Start(Class103 Object103) {
            if (!m_Started) {
                m_Started = true;
                m_Object103 = Object103;
                m_Object103.EventReceivedUpdateEvent += new Class103.EventReceivedUpdateEventHandle(SpontaneousEventHandler);
            }
        }

        public static void Stop() {
            if (m_Started) {
                m_Started = false;
                // A fresh delegate for the same static method compares equal, so this removes the
                // handler.
                m_Object103.EventReceivedUpdateEvent -= new Class103.EventReceivedUpdateEventHandle(SpontaneousEventHandler);
            }
        }

        public static void ClearEvents() {
            m_EventList.Clear();
        }

        /// <summary>
        /// A read-only view over the live list, so later events appear in it.
        /// </summary>
        public static IList<ExtendedEventData> GetEvents() {
            return m_EventList.AsReadOnly();
        }

        private static void SpontaneousEventHandler(object sender, string Event) {
            int FunctionType = -1;
            int Information = -1;
            int COT = -1;
            float? Value;
            Value = null;
            string Time = "";
            string StateChangeString = "";

            XDocument EventDoc = XDocument.Parse(Event);
            // Only the first EventA under Items is read; a missing Items, EventA or required child
            // element throws.
            var EventItem = (from ele in EventDoc.Element("Items").Elements("EventA") select ele).FirstOrDefault();
            COT = int.Parse(EventItem.Element("COT").Value);
            FunctionType = int.Parse(EventItem.Element("FUN").Value);
            Information = int.Parse(EventItem.Element("INF").Value);

            if (EventItem.Element("SCL") != null) {
                // SCL is optional; without it Value stays null.
                Value = float.Parse(EventItem.Element("SCL").Value, CultureInfo.InvariantCulture);
            }

            Time = EventItem.Element("TME").Value;
            StateChangeString = m_Object103.GetStateAsText(byte.Parse(EventItem.Element("DPI").Value));
            m_EventList.Add(new ExtendedEventData(COT, FunctionType, Information, Value, StateChangeString, Time));
        }
    }
}
