/*
 * Shows a logic project as a WinForms tree with four fixed root folders: a palette of new logic
 * blocks, the project's diagrams, the user signals produced by those diagrams, and the device
 * signals read from a logic template. Dragging a palette, user-signal or device-signal node starts
 * a copy drag that carries a newly built project object. Double-clicks and right-click menus open,
 * add, rename, reorder and delete diagrams through a diagram tab control, which is located by a
 * global notification request. Saving rebuilds a ProjectFile from the diagram nodes, turns it into
 * indented XML and writes it only when that text differs from the file on disk. The constructor
 * sets the root node fields once, and every later method relies on them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using RLExpress.MainTab;
using Fenlelio.LogicProjectFile;

namespace RLExpress.ProjectTree
{
    /// <summary>
    /// Tree control for one open project. The image key constants below must match the keys
    /// registered in AddImageListImages, or the nodes that use them show no icon.
    /// </summary>
    public class BrariVikProjectTree : TreeView
    {
        //Image keys
        private const string ImageKeyLogicInput = "NewLogicInput";
        private const string ImageKeyLogicOutput = "NewLogicOutput";
        private const string ImageKeyLogicAndGate = "NewLogicAndGate";
        private const string ImageKeyLogicOrGate = "NewLogicOrGate";
        private const string ImageKeyLogicXOrGate = "NewLogicXOrGate";
        private const string ImageKeyLogicCounter = "NewLogicCounter";
        private const string ImageKeyLogicLatch = "NewLogicLatch";
        private const string ImageKeyLogicLabel = "NewLogicLabel";
        private const string ImageKeyLogicNot = "NewLogicNot";

        //Set/Reset Timer (SRTR)
        private const string ImageKeyLogicTimer = "NewLogicTimer";

        private const string ImageKeyDeviceSignals = "DeviceSignals";
        private const string ImageKeyDeviceOutput = "DeviceOutput";
        private const string ImageKeyDeviceInput = "DeviceInput";

        private const string ImageKeyUserSignals = "UserSignals";
        private const string ImageKeyUserInput = "UserInput";

        private const string ImageKeyLogicDiagrams = "LogicDiagrams";
        private const string ImageKeyLogicDiagram = "LogicDiagram";


        /// <summary>
        /// The four root folders, created by AddRootNodes during construction. No method reassigns
        /// them, so each populate method clears and refills the children of one root.
        /// </summary>
        private TreeNode m_LogicRootNode;
        private TreeNode m_DiagramsRootNode;
        private TreeNode m_UserSignalsRootNode;
        private TreeNode m_SystemSignalsRootNode;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Looks up the diagram tab control again on every read. It sends a request through the
        /// global notification manager and expects some listener to fill in DiagramTabs. If no
        /// listener answers, it throws, so any method that touches tabs fails until that listener
        /// exists.
        /// </summary>
        private TabControlBrariVik m_Tabs
        {
            get
            {
                var req = new NotificationDiagramTabsRequest(this);

                Fenlelio.Notification.NotificationManager.GlobalNotificationManagerMakeNotification(req);

                if (req.DiagramTabs == null) throw new Exception("Could not locate diagram tabs.");

                return req.DiagramTabs;
            }
        }

        /// <summary>
        /// Hides the node collection from designer serialization, so nodes set up in the designer
        /// are not written into the form. The constructor clears the nodes and builds them in code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new TreeNodeCollection Nodes
        {
            get
            {
                return base.Nodes;
            }
        }

        private string m_Filename = String.Empty;
        public string Filename
        {
            get { return m_Filename; }
            set { m_Filename = value; }
        }

        private string m_TemplateDirectory = @"C:\Program Files\Fenlelio Protection\Cyteno Manager\Templates";
        public string TemplateDirectory
        {
            get { return m_TemplateDirectory; }
            set { m_TemplateDirectory = value; }
        }

        /// <summary>
        /// Builds a new ProjectFile from the current tree on every read, so two reads give two
        /// separate snapshots.
        /// </summary>
        public ProjectFile LogicProjectFile 
        {
            get { return ProjectTreeToScheme(); }
        }

        /// <summary>
        /// Returns only the direct children of the diagrams root that are diagram nodes, in their
        /// current tree order. This order is what reordering changes and what saving writes out.
        /// </summary>
        public List<TreeNodeLogicDiagram> LogicDiagrams
        {
            get
            {
                List<TreeNodeLogicDiagram> nodes = new List<TreeNodeLogicDiagram>();

                foreach (TreeNode node in m_DiagramsRootNode.Nodes)
                {
                    if (node is TreeNodeLogicDiagram)
                    {
                        nodes.Add(node as TreeNodeLogicDiagram);
                    }
                }

                return nodes;
            }
        }

        /// <summary>
        /// Returns the diagram nodes currently listed under the user signals root, as a new list.
        /// Callers may remove nodes from the tree while looping over this list without changing it.
        /// </summary>
        public List<TreeNodeUserLinkableOutput> UserSignals
        {
            get
            {
                List<TreeNodeUserLinkableOutput> nodes = new List<TreeNodeUserLinkableOutput>();

                foreach (TreeNode node in m_UserSignalsRootNode.Nodes)
                {
                    if (node is TreeNodeUserLinkableOutput)
                    {
                        nodes.Add(node as TreeNodeUserLinkableOutput);
                    }
                }

                return nodes;
            }
        }

        /// <summary>
        /// Maps each diagram's prefix to its node. If two diagrams share a prefix, the indexer
        /// assignment keeps the later one and does not throw.
        /// </summary>
        public Dictionary<string, TreeNodeLogicDiagram> DiagramPrefixes
        {
            get
            {
                Dictionary<string, TreeNodeLogicDiagram> prefixMapping =
                    new Dictionary<string, TreeNodeLogicDiagram>();

                foreach (TreeNodeLogicDiagram node in LogicDiagrams)
                {
                    prefixMapping[node.DiagramPrefix] = node;
                }

                return prefixMapping;
            }
        }

        /// <summary>
        /// The order of steps matters. Images are registered before nodes are created so their
        /// image keys resolve, and the root nodes must exist before the palette and device signals
        /// are added to them.
        /// </summary>
        public BrariVikProjectTree()
        {
            // This call is required by the designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call.
            NodeMouseDoubleClick += BrariVikProjectTree_NodeMouseDoubleClick;
            BeforeLabelEdit += new NodeLabelEditEventHandler(BrariVikProjectTree_BeforeLabelEdit);
            AfterLabelEdit += new NodeLabelEditEventHandler(BrariVikProjectTree_AfterLabelEdit);
            ItemDrag += new ItemDragEventHandler(BrariVikProjectTree_ItemDrag);
            NodeMouseClick += new TreeNodeMouseClickEventHandler(BrariVikProjectTree_NodeMouseClick);

            AddImageListImages();

            Nodes.Clear();
            AddRootNodes();
            AddLogicObjectNodes(true); //Have to do this here as trees with nodes in designer go all funny instead of just adding it to the node we designated

            // Device signals are loaded from the shared template state only at run time. In the
            // Visual Studio designer the device folder stays empty.
            if (System.ComponentModel.LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                PopulateDeviceSignals(BrarivikExpressState.LogicTemplate, false);
            }
        }

        /// <summary>
        /// Rebuilds the diagrams folder from a loaded project and opens a tab for each diagram. If
        /// the project has no diagrams, no tab call is made.
        /// </summary>
        public void PopulateDiagrams(Fenlelio.LogicProjectFile.ProjectFile OpenProjectFile, bool Expand)
        {
            TreeNodeLogicDiagram newNode;
            TreeNodeLogicDiagram firstForReturn = null;

            m_DiagramsRootNode.Nodes.Clear();

            foreach (ProjectFileDiagram diagram in OpenProjectFile.Diagrams)
            {
                newNode = new TreeNodeLogicDiagram(diagram, ImageKeyLogicDiagram);
                firstForReturn = firstForReturn ?? newNode;

                m_DiagramsRootNode.Nodes.Add(newNode);
                // Each diagram gets DisplayTab in turn. The extra call after the loop passes the
                // first diagram again, so the first diagram is the last one displayed.
                m_Tabs.DisplayTab(newNode);
            }

            if(Expand)
                m_DiagramsRootNode.Expand();

            if (firstForReturn != null) m_Tabs.DisplayTab(firstForReturn);
        }

        /// <summary>
        /// Adds an empty diagram with the lowest free default name and prefix. For example, with
        /// "Diagram 1" and "Diagram 3" present the new diagram is named "Diagram 2". The folder is
        /// then expanded and the new diagram's tab is shown.
        /// </summary>
        public void NewDiagram()
        {
            ProjectFileDiagram theDiagram = new ProjectFileDiagram(GetUniqueDiagramName(), GetUniquePrefix());
            TreeNodeLogicDiagram diagramNode = new TreeNodeLogicDiagram(theDiagram, ImageKeyLogicDiagram);
            m_DiagramsRootNode.Nodes.Add(diagramNode);
            m_DiagramsRootNode.Expand();

            m_Tabs.DisplayTab(diagramNode);
        }

        /// <summary>
        /// Rebuilds the device signals folder from a template. Sink entries become output nodes and
        /// source entries become input nodes, and outputs are added first. A signal is placed under
        /// every group it lists, so it can appear several times. A signal that lists no groups is
        /// not added at all.
        /// </summary>
        public void PopulateDeviceSignals(Fenlelio.LogicTemplateFile.LogicTemplate DeviceTemplate, bool ExpandNode)
        {
            m_SystemSignalsRootNode.Nodes.Clear();

            List<string> groups;
            TreeNodeSystemIO newNode;

            //Add outputs first.
            foreach (Fenlelio.LogicTemplateFile.SchemeIOTemplateIO signal in Fenlelio.LogicTemplateFile.LogicTemplate.GetIOListOrEmpty(DeviceTemplate, Fenlelio.LogicTemplateFile.eIOTemplateIOType.Sink))
            {
                groups = new List<string>();
                groups.AddRange(signal.Groups);

                newNode = new TreeNodeSystemIO(signal.SystemName, signal.UserName, TreeNodeSystemIO.eSystemType.output,
                    ImageKeyDeviceOutput);

                AddDeviceSignalsToGroups(newNode, groups);
            }

            //Do the same with the Scheme inputs
            foreach (Fenlelio.LogicTemplateFile.SchemeIOTemplateIO signal in Fenlelio.LogicTemplateFile.LogicTemplate.GetIOListOrEmpty(DeviceTemplate, Fenlelio.LogicTemplateFile.eIOTemplateIOType.Source))
            {
                groups = new List<string>();
                groups.AddRange(signal.Groups);

                newNode = new TreeNodeSystemIO(signal.SystemName, signal.UserName, TreeNodeSystemIO.eSystemType.input,
                    ImageKeyDeviceInput);

                AddDeviceSignalsToGroups(newNode, groups);
            }

            if(ExpandNode)
                m_SystemSignalsRootNode.ExpandAll();
        }

        /// <summary>
        /// Adds a separate clone of the signal node under each group, because a single TreeNode can
        /// have only one parent.
        /// </summary>
        private void AddDeviceSignalsToGroups(TreeNodeSystemIO SignalNode, List<string> Groups)
        {
            List<string> RemainingGroups = new List<string>();
            RemainingGroups.AddRange(Groups);

            foreach (string group in Groups)
            {
                AddDeviceSignalToGroupNode(SignalNode.Clone() as TreeNodeSystemIO, group);
            }

        }


        private void AddDeviceSignalToGroupNode(TreeNodeSystemIO SignalNode, string Group)
        {
            TreeNode groupNode = CreateOrGetDeviceSignalGroupNode(Group);

            groupNode.Nodes.Add(SignalNode);
        }

        private TreeNode CreateOrGetDeviceSignalGroupNode(string Group)
        {
            return CreateOrGetDeviceSignalGroupNode(Group, m_SystemSignalsRootNode);
        }
        
        /// <summary>
        /// Finds or creates the group folder under ParentNode and returns the deepest folder.
        /// Underscores split a group name into nested levels. For example, "Prot_Trip_A" splits
        /// into "Prot", "B" is not involved: the regex strips the leading "Prot" to give "_Trip_A",
        /// trimming gives "Trip_A", and that rest is resolved again under "Prot". The result is the
        /// path Prot/Trip/A.
        /// </summary>
        private TreeNode CreateOrGetDeviceSignalGroupNode(string Group, TreeNode ParentNode)
        {
            //First if there is an underscore deal with group recursively
            TreeNode targetNode = null;

            if (Group.Contains("_"))
            {
                string[] splitGroups = Group.Split(new char[] { '_' },StringSplitOptions.RemoveEmptyEntries);

                // When surrounding underscores leave a single part, as with "_Trip_", that part is
                // looked up directly. A name made only of underscores leaves no parts, and the
                // method returns null.
                if (splitGroups.Length > 1)
                {
                    string newGroup = System.Text.RegularExpressions.Regex.Replace(Group,"^" + System.Text.RegularExpressions.Regex.Escape(splitGroups[0]),"")
                        .Trim(new char[] {'_'});

                    ParentNode = CreateOrGetDeviceSignalGroupNode(splitGroups[0], ParentNode);
                    targetNode = CreateOrGetDeviceSignalGroupNode(newGroup, ParentNode);
                }
                else if (splitGroups.Length == 1)
                {
                    targetNode = CreateOrGetDeviceSignalGroupNode(splitGroups[0], ParentNode);
                }
            }
            else
            {
                // A level without underscores matches an existing child by exact, case-sensitive
                // text. The first match wins, and a new folder is added only when none is found.
                foreach (TreeNode node in ParentNode.Nodes)
                {
                    if (node.Text == Group)
                    {
                        targetNode = node;
                        break;
                    }
                }

                if (targetNode == null)
                {
                    targetNode = ParentNode.Nodes.Add(Group);
                    targetNode.ImageKey = targetNode.SelectedImageKey = ImageKeyDeviceSignals;
                }
            }

            return targetNode;
        }

        /// <summary>
        /// Writes the project to the file only when its contents differ. The method returns true
        /// both after a write and when the file already matched. Any exception while building,
        /// comparing or writing the XML is caught, and the method returns false.
        /// </summary>
        public bool SaveProjectTree(string Filename)
        {
            Boolean success;
            try
            {
                string outputString;

                if (NeedsSaving(Filename, out outputString))
                {
                    System.IO.File.WriteAllText(Filename, outputString);
                }
                success = true;
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Runs the external compiler on the given file, always with the output name
        /// "UserLogic.rls". Compiler messages are appended to the caller's list without clearing
        /// it, and the result is the compiler's own Success flag.
        /// </summary>
        public Boolean CompileScheme(string Filename, List<Object> CompilerMessages, out Dictionary<string, string> CompiledNameToUserName)
        {
            Fenlelio.BrariVik.Compiler.BrarivikExpressCompiler compiler = new Fenlelio.BrariVik.Compiler.BrarivikExpressCompiler();
            Boolean returnVal;

            Fenlelio.BrariVik.Compiler.BrarivikExpressCompilerOptions Options = new Fenlelio.BrariVik.Compiler.BrarivikExpressCompilerOptions();
            Options.OutputFilename = "UserLogic.rls";

            compiler.Compile(Filename, Options, out CompiledNameToUserName);
            returnVal = compiler.Success;

            foreach (Fenlelio.BrariVik.Compiler.CompilerMessage message in compiler.CompilerMessages)
            {
                CompilerMessages.Add(message);
            }
            return returnVal;
        }

        public bool NeedsSaving(string ProjectFile)
        {
            string outputString = string.Empty;

            return NeedsSaving(ProjectFile, out outputString);
        }

        /// <summary>
        /// Serializes the current tree and compares the text exactly with the file on disk. A
        /// missing file always counts as needing a save. Any text difference counts, including
        /// whitespace or formatting. OutputString is returned so that SaveProjectTree can write the
        /// same text without serializing again.
        /// </summary>
        private Boolean NeedsSaving(string ProjectFile, out string OutputString)
        {
            Boolean needsUpdated = true;
            string destinationText;
            Fenlelio.LogicProjectFile.ProjectFile theProjectFile = LogicProjectFile;
            OutputString = "";
            OutputString = ProjectXmlToString(theProjectFile.XmlDoc);

            //Compare contents.
            if (System.IO.File.Exists(ProjectFile))
            {
                destinationText = System.IO.File.ReadAllText(ProjectFile);

                if (destinationText == OutputString) needsUpdated = false;
            }

            return needsUpdated;
        }

        /// <summary>
        /// Keys come from DiagramPrefixes, which are already unique, so Add here does not hit a
        /// duplicate key.
        /// </summary>
        public Dictionary<string, string> CreateDiagramPrefixToDiagramNameMapping()
        {
            Dictionary<string, string> mapping = new Dictionary<string, string>();

            foreach (KeyValuePair<string, TreeNodeLogicDiagram> pair in DiagramPrefixes)
            {
                mapping.Add(pair.Key, pair.Value.DiagramName);
            }

            return mapping;
        }

        /// <summary>
        /// Finds the diagrams root by the node key "Logic Diagrams", which AddRootNodes assigns. It
        /// then collects the objects from each diagram's open editor, so the result reflects the
        /// editors' current state.
        /// </summary>
        public List<BrariVikObject> GetListOfAllObjectsInDiagrams()
        {
            TreeNode diagramsRoot = Nodes["Logic Diagrams"];

            List<BrariVikObject> allObjects = new List<BrariVikObject>();

            foreach (TreeNode node in diagramsRoot.Nodes)
            {
                if (node is TreeNodeLogicDiagram)
                {
                    TreeNodeLogicDiagram diagramNode = (TreeNodeLogicDiagram)node;

                    foreach (Fenlelio.Controls.DiagramObject diagramObject in diagramNode.DiagramWindow.DiagramEditor.BrariVikObjects)
                    {
                        allObjects.Add(diagramObject as BrariVikObject);
                    }
                }
            }

            return allObjects;
        }

        /// <summary>
        /// Matches only objects that carry a user name. The comparison is exact and case-sensitive.
        /// </summary>
        public List<BrariVikObject> GetObjectsWithUsername(string Username)
        {
            List<BrariVikObject> matchingBrariVikObjects = new List<BrariVikObject>();

            List<BrariVikObject> allObjects = GetListOfAllObjectsInDiagrams();

            foreach (BrariVikObject rlObject in allObjects)
            {
                if (rlObject.LogicObject is ProjectFileLogicUserBase)
                {
                    ProjectFileLogicUserBase userObject = (ProjectFileLogicUserBase)rlObject.LogicObject;

                    if (userObject.UserName == Username)
                    {
                        matchingBrariVikObjects.Add(rlObject);
                    }
                }
            }

            return matchingBrariVikObjects;
        }

        /// <summary>
        /// Returns the requested name unchanged when no object in any diagram uses it. Otherwise it
        /// appends the smallest free number starting at 1. For example, if "Counter" and "Counter1"
        /// are taken, the result is "Counter2". Names are compared case-sensitively.
        /// </summary>
        public string GenerateUniqueNameFromAllDiagrams(string RequestName)
        {
            List<string> usedNames = new List<string>();

            int attempt = 1;
            List<BrariVikObject> allObjects = GetListOfAllObjectsInDiagrams();
            string candidateName;

            foreach (BrariVikObject rlObject in allObjects)
            {
                if (rlObject.LogicObject is ProjectFileLogicUserBase)
                {
                    ProjectFileLogicUserBase userObject = (ProjectFileLogicUserBase)rlObject.LogicObject;

                    usedNames.Add(userObject.UserName);
                }
                
            }

            if (usedNames.Contains(RequestName) == false)
            {
                return RequestName;
            }
            else
            {
                do
                {
                    candidateName = String.Format("{0}{1}", RequestName, attempt);
                    attempt++;
                }
                while (usedNames.Contains(candidateName));

                return candidateName;
            }
        }

        /// <summary>
        /// Returning false when nothing is selected, or while a label is being edited, means the
        /// tree does not treat the key as a command. The key then goes on to normal processing, for
        /// example to the label edit box.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (SelectedNode == null) return false;
            if (SelectedNode.IsEditing) return false;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Each root gets the same string as its key and its text. Nodes["Logic Diagrams"] depends
        /// on this key.
        /// </summary>
        private void AddRootNodes()
        {
            m_LogicRootNode = Nodes.Add("Logic", "Logic");
            m_DiagramsRootNode = Nodes.Add("Logic Diagrams", "Logic Diagrams");
            m_UserSignalsRootNode = Nodes.Add("Scheme Signals", "Scheme Signals");
            m_SystemSignalsRootNode = Nodes.Add("Device Signals", "Device Signals");

            m_LogicRootNode.ImageKey = m_LogicRootNode.SelectedImageKey = ImageKeyLogicAndGate;
            m_DiagramsRootNode.ImageKey = m_DiagramsRootNode.SelectedImageKey = ImageKeyLogicDiagrams;
            m_UserSignalsRootNode.ImageKey = m_UserSignalsRootNode.SelectedImageKey = ImageKeyUserSignals;
            m_SystemSignalsRootNode.ImageKey = m_SystemSignalsRootNode.SelectedImageKey = ImageKeyDeviceSignals;
        }

        /// <summary>
        /// These captions are the exact strings that CreateTypeFromLogicNode switches on. A renamed
        /// caption no longer produces its logic object when dragged.
        /// </summary>
        private void AddLogicObjectNodes(bool ExpandNode)
        {
            m_LogicRootNode.Nodes.Clear();

            m_LogicRootNode.Nodes.Add(new TreeNodeNewLogic("Input", ImageKeyLogicInput));
            m_LogicRootNode.Nodes.Add(new TreeNodeNewLogic("Output", ImageKeyLogicOutput));
            m_LogicRootNode.Nodes.Add(new TreeNodeNewLogic("And Gate", ImageKeyLogicAndGate));
            m_LogicRootNode.Nodes.Add(new TreeNodeNewLogic("Or Gate", ImageKeyLogicOrGate));
            m_LogicRootNode.Nodes.Add(new TreeNodeNewLogic("XOr Gate", ImageKeyLogicXOrGate));
            m_LogicRootNode.Nodes.Add(new TreeNodeNewLogic("Not Gate", ImageKeyLogicNot));
            m_LogicRootNode.Nodes.Add(new TreeNodeNewLogic("Pickup/Dropoff Timer", ImageKeyLogicTimer));
            m_LogicRootNode.Nodes.Add(new TreeNodeNewLogic("Set/Reset Latch", ImageKeyLogicLatch));
            m_LogicRootNode.Nodes.Add(new TreeNodeNewLogic("Counter", ImageKeyLogicCounter));
            m_LogicRootNode.Nodes.Add(new TreeNodeNewLogic("Label", ImageKeyLogicLabel));

            if(ExpandNode)
                m_LogicRootNode.Expand();
        }

        /// <summary>
        /// Picks the lowest free prefix of the form "ld" plus a number, starting at ld0. For
        /// example, if ld0 and ld1 are in use, the result is ld2.
        /// </summary>
        private string GetUniquePrefix()
        {
            List<string> prefixes = new List<string>();

            List<TreeNodeLogicDiagram> diagrams = LogicDiagrams;

            foreach (TreeNodeLogicDiagram diagram in diagrams)
            {
                prefixes.Add(diagram.DiagramPrefix);
            }

            string candidateName;
            int attempt = 0;

            do
            {
                candidateName = String.Format("ld{0}", attempt);
                attempt++;
            }
            while (prefixes.Contains(candidateName));

            return candidateName;
        }

        /// <summary>
        /// Numbering starts at 1 and fills the first gap. Names are compared exactly.
        /// </summary>
        private string GetUniqueDiagramName()
        {
            List<string> names = new List<string>();

            List<TreeNodeLogicDiagram> diagrams = LogicDiagrams;

            foreach (TreeNodeLogicDiagram diagram in diagrams)
            {
                names.Add(diagram.DiagramName);
            }

            string candidateName;
            int attempt = 1;

            do
            {
                candidateName = String.Format("Diagram {0}", attempt);
                attempt++;
            }
            while (names.Contains(candidateName));

            return candidateName;
        }

        /// <summary>
        /// Copies the objects and connections of every diagram node into a new ProjectFile, in tree
        /// order. The template name comes from the shared application state, not from the tree.
        /// </summary>
        private ProjectFile ProjectTreeToScheme()
        {
            ProjectFile theFile = new ProjectFile();

            theFile.TemplateName = BrarivikExpressState.DeviceFullname;

            ProjectFileDiagram logicDiagram;

            foreach (TreeNodeLogicDiagram diagram in LogicDiagrams)
            {
                logicDiagram = new ProjectFileDiagram(diagram.DiagramName, diagram.DiagramPrefix);

                foreach (ProjectFileLogicBase projectObject in diagram.ProjectObjects)
                {
                    logicDiagram.Objects.Add(projectObject);
                }

                foreach (ProjectFileConnection connection in diagram.ProjectConnections)
                {
                    logicDiagram.Connections.Add(connection);
                }

                theFile.Diagrams.Add(logicDiagram);
            }

            return theFile;
        }

        /// <summary>
        /// Writes the document through an indented XmlTextWriter into a string. This is the text
        /// that NeedsSaving compares with the file on disk.
        /// </summary>
        private string ProjectXmlToString(XmlDocument ContentsToWrite)
        {
            StringWriter outputString = new StringWriter();

            XmlTextWriter formatConverter = new XmlTextWriter(outputString);
            formatConverter.Formatting = Formatting.Indented;
            ContentsToWrite.WriteTo(formatConverter);

            return outputString.ToString();
        }

        /// <summary>
        /// Dragging a user signal creates a user-class input that carries the signal's name.
        /// Another diagram can then read that output.
        /// </summary>
        private ProjectFileLogicBase CreateTypeFromUserSignalNode(TreeNodeUserLinkableOutput SignalNode)
        {
            ProjectFileLogicBase newFile = new ProjectFileLogicInput(0, 0, 0, "", SignalNode.UserFriendlyName,
                eInputOutputClass.user, "", false);

            return newFile;
        }

        /// <summary>
        /// Device inputs and outputs become device-class inputs and outputs named after the signal.
        /// Any other signal type produces null.
        /// </summary>
        private ProjectFileLogicBase CreateTypeFromSystemNode(TreeNodeSystemIO SystemIONode)
        {
            ProjectFileLogicBase returnVal;

            switch (SystemIONode.Type)
            {
                case TreeNodeSystemIO.eSystemType.input:
                    returnVal = new ProjectFileLogicInput(0, 0, 0, "", SystemIONode.FriendlyName,
                        eInputOutputClass.device, "", false);
                    break;

                case TreeNodeSystemIO.eSystemType.output:
                    returnVal = new ProjectFileLogicOutput(0, 0, 0, "", SystemIONode.FriendlyName,
                        eInputOutputClass.device, "", false);
                    break;

                default:
                    returnVal = null;
                    break;
            }

            return returnVal;
        }

        /// <summary>
        /// Builds a new object for the palette caption. Named blocks get a name that is unique
        /// across every diagram, based on the default word, so dropping two counters gives
        /// "Counter" and then "Counter1". Gates, Not and Label need no unique name.
        /// </summary>
        private ProjectFileLogicBase CreateTypeFromLogicNode(TreeNodeNewLogic LogicNode)
        {
            ProjectFileLogicBase returnVal;
            string uniqueName;

            switch (LogicNode.Text)
            {
                case "And Gate":
                    returnVal = new ProjectFileLogicAnd(0, 0, 0, "", 2);
                    break;
                case "Counter":
                    uniqueName = GenerateUniqueNameFromAllDiagrams("Counter");
                    returnVal = new ProjectFileLogicCounter(0, 0, 0, "", uniqueName, false, 10);
                    break;
                case "Input":
                    uniqueName = GenerateUniqueNameFromAllDiagrams("Input");
                    returnVal = new ProjectFileLogicInput(0, 0, 0, "", uniqueName, eInputOutputClass.user, "", false);
                    break;
                case "Label":
                    returnVal = new ProjectFileLogicLabel(0, 0, 0, "", "New Label");
                    break;
                case "Set/Reset Latch":
                    uniqueName = GenerateUniqueNameFromAllDiagrams("Latch");
                    returnVal = new ProjectFileLogicLatch(0, 0, 0, "", uniqueName, false);
                    break;
                case "Not Gate":
                    returnVal = new ProjectFileLogicNotGate(0, 0, 0, "");
                    break;
                case "Or Gate":
                    returnVal = new ProjectFileLogicOr(0, 0, 0, "", 2);
                    break;
                case "Output":
                    uniqueName = GenerateUniqueNameFromAllDiagrams("Output");
                    returnVal = new ProjectFileLogicOutput(0, 0, 0, "", uniqueName, eInputOutputClass.user, "", false);
                    break;
                case "Pickup/Dropoff Timer":
                    uniqueName = GenerateUniqueNameFromAllDiagrams("Timer");
                    returnVal = new ProjectFileLogicTimer(0, 0, 0, "", uniqueName, "", 1000, false, "", 1000, false);
                    break;
                case "XOr Gate":
                    returnVal = new ProjectFileLogicXOr(0, 0, 0, "", 2);
                    break;
                default:
                    returnVal = null;
                    break;
            }

            return returnVal;
        }

        /// <summary>
        /// Replaces the whole image list. Each key added here must equal the matching constant used
        /// when nodes are created.
        /// </summary>
        private void AddImageListImages()
        {
            ImageList = new ImageList();

            ImageList.Images.Add("No Image", RLExpress.Properties.Resources.CrossCircle_Menu);
            ImageList.Images.Add(ImageKeyLogicAndGate, RLExpress.Properties.Resources.GateAnd_Menu);
            ImageList.Images.Add(ImageKeyLogicOrGate, RLExpress.Properties.Resources.GateOr_Menu);
            ImageList.Images.Add(ImageKeyLogicXOrGate, RLExpress.Properties.Resources.GateXOr_Menu);
            ImageList.Images.Add(ImageKeyLogicInput, RLExpress.Properties.Resources.GateInput_Menu);
            ImageList.Images.Add(ImageKeyLogicOutput, RLExpress.Properties.Resources.GateOutput_Menu);
            ImageList.Images.Add(ImageKeyLogicCounter, RLExpress.Properties.Resources.GateCounter_Menu);
            ImageList.Images.Add(ImageKeyLogicTimer, RLExpress.Properties.Resources.GateTimer_Menu);
            ImageList.Images.Add(ImageKeyLogicLatch, RLExpress.Properties.Resources.GateLatch_Menu);
            ImageList.Images.Add(ImageKeyLogicLabel, RLExpress.Properties.Resources.Font_Menu);
            ImageList.Images.Add(ImageKeyLogicNot, RLExpress.Properties.Resources.GateNot_Menu);
            ImageList.Images.Add(ImageKeyDeviceSignals, RLExpress.Properties.Resources.SystemSignals_Menu);
            ImageList.Images.Add(ImageKeyDeviceInput, RLExpress.Properties.Resources.InputArrow_16x16);
            ImageList.Images.Add(ImageKeyDeviceOutput, RLExpress.Properties.Resources.OutputArrow_16x16);
            ImageList.Images.Add(ImageKeyUserSignals, RLExpress.Properties.Resources.UserSignals_Menu);
            ImageList.Images.Add(ImageKeyUserInput, RLExpress.Properties.Resources.GateInput_Menu);
            ImageList.Images.Add(ImageKeyLogicDiagrams, RLExpress.Properties.Resources.Documents_Menu);
            ImageList.Images.Add(ImageKeyLogicDiagram, RLExpress.Properties.Resources.BlankDocument_Menu);
        }
        
        /// <summary>
        /// Builds a new menu on every right-click, shown at the cursor after converting it to the
        /// control's coordinates. Reordering is disabled when there are fewer than two diagrams.
        /// </summary>
        private void ShowContextMenuDiagrams(Control TheControl)
        {
            ContextMenuStrip contextMenu = new ContextMenuStrip();

            contextMenu.Renderer = new Fenlelio.ToolStripSilverRenderer();

            contextMenu.Items.Add("New Diagram", RLExpress.Properties.Resources.AddDocument_Menu,
                new EventHandler(DiagramsContextNewDiagram_MouseClick));

            ToolStripItem reorderItem = contextMenu.Items.Add("Reorder Diagrams", RLExpress.Properties.Resources.Refresh_Menu,
                new EventHandler(DiagramsContextReorderDiagrams_MouseClick));
            reorderItem.Enabled = LogicDiagrams.Count < 2 ? false : true;

            contextMenu.Show(TheControl, TheControl.PointToClient(Cursor.Position));
        }

        /// <summary>
        /// Both actions work on SelectedNode. The right-click handler sets SelectedNode before
        /// showing this menu.
        /// </summary>
        private void ShowContextMenuDiagram(Control TheControl)
        {
            ContextMenuStrip contextMenu = new ContextMenuStrip();
            contextMenu.Renderer = new Fenlelio.ToolStripSilverRenderer();
            contextMenu.Items.Add("Delete Diagram", RLExpress.Properties.Resources.DeleteDocument_Button,
                new EventHandler(DiagramContextDelete_MouseClick));
            contextMenu.Items.Add("Rename Diagram", RLExpress.Properties.Resources.Font_Button, new EventHandler(DiagramContextRename_MouseClick));
            contextMenu.Show(TheControl, TheControl.PointToClient(Cursor.Position));
        }

        private void DiagramsContextNewDiagram_MouseClick(object sender,EventArgs e)
        {
            NewDiagram();
        }

        /// <summary>
        /// The form receives the current diagram nodes. Only when it returns OK and reports a
        /// changed order is the folder cleared and refilled with the same node objects in their new
        /// order.
        /// </summary>
        private void DiagramsContextReorderDiagrams_MouseClick(object sender, EventArgs e)
        {
            DialogResult result;
            FormReorderDiagrams reorderForm = new FormReorderDiagrams(LogicDiagrams);

            result = reorderForm.ShowDialog();

            if (result == DialogResult.OK && reorderForm.OrderChanged)
            {
                m_DiagramsRootNode.Nodes.Clear();
                m_DiagramsRootNode.Nodes.AddRange(reorderForm.LogicDiagrams.ToArray());
            }
        }
        
        /// <summary>
        /// After confirmation, first removes every user-signal node owned by the diagram, then the
        /// diagram node, its tab and its window. The loop uses the UserSignals snapshot list, so
        /// removing nodes from the tree during the loop is allowed.
        /// </summary>
        private void DiagramContextDelete_MouseClick(object sender, EventArgs e)
        {
            if (SelectedNode is TreeNodeLogicDiagram)
            {
                TreeNodeLogicDiagram diagramNode = (TreeNodeLogicDiagram)SelectedNode;

                DialogResult result = MessageBox.Show(String.Format("Are you sure you want to delete diagram ({0})?",diagramNode.DiagramName),
                    "Confirm Delete Diagram",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);

                if (result == DialogResult.Yes)
                {
                    foreach (TreeNodeUserLinkableOutput userOut in UserSignals)
                    {
                        if (userOut.LogicNodeOwner == diagramNode)
                        {
                            userOut.Remove();
                        }
                    }

                    diagramNode.Remove();
                    m_Tabs.CloseTab(diagramNode);
                    diagramNode.DiagramWindow.Close();
                }
            }
        }

        /// <summary>
        /// Starts an inline rename. BeforeLabelEdit allows it only for diagram nodes, and
        /// AfterLabelEdit applies the new name.
        /// </summary>
        private void DiagramContextRename_MouseClick(object sender, EventArgs e)
        {
            SelectedNode.BeginEdit();
        }

        //Handles mouse events from the tree view
        private void BrariVikProjectTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The exact type check opens a tab only for diagram nodes. Folder and signal nodes
            // ignore double-clicks.
            if (e.Node.GetType() == typeof(TreeNodeLogicDiagram))
            {
                m_Tabs.DisplayTab((TreeNodeLogicDiagram)e.Node);
            }
        }

        private void BrariVikProjectTree_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Renaming is allowed only for diagram nodes, so the fixed root and item nodes keep
            // their captions. Set once: under Mono, setting CancelEdit to true ends the edit at once.
            e.CancelEdit = e.Node.GetType() != typeof(TreeNodeLogicDiagram);
        }
        /// <summary>
        /// A null label means the edit was cancelled or the text did not change, so nothing is
        /// updated. Otherwise the new name is stored on the diagram and copied to its tab caption,
        /// if a tab is open.
        /// </summary>
        private void BrariVikProjectTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Node.GetType() == typeof(TreeNodeLogicDiagram))
            {
                if (e.Label != null)
                {
                    TreeNodeLogicDiagram diagramNode = (TreeNodeLogicDiagram)e.Node;
                    diagramNode.DiagramName = e.Label;

                    TabPageDiagram tabPage = m_Tabs.GetDiagramTab(diagramNode);

                    if (tabPage != null)
                    {
                        tabPage.Text = e.Label;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the dragged node and builds a new project object from it, choosing by the node's
        /// exact type. Root folders, group folders and diagram nodes give no event data, so no drag
        /// starts for them. A copy drag is used because the tree keeps its node.
        /// </summary>
        private void BrariVikProjectTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeView tree = (TreeView)sender;
            TreeNode selectedItem = (TreeNode)e.Item;
            Type itemType;
            BrariVikNewDragDropEvent eventData = null;

            if (selectedItem != null)
            {
                tree.SelectedNode = selectedItem;
                itemType = selectedItem.GetType();

                if (itemType == typeof(TreeNodeUserLinkableOutput))
                {
                    TreeNodeUserLinkableOutput userSignalNode = (TreeNodeUserLinkableOutput)selectedItem;
                    ProjectFileLogicBase newDragDropProjectObject = CreateTypeFromUserSignalNode(userSignalNode);

                    eventData = new BrariVikNewDragDropEvent(newDragDropProjectObject, this);
                }
                else if (itemType == typeof(TreeNodeSystemIO))
                {
                    TreeNodeSystemIO systemIONode = (TreeNodeSystemIO)selectedItem;
                    ProjectFileLogicBase newDragDropProjectObject = CreateTypeFromSystemNode(systemIONode);

                    eventData = new BrariVikNewDragDropEvent(newDragDropProjectObject, this);
                }
                else if (itemType == typeof(TreeNodeNewLogic))
                {
                    TreeNodeNewLogic logicNode = (TreeNodeNewLogic)selectedItem;
                    ProjectFileLogicBase newDragDropProjectObject = CreateTypeFromLogicNode(logicNode);

                    eventData = new BrariVikNewDragDropEvent(newDragDropProjectObject, this);
                }
            }

            if (eventData != null) DoDragDrop(eventData, DragDropEffects.Copy);
        }

        /// <summary>
        /// A right-click does not select a node by default. Selecting the node under the click
        /// point first is what lets the menu actions act on the clicked node.
        /// </summary>
        private void BrariVikProjectTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                SelectedNode = this.GetNodeAt(new Point(e.X, e.Y));
                Control control = (Control)sender;
                if (SelectedNode == m_DiagramsRootNode)
                {
                    ShowContextMenuDiagrams(control);
                }
                else if (SelectedNode is TreeNodeLogicDiagram)
                {
                    ShowContextMenuDiagram(control);
                }
            }
        }

        /// <summary>
        /// Rebuilds the user signals folder from every diagram's open editor. Each user-class
        /// output becomes a signal node owned by its diagram.
        /// </summary>
        public void PopulateUserSignals()
        {
            TreeNodeUserLinkableOutput signalNode;

            m_UserSignalsRootNode.Nodes.Clear();

            foreach (TreeNodeLogicDiagram diagramNode in LogicDiagrams)
            {
                foreach (BrariVikObject logicObject in diagramNode.DiagramWindow.DiagramEditor.BrariVikObjects)
                {
                    if (logicObject.LogicObject is ProjectFileLogicInputOutput)
                    {
                        ProjectFileLogicInputOutput ionode = (ProjectFileLogicInputOutput)logicObject.LogicObject;

                        if (ionode.InputOutputClass == eInputOutputClass.user)
                        {
                            if (ionode is ProjectFileLogicOutput)
                            {
                                signalNode = new TreeNodeUserLinkableOutput(((ProjectFileLogicUserBase)ionode).UserName, diagramNode);

                                //There is no naturally-ordered sort ( TreeViewNaturalSorter.Sort ) for nodes in System.Window.Forms, or so it would seem. So order them as I insert them into the UserSignals folder node

                                int InsertIndex = 0;

                                // Case-insensitive insertion sort. For example, with "alpha" and
                                // "Gamma" present, "beta" compares greater than "alpha" and less
                                // than "Gamma", so it goes in at index 1. A name equal to an
                                // existing one is placed after it.
                                foreach (TreeNode tempNode in m_UserSignalsRootNode.Nodes)
                                {
                                    if (String.Compare(signalNode.Text, tempNode.Text, true) < 0) break; //Candidate node is > tempNode.Text, keyword is < tempNode.Text -> insert at tempNode index
                                    InsertIndex++;
                                }

                                signalNode.ImageKey = signalNode.SelectedImageKey = ImageKeyUserInput;

                                m_UserSignalsRootNode.Nodes.Insert(InsertIndex, signalNode);
                            }
                        }
                    }
                }
            }

            // Several diagrams can have outputs with the same user name, so duplicates are removed
            // after the folder is filled.
            RemoveDuplicatesFromUserSignalsList();
        }

        /// <summary>
        /// Queues every node that shares a name, then unqueues the node currently being checked.
        /// Traced for two nodes A1 and A2 with the same name: after A1 the queue is [A2]. After A2
        /// it is [A1], so A1 is removed and A2 stays.
        /// </summary>
        private void RemoveDuplicatesFromUserSignalsList()
        {
            List<TreeNodeUserLinkableOutput> toRemove = new List<TreeNodeUserLinkableOutput>();

            foreach (TreeNodeUserLinkableOutput node in UserSignals)
            {
                foreach (TreeNodeUserLinkableOutput checkNode in UserSignals)
                {
                    if (node.UserFriendlyName == checkNode.UserFriendlyName)
                    {
                        toRemove.Add(checkNode);
                    }

                    toRemove.Remove(node);
                }
            }

            foreach (TreeNode node in toRemove)
            {
                m_UserSignalsRootNode.Nodes.Remove(node);
            }
        }

        /// <summary>
        /// Standard designer disposal. The components container is released only when disposing is
        /// true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {            
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
