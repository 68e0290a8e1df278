using System;
using System.Collections.Generic;
using System.Xml;
using Fenlelio;
using SolmeRen.SolmeRenTasks.InternalTasks;

namespace SolmeRen.SolmeRenTasks.ExternalTasks
{
    /// <summary>
    /// Task pane entry for an external program, read from its XML definition: path, arguments,
    /// working folder, associated node types, callbacks and locks.
    /// </summary>
    class ExternalApplicationTaskNode : ITaskPaneItem
    {
        #region Private Variables

        private SolmeRenPaths _solmeRenPaths;
        private List<InternalTaskNode> _internalCallbackNodes = new List<InternalTaskNode>();

        /// <summary>
        /// Name used to identify the task uniquely
        /// </summary>
        private string _name;

        /// <summary>
        /// Description of the task
        /// </summary>
        private string _description;

        /// <summary>
        /// Identifier of the icon associated with the task
        /// </summary>
        private string _imageKey;

        /// <summary>
        /// Name of the task group
        /// </summary>
        private string _groupName;

        /// <summary>
        /// Feature required to run task
        /// </summary>
        private string _requiredFeature;

        /// <summary>
        /// Defines whether the task should be removed if the associated application
        /// cannot be found
        /// </summary>
        private bool _removeIfNotFound;

        /// <summary>
        /// Defines whether the task is a debug task
        /// </summary>
        private bool _isDebugTask;

        /// <summary>
        /// Defines whether only one instance of the task may run at a time
        /// </summary>
        private bool _singleInstance;

        /// <summary>
        /// Defines any locks that are to be used to ensure task 
        /// is not run while being utilised. Locks are hierarchically
        /// based meaning that if one task has a lock set further
        /// up the hierarchical path then any other task which has a 
        /// lock set lower down the hierarchical path will not be allowed
        /// to run until the lock is released.
        /// For example, if a task has a locking path of ".../Station" then
        /// no other task that is trying to set a locking path of
        /// ".../Station/FenlelioDevice" will be allowed to run until the first
        /// task releases its lock.
        /// 
        /// However, if a task is trying to take a lock on the
        /// NodeToNodeConnections path it will still be allowed to run (kpf extract)
        /// because the NodeToNodeConnections is an entirely different hierarchy
        /// path.
        /// </summary>
        private string[] _lockNames;

        /// <summary>
        /// Path to application associated with the task
        /// </summary>
        private string _applicationPath;

        /// <summary>
        /// Arguments for the application
        /// </summary>
        private string _arguments;

        private string _workingFolder;

        private XmlNodeList _associatedNodes;
        #endregion Private Variables

        #region ITaskPaneItem Members

        public string Name
        {
            get { return _name; }
        }

