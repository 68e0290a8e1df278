namespace Fenlelio
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// This is a support class for providing common routines for XML handling to
    /// projects. It is intended that it be used as a vehicle for providing frequently required
    /// XML manipulation functionality from a single location for use accross many separate
    /// projects.
    /// </summary>
    public class XmlUtilities
    {
        /// <summary>
        /// Retrieve the contents of the named attribute of the specified node as a string. Null
        /// nodes or unrecognised / null (missing) attribute tags return an empty string.
        /// </summary>
        /// <param name="node">The node the attribute is attached too.</param>
        /// <param name="attributeName">The required attribute to be read.</param>
        /// <returns>The contents of the tag as string. Empty if the tag is not found or the
        /// node is null.</returns>
        public static string GetXmlAttribute(XmlNode node, string attributeName)
        {
            string stringValue = string.Empty;

            // Nodes such as text or the document itself have null Attributes, and those return the
            // empty default rather than throwing.
            if (node != null && node.Attributes != null)
            {
                if (node.Attributes[attributeName] != null)
                {
                    stringValue = node.Attributes[attributeName].Value;
                }
            }

            return stringValue;
        }

        /// <summary>
        /// Set the specified XML attribute to the required string value. If the node is null
        /// or cannot have attributes the function returns without action.
        /// </summary>
        /// <param name="node">The node whose attribute you want to set.</param>
        /// <param name="attributeName">The required attribute name.</param>
        /// <param name="attributeValue">The new value of the attribute as a string.</param>
        public static void SetXmlAttribute(XmlNode node, string attributeName, string attributeValue)
        {
            // A null node, or one that cannot hold attributes, is ignored without error, so
            // callers get no sign that nothing was written.
            if (node != null && node.Attributes != null)
            {
                // If the required attribute doesn't exist in the collection create it.
                if (node.Attributes[attributeName] == null)
                {
                    XmlAttribute xmlAttribute;
                    // The attribute is created with no namespace. An XmlDocument node has null
                    // Attributes, so OwnerDocument here is always a real document.
                    xmlAttribute = node.OwnerDocument.CreateAttribute(attributeName);
                    xmlAttribute.Value = attributeValue;
                    node.Attributes.Append(xmlAttribute);
                }
                else
                {
                    // Otherwise set its value.
                    node.Attributes[attributeName].Value = attributeValue;
                }
            }
        }

        /// <summary>
        /// Remove the named attribute from the list attached to the required node. If the
        /// named attribute doesn't exist no action is taken. 
        /// </summary>
        /// <param name="node">The node whose named attribute you want to remove.</param>
        /// <param name="attributeName">The named attribute to be removed from the references
        /// node.</param>
        public static void RemoveNamedAttribute(XmlNode node, string attributeName)
        {
            if (node != null && node.Attributes != null)
            {
                XmlAttribute attribute = node.Attributes[attributeName];

                // A name that is not present leaves the collection unchanged.
                if (attribute != null)
                {
                    node.Attributes.Remove(attribute);
                }
            }
        }

        /// <summary>
        /// Set the specified XML node's timestamp attributes to the required date-time value;
        /// both the creationDate and lastModified attributes are set to the same timestamp.
        /// </summary>
        /// <param name="node">The node whose attribute you want to set.</param>
        /// <param name="timestamp">The new value of the attribute as a DateTime.</param>
        public static void CreateInitialTimeStampAttributes(XmlNode node, DateTime timestamp)
        {
            string timestampString;

            timestampString = ConvertDateTimeToAttributeFormat(timestamp);

            // Both attributes are taken from the same formatted string, so a newly stamped node
            // has identical creationDate and lastModified values.
            SetXmlAttribute(node, "creationDate", timestampString);
            SetXmlAttribute(node, "lastModified", timestampString);
        }

        /// <summary>
        /// Set the lastModified attribute of the specified XML node to 
        /// the required DateTime as a timestamp.
        /// </summary>
        /// <param name="node">The node whose attribute you want to set.</param>
        /// <param name="timestamp">The new value of the attribute as a DateTime.</param>
        public static void SetLastModifiedAttribute(XmlNode node, DateTime timestamp)
        {
            string timestampString;

            timestampString = ConvertDateTimeToAttributeFormat(timestamp);

            SetXmlAttribute(node, "lastModified", timestampString);
        }

        /// <summary>
        /// Locate the specified child node of the parent node. If the node exists update its
        /// value to the supplied value. If the node does not exist create a new node as a
        /// child of the specified parent and give it the supplied value.
        /// </summary>
        /// <param name="parentNode">The parent node of the node being amended.</param>
        /// <param name="valueNodeName">The name of the value node being amended/added.</param>
        /// <param name="value">The required value of the node being amended/added.</param>
        public static void SetXmlNodeValue(XmlNode parentNode, string valueNodeName, string value)
        {
            if (parentNode != null)
            {
                bool foundNode = false;

                // Scan the child nodes for the named node. If it exists update its value. 
                foreach (XmlNode childNode in parentNode.ChildNodes)
                {
                    // The match is on the qualified Name, including any prefix. Only the first
                    // matching child is updated, and any later duplicates are left unchanged.
                    if (childNode.Name == valueNodeName)
                    {
                        // Setting InnerText replaces all existing content of the child, including
                        // nested elements, with a single text node.
                        childNode.InnerText = value;
                        foundNode = true;
                        break;
                    }
                }

                // Otherwise add the new node with the specified value.
                if (!foundNode)
                {
                    XmlElement newElement;
                    // The new element takes the parent's namespace URI. Under a default namespace
                    // it therefore joins that namespace rather than being serialised with
                    // xmlns="".
                    newElement = parentNode.OwnerDocument.CreateElement(valueNodeName, parentNode.NamespaceURI);
                    newElement.InnerText = value;
                    parentNode.AppendChild(newElement);
                }
            }
        }

        /// <summary>
        /// Retrieve a hierarchical path to the node using the name attributes of the specified node
        /// and all its ancestors. The path is created by concatenating the names with the separator.
        /// </summary>
        /// <param name="node">The node whose hierarchy is required.</param>
        /// <param name="separator">String to separate the names.</param>
        /// <returns>The hierarchy string.</returns>
        public static string GetXmlNodeHierarchy(XmlNode node, string separator)
        {
            string value = GetXmlAttribute(node, "name");

            // The loop stops before the document node, which has no parent, so the document node
            // is never read, while the root element is included. Ancestors without a name
            // attribute add nothing. For example, with a root name="A", child name="B" and node
            // name="C" and separator ".", the result is "A.B.C". If the node itself has no name,
            // the result ends with the separator, as in "A.B.".
            for (XmlNode ancestor = node.ParentNode; ancestor != null && ancestor.ParentNode != null; ancestor = ancestor.ParentNode)
            {
                string ancestorName = GetXmlAttribute(ancestor, "name");
                if (ancestorName != "")
                {
                    value = ancestorName + separator + value;
                }
            }

            return value;
        }

        /// <summary>
        /// Return the level deep in the hierarchy of Xml nodes of the specified node; 1 for
        /// the document node, 2 for its children, etc.
        /// </summary>
        /// <param name="node">The node whose depth below the XML Document node is required.</param>
        /// <returns>The position of the node in the XML hierarchy, with 1 equal to the the
        /// XML Document node.</returns>
        public static int GetXmlNodeDepth(XmlNode node)
        {
            int depth = 1;

            // The document node returns 1 and its root element returns 2. A node not yet inserted
            // into a tree counts only from its own topmost ancestor. A null node throws
            // NullReferenceException, since it is dereferenced with no check.
            for (; node.ParentNode != null; node = node.ParentNode)
            {
                ++depth;
            }

            return depth;
        }

        /// <summary>
        /// Convert the given DateTime to the standard attribute timestamp format.
        /// Format is : ddMMyyHHmmssfff (fff = milliseconds).
        /// </summary>
        /// <param name="TimeStamp">Source DateTime (via DateTime.Now())</param>
        /// <returns>String containing the timestamp to 3 decimal places of a second</returns>
        public static string ConvertDateTimeToAttributeFormat(DateTime TimeStamp)
        {
            // Return the required format.
            string TimeStampString = TimeStamp.ToString("ddMMyyHHmmssfff", CultureInfo.InvariantCulture);
            // The result is always fifteen digits. For example, 5 March 2024 14:07:09.123 gives
            // "050324140709123". Only the last two year digits are kept, and the DateTime kind is
            // not recorded.
            return TimeStampString;
        }

        /// <summary>
        /// Convert a ddMMyyHHmmssfff string as stored in XML Date attributes back to
        /// it's DateTime value and write it out in the standard date time string format.
        /// Return it as a string. In case of even a single error (e.g. invalid passed date etc)
        /// return an empty string instead.
        /// </summary>
        /// <param name="TimeStampString">String containing a timestamp in the format
        /// ddMMyyHHmmssfff</param>
        /// <returns>The parsed timestamp as a string or empty string in case of error.</returns>
        public static string ConvertDateTimeFromAttributeFormatToLocal(string TimeStampString)
        {
            // Return value and Temporary date-time storage.
            string Timestamp = "";
            DateTime TimeStamp = ConvertDateTimeFromAttributeFormat(TimeStampString);

            // Any error and ConvertDateTimeFromAttributeFormat should return DateTime.MinValue
            // in which case return the empty string from Timestamp.
            if (TimeStamp != DateTime.MinValue)
            {
                // If the parse was successful return a standard date time to string conversion.
                Timestamp = TimeStamp.ToString();
            }

            return Timestamp;
        }

        /// <summary>
        /// Convert the ddMMyyHHmmssfff timestamp format used in XML attributes to a DateTime instance.
        /// </summary>
        /// <param name="TimeStampString">The time stamp as a string.</param>
        /// <returns>The time stamp as an instance of DateTime. Return value is DateTime.MinValue
        /// if parse failed or unable to convert from ddMMyyHHmmssfff in TimeStampString.</returns>
        public static DateTime ConvertDateTimeFromAttributeFormat(string TimeStampString)
        {
            DateTime TimeStamp = DateTime.MinValue;
            // TryParseExact writes DateTime.MinValue to the out value on failure, so MinValue is
            // the failure marker whatever the initial value was. The string must match all fifteen
            // digits exactly. The two-digit year is placed into a century by the invariant
            // calendar's TwoDigitYearMax.
            DateTime.TryParseExact(TimeStampString, "ddMMyyHHmmssfff", CultureInfo.InvariantCulture, DateTimeStyles.None, out TimeStamp);
            return TimeStamp;
        }

        /// <summary>
        /// Get the date attribute from the specified node and return it, if it is present, as
        /// a timestamp string.
        /// </summary>
        /// <param name="node">The node to retrieve the attribute from.</param>
        /// <param name="attributeName">The name of the attribute to retrieve - should be in the
        /// ddMMyyHHmmssfff format. Otherwise its going to do nothing presentable.</param>
        /// <returns>The timestamp expressed as a string.</returns>
        public static string GetDateAttributeAsLocalTimestampString(XmlNode node, string attributeName)
        {
            string timestamp = String.Empty;
            if (node != null)
            {
                string timestampString = GetXmlAttribute(node, attributeName);
                // A missing attribute and an empty attribute both skip parsing and give an empty
                // string, just as an unparsable value does.
                if (timestampString != String.Empty)
                {
                    timestamp = XmlUtilities.ConvertDateTimeFromAttributeFormatToLocal(timestampString);
                }
            }

            return timestamp;
        }

        /// <summary>
        /// Write a saved XML file. This should be preferred everywhere except unit testing
        /// over use of xmlDocument.Save(fileName) because this function does a required
        /// piece of tidying and clean-up - specifically closing the file immediately it
        /// is written (useful where a file watcher could be triggered by a delay in
        /// closing the file from the Save function).
        /// </summary>
        /// <param name="xmlDoc">The xml document you want to write to XML.</param>
        /// <param name="fileName">The path and filename you want it writing to.</param>
        /// <returns>True for success.</returns>
        public static bool WriteXmlFile(XmlDocument xmlDoc, string fileName)
        {
            // The writer is created outside the try block. If the path cannot be opened, the
            // exception propagates and there is nothing to close.
            XmlTextWriter xmlWriter = new XmlTextWriter(fileName, Encoding.UTF8);
            Boolean success = false;
            try
            {
                // Indented formatting changes whitespace-only text in the saved file. Readers that
                // keep whitespace will see the added line breaks.
                xmlWriter.Formatting = Formatting.Indented;
                xmlDoc.Save(xmlWriter);
                success = true;
            }
            finally
            {
                // Closing in finally releases the file handle even when Save throws. The exception
                // still propagates, so the method returns true whenever it returns normally.
                xmlWriter.Close();
            }

            return success;
        }
    }
}
