/*
 * Edits the point lists of a device's communication protocols (DNP3, IEC 60870-5-101, IEC
 * 60870-5-103 and Modbus) inside the main WPF window, and moves them between project files, a
 * working folder and the device. Every edit happens in a session folder, a timestamped folder
 * under the CEditor application-data folder that is filled from a project file, a template,
 * imported files or a download from the device. OpenFiles then loads it into a PrinoroFileSet and
 * binds that set's lists to one list view per protocol page. Menus and context menus change the
 * selected lines by property name, and save, print and send all read the same FileSet and
 * _SessionFolder. The session folder is replaced only after a new one has been filled, and the
 * status bar tracks USB or UDP availability from Windows device-change messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.Win32;

namespace Comms_Editor2
{
    ///
    /// The main form.
    ///
    public partial class WindowMain : Window
    {
        /// <summary>
        /// Has the same signature as RoutedEventHandler, so SetupMenuFromList can take any of the
        /// click handlers and wrap it as the Click handler of each submenu item it creates.
        /// </summary>
        public delegate void HandleContextMenuMeasCmd101(object sender, RoutedEventArgs e);

        #region Private Data

        /// <summary>
        /// Full path of the project file that Save writes to. It is empty after a template, an
        /// import or a download, so the next Save asks for a name. Assign it through
        /// ProjectFileName so the title follows.
        /// </summary>
        private string _ProjectFileName = string.Empty;

        /// <summary>
        /// CEditor folder under common application data. It is the parent of every session folder,
        /// and the constructor deletes all its subfolders at start-up.
        /// </summary>
        private string  _AppFolder;
        /// <summary>
        /// Folder of the running assembly, where the help file, the Templates folder and the
        /// default advanced settings files are looked up.
        /// </summary>
        private string  _ExeFolder;
        /// <summary>
        /// Folder whose files are being edited. Save, print checks, advanced settings and device
        /// transfers all work on it. Open, new and download assign it only after the new folder is
        /// filled, while import assigns it as soon as the folder is made.
        /// </summary>
        private string  _SessionFolder;
        /// <summary>
        /// Passed by ref to DeviceLogin.Login, which may replace it. The value is then reused by
        /// later sends and restarts while the window is open.
        /// </summary>
        private string  _Password = "NONE";
        /// <summary>
        /// Outcome of the latest save attempt. SaveCurrentProjectCancelled clears it before calling
        /// HandleSave, and only DoSave sets it, on a complete success.
        /// </summary>
        private bool    _LastSaveSucceeded = false;
        /// <summary>
        /// Holds the UDP settings and the ShowOpenSessionFolder switch. The relay options dialog
        /// writes it back with Options.Save.
        /// </summary>
        private COptions Options = new COptions();
        /// <summary>
        /// Serves as DataContext of the main menu and the button bar, and also stores the file set
        /// and the connection state that the properties below forward to.
        /// </summary>
        private CStatus _Status = new CStatus();

        /// <summary>
        /// One dialog for the window's whole life, handed to every print dialog so the printer
        /// choice carries over between prints.
        /// </summary>
        private PrintDialog _PrintDialog = new PrintDialog();

        /// <summary>
        /// Cursor captured at construction. SetResizeWindowCursor restores it outside the border
        /// zones, and winMouseMove compares against it to tell whether a resize cursor is showing.
        /// </summary>
        private Cursor  OrigCursor;
        /// <summary>
        /// Last pointer position recorded by winMouseMove and DoMoveWindow, compared on the next
        /// mouse move.
        /// </summary>
        private Point   StartPoint;

        #endregion

        #region Private Properties

        /// <summary>
        /// Compiled help file in the User Guide folder beside the executable. It is passed to every
        /// dialog that offers help and to HelpHelper.ShowHelp.
        /// </summary>
        private string HelpFile
        {
            get
            {
                return _ExeFolder + @"\User Guide\User Guide.chm";
            }
        }

        /// <summary>
        /// The three UDP properties forward to Options. A change reaches disk only when
        /// Options.Save runs, which happens in MenuClickRelayOptions.
        /// </summary>
        private string UDP_Address
        {
            get
            {
                return Options.UDP_Address;
            }
            set
            {
                Options.UDP_Address = value;
            }
        }

        private UInt16 UDP_Port
        {
            get
            {
                return Options.UDP_Port;
            }
            set 
            {
                Options.UDP_Port = value;
            }
        }

        private bool UDP_IsUsed
        {
            get
            {
                return Options.UDP_IsUsed;  
            }
            set
            {
                Options.UDP_IsUsed = value;
            }
        }

        private bool IsAdvancedAvailable
        {
            get 
            { 
                return true; 
            }
        }

        /// <summary>
        /// Forwards to _Status, so the menu and button bar bound to _Status see the same set the
        /// window edits. It stays null until the first OpenFiles, and FileSet.Count is read without
        /// a null check in OpenFiles and RelaySendData.
        /// </summary>
        private PrinoroFileSet FileSet
        {
            get
            {
                return _Status.FileSet;
            }
            set
            {
                _Status.FileSet = value;
            }
        }

        /// <summary>
        /// Connection state stored on _Status. SetConnected, TestForUDP and TestForUSB write it,
        /// and IsUSBAvailable reads it.
        /// </summary>
        private CStatus.ConnectionState ConnState
        {
            get
            {
                return _Status.State;
            }
            set
            {
                _Status.State = value;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Reads the AssemblyTitleAttribute of the executing assembly and returns an empty string
        /// when the attribute is absent.
        /// </summary>
        public string AssemblyTitle
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string strTitle = string.Empty;

                if (assembly != null)
                {
                    object[] objAttrTitles = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                    if (objAttrTitles !=null && objAttrTitles.Length > 0)
                    {
                        strTitle =  ((AssemblyTitleAttribute)objAttrTitles[0]).Title;
                    }
                }
                return strTitle;
            }
        }

        ///
        /// Return the name (without filename) of the current communications project filename.
        ///
        /// String containing the project file name, or String.Empty if no project file is open.
        public string ProjectFileName
        {
            get
            {
                return _ProjectFileName;
            }
            set
            {
                // Every assignment rebuilds the window title, even when the value does not change.
                _ProjectFileName = value;
                SetWindowTitle();
            }
        }

        ///
        /// Return the name of the current session folder
        ///
        /// String containing the path of the session folder.
        public string SessionFolder
        {
            get
            {
                return _SessionFolder;
            }
        }

        public string ExeFolder
        {
            get
            {
                return _ExeFolder;
            }
        }

        ///
        /// True when the application was started in manager mode.
        ///
        public bool ManagerMode
        {
            get
            {
                // Unboxes an application property. Startup code must store a bool under
                // ManagerMode before this window is built, because the constructor reads it
                // through HideComamnds and SetWindowTitle.
                return (bool)Application.Current.Properties["ManagerMode"];
            }
        }

        ///
        /// The project file name passed to the application at startup.
        ///
        public string StartFileName
        {
            get
            {
                // Null when no project file was given at startup, in which case OpenFileOnStartup
                // opens nothing.
                return (string)Application.Current.Properties["ProjectFileName"];
            }
        }

        #endregion

        #region Public Methods

        ///
        /// Create a new session folder.
        ///
        /// String containing the name of the session folder.
        public bool CreateSessionFolder(out string sessionFolder)
        {
            // The name is the local time to the second, so folder names sort in creation order.
            // Two calls within the same second return the same path, and CreateDirectory leaves an
            // existing folder as it is.
            sessionFolder = _AppFolder + @"\" + DateTime.Now.ToString("yyyyMMddHHmmss");
            return null != Directory.CreateDirectory(sessionFolder);
        }

        ///
        /// Create a session folder. The folder is named as the current date and time in the format YYYYMMDDHHMMSS.
        ///
        /// Boolean indicating weather the operation was successfull.
        public bool MakeSessionFolder()
        {
            // Writes straight into _SessionFolder, so the current session changes before any file
            // has been copied into the new folder.
            return CreateSessionFolder(out _SessionFolder);
        }

        ///
        /// Set the window title from the assembly title and the current project file name.
        ///
        public void SetWindowTitle()
        {
            // Shown in the title when there is no project file.
            string Name = "Untitled";

            // Manager mode shows the bare assembly title, with no project name in brackets.
            if (ManagerMode)
            {
                Title = AssemblyTitle;
                return;
            }
            // A ProjectFileName ending in \Site.rpdc produces the title "<assembly title>
            // (Site.rpdc)", and an empty one produces "<assembly title> (Untitled)".
            if ((ProjectFileName != null) && (string.Empty != ProjectFileName))
            {
                Name = Path.GetFileName(ProjectFileName);
            }
            Title = AssemblyTitle + " (" + Name + ")";
        }

        #endregion

        #region Private Methods initalisation and Termination

        public WindowMain()
        {
            // Set before any control exists, so numbers this thread formats or parses use en-GB
            // rules.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-GB");
            InitializeComponent();
            // Named menu items and buttons exist only after InitializeComponent, so hiding
            // commands has to follow it.
            HideComamnds();
            // The menu and button bar bind to _Status. Their own DataContext takes precedence over
            // the window DataContext that is set a few lines below.
            menuMain.DataContext = ButtonBar.DataContext = _Status;
            // Captured before DoCustomInterface or any mouse handler can change the cursor.
            OrigCursor = Cursor;
            DoCustomInterface();
            DataContext = this;
            DisableControlTabs();
            // This folder is fixed for the machine, so every run and every user on the machine
            // shares the same set of session folders.
            _AppFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)
                + @"\CEditor";
            // Ensures the parent folder exists before DoCacheCleanUp enumerates it and before
            // CreateSessionFolder adds to it.
            Directory.CreateDirectory(_AppFolder);
            _ExeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // With a history of 0, every session folder left by an earlier run is deleted before
            // any new one is made.
            DoCacheCleanUp(_AppFolder, 0);
            SetWindowTitle();
        }
        /// <summary>
        /// Deletes subfolders of Folder, oldest first, until only iHistory remain. Session folders
        /// are named yyyyMMddHHmmss, so sorting the paths puts the oldest first. For example, five
        /// folders with iHistory 2 lose the three earliest, each deleted with its contents.
        /// </summary>
        private void DoCacheCleanUp(string Folder, int iHistory)
        {
            List<string> _Folders = new List<string>(Directory.GetDirectories(Folder));
            _Folders.Sort();
            while (_Folders.Count > iHistory)
            {
                // Directory.Delete throws if a file inside is locked, and nothing here catches it.
                Directory.Delete(_Folders[0],true);
                _Folders.RemoveAt(0);
            }
        }

        ///
        /// Hide the commands that are not available in manager mode or by option.
        ///
        private void HideComamnds()
        {
            // Manager mode removes New, Open, Import, Save As, the Relay menu and the device
            // transfer buttons. Editing remains, and HandleSave writes only the session folder.
            if (ManagerMode)
            {
                MenuFileNew.Visibility = Visibility.Collapsed;
                MenuFileOpen.Visibility = Visibility.Collapsed;
                MenuFileSep1.Visibility = Visibility.Collapsed;
                MenuFileImport.Visibility = Visibility.Collapsed;
                MenuFileSep2.Visibility = Visibility.Collapsed;
                MenuFileSaveAs.Visibility = Visibility.Collapsed;
                MenuRelay.Visibility = Visibility.Collapsed;
                btnNew.Visibility = Visibility.Collapsed;
                btnOpen.Visibility = Visibility.Collapsed;
                btnGetData.Visibility = Visibility.Collapsed;
                btnSendData.Visibility = Visibility.Collapsed;
                sepPrint.Visibility = Visibility.Collapsed;
            }
            // Checked separately from manager mode and controlled only by the options.
            if (!Options.ShowOpenSessionFolder)
            {
                menuEditSessionFolderSep.Visibility = Visibility.Collapsed;
                menuEditSessionFolder.Visibility = Visibility.Collapsed;
            }
        }

        ///
        /// Open the working folder or project file passed to the application at startup.
        ///
        private void OpenFileOnStartup()
        {
            // A working folder given at startup takes precedence over a start project file, and
            // only one of them is opened.
            string WorkingFolder = (string)Application.Current.Properties["WorkingFolder"];

            if (WorkingFolder != null)
            {
                if (Directory.Exists(WorkingFolder))
                {
                    // The given folder becomes the session folder itself, so saves write into it
                    // rather than into a copy.
                    _SessionFolder = WorkingFolder;
                    OpenFiles(SessionFolder);
                }
                else
                {
                    // The message text is the path that was not found.
                    MessageBox.Show(WorkingFolder, "Error: Folder Not Found", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            else if (StartFileName != null)
            {
                // A start file that does not exist is skipped without any message.
                if (File.Exists(StartFileName))
                {
                    OpenProjectFile(StartFileName);
                    // Set after OpenProjectFile, because that method clears ProjectFileName. This
                    // way Save writes back to the start file.
                    ProjectFileName = StartFileName;
                }
            }
        }

        ///
        /// Writes the file set before sending it to the device.
        ///
        /// Boolean indicating whether the write failed.
        private bool SaveBeforeSendingCancelled()
        {
            // Returns true only when a loaded, non-empty set fails to write. A null or empty set
            // counts as nothing to save, and the send goes ahead.
            if (FileSet != null)
            {
                if (FileSet.Count != 0)
                {
                    if (!FileSet.WriteFileSet())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the user chooses Cancel, or chooses "Yes" and the save does not
        /// complete. "No" drops the changes. Without a changed, non-empty file set the user is not
        /// asked.
        /// </summary>
        private bool SaveCurrentProjectCancelled()
        {
            bool cancelled = false;

            if ((FileSet != null) && ( FileSet.Count != 0) && ( FileSet.HasChanged()))
            {
                MessageBoxResult result = MessageBox.Show ("Save Current Project", "Save ?", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if ( result == MessageBoxResult.Yes )
                {
                    // If the save fails, or the Save As dialog is dismissed, this returns true
                    // and the caller stops, so the changes are kept.
                    _LastSaveSucceeded = false;
                    HandleSave();
                    cancelled = !_LastSaveSucceeded;
                }
                else if (result== MessageBoxResult.Cancel)
                {
                    cancelled = true;
                }
            }
            return cancelled;
        }

        /// 
        /// Method to disable the tabs when opening a new project.
        ///
        private void DisableControlTabs()
        {
            // All four protocol tabs start disabled, and OpenFiles re-enables only the protocols
            // the file set contains.
            TabDNP3.IsEnabled = false;
            TabIEC101.IsEnabled = false;
            TabIEC103.IsEnabled = false;
            TabMODBUS.IsEnabled = false;
        }

        ///
        /// Read all files in the current session folder.
        ///
        private void OpenFiles(string FromFolder)
        {

            // Cleared by the first protocol found, so the selected tab is the first present in the
            // order DNP3, 103, Modbus, 101. A set with only 103 and 101 files opens on the 103
            // tab.
            bool first = true;

            // Replaces the previous set, and every list view is rebound to it below.
            FileSet = new PrinoroFileSet(FromFolder);

            if (FileSet.Count > 0)
            {
                // Makes the protocol tabs visible when files were found. This method never hides
                // them again.
                tabctrlProtocols.Visibility = Visibility.Visible;
            }

            DisableControlTabs();

            if (FileSet.HasDnp3)
            {
                // Each session keeps its own DNP3 advanced settings file. The default beside the
                // executable is copied in only when the session lacks one, so an edited copy is
                // never overwritten.
                string AdvDnp3 = FromFolder + @"\" + UsefulGlobals.advNameDnp3;
                if (! File.Exists(AdvDnp3))
                {
                    File.Copy(ExeFolder + @"\" + UsefulGlobals.advNameDnp3, AdvDnp3);
                }
                TabDNP3.IsEnabled = true;
                TabDNP3.IsSelected=first;
                first = false;
            }
            if (FileSet.Has103)
            {
                TabIEC103.IsEnabled = true;
                TabIEC103.IsSelected=first;
                first = false;
            }
            if (FileSet.HasModbus)
            {
                TabMODBUS.IsEnabled = true;
                TabMODBUS.IsSelected = first;
                first = false;
            }
            if (FileSet.Has101)
            {
                // Same rule for the IEC 60870-5-101 advanced settings file.
                string AdvI101 = FromFolder + @"\" + UsefulGlobals.advNameI101;
                if (!File.Exists(AdvI101))
                {
                    File.Copy(ExeFolder + @"\" + UsefulGlobals.advNameI101, AdvI101);
                }
                TabIEC101.IsEnabled = true;
                TabIEC101.IsSelected=first;
                first=false;
            }


            
            // DNP3
            listview_dnp3BinOut.ItemsSource = FileSet.dnp3BinOut;
            listview_dnp3BinInp.ItemsSource = FileSet.dnp3BinInp;
            listview_dnp3AnaInp.ItemsSource = FileSet.dnp3AnaInp;
            // i60870-103
            listview_i103_events.ItemsSource = FileSet.i103events;
            // Modbus
            listview_modbus_coils.ItemsSource = FileSet.modbusCoils;
            listview_modbus_inputs.ItemsSource = FileSet.modbusInputs;
            listview_modbus_input_registers.ItemsSource = FileSet.modbusInputRegs;
            listview_modbus_holding_registers.ItemsSource = FileSet.modbusHoldingRegs;
            // 101
            listview_i101_events.ItemsSource = FileSet.i101events;

            // Each array gives one width per column, in column order, and NaN means size to
            // content. An array must have at least as many entries as its list view has columns.
            AutoSizeGridViewColumns(listview_dnp3BinOut,     new double[]{Double.NaN   ,180,50, 100, Double.NaN, Double.NaN,Double.NaN, 150    });
            AutoSizeGridViewColumns(listview_dnp3BinInp,     new double[]{Double.NaN   ,180,50, 100, Double.NaN, Double.NaN,Double.NaN       });
            AutoSizeGridViewColumns(listview_dnp3AnaInp,     new double[]{Double.NaN   ,180,50, 100, Double.NaN, Double.NaN,75,75,Double.NaN });
            AutoSizeGridViewColumns(listview_i103_events,    new double[]{Double.NaN   ,180,50, 50 ,300  });
            AutoSizeGridViewColumns(listview_modbus_coils,             new double[]{Double.NaN,180   ,100});
            AutoSizeGridViewColumns(listview_modbus_inputs,          new double[]{Double.NaN,180   ,100});
            AutoSizeGridViewColumns(listview_modbus_input_registers, new double[]{Double.NaN,180   ,100,150});
            AutoSizeGridViewColumns(listview_modbus_holding_registers,new double[]{Double.NaN,180 , 100,150});
            AutoSizeGridViewColumns(listview_i101_events            , new double[]{Double.NaN, 180, 50, 80, 75, 150, Double.NaN, Double.NaN,75,75,Double.NaN });

            // Cleared after loading and binding, so the set counts as unchanged until the user
            // edits it and opening a project alone never triggers the save prompt.
            FileSet.ClearHasChanged();

            // An empty result is reported only after the empty set has replaced the previous one.
            if (FileSet.Count <=0)
            {
                MessageBox.Show("No compatible files found", "Error",MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        ///
        /// Set the grid columns to a standard width. Required for print to fit on one sheet of paper.
        ///
        private void AutoSizeGridViewColumns(ListView lv, double[] dWidths)
        {
            // Views other than GridView are left as they are.
            GridView gv = lv.View as GridView;

            if (gv != null)
            {
                int i = 0;
                foreach (GridViewColumn gvc in gv.Columns)
                {
                    // Widths are taken by position, so a column beyond the end of dWidths makes
                    // the array index throw.
                    gvc.Width = dWidths[i++];
                    if (Double.IsNaN(gvc.Width))
                    {
                        // Assigning the current ActualWidth and then NaN changes the Width
                        // property twice, so WPF measures an auto-sized column again against its
                        // present content instead of keeping the old width.
                        gvc.Width = gvc.ActualWidth;
                        gvc.Width = Double.NaN;  
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the OverflowGrid part in the toolbar's template and collapses it so no overflow
        /// button shows. A template without that part is left unchanged.
        /// </summary>
        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            ToolBar toolBar = sender as ToolBar;
            FrameworkElement overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                overflowGrid.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Cancels closing when the user picks Cancel at the save prompt, or picks Yes and the save
        /// does not complete, so unsaved edits stay open.
        /// </summary>
        private void winClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (SaveCurrentProjectCancelled())
            {
                e.Cancel = true;
            }
        }


        #endregion

        #region Private Methods Input Checking

        /// <summary>
        /// Each handler passes the text to CheckEditor with a character set from UsefulGlobals and
        /// ErrorMsg for feedback. Typed (Preview) and pasted (Pasting) text go through matching
        /// pairs, so a field should use the pair with the same set.
        /// </summary>
        private void PreviewUnsignedIntegerInputHandler(object sender, TextCompositionEventArgs e)
        {
            CheckEditor.PreviewTextInputHandler(sender, e, UsefulGlobals.AllowedCharsUnsignedInteger, false, ErrorMsg);
        }

        private void PreviewFloatInputHandler(object sender, TextCompositionEventArgs e)
        {
            CheckEditor.PreviewTextInputHandler(sender, e, UsefulGlobals.AllowedCharsFloat, false, ErrorMsg);
        }

        private void PastingUnsignedIntegerInputHandler(object sender, DataObjectPastingEventArgs e)
        {
            CheckEditor.PastingTextInputHandler(sender, e, UsefulGlobals.AllowedCharsUnsignedInteger, false, ErrorMsg);
        }

        private void PastingFloatInputHandler(object sender, DataObjectPastingEventArgs e)
        {
            CheckEditor.PastingTextInputHandler(sender, e, UsefulGlobals.AllowedCharsFloat, false, ErrorMsg);
        }

        /// <summary>
        /// Unlike the numeric handlers, this pair passes comma, double quote and semicolon with the
        /// flag set to true.
        /// </summary>
        private void PreviewCytenoTextInputHandler(object sender, TextCompositionEventArgs e)
        {
            CheckEditor.PreviewTextInputHandler(sender, e, ",\";", true, ErrorMsg);
        }

        private void PastingCytenoTextInputHandler(object sender, DataObjectPastingEventArgs e)
        {
            CheckEditor.PastingTextInputHandler(sender, e, ",\";", true, ErrorMsg);
        }

        #endregion

        #region Private Methods File Menu

        ///
        /// Extract a project file into a new session folder and read its files.
        ///
        private void OpenProjectFile(string FileName)
        {
            // Extracts into a new folder first and switches _SessionFolder only when folder
            // creation and extraction both succeed, so a failed open leaves the current session
            // loaded. ProjectFileName is cleared, and callers that want the file remembered assign
            // it afterwards.
            string NewSessionFolder;
            if (CreateSessionFolder(out NewSessionFolder) && ProjectFile.OpenProjectToSession(NewSessionFolder, FileName))
            {
                _SessionFolder = NewSessionFolder;
                ProjectFileName = string.Empty;
                OpenFiles(SessionFolder);
            }
        }

        private void MenuClickFileNew(object sender, RoutedEventArgs e)
        {
            // Templates are .rpdc project files in the Templates folder beside the executable. The
            // chosen one is extracted like any project, but ProjectFileName stays empty, so the
            // first Save asks for a new name instead of overwriting the template.
            string TemplateFolder = ExeFolder + @"\Templates";

            if (Directory.Exists(TemplateFolder))
            {
                // Centre of this window, passed so the dialog can place itself over it. The other
                // dialogs in this window get their centre the same way.
                double dCentreX = Left + Width / 2;
                double dCentreY = Top + Height / 2;
                NewProjectWindow dlgNew = new NewProjectWindow("New Project File", TemplateFolder, "*.rpdc", dCentreX, dCentreY, HelpFile);
                dlgNew.Owner = this;
                // The save prompt follows the template choice, so cancelling the dialog never asks
                // about saving, and cancelling the prompt keeps the current project.
                if ((dlgNew.ShowDialog() == true) && !SaveCurrentProjectCancelled())
                {
                    OpenProjectFile(dlgNew.FileName);
                }
            }
            else
            {
                MessageBox.Show("No Templates Folder Available", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void MenuClickFileOpen(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlgOpen = new OpenFileDialog();
            dlgOpen.Filter = "Comms Files (*.rpdc)|*.rpdc";
            dlgOpen.Title = "Open Communication Project Files";

            if ((dlgOpen.ShowDialog() == true) && !SaveCurrentProjectCancelled())
            {
                // OpenProjectFile returns nothing. A changed session folder shows the extraction
                // succeeded, and only then is the chosen file remembered as the project file.
                string PreviousSessionFolder = SessionFolder;
                OpenProjectFile(dlgOpen.FileName);
                if (SessionFolder != PreviousSessionFolder)
                {
                    ProjectFileName = dlgOpen.FileName;
                }
            }
        }

        /// <summary>
        /// Copies each selected file unchanged into a new session folder and loads it. The import
        /// has no project file, so the next Save asks for a name.
        /// </summary>
        private void MenuClickFileImport(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlgImport = new OpenFileDialog();
            dlgImport.Filter = "DNP3 Files (*.2.dnp3)|*.2.dnp3|All Files (*.*)|*.*";
            dlgImport.Title = "Import Files";
            dlgImport.Multiselect = true;

            if (dlgImport.ShowDialog() == true)
            {
                // The new folder is made only after the save prompt passes. From then on
                // _SessionFolder points at it, even if a copy below throws.
                if (SaveCurrentProjectCancelled() || !MakeSessionFolder())
                {
                    return;
                }
                foreach (string ImportFile in dlgImport.FileNames)
                {
                    // File.Copy does not overwrite, so two selected files with the same name make
                    // the second copy throw.
                    File.Copy(ImportFile, SessionFolder + @"\" + Path.GetFileName(ImportFile));
                }
                ProjectFileName = string.Empty;
                OpenFiles(SessionFolder);
            }
        }

        ///
        /// Write the file set and, if a file name is given, save the session to that project file.
        ///
        private void DoSave(string FileName)
        {
            // Writes the session files first. If that fails nothing is packed, and
            // _LastSaveSucceeded keeps whatever value the caller gave it.
            if (!FileSet.WriteFileSet())
            {
                return;
            }
            // With no file name, writing the session folder is the whole save, which is the
            // manager-mode case.
            if ((FileName == null) || (FileName.Length == 0))
            {
                _LastSaveSucceeded = true;
                return;
            }
            // Packs the session folder into the project file. Only on success is that file adopted
            // as the project name and the save counted as done.
            if (ProjectFile.SaveSessionToProject(SessionFolder, FileName))
            {
                ProjectFileName = FileName;
                _LastSaveSucceeded = true;
            }
        }

        /// <summary>
        /// Dismissing the dialog skips DoSave, so _LastSaveSucceeded stays false and
        /// SaveCurrentProjectCancelled treats the prompt as cancelled.
        /// </summary>
        private void DoSaveAs()
        {
            SaveFileDialog dlgSave = new SaveFileDialog();
            dlgSave.Filter = "Comms Files (*.rpdc)|*.rpdc";
            dlgSave.Title = "Save Communication Project Files";

            if (dlgSave.ShowDialog() == true)
            {
                DoSave(dlgSave.FileName);
            }
        }

        /// <summary>
        /// Manager mode writes only the session folder. Without a project name Save acts as Save
        /// As, and otherwise it overwrites the current project file.
        /// </summary>
        private void HandleSave()
        {
            if (ManagerMode)
            {
                DoSave(null);
            }
            else if ((ProjectFileName == null) || (string.Empty == ProjectFileName))
            {
                DoSaveAs();
            }
            else
            {
                DoSave(ProjectFileName);
            }
        }

        private void MenuClickFileSave(object sender, RoutedEventArgs e)
        {
            HandleSave();
        }

        private void MenuClickFileSaveAs(object sender, RoutedEventArgs e)
        {
            DoSaveAs();
        }

        ///
        /// Collect the column headers of a grid view.
        ///
        private List<string> GetTitles(GridViewColumnCollection gvcc)
        {
            // Returns the headers in column order. Each column's Header must be non-null, since
            // ToString is called on it.
            List<string> Titles = new List<string>();
            foreach (GridViewColumn gvc in gvcc)
            {
                Titles.Add(gvc.Header.ToString());
            }
            return Titles;
        }

        private void MenuClickFilePrint(object sender, RoutedEventArgs e)
        {
            // Every protocol list's View is cast to GridView, so all nine lists must use GridView
            // even when their protocol is absent from the set.
            List<string> TitlesDnp3BinOut = GetTitles(((GridView)listview_dnp3BinOut.View).Columns);
            List<string> TitlesDnp3BinInp = GetTitles(((GridView)listview_dnp3BinInp.View).Columns);
            List<string> TitlesDnp3AnaInp = GetTitles(((GridView)listview_dnp3AnaInp.View).Columns);
            List<string> TitlesI103Events = GetTitles(((GridView)listview_i103_events.View).Columns);
            List<string> TitlesModbusCoils = GetTitles(((GridView)listview_modbus_coils.View).Columns);
            List<string> TitlesModbusInputs = GetTitles(((GridView)listview_modbus_inputs.View).Columns);
            List<string> TitlesModbusInputRegs = GetTitles(((GridView)listview_modbus_input_registers.View).Columns);
            List<string> TitlesModbusHoldingRegs = GetTitles(((GridView)listview_modbus_holding_registers.View).Columns);
            List<string> TitlesI101Events = GetTitles(((GridView)listview_i101_events.View).Columns);

            // The two flags tell the print dialog whether the DNP3 and 101 advanced settings files
            // exist in the session folder. PrintItem is the callback for each row.
            WindowPrint dlgPrint = new WindowPrint(_PrintDialog, FileSet,
                File.Exists(SessionFolder + @"\" + UsefulGlobals.advNameDnp3),
                File.Exists(SessionFolder + @"\" + UsefulGlobals.advNameI101),
                TitlesDnp3BinOut, TitlesDnp3BinInp, TitlesDnp3AnaInp, TitlesI103Events,
                TitlesModbusCoils, TitlesModbusInputs, TitlesModbusInputRegs, TitlesModbusHoldingRegs,
                TitlesI101Events, new PrintItemDelegate(PrintItem), HelpFile);
            dlgPrint.Owner = this;
            // Printing starts only after the dialog is accepted.
            if (dlgPrint.ShowDialog() == true)
            {
                dlgPrint.DoPrint();
            }
        }

        private void MenuClickFileExit(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region Private Methods Edit Menu

        private void MenuClickEditUndo(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Walks from the selected protocol tab to its inner TabControl, then to that control's
        /// selected page, whose content is the ListView. A protocol tab must be selected and laid
        /// out this way, otherwise one of the as casts gives null and the next member access
        /// throws. The edit methods below use the same walk.
        /// </summary>
        private void DoSelectAll(bool IsSelect)
        {
            TabItem ProtocolTab = tabctrlProtocols.SelectedItem as TabItem;
            TabControl SubTabs = ProtocolTab.Content as TabControl;
            TabItem PageTab = SubTabs.SelectedItem as TabItem;
            ListView lv = PageTab.Content as ListView;

            if (IsSelect)
            {
                lv.SelectAll();
            }
            else
            {
                lv.UnselectAll();
            }
        }

        /// <summary>
        /// Acts on every line bound to the current page, selected or not, and every bound item must
        /// be a LineBlankComment.
        /// </summary>
        private void DoEnableAll(bool IsEnable)
        {
            TabItem ProtocolTab = tabctrlProtocols.SelectedItem as TabItem;
            TabControl SubTabs = ProtocolTab.Content as TabControl;
            TabItem PageTab = SubTabs.SelectedItem as TabItem;
            ListView lv = PageTab.Content as ListView;

            if (lv.ItemsSource != null)
            {
                foreach (LineBlankComment Line in lv.ItemsSource)
                {
                    Line.IsEnabled = IsEnable;
                }
            }
        }

        ///
        /// Set the named property on every selected DNP3 line.
        ///
        private void DoSetContextObjDnp3(string PropertyToSet, object Value)
        {
            // Sets the property by reflection from its name. A name the line type lacks makes
            // GetProperty return null and the call throw, and Value's runtime type must be
            // assignable to the property, such as an int for the tag-based variation items.
            TabItem ProtocolTab = tabctrlProtocols.SelectedItem as TabItem;
            TabControl SubTabs = ProtocolTab.Content as TabControl;
            TabItem PageTab = SubTabs.SelectedItem as TabItem;
            ListView lv = PageTab.Content as ListView;

            if (lv.SelectedItems != null)
            {
                // Each selected item must be a LineDnp, or the cast in the foreach throws.
                foreach (LineDnp Line in lv.SelectedItems)
                {
                    Line.GetType().GetProperty(PropertyToSet).SetValue(Line, Value, null);
                }
            }
        }

        private void MenuClickEditSelectAll(object sender, RoutedEventArgs e)
        {
            DoSelectAll(true);
        }

        private void MenuClickEditSelectNone(object sender, RoutedEventArgs e)
        {
            DoSelectAll(false);
        }

        private void MenuClickEditEnableAll(object sender, RoutedEventArgs e)
        {
            DoEnableAll(true);
        }

        private void MenuClickEditEnableNone(object sender, RoutedEventArgs e)
        {
            DoEnableAll(false);
        }

        private void MenuClickEditEnableSelected(object sender, RoutedEventArgs e)
        {
            DoSetContextObjDnp3("IsEnabled", true);
        }

        private void MenuClickEditDisableSelected(object sender, RoutedEventArgs e)
        {
            DoSetContextObjDnp3("IsEnabled", false);
        }

        /// <summary>
        /// Replaces the whole Class bit mask on each selected DNP3 line with the chosen value,
        /// without masking.
        /// </summary>
        private void DoSetClass(int Value)
        {
            TabItem ProtocolTab = tabctrlProtocols.SelectedItem as TabItem;
            TabControl SubTabs = ProtocolTab.Content as TabControl;
            TabItem PageTab = SubTabs.SelectedItem as TabItem;
            ListView lv = PageTab.Content as ListView;

            if (lv.SelectedItems != null)
            {
                foreach (LineDnp Line in lv.SelectedItems)
                {
                    Line.Class.BitMask = Value;
                }
            }
        }

        private void MenuClickEditSetClass(object sender, RoutedEventArgs e)
        {
            // LIST mode over UsefulGlobals.DNP3_Classes, and the chosen value comes back in
            // iValue.
            WindowContextInput dlgInput = new WindowContextInput("Class", WindowContextInput.EditorMode.LIST, UsefulGlobals.DNP3_Classes, 0, 0, HelpFile, "::/ContextDnp3SetClass.htm");
            dlgInput.Owner = this;
            if (dlgInput.ShowDialog() == true)
            {
                DoSetClass(dlgInput.iValue);
            }
        }

        private void MenuClickEditSetObjVarS(object sender, RoutedEventArgs e)
        {
            // Tag is the zero-based position that SetupMenuFromList gave the clicked entry, so
            // DefVar stores the index in the variation list.
            DoSetContextObjDnp3("DefVar", (int)((MenuItem)e.Source).Tag);
        }

        private void MenuClickEditSetObjVarE(object sender, RoutedEventArgs e)
        {
            DoSetContextObjDnp3("EventDefVar", (int)((MenuItem)e.Source).Tag);
        }

        private void MenuClickEditSetInvert(object sender, RoutedEventArgs e)
        {
            DoSetContextObjDnp3("IsInvert", true);
        }

        private void MenuClickEditClearInvert(object sender, RoutedEventArgs e)
        {
            DoSetContextObjDnp3("IsInvert", false);
        }

        private void MenuClickEditSetIsPercent(object sender, RoutedEventArgs e)
        {
            DoSetContextObjDnp3("IsPercent", true);
        }

        private void MenuClickEditClearIsPercent(object sender, RoutedEventArgs e)
        {
            DoSetContextObjDnp3("IsPercent", false);
        }

        /// <summary>
        /// Keeps only the CROB bits each line allows. For example, a value of 6 (binary 110) on a
        /// line whose CrobMask is 3 (binary 011) stores 2.
        /// </summary>
        private void DoSetCROB(int Value)
        {
            TabItem ProtocolTab = tabctrlProtocols.SelectedItem as TabItem;
            TabControl SubTabs = ProtocolTab.Content as TabControl;
            TabItem PageTab = SubTabs.SelectedItem as TabItem;
            ListView lv = PageTab.Content as ListView;

            if (lv.SelectedItems != null)
            {
                foreach (LineDnp Line in lv.SelectedItems)
                {
                    Line.CROB.BitMask = Value & Line.CrobMask;
                }
            }
        }

        private void MenuClickEditSetCROB(object sender, RoutedEventArgs e)
        {
            WindowContextInput dlgInput = new WindowContextInput("CROB", WindowContextInput.EditorMode.LIST, UsefulGlobals.DNP3_CROBs, 0, 0, HelpFile, "::/ContextDnp3SetCROB.htm");
            dlgInput.Owner = this;
            if (dlgInput.ShowDialog() == true)
            {
                DoSetCROB(dlgInput.iValue);
            }
        }

        private void MenuClickEditSetMultiplier(object sender, RoutedEventArgs e)
        {
            // NUMBER_D mode without limits, and the number comes back in dValue.
            WindowContextInput dlgInput = new WindowContextInput("Multiplier", WindowContextInput.EditorMode.NUMBER_D, null, null, null, HelpFile, "::/ContextDnp3SetMultiplier.htm");
            dlgInput.Owner = this;
            if (dlgInput.ShowDialog() == true)
            {
                DoSetContextObjDnp3("Multiplier", dlgInput.dValue);
            }
        }

        private void MenuClickEditSetDeadBand(object sender, RoutedEventArgs e)
        {
            WindowContextInput dlgInput = new WindowContextInput("Deadband", WindowContextInput.EditorMode.NUMBER_D, null, null, null, HelpFile, "::/ContextDnp3SetDeadband.htm");
            dlgInput.Owner = this;
            if (dlgInput.ShowDialog() == true)
            {
                DoSetContextObjDnp3("Deadband", dlgInput.dValue);
            }
        }

        ///
        /// Set the named property on every selected IEC60870-5-103 line.
        ///
        private void DoSetContextObj103(string PropertyToSet, object Value)
        {
            TabItem ProtocolTab = tabctrlProtocols.SelectedItem as TabItem;
            TabControl SubTabs = ProtocolTab.Content as TabControl;
            TabItem PageTab = SubTabs.SelectedItem as TabItem;
            ListView lv = PageTab.Content as ListView;

            if (lv.SelectedItems != null)
            {
                // Each selected item must be a LineEvt.
                foreach (LineEvt Line in lv.SelectedItems)
                {
                    Line.GetType().GetProperty(PropertyToSet).SetValue(Line, Value, null);
                }
            }
        }

        private void MenuClickEditEnableSelected103(object sender, RoutedEventArgs e)
        {
            DoSetContextObj103("IsEnabled", true);
        }

        private void MenuClickEditDisableSelected103(object sender, RoutedEventArgs e)
        {
            DoSetContextObj103("IsEnabled", false);
        }

        private void MenuClickEditSetFun(object sender, RoutedEventArgs e)
        {
            // The dialog limits input to 0 to 255, and Convert.ToByte would throw for any value
            // outside that range.
            WindowContextInput dlgInput = new WindowContextInput("FUN", WindowContextInput.EditorMode.NUMBER_I, null, 0, 255, HelpFile, "::/Context103SetFun.htm");
            dlgInput.Owner = this;
            if (dlgInput.ShowDialog() == true)
            {
                DoSetContextObj103("FUN", Convert.ToByte(dlgInput.iValue));
            }
        }

        private void MenuClickEditSetInf(object sender, RoutedEventArgs e)
        {
            WindowContextInput dlgInput = new WindowContextInput("INF", WindowContextInput.EditorMode.NUMBER_I, null, 0, 255, HelpFile, "::/Context103SetInf.htm");
            dlgInput.Owner = this;
            if (dlgInput.ShowDialog() == true)
            {
                DoSetContextObj103("INF", Convert.ToByte(dlgInput.iValue));
            }
        }

        ///
        /// Set the named property on every selected Modbus line.
        ///
        private void DoSetContextObjModbus(string PropertyToSet, object Value)
        {
            TabItem ProtocolTab = tabctrlProtocols.SelectedItem as TabItem;
            TabControl SubTabs = ProtocolTab.Content as TabControl;
            TabItem PageTab = SubTabs.SelectedItem as TabItem;
            ListView lv = PageTab.Content as ListView;

            if (lv.SelectedItems != null)
            {
                // Each selected item must be a LineModbus.
                foreach (LineModbus Line in lv.SelectedItems)
                {
                    Line.GetType().GetProperty(PropertyToSet).SetValue(Line, Value, null);
                }
            }
        }

        private void MenuClickEditEnableSelectedModbus(object sender, RoutedEventArgs e)
        {
            DoSetContextObjModbus("IsEnabled", true);
        }

        private void MenuClickEditDisableSelectedModbus(object sender, RoutedEventArgs e)
        {
            DoSetContextObjModbus("IsEnabled", false);
        }

        /// <summary>
        /// Stores the format position as InstIndex on each selected Modbus line.
        /// </summary>
        private void DoMeterFormat(int iIndex)
        {
            DoSetContextObjModbus("InstIndex", iIndex);
        }

        private void MenuClickEditModbusFormats(object sender, RoutedEventArgs e)
        {
            // Tag is the position of the clicked entry in UsefulGlobals.MODBUS_IR_FORMATS, as set
            // by SetupMenuFromList.
            DoMeterFormat((int)((MenuItem)e.Source).Tag);
        }

        ///
        /// Set the named property on every selected IEC60870-5-101 line.
        ///
        private void DoSetContextObj101(string PropertyToSet, object Value)
        {
            TabItem ProtocolTab = tabctrlProtocols.SelectedItem as TabItem;
            TabControl SubTabs = ProtocolTab.Content as TabControl;
            TabItem PageTab = SubTabs.SelectedItem as TabItem;
            ListView lv = PageTab.Content as ListView;

            if (lv.SelectedItems != null)
            {
                // Each selected item must be a LineI01.
                foreach (LineI01 Line in lv.SelectedItems)
                {
                    Line.GetType().GetProperty(PropertyToSet).SetValue(Line, Value, null);
                }
            }
        }

        ///
        /// Return the index of a string in a list, or -1 if it is not found.
        ///
        private int FindItem(List<string> Src, string itemToFind)
        {
            // Linear search with ordinal string equality. It returns the index of the first match,
            // so with duplicates the earliest position wins.
            int iIndex = 0;
            foreach (string S in Src)
            {
                if (S == itemToFind)
                {
                    return iIndex;
                }
                iIndex++;
            }
            return -1;
        }

        private void MenuClickEditEnableSelected101(object sender, RoutedEventArgs e)
        {
            DoSetContextObj101("IsEnabled", true);
        }

        private void MenuClickEditDisableSelected101(object sender, RoutedEventArgs e)
        {
            DoSetContextObj101("IsEnabled", false);
        }

        private void MenuClickEditMeas101(object sender, RoutedEventArgs e)
        {
            // Tag is the entry's position in FileSet.MeasTypes, set when SetupContextMenu101 built
            // the submenu.
            DoSetContextObj101("MeasIndex", (int)((MenuItem)e.Source).Tag);
        }

        private void MenuClickEditCmd101(object sender, RoutedEventArgs e)
        {
            // Tag is the entry's position in FileSet.CmdTypes.
            DoSetContextObj101("CmdIndex", (int)((MenuItem)e.Source).Tag);
        }

        private void DoSetGroup101(int Value)
        {
            TabItem ProtocolTab = tabctrlProtocols.SelectedItem as TabItem;
            TabControl SubTabs = ProtocolTab.Content as TabControl;
            TabItem PageTab = SubTabs.SelectedItem as TabItem;
            ListView lv = PageTab.Content as ListView;

            if (lv.SelectedItems != null)
            {
                foreach (LineI01 Line in lv.SelectedItems)
                {
                    // Drops group bits the line does not allow. For example, a value of 5 (binary
                    // 101) on a line whose GroupMask is 4 stores 4.
                    Line.Groups.BitMask = Value & Line.GroupMask;
                }
            }
        }

        private void MenuClickEditSetGroup101(object sender, RoutedEventArgs e)
        {
            WindowContextInput dlgInput = new WindowContextInput("Group", WindowContextInput.EditorMode.LIST, UsefulGlobals.I101_GROUP_MASK, 0, 0, HelpFile, "::/Context101Group.htm");
            dlgInput.Owner = this;
            if (dlgInput.ShowDialog() == true)
            {
                DoSetGroup101(dlgInput.iValue);
            }
        }

        private void MenuClickEditSetSelReq(object sender, RoutedEventArgs e)
        {
            DoSetContextObj101("SelectReq", true);
        }

        private void MenuClickEditClearSelReq(object sender, RoutedEventArgs e)
        {
            DoSetContextObj101("SelectReq", false);
        }

        private void MenuClickEditSetIsIndexed101(object sender, RoutedEventArgs e)
        {
            DoSetContextObj101("Indexed", true);
        }

        private void MenuClickEditClearIsIndexed101(object sender, RoutedEventArgs e)
        {
            DoSetContextObj101("Indexed", false);
        }

        private void MenuClickEditSetMultiplier101(object sender, RoutedEventArgs e)
        {
            WindowContextInput dlgInput = new WindowContextInput("Multiplier", WindowContextInput.EditorMode.NUMBER_D, null, null, null, HelpFile, "::/Context101Multiplier.htm");
            dlgInput.Owner = this;
            if (dlgInput.ShowDialog() == true)
            {
                DoSetContextObj101("Multiplier", dlgInput.dValue);
            }
        }

        private void MenuClickEditSetDeadBand101(object sender, RoutedEventArgs e)
        {
            WindowContextInput dlgInput = new WindowContextInput("Deadband", WindowContextInput.EditorMode.NUMBER_D, null, null, null, HelpFile, "::/Context101Deadband.htm");
            dlgInput.Owner = this;
            if (dlgInput.ShowDialog() == true)
            {
                DoSetContextObj101("Deadband", dlgInput.dValue);
            }
        }

        private void MenuClickEditSetIsPercent101(object sender, RoutedEventArgs e)
        {
            DoSetContextObj101("IsPercent", true);
        }

        private void MenuClickEditClearIsPercent101(object sender, RoutedEventArgs e)
        {
            DoSetContextObj101("IsPercent", false);
        }

        private void MenuClickEditAdvancedSettings(object sender, RoutedEventArgs e)
        {
            // Picks the advanced settings file from the selected protocol tab's header text. Only
            // headers containing DNP3 or 60870-5-101 have such a file, so no dialog opens for the
            // others.
            TabItem ProtocolTab = tabctrlProtocols.SelectedItem as TabItem;
            string AdvFile = string.Empty;
            string AdvTitle = string.Empty;

            if (ProtocolTab.Header.ToString().Contains("DNP3"))
            {
                AdvFile = SessionFolder + @"\" + UsefulGlobals.advNameDnp3;
                AdvTitle = " - DNP3";
            }
            else if (ProtocolTab.Header.ToString().Contains("60870-5-101"))
            {
                AdvFile = SessionFolder + @"\" + UsefulGlobals.advNameI101;
                AdvTitle = " - IEC60870-5-101";
            }

            // The dialog edits the copy inside the session folder that OpenFiles placed there, not
            // the default beside the executable.
            if (File.Exists(AdvFile))
            {
                double dCentreX = Left + Width / 2;
                double dCentreY = Top + Height / 2;
                WindowAdvanced dlgAdvanced = new WindowAdvanced(AdvFile, AdvTitle, dCentreX, dCentreY, HelpFile);
                dlgAdvanced.Owner = this;
                dlgAdvanced.ShowDialog();
            }
        }

        private void MenuClickEditOpenSessionFolder(object sender, RoutedEventArgs e)
        {
            // Starts the shell on _AppFolder, the folder that holds every session folder, rather
            // than on the current session folder.
            Process Explorer = new Process();
            Explorer.StartInfo.FileName = _AppFolder;
            Explorer.Start();
        }

        #endregion

        #region Private Methods Relay Menu

        private void MenuClickRelayOptions(object sender, RoutedEventArgs e)
        {
            double dCentreX = Left + Width / 2;
            double dCentreY = Top + Height / 2;
            // Opens with the current UDP settings. On OK they are stored, written with
            // Options.Save, and the status bar is re-tested for the chosen transport.
            WindowOptions dlgOptions = new WindowOptions(UDP_IsUsed, UDP_Address, UDP_Port, dCentreX, dCentreY, HelpFile);
            dlgOptions.Owner = this;
            if (dlgOptions.ShowDialog() == true)
            {
                UDP_Address = dlgOptions.UDP_Address;
                UDP_Port = dlgOptions.UDP_Port;
                UDP_IsUsed = dlgOptions.UDP_IsUsed;
                Options.Save();
                TestForConnection();
            }
        }

        ///
        /// Read the files from the device into a new session folder.
        ///
        private void RelayGetData(bool GetDefaultFiles)
        {
            // The order matters: the save prompt runs first, then a new session folder is made,
            // then the status shows connected, and only a completed download switches the window
            // to that folder. A cancelled download leaves the current session open, and the unused
            // folder is removed by the cleanup at the next start.
            try
            {
                string NewSessionFolder;
                double dCentreX = Left + Width / 2;
                double dCentreY = Top + Height / 2;

                if (!SaveCurrentProjectCancelled() && CreateSessionFolder(out NewSessionFolder) && !SetConnected())
                {
                    // GetDefaultFiles depends on which menu item started the download and is
                    // passed through to the dialog unchanged.
                    GetFilesFromDevice dlgGet = new GetFilesFromDevice(NewSessionFolder, dCentreX, dCentreY, GetDefaultFiles, UDP_IsUsed, UDP_Address, UDP_Port);
                    dlgGet.Owner = this;
                    if (dlgGet.ShowDialog() == true)
                    {
                        ProjectFileName = string.Empty;
                        _SessionFolder = NewSessionFolder;
                        OpenFiles(SessionFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows any exception in full, including the stack trace.
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            // Runs on every path after the try, so the status bar goes back from connected to
            // whatever TestForConnection finds.
            ClearConnected();
        }

        ///
        /// Write the current files to the device.
        ///
        private void RelaySendData()
        {
            if (MessageBoxResult.OK == MessageBox.Show("Send Files To Device", "Confirm", MessageBoxButton.OKCancel, MessageBoxImage.Question))
            {
                try
                {
                    double dCentreX = Left + Width / 2;
                    double dCentreY = Top + Height / 2;
                    // The upload list is taken before the set is written.
                    // SaveBeforeSendingCancelled then writes it, and a failed write stops the
                    // send.
                    List<string> UploadFiles = FileSet.GetUploadFileList();

                    // Login may ask for or replace _Password, and that same password goes to the
                    // send dialog.
                    if (!SaveBeforeSendingCancelled() && !SetConnected() && DeviceLogin.Login(this, ref _Password, dCentreX, dCentreY, UDP_IsUsed, UDP_Address, UDP_Port))
                    {
                        SendFilesToDevice dlgSend = new SendFilesToDevice(UploadFiles, _Password, dCentreX, dCentreY, UDP_IsUsed, UDP_Address, UDP_Port);
                        dlgSend.Owner = this;
                        if (dlgSend.ShowDialog() == true)
                        {
                            // A completed send offers a restart, which logs in again with the kept
                            // password.
                            RelayRestart("You must Restart the relay for the changes to take effect\r\n\r\nRestart Now?");
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                ClearConnected();
            }
        }

        ///
        /// Ask for confirmation, then restart the device.
        ///
        private void RelayRestart(string Title)
        {
            double dCentreX = Left + Width / 2;
            double dCentreY = Top + Height / 2;

            // Only an explicit No stops here, and Yes continues to the login.
            if (MessageBoxResult.No == MessageBox.Show(Title, "Restart Relay?", MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                return;
            }
            if (DeviceLogin.Login(this, ref _Password, dCentreX, dCentreY, UDP_IsUsed, UDP_Address, UDP_Port))
            {
                // The status shows connected only while the restart command is sent, then it is
                // re-tested.
                SetConnected();
                CE.RelayCommunications.RelayRestart(_Password, UDP_IsUsed, UDP_Address, UDP_Port);
                ClearConnected();
            }
        }

        private void MenuClickRelayGetData(object sender, RoutedEventArgs e)
        {
            RelayGetData(false);
        }

        private void MenuClickRelaySendData(object sender, RoutedEventArgs e)
        {
            RelaySendData();
        }

        private void MenuClickRelayRestart(object sender, RoutedEventArgs e)
        {
            RelayRestart("Are you sure you wish to restart the relay?");
        }

        private void MenuClickRelayGetDefaultFiles(object sender, RoutedEventArgs e)
        {
            RelayGetData(true);
        }

        #endregion

        #region Private Methods Help Menu

        private void DoAbout()
        {
            double dCentreX = Left + Width / 2;
            double dCentreY = Top + Height / 2;
            object[] objAttrCopyrights = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            string strCopyright = "";

            if (objAttrCopyrights.Length > 0)
            {
                strCopyright = ((AssemblyCopyrightAttribute)objAttrCopyrights[0]).Copyright;
            }

            // The shown text is the assembly version followed by a literal b.
            string strVersion = string.Format("Version {0}", Assembly.GetExecutingAssembly().GetName().Version.ToString()) + "b";
            AboutWindow dlgAbout = new AboutWindow(AssemblyTitle, strVersion, strCopyright, dCentreX, dCentreY);
            dlgAbout.Owner = this;
            dlgAbout.ShowDialog();
        }

        private void MenuClickHelpAbout(object sender, RoutedEventArgs e)
        {
            DoAbout();
        }

        private void MenuClickHelpHelp(object sender, RoutedEventArgs e)
        {
            // No page is given, so the help file opens at its default page.
            HelpHelper.ShowHelp(HelpFile, null);
        }

        #endregion

        #region Private CustomInterfaceMethods

        private void titleMoveWindow(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down, so it must be called from a
            // mouse-down handler.
            DragMove();
        }

        private void title_Min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void title_Max_Click(object sender, RoutedEventArgs e)
        {
            // Swaps the two caption buttons so only the one that fits the new window state is
            // visible.
            if (this.WindowState == WindowState.Maximized)
            {
                this.WindowState = WindowState.Normal;
                //Show/Hide restore size button.
                btnMaxed.Visibility = Visibility.Hidden;
                btnMax.Visibility = Visibility.Visible;
            }
            else
            {
                this.WindowState = WindowState.Maximized;
                //Show/Hide max size button.
                btnMax.Visibility = Visibility.Hidden;
                btnMaxed.Visibility = Visibility.Visible;
            }
        }

        private void title_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void DoCustomInterface()
        {
            if (UseCustomInterface)
            {
                // Replaces the system frame with a 2-pixel black border and the custom title bar.
                // winMouseMove then handles the border-resize cursors.
                WindowStyle = WindowStyle.None;
                BorderThickness = new Thickness(2);
                BorderBrush = Brushes.Black;
                customTitleBar.Visibility = Visibility.Visible;
            }
        }

        private bool UseCustomInterface;
        private void MenuClickEditUseCustomInterface(object sender, RoutedEventArgs e)
        {

        }

        private void title_Sys_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region Private CustomInterfaceWindowMove

        /// <summary>
        /// Picks a resize cursor from the 5-pixel edge zones the pointer is in, testing the corner
        /// cases before single edges. Outside every zone it restores OrigCursor, which winMouseMove
        /// reads as no resize in progress.
        /// </summary>
        private void SetResizeWindowCursor(Boolean IsLeft, Boolean IsTop, Boolean IsRight, Boolean IsBottom)
        {

                        if (IsTop)
            {
                if (IsLeft)
                {
                    Cursor = Cursors.SizeNWSE;
                    return;
                }
            }
            if (IsTop)
            {
                if (IsRight)
                {
                    Cursor = Cursors.SizeNESW;
                    return;
                }
            }
            if (IsBottom)
            {
                if (IsLeft)
                {
                    Cursor = Cursors.SizeNESW;
                    return;
                }

            }
            if (IsLeft || IsRight)
            {
                Cursor = Cursors.SizeWE;
                return;
            }
            if (IsTop || IsBottom)
            {
                Cursor = Cursors.SizeNS;
                return;
            }
            Cursor = OrigCursor;
        }

        /// <summary>
        /// Records pDesk as StartPoint on every call, so the next mouse move compares against this
        /// position.
        /// </summary>
        private void DoMoveWindow(Point pDesk, Boolean IsLeft, Boolean IsTop, Boolean IsRight, Boolean IsBottom)
        {
            if (StartPoint == pDesk)
            {
                if (Cursor == Cursors.SizeWE)   // We're Horizontal, so resize left or right
                {
                    double dX = StartPoint.X - pDesk.X;
                    if (IsLeft)
                    {
                        Left -= dX;
                        Width += dX;
                    }
                    else
                    {
                        Width -= dX;
                    }
                }

                if (Cursor == Cursors.SizeNS)   // Vertical, so top or bottom
                {
                    double dX = StartPoint.Y - pDesk.Y;
                    if (IsTop)
                    {
                        Top -= dX;
                        Height += dX;
                    }
                    else
                    {
                        Height -= dX;
                    }
                }
            }
            StartPoint = pDesk;

        }

        /// <summary>
        /// Acts only when UseCustomInterface is set. The edge zones are 5 pixels wide: with a Width
        /// of 800, an X of 797 counts as the right edge and an X of 3 as the left edge.
        /// </summary>
        private void winMouseMove(object sender, MouseEventArgs e)
        {
            if (UseCustomInterface)
            {
                Point posInWindow = e.GetPosition(this);

                Boolean IsLeft = (posInWindow.X < 5);
                Boolean IsRight = (posInWindow.X > Width - 5) && (posInWindow.X < Width);
                Boolean IsTop = (posInWindow.Y < 5);
                Boolean IsBottom = (posInWindow.Y > Height - 5) && (posInWindow.Y < Height);

                // A pressed left button while a resize cursor is showing means a drag on the
                // border, so the window is resized instead of the cursor being chosen again.
                if (e.LeftButton == MouseButtonState.Pressed && Cursor != OrigCursor)
                {
                    DoMoveWindow(e.GetPosition(null),IsLeft,IsTop,IsRight,IsBottom);
                    return;
                }
                SetResizeWindowCursor(IsLeft,IsTop,IsRight,IsBottom);
                StartPoint = e.GetPosition(null); // MUST BE in Desktop
            }
        }

        #endregion


        #region Print Item
        ///
        /// Print an item using the specified titles.
        ///
        /// The item to print.
        /// A collection of columns titles to print.
        public void PrintItem(object item, List<string> Titles,Grid grd)
        {
            // Passed to WindowPrint as a PrintItemDelegate, and forwards each printed row and its
            // column titles to the file set, which lays them out in grd.
            FileSet.PrintItem(item, Titles,grd);
        }

        /// 
        /// Method to call when the application is loaded.
        /// 
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Startup files are opened only once the window has loaded, after the constructor has
            // prepared the folders and tabs.
            OpenFileOnStartup();
        }

        ///
        /// Set the current status of a sub menu.
        ///
        /// The parent menu item
        /// The bit mask
        private void SetupObjVarSubMenu(MenuItem mParent, int iMask)
        {
            // Bit n of iMask enables the submenu entry at position n. A mask of 3 enables the
            // first two entries, 7 the first three, 31 five and 63 six, and entries past the
            // highest set bit are disabled.
            int iT = 1;
            foreach (MenuItem m in mParent.Items)
            {
                m.IsEnabled = ((iT&iMask)!=0);
                iT = iT << 1;
            }
                
        }

        ///
        /// Setup all object/var sub menu, since they have dynamic content
        ///
        /// e: the ContextMenuEventArgs from openCtxMenu event.
        /// IsCrob: Set to true if we want to enable CROB setting.
        /// IsAna: Set to true for analogue values; enables multiplier, deadband and percent and disables invert.
        ///
        private void SetupContextMenu( ContextMenuEventArgs e, Boolean IsCrob, Boolean IsAna, int iSObj, int iEObj)
        {
            // Runs each time a DNP3 list's context menu opens, so the enabled items match the list
            // it opened on. Only entries whose exact type is MenuItem are examined, so separators
            // are skipped, and their Tag is cast to string, so it must be a string or null.
            FrameworkElement pit = e.Source as FrameworkElement;
            ContextMenu cm = pit.ContextMenu;

            foreach (object sMenu in cm.Items)
            {
                if ((sMenu).GetType() == typeof(MenuItem))
                {
                    if ((string)((MenuItem)sMenu).Tag == "SET_SEL_CROB")
                    {
                        ((MenuItem)sMenu).IsEnabled = IsCrob;
                    }
                    else if ((string)((MenuItem)sMenu).Tag == "SET_SEL_OBJ_VAR_S")
                    {
                        // The submenu is filled only once, but its entries are enabled again from
                        // the mask on every opening.
                        SetupMenuFromList(sMenu as MenuItem, UsefulGlobals.DNP3_VAR_1_2_3_4_5, new HandleContextMenuMeasCmd101(MenuClickEditSetObjVarS));
                        SetupObjVarSubMenu(sMenu as MenuItem, iSObj);
                    }
                    else if ((string)((MenuItem)sMenu).Tag == "SET_SEL_OBJ_VAR_E")
                    {
                        SetupMenuFromList(sMenu as MenuItem, UsefulGlobals.DNP3_VAR_1_2_3_4_5_7, new HandleContextMenuMeasCmd101(MenuClickEditSetObjVarE));
                        SetupObjVarSubMenu(sMenu as MenuItem, iEObj);
                    }
                    else if ((string)((MenuItem)sMenu).Tag == "SET_SEL_INVERT")
                    {
                        ((MenuItem)sMenu).IsEnabled = !IsAna;
                    }
                    else if ((string)((MenuItem)sMenu).Tag == "SET_SEL_MULT")
                    {
                        ((MenuItem)sMenu).IsEnabled = IsAna;
                    }
                    else if ((string)((MenuItem)sMenu).Tag == "SET_SEL_DEADBAND")
                    {
                        ((MenuItem)sMenu).IsEnabled = IsAna;
                    }
                    else if ((string)((MenuItem)sMenu).Tag == "SET_SEL_PERCENT")
                    {
                        ((MenuItem)sMenu).IsEnabled = IsAna;
                    }
                }
            }
        }

        private void openCtxMenuDnp3_BinOut(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            // Binary outputs: CROB and invert are on and the analogue items are off. Masks of 3
            // enable two static and two event variations.
            SetupContextMenu( e, true, false, 3, 3 );
        }

        private void openCtxMenuDnp3_BinInp(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            // Binary inputs: no CROB and invert on. Mask 3 enables two static variations and mask
            // 7 enables three event variations.
            SetupContextMenu( e, false, false, 3, 7 );
        }

        private void openCtxMenuDnp3_AnaInp(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            // Analogue inputs: multiplier, deadband and percent are on and invert is off. Mask 31
            // enables five static variations and mask 63 enables six event variations.
            SetupContextMenu( e, false, true, 31,63 );
        }

        private void SetupContextMenuModbus(ContextMenuEventArgs e, Boolean IsFormated)
        {
            // Enables the format submenu only for register lists and fills it once from
            // MODBUS_IR_FORMATS. The && means Tag is cast only after the exact MenuItem type check
            // passes.
            FrameworkElement pit = e.Source as FrameworkElement;
            ContextMenu cm = pit.ContextMenu;

            foreach (object sMenu in cm.Items)
            {
                if ((sMenu.GetType() == typeof(MenuItem)) && ((string)((MenuItem)sMenu).Tag == "SET_SEL_FORMAT"))
                {
                    ((MenuItem)sMenu).IsEnabled = IsFormated;
                    SetupMenuFromList(sMenu as MenuItem, UsefulGlobals.MODBUS_IR_FORMATS, new HandleContextMenuMeasCmd101(MenuClickEditModbusFormats));
                }
            }
        }

        private void openCtxMenuModbus_Coils(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            // Coils and inputs get the format submenu disabled.
            SetupContextMenuModbus( e, false);
        }

        private void openCtxMenuModbus_Inputs(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            SetupContextMenuModbus( e, false);
        }

        private void openCtxMenuModbus_InputRegs(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            SetupContextMenuModbus( e, true);
        }

        private void openCtxMenuModbus_HoldingRegs(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            SetupContextMenuModbus( e, true);
        }


        ///
        /// Setup even menu items in the enum list
        ///
        /// The parent menu item
        /// The Source list of Desciptions
        /// The handler to fire for each item
        private void SetupMenuFromList(MenuItem miParent, IEnumerable<string> Src, HandleContextMenuMeasCmd101 Handler)
        {
            if (miParent.Items.Count == 0)  // Protected against multiple calls.
            {
                // Tag holds the zero-based position in Src, which the click handlers read back as
                // an int.
                int iT = 0;
                foreach (string S in Src)
                {
                    MenuItem miNew = new MenuItem();
                    // A leading underscore makes the first character of S the item's access key.
                    miNew.Header = "_" + S;
                    miNew.Click += new System.Windows.RoutedEventHandler(Handler);
                    miNew.Tag = iT;
                    miParent.Items.Add(miNew);
                    iT++;
                }
            }
        }
        /// 
        /// Setup enum items in the editable lists
        /// 
        /// The arguments a
        private void SetupContextMenu101(ContextMenuEventArgs e)
        {
            // Fills the meter and command submenus of the 101 list from the loaded file set's
            // MeasTypes and CmdTypes. Top-level entries without a Tag are skipped.
            FrameworkElement pit = e.Source as FrameworkElement;
            ContextMenu cm = pit.ContextMenu;

            foreach (object sMenu in cm.Items)
            {
                if ((sMenu.GetType() == typeof(MenuItem)) && ((MenuItem)sMenu).Tag != null)
                {
                    if ((string)((MenuItem)sMenu).Tag == "SET_SEL_METER")
                    {
                        // Built through SetupMenuFromList, so the submenu is filled only while it
                        // is still empty.
                        SetupMenuFromList(sMenu as MenuItem, FileSet.MeasTypes, new HandleContextMenuMeasCmd101(MenuClickEditMeas101));
                    }
                    else if ((string)((MenuItem)sMenu).Tag == "SET_SEL_COMMAND")
                    {
                        SetupMenuFromList(sMenu as MenuItem, FileSet.CmdTypes, new HandleContextMenuMeasCmd101(MenuClickEditCmd101));
                    }
                }
            }
        }

        private void openCtxMenu101(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            SetupContextMenu101(e);
        }


        #endregion

        private void MainWinHelp(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens help at the page for the selected protocol tab. When the tab control is hidden
            // or no protocol tab is selected, Page stays null and the help file opens at its
            // default page.
            string Page = null;

            if (tabctrlProtocols.Visibility == Visibility.Visible)
            {
                if ((bool)TabDNP3.IsSelected)
                {
                    Page = @"::/dnp3definitions.htm";
                }
                else if ((bool)TabIEC101.IsSelected)
                {
                    Page = @"::/iec60870_5_101.htm";
                }
                else if ((bool)TabIEC103.IsSelected)
                {
                    Page = @"::/iec60870_5_103.htm";
                }
                else if ((bool)TabMODBUS.IsSelected)
                {
                    Page = @"::/modbus.htm";
                }
            }


            HelpHelper.ShowHelp(HelpFile, Page);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // The window handle exists only from here on, so the device-change hook is added here
            // rather than in the constructor. The first status check runs here too.
            base.OnSourceInitialized(e);
            System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as HwndSource;

            if (source != null)
            {
                source.AddHook(hwndSourceHook);
            }
            TestForConnection();
        }

        private bool SetConnected()
        {
            // When a USB port is found, or UDP is in use, it shows the green indicator and sets
            // the state to CONNECTED. With neither, the status bar is left as it was.
            if (1 <= CE.RelayCommunications.FindUsbPort() || UDP_IsUsed)
            {
                statusbarConnectedTextBlock.Text = UDP_IsUsed ? "UDP Connected" : @"USB Connected";
                statusbarConnectedImageOng.Visibility = System.Windows.Visibility.Hidden;
                statusbarConnectedImageRed.Visibility = System.Windows.Visibility.Hidden;
                statusbarConnectedImageGrn.Visibility = System.Windows.Visibility.Visible;
                ConnState = CStatus.ConnectionState.CONNECTED;
            }
            return false;
        }

        private bool ClearConnected()
        {
            // Removes the connected display by running the availability test again.
            TestForConnection();
            return false;
        }

        private bool IsUSBAvailable()
        {
            return (ConnState == CStatus.ConnectionState.AVAILABLE);
        }

        private void TestForConnection()
        {
            if (UDP_IsUsed)
            {
                TestForUDP();
            }
            else
            {
                TestForUSB();
            }
        }

        /// <summary>
        /// Shows the orange indicator and AVAILABLE without contacting the network, because
        /// choosing UDP is enough.
        /// </summary>
        private void TestForUDP()
        {
            statusbarConnectedImageGrn.Visibility = System.Windows.Visibility.Hidden;
            statusbarConnectedTextBlock.Text = @"UDP Available";
            statusbarConnectedImageRed.Visibility = System.Windows.Visibility.Hidden;
            statusbarConnectedImageOng.Visibility = System.Windows.Visibility.Visible;
            ConnState = CStatus.ConnectionState.AVAILABLE;
        }


        ///
        /// Test whether a relay is connected.
        ///
        private void TestForUSB()
        {
            statusbarConnectedImageGrn.Visibility = System.Windows.Visibility.Hidden;
            // Any positive port count means available (orange). Otherwise the indicator turns red
            // and the state becomes DISCONNECTED.
            if (CE.RelayCommunications.FindUsbPort() > 0)
            {
                statusbarConnectedTextBlock.Text = @"USB Available";
                statusbarConnectedImageRed.Visibility = System.Windows.Visibility.Hidden;
                statusbarConnectedImageOng.Visibility = System.Windows.Visibility.Visible;
                ConnState = CStatus.ConnectionState.AVAILABLE;
            }
            else
            {
                statusbarConnectedTextBlock.Text = @"USB NOT Available";
                statusbarConnectedImageOng.Visibility = System.Windows.Visibility.Hidden;
                statusbarConnectedImageRed.Visibility = System.Windows.Visibility.Visible;
                ConnState = CStatus.ConnectionState.DISCONNECTED;
            }
        }

        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Re-tests the connection when a device arrives or its removal completes. Other device
            // events and all other messages pass on, since handled is never set and zero is
            // returned.
            if (msg == (int)Fenlelio.Comms_Utils.Win32.WM.WM_DEVICECHANGE)
            {
                if ((int)wParam == (int)Fenlelio.Comms_Utils.Win32.DBT.DBT_DEVICEARRIVAL)
                {
					TestForConnection();
                }
                else if ((int)wParam == (int)Fenlelio.Comms_Utils.Win32.DBT.DBT_DEVICEREMOVECOMPLETE)
                {
                    TestForConnection();
                }
            }
            return IntPtr.Zero;
        }

    }
}
