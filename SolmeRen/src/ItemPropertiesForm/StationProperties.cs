/*
 * Shows the devices with no station and the devices assigned to this station, and lets the user
 * move them between the two lists. ApplyChanges writes the differences to the station KPF file and
 * to each device node's station attribute. On load it checks each device's ICD and IXD files, may
 * ask whether assignments may change when an SCD file exists, and offers to remove stale KPF
 * entries. Moving a device changes only the lists; the XML node in each item's Tag is compared at
 * apply time. _enableStationDeviceAssignments gates every move.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Fenlelio;
using SolmeRen.ItemPropertiesForm;
using SolmeRen;

namespace SolmeRen.ItemPropertiesForm
{
    public class StationProperties : PropertiesTabControls
    {
        #region Private Members

        /// <summary>
        /// string.Compare returns 0 when the two strings are equal.
        /// </summary>
        private const int STRINGS_MATCH = 0;

        /// <summary>
        /// Set to true at load and cleared only when the user declines the SCD warning; when false,
        /// the add and remove buttons stay disabled and both move methods do nothing.
        /// </summary>
        private bool _enableStationDeviceAssignments;
        private bool _isSystemConfiguratorOpenForItem = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBoxUnassignedDevices;
        private System.Windows.Forms.Button buttonAddToStation;
        private Fenlelio.Controls.SortableListView listViewUnassignedDevices;
        private System.Windows.Forms.ColumnHeader columnHeaderUnassignedDeviceName;
        private System.Windows.Forms.ColumnHeader columnHeaderUnassignedIEDName;
        private System.Windows.Forms.ColumnHeader columnHeaderUnassignedLocation;
        private System.Windows.Forms.GroupBox groupBoxAssignedDevices;
        private System.Windows.Forms.Label labelNumberOfAssignedDevices;
        private System.Windows.Forms.Button buttonRemoveDevice;
        private Fenlelio.Controls.SortableListView listViewAssignedDevices;
        private System.Windows.Forms.ColumnHeader columnHeaderAssignedDeviceName;
        private System.Windows.Forms.ColumnHeader columnHeaderAssignedIEDName;
        private System.Windows.Forms.ColumnHeader columnHeaderAssignedLocation;

        #endregion

        #region Construction

        /// <summary>
        /// InitializeComponent must run first, because InitializeStationProperties fills the list
        /// views it creates. The flag must be stored before that call because loading reads it to
        /// disable the panes.
        /// </summary>
        public StationProperties( XmlNode node, SolmeRenPaths solmeRenPaths, bool isSystemConfiguratorOpenForItem )
            : base( node, solmeRenPaths )
        {
            InitializeComponent();
            this._isSystemConfiguratorOpenForItem = isSystemConfiguratorOpenForItem;
            InitializeStationProperties();
        }

        #region Static Methods

        public static bool IsTabRequired( XmlNode node )
        {
            // The tab applies only to elements named exactly "Station"; the comparison is
            // case-sensitive.
            bool value = ( node.Name == "Station" );

            return value;
        }
        #endregion

        #endregion

        #region Override Base Class Method Implementations

        /// <summary>
        /// Returns true whether or not UpdateStationDeviceAssignments changed anything.
        /// </summary>
        public override bool ApplyChanges()
        {
            UpdateStationDeviceAssignments();

            return true;
        }

        #endregion

        #region Private Methods

        #region General

        /// <summary>
        /// Loads both lists from the project XML. Devices with an empty station attribute go to the
        /// unassigned list, and devices whose station equals this station's folder/filePath go to
        /// the assigned list. Devices assigned to other stations, or failing the file checks, are
        /// not listed at all. Missing ICD or IXD files are collected and reported in one message
        /// box.
        /// </summary>
        private void InitializeStationProperties()
        {
            _enableStationDeviceAssignments = true;

            string errors = string.Empty;
            string fullPathToSCLFile = ProjectFileUtilities.GetFullPathToAssociatedScdFile( this.ProjectDirectory, this.Node );

            // A station KPF file includes the location of the associated SCL file if it has one.
            // If the SCL can be found then we can determine whether _enableStationDeviceAssignments
            // should be set to false.
            string fileName = Path.Combine( XmlUtilities.GetXmlAttribute( this.Node, "folder" ), 
                                            XmlUtilities.GetXmlAttribute( this.Node, "filePath" ) );
            // The assignment prompt appears only when the SCD file exists on disk and the System
            // Configurator is not available; otherwise assignments stay enabled.
            if (File.Exists(fullPathToSCLFile) && (!SolmeRen.Station.ClassKpf.IsSystemConfiguratorAvailable()))
            {
                // We cannot change the device assignment if the SCD file has devices in it.
                // However, we can still change the assignment if we don't have the System Configurator installed.
                EnableAssignmentsIfNoSystemConfigurator(fileName);
            }

            // A path starting with "//" searches the whole owner document, not just this station's
            // subtree, so every Fenlelio and third-party device in the project is considered.
            XmlNodeList nodeList = this.Node.SelectNodes( "//FenlelioDevice|//ThirdPartyDevice" );

            foreach( XmlNode node in nodeList )
            {
                string deviceName = XmlUtilities.GetXmlAttribute( node, "name" );
                string iedName = XmlUtilities.GetXmlAttribute( node, "iedName" );
                string fileReference = XmlUtilities.GetXmlAttribute( node, "station" );
                string nodeHierarchy = XmlUtilities.GetXmlNodeHierarchy( node, "/" );

                // For devices that support 61850, this path is treated as the device's ICD file;
                // the IXD file is looked for beside it with the extension changed.
                string pathToDeviceFile = ProjectFileUtilities.GetFullFilePath( this.ProjectDirectory, node );

                bool hasICD = false, hasIXD = false, supports61850 = false;

                supports61850 = ProjectFileUtilities.DeviceSupports61850( node );

                // Any exception while checking the files is swallowed, and the flags keep whatever
                // values they had reached. A device whose check fails before hasICD is set is left
                // out of both lists.
                try
                {
                    if (supports61850)
                    {
                        if (File.Exists(pathToDeviceFile))
                        {
                            hasICD = true;

                            if (node.Name == "FenlelioDevice")
                            {
                                if (supports61850)
                                {
                                    string pathToIXD = Path.ChangeExtension(pathToDeviceFile, ".ixd");
                                    if (false == File.Exists(pathToIXD))
                                    {
                                        hasIXD = true; // error but will allow through
                                        errors += "Device \"" + deviceName + "\" does not contain IXD file \"" + pathToIXD + "\"" + Environment.NewLine;
                                    }
                                    else
                                    {
                                        hasIXD = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            errors += "Device \"" + deviceName + "\" does not contain ICD file \"" + pathToDeviceFile + "\"" + Environment.NewLine;
                        }
                    }
                }
                catch
                {
                    // do nothing
                }

                // && binds tighter than ||, so this reads as (Fenlelio device with 61850, ICD and
                // IXD) or (third-party device with ICD).
                if ((node.Name == "FenlelioDevice") && 
                     (supports61850 == true) && 
                     (hasICD == true) && 
                     (hasIXD == true) ||
                    ((node.Name == "ThirdPartyDevice") && (hasICD == true)))
                {

                    // The columns are device name, IED name and "/"-separated hierarchy, matching
                    // the three column headers.
                    ListViewItem item = new ListViewItem( deviceName );
                    ListViewItem.ListViewSubItem iedSubItem = item.SubItems.Add( iedName );

                    // The sub-item is named so that later code can read the IED name by key with
                    // SubItems["iedName"].
                    iedSubItem.Name = "iedName";

                    item.SubItems.Add( nodeHierarchy );

                    // The Tag keeps the device's XML node; ApplyChanges reads and writes its
                    // station attribute through it.
                    item.Tag = node;

                    if( fileReference == string.Empty )
                    {
                        listViewUnassignedDevices.Items.Add( item );
                    }
                    else if( fileReference == fileName )
                    {
                        listViewAssignedDevices.Items.Add( item );
                    }
                }
            }

            if (errors != String.Empty)
            {
                MessageBox.Show( errors, "Error With Devices Assigned to this Station", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
            }

            UpdateNumberOfDevicesInStationLabel();

            // While the System Configurator is open, both panes are disabled and KPF validation is
            // skipped, so the KPF file is not changed from this tab.
            if( _isSystemConfiguratorOpenForItem )
            {
                MessageBox.Show( "The device assignment can not be changed whilst the System Configurator is open.", "System Configurator Open", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );

                groupBoxAssignedDevices.Enabled = false;
                groupBoxUnassignedDevices.Enabled = false;
            }
            else
            {
                // fileName is relative to the project, so it is combined with ProjectDirectory to
                // get the KPF path on disk.
                string kpfPath = System.IO.Path.Combine( ProjectDirectory, fileName );
                ValidateKpfFile( kpfPath );
            }
        }


        /// <summary>
        ///     Determine whether we can change the device assignments, given that this station
        ///     uses an SCD file.  We can only change the station assignments if we do not have
        ///     the System Configurator installed to load the SCD file.
        /// </summary>
        /// <param name="stationKpfFile"></param>
        private void EnableAssignmentsIfNoSystemConfigurator( string stationKpfFile )
        {
            // Selects every element in the document whose station attribute equals the KPF file
            // name. ToXPathLiteral builds the quoted XPath literal for the value.
            XmlNodeList devices = this.Node.SelectNodes("//*[@station=" + ProjectFileUtilities.ToXPathLiteral(stationKpfFile) + "]");

            foreach (XmlNode device in devices)
            {
                if (!ProjectFileUtilities.IsDeviceUsingDefaultStation( this.ProjectDirectory, this.Node))
                {
                    string question =
                        "The station has been configured by importing an SCD file.\r\n" +
                        "The SCD file has been configured specifically for these devices.\r\n" +
                        "Changing the device assignment will result in the SCD file being\r\n" +
                        "incompatible with the devices, and any devices that remain assigned\r\n" +
                        "to the station will be unable to synchronize until an updated SCD\r\n" +
                        "file has been imported which matches the new station assignments.\r\n" +
                        "\nAllow station device assignments to be changed?";

                    // Any answer other than No leaves assignments enabled; No disables them.
                    // Either way the loop stops at the first device that reaches the question, so
                    // the user is asked at most once.
                    if (MessageBox.Show(question,
                                        "Change Station Device Assignments",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) != DialogResult.No)
                    {
                        break;
                    }
                    else
                    {
                        this._enableStationDeviceAssignments = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the IED entries of the station KPF file and asks, one entry at a time, whether to
        /// remove any that are invalid. An entry is invalid when its HierName no longer resolves to
        /// a project node or its Path file is missing. A null or empty list does nothing.
        /// </summary>
        private void ValidateKpfFile( string stationKpfFile )
        {
            XmlNodeList deviceList = SolmeRen.Station.ClassKpf.GetStationIEDNodes( stationKpfFile );

            if( deviceList != null && deviceList.Count > 0 )
            {
                // Entries are visited from the last to the first.
                for( int i = deviceList.Count - 1; i >= 0; i-- )
                {
                    bool isValid = true;
                    string iedName = string.Empty;

                    // Each entry's children are read by element name; Name gives the IED name used
                    // in the prompt and for removal.
                    foreach( XmlNode setting in deviceList[i].ChildNodes )
                    {
                        if( setting.Name == "Name" )
                        {
                            iedName += setting.InnerText;
                        }
                        else if( setting.Name == "HierName" )
                        {
                            string hierarchy = setting.InnerText;
                            isValid = CheckKPFDeviceExistsInProject( hierarchy );
                        }
                        else if( setting.Name == "Path" )
                        {
                            if( !File.Exists( setting.InnerText ) )
                            {
                                isValid = false;
                            }
                        }
                    }

                    if( !isValid )
                    {
                        string message = string.Format( "Entry in KPF file for IED \"{0}\" is invalid. Remove it?", iedName );

                        if( MessageBox.Show( message, "Invalid KPF IED Entry", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
                        {
                            // The entry is removed from the KPF file straight away, not deferred
                            // to ApplyChanges.
                            SolmeRen.Station.ClassKpf.RemoveDeviceFromStation( stationKpfFile, iedName );
                        }
                    }
                }
            }
        }

        private bool CheckKPFDeviceExistsInProject( string hierarchy )
        {
            bool value = true;

            try
            {
                string[] nodes = hierarchy.Split( new string[] { " / " }, StringSplitOptions.RemoveEmptyEntries );
                string formattedHierarchy = @"//*";

                foreach( string name in nodes )
                {
                    formattedHierarchy += @"[@name='" + name + @"']/*";
                }

                formattedHierarchy = formattedHierarchy.TrimEnd( new char[] { '/', '*' } );

                if( null == this.Node.OwnerDocument.SelectSingleNode( formattedHierarchy ) )
                {
                    value = false;
                }
            }
            catch( Exception e )
            {
                value = false;
                Console.WriteLine( e.ToString() );
            }

            return value;
        }

        /// <summary>
        /// Example: 0 items shows "No devices assigned", 1 shows "1 device assigned", and 3 shows
        /// "3 devices assigned".
        /// </summary>
        private void UpdateNumberOfDevicesInStationLabel()
        {
            if( listViewAssignedDevices.Items.Count == 0 )
            {
                this.labelNumberOfAssignedDevices.Text = "No devices assigned"; 
            }
            else if( listViewAssignedDevices.Items.Count == 1 )
            {
                this.labelNumberOfAssignedDevices.Text = "1 device assigned";
            }
            else
            {
                this.labelNumberOfAssignedDevices.Text = listViewAssignedDevices.Items.Count.ToString() + " devices assigned";
            }
        }

        #endregion

        #region User Interaction Handlers

        private void buttonAddToStation_Click( object sender, EventArgs e )
        {
            AddSelectedDevicesToStation();
        }

        private void buttonRemoveDevice_Click( object sender, EventArgs e )
        {
            RemoveSelectedDevicesFromStation();
        }

        /// <summary>
        /// The add button is enabled only when something is selected and assignments are allowed.
        /// </summary>
        private void listViewUnassignedDevices_SelectedIndexChanged( object sender, EventArgs e )
        {
            if( listViewUnassignedDevices.SelectedItems.Count == 0 )
            {
                buttonAddToStation.Enabled = false;
            }
            else
            {
                buttonAddToStation.Enabled = _enableStationDeviceAssignments;
            }
        }

        private void listViewAssignedDevices_SelectedIndexChanged( object sender, EventArgs e )
        {
            if( listViewAssignedDevices.SelectedItems.Count == 0 )
            {
                buttonRemoveDevice.Enabled = false;
            }
            else
            {
                buttonRemoveDevice.Enabled = _enableStationDeviceAssignments;
            }
        }

        /// <summary>
        /// Activating an item, such as by double-click or Enter, does the same as pressing the
        /// button.
        /// </summary>
        private void listViewUnassignedDevices_ItemActivate( object sender, EventArgs e )
        {
            AddSelectedDevicesToStation();
        }

        private void listViewAssignedDevices_ItemActivate( object sender, EventArgs e )
        {
            RemoveSelectedDevicesFromStation();
        }

        /// <summary>
        /// Moves the selected unassigned devices into the assigned list after checks in a fixed
        /// order. First the IED name must be valid. Then a device already mapped to this KPF is
        /// moved directly. Then the name must not clash with an item in the assigned list. Last, a
        /// name already in the KPF file has that file entry removed before the move. A device that
        /// fails a check stays unassigned.
        /// </summary>
        private void AddSelectedDevicesToStation()
        {
            if( _enableStationDeviceAssignments )
            {
                foreach( ListViewItem selectedItem in listViewUnassignedDevices.SelectedItems )
                {
                    string iedName = selectedItem.SubItems[ "iedName" ].Text;
                    string thisKPFPath = ProjectFileUtilities.GetFullFilePath( this.ProjectDirectory, this.Node );
                    string deviceKPFPath = ProjectFileUtilities.GetFullPathToAssociatedKpfFile( this.ProjectDirectory, (XmlNode)selectedItem.Tag );

                    if( !SclFileUtilities.IsIedNameValid( iedName ) )
                    {
                        ShowIedNameErrorMessageBox(selectedItem.Text);
                    }
                    else if (deviceKPFPath == thisKPFPath)
                    {
                        // this can probably not be reached, as the device would be in the assigned devices list
                        listViewUnassignedDevices.Items.Remove( selectedItem );
                        listViewAssignedDevices.Items.Add( selectedItem );
                        UpdateNumberOfDevicesInStationLabel();
                    }
                    else if( CheckIfDuplicateIEDNameIsAssignedToStation( iedName ) )
                    {
                        MessageBox.Show( "An item with the same IED Name \"" + iedName + "\" already exists.", "Duplicate IED Name", MessageBoxButtons.OK, MessageBoxIcon.Hand );
                    }
                    else if (SolmeRen.Station.ClassKpf.DoesIedNameAlreadyExist(thisKPFPath, iedName))
                    {
                        string message = string.Format("A device with the same IED name \"{0}\" already exists, but the device cannot be found in the project. This device will overwrite the existing entry.", iedName);
                        MessageBox.Show(message, "Overwriting Existing Entry", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        SolmeRen.Station.ClassKpf.RemoveDeviceFromStation(thisKPFPath, iedName);

                        listViewUnassignedDevices.Items.Remove(selectedItem);
                        listViewAssignedDevices.Items.Add(selectedItem);
                        UpdateNumberOfDevicesInStationLabel();
                    }
                    else
                    {
                        listViewUnassignedDevices.Items.Remove( selectedItem );
                        listViewAssignedDevices.Items.Add( selectedItem );
                        UpdateNumberOfDevicesInStationLabel();
                    }
                }
            }
        }

        private void ShowIedNameErrorMessageBox( string iedName )
        {
            MessageBox.Show(   "The item \"" + iedName + "\" has an invalid IED name.\r\n"
                                +"The IED name may consist of up to 8 characters, the first of which must be a letter.\r\n"
                                +"Valid characters are A-Z (uppercase and lowercase), digits (0-9) and underscores (_).",
                                "Invalid IED Name",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand );
        }

        /// <summary>
        /// Compares case-sensitively against the assigned list only; IED names of unassigned
        /// devices and entries already in the KPF file are not checked here.
        /// </summary>
        private bool CheckIfDuplicateIEDNameIsAssignedToStation( string iedName )
        {
            bool value = false;

            foreach( ListViewItem item in listViewAssignedDevices.Items ) // only checks the assigned devices
            {
                string itemIEDName = item.SubItems["iedName"].Text;

                if( string.Compare( iedName, itemIEDName, false ) == STRINGS_MATCH )
                {
                    value = true;
                    break;
                }
            }

            return value;
        }

        /// <summary>
        /// Moves selected items back to the unassigned list. The KPF file and XML are not touched
        /// until ApplyChanges.
        /// </summary>
        private void RemoveSelectedDevicesFromStation()
        {
            if( _enableStationDeviceAssignments )
            {
                foreach( ListViewItem selectedItem in listViewAssignedDevices.SelectedItems )
                {
                    listViewAssignedDevices.Items.Remove( selectedItem );
                    listViewUnassignedDevices.Items.Add( selectedItem );
                    UpdateNumberOfDevicesInStationLabel();
                }
            }
        }

        #endregion

        #region Updating Device Assignments

        /// <summary>
        /// Removals run before additions. The |= operator evaluates its right side every time, so
        /// both methods always run even after the first reports a change. The node's last-modified
        /// attribute is set only when at least one change was made.
        /// </summary>
        private bool UpdateStationDeviceAssignments()
        {
            bool modificationsMade = false;
            string kpfPath = ProjectFileUtilities.GetFullFilePath( this.ProjectDirectory, this.Node );

            modificationsMade |= RemoveNewlyUnassignedDevicesFromStation( kpfPath );
            modificationsMade |= AddNewlyAssignedDevicesToStation( kpfPath );

            if( modificationsMade )
            {
                XmlUtilities.SetLastModifiedAttribute( this.Node, DateTime.Now );
            }

            return modificationsMade;
        }

        /// <summary>
        /// A device in the unassigned list that still has a station attribute was assigned at load
        /// and moved out by the user. Only such devices are removed from the KPF file.
        /// </summary>
        private bool RemoveNewlyUnassignedDevicesFromStation( string kpfPath )
        {
            bool modificationsMade = false;

            foreach( ListViewItem item in listViewUnassignedDevices.Items )
            {
                XmlNode deviceNode = (XmlNode)item.Tag;
                string stationAssignment = XmlUtilities.GetXmlAttribute( deviceNode, "station" );

                if( stationAssignment != string.Empty )
                {
                    string iedName = XmlUtilities.GetXmlAttribute( deviceNode, "iedName" );

                    // If removal fails and the user answers No, the station attribute is kept. The
                    // device is then tried again on the next ApplyChanges.
                    if( !SolmeRen.Station.ClassKpf.RemoveDeviceFromStation( Path.GetFullPath( kpfPath ), iedName ) )
                    {
                        string message = "Error removing device \"" + XmlUtilities.GetXmlAttribute( deviceNode, "name" )
                                       + "\" from station \"" + XmlUtilities.GetXmlAttribute( this.Node, "name" )
                                       + "\". Remove the device from being associated with this station?";

                        if (MessageBox.Show(message,
                                                "Error Removing Device From Station",
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Besides clearing the station, this path also drops the scdChecksum
                            // and kpfChecksum attributes from the device node.
                            XmlUtilities.SetXmlAttribute(deviceNode, "station", string.Empty);
                            XmlUtilities.RemoveNamedAttribute(deviceNode, "scdChecksum");
                            XmlUtilities.RemoveNamedAttribute(deviceNode, "kpfChecksum");
                            modificationsMade = true;
                        }
                    }
                    else
                    {
                        // On a successful removal only the station attribute is cleared here.
                        XmlUtilities.SetXmlAttribute( deviceNode,
                                                            "station",
                                                            string.Empty );

                        modificationsMade = true;
                    }
                }
            }

            return modificationsMade;
        }

        /// <summary>
        /// A device in the assigned list with an empty station attribute was moved in by the user.
        /// It is added to the KPF file, and on success its station attribute is set to this
        /// station's folder/filePath.
        /// </summary>
        private bool AddNewlyAssignedDevicesToStation( string kpfPath )
        {
            bool modificationsMade = false;
            string fileName = Path.Combine( XmlUtilities.GetXmlAttribute( this.Node, "folder" ),
                                            XmlUtilities.GetXmlAttribute( this.Node, "filePath" ) );

            foreach( ListViewItem item in listViewAssignedDevices.Items )
            {
                XmlNode deviceNode = (XmlNode)item.Tag;
                string stationAssignment = XmlUtilities.GetXmlAttribute( deviceNode, "station" );

                if( stationAssignment == string.Empty )
                {
                    // This is set before the add is attempted, so a failed or throwing add still
                    // counts as a modification and updates the last-modified attribute.
                    modificationsMade = true;

                    bool isFenlelioDevice = ( deviceNode.Name == "FenlelioDevice" );

                    string iedName = XmlUtilities.GetXmlAttribute( deviceNode, "iedName" );
                    string name = XmlUtilities.GetXmlAttribute( deviceNode, "name" );
                    string hierarchy = XmlUtilities.GetXmlNodeHierarchy( deviceNode, " / " );
                    string deviceICDPath = ProjectFileUtilities.GetFullFilePath( this.ProjectDirectory, deviceNode );

                    try
                    {
                        bool succeeded = SolmeRen.Station.ClassKpf.AddDeviceToStation( kpfPath, iedName, name, hierarchy, isFenlelioDevice, deviceICDPath );

                        // When the add fails or throws, the station attribute stays empty, so the
                        // device is retried on the next ApplyChanges.
                        if( !succeeded )
                        {
                            MessageBox.Show( "Error adding device \"" + XmlUtilities.GetXmlAttribute( deviceNode, "name" )
                                           + "\" to station \"" + XmlUtilities.GetXmlAttribute( this.Node, "name" ) );
                        }
                        else
                        {
                            // The value stored here is the same folder/filePath form that loading
                            // compares against.
                            XmlUtilities.SetXmlAttribute( deviceNode, "station", fileName );
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message,
                                        "Error Adding Device " + name + " to station",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
                }
            }

            return modificationsMade;
        }


        #endregion

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container, if one was created, before the base class cleanup.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the layout: a horizontal split with unassigned devices above and assigned devices
        /// below. Both lists are sorted ascending on the device name column, and both buttons start
        /// disabled until an item is selected.
        /// </summary>
        private void InitializeComponent()
        {
            Fenlelio.Controls.ListViewColumnSorter unassignedColumnSorter = new Fenlelio.Controls.ListViewColumnSorter();
            Fenlelio.Controls.ListViewColumnSorter assignedColumnSorter = new Fenlelio.Controls.ListViewColumnSorter();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBoxUnassignedDevices = new System.Windows.Forms.GroupBox();
            this.buttonAddToStation = new System.Windows.Forms.Button();
            this.listViewUnassignedDevices = new Fenlelio.Controls.SortableListView();
            this.columnHeaderUnassignedDeviceName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderUnassignedIEDName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderUnassignedLocation = new System.Windows.Forms.ColumnHeader();
            this.groupBoxAssignedDevices = new System.Windows.Forms.GroupBox();
            this.labelNumberOfAssignedDevices = new System.Windows.Forms.Label();
            this.buttonRemoveDevice = new System.Windows.Forms.Button();
            this.listViewAssignedDevices = new Fenlelio.Controls.SortableListView();
            this.columnHeaderAssignedDeviceName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAssignedIEDName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAssignedLocation = new System.Windows.Forms.ColumnHeader();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBoxUnassignedDevices.SuspendLayout();
            this.groupBoxAssignedDevices.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point( 3, 3 );
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add( this.groupBoxUnassignedDevices );
            this.splitContainer1.Panel2.Controls.Add( this.groupBoxAssignedDevices );
            this.splitContainer1.Size = new System.Drawing.Size( 430, 473 );
            this.splitContainer1.SplitterDistance = 234;
            this.splitContainer1.TabIndex = 3;
            // 
            // groupBoxUnassignedDevices
            // 
            this.groupBoxUnassignedDevices.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.groupBoxUnassignedDevices.Controls.Add( this.buttonAddToStation );
            this.groupBoxUnassignedDevices.Controls.Add( this.listViewUnassignedDevices );
            this.groupBoxUnassignedDevices.Location = new System.Drawing.Point( 10, 10 );
            this.groupBoxUnassignedDevices.Margin = new System.Windows.Forms.Padding( 10, 10, 10, 5 );
            this.groupBoxUnassignedDevices.Name = "groupBoxUnassignedDevices";
            this.groupBoxUnassignedDevices.Size = new System.Drawing.Size( 410, 219 );
            this.groupBoxUnassignedDevices.TabIndex = 0;
            this.groupBoxUnassignedDevices.TabStop = false;
            this.groupBoxUnassignedDevices.Text = "Unassigned Devices";
            // 
            // buttonAddToStation
            // 
            this.buttonAddToStation.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonAddToStation.Enabled = false;
            this.buttonAddToStation.Location = new System.Drawing.Point( 298, 190 );
            this.buttonAddToStation.Name = "buttonAddToStation";
            this.buttonAddToStation.Size = new System.Drawing.Size( 106, 23 );
            this.buttonAddToStation.TabIndex = 1;
            this.buttonAddToStation.Text = "Add to Station";
            this.buttonAddToStation.UseVisualStyleBackColor = true;
            this.buttonAddToStation.Click += new System.EventHandler( this.buttonAddToStation_Click );
            // 
            // listViewUnassignedDevices
            // 
            this.listViewUnassignedDevices.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.listViewUnassignedDevices.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderUnassignedDeviceName,
            this.columnHeaderUnassignedIEDName,
            this.columnHeaderUnassignedLocation} );
            unassignedColumnSorter.SortColumn = 0;
            unassignedColumnSorter.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.listViewUnassignedDevices.ColumnSorter = unassignedColumnSorter;
            this.listViewUnassignedDevices.FullRowSelect = true;
            this.listViewUnassignedDevices.HideSelection = false;
            this.listViewUnassignedDevices.Location = new System.Drawing.Point( 6, 19 );
            this.listViewUnassignedDevices.Name = "listViewUnassignedDevices";
            this.listViewUnassignedDevices.Size = new System.Drawing.Size( 398, 165 );
            this.listViewUnassignedDevices.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewUnassignedDevices.TabIndex = 0;
            this.listViewUnassignedDevices.UseCompatibleStateImageBehavior = false;
            this.listViewUnassignedDevices.View = System.Windows.Forms.View.Details;
            this.listViewUnassignedDevices.ItemActivate += new System.EventHandler( this.listViewUnassignedDevices_ItemActivate );
            this.listViewUnassignedDevices.SelectedIndexChanged += new System.EventHandler( this.listViewUnassignedDevices_SelectedIndexChanged );
            // 
            // columnHeaderUnassignedDeviceName
            // 
            this.columnHeaderUnassignedDeviceName.Text = "Device Name";
            this.columnHeaderUnassignedDeviceName.Width = 150;
            // 
            // columnHeaderUnassignedIEDName
            // 
            this.columnHeaderUnassignedIEDName.Text = "IED Name";
            this.columnHeaderUnassignedIEDName.Width = 100;
            // 
            // columnHeaderUnassignedLocation
            // 
            this.columnHeaderUnassignedLocation.Text = "Location";
            this.columnHeaderUnassignedLocation.Width = 220;
            // 
            // groupBoxAssignedDevices
            // 
            this.groupBoxAssignedDevices.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.groupBoxAssignedDevices.Controls.Add( this.labelNumberOfAssignedDevices );
            this.groupBoxAssignedDevices.Controls.Add( this.buttonRemoveDevice );
            this.groupBoxAssignedDevices.Controls.Add( this.listViewAssignedDevices );
            this.groupBoxAssignedDevices.Location = new System.Drawing.Point( 10, 5 );
            this.groupBoxAssignedDevices.Margin = new System.Windows.Forms.Padding( 10, 5, 10, 10 );
            this.groupBoxAssignedDevices.Name = "groupBoxAssignedDevices";
            this.groupBoxAssignedDevices.Size = new System.Drawing.Size( 410, 220 );
            this.groupBoxAssignedDevices.TabIndex = 0;
            this.groupBoxAssignedDevices.TabStop = false;
            this.groupBoxAssignedDevices.Text = "Assigned Devices";
            // 
            // labelNumberOfAssignedDevices
            // 
            this.labelNumberOfAssignedDevices.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.labelNumberOfAssignedDevices.AutoSize = true;
            this.labelNumberOfAssignedDevices.Location = new System.Drawing.Point( 6, 195 );
            this.labelNumberOfAssignedDevices.Name = "labelNumberOfAssignedDevices";
            this.labelNumberOfAssignedDevices.Size = new System.Drawing.Size( 106, 13 );
            this.labelNumberOfAssignedDevices.TabIndex = 2;
            this.labelNumberOfAssignedDevices.Text = "No devices assigned";
            // 
            // buttonRemoveDevice
            // 
            this.buttonRemoveDevice.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonRemoveDevice.Enabled = false;
            this.buttonRemoveDevice.Location = new System.Drawing.Point( 298, 190 );
            this.buttonRemoveDevice.Name = "buttonRemoveDevice";
            this.buttonRemoveDevice.Size = new System.Drawing.Size( 106, 23 );
            this.buttonRemoveDevice.TabIndex = 1;
            this.buttonRemoveDevice.Text = "Remove Device";
            this.buttonRemoveDevice.UseVisualStyleBackColor = true;
            this.buttonRemoveDevice.Click += new System.EventHandler( this.buttonRemoveDevice_Click );
            // 
            // listViewAssignedDevices
            // 
            this.listViewAssignedDevices.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.listViewAssignedDevices.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderAssignedDeviceName,
            this.columnHeaderAssignedIEDName,
            this.columnHeaderAssignedLocation} );
            assignedColumnSorter.SortColumn = 0;
            assignedColumnSorter.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.listViewAssignedDevices.ColumnSorter = assignedColumnSorter;
            this.listViewAssignedDevices.FullRowSelect = true;
            this.listViewAssignedDevices.HideSelection = false;
            this.listViewAssignedDevices.Location = new System.Drawing.Point( 6, 19 );
            this.listViewAssignedDevices.Name = "listViewAssignedDevices";
            this.listViewAssignedDevices.Size = new System.Drawing.Size( 398, 165 );
            this.listViewAssignedDevices.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewAssignedDevices.TabIndex = 0;
            this.listViewAssignedDevices.UseCompatibleStateImageBehavior = false;
            this.listViewAssignedDevices.View = System.Windows.Forms.View.Details;
            this.listViewAssignedDevices.ItemActivate += new System.EventHandler( this.listViewAssignedDevices_ItemActivate );
            this.listViewAssignedDevices.SelectedIndexChanged += new System.EventHandler( this.listViewAssignedDevices_SelectedIndexChanged );
            // 
            // columnHeaderAssignedDeviceName
            // 
            this.columnHeaderAssignedDeviceName.Text = "Device Name";
            this.columnHeaderAssignedDeviceName.Width = 150;
            // 
            // columnHeaderAssignedIEDName
            // 
            this.columnHeaderAssignedIEDName.Text = "IED Name";
            this.columnHeaderAssignedIEDName.Width = 100;
            // 
            // columnHeaderAssignedLocation
            // 
            this.columnHeaderAssignedLocation.Text = "Location";
            this.columnHeaderAssignedLocation.Width = 220;
            // 
            // StationProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.Controls.Add( this.splitContainer1 );
            this.Name = "StationProperties";
            this.Size = new System.Drawing.Size( 436, 479 );
            this.Text = "Station Devices";
            this.splitContainer1.Panel1.ResumeLayout( false );
            this.splitContainer1.Panel2.ResumeLayout( false );
            this.splitContainer1.ResumeLayout( false );
            this.groupBoxUnassignedDevices.ResumeLayout( false );
            this.groupBoxAssignedDevices.ResumeLayout( false );
            this.groupBoxAssignedDevices.PerformLayout();
            this.ResumeLayout( false );
        }

        #endregion
    }
}