        public string TooltipText
        {
            get { return _description; }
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

        public bool RemoveIfNotFound
        {
            get { return _removeIfNotFound; }
        }

        /// <summary>
        /// The path's basic variables (%AppDir%, ...) are expanded first. Any exception while
        /// probing the path counts as not found, and so does an empty path.
        /// </summary>
        public bool TaskFound
        {
            get 
            {
                bool found = false;

                try
                {
                    found = System.IO.File.Exists(SolmeRenPaths.ReplaceBasicPathVariables(_applicationPath));
                }
                catch
                {
                }

                return found;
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
            get
            {
                return _singleInstance;
            }
        }

        public string[] LockNames
        {
            get
            {
                return _lockNames;
            }
        }
        #endregion ITaskPaneItem Members

        #region Public Properties

        public string ApplicationPath
        {
            get
            {
                return _applicationPath;
            }
        }

        public string Arguments
        {
            get
            {
                return _arguments;
            }
        }

        public string WorkingFolder
        {
            get
            {
                return _workingFolder;
            }
        }

        public SolmeRen.SolmeRenTasks.InternalTasks.InternalTaskNode[] InternalCallbackNodes
        {
            get
            {
                return _internalCallbackNodes.ToArray();
            }
        }
        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Constructor for the External Application task node
        /// </summary>
        public ExternalApplicationTaskNode(XmlNode applicationNode, SolmeRenPaths solmeRenPaths)
        {
            string tempString;

            _solmeRenPaths = solmeRenPaths;

            _name = XmlUtilities.GetXmlAttribute(applicationNode, "name");

            _description = XmlUtilities.GetXmlAttribute(applicationNode, "desc");

            _imageKey = XmlUtilities.GetXmlAttribute(applicationNode, "imageKey");

            _groupName = XmlUtilities.GetXmlAttribute(applicationNode, "group");

            _requiredFeature = XmlUtilities.GetXmlAttribute(applicationNode, "requiredFeature");

            _applicationPath = XmlUtilities.GetXmlAttribute(applicationNode, "path");
            
            tempString = XmlUtilities.GetXmlAttribute(applicationNode, "regKey");

            // A non-empty registry value overrides the path attribute; an empty one keeps the
            // attribute path.
            if (tempString != String.Empty)
            {
                // We have a registry key to get the path from
                string applicationPath = ReadValueFromRegistry.GetValueFromRegistryKey(applicationNode);

                if (applicationPath != String.Empty)
                {
                    _applicationPath = applicationPath;
                }
            }

            _arguments = ReadArguments(applicationNode);

            _workingFolder = ReadWorkingFolder(applicationNode);

            _associatedNodes = applicationNode.SelectNodes("AssociatedNode");

            // With no image key, the resolved application path becomes the key, under which its
            // icons are added to the image lists.
            if (_imageKey == String.Empty)
            {
                // The application path is the key to the images in the image lists
                // This code will extract the icons from the application and then 
                // add them to the image lists for future use
                _imageKey = ExtractApplicationIcons();
            }

            _removeIfNotFound = false;
            // Only the exact lowercase text "true" enables these flags; any other value, or a
            // missing attribute, leaves them false.
            if (XmlUtilities.GetXmlAttribute(applicationNode, "removeIfNotFound") == "true")
            {
                _removeIfNotFound = true;
            }

            _isDebugTask = false;
            if (XmlUtilities.GetXmlAttribute(applicationNode, "debugTask") == "true")
            {
                _isDebugTask = true;
            }

            _singleInstance = false;
            if (XmlUtilities.GetXmlAttribute(applicationNode, "singleInstance") == "true")
            {
                _singleInstance = true;
            }

            _lockNames = BuildListOfExclusiveLocks(applicationNode);
        }
        #endregion Constructors

        #region ITaskPaneItem Members

        /// <summary>
        /// Matches the node element name against each AssociatedNode text; entries marked
        /// require61850 match only devices that support 61850.
        /// </summary>
        public bool IsAssociatedWithNodeType(XmlNode nodeToMatchAgainst)
        {
            bool isAssociated = false;
            string require61850;

            foreach (XmlNode associatedNode in _associatedNodes)
            {
                if(associatedNode.InnerText == nodeToMatchAgainst.Name)
                {
                    require61850 = XmlUtilities.GetXmlAttribute(associatedNode, "require61850");

                    if (require61850 == "true")
                    {
                        if (ProjectFileUtilities.DeviceSupports61850(nodeToMatchAgainst))
                        {
                            isAssociated = true;
                            break;
                        }
                    }
                    else
                    {
                        isAssociated = true;
                        break;
                    }

                }
            }

            return isAssociated;
        }

        public ISolmeRenTask CreateTask(SolmeRenPaths solmeRenPaths, XmlNode node)
        {
            RunExternalApplicationTask externalTask = new RunExternalApplicationTask(this, solmeRenPaths, node);

            return externalTask;
        }

        public void RegisterCallbackMethods(InternalTaskMethods internalTaskMethods, XmlNode applicationNode)
        {
            XmlNodeList internalTaskNodes;

            internalTaskNodes = applicationNode.SelectNodes("Callbacks/InternalTask");

            foreach (XmlNode internalTaskNode in internalTaskNodes)
            {
                InternalTaskNode internalTask;

                internalTask = new InternalTaskNode(internalTaskNode, _solmeRenPaths, internalTaskMethods);
                _internalCallbackNodes.Add(internalTask);
            }

        }

        #endregion ITaskPaneItem Members

        #region Private Methods

        private string ReadArguments(XmlNode xmlNode)
        {
            string arguments = String.Empty;
            XmlNodeList xmlArguments;

            xmlArguments = xmlNode.SelectNodes("Argument");

            foreach (XmlNode xmlArgument in xmlArguments)
            {
                // Arguments are joined with single spaces and no quoting, so an argument
                // containing spaces reaches the program as several arguments.
                arguments += (xmlArgument.InnerText + " ");
            }

            return arguments.Trim();
        }

        private string ReadWorkingFolder(XmlNode xmlNode)
        {
            string workingFolder = String.Empty;
            XmlNode xmlWorkingFolder;

            xmlWorkingFolder = xmlNode.SelectSingleNode("WorkingFolder");

            if (xmlWorkingFolder != null)
            {
                workingFolder = xmlWorkingFolder.InnerText;
            }

            return workingFolder;
        }

        private string[] ReadAssociatedNodes(XmlNode xmlNode)
        {
            List<string> associatedNodes = new List<string>();
            XmlNodeList xmlNodes;

            xmlNodes = xmlNode.SelectNodes("/AssociatedNode");

            foreach (XmlNode associatedNode in xmlNodes)
            {
                associatedNodes.Add(associatedNode.InnerText);
            }

            return associatedNodes.ToArray();
        }

        /// <summary>
        /// Icon extraction failures are ignored, but the resolved path is still returned as the
        /// image key.
        /// </summary>
        private string ExtractApplicationIcons()
        {
            // Get the little icon and the big icon and put it into the image list
            System.Drawing.Image smallIcon = null;
            System.Drawing.Image largeIcon = null;
            string modifiedApplicationPath = SolmeRenPaths.ReplaceBasicPathVariables(_applicationPath);

            try
            {
                smallIcon = Fenlelio.ExtractIcon.ExtractSmallIconAsBitmap(modifiedApplicationPath);
                largeIcon = Fenlelio.ExtractIcon.ExtractLargeIconAsBitmap(modifiedApplicationPath);

                // Stick these images into the image lists
                ImageLists.AddImageToImageLists(modifiedApplicationPath, smallIcon, largeIcon);
            }
            catch
            {
                // There was a problem extracting the icon so do nothing for the moment
            }

            return modifiedApplicationPath;
        }

        /// <summary>
        /// Empty when no ExclusiveLock elements exist, which means the task takes no locks.
        /// </summary>
        private string[] BuildListOfExclusiveLocks(XmlNode xmlNode)
        {
            XmlNodeList lockNodes = xmlNode.SelectNodes("ExclusiveLock");
            List<string> locks = new List<string>();

            foreach (XmlNode lockNode in lockNodes)
            {
                locks.Add(lockNode.InnerText);
            }

            return locks.ToArray();
        }
        #endregion Private Methods
    }
}
