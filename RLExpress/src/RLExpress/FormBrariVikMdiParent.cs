using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Fenlelio.Controls;
using Fenlelio.LogicProjectFile;
using Fenlelio.LogicTemplateFile;
using Fenlelio.RLD;
using Fenlelio.BrariVik.Compiler;
using Fenlelio.Notification;
using Fenlelio.BrariVik.Global;
using Fenlelio.CommandLineParser;
using Fenlelio.SolmeRen.Templates;

namespace RLExpress
{
    /// <summary>
    /// Primary MDI window for BrariVik Express
    /// </summary>
    internal partial class FormBrariVikMdiParent : Form
    {
        #region Properties

        /// <summary>
        /// Stays true until Load sets it from the startup device name.
        /// </summary>
        private bool m_OpenedStandAlone = true;

        /// <summary>
        /// Read-only access to the TreeViewProjectExplorer
        /// </summary>
        public TreeView ProjectExplorerTree { get { return TreeViewProjectExplorer; } }

        /// <summary>
        /// Read-only access to the PropertyGrid
        /// </summary>
        public PropertyGrid ProjectPropertyGrid { get { return PropertyGrid; } }

        public bool OpenedStandAlone
        {
            get { return m_OpenedStandAlone; }

            set
            {
                m_OpenedStandAlone = value;
                // Disabling as well as hiding also stops the Ctrl+D shortcut on the menu item from
                // opening the template selection.
                ToolButtonSelectDevice.Visible = ToolButtonSelectDevice.Enabled = m_OpenedStandAlone;
                MenuItemFileSelectDevice.Visible = MenuItemFileSelectDevice.Enabled = m_OpenedStandAlone;
            }
        }


        #endregion

        /// <summary>
        /// Attaches event handlers to notifications for use and creates event delegates for use sending notification
        /// </summary>
        public FormBrariVikMdiParent()
        {
            // Controls must exist before the notification handlers below are registered, because
            // those handlers return them.
            InitializeComponent();

            // One renderer instance is shared by the menu strip and the toolbar.
            Fenlelio.ToolStripSilverRenderer Renderer = new Fenlelio.ToolStripSilverRenderer();
            MenuStripMainMDI.Renderer = Renderer;
            ToolStripMerge.Renderer = Renderer;

            //This ties the UI event into the BrariVik notification
            BrariVikRequests.UpdateUserSignalsEvent += BrariVikRequests_UpdateUserSignalsEvent;

            //Notification: if any module needs to request ActiveTemplateFullName, they send this notification, and we answer it here
            NotificationManager.GlobalNotificationManagerAddNotificationFilter(typeof(NotificationLogicTemplateRequest), true,
                                                                               GetActiveTemplateForDataRequestNotification);

            //Notification: if any module needs to request the TreeViewProjectExplorer, they send this notification, and we answer it here
            NotificationManager.GlobalNotificationManagerAddNotificationFilter(typeof(NotificationProjectTreeRequest), true,
                                                                               GetProjectTreeForProjectTreeNotification);

            //Notification: if any module needs to request the TabControlDiagrams, they send this notification, and we answer it here
            NotificationManager.GlobalNotificationManagerAddNotificationFilter(typeof(NotificationDiagramTabsRequest), true,
                                                                               GetDiagramTabControlForNotification);

            //Notification: for when something tells us to update OUR property grid here:
            NotificationManager.GlobalNotificationManagerAddNotificationFilter(typeof(NotificationUpdatePropertyGrid), true, UpdatePropertyGridNotificationHandler);
        }

        /// <summary>
        /// Returns only on Yes. No ends the process at once with exit code 0, so the form's closing
        /// save prompt never runs.
        /// </summary>
        private void ContinueYesNo(string Message, string MessageTitle, MessageBoxIcon Icon)
        {
            DialogResult MessageResponse = MessageBox.Show(Message, MessageTitle, MessageBoxButtons.YesNo, Icon);
            if (MessageResponse == DialogResult.No)
            {
                Environment.Exit(0);
            }
        }

        #region UI Event Handlers

