/*
 * Loads the node type definitions from a configuration file in the application directory once, the
 * first time NodeTypes is touched, and answers lookups by node name from that in-memory list. Each
 * NodeType element anywhere in the file becomes one read-only NodeType. Its name, image key,
 * description, default task, two flags and feature list come from the element's attributes and its
 * Feature children. Nothing reloads the list afterwards, so edits to the file take effect only
 * after a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;

using Fenlelio;

namespace SolmeRen
{
    static class NodeTypes
    {
        // Keeps track of all the registered node types.

        private static List<NodeType> registeredNodeTypes;

        static NodeTypes()
        {
            // Load the node type configuration file.

            string path = SolmeRenPaths.ApplicationDirectory;
            string configFile = Path.Combine(path, Properties.Resources.ConfigFileName);
            XmlDocument configFileContents = new XmlDocument();
            // If the file is missing or cannot be parsed, registeredNodeTypes is left empty. After
            // the message box, GetNodeTypeConfiguration returns null for every name.
            try
            {
                if (!File.Exists(configFile))
                {
                    string errmsg = string.Format("Configuration file \"{0}\" not found.", configFile);
                    throw new FileNotFoundException(errmsg);
                }

                // Read the configuration.
                configFileContents.Load(configFile);
                // The list is created only after Load succeeds. If a NodeType constructor throws
                // part way through the loop, the catch below replaces the partly filled list with
                // an empty one, so one bad entry discards every entry.
                registeredNodeTypes = new List<NodeType>();
                // The // path matches NodeType elements at any depth, not only direct children of
                // the root.
                XmlNodeList nodes = configFileContents.SelectNodes("//NodeType");

                foreach (XmlNode node in nodes)
                {
                    NodeType nodeType = new NodeType(node);
                    registeredNodeTypes.Add(nodeType);
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, "Error Reading Configuration File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                registeredNodeTypes = new List<NodeType>();
            }
        }

        /// <summary>
        /// Linear, case-sensitive ordinal search. With duplicate names the first one in the file
        /// wins, and null comes back when nothing matches, so callers must check for it.
        /// </summary>
        public static NodeType GetNodeTypeConfiguration(string nodeName)
        {
            NodeType matchingNodeType = null;
            foreach (NodeType nodeType in registeredNodeTypes)
            {
                if (nodeType.NodeName == nodeName)
                {
                    matchingNodeType = nodeType;
                    break;
                }
            }
            return matchingNodeType;
        }

    }

    class NodeType
    {
        private string _nodeName = string.Empty;
        private string _imageKey = string.Empty;
        private string _description = string.Empty;
        private string _defaultTask = string.Empty;
        private bool _showInTree;
        private bool _supportsChildren;
        private string[] _features;


        public string NodeName
        {
            get { return _nodeName; }
        }

        public string ImageKey
        {
            get { return _imageKey; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string DefaultTask
        {
            get { return _defaultTask; }
        }

        public bool ShowInTree
        {
            get { return _showInTree; }
        }

        public bool SupportsChildren
        {
            get { return _supportsChildren; }
        }
        
        public string[] Features
        {
            get { return _features; }
        }

        public NodeType(XmlNode xmlNode)
        {
            _nodeName = XmlUtilities.GetXmlAttribute(xmlNode, "name");
            _imageKey = XmlUtilities.GetXmlAttribute(xmlNode, "imageKey");
            _description = XmlUtilities.GetXmlAttribute(xmlNode, "desc");
            _defaultTask = XmlUtilities.GetXmlAttribute(xmlNode, "defaultTask");
            string showInTreeString = XmlUtilities.GetXmlAttribute(xmlNode, "showInTree");
            string supportsChildrenString = XmlUtilities.GetXmlAttribute(xmlNode, "supportsChildren");


            // Only the exact lowercase string "true" sets the flag; "True", "1" or any other value
            // leaves it false.
            if (showInTreeString == "true")
                _showInTree = true;
            else
                _showInTree = false;

            if (supportsChildrenString == "true")
                _supportsChildren = true;
            else
                _supportsChildren = false;

            _features = ReadListOfNodeFeatures(xmlNode);
        }

        /// <summary>
        /// Only direct children named Feature count, in document order; nested ones are ignored,
        /// and a node with none gets an empty array rather than null.
        /// </summary>
        private string[] ReadListOfNodeFeatures(XmlNode xmlNode)
        {
            List<string> features = new List<string>();

            foreach (XmlNode child in xmlNode.ChildNodes)
            {
                if (child.Name == "Feature")
                {
                    features.Add(child.InnerText);
                }
            }

            return features.ToArray();
        }
    }
}
