/*
 * Main window of a WPF editor for protocol point tables (DNP3, IEC 60870-5-101, IEC 60870-5-103
 * and MODBUS) that are held as files in a session folder. Opening a project, starting from a
 * template, importing files or downloading from the device each fills a timestamped session folder
 * under the roaming application folder and passes it to OpenFiles. OpenFiles loads a
 * PrinoroFileSet from that folder, binds its collections to the list views and enables the tabs
 * for the protocols it found. Context menus change the selected rows by setting named properties
 * through reflection. Saving writes the set back to the session folder and, outside manager mode,
 * packs that folder into a project file. Start-up mode, title and files come from
 * Application.Current.Properties, and the relay commands log in and talk to the device over USB or
 * UDP while the status bar tracks the connection state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Linq;

using System.Reflection;
using System.Windows.Media;
using Microsoft.Win32;

using System.Diagnostics;

namespace Comms_Editor2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class WindowMain : Window
    {
        /// <summary>
        /// Construct the main window for the program.
        /// </summary>
        public WindowMain()
        {
            // Any exception while the window is built, including one from a start-up property that
            // was never set, ends up in the message box below; the window still opens in whatever
            // state was reached by then.
            try
            {
                // Fixes the culture of the thread that builds the window, so culture-sensitive
                // number and text formatting and parsing on this thread follow en-GB rules
                // whatever the machine is set to.
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo( "en-GB" );

                // Initial this objects components in the UI
                InitializeComponent();

                // Hide unnecessary commands
                HideComamnds();

                // Enable binding by setting the data context to CStatus
                menuMain.DataContext = ButtonBar.DataContext = _Status;

                // Save the original window cursor so we can augument it when
                // the mouse moves on the border of the window.
                OrigCursor = Cursor;

                // Add a custom titlebar that can hide the application title
                DoCustomInterface();

                // Enable binding by setting the data context
                DataContext = this;

                // Disable all the tabs in the UI, we enable them if we have data loaded in the UI
                DisableControlTabs();

                // Create the root folder in roaming folder
                _AppFolder = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) + "\\CEditor";
                // Directory.CreateDirectory does nothing if the folder already exists, so this is
                // harmless on every start after the first.
                System.IO.Directory.CreateDirectory( _AppFolder );

                // Get the folder where are exe is running
                _ExeFolder = System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location );

                // Remove the old session folders
                DoCacheCleanUp( _AppFolder, 0 );

                // Set the windows title
                SetWindowTitle();
            }
            catch ( Exception msg )
            {
                // Exception.ToString includes the type, message and stack trace, so the box shows
                // the full failure text rather than only the message.
                MessageBox.Show( msg.ToString(), "Error:WindowMain()", 
                    MessageBoxButton.OK, MessageBoxImage.Hand );
            }
        }

        /// <summary>
        /// Roaming folder that holds the session folders
        /// </summary>
        private string _AppFolder;

        /// <summary>
        /// Folder where the exe is running
        /// </summary>
        private string _ExeFolder;

        /// <summary>
        /// Create a standard help file path
        /// </summary>
        private string HelpFile { get { return _ExeFolder + "\\User Guide\\User Guide.chm"; } }

        /// <summary>
        /// Current project file name
        /// </summary>
        private string _ProjectFileName = "";

        /// <summary>
        /// The current project file name
        /// </summary>
        public string ProjectFileName
        {
            get { return _ProjectFileName; }
            // Every assignment refreshes the title bar, including the empty string that opening,
            // importing and downloading assign, so the shown name always follows this field.
            set
            {
                _ProjectFileName = value;
                SetWindowTitle();
            }
        }

        #region Open Up Custom Settings File
        /// <summary>
        /// Pass-through to Options. Changes stay in memory until MenuClickRelayOptions calls
        /// Options.Save.
        /// </summary>
        private string UDP_Address { get { return Options.UDP_Address; } set { Options.UDP_Address = value; } }
        private UInt16 UDP_Port { get { return Options.UDP_Port; } set { Options.UDP_Port = value; } }
        private Boolean UDP_IsUsed { get { return Options.UDP_IsUsed; } set { Options.UDP_IsUsed = value; } }
        #endregion

        /// <summary>
        /// Keep track of the relay password
        /// </summary>
        private string _Password = "NONE";

        /// <summary>
        /// Settings object behind the UDP properties and the ShowOpenSessionFolder switch. Because
        /// it is a field initialiser, it already exists when the constructor calls HideComamnds.
        /// </summary>
        COptions Options = new COptions();

        /// <summary>
        /// Keep track of the protocol state
        /// </summary>
        private CStatus _Status = new CStatus();

        /// <summary>
        /// Is DNP3 V2 based on the file opened in memory
        /// </summary>
        private Boolean IsDnpV2 { get { return _Status.FileSet.IsDnpV2; } }

        /// <summary>
        /// Is MODBUS V2 based on the file opened in memory
        /// </summary>
        private Boolean IsModbusV2 { get { return _Status.FileSet.IsModbusV2; } }

        /// <summary>
        /// We need to keep a copy of the file set when we open the project file
        /// because we use it when we open optional files
        /// </summary>
        private PrinoroFileSet FileSet
        {
            // The set is stored in _Status rather than in this window, so the menu and button bar,
            // whose DataContext is _Status, see the set that OpenFiles last accepted. It stays
            // null until a set with at least one file has been loaded.
            get { return _Status.FileSet; }
            set { _Status.FileSet = value; }
        }

        /// <summary>
        /// What is the state of the USB state
        /// </summary>
        private CStatus.ConnectionState ConnState
        {
            // Kept in _Status so bindings on the menu and button bar can follow it. SetConnected,
            // TestForUDP and TestForUSB are the only writers.
            get { return _Status.State; }
            set { _Status.State = value; }
        }

        /// <summary>
        /// Returns the AssemblyTitle Attribute
        /// </summary>
        public string AssemblyTitle
        {
            get
            {
                // The attribute is read again on every get. With no AssemblyTitle attribute the
                // result is the empty string, and SetWindowTitle then shows only " (name)".
                Assembly Assbly = Assembly.GetExecutingAssembly();
                string RetStr = string.Empty;
                if ( Assbly != null )
                {
                    // The false argument asks only for attributes declared on this assembly,
                    // without searching inherited ones.
                    object[] TAttr = Assbly.GetCustomAttributes( typeof( AssemblyTitleAttribute ), false );
                    if ( TAttr.Length > 0 ) RetStr = ( ( AssemblyTitleAttribute )TAttr[ 0 ] ).Title;
                }
                return RetStr;
            }
        }

        /// <summary>
        /// Print dialog object that allows us to select a printer
        /// </summary>
        private PrintDialog _PrintDialog = new PrintDialog();

        /// <summary>
        /// Create a folder to hold the current imported files or new project file
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public Boolean CreateSessionFolder(out string f)
        {
            // The 14-digit local timestamp makes folder names sort in time order when compared as
            // strings, which DoCacheCleanUp relies on. Two calls within the same second produce
            // the same path.
            f = _AppFolder + "\\" + DateTime.Now.ToString( "yyyyMMddHHmmss" );
            // CreateDirectory returns the existing folder when the path is already there and
            // throws when it cannot create it. Failures therefore reach the caller as exceptions
            // rather than as a false result.
            var df = System.IO.Directory.CreateDirectory( f );
            return null != df;
        }

        /// <summary>
        /// Get the full path of the session folder
        /// </summary>
        public string SessionFolder
        {
            // Only OpenFiles changes the backing field, and only when the loaded set has at least
            // one file. MenuClickFileOpen compares values of this property to tell whether an open
            // succeeded.
            get { return _SessionFolder; }
        }

        /// <summary>
        /// Get the full path the folder where the exe is running
        /// </summary>
        public string ExeFolder
        {
            get { return _ExeFolder; }
        }

        /// <summary>
        /// The cursor for this window
        /// </summary>
        Cursor OrigCursor;

        /// <summary>
        /// Position from GetPosition(null) saved at the previous mouse move. DoMoveWindow uses it
        /// as the reference for the resize delta.
        /// </summary>
        Point StartPoint;

        /// <summary>
        /// Read by DoCustomInterface in the constructor and by winMouseMove. While it is false the
        /// normal window frame is used and the border-resize code below never runs.
        /// </summary>
        Boolean UseCustomInterface = false;

        /// <summary>
        /// Hide Commands when opening project files to update firmware
        /// </summary>
        void HideComamnds()
        {
            // Manager mode removes every command that creates, opens, imports or renames a
            // project, plus the relay menu and the get/send buttons, leaving editing, saving and
            // printing.
            if ( ManagerMode == true )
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

            // The Edit menu entry that opens the session folder, and its separator, appear only
            // when the options ask for them.
            if ( !Options.ShowOpenSessionFolder )
            {
                menuEditSessionFolderSep.Visibility = Visibility.Collapsed;
                menuEditSessionFolder.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Open the file if required
        /// </summary>
        void OpenFileOnStartup()
        {
            // The working folder is only passed in on start-up
            string wf = ( string )( System.Windows.Application.Current.Properties[ "WorkingFolder" ] );
            // A working folder passed at start-up takes precedence over a start-up project file;
            // the project file is looked at only when no working folder was given.
            if ( wf != null )
            {
                if ( Directory.Exists( wf ) == true )
                {
                    // The folder is loaded in place, without copying it into a new session folder.
                    // OpenFiles makes it the session folder, so saves write straight back into it.
                    OpenFiles( wf );
                }
                else
                {
                    // The message text is the missing folder path itself.
                    MessageBox.Show( wf, "Error: Folder Not Found", MessageBoxButton.OK, MessageBoxImage.Exclamation );
                }
            }
            else
            if ( StartFileName != null )
            {
                // Check if the file exists
                if ( File.Exists( StartFileName ) == true )
                {
                    // Open the file at start-up
                    OpenProjectFile( StartFileName );
                    // This comes after OpenProjectFile because that call sets the name to empty;
                    // assigning here gives the title bar the project's file name.
                    ProjectFileName = StartFileName;
                }
            }
        }

        /// <summary>
        /// The manager mode flag
        /// </summary>
        public bool ManagerMode
        {
            // Unboxing throws if "ManagerMode" was never set. The constructor reads this through
            // HideComamnds, so the property must exist before the window is created.
            get { return ( bool )( System.Windows.Application.Current.Properties[ "ManagerMode" ] ); }
        }

        /// <summary>
        /// The folder to open if we are in manager mode
        /// </summary>
        private string _SessionFolder;

        /// <summary>
        /// The file to open if we are not in manager mode
        /// </summary>
        public string StartFileName
        {
            // Returns null when "ProjectFileName" was never set, because casting a null object to
            // string does not throw; OpenFileOnStartup then opens nothing.
            get { return ( string )( System.Windows.Application.Current.Properties[ "ProjectFileName" ] ); }
        }

        /// <summary>
        /// Set the window title bar
        /// </summary>
        public void SetWindowTitle()
        {
            // Shown when no project name is known, for example after a template, an import or a
            // device download.
            string fname = "Untitled";

            // Use the title passed in when in manager mode
            if ( ManagerMode == true )
            {
                // ToString throws if "Title" was not set at start-up; this runs inside the
                // constructor's try block on the first call.
                Title = System.Windows.Application.Current.Properties[ "Title" ].ToString();
                return;
            }

            // Only the file part of the path is shown: a project at C:\Work\Plant.rpdc gives
            // "<assembly title> (Plant.rpdc)".
            if ( ProjectFileName != null )
                if ( ProjectFileName != string.Empty )
                    fname = System.IO.Path.GetFileName( ProjectFileName );

            // Set the window title
            Title = AssemblyTitle + " (" + fname + ")";
        }

        /// <summary>
        /// Loaded event handler
        /// </summary>
        /// <remarks>We don't know the window size on startup
        /// but by the time we get here we do</remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded( object sender, RoutedEventArgs e )
        {
            // Open anything we find to open on startup
            OpenFileOnStartup();
        }

        #region Toolbar Handling

        /// <summary>
        /// Hide the tool bar overflow button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolBar_Loaded( object sender, RoutedEventArgs e )
        {
            // The overflow grid is a named part of the standard ToolBar template. FindName returns
            // null when the template has no such part, and the pattern match then skips the
            // change.
            var toolBar = sender as ToolBar;
            if ( toolBar.Template.FindName( "OverflowGrid", toolBar ) is FrameworkElement overflowGrid )
            {
                overflowGrid.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region Title Bar Handling

        /// <summary>
        /// Move the window if the left mouse goes down on the title
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void titleMoveWindow( object sender, MouseButtonEventArgs e )
        {
            // DragMove only works while the left mouse button is down, which holds because this
            // handler is hooked to a mouse-down on the custom title bar.
            this.DragMove();
        }

        /// <summary>
        /// Minimise the main window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void title_Min_Click( object sender, RoutedEventArgs e )
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Maximise or restore the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void title_Max_Click( object sender, RoutedEventArgs e )
        {
            // The two title buttons show restore and maximise glyphs; exactly one of them is
            // visible, and it always matches the state the window has just been given.
            if ( WindowState == WindowState.Maximized )
            {
                this.WindowState = WindowState.Normal;
                btnMaxed.Visibility = Visibility.Hidden;
                btnMax.Visibility = Visibility.Visible;
            }
            else
            {
                this.WindowState = WindowState.Maximized;
                btnMax.Visibility = Visibility.Hidden;
                btnMaxed.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Close the application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void title_Close_Click( object sender, RoutedEventArgs e )
        {
            this.Close();
        }

        /// <summary>
        /// Runs once from the constructor, after OrigCursor has been saved. When UseCustomInterface
        /// is set it removes the system frame and shows the custom title bar in its place.
        /// </summary>
        private void DoCustomInterface()
        {
            if ( UseCustomInterface == true )
            {
                // WindowStyle.None removes the system title bar and its buttons, so moving,
                // minimising and closing then depend on the custom title bar handlers above.
                WindowStyle = WindowStyle.None;
                this.BorderThickness = new Thickness( 2 );
                this.BorderBrush = Brushes.Black;
                customTitleBar.Visibility = Visibility.Visible;
            }
        }

        private void MenuClickEditUseCustomInterface( object sender, RoutedEventArgs e )
        {

        }

        private void title_Sys_Click( object sender, RoutedEventArgs e )
        {

        }

        /// <summary>
        /// Picks the cursor from the edge flags worked out by winMouseMove. Corner pairs are tested
        /// before single edges, so a pointer in a corner band gets a diagonal cursor: top-left
        /// gives SizeNWSE, and top-right and bottom-left give SizeNESW.
        /// </summary>
        void SetResizeWindowCursor( Boolean IsLeft, Boolean IsTop, Boolean IsRight, Boolean IsBottom )
        {
            if ( IsTop == true && IsLeft == true )
            {
                this.Cursor = Cursors.SizeNWSE;
                return;
            }
            if ( IsTop == true && IsRight == true )
            {
                this.Cursor = Cursors.SizeNESW;
                return;
            }
            if ( IsBottom == true && IsLeft == true )
            {
                this.Cursor = Cursors.SizeNESW;
                return;
            }
            if ( IsLeft == true || IsRight == true )
            {
                this.Cursor = Cursors.SizeWE;
                return;
            }
            if ( IsTop == true || IsBottom == true )
            {
                this.Cursor = Cursors.SizeNS;
                return;
            }
            // Away from every border band the cursor goes back to the one saved in the
            // constructor. winMouseMove uses that match to tell that no resize is in progress.
            this.Cursor = OrigCursor;
        }

        /// <summary>
        /// Resizes the window from the border that the current cursor marks. Only the SizeWE and
        /// SizeNS cursors lead to a change, so diagonal cursors resize nothing here.
        /// </summary>
        void DoMoveWindow( Point pDesk, Boolean IsLeft, Boolean IsTop, Boolean IsRight, Boolean IsBottom )
        {
            if ( StartPoint == pDesk )
            {
                if ( this.Cursor == Cursors.SizeWE )
                {
                    double w = StartPoint.X - pDesk.X;
                    if ( IsLeft == true )
                    {
                        // For the left edge, Left moves by the delta and Width grows by the same
                        // amount, so the right edge stays in place. For the right edge only Width
                        // changes.
                        Left -= w;
                        Width += w;
                    }
                    else
                    {
                        Width -= w;
                    }
                }
                else
                if ( this.Cursor == Cursors.SizeNS )
                {
                    // For the top edge, Top moves by the delta and Height grows by the same
                    // amount, so the bottom edge stays put. For the bottom edge only Height
                    // changes.
                    double h = StartPoint.Y - pDesk.Y;
                    if ( IsTop == true )
                    {
                        Top -= h;
                        Height += h;
                    }
                    else
                    {
                        Height -= h;
                    }
                }
            }
            // The stored point always moves to the current position, so each later call measures
            // its delta from the previous event rather than from where the drag began.
            StartPoint = pDesk;
        }

        private void winMouseMove( object sender, MouseEventArgs e )
        {
            if ( UseCustomInterface == true )
            {
                // Window-relative position, used only to decide which border band the pointer is
                // in.
                Point p = e.GetPosition( this );

                // Each band is 5 units wide and lies inside the window. With Width 800, X = 797
                // sets IsRight, while X = 794 or X = 800 does not.
                bool IsLeft = ( p.X < 5 );
                bool IsRight = ( this.Width - 5 < p.X && p.X < this.Width );
                bool IsTop = ( p.Y < 5 );
                bool IsBottom = ( this.Height - 5 < p.Y && p.Y < this.Height );

                // A drag resizes only when the button is down and a resize cursor is already
                // showing, which means the press began inside a border band.
                if ( e.LeftButton == MouseButtonState.Pressed && this.Cursor != OrigCursor )
                {
                    DoMoveWindow( e.GetPosition( null ), IsLeft, IsTop, IsRight, IsBottom );
                }
                else
                {
                    // Without a drag the cursor follows the bands and the reference point is
                    // reset, so the next drag starts its delta from here.
                    SetResizeWindowCursor( IsLeft, IsTop, IsRight, IsBottom );
                    StartPoint = e.GetPosition( null );
                }
            }
        }

        #endregion

        /// <summary>
        /// This callback is passed to the users control to be
        /// called when they are being printed.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="Titles"></param>
        /// <param name="grd"></param>
        public void PrintItem( object item, List<string> Titles, Grid grd )
        {
            // Handed to WindowPrint as a PrintItemDelegate. The work goes to whichever file set is
            // current at print time.
            FileSet.PrintItem( item, Titles, grd );
        }

        #region Header Titles
        
        /// <summary>
        /// Bit n of iMask enables the n-th submenu item, counting from bit 0. A mask of 3 enables
        /// the first two items, 7 the first three and 0x3f the first six; items past the highest
        /// set bit are disabled.
        /// </summary>
        private void SetupObjVarSubMenu( MenuItem mParent, int iMask)
        {
            int ixMask = 0x01;
            foreach ( MenuItem miTag in mParent.Items )
            {
                // ixMask walks one bit left per child, so the loop never reads more bits than
                // there are children.
                miTag.IsEnabled = ( ( ixMask & iMask ) != 0 );
                ixMask <<= 1;
            }
        }
        private void SetupContextMenu(ContextMenuEventArgs e, bool IsCrob, bool IsAna, bool IsDblBit, bool IsCounter, int iSObj, int iEObj )
        {
            // The control that was right-clicked owns the menu; each list view has its own
            // ContextMenu, so the enabled states set here apply only to that list.
            FrameworkElement t = (FrameworkElement)e.Source;
            ContextMenu m = t.ContextMenu;
            foreach ( object it in m.Items )
            {
                // Separators and other non-MenuItem entries are skipped before their Tag is read.
                if ( it.GetType() != typeof( MenuItem ) ) continue;
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_CROB" )
                {
                    ( (MenuItem)it ).IsEnabled = IsCrob;
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_OBJ_VAR_S" )
                {
                    // The variation submenus are filled on the first opening only;
                    // SetupMenuFromList does nothing once the parent has children. The mask then
                    // enables a prefix of those entries for the kind of point being shown.
                    SetupMenuFromList( it as MenuItem, UsefulGlobals.DNP3_VAR_1_2_3_4_5, MenuClickEditSetObjVarS );
                    SetupObjVarSubMenu( it as MenuItem, iSObj );
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_OBJ_VAR_E" )
                {
                    // Same pattern for the event variation submenu, using the caller's iEObj mask.
                    SetupMenuFromList( it as MenuItem, UsefulGlobals.DNP3_VAR_1_2_3_4_5_7, MenuClickEditSetObjVarE );
                    SetupObjVarSubMenu( it as MenuItem, iEObj );
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_INVERT" )
                {
                    ( (MenuItem)it ).IsEnabled = ( IsAna || IsDblBit || IsCounter )? false: true;
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_MULT" )
                {
                    ( (MenuItem)it ).IsEnabled = IsAna;
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_DEADBAND" )
                {
                    ( (MenuItem)it ).IsEnabled = ( IsAna || IsCounter ) ?  true: false;
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_PERCENT" )
                {
                    ( (MenuItem)it ).IsEnabled = IsAna;
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_CLASS_0" )
                {
                    ( (MenuItem)it ).IsEnabled = IsDnpV2;
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_OBJ_CMD_EVT_CLASS" )
                {
                    ( (MenuItem)it ).IsEnabled =  IsDnpV2 == false ? false :IsCrob;
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_OBJ_VAR_13" )
                {
                    ( (MenuItem)it ).IsEnabled = IsDnpV2 == false ? false : IsCrob;
                    // Mask 3 enables the first two entries of this submenu for every list; the
                    // parent item itself is usable only for command (CROB) points in a V2 DNP3
                    // set.
                    SetupMenuFromList( it as MenuItem, UsefulGlobals.DNP3_VAR_1_2, MenuClickEditSetObjVar13 );
                    SetupObjVarSubMenu( it as MenuItem, 3 );
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_OBJ_VAR_34" )
                {
                    ( (MenuItem)it ).IsEnabled = IsDnpV2 == false ? false : IsAna;
                    // Mask 7 enables the first three entries; the parent item is usable only for
                    // analog inputs in a V2 DNP3 set.
                    SetupMenuFromList( it as MenuItem, UsefulGlobals.DNP3_VAR_1_2_3, MenuClickEditSetObjVar34 );
                    SetupObjVarSubMenu( it as MenuItem, 7 );
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_FRZ_ENABLE" )
                {
                    ( (MenuItem)it ).IsEnabled = IsCounter;
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_OBJ_FRZ_EVT_CLASS" )
                {
                    ( (MenuItem)it ).IsEnabled = IsCounter;
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_OBJ_VAR_21" )
                {
                    ( (MenuItem)it ).IsEnabled = IsCounter;
                    // Mask 0x3f enables the first six entries; the parent item is enabled only on
                    // the counter list.
                    SetupMenuFromList( it as MenuItem, UsefulGlobals.DNP3_VAR_1_2_5_6_9_10, MenuClickEditSetObjVar21 );
                    SetupObjVarSubMenu( it as MenuItem, 0x3f);
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_OBJ_VAR_23" )
                {
                    ( (MenuItem)it ).IsEnabled = IsCounter;
                    // Mask 0x0f enables the first four entries; again the parent item is enabled
                    // only for counters.
                    SetupMenuFromList( it as MenuItem, UsefulGlobals.DNP3_VAR_1_2_5_6, MenuClickEditSetObjVar23 );
                    SetupObjVarSubMenu( it as MenuItem, 0x0f );
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_FRZ_CLASS_0" )
                {
                    ( (MenuItem)it ).IsEnabled = IsCounter;
                }
            }
        }

        private void openCtxMenuDnp3_BinOut( object sender, ContextMenuEventArgs e )
        {
            // Binary outputs: CROB commands allowed, and the masks of 3 enable the first two
            // static and the first two event variation entries.
            SetupContextMenu( e, true, false, false, false, 3, 3);
        }

        private void openCtxMenuDnp3_BinInp( object sender, ContextMenuEventArgs e )
        {
            // Binary inputs: no type flags set, so invert stays available; the first two static
            // and first three event variation entries are enabled.
            SetupContextMenu( e, false, false, false, false, 3, 7 );
        }

        private void openCtxMenuDnp3_AnaInp( object sender, ContextMenuEventArgs e )
        {
            // Analog inputs: multiplier, deadband and percent enabled, invert disabled; masks 0x1f
            // and 0x3f enable the first five static and first six event variation entries.
            SetupContextMenu( e, false, true, false, false, 0x1f, 0x3f );
        }

        private void openCtxMenuDnp3_BinDblInp( object sender, ContextMenuEventArgs e )
        {
            // Double-bit inputs: invert is disabled by the double-bit flag, with the same
            // variation masks as binary inputs.
            SetupContextMenu( e, false, false, true, false, 3, 7 );
        }

        private void openCtxMenuDnp3_Counter( object sender, ContextMenuEventArgs e )
        {
            // Counters: deadband and the freeze items enabled, invert disabled, with the same
            // variation masks as analog inputs.
            SetupContextMenu( e, false, false, false, true, 0x1f, 0x3f );
        }

        private void SetupContextMenuModbus( ContextMenuEventArgs e, bool IsFormated )
        {
            // Same Tag-matching walk as the DNP3 version, applied to the MODBUS list that raised
            // the event.
            FrameworkElement t = ( FrameworkElement )e.Source;
            ContextMenu m = t.ContextMenu;
            foreach ( object it in m.Items )
            {
                if ( it.GetType() != typeof( MenuItem ) ) continue;
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_FORMAT" )
                {
                    ( (MenuItem)it ).IsEnabled = IsFormated;
                    // The format submenu is filled once from the MODBUS formats list; its click
                    // handler writes the chosen index into InstIndex.
                    SetupMenuFromList( it as MenuItem, UsefulGlobals.MODBUS_IR_FORMATS, MenuClickEditModbusFormats );
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_MODBUS_MULT" )
                {
                    ( (MenuItem)it ).IsEnabled = IsFormated && IsModbusV2;
                }
            }
        }

        private void openCtxMenuModbus_Coils( object sender, ContextMenuEventArgs e )
        {
            // Coils and discrete inputs are passed false, so the format and multiplier items are
            // disabled for them.
            SetupContextMenuModbus( e, false );
        }

        private void openCtxMenuModbus_Inputs( object sender, ContextMenuEventArgs e )
        {
            SetupContextMenuModbus( e, false );
        }

        private void openCtxMenuModbus_InputRegs( object sender, ContextMenuEventArgs e )
        {
            // Input and holding registers are passed true. The multiplier item is enabled for them
            // only when the set is MODBUS V2.
            SetupContextMenuModbus( e, true );
        }

        private void openCtxMenuModbus_HoldingRegs( object sender, ContextMenuEventArgs e )
        {
            SetupContextMenuModbus( e, true );
        }

        /// <summary>
        /// Fills a submenu from Src the first time only; any existing child stops it, so the list
        /// and handler chosen at the first opening stay fixed.
        /// </summary>
        private void SetupMenuFromList( MenuItem miParent, IEnumerable<string> Src, HandleContextMenuMeasCmd101 Handler )
        {
            if ( miParent.Items.Count == 0 )
            {
                int Index = 0;
                foreach ( string it in Src )
                {
                    MenuItem mTag = new MenuItem();
                    // In a WPF header the character after an underscore becomes the access key, so
                    // the first character of each entry can be typed to choose it.
                    mTag.Header = "_" + it;
                    mTag.Click += new RoutedEventHandler( Handler );
                    // The Tag holds the entry's position in Src as an int. The click handlers
                    // unbox it and write that index, so choosing the third entry writes 2.
                    mTag.Tag = Index;
                    miParent.Items.Add( mTag );
                    Index++;
                }
            }
        }

        /// <summary>
        /// The measurement and command submenus are filled from the lists of the file set that is
        /// current when the menu first opens.
        /// </summary>
        private void SetupContextMenu101( ContextMenuEventArgs e )
        {
            FrameworkElement t = ( FrameworkElement )e.Source;
            ContextMenu m = t.ContextMenu;
            foreach ( object it in m.Items )
            {
                // Unlike the DNP3 and MODBUS walks, entries with a null Tag are also skipped here
                // before the Tag is compared.
                if ( ( it.GetType() != typeof( MenuItem ) ) || ( ( MenuItem )it ).Tag == null ) continue;
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_METER" )
                {
                    SetupMenuFromList( it as MenuItem, FileSet.MeasTypes, MenuClickEditMeas101 );
                }
                else
                if ( ( string )( (MenuItem)it ).Tag == "SET_SEL_COMMAND" )
                {
                    SetupMenuFromList( it as MenuItem, FileSet.CmdTypes, MenuClickEditCmd101 );
                }
            }
        }

        private void openCtxMenu101( object sender, ContextMenuEventArgs e )
        {
            SetupContextMenu101( e );
        }
        #endregion

        #region Help Menu
        /// <summary>
        /// Opens the help file at the page for the selected protocol tab. With the tab control
        /// hidden, or no matching tab selected, Uri stays null and the help opens without a page.
        /// </summary>
        private void MainWinHelp( object sender, ExecutedRoutedEventArgs e )
        {
            string Uri = null;
            // The "::/name.htm" strings name pages inside the compiled help file given by
            // HelpFile.
            if ( tabctrlProtocols.Visibility == System.Windows.Visibility.Visible )
            {
                if ( TabDNP3.IsSelected == true )
                {
                    Uri = "::/dnp3definitions.htm";
                }
                else
                if ( TabIEC101.IsSelected == true )
                {
                    Uri = "::/iec60870_5_101.htm";
                }
                else
                if ( TabIEC103.IsSelected == true )
                {
                    Uri = "::/iec60870_5_103.htm";
                }
                else
                if ( TabMODBUS.IsSelected == true )
                {
                    Uri = "::/modbus.htm";
                }
            }
            // HelpFile is built from the exe folder, so the guide must sit in a "User Guide"
            // folder beside the executable.
            HelpHelper.ShowHelp( this.HelpFile, Uri );
        }
        #endregion

        #region Sort Sections

        /// <summary>
        /// Do the sort
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="lv"></param>
        /// <param name="_lastHeaderClicked"></param>
        /// <param name="_lastDirection"></param>
        /// <param name="Def"></param>
        private void DoSort( object sender, RoutedEventArgs e, ListView lv,
            ref GridViewColumnHeader _lastHeaderClicked, ref ListSortDirection _lastDirection, string Def )
        {
            // The header's Tag names the property to sort on. The ref arguments carry each list's
            // own last header and direction, so lists sort independently.
            GridViewColumnHeader gh = sender as GridViewColumnHeader;
            string Tag = gh.Tag as string;
            ListSortDirection dir = ListSortDirection.Ascending;

            // The padding header fills the space to the right of the last column and has no column
            // to sort, so clicks on it are ignored.
            if ( gh != null && gh.Role != GridViewColumnHeaderRole.Padding )
            {
                // A different header always starts ascending, and repeated clicks on the same
                // header flip the direction: first click ascending, second descending, third
                // ascending.
                if ( gh != _lastHeaderClicked )
                {
                    dir = ListSortDirection.Ascending;
                }
                else
                {
                    if ( _lastDirection == ListSortDirection.Ascending )
                    {
                        dir = ListSortDirection.Descending;
                    }
                    else
                    {
                        dir = ListSortDirection.Ascending;
                    }
                }

                // The sort keys are cleared first, so only the clicked column and the tie-break
                // key apply.
                lv.Items.SortDescriptions.Clear();
                lv.Items.SortDescriptions.Add( new SortDescription( Tag, dir ) );
                // Def is a secondary key that orders rows with equal values in the clicked column.
                // It uses the same direction, so a descending sort also reverses the tie order.
                lv.Items.SortDescriptions.Add( new SortDescription( Def, dir ) );

                if ( dir == ListSortDirection.Ascending )
                {
                    // The arrow is shown by swapping the column's header template for one of two
                    // resources that must be defined in this window's XAML.
                    gh.Column.HeaderTemplate = Resources[ "HeaderTemplateArrowUp" ] as DataTemplate;
                }
                else
                {
                    gh.Column.HeaderTemplate = Resources[ "HeaderTemplateArrowDown" ] as DataTemplate;
                }

                // Remove arrow from previously sorted header  
                if ( _lastHeaderClicked != null && _lastHeaderClicked != gh )
                {
                    // Only the previous column loses its arrow; clicking the same header again
                    // just swaps its template.
                    _lastHeaderClicked.Column.HeaderTemplate = null;
                }

                _lastHeaderClicked = gh;
                _lastDirection = dir;
            }
        }

        /// <summary>
        /// Last header clicked in each list; null until that list is first sorted.
        /// </summary>
        GridViewColumnHeader _lastHeaderClickedBinOut;
        GridViewColumnHeader _lastHeaderClickedBinInp;
        GridViewColumnHeader _lastHeaderClickedAnaInp;
        GridViewColumnHeader _lastHeaderClickedBinDblInp;
        GridViewColumnHeader _lastHeaderClickedCounter;
        GridViewColumnHeader _lastHeaderClicked103;
        GridViewColumnHeader _lastHeaderClickedModbusCoils;
        GridViewColumnHeader _lastHeaderClickedModbusInputs;
        GridViewColumnHeader _lastHeaderClickedModbusInputRegisters;
        GridViewColumnHeader _lastHeaderClickedModbusHoldingRegisters;
        GridViewColumnHeader _lastHeaderClicked101;

        /// <summary>
        /// Each field starts at Ascending, the enum's default, but DoSort only reads it after the
        /// same header is clicked a second time.
        /// </summary>
        ListSortDirection _lastDirectionBinOut;
        ListSortDirection _lastDirectionBinInp;
        ListSortDirection _lastDirectionAnaInp;
        ListSortDirection _lastDirectionBinDblInp;
        ListSortDirection _lastDirectionCounter;
        ListSortDirection _lastDirection103;
        ListSortDirection _lastDirectionModbusCoils;
        ListSortDirection _lastDirectionModbusInputs;
        ListSortDirection _lastDirectionModbusInputRegisters;
        ListSortDirection _lastDirectionModbusHoldingRegisters;
        ListSortDirection _lastDirection101;


        private void SortClickBinOutDnp3( object sender, RoutedEventArgs e )
        {
            // The DNP3 lists break ties on PointNum.
            DoSort( sender, e, listview_dnp3BinOut, ref _lastHeaderClickedBinOut, ref _lastDirectionBinOut, "PointNum" );
        }

        private void SortClickBinInpDnp3( object sender, RoutedEventArgs e )
        {
            DoSort( sender, e, listview_dnp3BinInp, ref _lastHeaderClickedBinInp, ref _lastDirectionBinInp, "PointNum" );
        }

        private void SortClickAnaInpDnp3( object sender, RoutedEventArgs e )
        {
            DoSort( sender, e, listview_dnp3AnaInp, ref _lastHeaderClickedAnaInp, ref _lastDirectionAnaInp, "PointNum" );
        }

        private void SortClickBinDblInpDnp3( object sender, RoutedEventArgs e )
        {
            DoSort( sender, e, listview_dnp3DblBinInp, ref _lastHeaderClickedBinDblInp, ref _lastDirectionBinDblInp, "PointNum" );
        }

        private void SortClickCounterDnp3( object sender, RoutedEventArgs e )
        {
            DoSort( sender, e, listview_dnp3Countr, ref _lastHeaderClickedCounter, ref _lastDirectionCounter, "PointNum" );
        }

        private void SortClickIec103( object sender, RoutedEventArgs e )
        {
            // The IEC 60870-5-103 events break ties on FUN_INF.
            DoSort( sender, e, listview_i103_events, ref _lastHeaderClicked103, ref _lastDirection103, "FUN_INF" );
        }

        private void SortClickModbusCoils( object sender, RoutedEventArgs e )
        {
            // The MODBUS lists break ties on Address.
            DoSort( sender, e, listview_modbus_coils, ref _lastHeaderClickedModbusCoils, ref _lastDirectionModbusCoils, "Address" );
        }

        private void SortClickModbusInputs( object sender, RoutedEventArgs e )
        {
            DoSort( sender, e, listview_modbus_inputs, ref _lastHeaderClickedModbusInputs, ref _lastDirectionModbusInputs, "Address" );
        }
        private void SortClickModbusInputRegisters( object sender, RoutedEventArgs e )
        {
            DoSort( sender, e, listview_modbus_input_registers, ref _lastHeaderClickedModbusInputRegisters, ref _lastDirectionModbusInputRegisters, "Address" );
        }

        private void SortClickModbusHoldingRegisters( object sender, RoutedEventArgs e )
        {
            DoSort( sender, e, listview_modbus_holding_registers, ref _lastHeaderClickedModbusHoldingRegisters, ref _lastDirectionModbusHoldingRegisters, "Address" );
        }

        private void SortClickIec101( object sender, RoutedEventArgs e )
        {
            // The IEC 60870-5-101 list breaks ties on IOA.
            DoSort( sender, e, listview_i101_events, ref _lastHeaderClicked101, ref _lastDirection101, "IOA" );
        }
        #endregion

        private void TabIEC103_Loaded( object sender, RoutedEventArgs e )
        {
            // Unboxing throws if "HideCytenoText" was not set at start-up. Loaded can fire again
            // when the tab is shown later; after the first removal FirstOrDefault finds nothing
            // and the handler does nothing.
            if ( ( bool )( System.Windows.Application.Current.Properties[ "HideCytenoText" ] ) == true )
            {
                // Hide the CytenoText column

                GridView gv = listview_i103_events.View as GridView;
                // Each column's header is cast to GridViewColumnHeader and matched on its Tag, so
                // every column in this list needs such a header with a non-null Tag.
                GridViewColumn Column = gv.Columns.FirstOrDefault(
                    x => ( ( GridViewColumnHeader )x.Header ).Tag.ToString() == "CytenoText" );

                if ( Column != null )
                {
                    gv.Columns.Remove( Column );
                }
            }
        }

        /// <summary>
        /// Open the comm project file
        /// </summary>
        /// <param name="FileName"></param>
        private void OpenProjectFile( string FileName )
        {
            // Create a session folder before we import
            if ( CreateSessionFolder( out string df ) == true )
                if ( ProjectFile.OpenProjectToSession( df, FileName ) == true )
                {
                    // The name is cleared here and left for the caller to set. A template then
                    // stays unnamed, while Open and start-up assign the chosen path afterwards.
                    ProjectFileName = string.Empty;
                    OpenFiles( df );
                }
        }

        /// <summary>
        /// Handles the File New command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickFileNew( object sender, RoutedEventArgs e )
        {
            // Show the select template dialog
            if ( System.IO.Directory.Exists( ExeFolder + "\\Templates" ) )
            {
                // Centre of the main window, passed so the dialog can place itself over it; the
                // same calculation is used for every dialog below.
                double lw = this.Left + this.Width / 2;
                double ltop = this.Top + this.Height / 2;

                // The dialog lists .rpdc templates from the Templates folder beside the
                // executable.
                NewProjectWindow Dlg = new NewProjectWindow( "New Project File",
                    ExeFolder + "\\Templates", "*.rpdc", lw, ltop, HelpFile );
                Dlg.Owner = this;
                if ( Dlg.ShowDialog() == true )
                {
                    // Give the user a chance to save the current session, set to cancel on failure
                    if ( false == SaveCurrentProjectCancelled() )
                    {
                        // A template opens like a project but without a name, so the first Save
                        // goes to Save As and the template file itself is not overwritten.
                        OpenProjectFile( Dlg.FileName );
                    }
                }
            }
            else
            {
                System.Windows.MessageBox.Show( "No Templates Folder Available", "Error", 
                    MessageBoxButton.OK, MessageBoxImage.Exclamation );
            }
        }

        /// <summary>
        /// Handles the File Open command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickFileOpen( object sender, RoutedEventArgs e )
        {
            // Show dialog box to select a file
            OpenFileDialog Dlg = new OpenFileDialog();
            // Only .rpdc project files are offered.
            Dlg.Filter = "Comms Files (*.rpdc)|*.rpdc";
            Dlg.Title = "Open Communication Project Files";

            Nullable<bool> result = Dlg.ShowDialog();
            if ( result == true )
            {
                // Give the user a chance to save the current session, set to cancel on failure
                if ( false == SaveCurrentProjectCancelled() )
                {
                    // Snapshot of the session before opening. OpenFiles replaces the session only
                    // when the new set has files, and the check below relies on that.
                    string OldSession = SessionFolder;
                    OpenProjectFile( Dlg.FileName );
                    // This must follow OpenProjectFile, which clears the name. The name is taken
                    // only when a new session was loaded.
                    if ( SessionFolder != OldSession )
                        ProjectFileName = Dlg.FileName;
                }
            }
        }

        /// <summary>
        /// Handles the File Import command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickFileImport( object sender, RoutedEventArgs e )
        {
            // Show dialog box to select a file
            OpenFileDialog Dlg = new OpenFileDialog();
            // Several files can be picked; the filter suggests DNP3 files but "All Files" lets any
            // files through, and OpenFiles decides which it can use.
            Dlg.Filter = "DNP3 Files (*.2.dnp3)|*.2.dnp3|All Files (*.*)|*.*";
            Dlg.Title = "Import Files";
            Dlg.Multiselect = true;

            string folder;
            Nullable<bool> result = Dlg.ShowDialog();
            if ( result == true )
            {
                // Give the user a chance to save the current session
                if ( true == SaveCurrentProjectCancelled() )
                {
                    // A cancelled save prompt stops the import before any folder is created.
                    return;
                }

                // Create a session folder before we import
                if ( false == CreateSessionFolder( out folder ) )
                {
                    return;
                }

                foreach ( string s in Dlg.FileNames )
                {
                    // Each file is copied under its own name directly into the new session folder,
                    // so the originals are never edited.
                    File.Copy( s, folder + "\\" + System.IO.Path.GetFileName( s ) );
                }

                // An import has no project name, so its first save asks for one.
                ProjectFileName = string.Empty;
                OpenFiles( folder );
            }
        }

        /// <summary>
        /// Open the project file
        /// </summary>
        /// <param name="FromFolder">The folder to open the files from</param>
        private void OpenFiles( string FromFolder )
        {
            // Stays true until the first protocol found is selected; the checks run in the order
            // DNP3, 103, MODBUS, 101, so that order decides the tab selected on load.
            Boolean IsDefault = true;

            // Now reload the form
            PrinoroFileSet fs = new PrinoroFileSet( FromFolder );

            // The tab control is shown only when at least one usable file was found.
            if ( fs.Count > 0)
            {
                tabctrlProtocols.Visibility = Visibility.Visible;
            }

            // Disable the tabs
            DisableControlTabs();

            if ( fs.HasDnp3 == true )
            {
                // DNP3 and IEC 60870-5-101 also need an advanced settings file in the session
                // folder. A missing one is copied from the copy beside the executable, so
                // File.Copy throws if that source is missing too.
                string fDefault = System.IO.Path.Combine( FromFolder, UsefulGlobals.advNameDnp3 );
                if ( System.IO.File.Exists( fDefault ) == false )
                {
                    string fFrom = System.IO.Path.Combine( this.ExeFolder, UsefulGlobals.advNameDnp3 );
                    System.IO.File.Copy( fFrom, fDefault );
                    // FileAttributes.Normal clears attributes such as read-only that the copy may
                    // carry from the install folder, so the advanced settings can be saved later.
                    System.IO.File.SetAttributes(fDefault, FileAttributes.Normal );
                }
                // Enable the DNP3 controls
                TabDNP3.IsEnabled = true;
                TabDNP3.IsSelected = IsDefault;
                IsDefault = false;
                // Hidden keeps the space of the double-bit and counter sub-tabs but hides them
                // when the set has no such points.
                TabDnpDblInputs.Visibility = ( fs.HasDnpDoubleBits ) ? Visibility.Visible : Visibility.Hidden;
                TabDnpCounters.Visibility = ( fs.HasDnpCounters ) ? Visibility.Visible : Visibility.Hidden;
            }

            if ( fs.Has103 == true )
            {
                // Enable the 103 controls
                TabIEC103.IsEnabled = true;
                TabIEC103.IsSelected = IsDefault;
                IsDefault = false;
            }

            if ( fs.HasModbus == true )
            {
                // Enable the MODBUS controls
                TabMODBUS.IsEnabled = true;
                TabMODBUS.IsSelected = IsDefault;
                IsDefault = false;
            }

            if ( fs.Has101 == true )
            {
                string fDefault = System.IO.Path.Combine( FromFolder, UsefulGlobals.advNameI101 );
                if ( System.IO.File.Exists( fDefault ) == false )
                {
                    string fFrom = System.IO.Path.Combine( this.ExeFolder, UsefulGlobals.advNameI101 );
                    System.IO.File.Copy( fFrom, fDefault );
                    System.IO.File.SetAttributes( fDefault, FileAttributes.Normal );
                }
                // Enable the 101 controls
                TabIEC101.IsEnabled = true;
                TabIEC101.IsSelected = IsDefault;
                IsDefault = false;
            }

            // Every list is bound to the new set, whichever protocols it has, so no list keeps
            // rows from the previous set.
            listview_dnp3BinOut.ItemsSource = fs.dnp3BinOut;
            listview_dnp3BinInp.ItemsSource = fs.dnp3BinInp;
            listview_dnp3AnaInp.ItemsSource = fs.dnp3AnaInp;
            listview_dnp3DblBinInp.ItemsSource = fs.dnp3DblInp;
            listview_dnp3Countr.ItemsSource = fs.dnp3Countr;
            listview_i103_events.ItemsSource = fs.i103events;
            listview_modbus_coils.ItemsSource = fs.modbusCoils;
            listview_modbus_inputs.ItemsSource = fs.modbusInputs;
            listview_modbus_input_registers.ItemsSource = fs.modbusInputRegs;
            listview_modbus_holding_registers.ItemsSource = fs.modbusHoldingRegs;
            listview_i101_events.ItemsSource = fs.i101events;

            // Resize the table columns
            AutoSizeGridViewColumns( this.listview_dnp3BinOut, new double[]
            {
                double.NaN,
                180,
                50,
                100,
                double.NaN,
                double.NaN,
                double.NaN,
                150,
                50,
                100,
                100
            });

            // As for the binary output list above, each array gives widths in column order: a
            // number fixes the width and double.NaN sizes the column to its content. An array
            // needs at least as many entries as the list has columns, or AutoSizeGridViewColumns
            // throws.
            AutoSizeGridViewColumns( this.listview_dnp3BinInp, new double[]
            {
                double.NaN,
                180,
                50,
                100,
                double.NaN,
                double.NaN,
                double.NaN,
                50
            });

            AutoSizeGridViewColumns( this.listview_dnp3AnaInp, new double[]
            {
                double.NaN,
                180,
                50,
                100,
                double.NaN,
                double.NaN,
                75,
                75,
                double.NaN,
                50,
                100
            });

            AutoSizeGridViewColumns( this.listview_dnp3DblBinInp, new double[]
            {
                double.NaN,
                180,
                50,
                100,
                double.NaN,
                double.NaN,
                double.NaN,
                50
            });

            AutoSizeGridViewColumns( this.listview_dnp3Countr, new double[]
            {
                double.NaN,
                180,
                50,
                100,
                double.NaN,
                double.NaN,
                75,
                75,
                double.NaN,
                double.NaN,
                100,
                double.NaN,
                double.NaN,
                75
            });

            // The fifth column of the IEC 60870-5-103 list is fixed at 300; this array also covers
            // the case where TabIEC103_Loaded later removes the CytenoText column.
            AutoSizeGridViewColumns( this.listview_i103_events, new double[]
            {
                double.NaN,
                180,
                50,
                50,
                300,
            });

            AutoSizeGridViewColumns( this.listview_modbus_coils, new double[]
            {
                double.NaN,
                180,
                100
            });

            AutoSizeGridViewColumns( this.listview_modbus_inputs, new double[]
            {
                double.NaN,
                180,
                100
            });

            AutoSizeGridViewColumns( this.listview_modbus_input_registers, new double[]
            {
                double.NaN,
                180,
                100,
                150,
                100
            });

            AutoSizeGridViewColumns( this.listview_modbus_holding_registers, new double[]
            {
                double.NaN,
                180,
                100,
                150,
                100
            });

            AutoSizeGridViewColumns( this.listview_i101_events, new double[]
            {
                double.NaN,
                180,
                50,
                80,
                75,
                150,
                double.NaN,
                double.NaN,
                75,
                75,
                double.NaN,
            });

            // Clear the has changed flag
            fs.ClearHasChanged();

            // An empty set is reported and not committed: the session folder and FileSet keep
            // their previous values.
            if ( fs.Count <= 0 )
            {
                MessageBox.Show( "No compatible files found", "Error", 
                    System.Windows.MessageBoxButton.OK, MessageBoxImage.Exclamation );
            }
            else
            {
                // The folder becomes the session for saving, printing and advanced settings, and
                // the set becomes the one the menus and bindings see.
                _SessionFolder = FromFolder;
                FileSet = fs;
            }
        }

        /// <summary>
        /// Applies widths by position to a list that uses a GridView. Lists with any other view are
        /// left alone.
        /// </summary>
        void AutoSizeGridViewColumns( ListView lv, double[] dWidths )
        {
            GridView gridView = lv.View as GridView;
            if ( gridView != null )
            {
                int Idx = 0;
                foreach ( GridViewColumn gvc in gridView.Columns )
                {
                    // if the length stored is really narrow then assume it was manually set
                    // using the GridViewColumnHeader.Width. If we use that as the length
                    // astriks breaks.
                    gvc.Width = dWidths[ Idx++ ];
                    // A column set to NaN is first given its current width and then NaN again.
                    // Assigning NaN to a width that is already NaN changes nothing, while this
                    // real change makes WPF size the column to its content again.
                    if ( double.IsNaN( gvc.Width ) == true )
                    {
                        // The column width is not set, set it to the auto size
                        gvc.Width = gvc.ActualWidth;
                        gvc.Width = double.NaN;
                    }
                }
            }
        }

        /// <summary>
        /// Delete the oldest session folders, keeping iHistory of them
        /// </summary>
        /// <param name="Folder"></param>
        /// <param name="iHistory"></param>
        private void DoCacheCleanUp( string Folder, int iHistory )
        {
            // Get a list of directories in the base option file folder that we can clean up
            List<string> Flds = new List<string>( System.IO.Directory.GetDirectories( Folder ) );
            // Names are the 14-digit timestamps from CreateSessionFolder, so a plain string sort
            // puts the oldest first.
            Flds.Sort();
            // Only the newest iHistory folders are kept. The constructor passes 0, so every
            // session folder left from earlier runs is deleted at start-up.
            while ( Flds.Count > iHistory )
            {
                // The recursive delete also removes every file inside; a folder that is locked or
                // in use makes Delete throw, which the constructor reports.
                System.IO.Directory.Delete( Flds[ 0 ], true );
                Flds.RemoveAt( 0 );
            }
        }

        /// <summary>
        /// Give the user a chance to save the current project set if they have changed it
        /// </summary>
        /// <returns>True if cancel, False otherwise</returns>
        private Boolean SaveBeforeSendingCancelled()
        {
            // No sense saving if empty is we opened it assuming we created it
            if ( ( null != FileSet ) && ( 0 != FileSet.Count ) )
            {
                // Always write the files to disk, we can issue a warning    
                if ( false == FileSet.WriteFileSet( ManagerMode ) )
                {
                    // Sending writes the files without asking. Only a failed write stops the send;
                    // a null or empty set is not written and does not stop it.
                    return true;
                }
            }

            // Assume no cancel done
            return false;
        }

        /// <summary>
        /// Give the user a chance to save the current info set if they have changed it
        /// </summary>
        /// <returns>True if cancel, False otherwise</returns>
        private Boolean SaveCurrentProjectCancelled()
        {
            // Returns true when the caller must abort. With no set, an empty set or no changes,
            // nothing is asked and the caller goes on.
            Boolean IsCancelled = false;
            // Cleared first so that only a save made during this prompt can count as done.
            _SaveDone = false;
            // No sense saving if empty is we opened it assuming we created it
            if ( ( null != FileSet ) && ( 0 != FileSet.Count ) && FileSet.HasChanged() )
            {
                // Yes saves, No discards the changes and lets the caller go on, and Cancel aborts.
                MessageBoxResult result = MessageBox.Show( "Save changes?", "Save Changes?", MessageBoxButton.YesNoCancel, MessageBoxImage.Question );
                if ( MessageBoxResult.Yes == result )
                {
                    // After Yes, the caller continues only if HandleSave completed the save;
                    // otherwise this counts as a cancel.
                    HandleSave();
                    // If the save fails, or its Save As dialog is closed without a name, _SaveDone
                    // stays false and this counts as a cancel.
                    IsCancelled = !_SaveDone;
                }
                else
                if ( MessageBoxResult.Cancel == result )
                {
                    IsCancelled = true;
                }
            }
            return IsCancelled;
        }

        /// <summary>
        /// Set by DoSave when the last save completed
        /// </summary>
        private Boolean _SaveDone = false;

        /// <summary>
        /// Disable all protocol UI
        /// </summary>
        private void DisableControlTabs()
        {
            // Disable all the tabs
            TabDNP3.IsEnabled = false;
            TabIEC101.IsEnabled = false;
            TabIEC103.IsEnabled = false;
            TabMODBUS.IsEnabled = false;
        }

        /// <summary>
        /// Save the currently open project to a comms file
        /// </summary>
        /// <param name="FileName"></param>
        private void DoSave( string FileName )
        {
            // Always write the files to disk
            if ( FileSet.WriteFileSet( ManagerMode ) )
            {
                // With no file name, as in manager mode, writing the session files is the whole
                // save. With a name, the save counts as done only once the project file is written
                // too.
                _SaveDone = string.IsNullOrEmpty( FileName );
                // Avoid null reference warning
                if ( FileName == null )
                    return;

                // An empty name is handled like null, so only the session files are written.
                if ( FileName.Length == 0 )
                    return;

                // Now save it as a project file
                if ( ProjectFile.SaveSessionToProject( SessionFolder, FileName ) == true )
                {
                    // The project name is set only after packing succeeds, so a failed Save As
                    // keeps the old name and title.
                    ProjectFileName = FileName;
                    _SaveDone = true;
                }
            }
        }

        /// <summary>
        /// Save the currently open project to a comms file
        /// </summary>
        private void DoSaveAs()
        {
            // Show dialog box to select a file
            SaveFileDialog Dlg = new SaveFileDialog();
            // The dialog asks for the project file to write; closing it without a name leaves
            // nothing saved and _SaveDone unchanged.
            Dlg.Filter = "Comms Files (*.rpdc)|*.rpdc";
            Dlg.Title = "Save Communication Project Files";

            Nullable<bool> result = Dlg.ShowDialog();
            if ( result == true )
            {
                DoSave( Dlg.FileName );
            }
        }

        /// <summary>
        /// Determine what we need to save to the project file
        /// </summary>
        private void HandleSave()
        {
            // Manager mode never asks for a file name and writes back into the working folder.
            // Otherwise a null or empty name leads to Save As.
            if ( ManagerMode == true )
            {
                DoSave( null );
            }
            else
            {
                if ( ProjectFileName == null )
                {
                    // Show a dialog to get a filname for this project
                    DoSaveAs();
                    return;
                }
                else
                {
                    if ( String.Empty == ProjectFileName )
                    {
                        // Show a dialog to get a filname for this project
                        DoSaveAs();
                        return;
                    }
                    else
                    {
                        // Write to the project file name
                        DoSave( ProjectFileName );
                    }
                }
            }
        }

        /// <summary>
        /// Save the current session handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickFileSave( object sender, RoutedEventArgs e )
        {
            HandleSave();
        }

        /// <summary>
        /// Handles the Save As menuting option
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickFileSaveAs( object sender, RoutedEventArgs e )
        {
            DoSaveAs();
        }

        /// <summary>
        /// Get the titles from the sport column and replace the control type header
        /// column with only the bondings of the actual header
        /// </summary>
        /// <param name="gvcc"></param>
        /// <returns></returns>
        private List<string> GetTitles( GridViewColumnCollection gvcc )
        {
            List<string> Titles = new List<string>();
            foreach ( GridViewColumn c in gvcc )
            {
                // A plain string header passes through unchanged. A header control stringifies as
                // its type name, a colon and its content:
                // "System.Windows.Controls.GridViewColumnHeader: Point" loses the type name and
                // the colon and, once trimmed, becomes "Point".
                string old = c.Header.ToString();
                string tp = c.Header.GetType().ToString();
                if ( old.StartsWith( tp ) == true )
                {
                    old = old.Substring( tp.Length );
                    if ( old.StartsWith( ":" ) == true )
                        old = old.Substring( 1 );

                    old = old.Trim();
                }
                Titles.Add( old);
            }
            return Titles;
        }

        /// <summary>
        /// Show the print dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
	    private void MenuClickFilePrint( object sender, RoutedEventArgs e )
        {
            // Get the titles from the sport column and replace the control type header column with only the bondings of the actual header
            List<string> apBinOut = GetTitles( ( this.listview_dnp3BinOut.View as GridView ).Columns );
            List<string> apBinInp = GetTitles( ( this.listview_dnp3BinInp.View as GridView ).Columns );
            List<string> apAnaInp = GetTitles( ( this.listview_dnp3AnaInp.View as GridView ).Columns );
            List<string> apBinDblInp = GetTitles( ( this.listview_dnp3DblBinInp.View as GridView ).Columns );
            List<string> apCntInp = GetTitles( ( this.listview_dnp3Countr.View as GridView ).Columns );
            List<string> api103 = GetTitles( ( this.listview_i103_events.View as GridView ).Columns );
            List<string> apModbusCoils = GetTitles( ( this.listview_modbus_coils.View as GridView ).Columns );
            List<string> apModbusInputs = GetTitles( ( this.listview_modbus_inputs.View as GridView ).Columns );
            List<string> apModbusInputRegisters = GetTitles( ( this.listview_modbus_input_registers.View as GridView ).Columns );
            List<string> apModbusHoldingRegisters = GetTitles( ( this.listview_modbus_holding_registers.View as GridView ).Columns );
            List<string> api101 = GetTitles( ( this.listview_i101_events.View as GridView ).Columns );

            // The titles removed here must match the header texts exactly; Remove takes out the
            // first match and does nothing when a title is absent.
            if ( IsDnpV2 == false )
            {
                // Room for DNP V2 types
                apBinDblInp.Clear();
                // With the lists cleared, the double-bit and counter tables have no columns to
                // print.
                apCntInp.Clear();

                // Remove the DNP V2 only columns
                apBinOut.Remove( "Class 0" );
                apBinOut.Remove( "Obj13 Class" );
                apBinOut.Remove( "Obj13.Var" );

                apBinInp.Remove( "Class 0" );
                apAnaInp.Remove( "Class 0" );
                apAnaInp.Remove( "Obj34.Var" );
            }

            if ( IsModbusV2 == false )
            {
                // The multiplier column exists only in MODBUS V2 sets.
                apModbusInputRegisters.Remove( "Multiplier" );
                apModbusHoldingRegisters.Remove( "Multiplier" );
            }


            // The two File.Exists flags tell the print dialog whether the DNP3 and IEC 60870-5-101
            // advanced settings files are in the session folder.
            WindowPrint dlg = new WindowPrint( _PrintDialog, FileSet, File.Exists( SessionFolder + "\\" + UsefulGlobals.advNameDnp3 ), File.Exists( SessionFolder + "\\" + UsefulGlobals.advNameI101 ),
                apBinOut, apBinInp, apAnaInp, apBinDblInp, apCntInp, api103, 
                apModbusCoils, apModbusInputs, apModbusInputRegisters, apModbusHoldingRegisters, api101, 
                new PrintItemDelegate( PrintItem ), HelpFile );
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                // Printing happens only after the dialog is closed with OK.
                dlg.DoPrint();
            }
        }


        /// <summary>
        /// Setting e.Cancel keeps the window open when the save prompt is cancelled or the save
        /// does not complete.
        /// </summary>
        private void winClosing( object sender, CancelEventArgs e )
        {
            // Check that the user doesn't want to save the current project
            if ( true == SaveCurrentProjectCancelled() )
            {
                // Cancelling the event
                e.Cancel = true;
            }
        }

        private void MenuClickFileExit( object sender, RoutedEventArgs e )
        {
            // Close raises Closing, so exiting goes through the same save prompt as the window's
            // close button.
            Close();
        }

        #region Edit Menu/ToolBar
        private void MenuClickEditUndo( object sender, RoutedEventArgs e )
        {

        }

        /// <summary>
        /// The selected protocol tab holds an inner TabControl whose selected tab holds the
        /// ListView, and every helper below follows that same two-level path to find the visible
        /// list.
        /// </summary>
        private void DoSelectAll( bool IsSelect )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( IsSelect == true )
            {
                lv.SelectAll();
            }
            else
            {
                lv.UnselectAll();
            }
        }

        /// <summary>
        /// Sets IsEnabled on every row in the visible list, selected or not.
        /// </summary>
        private void DoEnableAll( bool IsEnable )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( lv.ItemsSource != null )
            {
                // The foreach casts each row to LineBlankComment, so every list bound through
                // OpenFiles must hold that type or a subtype.
                foreach ( LineBlankComment p in lv.ItemsSource )
                {
                    p.IsEnabled = IsEnable;
                }
            }
        }

        /// <summary>
        /// Sets one named property on each selected DNP3 row through reflection; no rows selected
        /// means nothing changes.
        /// </summary>
        private void DoSetContextObjDnp3( string PropertyToSet, object Value )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( lv.SelectedItems != null )
            {
                foreach ( LineDnp p in lv.SelectedItems )
                {
                    // Value must already have the property's type, such as a bool for IsEnabled or
                    // an int index for DefVar, because SetValue does not convert between types.
                    p.GetType().GetProperty( PropertyToSet ).SetValue( p, Value, null );
                }
            }
        }
        #region Select
        private void MenuClickEditSelectAll( object sender, RoutedEventArgs e )
        {
            DoSelectAll( true );
        }

        private void MenuClickEditSelectNone( object sender, RoutedEventArgs e )
        {
            DoSelectAll( false );
        }
        #endregion
        #region Enable
        private void MenuClickEditEnableAll( object sender, RoutedEventArgs e )
        {
            DoEnableAll( true );
        }

        private void MenuClickEditEnableNone( object sender, RoutedEventArgs e )
        {
            DoEnableAll( false );
        }

        private void MenuClickEditEnableSelected( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsEnabled", true );
        }

        private void MenuClickEditDisableSelected( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsEnabled", false );
        }
        #endregion
        #region To Set
        /// <summary>
        /// Writes the same class bit mask to every selected row, replacing the row's previous
        /// classes.
        /// </summary>
        private void DoSetClass( int Value )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( lv.SelectedItems != null )
            {
                foreach ( LineDnp p in lv.SelectedItems )
                {
                    p.Class.BitMask = Value;
                }
            }
        }

        private void MenuClickEditSetClass( object sender, RoutedEventArgs e )
        {
            // LIST mode offers the DNP3 class names; the result comes back in iValue and is used
            // as a bit mask.
            WindowContextInput dlg = new WindowContextInput( "Class", 
                WindowContextInput.EditorMode.LIST, UsefulGlobals.DNP3_Classes, 
                0, 0, HelpFile, "::/ContextDnp3SetClass.htm" );
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                DoSetClass( dlg.iValue );
            }
        }

        private void MenuClickEditSetObjVarS( object sender, RoutedEventArgs e )
        {
            // The submenu Tag is the index set by SetupMenuFromList, so the chosen entry's
            // position becomes DefVar.
            DoSetContextObjDnp3( "DefVar", (int)((MenuItem)e.Source).Tag );
        }

        private void MenuClickEditSetObjVarE( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "EventDefVar", (int)((MenuItem)e.Source).Tag );
        }

        private void MenuClickEditSetObjVar13( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "CmdEvtDefVar", (int)((MenuItem)e.Source).Tag );
        }

        private void MenuClickEditSetObjVar21( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "FzDefVar", (int)((MenuItem)e.Source).Tag );
        }

        private void MenuClickEditSetObjVar23( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "FzEventDefVar", (int)((MenuItem)e.Source).Tag );
        }

        private void MenuClickEditSetObjVar34( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "AnaInpDeadBandEventDefVar", (int)((MenuItem)e.Source).Tag );
        }
        #endregion
        #region Enable or Disable
        private void MenuClickEditSetInvert( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsInvert", true );
        }

        private void MenuClickEditClearInvert( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsInvert", false );
        }

        private void MenuClickEditSetIsPercent( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsPercent", true );
        }

        private void MenuClickEditClearIsPercent( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsPercent", false );
        }
        #endregion
        #region CROB
        /// <summary>
        /// The chosen CROB bits are limited to those the row allows.
        /// </summary>
        private void DoSetCROB( int Value )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( lv.SelectedItems != null )
            {
                foreach ( LineDnp p in lv.SelectedItems )
                {
                    // AND with CrobMask drops bits the row does not support: a value of 0b0111
                    // with a mask of 0b0101 stores 0b0101.
                    p.CROB.BitMask = Value & p.CrobMask;
                }
            }
        }

        private void MenuClickEditSetCROB( object sender, RoutedEventArgs e )
        {
            WindowContextInput dlg = new WindowContextInput( "CROB", WindowContextInput.EditorMode.LIST, UsefulGlobals.DNP3_CROBs, 
                0, 0, HelpFile, "::/ContextDnp3SetCROB.htm" );
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                DoSetCROB( dlg.iValue );
            }
        }
        #endregion

        private void MenuClickEditSetMultiplier( object sender, RoutedEventArgs e )
        {
            // NUMBER_D returns a double in dValue with no limits given.
            WindowContextInput dlg = new WindowContextInput( "Multiplier", WindowContextInput.EditorMode.NUMBER_D, null, null, null, HelpFile, "::/ContextDnp3SetMultiplier.htm" );
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                DoSetContextObjDnp3( "Multiplier", dlg.dValue );
            }
        }

        private void MenuClickEditSetDeadBand( object sender, RoutedEventArgs e )
        {
            WindowContextInput dlg;
            String PropertyName;

            // Counters take a whole-number deadband in CounterDeadband, while analog points take a
            // double in Deadband.
            if ( TabDnpCounters.IsSelected == true )
            {
                // NUMBER_I with limits 1 and int.MaxValue, so a counter deadband is at least 1.
                dlg = new WindowContextInput( "Deadband", WindowContextInput.EditorMode.NUMBER_I, null, 1, int.MaxValue, HelpFile, "::/ContextDnp3SetDeadband.htm" );
                PropertyName = "CounterDeadband";
            }
            else
            {
                PropertyName = "Deadband";
                dlg = new WindowContextInput( "Deadband", WindowContextInput.EditorMode.NUMBER_D, null, null, null, HelpFile, "::/ContextDnp3SetDeadband.htm" );
            }
            dlg.Owner = this;
            // The dialog is modal, so the selected tab cannot change before the value is written
            // below.
            if ( true == dlg.ShowDialog() )
            {
                if ( TabDnpCounters.IsSelected == true )
                    DoSetContextObjDnp3( PropertyName, dlg.iValue );
                else
                    DoSetContextObjDnp3( PropertyName, dlg.dValue );
            }
        }

        private void MenuClickEditSetClass0( object sender, RoutedEventArgs e )
        {
            // A bool is passed, matching the property's type, as SetValue requires.
            DoSetContextObjDnp3( "IsClass0", true );
        }

        private void MenuClickEditClearClass0( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsClass0", false );
        }

        private void MenuClickEditSetFrzEnable( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsFrozenEnabled", true );
        }

        private void MenuClickEditClearFrzEnable( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsFrozenEnabled", false );
        }

        #region Class
        /// <summary>
        /// Replaces the command event class mask on each selected DNP3 row.
        /// </summary>
        private void DoSetCmdEvtClass( int Value )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( lv.SelectedItems != null )
            {
                foreach ( LineDnp p in lv.SelectedItems )
                {
                    p.CmdEvtClass.BitMask = Value;
                }
            }
        }

        private void MenuClickEditSetCmdEvtClass( object sender, RoutedEventArgs e )
        {
            WindowContextInput dlg = new WindowContextInput( "Command Event Class", WindowContextInput.EditorMode.LIST, 
                UsefulGlobals.DNP3_Classes, 0, 0, HelpFile, "::/ContextDnp3SetClass.htm" );
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                DoSetCmdEvtClass( dlg.iValue );
            }
        }

        /// <summary>
        /// Replaces the frozen counter event class mask on each selected DNP3 row.
        /// </summary>
        private void DoSetFrzEvtClass( int Value )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( lv.SelectedItems != null )
            {
                foreach ( LineDnp p in lv.SelectedItems )
                {
                    p.FzEvtClass.BitMask = Value;
                }
            }
        }

        private void MenuClickEditSetFrzEvtClass( object sender, RoutedEventArgs e )
        {
            WindowContextInput dlg = new WindowContextInput("Command Event Class", WindowContextInput.EditorMode.LIST, UsefulGlobals.DNP3_Classes, 0, 0, HelpFile, "::/ContextDnp3SetClass.htm");
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                DoSetFrzEvtClass( dlg.iValue );
            }
        }

        private void MenuClickEditSetFrzClass0( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsFzClass0", true );
        }

        private void MenuClickEditClearFrzClass0( object sender, RoutedEventArgs e )
        {
            DoSetContextObjDnp3( "IsFzClass0", false );
        }
        #endregion

        #endregion

        #region Context Menu IEC103
        /// <summary>
        /// Same reflection pattern as DoSetContextObjDnp3, with the selected rows cast to LineEvt.
        /// </summary>
        private void DoSetContextObj103( string PropertyToSet, object Value )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( lv.SelectedItems != null )
            {
                foreach ( LineEvt p in lv.SelectedItems )
                {
                    p.GetType().GetProperty( PropertyToSet ).SetValue( p, Value, null );
                }
            }
        }

        private void MenuClickEditEnableSelected103( object sender, RoutedEventArgs e )
        {
            DoSetContextObj103( "IsEnabled", true );
        }

        private void MenuClickEditDisableSelected103( object sender, RoutedEventArgs e )
        {
            DoSetContextObj103( "IsEnabled", false );
        }

        private void MenuClickEditSetFun( object sender, RoutedEventArgs e )
        {
            // The dialog limits input to 0–255, so the Convert.ToByte below cannot overflow.
            WindowContextInput dlg = new WindowContextInput( "FUN", WindowContextInput.EditorMode.NUMBER_I, null, 0, 255, HelpFile, "::/Context103SetFun.htm" );
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                // FUN is set as a byte, the type the reflection call needs for this property.
                DoSetContextObj103( "FUN", Convert.ToByte( dlg.iValue ) );
            }
        }

        private void MenuClickEditSetInf( object sender, RoutedEventArgs e )
        {
            WindowContextInput dlg = new WindowContextInput( "INF", WindowContextInput.EditorMode.NUMBER_I, null, 0, 255, HelpFile, "::/Context103SetInf.htm" );
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                DoSetContextObj103( "INF", Convert.ToByte( dlg.iValue ) );
            }
        }
        #endregion

        #region Context Menu MODBUS
        /// <summary>
        /// Same reflection pattern, with the selected rows cast to LineModbus.
        /// </summary>
        private void DoSetContextObjModbus( string PropertyToSet, object Value )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( lv.SelectedItems != null )
            {
                foreach ( LineModbus p in lv.SelectedItems )
                {
                    p.GetType().GetProperty( PropertyToSet ).SetValue( p, Value, null );
                }
            }
        }

        private void MenuClickEditSetMultiplierModbus( object sender, RoutedEventArgs e )
        {
            WindowContextInput dlg = new WindowContextInput( "Multiplier", WindowContextInput.EditorMode.NUMBER_D, null, null, null, HelpFile, "::/ContextMenuMODBUS.htm" );
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                DoSetContextObjModbus( "Multiplier", dlg.dValue );
            }
        }

        private void MenuClickEditEnableSelectedModbus( object sender, RoutedEventArgs e )
        {
            DoSetContextObjModbus( "IsEnabled", true );
        }

        private void MenuClickEditDisableSelectedModbus( object sender, RoutedEventArgs e )
        {
            DoSetContextObjModbus( "IsEnabled", false );
        }

        private void DoMeterFormat( int iIndex )
        {
            // Stores the index of the chosen format entry, not its text.
            DoSetContextObjModbus( "InstIndex", iIndex );
        }

        private void MenuClickEditModbusFormats( object sender, RoutedEventArgs e )
        {
            DoMeterFormat( (int)((MenuItem)e.Source).Tag);
        }

        #endregion

        #region Context Menu IEC101
        /// <summary>
        /// Same reflection pattern, with the selected rows cast to LineI01.
        /// </summary>
        private void DoSetContextObj101( string PropertyToSet, object Value )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( lv.SelectedItems != null )
            {
                foreach ( LineI01 p in lv.SelectedItems )
                {
                    p.GetType().GetProperty( PropertyToSet ).SetValue( p, Value, null );
                }
            }
        }

        /// <summary>
        /// Returns the position of the first exact, case-sensitive match, or -1 when there is none
        /// or the list is empty.
        /// </summary>
        private int FindItem( List<string> Src, string itemToFind )
        {
            int Index = 0;
            foreach ( string it in Src )
            {
                if ( it == itemToFind )
                    return Index;
                Index++;
            }
            return -1;
        }
        private void MenuClickEditEnableSelected101( object sender, RoutedEventArgs e )
        {
            DoSetContextObj101( "IsEnabled", true );
        }

        private void MenuClickEditDisableSelected101( object sender, RoutedEventArgs e )
        {
            DoSetContextObj101( "IsEnabled", false );
        }

        private void MenuClickEditMeas101( object sender, RoutedEventArgs e )
        {
            // Writes the position of the chosen entry in FileSet.MeasTypes.
            DoSetContextObj101( "MeasIndex", (int)((MenuItem)e.Source).Tag );
        }

        private void MenuClickEditCmd101( object sender, RoutedEventArgs e )
        {
            DoSetContextObj101( "CmdIndex", (int)((MenuItem)e.Source).Tag );
        }
        #region Group
        private void DoSetGroup101( int Value )
        {
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            TabControl tc = it.Content as TabControl;
            it = tc.SelectedItem as TabItem;
            ListView lv = it.Content as ListView;

            if ( lv.SelectedItems != null )
            {
                foreach ( LineI01 p in lv.SelectedItems )
                {
                    // AND with GroupMask keeps only the groups the row supports, as DoSetCROB does
                    // for CROBs.
                    p.Groups.BitMask = Value & p.GroupMask;
                }
            }
        }

        private void MenuClickEditSetGroup101( object sender, RoutedEventArgs e )
        {
            // LIST mode over the IEC 60870-5-101 group names; iValue comes back as a bit mask.
            WindowContextInput dlg = new WindowContextInput("Group", WindowContextInput.EditorMode.LIST, UsefulGlobals.I101_GROUP_MASK, 0, 0, HelpFile, "::/Context101Group.htm");
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                DoSetGroup101( dlg.iValue );
            }
        }
        #endregion

        private void MenuClickEditSetSelReq( object sender, RoutedEventArgs e )
        {
            DoSetContextObj101( "SelectReq", true );
        }

        private void MenuClickEditClearSelReq( object sender, RoutedEventArgs e )
        {
            DoSetContextObj101( "SelectReq", false );
        }

        private void MenuClickEditSetIsIndexed101( object sender, RoutedEventArgs e )
        {
            DoSetContextObj101( "Indexed", true );
        }

        private void MenuClickEditClearIsIndexed101( object sender, RoutedEventArgs e )
        {
            DoSetContextObj101( "Indexed", false );
        }

        private void MenuClickEditSetMultiplier101( object sender, RoutedEventArgs e )
        {
            WindowContextInput dlg = new WindowContextInput( "Multiplier", WindowContextInput.EditorMode.NUMBER_D, null, null, null, HelpFile, "::/Context101Multiplier.htm" );
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                DoSetContextObj101( "Multiplier", dlg.dValue );
            }
        }

        private void MenuClickEditSetDeadBand101( object sender, RoutedEventArgs e )
        {
            WindowContextInput dlg = new WindowContextInput( "Deadband", WindowContextInput.EditorMode.NUMBER_D, null, null, null, HelpFile, "::/Context101Deadband.htm" );
            dlg.Owner = this;
            if ( true == dlg.ShowDialog() )
            {
                DoSetContextObj101( "Deadband", dlg.dValue );
            }
        }

        private void MenuClickEditSetIsPercent101( object sender, RoutedEventArgs e )
        {
            DoSetContextObj101( "IsPercent", true );
        }

        private void MenuClickEditClearIsPercent101( object sender, RoutedEventArgs e )
        {
            DoSetContextObj101( "IsPercent", false );
        }
        #endregion

        #region SUPER ADVANCED

        /// <summary>
        /// Open the super advanced settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickEditAdvancedSettings( object sender, RoutedEventArgs e )
        {
            // The file is chosen from the outer tab's header text, and only the DNP3 and IEC
            // 60870-5-101 tabs have advanced settings. For any other tab no file is chosen and no
            // dialog opens.
            TabItem it = tabctrlProtocols.SelectedItem as TabItem;
            string fSettings = string.Empty;
            string Title = string.Empty;
            if ( it.Header.ToString().Contains("DNP3") == true )
            {
                fSettings = SessionFolder + "\\" + UsefulGlobals.advNameDnp3;
                Title = " - DNP3";
            }
            else
            if ( it.Header.ToString().Contains( "60870-5-101" ) == true )
            {
                fSettings = SessionFolder + "\\" + UsefulGlobals.advNameI101;
                Title = " - IEC60870-5-101";
            }
            // The dialog opens only when the session folder holds the file, which OpenFiles copies
            // in when it loads those protocols.
            if ( System.IO.File.Exists( fSettings ) == true )
            {
                double lw = this.Left + this.Width / 2;
                double ltop = this.Top + this.Height / 2;
                WindowAdvanced Dlg = new WindowAdvanced( fSettings, Title, lw, ltop, HelpFile );
                Dlg.Owner = this;
                Dlg.ShowDialog();
            }
        }

        #endregion

        private void MenuClickRelayOptions( object sender, RoutedEventArgs e )
        {
            double lw = this.Left + this.Width / 2;
            double ltop = this.Top + this.Height / 2;

            WindowOptions WO = new WindowOptions( UDP_IsUsed, UDP_Address, UDP_Port, lw, ltop, HelpFile );
            WO.Owner = this;
            if ( true == WO.ShowDialog() )
            {
                UDP_Address = WO.UDP_Address;
                UDP_Port = WO.UDP_Port;
                UDP_IsUsed = WO.UDP_IsUsed;
                // The options are saved only when the dialog returns OK.
                Options.Save();
                // Rerunning the connection test makes the status bar reflect a change between USB
                // and UDP straight away.
                TestForConnection();
            }
        }

        private void MenuClickEditOpenSessionFolder( object sender, RoutedEventArgs e )
        {
            // The process is started on the roaming folder that holds every session folder, not on
            // the current session folder.
            Process Process1 = new Process();
            Process1.StartInfo.FileName = _AppFolder;
            Process1.Start();
        }

        /// <summary>
        /// Order matters: the save prompt comes first, then a new session folder, the connected
        /// status, and the download dialog that fills the folder; only a successful download
        /// replaces the open set.
        /// </summary>
        private void RelayGetData( bool GetDefaultFiles)
        {
            try
            {
                string folder;
                double lw = this.Left + this.Width / 2;
                double ltop = this.Top + this.Height / 2;
                // A cancelled save prompt leaves the current set untouched and no folder created.
                if ( false != SaveCurrentProjectCancelled() )
                    return;

                if ( false == CreateSessionFolder( out folder ) )
                    return;

                // SetConnected always returns false, so this check never stops the download.
                if ( SetConnected() )
                    return;

                // GetDefaultFiles picks between the device's current files and its default files.
                GetFilesFromDevice dlg = new GetFilesFromDevice( folder, lw, ltop, GetDefaultFiles, UDP_IsUsed, UDP_Address, UDP_Port );
                if ( dlg != null )
                {
                    dlg.Owner = this;
                    if ( null != dlg.Owner )
                    {
                        if ( true == dlg.ShowDialog() )
                        {
                            // Cleared so when we save and open a new file it doesn't ask to save current info
                            ProjectFileName = string.Empty;
                            // Loading the downloaded folder replaces the open set; with no usable
                            // files OpenFiles reports that and keeps the old set.
                            OpenFiles( folder );
                        }
                    }
                }
            }
            catch ( Exception msg )
            {
                MessageBox.Show( msg.ToString(), "Error", 
                    MessageBoxButton.OK, MessageBoxImage.Exclamation );
            }

            // This follows the try/catch instead of sitting inside it, so the status is recomputed
            // after a download and also after an exception has been shown.
            ClearConnected();    // abort core access
        }


        /// <summary>
        /// Send the project files to the device
        /// </summary>
        private void RelaySendData()
        {
            // Order: confirm, list the files, write them, show connected, log in, send, then
            // handle the restart. Cancelling the confirmation skips everything, including the
            // status reset.
            MessageBoxResult result = MessageBox.Show( "Send Files To Device", "Confirm", 
                MessageBoxButton.OKCancel, MessageBoxImage.Question );
            if ( result == MessageBoxResult.OK )
            {
                try
                {
                    //Tootle the restart flag
                    Boolean IsNoRestart = true;
                    SendFilesToDevice dlg;
                    double lw = this.Left + this.Width / 2;
                    double ltop = this.Top + this.Height / 2;

                    // Get the filenames that are in the open folder - "*.2.dnp3", "*.2.i103", "*.2.i101"
                    List<string> Files = this.FileSet.GetUploadFileList();

                    // testing save before sending option
                    if ( true == SaveBeforeSendingCancelled() )
                        return;

                    // SetConnected always returns false, so this return is never taken.
                    if ( false != SetConnected() )
                        return;

                    // Login the this guy can send to the firmware - return false if it fails
                    if ( false == DeviceLogin.Login( this, ref _Password, lw, ltop, UDP_IsUsed, UDP_Address, UDP_Port ) )
                        return;

                    // Now we can send the files
                    dlg = new SendFilesToDevice( Files, _Password, lw, ltop, UDP_IsUsed, UDP_Address, UDP_Port, IsNoRestart );
                    if ( dlg != null)
                    {
                        dlg.Owner = this;
                        if ( null != dlg.Owner )
                        {
                            if ( true == dlg.ShowDialog() )
                            {
                                // IsNoRestart is never changed after it is set, so the choice here
                                // depends only on UDP_IsUsed: over USB the relay restarts on its
                                // own, and over UDP the user is asked whether to restart.
                                if ( UDP_IsUsed == false && IsNoRestart == true )
                                {
                                    // Automatic restart
                                    MessageBox.Show( "Finished, the relay will automatically\r\n\r\nrestart for the changes to take effect.", "Upload Complete",
                                        MessageBoxButton.OK, MessageBoxImage.Information );
                                }
                                else
                                {
                                    // Restart Pop-up dialog
                                    RelayRestart( "You must Restart the relay for the changes to take effect\r\n\r\nRestart Now?" );
                                }
                            }
                        }
                    }
                }
                catch ( Exception msg )
                {
                    MessageBox.Show( msg.ToString(), "Error", 
                        MessageBoxButton.OK, MessageBoxImage.Exclamation );
                }

                // Close the connection
                ClearConnected();
            }
        }

        /// <summary>
        /// Restart the device after a settings change
        /// </summary>
        void RelayRestart( string Title )
        {
            // Asks for confirmation, then logs in with the remembered password and sends the
            // restart while the status bar shows connected.
            double lw = this.Left + this.Width / 2;
            double ltop = this.Top + this.Height / 2;

            // Show the option to restart the relay
            MessageBoxResult result = MessageBox.Show( Title, "Restart Relay?",MessageBoxButton.YesNo, MessageBoxImage.Question );
            if ( result == MessageBoxResult.No )
                return;

            // _Password is passed by ref, so whatever Login leaves in it is reused by later sends
            // and restarts.
            if ( DeviceLogin.Login( this, ref _Password, lw, ltop, UDP_IsUsed, UDP_Address, UDP_Port ) )
            {
                // The returned value is not needed; the call only updates the status bar and
                // ConnState.
                SetConnected();
                CE.RelayCommunications.RelayRestart( _Password, UDP_IsUsed, UDP_Address, UDP_Port );
                ClearConnected();
            }
        }

        /// <summary>
        /// Get the files from the connected device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickRelayGetData( object sender, RoutedEventArgs e )
        {
            // false asks the device for its current files.
            RelayGetData( false );
        }

        /// <summary>
        /// Programme for the connected device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickRelaySendData( object sender, RoutedEventArgs e )
        {
            RelaySendData();
        }

        /// <summary>
        /// Restart the connected device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickRelayRestart( object sender, RoutedEventArgs e )
        {
            RelayRestart( "Are you sure you wish to restart the relay?" );
        }

        /// <summary>
        /// Get the default files from the connected device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickRelayGetDefaultFiles( object sender, RoutedEventArgs e )
        {
            // true asks the device for its default files.
            RelayGetData( true );
        }

        /// <summary>
        /// Show the about application user text
        /// </summary>
        private void DoAbout()
        {
            double lw = this.Left + this.Width / 2;
            double ltop = this.Top + this.Height / 2;

            // Get the copyright info from the current assembly
            object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(
                typeof( AssemblyCopyrightAttribute ), false );
            string copyright = "";
            if ( attributes.Length > 0 )
            {
                copyright = ( ( AssemblyCopyrightAttribute )attributes[ 0 ] ).Copyright;
            }

            // NOTE that the Version Build must be used - the revision is not a release value
            string Version = string.Format( "{0}.{1}.{2}",
                System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString( "0" ),
                System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString( "00" ),
                System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build.ToString( "00" ));

            // Version text uses the format above, so major 3, minor 1 and build 7 show as "Version
            // 3.01.07".
            AboutWindow dlg = new AboutWindow( AssemblyTitle,
                String.Format( "Version {0}", Version ),
                String.Format( "{0}", copyright ), lw, ltop, 
                "pack://application:,,,/Resources/ComEdit.ico", "pack://application:,,,/Resources/About.png" );
            dlg.Owner = this;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Used to show the about form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickHelpAbout( object sender, RoutedEventArgs e )
        {
            DoAbout();
        }

        /// <summary>
        /// Used to show the help file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuClickHelpHelp( object sender, RoutedEventArgs e )
        {
            HelpHelper.ShowHelp( this.HelpFile, null );
        }

        /// <summary>
        /// We need to know when the source is available
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized( EventArgs e )
        {
            // The window handle exists only from this point, so the message hook is added here.
            base.OnSourceInitialized( e );
            if ( PresentationSource.FromVisual( this ) is HwndSource source )
            {
                // The hook lets the window see device-change messages, which keep the USB status
                // current.
                source.AddHook( hwndSourceHook );
            }
            // Check the status
            TestForConnection();
        }

        /// <summary>
        /// Shows the green connected state when a USB port is found or UDP is configured; with
        /// neither, the status is left as it was.
        /// </summary>
        bool SetConnected()
        {
            // UDP counts as connected without any check of the network.
            if ( ( CE.RelayCommunications.FindUsbPort() > 0 ) || UDP_IsUsed)
            {
                statusbarConnectedTextBlock.Text = UDP_IsUsed ? "UDP Connected" : "USB Connected";
                statusbarConnectedImageOng.Visibility = Visibility.Hidden;
                statusbarConnectedImageRed.Visibility = Visibility.Hidden;
                statusbarConnectedImageGrn.Visibility = Visibility.Visible;
                ConnState = CStatus.ConnectionState.CONNECTED;
            }

            // Always allow us twoo connect, but might error later on
            return false;
        }

        /// <summary>
        /// Recomputes the status from scratch instead of restoring the previous one.
        /// </summary>
        bool ClearConnected()
        {
            TestForConnection();
            return false;
        }

        /// <summary>
        /// True only in the AVAILABLE state; while a transfer shows CONNECTED this returns false.
        /// </summary>
        bool IsUSBAvailable()
        {
            return ConnState == CStatus.ConnectionState.AVAILABLE;
        }

        /// <summary>
        /// UDP configuration takes precedence, so USB is not checked while UDP is in use.
        /// </summary>
        void TestForConnection()
        {
            // Default state is unavailable
            if ( UDP_IsUsed )
            {
                TestForUDP();
            }
            else
            {
                TestForUSB();
            }
        }

        /// <summary>
        /// UDP is reported as available from the settings alone.
        /// </summary>
        void TestForUDP()
        {
            statusbarConnectedImageGrn.Visibility = Visibility.Hidden;
            statusbarConnectedTextBlock.Text = "UDP Available";
            statusbarConnectedImageRed.Visibility = Visibility.Hidden;
            statusbarConnectedImageOng.Visibility = Visibility.Visible;
            ConnState = CStatus.ConnectionState.AVAILABLE;
        }

        /// <summary>
        /// A port count above zero means available (orange); otherwise disconnected (red). The
        /// green image is always hidden here.
        /// </summary>
        void TestForUSB()
        {
            statusbarConnectedImageGrn.Visibility = Visibility.Hidden;
            if ( CE.RelayCommunications.FindUsbPort() > 0 )
            {
                statusbarConnectedTextBlock.Text = "USB Available";
                statusbarConnectedImageRed.Visibility = Visibility.Hidden;
                statusbarConnectedImageOng.Visibility = Visibility.Visible;
                ConnState = CStatus.ConnectionState.AVAILABLE;
            }
            else
            {
                statusbarConnectedTextBlock.Text = "USB NOT Available";
                statusbarConnectedImageOng.Visibility = Visibility.Hidden;
                statusbarConnectedImageRed.Visibility = Visibility.Visible;
                ConnState = CStatus.ConnectionState.DISCONNECTED;
            }
        }

        /// <summary>
        /// Rechecks the connection when a device arrives or is removed, so plugging or unplugging
        /// the relay updates the status bar.
        /// </summary>
        private IntPtr hwndSourceHook( IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled )
        {
            const Int32 WM_DEVICECHANGE = 0x219;
            const Int32 DBT_DEVICEARRIVAL = 0x8000;
            const Int32 DBT_DEVICEREMOVECOMPLETE = 0x8004;

            if ( msg == WM_DEVICECHANGE )
            {
                if ( (Int32)wParam == DBT_DEVICEARRIVAL )
                {
                    TestForConnection();
                }
                else
                if ( ( Int32 )wParam == DBT_DEVICEREMOVECOMPLETE )
                {
                    TestForConnection();
                }
            }
            // handled is left false and zero returned, so WPF still processes every message
            // normally.
            return IntPtr.Zero;
        }

        private void PreviewUnsignedIntegerInputHandler( object sender, TextCompositionEventArgs e )
        {
            // Characters are checked as they are typed, against the allowed set for unsigned
            // integers.
            CheckEditor.PreviewTextInputHandler( sender, e, UsefulGlobals.AllowedCharsUnsignedInteger, false, ErrorMsg );
        }

        private void PreviewFloatInputHandler( object sender, TextCompositionEventArgs e )
        {
            CheckEditor.PreviewTextInputHandler( sender, e, UsefulGlobals.AllowedCharsFloat, false, ErrorMsg );
        }

        private void PastingUnsignedIntegerInputHandler( object sender, DataObjectPastingEventArgs e )
        {
            // Pasted text is checked against the same set as typed text, so pasting cannot get
            // around the typing filter.
            CheckEditor.PastingTextInputHandler( sender, e, UsefulGlobals.AllowedCharsUnsignedInteger, false, ErrorMsg );
        }

        private void PastingFloatInputHandler( object sender, DataObjectPastingEventArgs e )
        {
            CheckEditor.PastingTextInputHandler( sender, e, UsefulGlobals.AllowedCharsFloat, false, ErrorMsg );
        }

        private void PreviewCytenoTextInputHandler( object sender, TextCompositionEventArgs e )
        {
            // The same checker with a fixed three-character set and the flag set to true, unlike
            // the numeric handlers, which pass false.
            CheckEditor.PreviewTextInputHandler( sender, e, ",\";", true, ErrorMsg );
        }

        private void PastingCytenoTextInputHandler( object sender, DataObjectPastingEventArgs e )
        {
            CheckEditor.PastingTextInputHandler( sender, e, ",\";", true, ErrorMsg );
        }


        /// <summary>
        /// Its signature matches RoutedEventHandler, so SetupMenuFromList can wrap any of the
        /// submenu click handlers as a Click handler.
        /// </summary>
        public delegate void HandleContextMenuMeasCmd101( object sender, RoutedEventArgs e );
    }
}