        /// <summary>
        /// Is executed when the form is loaded.
        /// Handles logic scheme related project variables
        /// </summary>
        private void FormBrariVikMdiParent_Load(object sender, EventArgs e)
        {
            string MessageBoxText                   = string.Empty;
            string MessageBoxCaption                = string.Empty;
            ProjectFile ProjectFileImport           = new ProjectFile();

            // The title suffix is added only when a title was supplied.
            this.Text += BrarivikExpressState.Title == string.Empty ? string.Empty : " - " + BrarivikExpressState.Title;

            // Started with a device name means not standalone, which hides the device selection
            // commands.
            OpenedStandAlone = BrarivikExpressState.DeviceFullNameStartup == string.Empty;

            try
            {
                //Load any logic scheme provided on the command line or used a default, Importing a top level scheme if required.
                if (BrarivikExpressState.Filename == string.Empty)
                {
                    //Default to the user's documents directory
                    System.IO.Directory.SetCurrentDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));


                    // With no file given, the current directory is first set to the user's
                    // documents folder, so this relative name is read and later saved there.
                    BrarivikExpressState.Filename = "UserLogic.rlep";
                }

                //Only load the file if it exists
                if (System.IO.File.Exists(BrarivikExpressState.Filename))
                {
                    // A missing file is not an error: the empty project created above is kept and
                    // a new scheme starts under this name.
                    ProjectFileImport = new ProjectFile(BrarivikExpressState.Filename);
                }
            }
            catch (ExceptionInvalidFileOrPath)
            {
                MessageBoxText = "Brarivik Express could not open the logic scheme. The file path was invalid";
                MessageBoxCaption = "Invalid Logic Scheme Path";
                MessageBox.Show(MessageBoxText, MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // An invalid path always ends the process with exit code -1 before the form is
                // shown.
                Environment.Exit(-1);
            }
            catch (Fenlelio.LogicProjectFile.ProjectFileExceptionFileVersionNewer)
            {
                MessageBoxText = "The logic scheme you are attempting to open requires a later version of Brarivik Express.\nIf you continue you may override your logic scheme.\n\nWould you like to continue?";
                MessageBoxCaption = "Unsupported Logic Scheme Format";
                ContinueYesNo(MessageBoxText, MessageBoxCaption, MessageBoxIcon.Stop);
                // On Yes the editor continues with an empty project under the same file name, so a
                // later save overwrites the unread file.
                ProjectFileImport = new ProjectFile();
            }
            catch (Fenlelio.LogicProjectFile.ProjectFileExceptionParseError)
            {
                MessageBoxText =
                     "Brarivik Express had problems reading the logic scheme. Ensure you have the latest version of Brarivik Express.\nIf you continue you may override your logic scheme.\n\nWould you like to continue?";
                MessageBoxCaption = "Error Reading Logic Scheme";
                ContinueYesNo(MessageBoxText, MessageBoxCaption, MessageBoxIcon.Stop);
                ProjectFileImport = new ProjectFile();
            }
            catch (Exception)
            {
                MessageBoxText =
                     "An unknown problem occurred when loading the logic scheme. Ensure you have the latest version of Brarivik Express.\nIf you continue you may override your logic scheme.\n\nWould you like to continue?";
                MessageBoxCaption = "Error Reading Logic Scheme";
                ContinueYesNo(MessageBoxText, MessageBoxCaption, MessageBoxIcon.Stop);
                ProjectFileImport = new ProjectFile();
            }

            //Load the project into the tree
            TreeViewProjectExplorer.PopulateDiagrams(ProjectFileImport, true);
            // Runs after the tree is filled, so the user signal list is built from the loaded
            // diagrams.
            BrariVikRequests.UpdateUserSignalsRequest(this);

            //Initialize the check box atatus for show hide items
            UpdateShowHideCheckStatus();
        }

        /// <summary>
        /// Is executed when the File > New > New diagram button is clicked
        /// </summary>
        private void MenuItemNew_Click(object sender, EventArgs e)
        {
            TreeViewProjectExplorer.NewDiagram();
        }

        /// <summary>
        /// Is executed when the exit menu item is clicked. Closes the application
        /// </summary>
        private void MenuItemExit_Click(object sender, EventArgs e)
        {
            //Close the form, we want the application to exit
            this.Close();
        }

        /// <summary>
        /// Is executed when the window cascade menu item is clicked. Cascades the children MDI windows
        /// </summary>
        private void MenuItemWindowCascade_Click(object sender, EventArgs e)
        {
            //Cascade the child MDI windows
            LayoutMdi(MdiLayout.Cascade);
        }

