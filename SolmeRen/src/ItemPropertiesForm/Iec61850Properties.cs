/*
 * Shows and edits the IEC 61850 settings of one device node from the project XML: its IED name,
 * ICD file path and size, device details read from the ICD file, and its station and IP
 * configuration. The constructor builds the controls, stores whether the System Configurator is
 * open, then fills every field, which may disable the IED name box along the way. ApplyChanges,
 * called later, checks a changed IED name and writes it to the node and to the ICD, IXD, KPF and
 * default SCD files, then carries out any local station removal. The Remove button only records
 * that removal and updates the labels; files change only in ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SolmeRen.Station;

namespace SolmeRen.ItemPropertiesForm
{
    public class Iec61850Properties : PropertiesTabControls
    {
        /// <summary>
        /// Set once from the constructor; when true, InitializeDefaultValues warns the user and
        /// disables the IED name box.
        /// </summary>
        private bool _isSystemConfiguratorOpenForItem;
        /// <summary>
        /// Becomes true only when the user confirms in buttonRemoveLocalStation_Click; ApplyChanges
        /// reads it to perform the removal.
        /// </summary>
        private bool _removeLocalStation;
        /// <summary>
        /// Enabled state of the IED name box before it was locked for a local station.
        /// </summary>
        private bool _iedNameEnabledBeforeLocalStation;

        private IContainer components;
        private GroupBox groupBox4;
        private Button buttonRemoveLocalStation;
        private Label label12;
        private Label label11;
        private Label label9;
        private Label label8;
        private Label labelUdpPort;
        private Label labelGatewayAddress;
        private Label labelSubnetAddress;
        private Label labelIPAddress;
        private Label label19;
        private Label labelStation;
        private Label label23;
        private Label label22;
        private Label label20;
        private Label labelConfigVersion;
        private Label labelManufacturer;
        private Label label18;
        private Label labelDeviceType;
        private Label labelDeviceDescription;
        private Label label24;
        private GroupBox groupBox1;
        private Label labelIcdFileSize;
        private TextBox textBoxICDFileName;
        private TextBox textBoxIedName;
        private Label label17;
        private Label label15;

        /// <summary>
        /// InitializeComponent has to run first because InitializeDefaultValues writes to the
        /// controls. The flag is stored before that call because InitializeDefaultValues reads it.
        /// </summary>
        public Iec61850Properties(XmlNode node, SolmeRenPaths solmeRenPaths, bool isSystemConfiguratorOpenForItem) : base(node, solmeRenPaths)
        {
            InitializeComponent();

            _isSystemConfiguratorOpenForItem = isSystemConfiguratorOpenForItem;

            InitializeDefaultValues();
        }

        /// <summary>
        /// Determines if the node supports IEC61850 properties.
        /// </summary>
        public static bool IsTabRequired(XmlNode node)
        {
            bool isRequired = false;
            // A Fenlelio device needs this tab only if ProjectFileUtilities reports IEC 61850
            // support, while a third-party device always needs it. Any other node name, such as
            // Station or Folder, gets false.
            if ((node.Name == "FenlelioDevice" && ProjectFileUtilities.DeviceSupports61850(node)) ||
                node.Name == "ThirdPartyDevice")
            {
                isRequired = true;
            }

            return isRequired;
        }

        /// <summary>
        /// Applies the changes made on this tab.
        /// </summary>
        public override bool ApplyChanges()
        {
            // IEC 61850 Tab.
            bool okAction = true;
            // The stored name is compared with the box text. If they are equal, no check or rename
            // runs. For example, a stored "IED1" and a box showing "IED1" skip straight to the
            // station removal step.
            string currentIedName = Fenlelio.XmlUtilities.GetXmlAttribute(Node, "iedName");
            string newIedName = textBoxIedName.Text;
            string icdFile                 = ProjectFileUtilities.GetFullFilePath(ProjectDirectory, Node);
            string ixdFile                 = Path.ChangeExtension(icdFile, ".ixd");
            // An empty path is treated throughout as meaning the device has no associated KPF
            // file.
            string kpfFile                 = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(ProjectDirectory, Node);
            string defaultScdFileForProject = ProjectFileUtilities.GetFullPathToDefaultStation(ProjectDirectory, Node);

            if (currentIedName != newIedName)
            {
                // The checks run in order: syntax, background task, then duplicate in the station.
                // The first one that fails shows its message, focuses the box and returns false,
                // leaving the node and all files untouched.
                if (!SclFileUtilities.IsIedNameValid(newIedName))
                {
                    ShowIedNameErrorMessageBox(newIedName);
                    FocusIedNameTextBox();
                    okAction = false;
                }
                else if (SingleInstanceBackgroundTaskForm.IsTaskQueuedOrRunningForNode(Node))
                {
                    // Cannot allow the IedName for the device to be altered whilst it has a task queued or running.
                    string deviceName = Fenlelio.XmlUtilities.GetXmlAttribute(Node, "name");
                    string errorMessage = string.Format("A task relating to {0} is queued in the background task list.{1}The IED name cannot be changed until the task has completed.", deviceName, Environment.NewLine);
                    MessageBox.Show(errorMessage, "Renaming IED Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    FocusIedNameTextBox();
                    okAction = false;
                }
                else if (kpfFile != String.Empty && ClassKpf.DoesIedNameAlreadyExist(kpfFile, newIedName))
                {
                    // There is a KPF file associated with the device; if the IED name change would cause a duplicate IED name
                    // within the same station, reject the attempt.
                    MessageBox.Show("A device is already assigned to the station with the same IED name \"" + newIedName + "\".", "Error Changing IED Name", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    FocusIedNameTextBox();
                    okAction = false;
                }
                else
                {
                    // Update the XML file with the new IED name.
                    Fenlelio.XmlUtilities.SetXmlAttribute(Node, "iedName", newIedName);

                    // The node attribute is already updated at this point. Each file is edited
                    // only if its path is found, and currentIedName is passed so the old name is
                    // the one replaced.
                    if (File.Exists(icdFile))
                    {
                        // Edit the ICD file; change all occurrences of IED name to new value.
                        SclFileUtilities.RenameIedInFile(icdFile, currentIedName, newIedName);
                    }

                    if (File.Exists(ixdFile))
                    {
                        // Edit the IXD file; change all occurrences of IED name to new value.
                        SclFileUtilities.RenameIedInFile(ixdFile, currentIedName, newIedName);
                    }

                    if (kpfFile != String.Empty && File.Exists(kpfFile))
                    {
                        // Update associated .kpf file, if any.
                        ClassKpf.UpdateKpfDeviceIedName(kpfFile, newIedName, currentIedName);
                    }

                    if (defaultScdFileForProject != String.Empty)
                    {
                        // Edit the SCD file; change all occurrences of IED name to new value.
                        SclFileUtilities.RenameIedInFile(defaultScdFileForProject, currentIedName, newIedName);
                    }

                    // Set the last modified attribute on the node to indicate that a change has been made.
                    Fenlelio.XmlUtilities.SetLastModifiedAttribute(Node, DateTime.Now);
                }
            }

            // Runs only when the rename above succeeded or was not needed, so a confirmed station
            // removal is never applied while false is returned.
            if (okAction && _removeLocalStation)
            {
                // A failed removal only shows a message. okAction stays true, so the tab still
                // reports success.
                if (!LocalStation.RemoveLocalStationFromDevice(ProjectDirectory, Node))
                {
                    MessageBox.Show("Error removing local station.", "Error Removing Station", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            // False comes only from a rejected IED name change.
            return okAction;
        }

        /// <summary>
        /// Initialize default values for property control.
        /// </summary>
        private void InitializeDefaultValues()
        {
            // Extended Device Information section.
            string icdFile = ProjectFileUtilities.GetFullFilePath(ProjectDirectory, Node);
            // When the ICD file exists, the path, size and device details are filled in. Otherwise
            // the labels show "N/A" and both text boxes are disabled.
            if (File.Exists(icdFile))
            {
                textBoxICDFileName.Text = icdFile;
                FileInfo fileInfo = new FileInfo(icdFile);
                labelIcdFileSize.Text = ProjectFileUtilities.ConvertBytesToAppropriateBase(fileInfo.Length);
                FillExtendedDevicePropertiesFromIcdFile(icdFile);
            }
            else
            {
                // File is missing; leave placeholder values. Disable relevant edit controls.
                textBoxIedName.Enabled = false;
                textBoxICDFileName.Enabled = false;
                labelIcdFileSize.Text = "N/A";
                labelStation.Text = "N/A";
            }

            // IEC 61850 section.
            textBoxIedName.Text = Fenlelio.XmlUtilities.GetXmlAttribute(Node, "iedName");
            // These checks run even if the missing-file branch above has already disabled the name
            // box, so the warning or the question can still appear.
            if (_isSystemConfiguratorOpenForItem)
            {
                MessageBox.Show("The device IED name can not be changed whilst the System Configurator is open.",
                                "System Configurator Open", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                textBoxIedName.Enabled = false;
            }
            else if (ProjectFileUtilities.GetAssociatedStationNode(Node) != null && !ClassKpf.IsSystemConfiguratorAvailable())
            {
#region Confirm Device IED Name Change
                // This question is asked only when the device has a station node and the System
                // Configurator is unavailable. Answering No disables the name box; Yes leaves its
                // current state as it is.
                string message = "The CID/SCD file associated with this device has been configured externally\r\nto use the IED name '" + textBoxIedName.Text + "'. Changing the IED name will prevent the\r\n" +
                                 "device from being synchronized until an updated CID/SCD file is imported\r\nthat matches the new IED name of the device.\r\n\nAllow device IED name to be changed?";
                if (MessageBox.Show(message, "Change IED Name", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    textBoxIedName.Enabled = false;
                }
#endregion
            }

            // Device Station.
            FillDeviceStationPropertiesFromIcdFile(Node);
        }

        /// <summary>
        /// Any failure to load or query the file is swallowed, so the labels keep the "Unknown"
        /// text set in InitializeComponent.
        /// </summary>
        private void FillExtendedDevicePropertiesFromIcdFile(string filePath)
        {
            try
            {
                XmlDocument nodeX = new XmlDocument();
                // With no resolver, Load does not fetch external resources such as DTDs that the
                // file refers to.
                nodeX.XmlResolver = null;
                nodeX.Load(filePath);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(nodeX.NameTable);
                nsmgr.AddNamespace("Scl", SolmeRen.Properties.Resources.SclNamespace);
                // "//Scl:IED" matches the first IED element anywhere in the document, in the SCL
                // namespace taken from the resources.
                XmlNode deviceNode = nodeX.SelectSingleNode("//Scl:IED", nsmgr);
                if (deviceNode != null)
                {
                    labelManufacturer.Text = Fenlelio.XmlUtilities.GetXmlAttribute(deviceNode, "manufacturer");        // Mandatory attribute.
                    labelDeviceDescription.Text = Fenlelio.XmlUtilities.GetXmlAttribute(deviceNode, "desc");          // Optional attribute.
                    labelDeviceType.Text = Fenlelio.XmlUtilities.GetXmlAttribute(deviceNode, "type");                 // Optional attribute.
                    labelConfigVersion.Text = Fenlelio.XmlUtilities.GetXmlAttribute(deviceNode, "configVersion");     // Optional attribute.
                }
            }
            catch
            {
                // Leave labels as their default values.
            }
        }

        /// <summary>
        /// Despite its name, this reads the station assignment from the project node and its
        /// station node, and the IP settings from the associated SCD file rather than the ICD file.
        /// </summary>
        private void FillDeviceStationPropertiesFromIcdFile(XmlNode node)
        {
            try
            {
                // The port is a fixed 50000, formatted with group separators, for example "50,000"
                // in an English culture.
                labelUdpPort.Text = String.Format("{0:n0}", 50000);

                string potentialSclFile = ProjectFileUtilities.GetFullPathToAssociatedScdFile(ProjectDirectory, node);
                string iedName = Fenlelio.XmlUtilities.GetXmlAttribute(node, "iedName");
                SetIpAddressFromStationFile(potentialSclFile, iedName);

                XmlNode stationNode = ProjectFileUtilities.GetAssociatedStationNode(node);
                string stationName = Fenlelio.XmlUtilities.GetXmlAttribute(node, "station");
                // There are three cases. An empty station attribute shows "N/A". An attribute with
                // no matching station node means a local station, which locks the name box and
                // shows the remove button. Otherwise the station node's name is shown.
                if (stationName == String.Empty)
                {
                    labelStation.Text = "N/A";
                }
                else if (stationNode == null)
                {
                    // The enabled state is saved before the box is locked, because earlier steps
                    // may already have disabled it; the button handler restores exactly this
                    // state.
                    _iedNameEnabledBeforeLocalStation = textBoxIedName.Enabled;
                    textBoxIedName.Enabled = false;
                    buttonRemoveLocalStation.Visible = true;
                    labelStation.Text = "Assigned to a local station";
                }
                else
                {
                    labelStation.Text = Fenlelio.XmlUtilities.GetXmlAttribute(stationNode, "name");
                }
            }
            catch
            {
                // Labels are left as their default values.
            }
        }

        /// <summary>
        /// The labels change only when the path is non-empty, the file exists and the lookup
        /// succeeds. Otherwise they keep their current text, "-" by default.
        /// </summary>
        private void SetIpAddressFromStationFile(string scdFile, string iedName)
        {
            if (scdFile != String.Empty && File.Exists(scdFile))
            {
                string ipAddr = String.Empty;
                string subNetAddr = String.Empty;
                string gateWayIP = String.Empty;

                // The out arguments come in the order IP, gateway, subnet, while the local names
                // differ from that order.
                if (SclFileUtilities.GetIpAddressConfigurationFromSclFile(scdFile, iedName, out ipAddr, out gateWayIP, out subNetAddr))
                {
                    labelIPAddress.Text = ipAddr;
                    labelGatewayAddress.Text = gateWayIP;
                    labelSubnetAddress.Text = subNetAddr;
                }
            }
        }

        /// <summary>
        /// After confirmation, the IP labels are reset to "-". If a default station SCD file
        /// exists, its IP settings for this IED are shown and the station reads "N/A". No file is
        /// changed until ApplyChanges runs.
        /// </summary>
        private void buttonRemoveLocalStation_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Remove the local station assignment?",
                            "Confirm Remove Station Assignment", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _removeLocalStation = true;
                labelStation.Text = "Not assigned to a station";
                labelIPAddress.Text = "-";
                labelSubnetAddress.Text = "-";
                labelGatewayAddress.Text = "-";
                string defaultSclFile = ProjectFileUtilities.GetFullPathToDefaultStation(ProjectDirectory, Node);
                string iedName = Fenlelio.XmlUtilities.GetXmlAttribute(Node, "iedName");
                if (defaultSclFile != String.Empty && File.Exists(defaultSclFile))
                {
                    SetIpAddressFromStationFile(defaultSclFile, iedName);
                    labelStation.Text = "N/A";
                }

                // The button is hidden so the removal cannot be confirmed a second time.
                buttonRemoveLocalStation.Visible = false;
                // Restores the name box to its state before it was locked for a local station.
                textBoxIedName.Enabled = _iedNameEnabledBeforeLocalStation;
            }
        }

        private void ShowIedNameErrorMessageBox(string iedName)
        {
            // The 8-character limit in the text matches the MaxLength of textBoxIedName; the
            // actual check is SclFileUtilities.IsIedNameValid.
            MessageBox.Show("The item \"" + iedName + "\" has an invalid IED name." + Environment.NewLine +
                            "The IED name may consist of up to 8 characters, the first of which must be a letter." + Environment.NewLine +
                            "Valid characters are A-Z (uppercase and lowercase), digits (0-9) and underscores (_).",
                            "Invalid IED Name", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        private void FocusIedNameTextBox()
        {
            // When the page hosting this control sits in a TabControl, that page is selected so
            // the focused box is visible. Parent is cast to TabPage on that assumption.
            if (Parent.Parent is TabControl)
            {
                ((TabControl)Parent.Parent).SelectedTab = (TabPage)Parent;
            }

            textBoxIedName.Focus();
            textBoxIedName.SelectAll();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when it exists and managed disposal was
            // requested.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are built and resumed at the end. The default
        /// label texts ("-", "Unknown", "Not assigned to a station") are what remains whenever a
        /// lookup fails, and the remove button starts hidden until a local station is found.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox4 = new GroupBox();
            buttonRemoveLocalStation = new Button();
            label12 = new Label();
            label11 = new Label();
            label9 = new Label();
            label8 = new Label();
            labelUdpPort = new Label();
            labelGatewayAddress = new Label();
            labelSubnetAddress = new Label();
            labelIPAddress = new Label();
            label19 = new Label();
            labelStation = new Label();
            label23 = new Label();
            label22 = new Label();
            label20 = new Label();
            labelConfigVersion = new Label();
            labelManufacturer = new Label();
            label18 = new Label();
            labelDeviceType = new Label();
            labelDeviceDescription = new Label();
            label24 = new Label();
            groupBox1 = new GroupBox();
            labelIcdFileSize = new Label();
            textBoxICDFileName = new TextBox();
            textBoxIedName = new TextBox();
            label17 = new Label();
            label15 = new Label();
            groupBox4.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();

            // groupBox4
            groupBox4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox4.Controls.Add(buttonRemoveLocalStation);
            groupBox4.Controls.Add(label12);
            groupBox4.Controls.Add(label11);
            groupBox4.Controls.Add(label9);
            groupBox4.Controls.Add(label8);
            groupBox4.Controls.Add(labelUdpPort);
            groupBox4.Controls.Add(labelGatewayAddress);
            groupBox4.Controls.Add(labelSubnetAddress);
            groupBox4.Controls.Add(labelIPAddress);
            groupBox4.Controls.Add(label19);
            groupBox4.Controls.Add(labelStation);
            groupBox4.Location = new Point(9, 198);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new Size(606, 168);
            groupBox4.TabIndex = 24;
            groupBox4.TabStop = false;
            groupBox4.Text = "Station Configuration";

            // buttonRemoveLocalStation
            buttonRemoveLocalStation.Location = new Point(11, 132);
            buttonRemoveLocalStation.Name = "buttonRemoveLocalStation";
            buttonRemoveLocalStation.Size = new Size(202, 23);
            buttonRemoveLocalStation.TabIndex = 7;
            buttonRemoveLocalStation.Text = "Remove Local Station Assignment";
            buttonRemoveLocalStation.UseVisualStyleBackColor = true;
            buttonRemoveLocalStation.Visible = false;
            buttonRemoveLocalStation.Click += new EventHandler(buttonRemoveLocalStation_Click);

            // label12
            label12.AutoSize = true;
            label12.Location = new Point(13, 108);
            label12.Name = "label12";
            label12.Size = new Size(55, 13);
            label12.TabIndex = 6;
            label12.Text = "UDP Port:";

            // label11
            label11.AutoSize = true;
            label11.Location = new Point(13, 83);
            label11.Name = "label11";
            label11.Size = new Size(93, 13);
            label11.TabIndex = 6;
            label11.Text = "Gateway Address:";

            // label9
            label9.AutoSize = true;
            label9.Location = new Point(13, 61);
            label9.Name = "label9";
            label9.Size = new Size(85, 13);
            label9.TabIndex = 6;
            label9.Text = "Subnet Address:";

            // label8
            label8.AutoSize = true;
            label8.Location = new Point(13, 38);
            label8.Name = "label8";
            label8.Size = new Size(61, 13);
            label8.TabIndex = 6;
            label8.Text = "IP Address:";

            // labelUdpPort
            labelUdpPort.AutoSize = true;
            labelUdpPort.Location = new Point(103, 108);
            labelUdpPort.Name = "labelUdpPort";
            labelUdpPort.Size = new Size(10, 13);
            labelUdpPort.TabIndex = 6;
            labelUdpPort.Text = "-";

            // labelGatewayAddress
            labelGatewayAddress.AutoSize = true;
            labelGatewayAddress.Location = new Point(103, 83);
            labelGatewayAddress.Name = "labelGatewayAddress";
            labelGatewayAddress.Size = new Size(10, 13);
            labelGatewayAddress.TabIndex = 6;
            labelGatewayAddress.Text = "-";

            // labelSubnetAddress
            labelSubnetAddress.AutoSize = true;
            labelSubnetAddress.Location = new Point(103, 61);
            labelSubnetAddress.Name = "labelSubnetAddress";
            labelSubnetAddress.Size = new Size(10, 13);
            labelSubnetAddress.TabIndex = 6;
            labelSubnetAddress.Text = "-";

            // labelIPAddress
            labelIPAddress.AutoSize = true;
            labelIPAddress.Location = new Point(103, 38);
            labelIPAddress.Name = "labelIPAddress";
            labelIPAddress.Size = new Size(10, 13);
            labelIPAddress.TabIndex = 6;
            labelIPAddress.Text = "-";

            // label19
            label19.AutoSize = true;
            label19.Location = new Point(13, 16);
            label19.Name = "label19";
            label19.Size = new Size(43, 13);
            label19.TabIndex = 6;
            label19.Text = "Station:";

            // labelStation
            labelStation.AutoSize = true;
            labelStation.Location = new Point(103, 16);
            labelStation.Name = "labelStation";
            labelStation.Size = new Size(124, 13);
            labelStation.TabIndex = 6;
            labelStation.Text = "Not assigned to a station";

            // label23
            label23.AutoSize = true;
            label23.Location = new Point(13, 60);
            label23.Name = "label23";
            label23.Size = new Size(63, 13);
            label23.TabIndex = 6;
            label23.Text = "Description:";

            // label22
            label22.AutoSize = true;
            label22.Location = new Point(13, 38);
            label22.Name = "label22";
            label22.Size = new Size(71, 13);
            label22.TabIndex = 6;
            label22.Text = "Device Type:";

            // label20
            label20.AutoSize = true;
            label20.Location = new Point(13, 16);
            label20.Name = "label20";
            label20.Size = new Size(73, 13);
            label20.TabIndex = 6;
            label20.Text = "Manufacturer:";

            // labelConfigVersion
            labelConfigVersion.AutoSize = true;
            labelConfigVersion.Location = new Point(103, 83);
            labelConfigVersion.Name = "labelConfigVersion";
            labelConfigVersion.Size = new Size(53, 13);
            labelConfigVersion.TabIndex = 6;
            labelConfigVersion.Text = "Unknown";

            // labelManufacturer
            labelManufacturer.AutoSize = true;
            labelManufacturer.Location = new Point(103, 16);
            labelManufacturer.Name = "labelManufacturer";
            labelManufacturer.Size = new Size(53, 13);
            labelManufacturer.TabIndex = 6;
            labelManufacturer.Text = "Unknown";

            // label18
            label18.AutoSize = true;
            label18.Location = new Point(6, 60);
            label18.Name = "label18";
            label18.Size = new Size(51, 13);
            label18.TabIndex = 22;
            label18.Text = "ICD Size:";

            // labelDeviceType
            labelDeviceType.AutoSize = true;
            labelDeviceType.Location = new Point(103, 38);
            labelDeviceType.Name = "labelDeviceType";
            labelDeviceType.Size = new Size(53, 13);
            labelDeviceType.TabIndex = 6;
            labelDeviceType.Text = "Unknown";

            // labelDeviceDescription
            labelDeviceDescription.AutoSize = true;
            labelDeviceDescription.Location = new Point(103, 60);
            labelDeviceDescription.Name = "labelDeviceDescription";
            labelDeviceDescription.Size = new Size(53, 13);
            labelDeviceDescription.TabIndex = 6;
            labelDeviceDescription.Text = "Unknown";

            // label24
            label24.AutoSize = true;
            label24.Location = new Point(13, 83);
            label24.Name = "label24";
            label24.Size = new Size(78, 13);
            label24.TabIndex = 6;
            label24.Text = "Config Version:";

            // groupBox1
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(label24);
            groupBox1.Controls.Add(label23);
            groupBox1.Controls.Add(label22);
            groupBox1.Controls.Add(label20);
            groupBox1.Controls.Add(labelConfigVersion);
            groupBox1.Controls.Add(labelDeviceDescription);
            groupBox1.Controls.Add(labelDeviceType);
            groupBox1.Controls.Add(labelManufacturer);
            groupBox1.Location = new Point(9, 85);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(606, 107);
            groupBox1.TabIndex = 23;
            groupBox1.TabStop = false;
            groupBox1.Text = "Extended Device Information";

            // labelIcdFileSize
            labelIcdFileSize.AutoSize = true;
            labelIcdFileSize.Location = new Point(112, 60);
            labelIcdFileSize.Name = "labelIcdFileSize";
            labelIcdFileSize.Size = new Size(53, 13);
            labelIcdFileSize.TabIndex = 21;
            labelIcdFileSize.Text = "Unknown";

            // textBoxICDFileName
            textBoxICDFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxICDFileName.Location = new Point(115, 32);
            textBoxICDFileName.Name = "textBoxICDFileName";
            textBoxICDFileName.ReadOnly = true;
            textBoxICDFileName.Size = new Size(500, 20);
            textBoxICDFileName.TabIndex = 19;

            // textBoxIedName
            textBoxIedName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxIedName.Location = new Point(115, 9);
            textBoxIedName.MaxLength = 8;
            textBoxIedName.Name = "textBoxIedName";
            textBoxIedName.Size = new Size(500, 20);
            textBoxIedName.TabIndex = 20;

            // label17
            label17.AutoSize = true;
            label17.Location = new Point(6, 35);
            label17.Name = "label17";
            label17.Size = new Size(47, 13);
            label17.TabIndex = 17;
            label17.Text = "ICD File:";

            // label15
            label15.AutoSize = true;
            label15.Location = new Point(6, 12);
            label15.Name = "label15";
            label15.Size = new Size(59, 13);
            label15.TabIndex = 18;
            label15.Text = "IED Name:";

            // Iec61850Properties
            AutoScaleDimensions = new SizeF(6f, 13f);
            Controls.Add(groupBox4);
            Controls.Add(label18);
            Controls.Add(groupBox1);
            Controls.Add(labelIcdFileSize);
            Controls.Add(textBoxICDFileName);
            Controls.Add(textBoxIedName);
            Controls.Add(label17);
            Controls.Add(label15);
            Name = "Iec61850Properties";
            Size = new Size(626, 377);
            Text = "IEC 61850";
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
