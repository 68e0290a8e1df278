/*
 * Builds one task pane entry from an XML task definition node. The constructor reads the display
 * attributes and three "true" flags, keeps the AssociatedNode children, collects the ExclusiveLock
 * texts and resolves the method to run from the internalName attribute. IsAssociatedWithNodeType
 * then decides, by element name and optional IEC 61850 support, which project nodes the entry
 * applies to. CreateTask wraps this definition, with the caller's paths and node, into a
 * RunInternalTask.
 */
using System.Collections.Generic;
using System.Xml;
using Fenlelio;

namespace SolmeRen.SolmeRenTasks.InternalTasks
{
    class InternalTaskNode : ITaskPaneItem
    {
        private SolmeRenPaths _solmeRenPaths;
        /// <summary>
        /// Kept from SelectNodes, so it reads the definition document's current children. Each
        /// entry's inner text is compared with an element name, and its optional require61850
        /// attribute adds a 61850 check.
        /// </summary>
        private XmlNodeList _associatedNodes;
        private string _name;
        private string _description;
        private string _imageKey;
        private string _groupName;
        private string _requiredFeature;
        private bool _removeIfNotFound;
        private bool _isDebugTask;
        private bool _singleInstance;
        private string[] _lockNames;

        private InternalTaskMethod _internalTask;

        #region FUNCTIONS
        public InternalTaskNode(XmlNode internalTaskNode, SolmeRenPaths solmeRenPaths, InternalTaskMethods internalMethods)
        {
            // The parameter is already of type SolmeRenPaths, so this cast never changes the
            // value.
            _solmeRenPaths = solmeRenPaths as SolmeRenPaths;
            _name = XmlUtilities.GetXmlAttribute(internalTaskNode, "name");
            _description = XmlUtilities.GetXmlAttribute(internalTaskNode, "desc");
            _imageKey = XmlUtilities.GetXmlAttribute(internalTaskNode, "imageKey");
            _groupName = XmlUtilities.GetXmlAttribute(internalTaskNode, "group");
            _requiredFeature = XmlUtilities.GetXmlAttribute(internalTaskNode, "requiredFeature");
            // Retrieve applicable device types information
            _associatedNodes = internalTaskNode.SelectNodes("AssociatedNode");

            // Retrieve internal task information
            string internalTaskName = XmlUtilities.GetXmlAttribute(internalTaskNode, "internalName");

            // Now pick up the actual internal method to run at execution
            _internalTask = internalMethods.FindTask(internalTaskName);

            // Each flag becomes true only when the attribute text is exactly "true", so "True",
            // "1" or a missing attribute all leave it false.
            _removeIfNotFound = false;
            if (XmlUtilities.GetXmlAttribute(internalTaskNode, "removeIfNotFound") == "true")
            {
                _removeIfNotFound = true;
            }

            _isDebugTask = false;
            if (XmlUtilities.GetXmlAttribute(internalTaskNode, "debugTask") == "true")
            {
                _isDebugTask = true;
            }

            _singleInstance = false;
            if (XmlUtilities.GetXmlAttribute(internalTaskNode, "singleInstance") == "true")
            {
                _singleInstance = true;
            }

            // Built once here, so later edits to the definition node's ExclusiveLock children are
            // not seen through LockNames.
            _lockNames = BuildListOfExclusiveLocks(internalTaskNode);

        }

        public bool IsAssociatedWithNodeType(XmlNode nodeToMatchAgainst)
        {
            bool matches = false;
            foreach (XmlNode nodeLocation in _associatedNodes)
            {
                // This is an exact, case-sensitive match on the element name. For example, an
                // entry with inner text "FenlelioDevice" matches a node named FenlelioDevice but
                // not fenleliodevice.
                if (nodeLocation.InnerText == nodeToMatchAgainst.Name)
                {
                    string require61850Str = XmlUtilities.GetXmlAttribute(nodeLocation, "require61850");
                    // Any value other than exactly "true" means no 61850 requirement, and the name
                    // match alone is enough.
                    if (require61850Str == "true")
                    {
                        if (ProjectFileUtilities.DeviceSupports61850(nodeToMatchAgainst))
                        {
                            matches = true;
                            break;
                        }
                        else
                        {
                            // Skipping rather than returning false lets a later entry with the
                            // same name and no 61850 requirement still match. With entries
                            // [FenlelioDevice require61850="true", FenlelioDevice], a non-61850
                            // device therefore still matches through the second entry.
                            continue;
                        }
                    }
                    else
                    {
                        matches = true;
                        break;
                    }
                }
            }
            return matches;
        }

        public ISolmeRenTask CreateTask(SolmeRenPaths solmeRenPaths, XmlNode node)
        {
            // The paths object passed in is used here, not the one stored by the constructor.
            RunInternalTask runInternalTask = new RunInternalTask(this, solmeRenPaths, node);
            return runInternalTask;
        }

        #endregion

        #region PROPERTIES
        public string Name
        {
            get { return _name; }
        }

        public string TooltipText
        {
            get
            {
                return _description;
            }
        }
        public string ImageKey
        {
            get { return _imageKey; }
        }

        public string GroupName
        {
            get { return _groupName; }
        }

        public string RequiredFeature
        {
            get { return _requiredFeature; }
        }

        public InternalTaskMethod InternalTask
        {
            get { return _internalTask; }
        }

        public bool RemoveIfNotFound
        {
            get
            {
                return _removeIfNotFound;
            }
        }

        /// <summary>
        /// This is false when FindTask gave null for the internalName. The constructor still builds
        /// such an entry, and RemoveIfNotFound is read next to this flag.
        /// </summary>
        public bool TaskFound
        {
            get
            {
                bool taskFound = false;
                if (_internalTask != null)
                {
                    taskFound = true;
                }
                return taskFound;
            }
        }

        public bool IsDebugTask
        {
            get
            {
                return _isDebugTask;
            }
        }

        public bool SingleInstance
        {
            get { return _singleInstance; }
        }

        public string[] LockNames
        {
            get { return _lockNames; }
        }

        #endregion
        /// <summary>
        /// Builds up a list of the exclusive locks (if any) that are associated with the Internal Task Node
        /// </summary>
        /// <param name="internalTaskNode"></param>
        /// <returns></returns>
        private string[] BuildListOfExclusiveLocks(XmlNode internalTaskNode)
        {
            // The "ExclusiveLock" path is relative, so only direct children are read. They keep
            // document order, duplicates are kept, and the result is an empty array when there are
            // none.
            List<string> lockNames = new List<string>();

            XmlNodeList lockNodes = internalTaskNode.SelectNodes("ExclusiveLock");

            foreach (XmlNode lockNode in lockNodes)
            {
                lockNames.Add(lockNode.InnerText);
            }

            return lockNames.ToArray();
        }

        
    }
}