        /// <summary>
        /// Is executed when the tile horizontally menu item is clicked. Tiles the children MDI windows horizontally
        /// </summary>
        private void MenuItemWindowTileHorizontally_Click(object sender, EventArgs e)
        {
            //Tile the child MDI windows horizontally
            LayoutMdi(MdiLayout.TileHorizontal);
        }

        /// <summary>
        /// Is executed when the tile vertically menu item is clicked. Tiles the children MDI windows vertically
        /// </summary>
        private void MenuItemWindowTileVertically_Click(object sender, EventArgs e)
        {
            //Tile the child MDI windows vertically
            LayoutMdi(MdiLayout.TileVertical);
        }

        /// <summary>
        /// Is executed when File > Save is clicked
        /// </summary>
        private void MenuItemFileSave_Click(object sender, EventArgs e)
        {
            // Save from the menu writes without asking, then compiles and lists the results.
            SaveAndCompile(true, false, true, true);
        }

        /// <summary>
        /// Is executed when Relay > Settings is clicked.
        /// </summary>
        private void MenuItemRelayCommsSettings_Click(object sender, EventArgs e)
        {
            MessageBox.Show("This has been taken out temporarily, will be back soon.\nThe SEND form will ask you for COMMS settings!");
        }

        private void MenuItemRelayStatus_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Is executed then the form is closing
        /// </summary>
        private void FormBrariVikMdiParent_FormClosing(object sender, FormClosingEventArgs e)
        {
            BrarivikExpressSaveState SaveState;
            bool SchemeWasValid;
            // Closing always saves with a prompt and compiles; any failure or invalid result asks
            // before letting the form close.
            bool CancelClose = false;
            string MessageBoxText = string.Empty;

            //Attempt to save and then compile the scheme
            SaveAndCompile(true, true, true, true, out SaveState, out SchemeWasValid);

            //Was the save attempt successful?
            if (SaveState.SaveAttempted && SaveState.SaveSucceeded == false)
            {
                // An attempted save that failed is checked first. SaveAndCompile returns before
                // compiling in that case, so SchemeWasValid is also false here.
                CancelClose = true;
                MessageBoxText = "The logic scheme could not be saved correctly. You will lose changes if Brarivik Express is closed now.";
            }
            else if (SchemeWasValid == false)
            {
                CancelClose = true;

                // Reached only when a save was needed and not attempted, meaning the user declined
                // it, because a failed attempt is handled above.
                if (SaveState.SaveWasRequired && SaveState.SaveSucceeded == false)
                {
                    MessageBoxText = "The saved logic scheme for this device is invalid, are you sure you want to close Brarivik Express?";
                }
                else
                {
                    MessageBoxText = "The logic scheme is invalid, are you sure you want to close Brarivik Express?";
                }
            }

            //Allow the user the option to continue
            if (CancelClose == true)
            {
                DialogResult cancelAttempt = MessageBox.Show(MessageBoxText, "Really close Brarivik Express?",
                                                             MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // Yes lets the form close; No keeps it open.
                e.Cancel = cancelAttempt == DialogResult.No ? true : false;
            }
        }

        /// <summary>
        /// Called when a property has been changed on the propertygrid
        /// s -> Is who
        /// e -> Is the ChangedItem
        /// </summary>
        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            PropertyGrid.Refresh();

            if (PropertyGrid.SelectedObject is BrariVikInternalSignalProperties)
            {
                BrariVikInternalSignalProperties SelectedSignal = (BrariVikInternalSignalProperties) PropertyGrid.SelectedObject;
                
                //check if the value that was changed was the name property
                if (e.ChangedItem.Label == "Name")
                {
                    // The rename and merge prompts run before the user signal list is rebuilt, so
                    // the tree shows the names as they stand after the user's answers.
                    HandleUserNameChangeOfBinaryInputOutput(SelectedSignal.InternalSignal, SelectedSignal.OldName);
                    BrariVikRequests.UpdateUserSignalsRequest(this);
                }
            }

            // Every diagram is redrawn because a bulk rename can change objects outside the active
            // tab.
            foreach (var ld in TreeViewProjectExplorer.LogicDiagrams)
            {
                ld.DiagramWindow.DiagramEditor.Invalidate();
            }
        }
        #endregion


        #region Notification Handlers

        /// <summary>
        /// Is executed when a notification is received requesting the active device template
        /// </summary>
        private void GetActiveTemplateForDataRequestNotification(Notification TheNotification)
        {
            // Matched with "is", so a derived request type is answered too. The two handlers below
            // match the exact type and ignore derived requests.
            if (TheNotification is NotificationLogicTemplateRequest)
            {
                ((NotificationLogicTemplateRequest) TheNotification).Data = BrarivikExpressState.LogicTemplate;
            }
        }

        /// <summary>
        /// Is executed when a notification is received requesting the project tree
        /// </summary>
        private void GetProjectTreeForProjectTreeNotification(Notification ProjectTreeRequest)
        {
            // Replies by filling the request object; nothing is returned.
            if (ProjectTreeRequest.GetType() == typeof(NotificationProjectTreeRequest))
            {
                ((NotificationProjectTreeRequest) ProjectTreeRequest).ProjectTree = this.TreeViewProjectExplorer;
            }
        }

        /// <summary>
        /// Is executed when a notification is received requesting the diagram tab control
        /// </summary>
        private void GetDiagramTabControlForNotification(Notification DiagramTabsNotification)
        {
            if (DiagramTabsNotification.GetType() == typeof(NotificationDiagramTabsRequest))
            {
                ((NotificationDiagramTabsRequest) DiagramTabsNotification).DiagramTabs = this.TabControlDiagrams;
            }
        }

        #endregion

        #region Event Delegate Handlers

        /// <summary>
        /// Handles the Event notification UpdateUserSignalsEvent. This requests tree populate user signals to be called
        /// </summary>
        /// <param name="sender">Who has requested the signals be updated</param>
        /// <param name="e">Event arguments</param>
        private void BrariVikRequests_UpdateUserSignalsEvent(object sender, EventArgs e)
        {
            TreeViewProjectExplorer.PopulateUserSignals();
        }

        /// <summary>
        /// Handles the UI change of a name of a binary input and output
        /// </summary>
        /// <param name="InputOutput">The Input or Output which has been changed</param>
        /// <param name="OldName">The prior name of the input/output prior to the change</param>
        private void HandleUserNameChangeOfBinaryInputOutput(ProjectFileLogicInputOutput InputOutput, string OldName)
        {
            // The property grid has already written the new name into the object, so the old name
            // comes only from the caller.
            string NewName = InputOutput.UserName;

            List<ProjectFileLogicInputOutput> MatchingIOs = new List<ProjectFileLogicInputOutput>();
            List<ProjectFileLogicInputOutput> MatchingIOsWithNew = new List<ProjectFileLogicInputOutput>();

            // Scans every diagram, so a rename can reach objects in diagrams that are not open.
            foreach (BrariVikObject Obj in TreeViewProjectExplorer.GetListOfAllObjectsInDiagrams())
            {
                if (Obj.LogicObject is ProjectFileLogicInputOutput && Obj.LogicObject != InputOutput)
                {
                    ProjectFileLogicInputOutput IO = (ProjectFileLogicInputOutput)Obj.LogicObject;

                    if (IO.InputOutputClass != eInputOutputClass.device)
                    {
                        if (IO.UserName == OldName)
                        {
                            MatchingIOs.Add(IO);
                        }

                        if (IO.UserName == NewName)
                        {
                            MatchingIOsWithNew.Add(IO);
                        }
                    }   
                }
            }

            // From here on, an analog object returns with no prompt and no bulk rename, so its new
            // name stands alone; other analog objects were already left out of both lists by the
            // scan above.
            MatchingIOs.Remove(InputOutput);


            //Check for Analogs
            if (InputOutput.InputOutputClass == eInputOutputClass.device) return;


            //Confirm the rename all
            if (MatchingIOs.Count > 0)
            {
                // The count adds one for the object the user just renamed. With two other binary
                // objects named "BI1", the prompt reads "Rename all 3 objects called "BI1"".
                DialogResult result = MessageBox.Show(string.Format("Rename all {0} objects called \"{1}\"?", MatchingIOs.Count + 1, OldName), "Bulk Rename", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                switch (result)
                {
                    case DialogResult.Yes:
                        break;
                    case DialogResult.No:
                        // No keeps the new name on the edited object only; the others keep the old
                        // name. The merge check below still runs.
                        MatchingIOs = new List<ProjectFileLogicInputOutput>();
                        break;
                    case DialogResult.Cancel:
                    default:
                        // Cancel puts the old name back on the edited object, undoing the grid
                        // edit, and skips the merge prompt and the bulk rename.
                        InputOutput.UserName = OldName;
                        return;
                }
            }

            //Confirm the merge (if relevant)
            if (MatchingIOsWithNew.Count > 0)
            {
                // Asked whenever another non-analog object already carries the new name, whether
                // or not the bulk rename was accepted.
                DialogResult result = MessageBox.Show(string.Format("The new name ({0}) already exists, merge objects?", NewName), "Merge Objects", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                switch (result)
                {
                    case DialogResult.OK:
                        break;
                    case DialogResult.Cancel:
                    default:
                        // Cancelling the merge reverts the edited object and also drops any bulk
                        // rename accepted above, because the rename loop is never reached.
                        InputOutput.UserName = OldName;
                        return;
                }
            }

            //Carry out bulk rename
            foreach (ProjectFileLogicInputOutput IO in MatchingIOs)
            {
                // Runs only after both prompts have passed; until then only the edited object has
                // the new name.
                IO.UserName = NewName;
            }
        }

        /// <summary>
        /// Save the logic scheme and compile
        /// </summary>
        /// <param name="Save"></param>
        /// <param name="AskForSave"></param>
        /// <param name="Compile"></param>
        /// <param name="ReportErrorsWarnings"></param>
        /// <param name="SaveState"></param>
        public void SaveAndCompile(bool Save, bool AskForSave, bool Compile, bool ReportErrorsWarnings, out BrarivikExpressSaveState SaveState, out bool SchemeWasValid)
        {
            //Local Variables
            Dictionary<string, string> PrefixMapping = new Dictionary<string, string>();
            List<object> MessagesList = new List<object>();

            //Defaults
            SaveState = new BrarivikExpressSaveState();
            // Stays false when Compile is false, when the save fails, or when an exception is
            // thrown, so callers cannot tell those cases from an invalid scheme.
            SchemeWasValid = false;

            try
            {
                //Save the scheme?
                if (Save)
                {
                    // A save declined by the user is not a failure: SaveAttempted stays false and
                    // compilation still runs.
                    SaveState = CarryOutSave(AskForSave);
                    if (SaveState.SaveAttempted && SaveState.SaveSucceeded == false)
                    {
                        MessageBox.Show("Error saving logic scheme, check device files are not read-only.", "Failed to Save Logic Scheme",
                                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        // Returning here skips the message list update at the end, so earlier
                        // messages stay on screen.
                        return;
                    }
                }

                //Compile the scheme?
                if (Compile)
                {
                    // PrefixMapping is replaced here; if compilation is skipped or throws, the
                    // empty dictionary created above is passed to the message list.
                    SchemeWasValid = TreeViewProjectExplorer.CompileScheme(BrarivikExpressState.Filename, MessagesList,
                                                                           out PrefixMapping);

                    if (SchemeWasValid == true)
                    {
                        MessagesList.Add(new CompilerGeneralUserMessage("Valid Logic Scheme", eCompilerMessageType.Info));
                    }
                    else
                    {
                        MessagesList.Add(new CompilerGeneralUserMessage("Invalid Logic Scheme", eCompilerMessageType.Warning));
                    }
                }
            }
            catch (UnauthorizedAccessException er)
            {
                MessagesList.Add(new CompilerGeneralUserMessage("Cannot access file. Check file permissions: " + er.Message,
                                          eCompilerMessageType.Warning));
            }
            catch (Exception er)
            {
                MessagesList.Add(new CompilerGeneralUserMessage("An unknown error has occured.", eCompilerMessageType.Warning));
                // Only the exception type name is listed, not its message.
                MessagesList.Add(new CompilerGeneralUserMessage(er.GetType().ToString(), eCompilerMessageType.Warning));
            }

            // Reached after every path except a failed save, so exceptions caught above still
            // reach the message list.
            Dictionary<string, string> sheetNameMapping = TreeViewProjectExplorer.CreateDiagramPrefixToDiagramNameMapping();
            ListBoxMessages.AddWarningsErrors(MessagesList, true, sheetNameMapping, PrefixMapping);
        }

        /// <summary>
        /// Calls SaveAndCompile(bool Save, bool AskForSave, bool Compile, bool ReportErrorsWarnings, out BrarivikExpressSaveState) without the output of BrarivikExpressSaveState
        /// </summary>
        /// <param name="Save"></param>
        /// <param name="AskForSave"></param>
        /// <param name="Compile"></param>
        /// <param name="ReportErrorsWarnings"></param>
        private void SaveAndCompile(bool Save, bool AskForSave, bool Compile, bool ReportErrorsWarnings)
        {
            BrarivikExpressSaveState SaveState;
            bool SchemeWasValid = false;
            SaveAndCompile(Save, AskForSave, Compile, ReportErrorsWarnings, out SaveState, out SchemeWasValid);
        }

        /// <summary>
        /// Actual save code. Check if the scheme needs to be saved, does it require a save, if the user
        /// must be asked then ask (if answered no then abort), and if Save is true carries out the
        /// save
        /// </summary>
        /// <param name="AskForSave"></param>
        /// <returns></returns>
        private BrarivikExpressSaveState CarryOutSave(bool AskForSave)
        {
            // All flags start false; each is set only by the step that applies.
            BrarivikExpressSaveState SaveState = new BrarivikExpressSaveState();
            bool PerformSave = false;

            //Check if the scheme needs saving
            SaveState.SaveWasRequired = TreeViewProjectExplorer.NeedsSaving(BrarivikExpressState.Filename);

            //Scheme needs to be saved but we need to check if we are allow to save or not, if not then it needs to be aborted
            if (SaveState.SaveWasRequired && AskForSave == true)
            {
                // The prompt is shown only when the tree reports unsaved changes and the caller
                // asked for a prompt.
                DialogResult SchemeHasChanged = MessageBox.Show("Would you like to save the logic scheme?", "Scheme has changed.",
                                                                 MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (SchemeHasChanged == DialogResult.Yes)
                {
                    PerformSave = true;
                }
                else
                {
                    // Declining leaves SaveAttempted false, which callers read as "nothing to
                    // report" rather than as a failed save.
                    SaveState.SaveCanceledByUser = true;
                }
            }
            //Scheme needs to be saved and we can assume its ok to save because we don't need to ask
            else if (SaveState.SaveWasRequired)
            {
                PerformSave = true;
            }

            //Attempt the save
            if (PerformSave)
            {
                SaveState.SaveAttempted = true;
                SaveState.SaveSucceeded = TreeViewProjectExplorer.SaveProjectTree(BrarivikExpressState.Filename);
            }

            return SaveState;
        }

        /// <summary>
        /// Asks the user whether the selected timer should take the rounded time reported by the compiler
        /// </summary>
        /// <param name="TimerRefMessage">The rounded timer message the user activated</param>
        private void PromptUpdateTimerValueForSelectedTimer(ExpressCompilerMessage_TimerRoundedTime TimerRefMessage)
        {
            string MessageText;
            string MessageCaption = "Update Timer Value";

            if (PropertyGrid.SelectedObject is BrariVikTimerProperties)
            {
                BrariVikTimerProperties Timer = (BrariVikTimerProperties)PropertyGrid.SelectedObject;

                // Acts only when the property grid shows a timer with the same ID as the message;
                // otherwise nothing is asked.
                if (Timer.ID == TimerRefMessage.ID)
                {

                    MessageText = string.Format("Would you like to change the {0} value of {1} to {2}?", TimerRefMessage.TimerType.ToString(),
                        TimerRefMessage.ObjectName, TimerRefMessage.NewTime);

                    if (MessageBox.Show(MessageText, MessageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Any timer type other than Dropoff updates the pickup time.
                        if (TimerRefMessage.TimerType == ExpressCompilerMessage_TimerRoundedTime.Timer.Dropoff)
                        {
                            Timer.DropoffTime = TimerRefMessage.NewTime;
                        }
                        else
                        {
                            Timer.PickupTime = TimerRefMessage.NewTime;
                        }
                    }
                }


            }

            // Refreshed on every path so the grid shows a value that was just changed.
            PropertyGrid.Refresh();

        }

        /// <summary>
        /// This event is raised when the select device button is clicked;
        /// you're presented with a template selection form and upon selection
        /// the device template is updated
        /// </summary>
        private void ToolButtonSelectDevice_Click(object sender, EventArgs e)
        {
            // The templates folder given with -I, the one LogicTemplate reads the chosen device
            // from; without -I, the same fixed directory the designer sets as the project tree's
            // TemplateDirectory.
            string templateDirectory = BrarivikExpressState.TemplatesDirectory != string.Empty ? BrarivikExpressState.TemplatesDirectory :
                "C:\\Program Files\\Fenlelio Protection\\Cyteno Manager\\Templates";

            // Only templates matching "BrariVik Express" are offered.
            FormDeviceTemplateSelect deviceTemplateSelect = new FormDeviceTemplateSelect(templateDirectory, new string[] { "BrariVik Express" }, BrarivikExpressState.CapabilitiesLocation);

            deviceTemplateSelect.StartPosition = FormStartPosition.CenterParent;
            if (deviceTemplateSelect.ShowDialog() == DialogResult.OK)
            {
                DeviceTemplateMapping device = deviceTemplateSelect.SelectedDevice;

                BrarivikExpressState.DeviceFullname = device.TemplateName.FullName;

                // LogicTemplate is read after DeviceFullname is set; device signals are
                // repopulated only when the dialog returns OK.
                TreeViewProjectExplorer.PopulateDeviceSignals(BrarivikExpressState.LogicTemplate, false);
            }
        }

        #endregion

        #region Toolbar Menu Options


        private void MenuItemHelpAbout_Click(object sender, EventArgs e)
        {
            FormAbout aboutForm = new FormAbout();
            aboutForm.ShowDialog();
        }

        private void ListBoxMessages_WarningErrorMessageActivatedEvent(object sender, MessageWindow.WarningErrorEventArgs e)
        {
            if (e.ErrorWarningItem.CompilerMessage is CompilerMessageObjectReference)
            {
                CompilerMessageObjectReference CompilerMsg = (CompilerMessageObjectReference)e.ErrorWarningItem.CompilerMessage;
                // A message whose prefix matches no current diagram is ignored.
                Dictionary<string, ProjectTree.TreeNodeLogicDiagram> DiagramPrefixMapping = this.TreeViewProjectExplorer.DiagramPrefixes;

                //Try to find a diagram to which the prefix refers
                if (DiagramPrefixMapping.ContainsKey(CompilerMsg.DiagramPrefix))
                {
                    ProjectTree.TreeNodeLogicDiagram TreeNodeDiagram = DiagramPrefixMapping[CompilerMsg.DiagramPrefix];

                    //Make the diagram open
                    this.TabControlDiagrams.DisplayTab(TreeNodeDiagram);

                    //Highlight the node
                    TreeNodeDiagram.HighlightAndCenterAroundObject((int)CompilerMsg.ID);

                    // The timer prompt comes after the highlight, and only for messages whose
                    // diagram prefix was found.
                    if (CompilerMsg is ExpressCompilerMessage_TimerRoundedTime)
                    {
                        PromptUpdateTimerValueForSelectedTimer((ExpressCompilerMessage_TimerRoundedTime)CompilerMsg);
                    }
                }
            }
        }

        private void ToolButtonShowHideOutput_Click(object sender, EventArgs e)
        {
            // The View menu items share this handler and the two below with the toolbar buttons.
            this.ListBoxMessages.Visible = !this.ListBoxMessages.Visible;
            UpdateShowHideCheckStatus();
        }

        private void ToolButtonShowHideTree_Click(object sender, EventArgs e)
        {
            this.ProjectExplorerTree.Visible = !this.ProjectExplorerTree.Visible;
            UpdateShowHideCheckStatus();
        }

        private void ToolButtonShowHideProperties_Click(object sender, EventArgs e)
        {
            this.PropertyGrid.Visible = !this.PropertyGrid.Visible;
            UpdateShowHideCheckStatus();
        }

        /// <summary>
        /// The toolbar checks follow the panels' real visibility, and the menu checks copy the
        /// toolbar. Call this after any visibility change so both stay in step.
        /// </summary>
        private void UpdateShowHideCheckStatus()
        {
            this.ToolButtonShowHideProperties.Checked = this.PropertyGrid.Visible;
            this.ToolButtonShowHideTree.Checked = this.ProjectExplorerTree.Visible;
            this.ToolButtonShowHideOutput.Checked = this.ListBoxMessages.Visible;

            MenuItemViewProjectTree.Checked = this.ToolButtonShowHideTree.Checked;
            MenuItemViewLogicInfo.Checked = this.ToolButtonShowHideOutput.Checked;
            MenuItemViewObjectProperties.Checked = this.ToolButtonShowHideProperties.Checked;
        }

        private void TabControlDiagrams_Selected(object sender, TabControlEventArgs e)
        {
            // Changing tabs rebuilds the grid from the new tab's selection, as a notification
            // would.
            UpdatePropertyGridNotificationHandler(new NotificationUpdatePropertyGrid(this));
        }


        /// <summary>
        /// Called when the tab selection changes to update the property grid
        /// </summary>
        /// <param name="UpdatePropertyGridNotification"></param>
        private void UpdatePropertyGridNotificationHandler(Notification UpdatePropertyGridNotification)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();
            // The grid is cleared first, so it stays empty unless exactly one object is selected
            // in the active diagram.
            this.PropertyGrid.SelectedObject = null;

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramObjectList CurrentSelection = DiagramTab.DiagramWindow.DiagramEditor.SelectedObjects;

                // No selection or several selected objects leave the grid empty.
                if (CurrentSelection.Count == 1)
                {
                    this.PropertyGrid.SelectedObject = (CurrentSelection[0] as BrariVikObject).ObjectProperties;
                }
            }
        }

        /// <summary>
        /// Executed when the edit cut menu item is clicked
        /// </summary>
        private void MenuItemEditCut_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.CutObjectsAndConnections();
            }
        }

        /// <summary>
        /// Executed when the edit copy menu item is clicked
        /// </summary>
        private void MenuItemEditCopy_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.CopyObjectsAndConnections();
            }
        }

        /// <summary>
        /// Executed when the edit paste menu item is clicked
        /// </summary>
        private void MenuItemEditPaste_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.PasteObjectsAndConnections();
            }
        }

        /// <summary>
        /// Executed when the edit delete menu item is clicked
        /// </summary>
        private void MenuItemEditDelete_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.DeleteObjectsAndConnections();
            }
        }

        /// <summary>
        /// Executed when the edit select all menu item is clicked
        /// </summary>
        private void MenuItemEditSelectAll_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.SelectAllObjects();
            }
        }

        /// <summary>
        /// Executed when the edit select none menu item is clicked
        /// </summary>
        private void MenuItemEditSelectNone_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.DeselectAllObjects();
            }
        }

        /// <summary>
        /// Executed when the zoom out is clicked
        /// </summary>
        private void MenuItemViewZoomOut_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.ZoomOutAroundCenter();
            }
        }

        /// <summary>
        /// Executed when the zoom in is clicked
        /// </summary>
        private void MenuItemViewZoomIn_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.ZoomInAroundCenter();
            }
        }

        /// <summary>
        /// Executed when the zoom reset is clicked
        /// </summary>
        private void MenuItemViewZoomReset_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.ZoomResetAroundCenter();
            }
        }

        /// <summary>
        /// Executed when the zoom document is clicked
        /// </summary>
        private void MenuItemViewZoomDocument_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.ZoomFitDocument();
            }
        }

        /// <summary>
        /// Executed when the zoom diagram is clicked
        /// </summary>
        private void MenuItemViewZoomDiagram_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.ZoomFitObjects();
            }
        }

        /// <summary>
        /// Executed when the zoom selection is clicked
        /// </summary>
        private void MenuItemViewZoomSelection_Click(object sender, EventArgs e)
        {
            //Get the current tab
            MainTab.TabPageDiagram DiagramTab = TabControlDiagrams.GetActiveDiagramTab();

            //Check we have a selected diagram tab
            if (DiagramTab != null)
            {
                DiagramTab.DiagramWindow.ZoomFitSelection();
            }
        }

        /// <summary>
        /// Executed when the close diagram/tab menu item is clicked, removes the selected tab
        /// </summary>
        private void MenuItemCloseDiagramTab_Click(object sender, EventArgs e)
        {
            // Only the selected tab is removed; with no tab selected nothing happens.
            TabPage selectedTab = this.TabControlDiagrams.SelectedTab;
            
            if (selectedTab != null)
            {
              TabControlDiagrams.Remove(selectedTab);
            }
        }

        private void MenuItemHelpManual_Click(object sender, EventArgs e)
        {
            // The manual is looked for beside the executable; if it is missing, nothing is shown.
            string manualPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "BrariVikExpressUserManual.chm");
            
            if (File.Exists(manualPath))
            {
                Help.ShowHelp(this, manualPath, HelpNavigator.TableOfContents);
            }
        }
        #endregion

    }
}
